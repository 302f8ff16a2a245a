/*
 * Holds the data a fight scene is entered with: buildings, attacking soldiers, and battle-wide
 * values such as the fight type, nickname and resource and exploit totals. A single static
 * instance is used. InitInstance must run before AddBuilding or AddSoldier, which return false and
 * add nothing while the instance is null. InitTestData fills a fresh instance from the city's key
 * buildings plus a fixed soldier entry.
 */
using System;
using System.Collections.Generic;
using Sword;

// 进入战斗场景需要的数据
public class BuildingInitData
{
    public string type;
    public int level;
    public Int2 coor;
    public string strId;

    public BuildingInitData(string type, int level, Int2 coor)
    {
        this.type = type;
        this.level = level;
        this.coor = coor;
        // strId is derived once in the constructor from type and level; changing type or level
        // later leaves it as it was.
        strId = UtilString.GetIdFromTypeLevel(type, level);
    }
}

public class SoldierInitData
{
    public string type;
    public int level;
    public int amount;
    public string strId;

    public SoldierInitData(string type, int level, int amount)
    {
        this.type = type;
        this.level = level;
        this.amount = amount;
        strId = UtilString.GetIdFromTypeLevel(type, level);
    }
}

public class FightInitData
{
    public static FightInitData instance = null;

    /// <summary>
    /// Only Buildings and AttackerSoldiers are created here; the other list properties stay null
    /// until assigned.
    /// </summary>
    public FightInitData()
    {
        Buildings = new List<BuildingInitData>();
        AttackerSoldiers = new List<SoldierInitData>();
    }

    #region init
    // 创建、添加战斗布局&士兵数据，都需要类静态实例
    public static void InitTestData()
    {
        // Replaces any previous instance, so data added before is dropped.
        InitInstance();

        Dictionary<string, BuildingBase> alienBuildingsInfo = CityBuildingCtrl.Instance.KeyBuildings;
        // Each row is a soldier type and an amount; the level is fixed at 1 below.
        object[] testBuildingInfo = new object[1][]
        {
            new object[] {"s001_01", 30},
        };

        foreach (KeyValuePair<string, BuildingBase> pair in alienBuildingsInfo) {
            BuildingBase bi = pair.Value;
            // Every key building of the city becomes a fight building with the same type, level
            // and coordinate.
            AddBuilding(bi.Type, bi.Level, bi.Coordinate);
        }

        foreach (object[] objList in testBuildingInfo)
        {
            string type     = (string)objList[0];
            int    level    = 1;
            int    amount   = (int)objList[1];
            AddSoldier(type, level, amount);
        }
    }

    public static void InitInstance()
    {
        instance = new FightInitData();
    }

    public static bool AddBuilding(string type, int level, Int2 coor)
    {
        if (instance == null) return false;

        var testBuildingData = new BuildingInitData(type, level, coor);
        instance.Buildings.Add(testBuildingData);

        return true;
    }

    public static bool AddSoldier(string type, int level, int amount)
    {
        if (instance == null) return false;

        var testSoldierData = new SoldierInitData(type, level, amount);
        instance.AttackerSoldiers.Add(testSoldierData);

        return true;
    }
    #endregion

    public FightType Type { get; set; }
    public int FubenId { get; set; }
    public int EvpId { get; set; }
    public string BattleId { get; set; }
    public List<BuildingInitData> Buildings { get; set; }
    public List<SoldierInitData> AttackerSoldiers { get; set; }
    public List<object> AttackerLeagueSoldiers { get; set; }
    public List<object> DefenderSoldiers { get; set; }
    public List<object> DefenderLeagueSoldiers { get; set; }
    public float DoubleAwardEndTime { get; set; }
    public string NickName { get; set; }
    public int AttackerMinerals { get; set; }            // 进攻者造成的资源伤害
    public int AttackerMaxMinerals { get; set; }         // 进攻者资源最大伤害
    public int AttackerGas { get; set; }                 // 进攻者气矿伤害
    public int AttackerMaxGas { get; set; }              // 进攻者气矿最大伤害
    public int DefenderMinerals { get; set; }            // 防御者资源伤害
    public int DefenderGas { get; set; }                 // 防御者气矿伤害
    public int MaxCanGetExploit { get; set; }            // 进攻方能获得的战功
    public int MaxCanLoseExploit { get; set; }           // 防守方能损失的战功

}
