/*
 * Singleton holding the player's state: resources, gold, experience, buildings, soldier unlock
 * levels, army counts and alliance membership. Static S2C handlers take server dictionaries, copy
 * fields into properties, and notify listeners through GlobalDispatcher. Population is computed on
 * demand from armyMap and building capacity rather than stored from the server.
 * IsSufficientResources and IsExceedResourceLimit check a cost list against this state and open
 * the matching alert when it falls short.
 */
using System;
using System.Collections.Generic;
using Sword;
using UnityEngine;

public class UserData : Singleton<UserData>
{
    private int leagueId = -1;
    private AllianceConsts.AllianceTitle title;
    private int curPopulation;
    private int maxPopulaition;

    /// <summary>
    /// Soldier type to level: absent means not active, above zero unlocked, zero or below locked.
    /// </summary>
    public Dictionary<string, int> unlockSoldierMap = new Dictionary<string, int>();
    /// <summary>
    /// Soldier type to unit count; GetCurPopulation derives current population from it.
    /// </summary>
    public Dictionary<string, int> armyMap = new Dictionary<string, int>();

    /////////////////////
    static int sUserID = 0;

    /// <summary>
    /// User id is kept in a static field, separate from the singleton instance.
    /// </summary>
    public static int GetUserID()
    {
        return sUserID;
    }

    public static void SetUserID(int userID)
    {
        sUserID = userID;
    }

    ////////////////////

    public int Mineral
    {
        get;
        set;
    }

    public int Gas
    {
        get;
        set;
    }

    public int DarkMatter
    {
        get;
        set;
    }

    public int ExtraMineral
    {
        get;
        set;
    }

    public int ExtraGas
    {
        get;
        set;
    }

    public int ExtraDarkMatter
    {
        get;
        set;
    }

    public int Gold
    {
        get;
        set;
    }

    public int Exp
    {
        get;
        set;
    }

    public string Nickname
    {
        get;
        set;
    }

    public int Protecttime
    {
        get;
        set;
    }

    public int Jungong
    {
        get;
        set;
    }

    public AllianceConsts.AllianceTitle Title
    {
        get
        {
            return title;
        }
        set
        {
            title = value;
        }
    }

    /// <summary>
    /// Each unit counts with its type's level-1 population, e.g. {"a": 3} where "a" level 1 has
    /// population 2 gives 6; the result is also cached in the field.
    /// </summary>
    public int GetCurPopulation()
    {
        int curPopulation = 0;
        foreach (var item in armyMap)
        {
            curPopulation += item.Value * ArmyNatureInfo.GetPopulation(UtilString.GetIdFromTypeLevel(item.Key, 1));
        }

        this.curPopulation = curPopulation;
        return this.curPopulation;
    }

    /// <summary>
    /// Sums the capacity of every "b1003" building at its level, adds the VIP free population only
    /// when VIP level is above zero, then adds the home capacity, e.g. capacities 40 and 30, VIP
    /// bonus 10, home 20 give 100.
    /// </summary>
    public int GetMaxPopulation()
    {
        List<int> levels = BuildingModel.Instance.GetCustBuildLevels("b1003");
        int population = 0;
        string id = string.Empty;
        foreach (int level in levels)
        {
            id = UtilString.GetIdFromTypeLevel("b1003", level);
            population += BuildingInfo.GetCapacity(id);
        }

        if (VipModel.Instance.Level <= 0)
        {
            maxPopulaition = population;
        }
        else
        {
            maxPopulaition = population + VipModel.Instance.FreePopulation;
        }
        return maxPopulaition + CityBuildingCtrl.GetHomeCapacity(CapacityType.Population);
    }

    public void InitUnlockSoldierMap(object data)
    {
        // Clearing first makes this a full replace, so types missing from the new data stop
        // counting as unlocked.
        if (unlockSoldierMap.Count > 0)
        {
            unlockSoldierMap.Clear();
        }

        Dictionary<string, object> Data = (Dictionary<string, object>)data;
        foreach (var item in Data)
        {
            // Values must be boxed longs; any other boxed type fails the (long) unboxing cast.
            unlockSoldierMap.Add(item.Key, (int)(long)item.Value);
        }
    }

    public SoldierState GetCustSoldierState(string soldierType)
    {
        if (!unlockSoldierMap.ContainsKey(soldierType))
        {
            return SoldierState.UnActive;
        }

        if (unlockSoldierMap[soldierType] > 0)
        {
            return SoldierState.UnLocked;
        }
        else
        {
            return SoldierState.Locked;
        }
    }

    public int GetSoldierLevel(string soldierType)
    {
        // -1 marks a soldier type absent from the unlock map.
        return unlockSoldierMap.ContainsKey(soldierType) ? unlockSoldierMap[soldierType] : -1;
    }

    public void InitArmyMap(object data)
    {
        if (armyMap.Count > 0)
        {
            armyMap.Clear();
        }

        Dictionary<string, object> armies = (Dictionary<string, object>)data;
        foreach (var item in armies)
        {
            // Same full replace and boxed-long rule as InitUnlockSoldierMap.
            armyMap.Add(item.Key, (int)(long)item.Value);
        }
    }

    public int LeagueId
    {
        get { return leagueId; }
        // Setting the league refreshes the city's alliance building when both the controller and
        // its alliance object exist.
        set
        {
            leagueId = value;
            if (CityBuildingCtrl.Instance != null && CityBuildingCtrl.Instance.Alliance != null)
            {
                CityBuildingCtrl.Instance.Alliance.UpdateState();
            }
        }
    }

    public List<string> BuildingKeyList
    {
        get;
        set;
    }

    public string HomeKey
    {
        get;
        set;
    }

    /// <summary>
    /// Updates this model first, then passes the same json to RoleController.
    /// </summary>
    public static void S2CUpdateUserData(object json)
    {
        UserData.Instance.UpdateUserData(json);
        Sword.RoleController.ResRoleInfo(json);
    }

    public static void S2CBaseDataChange(object json)
    {
        UserData.Instance.BaseDataChange(json);
        Sword.RoleController.ResRoleInfo(json);
    }

    public static void SetProtectTime(object json)
    {
        UserData.Instance.UpdateProtectTime(json);
    }

    public static void SetProductList(object json)
    {

    }

    /// <summary>
    /// Full snapshot: every key read here except "jungong" must be present, or the dictionary
    /// lookup throws. Server "cash" maps to Mineral and "mine" to Gas.
    /// </summary>
    private void UpdateUserData(object json)
    {
        Dictionary<string, object> dataJson = (Dictionary<string, object>)json;
        Mineral = Convert.ToInt32(dataJson["cash"]);
        Gas = Convert.ToInt32(dataJson["mine"]);
        DarkMatter = Convert.ToInt32(dataJson["dark"]);
        ExtraDarkMatter = Convert.ToInt32(dataJson["extra_dark"]);
        ExtraMineral = Convert.ToInt32(dataJson["extra_cash"]);
        ExtraGas = Convert.ToInt32(dataJson["extra_mine"]);
        Gold = Convert.ToInt32(dataJson["gold"]);
        Exp = Convert.ToInt32(dataJson["exp"]);
        if (dataJson.ContainsKey(UserDataConsts.JUNGONG))
        {
            Jungong = Convert.ToInt32(dataJson["jungong"]);
        }

        ExtraTipCtrl.ShowExpJunGong(Exp, Jungong);

        HomeKey = (string)dataJson["m_city_k"];
        List<object> bldlist = (List<object>)dataJson["bldlist"];
        List<string> _bldlist = new List<string>();

        // Each entry is cast to string by the foreach, so a non-string entry throws.
        foreach (string item in bldlist)
        {
            _bldlist.Add(item);
        }

        BuildingKeyList = _bldlist;

        CityBuildingCtrl.UpdateResourceBuildingsState();
        // Listeners are notified only after all fields and the building list are set.
        GlobalDispatcher.Instance.Dispatch(UserDataConsts.USER_DATA);
    }

    /// <summary>
    /// Partial update: only keys present in the json change, and everything else keeps its value.
    /// </summary>
    private void BaseDataChange(object json)
    {
        Dictionary<string, object> dataJson = (Dictionary<string, object>)json;
        if (dataJson.ContainsKey("cash"))
        {
            Mineral = Convert.ToInt32(dataJson["cash"]);
        }
        if (dataJson.ContainsKey("mine"))
        {
            Gas = Convert.ToInt32(dataJson["mine"]);
        }
        if (dataJson.ContainsKey("dark"))
        {
            DarkMatter = Convert.ToInt32(dataJson["dark"]);
        }
        if (dataJson.ContainsKey("extra_cash"))
        {
            ExtraMineral = Convert.ToInt32(dataJson["extra_cash"]);
        }
        if (dataJson.ContainsKey("extra_mine"))
        {
            ExtraGas = Convert.ToInt32(dataJson["extra_mine"]);
        }
        if (dataJson.ContainsKey("extra_dark"))
        {
            ExtraDarkMatter = Convert.ToInt32(dataJson["extra_dark"]);
        }
        if (dataJson.ContainsKey("gold"))
        {
            Gold = Convert.ToInt32(dataJson["gold"]);
        }
        if (dataJson.ContainsKey("exp"))
        {
            Exp = Convert.ToInt32(dataJson["exp"]);
        }
        if (dataJson.ContainsKey("jungong"))
        {
            Jungong = Convert.ToInt32(dataJson["jungong"]);
        }

        ExtraTipCtrl.ShowExpJunGong(Exp, Jungong);
        CityBuildingCtrl.UpdateResourceBuildingsState();
        // Raises event 1 and USER_DATA, both after all fields are updated.
        GlobalDispatcher.Instance.Dispatch(1);
        GlobalDispatcher.Instance.Dispatch(UserDataConsts.USER_DATA);
    }

    public static int GetTotalBuildingAmount()
    {
        // Returns 0 before the first full update sets the building list.
        return Instance.BuildingKeyList == null ? 0 : Instance.BuildingKeyList.Count;
    }

    public int GetMineral()
    {
        // Spendable amount is base plus extra; the same holds for gas and dark matter below.
        return Mineral + ExtraMineral;
    }

    public int GetGas()
    {
        return Gas + ExtraGas;
    }

    public int GetDarkMatter()
    {
        return DarkMatter + ExtraDarkMatter;
    }

    public void Clear()
    {
        BuildingQueueModel.Instance.UpgradingBuildings = 0;
    }

    public void Init()
    {

    }

    /// <summary>
    /// Closes the alert either way; only on confirm does it open the VIP view and close the
    /// building info view.
    /// </summary>
    static void GoToCashShop(bool isSure, object args)
    {
        AlertDialog.Close();
        if (!isSure)
        {
            return;
        }

        AudioManager.PlaySecondLevelBtnAudio();
        ViewMgr.Instance.Open(ViewMgr.Old.VipCtrl);
        ViewMgr.Instance.Close(ViewMgr.Old.BuildingInfoCtrl);
    }

    /// <summary>
    /// cost holds [mineral, gas, gold, dark] and needs at least four entries. Returns true when
    /// affordable; otherwise it starts an alert and returns false.
    /// </summary>
    public bool IsSufficientResources(List<int> cost, AlertDialog.Control insufficientRes, AlertDialog.Control insufficientGold, AlertDialog.Control insufficientDark = null, System.Collections.ArrayList arg = null)
    {
        int needMineral = cost[0];
        int needGas = cost[1];
        int costGold = cost[2];
        int needDark = cost[3];

        // Any gold cost decides the result by gold alone; mineral, gas and dark in the list are
        // not checked on this path.
        if (costGold > 0)
        {
            if (Gold < costGold)
            {
                // The low-gold alert is shown one frame later, after the caller has received
                // false.
                TimeManager.RunAfterFrame(1, (object param) =>
                {
                    AlertDialog.ShowLessGold(costGold);
                });

                return false;
            }
            else
            {
                return true;
            }
        }

        string text;

        int lackMineral = GetMineral() - needMineral;
        int lackGas = GetGas() - needGas;
        int lackDark = GetDarkMatter() - needDark;

        // Turns each difference into a shortfall: having 80 mineral against 100 needed gives 20,
        // and having enough gives 0.
        lackMineral = lackMineral < 0 ? Mathf.Abs(lackMineral) : 0;
        lackGas = lackGas < 0 ? Mathf.Abs(lackGas) : 0;
        lackDark = lackDark < 0 ? Mathf.Abs(lackDark) : 0;

        int lackResSum = lackMineral + lackGas + lackDark;

        if (lackResSum == 0)
        {
            return true;
        }

        // Dark matter is checked before the mineral and gas offer, so a dark shortage stops here
        // without a gold conversion.
        if (lackDark > 0)
        {
            text = "暗物质不足，无法完成操作。";
            AudioManager.PalyLessDarkMatterAudio();
            AlertDialog.ShowDialog(null, arg, "提示", text, new string[] { "确定", "取消" }, AlertDialog.Style.Error);
            return false;
        }

        int convertGold = UtilMath.ConvertMineralToGold(lackMineral, needMineral)
            + UtilMath.ConvertGasToGold(lackGas, needGas);

        string str1 = string.Empty;

        if (needMineral > 0 && lackMineral > 0)
        {
            str1 += "水晶：" + string.Format("{0}", lackMineral);
        }
        if (needGas > 0 && lackGas > 0)
        {
            str1 += "燃气：" + string.Format("{0}", lackGas);
        }

        string mineralGas = UtilString.FormatGreen(str1);
        string convertGoldMsg = UtilString.FormatGreen("" + convertGold);
        text = string.Format("使用{0}军费兑换资源({1})？", convertGoldMsg, mineralGas);

        if (arg == null)
        {
            arg = new System.Collections.ArrayList();
        }
        // The gold amount is appended to arg, which the dialog callbacks below pass to
        // insufficientRes in place of the dialog's own args.
        arg.Add(convertGold);

        if (lackMineral > 0)
        {
            AudioManager.PlayLessMineralAudio();
        }
        else
        {
            AudioManager.PlayLessGasAudio();
        }

        // Mineral and gas are checked separately, so when both are short two dialogs are
        // requested.
        if (needMineral > 0 && lackMineral > 0)
        {
            AlertDialog.ShowLessRes((isSure, args) =>
            {
                insufficientRes(isSure, arg);
            }, new int[] { needMineral, 0, 0, 0 });
        }

        if (needGas > 0 && lackGas > 0)
        {
            AlertDialog.ShowLessRes((isSure, args) =>
            {
                insufficientRes(isSure, arg);
            }, new int[] { 0, needGas, 0, 0 });
        }

        return false;
    }

    /// <summary>
    /// costs needs at least two entries, [mineral, gas]. Returns true and opens one alert when
    /// either exceeds total storage; mineral is checked first.
    /// </summary>
    public bool IsExceedResourceLimit(List<int> costs, AlertDialog.Control exceedResourceLimit)
    {
        int needMineral = costs[0];
        int needGas = costs[1];

        if (needMineral > CityBuildingCtrl.GetMineralTotalCapacity())
        {
            string text;

            // The message wording depends on whether the storage building can be upgraded; the gas
            // check uses "b1005" the same way.
            if (CityBuildingCtrl.Instance.IsBuildingCanUpgrade("b1004"))
            {
                text = "[00FF00]晶体仓库[-]上限不足。请[FFFF00]升级[-][00FF00]晶体仓库[-]。";
            }
            else
            {
                text = "[00FF00]晶体仓库[-]上限不足。请[FFFF00]建造[-][00FF00]晶体仓库[-]。";
            }

            // The callback argument is 0 for mineral and 1 for gas, so the handler can tell which
            // limit was hit.
            AlertDialog.ShowDialog(exceedResourceLimit, 0, "提示", text, new string[] { "确定" }, AlertDialog.Style.UnEnough);

            return true;
        }

        if (needGas > CityBuildingCtrl.GetGasTotalCapacity())
        {
            string text;

            if (CityBuildingCtrl.Instance.IsBuildingCanUpgrade("b1005"))
            {
                text = "[00FF00]气体储藏库[-]上限不足。请[FFFF00]升级[-][00FF00]气体储藏库[-]。";
            }
            else
            {
                text = "[00FF00]气体储藏库[-]上限不足。请[FFFF00]建造[-][00FF00]气体储藏库[-]。";
            }

            AlertDialog.ShowDialog(exceedResourceLimit, 1, "提示", text, new string[] { "确定" }, AlertDialog.Style.UnEnough);
            return true;
        }

        return false;
    }

    void UpdateProtectTime(object json)
    {

    }

    public static void UpdateUserAllianceInfo(object json)
    {
        // Expects a list whose second element is a dictionary holding "aid" and "post".
        List<object> list = (List<object>)json;
        Dictionary<string, object> data = (Dictionary<string, object>)list[1];
        // Goes through the LeagueId setter, which also refreshes the alliance building.
        UserData.Instance.LeagueId = Convert.ToInt32(data["aid"]);
        // post is narrowed to byte before the enum cast, so only its low eight bits are kept.
        UserData.Instance.Title = (AllianceConsts.AllianceTitle)(byte)Convert.ToInt32(data["post"]);
    }
}
