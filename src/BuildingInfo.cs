/*
 * Reads Build table rows by id and column and converts the cells to int, float, Vector3 or an
 * enum. Every getter goes through Row, so a bare type id reads the level 1 row and a full
 * type_level id reads that level. GetProducity picks a production column according to the capacity
 * type. GetCapacity with a type tries a per-type column before falling back to Capacity.
 */
using System.Collections.Generic;
using UnityEngine;
using Sword;

/// <summary>
/// 建筑静态数据(Build 表, 行 id 为 类型_等级, 如 b1001_01)
/// </summary>
public class BuildingInfo
{
    /// <summary>
    /// Filled once at class initialisation from BuildData.GetData and shared by every getter.
    /// </summary>
    public static Dictionary<object, object> data = BuildData.GetData();

    /// <summary>
    /// 只给类型(如 b1003)时取 1 级的行
    /// </summary>
    static Dictionary<object, object> Row(string id)
    {
        if (!data.ContainsKey(id))
        {
            id = UtilString.GetIdFromTypeLevel(id, 1);
        }
        // If the id is still not a row after the level 1 conversion, this indexer throws
        // KeyNotFoundException.
        return (Dictionary<object, object>)data[id];
    }

    static object Get(string id, string column)
    {
        return Row(id)[column];
    }

    static int GetInt(string id, string column)
    {
        return Util.ToInt(Get(id, column));
    }

    static Vector3 GetVector3(string id, string column)
    {
        object[] v = (object[])Get(id, column);
        // Takes two or three values; with only two, z is 0, so a cell of (1, 2) gives (1, 2, 0).
        return new Vector3(Util.ToFloat(v[0]), Util.ToFloat(v[1]), v.Length > 2 ? Util.ToFloat(v[2]) : 0f);
    }

    public static string GetName(string id)
    {
        return Get(id, "Name").ToString();
    }

    public static string GetDescription(string id)
    {
        return Get(id, "Desc").ToString();
    }

    public static string GetResourceId(string id)
    {
        return Get(id, "ResourceId").ToString();
    }

    public static int GetSize(string id)
    {
        return GetInt(id, "Size");
    }

    public static int GetMaxGrade(string id)
    {
        return GetInt(id, "MaxGrade");
    }

    public static BuildingCategory GetCategory(string id)
    {
        return (BuildingCategory)GetInt(id, "Category");
    }

    public static BuildingAreaType GetBuildingArea(string id)
    {
        return (BuildingAreaType)GetInt(id, "Area");
    }

    public static bool IsOuterBuilding(string id)
    {
        return GetBuildingArea(id) == BuildingAreaType.Outerside;
    }

    public static CapacityType GetCapacityType(string id)
    {
        return (CapacityType)GetInt(id, "CapacityType");
    }

    public static int GetCapacity(string id)
    {
        return GetInt(id, "Capacity");
    }

    /// <summary>
    /// 只有主基地按类型分列 CapacityN, 其余建筑都读 Capacity
    /// </summary>
    public static int GetCapacity(string id, CapacityType type)
    {
        string column = "Capacity" + (int)type;
        // The column name comes from the enum's integer value, so a type whose value is 2 reads
        // Capacity2. A row without that column returns the plain Capacity value instead.
        return Row(id).ContainsKey(column) ? GetInt(id, column) : GetCapacity(id);
    }

    public static int GetCashProducity(string id)
    {
        return GetInt(id, "CashProducity");
    }

    public static int GetMineProducity(string id)
    {
        return GetInt(id, "MineProducity");
    }

    /// <summary>
    /// 每个产出间隔按容量类型产出的资源
    /// </summary>
    public static int GetProducity(string id)
    {
        switch (GetCapacityType(id))
        {
            // Mineral reads the CashProducity column and Gas reads the MineProducity column
            // through their getters; DarkMatter reads DarkProducity directly.
            case CapacityType.Mineral:
                return GetCashProducity(id);
            case CapacityType.Gas:
                return GetMineProducity(id);
            case CapacityType.DarkMatter:
                return GetInt(id, "DarkProducity");
            default:
                // Any other capacity type returns 0 without reading a column.
                return 0;
        }
    }

    public static int GetInterval(string id)
    {
        return GetInt(id, "Interval");
    }

    /// <summary>
    /// [晶矿, 气矿, 金币, 暗物质]
    /// </summary>
    public static List<int> GetCost(string id)
    {
        List<int> cost = new List<int>();
        // The Cost cell must be an object[]; a new list is built on every call.
        foreach (object o in (object[])Get(id, "Cost"))
        {
            cost.Add(Util.ToInt(o));
        }
        return cost;
    }

    public static int GetCostMineral(string id)
    {
        // Each of these three getters rebuilds the whole cost list and takes one index: 0 here, 1
        // for gas and 3 for dark matter.
        return GetCost(id)[0];
    }

    public static int GetCostGas(string id)
    {
        return GetCost(id)[1];
    }

    public static int GetCostDark(string id)
    {
        return GetCost(id)[3];
    }

    public static int GetCostTime(string id)
    {
        return GetInt(id, "CostTime");
    }

    /// <summary>
    /// 升到该等级所需的主基地等级
    /// </summary>
    public static int GetInfoLimit(string id)
    {
        return GetInt(id, "InfoLimit");
    }

    public static Vector3 GetInitVector(string id)
    {
        return GetVector3(id, "InitPos");
    }

    public static Vector3 GetModelPos(string id)
    {
        return GetVector3(id, "ModelPos");
    }

    public static Quaternion GetModelRot(string id)
    {
        // ModelRot holds Euler angles in degrees, which Quaternion.Euler turns into the rotation.
        return Quaternion.Euler(GetVector3(id, "ModelRot"));
    }

    public static Vector3 GetModelScale(string id)
    {
        return GetVector3(id, "ModelScale");
    }

    public static string GetClickAudioId(string id)
    {
        return Get(id, "ClickAudio").ToString();
    }

    public static float GetAttackRange(string id)
    {
        // Reads the lowercase range column as a float.
        return Util.ToFloat(Get(id, "range"));
    }

    public static int GetBlindRange(string id)
    {
        return GetInt(id, "BlindRange");
    }
}
