/*
 * Holds one activity's state, parsed from the server field map, together with display fields
 * looked up in LoginEventData by id. setData must run first: it fills the fields and then calls
 * AnalyzeData, which hands the payload to the module that owns that id and refreshes the total
 * badge. isCanOpen gates entry on the status and time fields.
 */
using System;
using System.Collections.Generic;

public class LoginActivityBean
{
    public string id;
    public int sort;
    public int status;
    public string name;
    public long destroy_time;
    /// <summary>
    /// start_time is compared with server time in LoginActivity.DispatchActivityEvent but with
    /// UtilMath.UnixTimeStempNow in isCanOpen.
    /// </summary>
    public long start_time;
    public List<object> channel_type;
    public List<object> member;
    public long create_time;
    public long end_time;
    public Dictionary<string, object> data;
    /// <summary>
    /// Nonzero puts the bean in the top list, zero in the normal list.
    /// </summary>
    public int top;

    public string desc;

    public string icon = string.Empty;
    public string image = string.Empty;

    /// <summary>
    /// Comes from LoginEventData, not the server; 0 hides the bean from both lists and keeps it out
    /// of the badge total.
    /// </summary>
    public int show;
    public int isNew;

    /// <summary>
    /// Every key read here must be present, or the indexer throws KeyNotFoundException; a value of
    /// the wrong type makes its cast throw, while Convert on null gives 0.
    /// </summary>
    public void setData(string jsonId, Dictionary<string, object> jsonData)
    {
        sort = Convert.ToInt32(jsonData["sort"]);
        status = Convert.ToInt32(jsonData["status"]);
        destroy_time = Convert.ToInt64(jsonData["destroy_time"]);
       
        channel_type = (List<object>)jsonData["channel_type"];
        start_time = Convert.ToInt64(jsonData["start_time"]);    
        create_time = Convert.ToInt64(jsonData["create_time"]);
        end_time = Convert.ToInt64(jsonData["end_time"]);
        member = (List<object>)jsonData["member"];

        isNew = Convert.ToInt32(jsonData["new"]);
        data = (Dictionary<string, object>)jsonData["data"];
        top = Convert.ToInt32(jsonData["top"]);
        // id is set before the LoginEventData lookups because they are keyed by it.
        id = jsonId;

        name = (string)LoginEventData.GetValueByKey(id, "name");
        desc = (string)LoginEventData.GetValueByKey(id, "desc");
        icon = (string)LoginEventData.GetValueByKey(id, "icon");
        image = (string)LoginEventData.GetValueByKey(id, "image");
        // show is set before AnalyzeData because that call ends in SetTotalNewCount, which reads
        // show.
        show = Convert.ToInt32(LoginEventData.GetValueByKey(id, "show"));
        AnalyzeData(id, data);
    }
    /// <summary>
    /// Stores the payload, then picks at most one parser by comparing id with each module's key
    /// turned into a string; ids 7, 21 and 24 are matched as literals. The first match wins, and
    /// the total badge is refreshed whether or not anything matched.
    /// </summary>
    public void AnalyzeData(string id, Dictionary<string, object> data)
    {
        this.data = data;
        if (id == string.Empty + LoginReward.getLoginRewardKey())
        {
            LoginReward.AnalyzeLoginRewardS2CData(data);
        }
        else if (id == string.Empty + LoginDiscounts.getLoginRewardKey())//限时礼包
        {
            LoginDiscounts.AnalyzeLoginDiscountsS2CData(data);
        }
        else if (id == string.Empty + LoginSignedReward.getSignedRewardKey())//每日签到
        {
            LoginSignedReward.AnalyzeSignedRewardS2CData(data);
        }
        else if (id == string.Empty + GoldenCompass.ID)
        {
            GoldenCompass.AnalyzeGoldenCompassS2CData(data);
        }
        else if (id == string.Empty + GoldenCompass.ExtraID)
        {
            GoldenCompass.AnalyzeGoldenCompassExtraReward(this);
        }
        else if (id == "7")//超级兵
        {
            UniversSuperSoldier.AnalyzeUniversData(this);
        }
        else if (id == string.Empty + DiscountSale.dataIndex)//物资打折
        {
            DiscountSale.InitData(this);
        }
        else if (id == string.Empty + FamouseMan.exploitDataIndex)
        {
            //军衔
            FamouseMan.GetExploitData(this);
        }
        else if (id == string.Empty + FamouseMan.fightGodDataIndex)
        {
            FamouseMan.GetFightGodData(this);
        }
        else if (id == string.Empty + FamouseMan.arenaDataIndex)
        {
            FamouseMan.GetArenaData(this);
        }
        else if (id == string.Empty + FamouseMan.assemblyDataIndex)
        {
            FamouseMan.GetAssemblyData(this);
        }
        else if (id == string.Empty + 21)
        {
            PlaneOfMoney.AnalyzeMassage(this);
        }
        else if (id == string.Empty + 24)
        {
            SingledayConsume.AnalyzeBean(this);
        }
        LoginActivity.SetTotalNewCount();
    }
    public bool isCanOpen()
    {
        return isCanOpen(false);
    }
    /// <summary>
    /// Checks in order: status 1 (temporarily closed), start_time in the future, then create_time
    /// in the future. The first failed check logs a warning, shows a dialog when isShowMsg is true,
    /// and returns false.
    /// </summary>
    public bool isCanOpen(bool isShowMsg)
    {
        string str = string.Empty;
        if (status == 1)
        {
            str = "被临时关闭";
            UtilLog.LogWarning(name + "被临时关闭");
            if (isShowMsg)
            {
                AlertDialog.ShowDialog(null, null, "提示", str, new string[] { "确定" }, AlertDialog.Style.BeAttack);
            }

            return false;
        }
        if (start_time > UtilMath.UnixTimeStempNow())
        {
            str = "还未开始";
            if (isShowMsg)
            {
                AlertDialog.ShowDialog(null, null, "提示", str, new string[] { "确定" }, AlertDialog.Style.BeAttack);
            }
            UtilLog.LogWarning(name + "还未开始");
            return false;
        }
        if (create_time > UtilMath.UnixTimeStempNow())
        {
            str = "活动暂时未开放";
            if (isShowMsg)
            {
                AlertDialog.ShowDialog(null, null, "提示", str, new string[] { "确定" }, AlertDialog.Style.BeAttack);
            }
            UtilLog.LogWarning(name + str);
            return false;
        }
        return true;
    }
}
