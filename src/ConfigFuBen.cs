using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// PvE 关卡的战斗配置: login 为登陆区域列表(与 Config/Login/Login.txt 同格式), 存于 FubenMap 表的 login 列(JSON 文本)
/// </summary>
public class ConfigFuBen
{
    public static object GetFuBenByID(int id)
    {
        Dictionary<object, object> row = (Dictionary<object, object>)FubenMapData.GetData()[id.ToString()];
        Dictionary<string, object> fuben = new Dictionary<string, object>();
        fuben["login"] = Json.Deserialize(row["login"].ToString());
        return fuben;
    }
}
