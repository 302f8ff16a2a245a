/*
 * Drives the alliance vanguard window: Init looks up its child widgets by path, registers click
 * handlers on them, and draws state from AllianceVanguardMgr through RefreshFinishState. The
 * window shows one of two panels. The test panel has three steps, and only the step matching the
 * manager's State can be clicked. The vanguard panel has a Jungong progress bar and two reward
 * buttons. Click handlers pass test steps to the manager, send reward-pick RPCs, or switch to the
 * main info, rank or PVP views. A static _instance, set in Awake and cleared in Clear, lets the
 * static PVP path reach the live window.
 */
using System;
using UnityEngine;

public class AllianceVanguard : MonoBehaviour
{
    public Transform TestPanel;
    public Transform VanguardPanel;

    public Transform Test1Btn;
    public Transform Test1Finish;
    public Transform Test2Btn;
    public Transform Test2Finish;
    public Transform Test3Btn;
    public Transform Test3Finish;
    public Transform CloseBtn;

    public Transform MainPage;
    public Transform RewardPage;
	public Transform RankPage;

    public Transform GoPvp;

    public Transform PickToday;
    public Transform PickFirst;

    public Transform SubPage1;
    public Transform SubPage2;

    public UILabel Jungong;
    public UILabel Junxian;

    public UISlider Progress;

    public UILabel TodayReward;
    public UILabel FirstReachReward;

    public UISprite TodayIcon;
    public UISprite FirstReachIcon;

    /// <summary>
    /// Holds the most recently awakened window. Clear sets it back to null, and IntoPvpChoose reads
    /// it to close the window.
    /// </summary>
    private static AllianceVanguard _instance = null;
    public static AllianceVanguard Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    void OnTest3Btn(object args)
    {
        // If the fight check fails, the click is dropped silently and the manager is not told.
        if (!StarUserInfo.IsCanFight())
            return;

        AllianceVanguardMgr.Instance.OnTest3Clicked();
    }

    void OnTest2Btn(object args)
    {
        if (!StarUserInfo.IsCanFight())
            return;

        AllianceVanguardMgr.Instance.OnTest2Clicked();
    }

    void OnTest1Btn(object args)
    {
        // Step one skips the fight check until AllianceVanguardMgr.IsDonationAnimPlayed is true.
        // After that it is gated like steps two and three.
        if (AllianceVanguardMgr.IsDonationAnimPlayed)
        {
            if (!StarUserInfo.IsCanFight())
                return;
        }

        AllianceVanguardMgr.Instance.OnTest1Clicked();
    }

    public void Init()
    {
        TestPanel = transform.Find("TestPanel");
        VanguardPanel = transform.Find("VanguardPanel");

        // Find returns null for a missing path, and calling GetComponent on that null throws, so
        // these paths must match the window's hierarchy.
        Test1Btn = transform.Find("TestPanel/Test1/Btn");
        Test2Btn = transform.Find("TestPanel/Test2/Btn");
        Test3Btn = transform.Find("TestPanel/Test3/Btn");

        Test1Finish = transform.Find("TestPanel/Test1/Finish");
        Test2Finish = transform.Find("TestPanel/Test2/Finish");
        Test3Finish = transform.Find("TestPanel/Test3/Finish");
        CloseBtn = transform.Find("CloseBtn");

        MainPage = transform.Find("VanguardPanel/Tabs/Tab1");
        RewardPage = transform.Find("VanguardPanel/Tabs/Tab2");
		RankPage = transform.Find("VanguardPanel/Tabs/Tab3");

        GoPvp = transform.Find("VanguardPanel/SubPages/SubPage1/Btn");
        PickToday = transform.Find("VanguardPanel/SubPages/SubPage2/BtnToday");
        PickFirst = transform.Find("VanguardPanel/SubPages/SubPage2/BtnFirstReach");

        SubPage1 = transform.Find("VanguardPanel/SubPages/SubPage1");
        SubPage2 = transform.Find("VanguardPanel/SubPages/SubPage2");

        Jungong = transform.Find("VanguardPanel/Values/Jungong").GetComponent<UILabel>();
        Junxian = transform.Find("VanguardPanel/Values/Junxian").GetComponent<UILabel>();

        Progress = transform.Find("VanguardPanel/Progress").GetComponent<UISlider>();

        TodayReward = transform.Find("VanguardPanel/SubPages/SubPage2/TodayRewards/Today").GetComponent<UILabel>();
        FirstReachReward = transform.Find("VanguardPanel/SubPages/SubPage2/FirstReachRewards/FirstReach").GetComponent<UILabel>();

        TodayIcon = transform.Find("VanguardPanel/SubPages/SubPage2/TodayRewards/TodayRewardItem/Icon").GetComponent<UISprite>();
        FirstReachIcon = transform.Find("VanguardPanel/SubPages/SubPage2/FirstReachRewards/TodayRewardItem/Icon").GetComponent<UISprite>();

        // Each handler is registered under the widget's full scene path from
        // UtilUnity.GetFullPath, so moving or renaming a widget changes the key it is registered
        // under.
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(Test1Btn), (UIEventManager.UIEventCallback)OnTest1Btn, null, -1);
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(Test2Btn), (UIEventManager.UIEventCallback)OnTest2Btn, null, -1);
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(Test3Btn), (UIEventManager.UIEventCallback)OnTest3Btn, null, -1);
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(CloseBtn), (UIEventManager.UIEventCallback)OnClose, null, -1);
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(MainPage), (UIEventManager.UIEventCallback)OnMainPage, null, -1);
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(RewardPage), (UIEventManager.UIEventCallback)OnRewardPage, null, -1);
		UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(RankPage), (UIEventManager.UIEventCallback)OnRankPage, null, -1);
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(GoPvp), (UIEventManager.UIEventCallback)OnGoPvp, null, -1);
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(PickToday), (UIEventManager.UIEventCallback)OnPickToday, null, -1);
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(PickFirst), (UIEventManager.UIEventCallback)OnPickFirst, null, -1);

        // This call comes last because it reads every field assigned above.
        RefreshFinishState();
    }

	/// <summary>
	/// This object is hidden, not destroyed, before the rank view opens. OnActive is
	/// handed to Rank as its visibility callback.
	/// </summary>
	private void OnRankPage(object args)
	{
		gameObject.SetActive(false);
		Sword.Singleton<Sword.ViewMgr>.Instance.Open(typeof(MainInfo).Name);
		// The window stays alive while hidden, so _instance still points to it and Rank can show
		// it again through OnActive.
		Rank.Instance(OnActive).SetVisible(true);
	}

	private void OnActive(bool active)
	{
		this.gameObject.SetActive(active);
	}

    public void EnableVanguardPanel()
    {
        // This changes panels only. It leaves step buttons and reward buttons as they are, the
        // same as RefreshFinishState does for the two finished states.
        TestPanel.gameObject.SetActive(false);
        VanguardPanel.gameObject.SetActive(true);
    }

    void OnPickFirst(object args)
    {
        UtilLog.LogDebug("Pick first");

        // The button is disabled and greyed before anything else, so a second click cannot send
        // the pick again. RefreshFinishState later resets it from the manager's flag.
        PickFirst.GetComponent<BoxCollider>().enabled = false;
        PickFirst.Find("Bg").GetComponent<UISprite>().spriteName = "button_04";

        // The flag is cleared before UpdateNewCount so the badge drops at once. For example, it
        // goes from 2 to 1 when the daily reward can still be picked.
        AllianceVanguardMgr.Instance.CanFirstRankLevelRewardPicked = false;

        UpdateNewCount();

        TcpRpc.Call(RpcDispatch.RPC_SERVER_PICK_FIRST_JUNXIAN_REWARD, null);
    }

    void OnPickToday(object args)
    {
        UtilLog.LogDebug("Pick today");

        PickToday.GetComponent<BoxCollider>().enabled = false;
        PickToday.Find("Bg").GetComponent<UISprite>().spriteName = "button_04";

        // Unlike OnPickFirst, this sends the RPC before clearing the flag, then tells the manager
        // to advance with OnNext.
        TcpRpc.Call(RpcDispatch.RPC_SERVER_PICK_TODAY_JUNXIAN_REWARD, null);

        AllianceVanguardMgr.Instance.CanTodayRewardPick = false;

        UpdateNewCount();

        AllianceVanguardMgr.Instance.OnNext();
    }

    void OnGoPvp(object args)
    {
        // The button sound plays even when the fight check below stops the click.
        AudioManager.PlayFirstLevelBtnAudio();

        if (!StarUserInfo.IsCanFight())
            return;

        // Any text other than the fixed no-shield string counts as an active shield. The player
        // must then confirm, in a dialog, that the shield will be cancelled. OnIntoPvp goes on
        // only when the first button is chosen.
        if (MainInfo.GetDefendCdTime() != "没有护盾")
        {
            AlertDialog.ShowDialog(OnIntoPvp, null, "提示", "基地现在处于能量盾保护中，如果要参与PVP战斗，能量盾将被[FF0000]取消[-]。请问指挥官是否继续参与PVP战斗？", new string[2]
            {
                "确定",
                "取消"
            }, AlertDialog.Style.UnEnough);
        }
        else
        {
            IntoPvpChoose();
        }
    }

    void OnIntoPvp(bool issure, object args)
    {
        if (issure)
        {
            IntoPvpChoose();
        }
    }

    /// <summary>
    /// This method is static and reaches the window through _instance. Close destroys the window
    /// and sets _instance to null first, so the lines after it must not touch _instance.
    /// </summary>
    static void IntoPvpChoose()
    {
        _instance.Close();
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.MainInfo_JustClose);
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.BuildingMenu);
        PvpFightChoose.Instance().SetDynamicVisible(true);
        PvpFightChoose.Instance().SetCloseOpenFightChoose(false);
    }

    public void OnRewardPage(object args)
    {
        // The two tab sprites are swapped as a pair. These handlers never change the rank tab's
        // sprite.
        MainPage.Find("Bg").GetComponent<UISprite>().spriteName = "tag_03";
        RewardPage.Find("Bg").GetComponent<UISprite>().spriteName = "tag_02";

        SubPage1.gameObject.SetActive(false);
        SubPage2.gameObject.SetActive(true);
    }

    void OnMainPage(object args)
    {
        // This is the reverse of OnRewardPage: it shows sub page one and swaps both tab sprites
        // back.
        MainPage.Find("Bg").GetComponent<UISprite>().spriteName = "tag_04";
        RewardPage.Find("Bg").GetComponent<UISprite>().spriteName = "tag_01";

        SubPage1.gameObject.SetActive(true);
        SubPage2.gameObject.SetActive(false);
    }

    void OnClose(object args)
    {
        // This only hides the window, unlike Close, so _instance stays valid and Open can show the
        // window again.
        StrengthGuide.CloseImmediately();
        gameObject.SetActive(false);
        Sword.Singleton<Sword.ViewMgr>.Instance.Open(typeof(MainInfo).Name);
    }

    public void RefreshFinishState()
    {
        // With no manager there is nothing to draw, so the window destroys itself. This path does
        // not reset _instance; only Clear does.
        if (AllianceVanguardMgr.Instance == null)
        {
            Destroy(gameObject);
            return;
        }

        UpdateNewCount();

        Jungong.text = Sword.Singleton<UserData>.Instance.Jungong.ToString();
        Junxian.text = RankInfo.GetNameByJungong(Sword.Singleton<UserData>.Instance.Jungong);
        // The cast to float comes before the division to avoid integer division. For example, a
        // Jungong of 300 against a level-97 value of 1200 gives 0.25.
        Progress.value = (float)Sword.Singleton<UserData>.Instance.Jungong / RankInfo.GetJungongByLevel(97);
        Progress.ForceUpdate();

        // Each reward button mirrors its manager flag. When the reward can be picked, the button
        // is enabled and drawn with button_01; otherwise it is disabled and drawn with button_04.
        PickToday.GetComponent<BoxCollider>().enabled = AllianceVanguardMgr.Instance.CanTodayRewardPick;
        PickToday.Find("Bg").GetComponent<UISprite>().spriteName = AllianceVanguardMgr.Instance.CanTodayRewardPick ? "button_01" : "button_04";

        PickFirst.GetComponent<BoxCollider>().enabled = AllianceVanguardMgr.Instance.CanFirstRankLevelRewardPicked;
        PickFirst.Find("Bg").GetComponent<UISprite>().spriteName = AllianceVanguardMgr.Instance.CanFirstRankLevelRewardPicked ? "button_01" : "button_04";

        TodayReward.text = AllianceVanguardMgr.Instance.TodayRewardDesc;
        FirstReachReward.text = AllianceVanguardMgr.Instance.FirstRankLevelRewardDesc;

        // Only the step matching State can be clicked and is drawn with button_01. Finish markers
        // are switched on step by step and are never hidden here. Any State not listed leaves both
        // panels as they were.
        switch (AllianceVanguardMgr.Instance.State)
        {
            case AllianceVanguardMgr.ActivityState.Active:
                TestPanel.gameObject.SetActive(true);
                VanguardPanel.gameObject.SetActive(false);
                Test1Btn.GetComponent<BoxCollider>().enabled = true;
                Test2Btn.GetComponent<BoxCollider>().enabled = false;
                Test3Btn.GetComponent<BoxCollider>().enabled = false;
                Test1Btn.Find("Bg").GetComponent<UISprite>().spriteName = "button_01";
                Test2Btn.Find("Bg").GetComponent<UISprite>().spriteName = "button_04";
                Test3Btn.Find("Bg").GetComponent<UISprite>().spriteName = "button_04";
                break;
            case AllianceVanguardMgr.ActivityState.TestOneFinish:
                TestPanel.gameObject.SetActive(true);
                VanguardPanel.gameObject.SetActive(false);
                Test1Btn.Find("Bg").GetComponent<UISprite>().spriteName = "button_04";
                Test2Btn.Find("Bg").GetComponent<UISprite>().spriteName = "button_01";
                Test3Btn.Find("Bg").GetComponent<UISprite>().spriteName = "button_04";
                Test1Btn.GetComponent<BoxCollider>().enabled = false;
                Test2Btn.GetComponent<BoxCollider>().enabled = true;
                Test3Btn.GetComponent<BoxCollider>().enabled = false;
                Test1Finish.gameObject.SetActive(true);
                break;
            case AllianceVanguardMgr.ActivityState.TestTwoFinish:
                TestPanel.gameObject.SetActive(true);
                VanguardPanel.gameObject.SetActive(false);
                Test1Btn.Find("Bg").GetComponent<UISprite>().spriteName = "button_04";
                Test2Btn.Find("Bg").GetComponent<UISprite>().spriteName = "button_04";
                Test3Btn.Find("Bg").GetComponent<UISprite>().spriteName = "button_01";
                Test1Btn.GetComponent<BoxCollider>().enabled = false;
                Test2Btn.GetComponent<BoxCollider>().enabled = false;
                Test3Btn.GetComponent<BoxCollider>().enabled = true;
                Test1Finish.gameObject.SetActive(true);
                Test2Finish.gameObject.SetActive(true);
                break;
            case AllianceVanguardMgr.ActivityState.TestThreeFinish:
                // Both states after the third test show only the vanguard panel.
                TestPanel.gameObject.SetActive(false);
                VanguardPanel.gameObject.SetActive(true);
                break;
            case AllianceVanguardMgr.ActivityState.FirstRewardPicked:
                TestPanel.gameObject.SetActive(false);
                VanguardPanel.gameObject.SetActive(true);
                break;
        }
    }

    public void Close()
    {
        // The window is hidden first, then destroyed through Clear. Unity defers Destroy until
        // later in the frame, so the call that opens MainInfo below still runs.
        gameObject.SetActive(false);
        Clear();
        Sword.Singleton<Sword.ViewMgr>.Instance.Open(typeof(MainInfo).Name);
    }

    public void Clear()
    {
        Destroy(gameObject);
        // After this, Instance returns null until another window wakes.
        _instance = null;
    }

    public void Open()
    {
        // This hides the main info view while the window is up. OnClose, Close and OnRankPage each
        // open it again.
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(typeof(MainInfo).Name);
        gameObject.SetActive(true);
        RefreshFinishState();
    }
    
    public void UpdateNewCount()
    {
        // This counts the rewards that can still be picked, from 0 to 2. For example, both flags
        // true gives 2, which is stored as the alliance activity's new-item count.
        int newCount = 0;

        if (AllianceVanguardMgr.Instance.CanFirstRankLevelRewardPicked)
            newCount += 1;

        if (AllianceVanguardMgr.Instance.CanTodayRewardPick)
            newCount += 1;

        LoginActivity.SetNewCountByActivityID(LoginActivity.ActivityID.Alliance, newCount);
        // This is called after the alliance count is set.
        LoginActivity.SetTotalNewCount();
    }
}
