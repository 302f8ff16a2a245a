/*
 * Drives the main in-game HUD panel through static state. Open instantiates the panel on first
 * use, caches its child transforms and widgets, and starts a one-second schedule that updates the
 * shield countdown. Refresh copies user, resource, population, charge and Evp state into the
 * widgets; it runs on open and whenever a refresh notification registered in OnEnable fires.
 * Open/JustOpen pair with Close/JustClose to toggle visibility, the SDK float UI, the schedule and
 * those listeners. Clear destroys the panel and drops its cached references, so the next Open
 * builds it again, and the main-control button switches the function buttons between a collapsed
 * and an expanded layout.
 */
using System;
using System.Collections.Generic;
using Sword;
using UnityEngine;

public class MainInfo
{
	/// <summary>
	/// Null until Init builds the panel and again after Clear; most methods test it to decide
	/// whether the panel exists.
	/// </summary>
	public static Transform rootTr;

	private static Transform horizontalPartTr;

	private static Transform verticalPartTr;

	private static Transform mainCtrlIconTr;

	/// <summary>
	/// True while the function buttons are expanded. ShowFuncBtns and HideFuncBtns flip it rather
	/// than set it, so callers check it first to keep it in step with the layout.
	/// </summary>
	public static bool mainCtrlBtnState;

	private static Transform userInfoRoot;

	private static Transform userResRoot;

	private static Transform mainCtrlBtnTr;

	private static Transform hidePartTr;

	private static UILabel lab_Def;

	private static UILabel lab_Def_State;

	/// <summary>
	/// Id of the repeating UpdateProtectTime schedule, or -1 when none is running; Open and
	/// JustOpen test for -1 so a second open does not start a second schedule.
	/// </summary>
	private static int scheId = -1;

	private static UILabel LblNotice;

	private static UIButton BtnNotice;

	private static UILabel lbl_rekou;

	private static UIProgressBar pro_rekou;

	/// <summary>
	/// Minimum gap in seconds between accepted main-control clicks, compared against lastCallTime
	/// in OnMainCtrlBtnClicked.
	/// </summary>
	private static float timeScale = 0.5f;

	private static Transform evpBtnTr;

	private static Animator animator;

	/// <summary>
	/// Realtime of the last accepted main-control click. It starts at 0, so a click in the first
	/// 0.5 seconds after startup is ignored.
	/// </summary>
	private static float lastCallTime;

	public static void Open()
	{
		UtilLog.LogSpecial("Maininfo.open", new object[0]);
		// Init and the initial button layout run only when the panel does not exist yet, so
		// reopening after Close reuses the cached widgets.
		if (!rootTr)
		{
			MainInfo.Init();
			MainInfo.InitFuncBtnsPos();
		}
		if (MainInfo.scheId == -1)
		{
			// Fires UpdateProtectTime once a second while the panel is open; Close, JustClose and
			// Clear remove it and reset the id to -1.
			MainInfo.scheId = TimeManager.RunTimeEvery(1f, new ScheduleCallback(MainInfo.UpdateProtectTime), null);
		}
		MainInfo.rootTr.gameObject.SetActive(true);
		MainInfo.ShowSDKFloatUI(true);
		Sword.TaskController.SetTaskNotice();
		// Refreshes the widgets and registers the refresh listeners; Close must reach OnDisable to
		// remove them again.
		MainInfo.OnEnable();
	}

	public static void Close()
	{
		UtilLog.LogSpecial("Maininfo.close", new object[0]);
		if (!rootTr)
		{
			return;
		}
		TimeManager.RemoveSchedule(MainInfo.scheId);
		MainInfo.scheId = -1;
		MainInfo.rootTr.gameObject.SetActive(false);
		MainInfo.ShowSDKFloatUI(false);
		MainInfo.OnDisable();
	}

	/// <summary>
	/// Unlike Open, this never builds the panel and does nothing until Open has run once.
	/// </summary>
	public static void JustOpen()
	{
		if (!rootTr)
		{
			return;
		}
		MainInfo.rootTr.gameObject.SetActive(true);
		MainInfo.ShowSDKFloatUI(true);
		MainInfo.Refresh();
		if (MainInfo.scheId == -1)
		{
			MainInfo.scheId = TimeManager.RunTimeEvery(1f, new ScheduleCallback(MainInfo.UpdateProtectTime), null);
		}
		MainInfo.OnEnable();
	}

	public static void JustClose()
	{
		if (!rootTr)
		{
			return;
		}
		MainInfo.rootTr.gameObject.SetActive(false);
		MainInfo.ShowSDKFloatUI(false);
		// Refresh runs even though the panel has just been hidden, so the widgets hold current
		// values when it is shown again.
		MainInfo.Refresh();
		TimeManager.RemoveSchedule(MainInfo.scheId);
		MainInfo.scheId = -1;
		MainInfo.OnDisable();
	}

	public static void Refresh()
	{
		if (MainInfo.rootTr == null)
		{
			return;
		}
		MainInfo.UpdateUserInfo();
		MainInfo.UpdateUserRes();
		MainInfo.UpdateChargeBtnState();
		MainInfo.UpdateEvpBtnState();
		MainInfo.RefreshRenKou();
		TaskPanel.UpdateAchieveAmount();
		BuildingShop.UpdateCanBuildCount();
		LoginActivity.SetTotalNewCount();
	}

	/// <summary>
	/// Shows the rally population against the work capacity, capped at that capacity. For example,
	/// a sum of 12 with capacity 10 shows "10/10" and a full bar, while 4 with capacity 10 shows
	/// "4/10" and a bar of 0.4.
	/// </summary>
	private static void RefreshRenKou()
	{
		if (Singleton<UserData>.Instance == null)
		{
			return;
		}
		int num = Singleton<RallyModel>.Instance.GetPopulationSum(1);
		int workPopulation = Singleton<BuildingModel>.Instance.GetWorkPopulation(CapacityType.Population);
		// Asks rally listeners to refresh their marks each time the population display is
		// recomputed.
		GlobalDispatcher.Instance.Dispatch(RallyConfig.RefreshRallyMark, null);
		if (num > workPopulation)
		{
			num = workPopulation;
		}
		if (MainInfo.lbl_rekou != null)
		{
			MainInfo.lbl_rekou.text = num + "/" + workPopulation;
		}
		if (MainInfo.pro_rekou != null)
		{
			MainInfo.pro_rekou.value = (float)num * 1f / (float)workPopulation;
		}
	}

	/// <summary>
	/// Notification handler shared by every listener added in OnEnable; it ignores the key and
	/// payload and runs a full Refresh.
	/// </summary>
	private static void OnRefresh(int key, object o)
	{
		MainInfo.Refresh();
	}

	public static void UpdateEvpBtnState()
	{
		// Looked up lazily and cached, then cleared in Clear so it is found again under a rebuilt
		// panel.
		if (MainInfo.evpBtnTr == null)
		{
			MainInfo.evpBtnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/EvpBtn");
		}
		if (!MainInfo.evpBtnTr)
		{
			return;
		}
		// Visible only when an EvpLimit instance exists and its status is anything other than
		// Disabled.
		MainInfo.evpBtnTr.gameObject.SetActive(EvpLimit.Instance != null && EvpLimit.Instance.Status != EvpStatus.Disabled);
	}

	/// <summary>
	/// Full teardown. It unhooks the notice events, stops the schedule, hides the SDK float UI,
	/// drops the cached references and destroys the panel, leaving rootTr null so the next Open
	/// rebuilds it.
	/// </summary>
	public static void Clear()
	{
		MainInfo.RemoveEvent();
		if (MainInfo.scheId != -1)
		{
			TimeManager.RemoveSchedule(MainInfo.scheId);
			MainInfo.scheId = -1;
		}
		MainInfo.ShowSDKFloatUI(false);
		MainInfo.mainCtrlIconTr = null;
		MainInfo.hidePartTr = null;
		MainInfo.mainCtrlBtnState = false;
		MainInfo.userInfoRoot = null;
		MainInfo.userResRoot = null;
		MainInfo.mainCtrlBtnTr = null;
		MainInfo.horizontalPartTr = null;
		MainInfo.verticalPartTr = null;
		MainInfo.LblNotice = null;
		MainInfo.BtnNotice = null;
		MainInfo.lbl_rekou = null;
		MainInfo.pro_rekou = null;
		if (MainInfo.scheId != -1)
		{
			TimeManager.RemoveSchedule(MainInfo.scheId);
		}
		UIManager.DestoryUI(MainInfo.rootTr);
		MainInfo.rootTr = null;
		MainInfo.evpBtnTr = null;
	}

	/// <summary>
	/// Registered once in Init and removed only by Clear, so notices keep updating while the panel
	/// is hidden but still exists.
	/// </summary>
	private static void AddEvent()
	{
		GlobalDispatcher.Instance.AddListener(TaskModel.Const.Notify.SET_NOTICE, new NotifyHandler(MainInfo.NotifySetNotice), NotifyEntry.EntryPriority.NORMAL);
		EventDelegate.Add(MainInfo.BtnNotice.onClick, new EventDelegate.Callback(TaskController.TouchNotice));
	}

	private static void AddComp()
	{
	}

	private static void RemoveEvent()
	{
		GlobalDispatcher.Instance.RemoveListener(TaskModel.Const.Notify.SET_NOTICE, new NotifyHandler(MainInfo.NotifySetNotice));
		// Guarded because Clear can run before Init has cached the button.
		if (MainInfo.BtnNotice)
		{
			EventDelegate.Remove(MainInfo.BtnNotice.onClick, new EventDelegate.Callback(TaskController.TouchNotice));
		}
	}

	private static void NotifySetNotice(int nameHash, object param)
	{
		// A payload that is not a string becomes null. Null or empty text hides the notice button;
		// any other text shows it with that label.
		string text = param as string;
		if (MainInfo.BtnNotice)
		{
			MainInfo.BtnNotice.gameObject.SetActive(!string.IsNullOrEmpty(text));
			MainInfo.LblNotice.text = text;
		}
	}

	public static void HideMainCtrl()
	{
		if (MainInfo.mainCtrlBtnState)
		{
			MainInfo.HideFuncBtns();
		}
	}

	public static void ShowMainCtrl()
	{
		if (!MainInfo.mainCtrlBtnState)
		{
			MainInfo.ShowFuncBtns();
		}
	}

	/// <summary>
	/// The message is always stored in the chat model and announced, even without the panel; the
	/// return value only reports whether the panel's chat button also displayed it.
	/// </summary>
	public static bool ShowChat(string chat)
	{
		Singleton<ChatModel>.Instance.AddNewMessage(chat);
		GlobalDispatcher.Instance.Dispatch(ChatConst.NEW_MESSAGE, null);
		if (MainInfo.rootTr == null)
		{
			return false;
		}
		MainInfoChat component = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/ChatBtn").gameObject.GetComponent<MainInfoChat>();
		component.ShowChat(chat);
		return true;
	}

	/// <summary>
	/// Returns false without storing the message when the panel does not exist; otherwise it
	/// activates the Laba object and queues the message on it.
	/// </summary>
	public static bool ShowLaba(MainInfoLaba.laba laba)
	{
		if (MainInfo.rootTr == null)
		{
			return false;
		}
		GameObject gameObject = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Laba").gameObject;
		gameObject.SetActive(true);
		MainInfoLaba component = gameObject.GetComponent<MainInfoLaba>();
		component.AddMessage(laba);
		return true;
	}

	/// <summary>
	/// Returns one of two fixed labels, chosen by whether the protect time is still ahead of the
	/// server time.
	/// </summary>
	public static string GetDefendCdTime()
	{
		int num = Singleton<UserData>.Instance.Protecttime - TimeManager.GetServerTime();
		if (num <= 0)
		{
			return "没有护盾";
		}
		return "护盾中";
	}

	/// <summary>
	/// Leaves the badge untouched when its NewCountItem is not enabled. Otherwise a count of 0
	/// hides the badge and any other value shows it with that count.
	/// </summary>
	public static void UpdateCanBuildNum(int num)
	{
		if (MainInfo.rootTr == null)
		{
			return;
		}
		Transform uITransform = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/CreateBtn/NewCount");
		if (!uITransform)
		{
			return;
		}
		NewCountItem component = uITransform.GetComponent<NewCountItem>();
		if (!component.enable)
		{
			return;
		}
		if (num == 0)
		{
			component.gameObject.SetActive(false);
		}
		else
		{
			component.gameObject.SetActive(true);
			component.SetCount(num);
		}
	}

	private static void ShowSDKFloatUI(bool show)
	{
		MainInfo.ShowUCFloatBtn(show);
		MainInfo.ShowIOSFloatUI(show);
	}

	private static void ShowUCFloatBtn(bool show)
	{
	}

	private static void ShowIOSFloatUI(bool show)
	{
		// Only the two listed iOS channels get the call, with "0" sent when showing and "1" when
		// hiding.
		if (Config.chanelId == ConfigDef.ChanelId.NineOneIOS || Config.chanelId == ConfigDef.ChanelId.Tongbutui)
		{
			IOSInterface.ShowFloatUI((!show) ? "1" : "0");
		}
	}

	/// <summary>
	/// Instantiates the panel under the stretch panel, then resolves the widgets every other method
	/// uses. The later lookups assume these children exist, because each result is used without a
	/// null check.
	/// </summary>
	private static void Init()
	{
		string text = "InfoPanel";
		string path = "UI/Panels/InfoPanel";
		MainInfo.rootTr = UIManager.InstantiateToParent(path, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", text);
		NGUITools.AddMissingComponent<MainView>(MainInfo.rootTr.gameObject);
		MainInfo.horizontalPartTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Horizontal");
		MainInfo.verticalPartTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Vertical");
		MainInfo.animator = MainInfo.rootTr.GetComponent<Animator>();
		MainInfo.BtnNotice = GameObjectUtil.GetChild<UIButton>(MainInfo.rootTr.gameObject, "new_tishi");
		MainInfo.lbl_rekou = MainInfo.rootTr.Find("new_renkou/Label").GetComponent<UILabel>();
		MainInfo.pro_rekou = MainInfo.rootTr.Find("new_renkou/Progress Bar").GetComponent<UIProgressBar>();
		// Needs BtnNotice, so it must come after the lookup above.
		MainInfo.LblNotice = GameObjectUtil.GetChild<UILabel>(MainInfo.BtnNotice.gameObject, "Label");
		Transform uITransform = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/MainCtrlBtn");
		MainInfo.mainCtrlIconTr = uITransform.Find("Icon");
		MainInfo.userInfoRoot = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/UserInfo");
		MainInfo.userResRoot = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/UserRes");
		MainInfo.mainCtrlBtnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/MainCtrlBtn");
		MainInfo.hidePartTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/HidePart");
		MainInfo.lab_Def = MainInfo.userResRoot.Find("Label").GetComponent<UILabel>();
		MainInfo.lab_Def_State = UtilUnity.FindChild(MainInfo.lab_Def.transform, "DefendCdTime").GetComponent<UILabel>();
		Chat.ShowMessage();
		// Subscriptions come last because AddEvent uses BtnNotice.
		MainInfo.AddEvent();
		MainInfo.AddComp();
	}

	private static void RegistTips()
	{
	}

	private static void ShowLittleTip(GameObject go)
	{
	}

	/// <summary>
	/// Puts the panel in its collapsed state, which matches mainCtrlBtnState being false:
	/// horizontal buttons at x 510, vertical buttons at y -270, both groups inactive, and the hide
	/// part active.
	/// </summary>
	private static void InitFuncBtnsPos()
	{
		foreach (Transform transform in MainInfo.horizontalPartTr)
		{
			transform.transform.localPosition = new Vector3(510f, 0f, 0f);
		}
		foreach (Transform transform2 in MainInfo.verticalPartTr)
		{
			transform2.transform.localPosition = new Vector3(0f, -270f, 0f);
		}
		MainInfo.HideRemoveablePart(false);
		MainInfo.ActiveHidePart(true);
	}

	private static void UpdateUserInfo()
	{
		if (Singleton<UserData>.Instance == null)
		{
			return;
		}
	}

	private static void UpdateUserRes()
	{
		if (Singleton<UserData>.Instance == null)
		{
			return;
		}
		PlaneOfMoney.RefreshGoldShow();
	}

	public static void ShowFlyEffectToUI(CapacityType type, Vector3 origin)
	{
		if (MainInfo.userResRoot == null)
		{
			return;
		}
		// Only Mineral and Gas have a fly-to-bar target; any other type does nothing.
		if (type != CapacityType.Mineral)
		{
			if (type == CapacityType.Gas)
			{
				MainInfo.userResRoot.Find("Gas").GetComponent<NumScrollingIconShaking>().ShowFlyToBarEffect(origin);
			}
		}
		else
		{
			MainInfo.userResRoot.Find("Mineral").GetComponent<NumScrollingIconShaking>().ShowFlyToBarEffect(origin);
		}
	}

	private static void UpdateChargeBtnState()
	{
		// The charge button shows the first-charge label and icon while FirstCharge allows it, and
		// the normal label and icon otherwise.
		MainInfo.ChangeChargeBtnLabel(FirstCharge.CanFirstChargeBtnShow());
	}

	private static void UpdateDarkMatter()
	{
		if (Singleton<UserData>.Instance.GetDarkMatter() > 0)
		{
			MainInfo.userResRoot.GetComponent<Animator>().SetBool("donghua", false);
		}
	}

	public static void ChangeChargeBtnLabel(bool firstTime)
	{
		Transform uITransform = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/ChargeBtn");
		if (!uITransform)
		{
			return;
		}
		// Two fixed labels: the second is used when firstTime is true and the first otherwise.
		uITransform.Find("Label").GetComponent<UILabel>().text = ((!firstTime) ? "充值" : "首充");
		uITransform.Find("FirstIcon").gameObject.SetActive(firstTime);
		uITransform.Find("NormalIcon").gameObject.SetActive(!firstTime);
	}

	public static void UpdateProtectTime(object args)
	{
		if (MainInfo.lab_Def == null)
		{
			return;
		}
		// Seconds of shield left, from the same server clock as GetDefendCdTime. For example,
		// protect time 1000 at server time 940 gives 60, so the label shows the formatted value
		// for 60; at 1000 or later the label is hidden.
		int num = Singleton<UserData>.Instance.Protecttime - TimeManager.GetServerTime();
		if (num > 0)
		{
			MainInfo.lab_Def.gameObject.SetActive(true);
			MainInfo.lab_Def_State.text = UtilMath.FormatCdTime(num);
		}
		else
		{
			MainInfo.lab_Def.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Logs a warning and skips a missing transform; otherwise it tweens the local position to the
	/// target with ease-out, starting from the current position.
	/// </summary>
	private static void AddTweenPostion(Transform gameObjTr, Vector3 from, Vector3 to, float duration)
	{
		if (!gameObjTr)
		{
			UtilLog.LogWarning("gameObjTr is null!", new object[0]);
			return;
		}
		TweenPosition tweenPosition = TweenPosition.Begin(gameObjTr.gameObject, duration, to);
		tweenPosition.method = UITweener.Method.EaseOut;
	}

	/// <summary>
	/// Expands the function buttons: it hides the hide part, mirrors the control icon and plays the
	/// opening animation. The control button's collider grows to 3000 by 3000, so taps across a
	/// wide area land on this button while the buttons are expanded. It also closes the building
	/// menu and hides the chat button.
	/// </summary>
	public static void ShowFuncBtns()
	{
		if (MainInfo.hidePartTr == null)
		{
			return;
		}
		MainInfo.hidePartTr.gameObject.SetActive(false);
		MainInfo.mainCtrlIconTr.localScale = new Vector3(-1f, 1f, 1f);
		if (MainInfo.animator != null)
		{
			MainInfo.animator.Play("ui_InfoPanel_ani1");
		}
		MainInfo.mainCtrlBtnTr.GetComponent<BoxCollider>().size = new Vector3(3000f, 3000f, 1f);
		MainInfo.mainCtrlBtnState = !MainInfo.mainCtrlBtnState;
		Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.BuildingMenu);
		Singleton<BuildingManager>.Instance.DoSelectCurrentBuilding();
		MainInfo.SetChatBtnActive(false);
	}

	/// <summary>
	/// Reverses ShowFuncBtns. The closing animation starts at once, the button groups are
	/// deactivated after 0.2 seconds and the hide part is reactivated after 0.3 seconds, and the
	/// collider returns to 86 by 78.
	/// </summary>
	public static void HideFuncBtns()
	{
		if (MainInfo.mainCtrlIconTr == null)
		{
			return;
		}
		MainInfo.mainCtrlIconTr.localScale = new Vector3(1f, 1f, 1f);
		if (MainInfo.animator != null)
		{
			MainInfo.animator.Play("ui_InfoPanel_ani2");
		}
		// The argument must be a boxed bool, because HideRemoveablePart casts it directly.
		TimeManager.RunAfterTime(0.2f, new ScheduleCallback(MainInfo.HideRemoveablePart), false);
		TimeManager.RunAfterTime(0.3f, new ScheduleCallback(MainInfo.ActiveHidePart), null);
		MainInfo.mainCtrlBtnTr.GetComponent<BoxCollider>().size = new Vector3(86f, 78f, 1f);
		MainInfo.mainCtrlBtnState = !MainInfo.mainCtrlBtnState;
		BuildingMenu.Show();
		MainInfo.SetChatBtnActive(true);
	}

	/// <summary>
	/// Ignores its argument; it only reactivates the hide part if that still exists when the timer
	/// fires.
	/// </summary>
	private static void ActiveHidePart(object args)
	{
		if (MainInfo.hidePartTr)
		{
			MainInfo.hidePartTr.gameObject.SetActive(true);
		}
	}

	private static void HideRemoveablePart(object args)
	{
		bool flag = (bool)args;
		if (MainInfo.horizontalPartTr)
		{
			MainInfo.horizontalPartTr.gameObject.SetActive(flag);
		}
		if (MainInfo.verticalPartTr)
		{
			MainInfo.verticalPartTr.gameObject.SetActive(flag);
		}
	}

	public static void OnRenwuBtnClicked(UIEventSender evt)
	{
		UtilLog.LogNormal("OnRenwuBtnClicked");
		AudioManager.PlayFirstLevelBtnAudio();
		Singleton<ViewMgr>.Instance.Open<TaskPanel>(new object[0]);
		NewbieGuide.NewbieGuideCtrl.OnRenwuBtnClicked(evt);
	}

	public static void OnChatBtnClicked(UIEventSender evt)
	{
		UtilLog.LogNormal("OnChatBtnClicked");
		AudioManager.PlayFirstLevelBtnAudio();
		Chat.Init();
		Chat.Instance().SetDynamicVisible(true);
	}

	public static void OnFightBtnClicked(UIEventSender evt)
	{
		UtilLog.LogNormal("OnFightBtnClicked");
		AudioManager.PlayFirstLevelBtnAudio();
		if (!StarUserInfo.IsCanFight())
		{
			return;
		}
		if (Singleton<RallyModel>.Instance.GetPopulationSum(1) <= 0)
		{
		}
		Singleton<SceneManager>.Instance.GoToScene(SceneType.Galaxy);
	}

	public static void OnCreateBtnClicked(UIEventSender evt)
	{
		UtilLog.LogNormal("OnCreateBtnClicked");
		AudioManager.PlayFirstLevelBtnAudio();
		Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.BuildingShop, new object[0]);
	}

	/// <summary>
	/// Closes the main view before opening the activity view.
	/// </summary>
	public static void OnHuodongBtnClicked(UIEventSender evt)
	{
		UtilLog.LogNormal("OnHuodongBtnClicked");
		Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo);
		AudioManager.PlayFirstLevelBtnAudio();
		Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.LoginActivity, new object[0]);
	}

	/// <summary>
	/// Debounced by timeScale. If a click is accepted at 10.0 seconds, another at 10.3 is ignored
	/// and one at 10.6 is accepted.
	/// </summary>
	public static void OnMainCtrlBtnClicked(UIEventSender evt)
	{
		UtilLog.LogNormal("OnMainCtrlBtnClicked");
		if (Time.realtimeSinceStartup - MainInfo.lastCallTime < MainInfo.timeScale)
		{
			return;
		}
		MainInfo.lastCallTime = Time.realtimeSinceStartup;
		AudioManager.PlayFirstLevelBtnAudio();
		if (MainInfo.mainCtrlBtnState)
		{
			MainInfo.HideFuncBtns();
		}
		else
		{
			MainInfo.ShowFuncBtns();
		}
	}

	public static void OnFightSquareBtnClicked(UIEventSender evt)
	{
		AudioManager.PlayFirstLevelBtnAudio();
		Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.ArenaCtrl, new object[0]);
	}

	public static void OnJunqingBtnClicked(UIEventSender evt)
	{
		AudioManager.PlayFirstLevelBtnAudio();
		Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.Email, new object[]
		{
			Email.EmailType.Report
		});
	}

	public static void OnMailBtnClicked(UIEventSender evt)
	{
		UtilLog.LogNormal("OnMailBtnClicked");
		AudioManager.PlayFirstLevelBtnAudio();
		Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.Email, new object[]
		{
			Email.EmailType.Email
		});
	}

	public static void OnSettingBtnClicked(UIEventSender evt)
	{
		UtilLog.LogNormal("OnSettingBtnClicked");
		AudioManager.PlayFirstLevelBtnAudio();
		Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.Settings, new object[0]);
	}

	public static void OnRankBtnClicked(UIEventSender evt)
	{
		UtilLog.LogNormal("OnRankBtnClicked");
		Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.Ranking, new object[0]);
		AudioManager.PlayFirstLevelBtnAudio();
	}

	public static void OnShopBtnClicked(UIEventSender evt)
	{
		UtilLog.LogNormal("OnShopBtnClicked");
		AudioManager.PlayFirstLevelBtnAudio();
		Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.CashShop_OpenTimeShop, new object[0]);
	}

	public static void OnStrategyBtnClicked(UIEventSender evt)
	{
		UtilLog.LogNormal("OnStrategyBtnClicked");
		AudioManager.PlayFirstLevelBtnAudio();
		Strategy.Open();
	}

	public static void OnPlayerInfoBtnClicked(UIEventSender evt)
	{
		UtilLog.LogNormal("OnPlayerInfoBtnClicked");
		AudioManager.PlayFirstLevelBtnAudio();
		AccountInformation.Instance().SetVisible(true);
	}

	public static void OnVIPInfoBtnClicked(UIEventSender evt)
	{
		UtilLog.LogNormal("OnVIPInfoBtnClicked");
		AudioManager.PlayFirstLevelBtnAudio();
		Singleton<ViewMgr>.Instance.Open<VipMainPanel>(new object[0]);
	}

	public static void OnStarSystemClicked(UIEventSender evt)
	{
		UtilLog.LogNormal("OnStarSystemClicked");
		AudioManager.PlayFirstLevelBtnAudio();
		StarSystem.Open();
	}

	public static void OnReviewClicked(UIEventSender evt)
	{
		UtilLog.LogNormal("OnReviewClicked");
		AudioManager.PlayFirstLevelBtnAudio();
		Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.TroopReview, new object[0]);
	}

	public static void OnNewsBtnClicked(UIEventSender evt)
	{
		UtilLog.LogNormal("OnNewsBtnClicked");
		AudioManager.PlayFirstLevelBtnAudio();
		Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.Notice, new object[0]);
	}

	public static void OnRankClicked(UIEventSender evt)
	{
		UtilLog.LogNormal("OnRankBtnClicked");
		AudioManager.PlayFirstLevelBtnAudio();
		// Rank gets OnActive so it can show or hide this panel.
		Rank.Instance(new Rank.RankActiveDelegate(MainInfo.OnActive)).SetVisible(true);
	}

	public static void OnChargeClicked(UIEventSender evtsender)
	{
		AudioManager.PlayFirstLevelBtnAudio();
		Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.FirstCharge, new object[0]);
	}

	public static void OnStrengthGuideClicked(UIEventSender evtsender)
	{
		AudioManager.PlayFirstLevelBtnAudio();
		Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.StrengthGuide, new object[0]);
	}

	public static void OnBuyGoldBtnClicked(UIEventSender evtsender)
	{
		AudioManager.PlayFirstLevelBtnAudio();
		Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.VipCtrl, new object[0]);
	}

	public static void OnFarmerBtnClicked(UIEventSender evtsender)
	{
	}

	public static void OnOrdnanceBtnClicked(UIEventSender evtsender)
	{
		AudioManager.PlayFirstLevelBtnAudio();
		// The level used is at least 1, so a soldier level of 0 opens level 1 info. Closing that
		// view reopens this panel through MainInfo_JustOpen.
		Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.SoldierInfoCtrl, UtilString.GetIdFromTypeLevel("s001", Mathf.Max(1, Singleton<UserData>.Instance.GetSoldierLevel("s001"))), new SoldierInfoCtrl.CloseCallBack(args => Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen)), null);
	}

	public static void SetChatBtnActive(bool active)
	{
		if (MainInfo.rootTr == null)
		{
			return;
		}
		UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/ChatBtn").gameObject.SetActive(active);
	}

	/// <summary>
	/// Showing calls JustOpen directly, but hiding goes through ViewMgr with MainInfo_JustClose.
	/// </summary>
	private static void OnActive(bool active)
	{
		if (active)
		{
			MainInfo.JustOpen();
		}
		else
		{
			Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
		}
	}

	public static void OnEvpClicked(UIEventSender evtsender)
	{
		AudioManager.PlayFirstLevelBtnAudio();
		EvpCtrl.IntoEvpWnd(new EvpCtrl.EvpActiveDelegate(EvpCtrl.EvpMainMenuActive));
	}

	/// <summary>
	/// Each call adds listeners, so it has to be paired with OnDisable; Open and JustOpen call it,
	/// and Close and JustClose call OnDisable.
	/// </summary>
	private static void OnEnable()
	{
		MainInfo.Refresh();
		GlobalDispatcher.Instance.AddListener(GlobalNotifyName.VIEW_NOTIFY_REFRESH, new NotifyHandler(MainInfo.OnRefresh), NotifyEntry.EntryPriority.NORMAL);
		GlobalDispatcher.Instance.AddListener(UserDataConsts.USER_DATA, new NotifyHandler(MainInfo.OnRefresh), NotifyEntry.EntryPriority.NORMAL);
		GlobalDispatcher.Instance.AddListener(BuildingConsts.REFLESE_BUIDING, new NotifyHandler(MainInfo.OnRefresh), NotifyEntry.EntryPriority.NORMAL);
		GlobalDispatcher.Instance.AddListener(BuildingConsts.REFLESE_BUIDING, new NotifyHandler(MainInfo.OnRefresh), NotifyEntry.EntryPriority.NORMAL);
		// Dispatches a task-finish notification each time the panel becomes visible.
		GlobalDispatcher.Instance.Dispatch(TaskModel.Const.Notify.TASK_FINISH, null);
		BuildingMenu.Show();
	}

	private static void OnDisable()
	{
		GlobalDispatcher.Instance.RemoveListener(GlobalNotifyName.VIEW_NOTIFY_REFRESH, new NotifyHandler(MainInfo.OnRefresh));
		GlobalDispatcher.Instance.RemoveListener(UserDataConsts.USER_DATA, new NotifyHandler(MainInfo.OnRefresh));
		GlobalDispatcher.Instance.RemoveListener(BuildingConsts.REFLESE_BUIDING, new NotifyHandler(MainInfo.OnRefresh));
	}
}
