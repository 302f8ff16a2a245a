/*
 * Defines levels 0 to 3 with vipScore thresholds of 0, 100, 500 and 1500, and level 0 gives no
 * privileges. The columns from freeBuildTime to freeDefBuildNum each take one value per level.
 * dailyProps and giftBag hold lists of number pairs such as (1003, 1), and giftBagPrice doubles
 * from 30 to 120.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// VipNew 表: VIP 等级特权, 行 id 为 VIP 等级
/// </summary>
public class VipNewData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "vipScore", "freeBuildTime", "trainSoldierTime", "upgradeSoldierTime", "freePlanetTechTime", "freeFightPopulation", "freeArenaFightCnt", "freeDefBuildNum", "dailyProps", "giftBag", "giftBagPrice", "giftBagWeapon" },
                R("0", 0, 0, 0, 0, 0, 0, 0, Dict(), R(), R(), 0, Dict()),
                R("1", 100, 5, 5, 5, 5, 2, 1, Dict("b1016", 1), new object[] { R(1003, 1) }, R(R(1001, 5), R(1005, 1)), 30, Dict("w3_01", 1)),
                R("2", 500, 10, 10, 10, 10, 5, 2, Dict("b1016", 2), new object[] { R(1003, 2) }, R(R(1001, 10), R(1005, 1)), 60, Dict("w3_01", 1)),
                R("3", 1500, 15, 15, 15, 15, 10, 3, Dict("b1016", 3), new object[] { R(1003, 3) }, R(R(1001, 15), R(1005, 1)), 120, Dict("w3_01", 1)));
        }
        return data;
    }
}
