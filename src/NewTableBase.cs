using System;
using System.Collections.Generic;
using System.Globalization;
using MiniJSON;

/// <summary>
/// DataManager 的表: 行 Dictionary&lt;object, object&gt;, 按 (行 id, 列名) 取值并转换成所需类型
/// </summary>
public class NewTableBase : ITableBase
{
    protected Dictionary<object, object> data;

    protected NewTableBase(Dictionary<object, object> data)
    {
        this.data = data;
    }

    public Dictionary<object, object> AllData
    {
        get { return data; }
    }

    /// <summary>
    /// 行 id 可为 int 或 string
    /// </summary>
    public T GetCell<T>(object id, string column)
    {
        return ParseValue<T>(((Dictionary<object, object>)data[id.ToString()])[column]);
    }

    /// <summary>
    /// 列表可由 object[] 或 JSON 文本给出; 其余按 Convert 转换(如 "3" -> 3)
    /// </summary>
    public static T ParseValue<T>(object value)
    {
        if (value is T)
        {
            return (T)value;
        }
        if (typeof(T) == typeof(List<object>))
        {
            object list = value is object[] ? new List<object>((object[])value) : Json.Deserialize(value.ToString());
            return (T)list;
        }
        return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
    }
}
