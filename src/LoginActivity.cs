/*
 * Builds and drives the static activity hub panel. A non-empty server reply reaches
 * S2CActivityData, which rebuilds activityBeans keyed by activity id string; each bean parses its
 * own payload, and setNewCount then refreshes the red badge counts. Active builds the panel on
 * first use and fills a top list and a normal list from beans filtered by their top and show flags
 * and sorted by sort. Clicks go through DispatchActivityEvent, which turns away activities that
 * have not started and maps the id to a handler that mostly tears the panel down (Clear or
 * OnClose) before opening the target view. All state lives in shared static fields, chiefly
 * loginActivityTr, activityBeans and voidDelegate.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Sword;

public class LoginActivity : MonoBehaviour
{
    /// <summary>
    /// The numeric values matter: OnOpenSevenDays casts an int argument straight into this enum,
    /// and values outside the four do nothing in OpenActivityByType.
    /// </summary>
    public enum ActivityType
    {
        LoginReward = 1,
        LoginSign = 2,
        CDKReward = 3,
        SevenDaysEvent = 4
    }

    /// <summary>
    /// Values must match the string keys of activityBeans: DispatchActivityEvent parses the key
    /// with Convert.ToInt32 and casts it here, and IsActivityShow and SetNewCountByActivityID go
    /// back with ((int)aid).ToString(), so DailySign becomes key "2".
    /// </summary>
    public enum ActivityID
    {
        None = 0,
        LoginLottery = 1,                   //登录抽奖
        DailySign = 2,                      //每日签到
        TimeLimitedDiscount = 3,            //限时特惠
        GoldenCompass = 4,                  //罗盘
        DiscountSale = 5,                   //物资打折 
        ExtraGoldCompass = 6,               //额外罗盘
        UniverseSuperSoldier = 7,           //超级兵
        RankUpgrade = 8,                    //军衔
        FirstCharge = 9,                    //首充
        SevenDays = 10,                     //七日活动
        WelfareGift = 11,                   //免费礼

        Fund = 12,                          //星际基金
        AccumCharge = 13,                   //累积充值
        MonthCard = 14,                     //月卡
        SpaceFortress = 15,                 //空间堡垒
        Arena = 16,                         //宇宙修罗场

        ResearchWeapon = 17,                //研究武器
        Alliance = 18,                      //联盟先锋活动
        CDKeyReward = 19,                   //CDK奖励领取
        FightGod = 20,                      //战神
        Tuhaoji = 21,                       //土豪基
        JingjichangBazhu = 22,              //竞技场霸主
        TuhaoJijiehao = 23,                 //土豪集结号
        SingledayConsume = 24,              //单日消耗
        LoginContinuousSignedReward = 25,   //连续登陆礼物
        PlunderResources = 26,              //掠夺资源
        UniverseRank = 27,                  //宇宙修罗榜
    }

    /// <summary>
    /// Raw first element of the last non-empty server reply, kept after the beans are built from
    /// it.
    /// </summary>
    static public Dictionary<string, object> activityBeanData = null;
    /// <summary>
    /// Keyed by activity id string, emptied and refilled by S2CActivityData, and read by every
    /// lookup in this class.
    /// </summary>
    static public Dictionary<string, LoginActivityBean> activityBeans = new Dictionary<string, LoginActivityBean>();

    static public int updateScheduleID = -1;

    //role ui parent path
    static public Transform loginActivityTr;


    static public UISprite Bg;
    static public Transform HighlightBg;



    //按鈕
    static public Transform SevenDaysBtn;
    static public Transform VipBtn;
    static public Transform AllianceVanguardBtn;

    /// <summary>
    /// One instance is created and reused, so the -= inside the handler removes exactly the
    /// delegate that += added to the fight button.
    /// </summary>
    static UIEventListener.VoidDelegate voidDelegate = null;

    /// <summary>
    /// Active runs first because, on first open, it is what fills NormalActivityScroll, which the
    /// seven-day and alliance counts are written into.
    /// </summary>
    static public void Open()
    {
        Active(true);

        setNewCount();

        Set7DaysEvent();
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
    }

    /// <summary>
    /// The seven-day entry shows UnFinish, with -1 or a missing instance shown as 0. Unlike
    /// SetTotalNewCount this value is not clamped, so 8 shows as 8 here but adds only 5 to the
    /// total. The alliance entry gets 0 to 2, one for each pickable reward, and 0 when the manager
    /// is missing or State is 0.
    /// </summary>
    static void Set7DaysEvent()
    {
        //七日活动按钮显示
        if (SevenDaysEvent.Instance != null)
        {
            if (SevenDaysEvent.Instance.UnFinish == -1)
            {
                SetNewCountByActivityID(ActivityID.SevenDays, 0);
            }
            else
            {
                SetNewCountByActivityID(ActivityID.SevenDays, SevenDaysEvent.Instance.UnFinish);
            }
        }
        else
        {
            SetNewCountByActivityID(ActivityID.SevenDays, 0);
        }

        if (AllianceVanguardMgr.Instance != null && AllianceVanguardMgr.Instance.State != 0)
        {
            int allianceNewCount = 0;
            if (AllianceVanguardMgr.Instance.CanFirstRankLevelRewardPicked)
            {
                allianceNewCount++;
            }
            if (AllianceVanguardMgr.Instance.CanTodayRewardPick)
            {
                allianceNewCount++;
            }
            SetNewCountByActivityID(ActivityID.Alliance, allianceNewCount);
        }
        else
        {
            SetNewCountByActivityID(ActivityID.Alliance, 0);
        }

    }

    /// <summary>
    /// If the panel exists, it is only shown or hidden. Otherwise false does nothing and true
    /// builds it under the parent of the fixed LoginActivityPanel path. Both lists are filled only
    /// in this build branch, so later bean changes reach them only when the panel is built again.
    /// </summary>
    static public void Active(bool active)
    {
        if (loginActivityTr != null)
        {
            loginActivityTr.gameObject.SetActive(active);
            return;
        }
        if (!active)
        {
            return;
        }
        string roleLeaf = UtilString.GetChildName("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel");
        string roleParentPath = UtilString.GetParentPath("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel");
        string rolePrefabPath = LoginReward.GetLoginRewardPrefabPath(roleLeaf);
        loginActivityTr = UIManager.GetOrCreateUI(roleParentPath, roleLeaf, rolePrefabPath);
        UpdateTopActivity();
        UpdateNormalActivity();     
    }

    /// <summary>
    /// activityID is a bean key string. Unknown keys are logged and ignored. An activity whose
    /// start_time is still ahead of server time shows a tip with the time left: start_time 1000 and
    /// server time 940 give restTime 60, which is passed to FormatCdTime.
    /// </summary>
    static public void DispatchActivityEvent(string activityID,UIEventSender evtSender)
    {
        UtilLog.LogDebug("DispatchActivityEvent " + activityID+","+evtSender);
        if (activityBeans == null || !activityBeans.ContainsKey(activityID))
        {
            UtilLog.LogError("no activity when click:" + activityID);
            return;
        }
        LoginActivityBean bean = activityBeans[activityID];
        if (bean.start_time > TimeManager.GetServerTime())
        {
            int restTime = (int)bean.start_time - TimeManager.GetServerTime();
            TinyTip.ShowTips("活动尚未开启，还需" + UtilMath.FormatCdTime(restTime));
            return;
        }
        // A non-numeric key makes Convert.ToInt32 throw; a number with no enum member falls to
        // default and does nothing.
        ActivityID aid = (ActivityID)Convert.ToInt32(activityID);

        // Most cases destroy the panel before the target view opens, either by calling Clear here
        // or through OnClose inside the handler; TimeLimitedDiscount takes no action.
        switch (aid)
        {
            case ActivityID.LoginLottery:
                OnLoginRewardClick(evtSender);
                break;
            case ActivityID.DailySign:
                OnLoginSignClick(evtSender);
                break;
            case ActivityID.TimeLimitedDiscount:
                break;
            case ActivityID.GoldenCompass:
                OnGoldenCompassBtnClicked(evtSender);
                break;
            case ActivityID.DiscountSale:
                OnDiscountSaleBtnClicked(evtSender);
                break;
            // Both compass ids open the same GoldenCompass view.
            case ActivityID.ExtraGoldCompass:
                OnGoldenCompassBtnClicked(evtSender);
                break;
            case ActivityID.UniverseSuperSoldier:
                Clear();
                UniversSuperSoldier.Open();
                break;
            case ActivityID.RankUpgrade:
                OnRankUpgradeBtnClicked(evtSender);
                break;
            case ActivityID.FirstCharge:
                Clear();
                Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.FirstCharge);
                break;
            case ActivityID.SevenDays:
                Clear();
                SevenDaysEvent.Open();
                break;
            case ActivityID.WelfareGift:
                OnWelfareGiftBtnClicked(evtSender);
                break;
            // Fund goes through OnNomarlBtnClicked, which opens StarcraftFundCtrl.
            case ActivityID.Fund:
                OnNomarlBtnClicked(evtSender);
                break;
            case ActivityID.AccumCharge:
                OnChargeRewardsBtnClick(evtSender);
                break;
            case ActivityID.MonthCard:
                OnMonthCardBtnClick(evtSender);
                break;
            case ActivityID.SpaceFortress:
                OnEvpBtnClick(evtSender);
                break;
            case ActivityID.Arena:
                Clear();
                Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.ArenaCtrl);
                break;
            case ActivityID.ResearchWeapon:
                Clear();
                WeaponSystem.Open();
                break;
            case ActivityID.Alliance:
                Clear();
                AllianceVanguardMgr.OpenAllianceVanguard(null);
                break;
            case ActivityID.CDKeyReward:
                Clear();
                OnCdkRewardClick(evtSender);
                break;
            case ActivityID.FightGod:
                Clear();
                OnFightGodClicked(evtSender);
                break;
            case ActivityID.Tuhaoji:
                Clear();
                OnPlaneOfMoneyClicked(evtSender);
                break;
            case ActivityID.JingjichangBazhu:
                Clear();
                Ranking.OpenArenaRank();
                break;
            case ActivityID.TuhaoJijiehao:
                Clear();
                Ranking.OpenAssemblyRank();
                break;
            case ActivityID.SingledayConsume:
                Clear();
                SingledayConsume.Open();
                break;
            case ActivityID.LoginContinuousSignedReward:
                Clear();
                OnContinuousSignedRewardClicked(evtSender);
                break;

            case ActivityID.PlunderResources:
                Clear();
                OnPlunderResourcesClicked(evtSender);
                break;
            case ActivityID.UniverseRank:
                Clear();
                OnUniverseRankClicked(evtSender);
                break;
            default: break;
        }

    }

    /// <summary>
    /// args is ignored; closes the hub and the main info view before opening the VIP view.
    /// </summary>
    static void OnVip(object args)
    {
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.LoginActivity);
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.VipCtrl);
    }

    /// <summary>
    /// args must be a boxed int: unboxing any other type, such as a long, throws
    /// InvalidCastException. A value of 4 opens SevenDaysEvent.
    /// </summary>
    static void OnOpenSevenDays(object args)
    {
        ActivityType type = (ActivityType)(int)args;
        OpenActivityByType(type);
    }

    /// <summary>
    /// Sends the request with an empty argument list and returns nothing; activityBeans changes
    /// only in S2CActivityData and AnalyzeActivityItemData.
    /// </summary>
    static public void GetLoginInfoData()
    {
        List<object> list = new List<object>();
        TcpRpc.Call(RpcDispatch.RPC_SERVER_LOGIN_ACTIVITY_INFO, list);
    }


    /// <summary>
    /// Ascending by sort: sorts 3 and 1 give 2, which puts the bean with 1 first. List.Sort is
    /// unstable, so beans with equal sort may come out in any order.
    /// </summary>
    static int CompareBean(LoginActivityBean bean1,LoginActivityBean bean2)
    {
        return bean1.sort - bean2.sort;
    }
    /// <summary>
    /// Returns a new list, empty rather than null when there are no beans.
    /// </summary>
    static public List<LoginActivityBean> GetSortedTopBeans()
    {

        List<LoginActivityBean> ret = new List<LoginActivityBean>();
        if (activityBeans == null)
        {
            return ret;
        }

        foreach (var item in activityBeans.Values)
        {
            LoginActivityBean bean = (LoginActivityBean)item;
            // Top list needs both top and show set; the normal list below takes the shown others.
            if (bean.top == 0)
            {
                continue;
            }
            if(bean.show==0)
            {
                continue;
            }
            ret.Add(bean);
        }
        ret.Sort(CompareBean);

        return ret;

    }
    /// <summary>
    /// Complement of the top list among shown beans: a bean with show set lands in exactly one of
    /// the two lists, and a bean with show 0 lands in neither.
    /// </summary>
    static public List<LoginActivityBean> GetSortedNormalBeans()
    {
        List<LoginActivityBean> ret = new List<LoginActivityBean>();
        if (activityBeans == null)
        {
            return ret;
        }
        foreach (var item in activityBeans.Values)
        {
            LoginActivityBean bean = (LoginActivityBean)item;
            if (bean.show == 0 || bean.top != 0)
            {
                continue;
            }
            ret.Add(bean);
        }
        ret.Sort(CompareBean);

        return ret;
    
    }

    /// <summary>
    /// Needs loginActivityTr set and is called only from Active right after the panel is built; a
    /// missing child path gives null, which is passed on as is.
    /// </summary>
    static void UpdateTopActivity()
    {
        Transform parentTr = loginActivityTr.Find("Top/Activity");
        TopActivityScroll.Open(parentTr, GetSortedTopBeans());
    }

    static void UpdateNormalActivity()
    {
        Transform parentTr = loginActivityTr.Find("Normal");
        NormalActivityScroll.Open(parentTr, GetSortedNormalBeans());
    }

    /// <summary>
    /// json must be a List whose first element maps each activity id to that activity's field map;
    /// later elements are ignored and a wrong type makes a cast throw. An empty list keeps the
    /// previous beans.
    /// </summary>
    public static void S2CActivityData(object json)
    {
        List<object> objList = (List<object>)json;
        if (objList.Count == 0)
        {
            return;
        }
        // Emptied before the refill so activities missing from the new reply disappear.
        activityBeans.Clear();
        activityBeanData = (Dictionary<string, object>)objList[0];
        foreach (KeyValuePair<string, object> idNameObj in activityBeanData)
        {
            Dictionary<string, object> beanData = (Dictionary<string, object>)idNameObj.Value;
            AnalyzeActivityItemData(idNameObj.Key, beanData);
        }
        // Runs after all beans exist, though each bean's AnalyzeData already refreshed the total
        // along the way.
        setNewCount();
    }

    /// <summary>
    /// The bean is stored before setData runs, so the key is present while the parsers run, and the
    /// half-filled bean stays if setData throws on a missing field. An existing key is replaced.
    /// </summary>
    public static void AnalyzeActivityItemData(string key, Dictionary<string, object> beanData)
    {
        LoginActivityBean bean = new LoginActivityBean();
        activityBeans[key] = bean;
        bean.setData(key, beanData);
    }

    /// <summary>
    /// Each NewCount is assigned to itself, which has an effect only if these are properties whose
    /// setters do work. The AccumCharge entry shows StarcraftFundDataStore.NewCount, and the total
    /// is recomputed last so it sees the other updates.
    /// </summary>
    public static void setNewCount()
    {
        LoginReward.NewCount = LoginReward.NewCount;
        LoginCDKReward.NewCount = LoginCDKReward.NewCount;
        LoginSignedReward.NewCount = LoginSignedReward.NewCount;
        LoginContinuousSignedReward.NewCount = LoginContinuousSignedReward.NewCount;
        MonthCard.SetNewAccount();
        SetNewCountByActivityID(ActivityID.AccumCharge, StarcraftFundDataStore.NewCount);
        SetTotalNewCount();
    }

    /// <summary>
    /// Replaces the payload of an existing bean; an unknown key is dropped instead of creating a
    /// bean.
    /// </summary>
    public static void AnalyzeData(string key, Dictionary<string, object> beanData)
    {
        if (!activityBeans.ContainsKey(key))
        {
            return;
        }
        LoginActivityBean bean = activityBeans[key];
        bean.AnalyzeData(key, beanData);
    }
    /// <summary>
    /// Returns null when the key is absent.
    /// </summary>
    public static LoginActivityBean GetBeanByKey(string key)
    {
        if (!activityBeans.ContainsKey(key))
        {
            return null;
        }
        LoginActivityBean bean = activityBeans[key];
        return bean;
    }
    public static void OnCloseClick(UIEventSender sender)
    {
        Clear();
    }
    /// <summary>
    /// These three handlers go through OpenLoginActivity, so the hub is torn down before the target
    /// opens.
    /// </summary>
    public static void OnLoginRewardClick(UIEventSender sender)
    {
        OpenLoginActivity(ActivityType.LoginReward);
    }
    public static void OnLoginSignClick(UIEventSender sender)
    {
        OpenLoginActivity(ActivityType.LoginSign);
    }
    public static void OnCdkRewardClick(UIEventSender sender)
    {
        OpenLoginActivity(ActivityType.CDKReward);
    }
    public static void OnEvpBtnClick(UIEventSender sender)
    {
        OnClose();
        EvpCtrl.IntoEvpWnd(EvpCtrl.EvpMainMenuActive);
    }
    public static void OnNewsBtClick(UIEventSender sender)
    {
        OnClose();
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.Notice);
        MainInfo.OnNewsBtnClicked(sender);
    }

    public static void OnRenWuBtClick(UIEventSender sender)
    {
        OnClose();
        Singleton<ViewMgr>.Instance.Open<TaskPanel>();
        AudioManager.PlaySecondLevelBtnAudio();
    }
    /// <summary>
    /// When the player can't fight, nothing happens and the hub stays open, which is why the check
    /// comes before OnClose.
    /// </summary>
    public static void OnFightSquareBtnClicked(UIEventSender sender)
    {
        if (!StarUserInfo.IsCanFight())
        { return; }
        OnClose();
        MainInfo.OnFightSquareBtnClicked(sender);
    }

    public static void OnPvpBtnClicked(UIEventSender sender)
    {
        if (!StarUserInfo.IsCanFight())
        { return; }
        OnClose();
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
        FightChooseCtrl.CheckIntoRankSearch();
    }
    public static void OnPveBtnClicked(UIEventSender sender)
    {
        if (!StarUserInfo.IsCanFight())
        { return; }
    }
    public static void OnNomarlBtnClicked(UIEventSender sender)
    {
        OnClose();
        AudioManager.PlaySecondLevelBtnAudio();
        StarcraftFundCtrl.Open();
    }
    public static void OnGoldenCompassBtnClicked(UIEventSender sender)
    {
        OnClose();
        AudioManager.PlaySecondLevelBtnAudio();
        GoldenCompass.Open();
    }

    /// <summary>
    /// Tears down the hub through Clear and makes sure the main info view is open.
    /// </summary>
    static public void OnClose()
    {
        Clear();
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
    }

    /// <summary>
    /// Hides the panel but keeps it, unlike Clear, so a later Active(true) reuses the existing
    /// lists without filling them again.
    /// </summary>
    static public void Close()
    {
        Active(false);
    }

    /// <summary>
    /// Destroys the panel GameObject when there is one, resets LoginReward and LoginCDKReward, and
    /// reopens the main info view. With no panel, only the resets and the view opening happen.
    /// </summary>
    static public void Clear()
    {
        if (loginActivityTr)
        {
            GameObjectUtil.DestroySelf(loginActivityTr.gameObject);
        }
        LoginReward.Clear();
        LoginCDKReward.Clear();

        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
    }

    /// <summary>
    /// Only LoginReward leaves the main info view as it is. The other three types close it first,
    /// and SevenDaysEvent also closes the hub view.
    /// </summary>
    static public void OpenActivityByType(ActivityType typeId)
    {
        if (typeId == ActivityType.LoginReward)
        {
            Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.LoginReward_JustOpen);
        }
        else if (typeId == ActivityType.LoginSign)
        {
            Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
            Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.LoginSignedReward);
        }
        else if (typeId == ActivityType.CDKReward)
        {
            Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
            LoginCDKReward.Open();
        }
        else if (typeId == ActivityType.SevenDaysEvent)
        {
            Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.LoginActivity);
            Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
            SevenDaysEvent.Open();
        }
    }

    /// <summary>
    /// Returns false when the id has no bean, so an activity missing from the last reply never adds
    /// to the total badge.
    /// </summary>
    static bool IsActivityShow(ActivityID aid)
    {
        if (activityBeans == null)
        {
            return false;
        }
        string idStr = ((int)aid).ToString();
        if (!activityBeans.ContainsKey(idStr))
        {
            return false;
        }
        LoginActivityBean actBean = activityBeans[idStr];
        return actBean.show != 0;
    }

    //红色图标显示数量，和活动图标显示的数量对应，即领取奖励和签到
    static public void SetTotalNewCount()
    {
        // With no beans, the main button badge is reset to 0 instead of keeping an old value.
        if (activityBeans == null || activityBeans.Count <= 0)
        {
            //红色图标显示
            SetNewCountByParentPath("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Btn4", 0); //infoPanel
            return;
        }
        // As an example, a LoginReward count of 1, a DailySign count of 1, a seven-day UnFinish of
        // 7 clamped to 5 and a pickable month card give 8.
        int count = 0;
        if (IsActivityShow(ActivityID.LoginLottery))
        {
            count += LoginReward.NewCount;
        }
        if (IsActivityShow(ActivityID.CDKeyReward))
        {
            count += LoginCDKReward.NewCount;
        }
        if (IsActivityShow(ActivityID.DailySign))
        {
            count += LoginSignedReward.NewCount;
        }
        if (IsActivityShow(ActivityID.SevenDays))
        {
            if (SevenDaysEvent.Instance == null || !SevenDaysEvent.Instance.IsEnable)
            {
                count += 0;

            }
            else
            {
                // Clamp caps the contribution at 5 and turns -1 into 0.
                count += Mathf.Clamp(SevenDaysEvent.Instance.UnFinish, 0, 5);

            }
        }
        // Adds up to 2 only while the manager exists and its State is not 0, matching the alliance
        // entry count set in Set7DaysEvent.
        if (IsActivityShow(ActivityID.Alliance)
            && AllianceVanguardMgr.Instance != null && AllianceVanguardMgr.Instance.State != 0)
        {

            if (AllianceVanguardMgr.Instance.CanFirstRankLevelRewardPicked)
            {
                count++;
            }
            if (AllianceVanguardMgr.Instance.CanTodayRewardPick)
            {
                count++;
            }
        }
        if (IsActivityShow(ActivityID.MonthCard) && MonthCard.CanPick())
        {
            count++;
        }
        if (IsActivityShow(ActivityID.Fund))
        {
            count += StarcraftFundDataStore.NewCount;
        }
        if (IsActivityShow(ActivityID.LoginContinuousSignedReward))
        {
            count += LoginContinuousSignedReward.NewCount;
        }

        // Writes the total to the badge on the main info panel's Btn4.
        SetNewCountByParentPath("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Btn4", count);
    }

    /// <summary>
    /// Returns quietly when the parent or its NewCount child is missing. If the child exists
    /// without a NewCountItem, GetComponent returns null and the assignment throws
    /// NullReferenceException.
    /// </summary>
    static public void SetNewCountByParentPath(string parentPath, int count)
    {
        Transform parTr = UIManager.GetUITransformForAnyRoot(parentPath);
        if (!parTr)
        {
            return;
        }
        Transform actTr = parTr.FindChild("NewCount");
        if (actTr == null)
        {
            return;
        }
        NewCountItem cnt = actTr.GetComponent<NewCountItem>();
        cnt.Amount = count;
    }
    /// <summary>
    /// Turns the id into its bean key string and forwards it to the badge of the matching entry in
    /// NormalActivityScroll.
    /// </summary>
    static public void SetNewCountByActivityID(ActivityID aid, int count)
    {
        NormalActivityScroll.SetNewCount(((int)aid).ToString(), count);
    }

    /// <summary>
    /// The hub is closed before the target opens. In the reverse order, the MainInfo_JustOpen call
    /// inside Clear would bring back the main view after OpenActivityByType had closed it.
    /// </summary>
    static public void OpenLoginActivity(LoginActivity.ActivityType rewardType)
    {
        OnClose();
        OpenActivityByType(rewardType);
    }

    public static void OnChargeRewardsBtnClick(UIEventSender sender)
    {
        OnClose();
        ChargeRewards.Open();
    }
    public static void OnMonthCardBtnClick(UIEventSender sender)
    {
        OnClose();
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
        Singleton<ViewMgr>.Instance.Open<MonthCardPanel>();
    }
    public static void OnResourceSupplyBtnClicked(UIEventSender sender)
    {
        OnClose();
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.CashShop_OpenResShop);
    }
    public static void OnWelfareGiftBtnClicked(UIEventSender sender)
    {
        OnClose();
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.CashShop_OpenTimeShop);
    }
    /// <summary>
    /// When RandomSelectOneBuilding finds no building for the code, the army building shop opens
    /// centred on an item instead of the weapon view; the next two handlers follow the same
    /// pattern.
    /// </summary>
    public static void OnResearchBtnClicked(UIEventSender sender)
    {
        OnClose();
        if (CityBuildingCtrl.RandomSelectOneBuilding("b1010") == null)
        {
            Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.BuildingShop_OpenArmyBuildingShop);
            BuildingShop.ShowItemCentered("s2003");
            return;
        }
        WeaponSystem.Open();
    }
    public static void OnMilitaryTechBtnClicked(UIEventSender sender)
    {
        OnClose();
        if (CityBuildingCtrl.RandomSelectOneBuilding("b1014") == null)
        {
            Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.BuildingShop_OpenArmyBuildingShop);
            BuildingShop.ShowItemCentered("s2007");
            return;
        }
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.ArmyResearchCtrl_Show);
    }
    public static void OnAllianceListBtnClicked(UIEventSender sender)
    {
        OnClose();
        if (CityBuildingCtrl.RandomSelectOneBuilding("b1020") == null)
        {
            Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.BuildingShop_OpenArmyBuildingShop);
            BuildingShop.ShowItemCentered("s2008");
            return;
        }
        if (Singleton<UserData>.Instance.LeagueId >= 0)
            AllianceCtrl.OpenMainPanel();
        else
            AllianceCtrl.OpenMainPanel();
    }

    public static void OnRankUpgradeBtnClicked(UIEventSender sender)
    {
        OnClose();
        Ranking.OpenExploitRank();
    }

    public static void OnFightGodClicked(UIEventSender sender)
    {
        OnClose();
        Ranking.OpenFightGodRank();
    }

    public static void OnPlaneOfMoneyClicked(UIEventSender sender)
    {
        OnClose();
        PlaneOfMoney.Open();
    }

    public static void OnDiscountSaleBtnClicked(UIEventSender sender)
    {
        OnClose();
        DiscountSale.Open();
    }

    public static void OnContinuousSignedRewardClicked(UIEventSender sender)
    {
        OnClose();
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.LoginContinuousSignedReward);
    }

    /// <summary>
    /// Shows the Arrow child of the main fight button and hides it again after 3 units of
    /// RunAfterTime or on the next click of that button, whichever comes first.
    /// </summary>
    public static void OnPlunderResourcesClicked(UIEventSender sender)
    {
        OnClose();
        string btnPath = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/FightBtn";
        GameObject goFightBtn = UIManager.GetUITransform(btnPath).gameObject;
        goFightBtn.transform.FindChild("Arrow").gameObject.SetActive(true);

        // The arrow object is passed in as the callback argument, and the null check skips it if
        // it is gone by the time the timer fires.
        TimeManager.RunAfterTime(3, (arg) =>
        {
            GameObject go = (GameObject)arg;
            if (go != null)
                go.SetActive(false);
        }, goFightBtn.transform.FindChild("Arrow").gameObject);

        // Hides the arrow, then unsubscribes itself so it runs for one click.
        System.Action<GameObject> tutorialAction = (GameObject btn) =>
        {
            btn.transform.FindChild("Arrow").gameObject.SetActive(false);
            UIEventListener.Get(btn).onClick -= voidDelegate;
        };

        if (voidDelegate == null)
        {
            voidDelegate = tutorialAction.Invoke;
        }
        UIEventListener.Get(goFightBtn).onClick += voidDelegate;
    }

    //静态大师赛活动入口
    public static void OnUniverseRankClicked(UIEventSender sender)
    {   
        // Opens the same ArenaCtrl view as the Arena case in DispatchActivityEvent.
        OnClose();
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.ArenaCtrl);
    }

}
