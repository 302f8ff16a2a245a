/*
 * Hands out one lazily created table per table type, caching it by Type so every later
 * GetTable<T>() call returns the same instance. The first request for each type also logs that
 * type once.
 */
using System;
using System.Collections.Generic;

public class DataManager
{
    //所有的数据信息应该都是存在这儿
    static Dictionary<Type, ITableBase> mTables = new Dictionary<Type, ITableBase>();
    public static T GetTable<T>() where T : ITableBase, new()
    {
        Type type = typeof(T);

        if (!temp.Contains(typeof(T).ToString()))
        {
            temp.Add(typeof(T).ToString());
            UtilLog.LogSpecial(typeof(T));
        }
        ITableBase tb = null;
        mTables.TryGetValue(type, out tb);
        if (tb == null)
        {
            tb = new T();
            mTables[type] = tb;
        }
        return (T)tb;
    }

    static List<string> temp = new List<string>();
}
