/*
 * Drives the multi-step guide for the vanguard activity. OnVanguardInfoGet turns the server's
 * status data into an ActivityState and decides whether to start the guide now or after the home
 * tips close. ProcessState starts the guide unless the Opened flag holds it back, resetting Step
 * to 0. Execute then dispatches on State and Step to per-step methods that open the activity UI,
 * point the guide at a button, or hand off to the vanguard fight list. OnNext and the trial-button
 * handlers advance Step. Awake stores the single instance, and static methods called before that
 * return early or report the guide as finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

partial class AllianceVanguardMgr : MonoBehaviour
{
    /// <summary>
    /// Set by ProcessState when the guide starts. While true, later ProcessState calls return
    /// early, unless IsShilianFight is set, which clears it first.
    /// </summary>
    public static bool Opened = false;
    /// <summary>
    /// Set to true when the server reports status 2.
    /// </summary>
    public static bool IsDonationAnimPlayed = false;
    /// <summary>
    /// Home level captured on the first info response while still 0, and forced to 1 when info
    /// arrives at home level 1.
    /// </summary>
    public static int PreviousHomeLevel = 0;
    /// <summary>
    /// Set when info arrives at home level 1. OnHomeTipsClosed then clears it and starts
    /// ProcessState, so the guide waits for the home tips to close.
    /// </summary>
    public static bool IsWaitingHomeTipsClose = false;
    /// <summary>
    /// Set by OnNext after the trial request is sent. The next ProcessState clears Opened, so the
    /// guide can start again after the fight.
    /// </summary>
    public static bool IsShilianFight = false;
    /// <summary>
    /// FirstOpen acts only while this is false and then sets it to true. With the initial true
    /// value, FirstOpen returns without doing anything.
    /// </summary>
    public static bool isFirstOpened = true;
    public bool IsGuiding = false;
    public bool IsPlayingDonationAnim = false;

    public int FirstRankLevel = 0;
    public bool CanFirstRankLevelRewardPicked = false;
    public float RobBuff = 0.0f;
    public List<object> FirstRankLevelReward;
    public string FirstRankLevelRewardDesc;
    public string FirstRankLevelRewardIcon;


    public List<object> TodayReward;
    public string TodayRewardDesc;
    public string TodayRewardIcon;
    public bool CanTodayRewardPick = false;

    public ActivityState State;
    public AllianceVanguardGuide GuideUi;
    public AllianceVanguard Ui;

    /// <summary>
    /// Sub-step within the current State. ProcessState and StopGuide reset it to 0, OnNext
    /// increments it, and the trial-button handlers set it directly.
    /// </summary>
    public int Step = 0;

    /// <summary>
    /// Player id stored by PlayDonationAnim and sent with the trial request in OnNext.
    /// </summary>
    private string robotId = string.Empty;

    /// <summary>
    /// Keys read from the server's info dictionary in OnVanguardInfoGet.
    /// </summary>
    private const string status = "status";
    private const string shilian = "shilian";
    private const string newJunxian = "new_junxian";
    private const string newJunxianRewardStatus = "new_junxian_reward_status";
    private const string newJunxianRewardDesc = "new_junxian_reward_desc";
    private const string nowJunxian = "now_junxian";
    private const string nowJunxianRewardDesc = "now_junxian_reward_desc";
    private const string nowJunxianRewardStatus = "now_junxian_reward_status";
    private const string robBuff = "rob_buff";

    private static AllianceVanguardMgr _instance;
    public static AllianceVanguardMgr Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Values match the numbers produced in OnVanguardInfoGet: 0 inactive, 1 active, 2 to 4 after
    /// the first one, two or three trials in order, and 5 once the first reward was picked.
    /// </summary>
    public enum ActivityState : byte
    {
        NotActive = 0,
        Active = 1,
        TestOneFinish = 2,
        TestTwoFinish = 3,
        TestThreeFinish = 4,
        FirstRewardPicked = 5,
    }

    /// <summary>
    /// Expects json to be a list whose first element is a string-keyed dictionary. Status 1 or 2
    /// means active, with 2 also marking the donation animation as played. Status 3 means the first
    /// reward was picked, and any other status leaves the state at 0. Keys read with the indexer
    /// must be present, or the lookup throws.
    /// </summary>
    public static void OnVanguardInfoGet(object json)
    {
        if (_instance == null)
        {
            return;
        }

        List<object> list = (List<object>)json;
        Dictionary<string, object> dict = (Dictionary<string, object>)list[0];

        // 不在试炼期间
        int state = 0;
        // 试炼期间
        if (Convert.ToInt32(dict[status]) == 1)
        {
            state = 1;
        }

        if (Convert.ToInt32(dict[status]) == 2)
        {
            state = 1;
            IsDonationAnimPlayed = true;
        }

        // 已领取过第一次试炼奖励
        if (Convert.ToInt32(dict[status]) == 3)
        {
            state = 5;
        }

        // Each trial flag raises the state only if the previous one already did. For example,
        // flags [1, 0, 1] give state 2 (TestOneFinish), not 4. The list is indexed only while the
        // state is 1, 2 or 3.
        List<object> shilians = (List<object>)dict[shilian];
        // 已激活且第一个试炼已完成
        if (state == 1 && Convert.ToInt32(shilians[0]) == 1)
        {
            state = 2;
        }

        // 两个试炼均已完成
        if (state == 2 && Convert.ToInt32(shilians[1]) == 1)
        {
            state = 3;
        }

        // 三个试炼均已完成
        if (state == 3 && Convert.ToInt32(shilians[2]) == 1)
        {
            state = 4;
        }

        // Only the first reward entry is used, and that entry must be a list holding at least a
        // description and an icon.
        _instance.FirstRankLevel = Convert.ToInt32(dict[newJunxian]);
        _instance.CanFirstRankLevelRewardPicked = Convert.ToInt32(dict[newJunxianRewardStatus]) == 1;
        List<object> ranklevelRewardDescList = (List<object>)dict[newJunxianRewardDesc];
        _instance.FirstRankLevelReward = ranklevelRewardDescList;
        // A null or empty reward list forces the pickable flag off, whatever the server status
        // said. It also leaves the previous description and icon in place.
        if (ranklevelRewardDescList == null || ranklevelRewardDescList.Count == 0)
        {
            _instance.CanFirstRankLevelRewardPicked = false;
        }
        else
        {
            List<object> forstRankLevelRewardList = (List<object>)ranklevelRewardDescList[0];
            _instance.FirstRankLevelRewardDesc = forstRankLevelRewardList[0].ToString();
            _instance.FirstRankLevelRewardIcon = forstRankLevelRewardList[1].ToString();
        }
             
        if (dict.ContainsKey(robBuff))
        {
            // RobBuff keeps its old value when the key is absent.
            _instance.RobBuff = float.Parse(dict[robBuff].ToString());
        }
        List<object> level_reward = (List<object>)dict[nowJunxianRewardDesc];
        _instance.TodayReward = level_reward;
        _instance.CanTodayRewardPick = Convert.ToInt32(dict[nowJunxianRewardStatus]) == 1;
        // Same rule as the rank reward: a null or empty list means nothing can be picked, and the
        // old description and icon are kept.
        if (level_reward == null || level_reward.Count == 0)
        {
            _instance.CanTodayRewardPick = false;
        }
        else
        {
            List<object> rewardList = (List<object>)level_reward[0];
            _instance.TodayRewardDesc = rewardList[0].ToString();
            _instance.TodayRewardIcon = rewardList[1].ToString();
        }

        if (PreviousHomeLevel == 0)
        {
            PreviousHomeLevel = CityBuildingCtrl.GetHomeLevel();
        }

        _instance.SetState(state);

        // At home level 0 the guide starts right away. At level 1 it waits for OnHomeTipsClosed.
        // At any other level nothing starts here, although the state is still recorded.
        if (CityBuildingCtrl.GetHomeLevel() == 0)
        {
            _instance.ProcessState();
        }
        else if (CityBuildingCtrl.GetHomeLevel() == 1)
        {
            PreviousHomeLevel = 1;
            IsWaitingHomeTipsClose = true;
        }
    }

    /// <summary>
    /// Without an instance, returns a status with only RewardDesc set, to an empty string.
    /// </summary>
    public static RankRewardStatus GetRankRewardStatus()
    {
        if (_instance == null)
        {
            return new RankRewardStatus
            {
                RewardDesc = string.Empty,
            };
        }

        return new RankRewardStatus
        {
            RankLevel = _instance.FirstRankLevel,
            CanPicked = _instance.CanFirstRankLevelRewardPicked,
            RewardDesc = _instance.FirstRankLevelRewardDesc,
            RobBuff = _instance.RobBuff,
        };
    }

    /// <summary>
    /// A missing instance, an inactive activity and a picked first reward all count as finished.
    /// Every state from Active to TestThreeFinish counts as an unfinished guide.
    /// </summary>
    public static bool IsGuideFinished()
    {
        if (_instance == null)
        {
            return true;
        }

        if (_instance.State == ActivityState.NotActive)
        {
            return true;
        }

        if (_instance.State == ActivityState.FirstRewardPicked)
        {
            return true;
        }

        return false;
    }

    public static void FirstOpen()
    {
        if (_instance == null)
        {
            return;
        }

        if (isFirstOpened)
        {
            return;
        }

        isFirstOpened = true;
        _instance.ProcessState();
    }

    /// <summary>
    /// Resumes the guide that OnVanguardInfoGet deferred. The flag is cleared before ProcessState,
    /// so a second close does not restart it.
    /// </summary>
    public static void OnHomeTipsClosed()
    {
        if (_instance == null)
        {
            return;
        }

        if (!IsWaitingHomeTipsClose)
        {
            return;
        }

        IsWaitingHomeTipsClose = false;
        _instance.ProcessState();
    }

    /// <summary>
    /// Until Awake runs, the static methods see a null instance and return early or return default
    /// results.
    /// </summary>
    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Waits five seconds, then jumps the state to TestOneFinish and runs that state's guide
    /// through ProcessState.
    /// </summary>
    IEnumerator StartGuide()
    {
        yield return new WaitForSeconds(5f);

        // 引导完成初始步骤
        SetState((int)ActivityState.TestOneFinish);
        ProcessState();
    }

    /// <summary>
    /// The int is narrowed to byte before the enum cast. A value such as 6 gives an unnamed state
    /// that Execute ignores, and 256 wraps to 0, which is NotActive.
    /// </summary>
    public void SetState(int state)
    {
        State = (ActivityState)(byte)state;
    }

    /// <summary>
    /// Does nothing in NotActive or FirstRewardPicked. A pending trial fight clears Opened so the
    /// guide can start again; otherwise a guide that is already open is left alone. Starting resets
    /// Step, hides other screens and runs step 0 of the current state.
    /// </summary>
    public void ProcessState()
    {
        if (State == ActivityState.FirstRewardPicked || State == ActivityState.NotActive)
        {
            return;
        }

        if (IsShilianFight)
        {
            Opened = false;
        }

        if (Opened)
        {
            return;
        }

        IsShilianFight = false;
        Opened = true;
        IsGuiding = true;
        Step = 0;
        HideOtherModule();
        Execute();
    }

    /// <summary>
    /// Only the guiding flag and Step are reset; State and Opened keep their values.
    /// </summary>
    public void StopGuide()
    {
        IsGuiding = false;
        Step = 0;
    }

    /// <summary>
    /// Each state method then dispatches on Step. NotActive and FirstRewardPicked have no steps,
    /// and neither do unnamed values.
    /// </summary>
    private void Execute()
    {
        switch (State)
        {
            case ActivityState.Active:
                ActiveExecute();
                break;
            case ActivityState.TestOneFinish:
                TestOneFinishExecute();
                break;
            case ActivityState.TestTwoFinish:
                TestTwoFinishExecute();
                break;
            case ActivityState.TestThreeFinish:
                TestThreeFinishExecute();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Step 0 opens the UI and points at the reward page button. Step 1 opens the reward page and
    /// points at Ui.PickToday. Step 2 clears the guide marker.
    /// </summary>
    private void TestThreeFinishExecute()
    {
        switch (Step)
        {
            case 0:
                TestThreeFinishExecute0();
                break;
            case 1:
                TestThreeFinishExecute1();
                break;
            case 2:
                TestThreeFinishExecute2();
                break;
            default:
                break;
        }
    }

    private void TestThreeFinishExecute2()
    {
        GuideUtil.Clear();
    }

    private void TestThreeFinishExecute1()
    {
        InitGuidePanel();
        GuideUi.Hide(false);
        Ui.OnRewardPage(null);
        GuideUtil.PutGuideOnUi(Ui.PickToday);
    }

    private void TestThreeFinishExecute0()
    {
        InitUi();
        InitGuidePanel();
        GuideUi.HideBg(true);
        GuideUi.HideDialog(true);
        GuideUi.HideNext(true);
        GuideUi.SetText("恭喜你，正式加入联邦先遣军！现在，领取属于你的奖励吧！点击“领取军需补给”按钮，就可以进入补给营了！");
        GuideUtil.PutGuideOnUi(Ui.RewardPage);
    }

    /// <summary>
    /// Step 0 points at the third trial button. Step 1 closes the activity UI and opens the
    /// vanguard fight list with argument 3.
    /// </summary>
    private void TestTwoFinishExecute()
    {
        switch (Step)
        {
            case 0:
                TestTwoFinishExecute0();
                break;
            case 1:
                TestTwoFinishExecute1();
                break;
            default:
                break;
        }
    }

    private void TestTwoFinishExecute1()
    {
        Ui.Close();
        GuideUtil.Clear();
        InitGuidePanel();
        Ui.Close();
        HideOtherModule();
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.MainInfo_JustClose);
        GuideUtil.Clear();
        GuideUi.Hide(false);
        GuideUi.HideNext(false);
        GuideUi.HideBg(false);
        PvpFightChoose.Instance().OpenAllianceVanguardList(3);
    }

    private void TestTwoFinishExecute0()
    {
        InitUi();
        GuideUtil.PutGuideOnUi(Ui.Test3Btn);
    }

    /// <summary>
    /// Step 0 points at the second trial button. Step 1 closes the activity UI and opens the
    /// vanguard fight list with argument 2.
    /// </summary>
    private void TestOneFinishExecute()
    {
        switch (Step)
        {
            case 0:
                TestOneFinishExecute0();
                break;
            case 1:
                TestOneFinishExecute1();
                break;
            default:
                break;
        }
    }

    private void TestOneFinishExecute0()
    {
        InitUi();
        GuideUtil.PutGuideOnUi(Ui.Test2Btn);
    }

    private void TestOneFinishExecute1()
    {
        Ui.Close();
        GuideUtil.Clear();
        InitGuidePanel();
        Ui.Close();
        HideOtherModule();
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.MainInfo_JustClose);
        GuideUtil.Clear();
        GuideUi.Hide(false);
        GuideUi.HideNext(false);
        GuideUi.HideBg(false);
        PvpFightChoose.Instance().OpenAllianceVanguardList(2);
    }

    /// <summary>
    /// Step 0 only yields one frame. Step 1 opens the UI on the first trial button. Step 2 opens
    /// the fight list with the guide text. Step 3 hides the panel and stops the guide.
    /// </summary>
    private void ActiveExecute()
    {
        switch (Step)
        {
            case 0:
                StartCoroutine(ActiveExecuteStep0());
                break;
            case 1:
                ActiveExecuteStep1();
                break;
            case 2:
                StartCoroutine(ActiveExecuteStep2());
                break;
            case 3:
                ActiveExecuteStep3();
                break;
            default:
                break;
        }
    }

    IEnumerator ActiveExecuteStep0()
    {
        yield return null;
    }

    void ActiveExecuteStep1()
    {
        GuideUi.Hide(false);
        GuideUtil.Clear();
        LoginActivity.Clear();
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(typeof(MainInfo).Name);
        InitUi();

        GuideUtil.PutGuideOnUi(Ui.Test1Btn);
    }

    /// <summary>
    /// InitGuidePanel runs first so GuideUi exists before the calls below use it. The later Hide,
    /// HideNext and HideBg calls override the first ones once the fight list is open.
    /// </summary>
    IEnumerator ActiveExecuteStep2()
    {
        Ui.Close();
        InitGuidePanel();
        HideOtherModule();
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.MainInfo_JustClose);
        GuideUtil.Clear();
        GuideUi.Hide(true);
        GuideUi.HideNext(false);
        GuideUi.HideBg(false);
        PvpFightChoose.Instance().OpenAllianceVanguardList(1);

        GuideUi.HideDialog(true);
        GuideUi.HideNext(true);
        GuideUi.HideBg(true);
        GuideUi.SetText("随意选择一个对象，进行攻击吧。只要战胜他，就算你完成一个试炼目标！祝你好运！");
        yield break;
    }

    void ActiveExecuteStep3()
    {
        GuideUi.Hide(false);
        StopGuide();
    }

    /// <summary>
    /// Destroys the guide panel, the activity UI and this manager's GameObject. None of the static
    /// flags are reset.
    /// </summary>
    public void Clear()
    {
        if (GuideUi != null)
        {
            UnityEngine.Object.Destroy(GuideUi.gameObject);
        }

        if (AllianceVanguard.Instance != null)
        {
            UnityEngine.Object.Destroy(AllianceVanguard.Instance.gameObject);
        }

        UnityEngine.Object.Destroy(gameObject);
    }

    /// <summary>
    /// While the donation animation flag is set, Next sends the trial request instead of advancing.
    /// The next ProcessState call then starts the guide again, because IsShilianFight clears
    /// Opened.
    /// </summary>
    public void OnNext()
    {
        if (IsPlayingDonationAnim)
        {
            TcpRpc.ReqStartShilian(1, robotId);
            IsShilianFight = true;
            return;
        }

        // A step number with no matching case does nothing.
        Step++;
        Execute();
    }

    public static void OpenAllianceVanguard(object args)
    {
        if (_instance == null)
        {
            return;
        }

        // Home level 2 or higher is required. Below that, a tip is shown and neither the UI nor
        // the guide changes.
        if (CityBuildingCtrl.GetHomeLevel() < 2)
        {
            TinyTip.ShowTips("进入联盟先遣军需要主基地 2 级！");
            return;
        }

        LoginActivity.Clear();
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(typeof(MainInfo).Name);
        _instance.InitUi();
    }
}
