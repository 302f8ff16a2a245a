/*
 * Schedules local push notifications through an Android plugin. Each reminder turns a target time
 * into a delay in seconds and hands it to AndroidPlugin with a numeric id. RegisterAllLocal queues
 * a one-day comeback reminder, daily reminders at 12:00 and 20:00, and completion reminders for
 * training, building, research and base protection, each read from game state at the moment of the
 * call. Registering and unregistering are both skipped when the push setting is off, and OnLogout
 * picks one of them by its flag.
 */
using System;

public class SCLocalNotification
{
    private const string text1 = "指挥官，您已经有一段时间没有管理过您的基地了，快回来看看吧。";
    private const string text2 = "指挥官，诺娃提醒您，今天的宇宙征途还未开始哦！";
    private const string text3 = "您的部队已经准备好战斗了！";
    private const string text4 = "{0} 已经 {1} 完毕";
    private const string text5 = "{0} 已经研究完毕";
    private const string text6 = "指挥官，基地的护盾还有5分钟就要失效了！";

    private const string TITLE = "星际3：禁区";
    private const string ANDROID_PUSH_ID = "100";

    //----------------------------------------------------
    //register
    public static void Register(string id, string title, string msg, DateTime time, string extraData)
    {
        // The delay comes from UtilTime.DeltaSeconds between the target and now. The id goes
        // through Convert.ToInt32, so a non-numeric id throws FormatException.
        int delta_s = UtilTime.DeltaSeconds(time, DateTime.Now);
        AndroidPlugin.CallSendNotice(delta_s, msg, title, Convert.ToInt32(id), extraData);
    }

    public static void Unregister(string id)
    {

    }

    public static void Push(string title, string msg, DateTime time)
    {
        Register(ANDROID_PUSH_ID, title, msg, time, string.Empty);
    }

    private static void PushAfterSeconds(int afterSeconds, string msg)
    {
        // Zero or negative delays are dropped, so a time that has already passed is never
        // scheduled.
        if (afterSeconds <= 0)
            return;

        DateTime dtime = DateTime.Now.AddSeconds(afterSeconds);
        Push(TITLE, msg, dtime);
    }

    //----------------------------------------------------
    public static void PushComeBack()
    {
        // 86400 seconds is one day after the call.
        PushAfterSeconds(86400, text1);
    }

    public static void PushAlertOnline()
    {
        string text = text2;
        int seconds = UtilTime.GetTimeStamp();

        //12:00
        int midnoon = UtilTime.GetTimeOfDay(12, 0, 0);
        DateTime dtime = UtilTime.GetNextDateTime(12, 0, 0);
        // When the current timestamp is at or before the 12:00 value from GetTimeOfDay, the time
        // from GetNextDateTime is moved one more day (86400 seconds) later. The 20:00 reminder
        // below follows the same rule.
        if (seconds <= midnoon)
            dtime = dtime.AddSeconds(86400);
        Push(TITLE, text, dtime);

		//20:00
        int night = UtilTime.GetTimeOfDay(20, 0, 0);
        dtime = UtilTime.GetNextDateTime(20, 0, 0);
        if (seconds <= night)
            dtime = dtime.AddSeconds(86400);
        Push(TITLE, text, dtime);
    }

    private static void PushFinishTrainSoldier()
    {
        if (CityBuildingCtrl.Instance == null)
            return;

        System.Collections.Generic.List<BuildingBase> list = CityBuildingCtrl.GetCustCategoryBuiidingIds(BuildingCategory.Military);
        if (list == null || list.Count <= 0)
            return;

        // Only the first military building with a positive training time gets a reminder, because
        // the loop stops there.
        foreach (BuildingBase bb in list)
        {
            MilitaryBuilding mb = bb as MilitaryBuilding;
			int seconds = mb.GetTrainCostTime();
            if (seconds > 0)
            {
                PushAfterSeconds(seconds, text3);
                break;
            }
        }
    }

    private static void PushFinishBuild()
    {
        if (CityBuildingCtrl.Instance == null)
            return;

        System.Collections.Generic.List<BuildingBase> list = CityBuildingCtrl.Instance.GetUpgradingBuildings();
        if (list.Count <= 0)
            return;

        foreach (BuildingBase bb in list)
        {
            // Remaining seconds are start plus duration minus server time, e.g. 1000 + 600 - 1300
            // = 300. Only values above 1 are scheduled, and only for the first such building.
            int seconds = bb.UpgradeStartTime + bb.UpgradeDuration - TimeManager.GetServerTime();
            if (seconds > 1)
            {	
                string name = BuildingInfo.GetName(bb.ID);
                // A level below 1 picks the first verb and any other level picks the second, and
                // the verb fills the {1} slot of text4.
                string act = bb.Level < 1 ? "建造" : "升级";			
                PushAfterSeconds(seconds, string.Format(text4, name, act));
                break;
            }
        }
    }

    private static void PushFinishResearch()
    {
        if (CityBuildingCtrl.Instance == null)
            return;

        BuildingBase fr = CityBuildingCtrl.Instance.FusionResearcher;
        if (fr == null)
            return;

		int seconds = fr.ResearchStartTime + fr.ResearchDuration - TimeManager.GetServerTime();
        if (seconds <= 0)
            return;

        // The research name is looked up from the research target at level 1.
        string id = UtilString.GetIdFromTypeLevel(fr.ResearchTarget, 1);
        string name = ArmyNatureInfo.GetName(id);
        PushAfterSeconds(seconds, string.Format(text5, name));
    }

    private static void PushAlertProtectTime()
    {
        if (Sword.Singleton<UserData>.Instance == null)
            return;
        // For example, 900 seconds of protection left schedules the warning 600 seconds from now.
        // Exactly 300 gives a delay of 0, which PushAfterSeconds drops.
        int seconds = Sword.Singleton<UserData>.Instance.Protecttime - TimeManager.GetServerTime();
        // Warns only when at least 300 seconds (5 minutes) of protection remain, and the reminder
        // is set for 5 minutes before protection ends.
        if (seconds >= 300)
            PushAfterSeconds(seconds - 300, text6);
    }

    //////////////////////////////////////////////////////
    public static void UnregisterAllLocal()
    {
        if (!Sword.Singleton<Sword.GameStarterSetting>.Instance.IsPushNotication)
            return;
        
		
        Unregister(ANDROID_PUSH_ID);
    }

    public static void RegisterAllLocal()
    {
        if (!Sword.Singleton<Sword.GameStarterSetting>.Instance.IsPushNotication)
        {
			
            return;
        }
		
        PushComeBack();
        PushAlertOnline();
        PushFinishTrainSoldier();
        PushFinishBuild();
        PushFinishResearch();
        PushAlertProtectTime();
    }

    public static void OnLogout(bool bOut)
    {
        if (!bOut)
            UnregisterAllLocal();
        else
            RegisterAllLocal();
    }
}
