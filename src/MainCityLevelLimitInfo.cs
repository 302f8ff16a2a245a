/*
 * Looks up the commander level that a main base level needs, reading the shared MainCityLevelLimit
 * table.
 */
using System.Collections.Generic;
using Sword;

/// <summary>
/// 主基地升到某等级所需的指挥官等级(MainCityLevelLimit 表, 行 id 为主基地等级)
/// </summary>
public class MainCityLevelLimitInfo
{
    public static Dictionary<object, object> data = MainCityLevelLimitData.GetData();

    public static int GetMainCityNeedLevel(int mainCityLevel)
    {
        // Levels outside 1 to 20 have no row, so the indexer throws.
        return Util.ToInt(((Dictionary<object, object>)data[mainCityLevel.ToString()])["roleLevel"]);
    }
}
