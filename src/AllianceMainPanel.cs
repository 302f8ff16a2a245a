/*
 * Builds and drives the alliance window: Init asks AllianceDataStore for alliance data,
 * instantiates the prefab and attaches this component, whose Awake caches every sub-panel and tab
 * button in static fields, wires the click handlers and attaches one controller component per
 * sub-panel. ApplyPermission then picks the visible tabs and the first tab from the player's
 * LeagueId and Title. The static Activate methods switch tabs by hiding every sibling panel under
 * MidPart and showing one, and ChangeTabBtnState keeps a single highlighted tab button. The
 * remaining public methods forward server results to the sub-panel controllers, and the Close,
 * Clear and Hide methods take the window down.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllianceMainPanel : MonoBehaviour
{
	/// <summary>
	/// Shared statically so the static Activate methods, and other classes, can switch panels
	/// without an instance; all of these are only valid after Awake has run.
	/// </summary>
	public static Transform allianceInfoTr = null;

	private Transform midPartTr;
	private UISprite tabBg;
	public static Transform memberListTr;
	public static Transform requestListTr;
	public static Transform updateAllianceTr;
	public static Transform checkinPanelTr;
	public static Transform allianceListTr;
	public static Transform allianceCreationTr;
	public static Transform allianceListInfoTr;
	public static Transform applayPresidentTr;

	private static Transform infoBtnTr;
	private static Transform listBtnTr;
	private static Transform requestBtnTr;
	private static Transform checkinBtnTr;
	private Transform dismissBtnTr;
	
	/// <summary>
	/// Gathered from the children in Awake and played by StartOpenEffect.
	/// </summary>
	private FightChooseEffect[] effects;
	
	private AllianceInfo allianceInfo;
	private AllianceMembers allianceMembers;
	private AllianceRequests allianceRequests;
	/// <summary>
	/// Two AllianceCreation components live on different objects: this one on the Update Alliance
	/// panel, allianceCreation on the Create Alliance panel.
	/// </summary>
	private AllianceCreation allianceModification;
	private AllianceCheckin allianceCheckin;
	private AllianceList allianceList;
	private AllianceCreation allianceCreation;
	
	/// <summary>
	/// Fires both data requests before building the UI, then returns the component added to the
	/// instantiated prefab, so Awake runs during this call when the prefab is active.
	/// </summary>
	public static AllianceMainPanel Init()
	{	
		AllianceDataStore.GetAllianceInfo();
		AllianceDataStore.GetRandomNAlliance();
		var prefabTr = UIManager.InstantiateToParent(
			"UI/Alliance/AllianceMainPanel",
			"/ALL_UI/UIRoot/Camera/Stretch/StretchPanel",
			"AllianceMainPanel");
		
		return prefabTr.gameObject.AddComponent<AllianceMainPanel>();
	}
	
	private void Awake()
	{
		// tabBg is the strip behind the tab buttons; ApplyPermission resizes it to the number of
		// visible tabs.
		this.tabBg = this.transform.Find("Background/ding").GetComponent<UISprite>();
		this.midPartTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart");
		AllianceMainPanel.allianceInfoTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Alliance Info");
		AllianceMainPanel.memberListTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Member List");
		AllianceMainPanel.requestListTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Request List");
		AllianceMainPanel.updateAllianceTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Update Alliance");
		this.dismissBtnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/LeftPart/DismissBtn");
		AllianceMainPanel.checkinPanelTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Checkin Panel");
		AllianceMainPanel.allianceListTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Alliance List");
		AllianceMainPanel.allianceCreationTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Create Alliance");
		AllianceMainPanel.allianceListInfoTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Alliance List Info");
		AllianceMainPanel.applayPresidentTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Apply President");
		AllianceMainPanel.infoBtnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/LeftPart/InfoBtn");
		UIEventManager.RegisterClickEvent("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/LeftPart/InfoBtn", ActivateInfo, null);
		AllianceMainPanel.listBtnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/LeftPart/ListBtn");
		UIEventManager.RegisterClickEvent("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/LeftPart/ListBtn", ActivateList, null);
		AllianceMainPanel.requestBtnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/LeftPart/RequestBtn");
		UIEventManager.RegisterClickEvent("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/LeftPart/RequestBtn", ActivateRequest, null);
		AllianceMainPanel.checkinBtnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/LeftPart/EventBtn");
		UIEventManager.RegisterClickEvent("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/LeftPart/EventBtn", ActivateEvent, null);
		this.dismissBtnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/LeftPart/DismissBtn");
		UIEventManager.RegisterClickEvent("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/LeftPart/DismissBtn", Dismiss, null);
		
		UIEventManager.RegisterClickEvent("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Apply President/ApplyBtn", ApplyPresident, null);
		UIEventManager.RegisterClickEvent("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Apply President/BackBtn", CloseApplyPresident, null);
		
		// Marks the info tab as current straight away, so curTabBtnTr is set before any tab switch
		// below.
		ChangeTabBtnState(infoBtnTr);
		
		// Controllers are attached before the panels are hidden further down; if the objects are
		// active at this point, Unity runs each new component's Awake immediately.
		this.allianceRequests = requestListTr.gameObject.AddComponent<AllianceRequests>();
		this.allianceMembers = memberListTr.gameObject.AddComponent<AllianceMembers>();
		this.allianceInfo = allianceInfoTr.gameObject.AddComponent<AllianceInfo>();
		this.allianceInfo.ApplyTransforms(null, updateAllianceTr, null);
		this.allianceModification = updateAllianceTr.gameObject.AddComponent<AllianceCreation>();
		this.allianceCheckin = checkinPanelTr.gameObject.AddComponent<AllianceCheckin>();
		this.allianceCreation = allianceCreationTr.gameObject.AddComponent<AllianceCreation>();
		// The Create Alliance panel's back action returns to the alliance list tab.
		this.allianceCreation.RegistBackExition(ActivateList);
		
		this.allianceList = allianceListTr.gameObject.AddComponent<AllianceList>();
		
		// Starts from a state where every MidPart panel is hidden; ApplyPermission at the end then
		// opens exactly one tab.
		updateAllianceTr.gameObject.SetActive(false);
		allianceInfoTr.gameObject.SetActive(false);
		memberListTr.gameObject.SetActive(false);
		requestListTr.gameObject.SetActive(false);
		allianceListTr.gameObject.SetActive(false);
		allianceCreationTr.gameObject.SetActive(false);
		allianceListInfoTr.gameObject.SetActive(false);
		checkinPanelTr.gameObject.SetActive(false);
		
		this.effects = base.transform.GetComponentsInChildren<FightChooseEffect>();
		
		Open();
		
		this.ApplyPermission();
	}

	/// <summary>
	/// Hides the Apply President view; the member list is shown again only when the info tab is
	/// current, because ActivateInfo shows the member list together with the info panel.
	/// </summary>
	private void CloseApplyPresident(object args)
	{
		AllianceMainPanel.applayPresidentTr.gameObject.SetActive(false);
		if (curTabBtnTr == AllianceMainPanel.infoBtnTr)
		{
			memberListTr.gameObject.SetActive(true);
		}
	}

	private void ApplyPresident(object args)
	{
		// Sends an empty argument list; the outcome is not handled here.
		TcpRpc.Call(TcpRpc.ActionId.AllianceApplyPresident, new List<object>());
	}
	
	/// <summary>
	/// LeagueId -1 is handled as "not in an alliance": only the list tab remains, moved into the
	/// info button's slot and given its sprites and label position so it looks like the first tab,
	/// the member list is cleared and the strip shrinks to 210. Otherwise four tabs are shown for
	/// officers and three for plain members (the request tab is hidden), the list button goes back
	/// to x = -190 with the check-in button's sprites, and the strip is 625 or 485 wide to match.
	/// </summary>
	public void ApplyPermission()
	{
		if (UserData.Instance.LeagueId == -1)
		{
			infoBtnTr.gameObject.SetActive(false);
			requestBtnTr.gameObject.SetActive(false);
			checkinBtnTr.gameObject.SetActive(false);
			
			listBtnTr.gameObject.SetActive(true);
			listBtnTr.transform.localPosition = infoBtnTr.transform.localPosition;
			listBtnTr.Find("Bg_Choosed").GetComponent<UISprite>().spriteName = infoBtnTr.Find("Bg_Choosed").GetComponent<UISprite>().spriteName;
			listBtnTr.Find("Bg_Unchoosed").GetComponent<UISprite>().spriteName = infoBtnTr.Find("Bg_Unchoosed").GetComponent<UISprite>().spriteName;
			listBtnTr.Find("Label").localPosition = infoBtnTr.Find("Label").localPosition;

			allianceMembers.Clear();
			
			if (tabBg)
			{
				tabBg.width = 210;
			}
			ActivateList(null);
		}
		else
		{
			infoBtnTr.gameObject.SetActive(true);
			requestBtnTr.gameObject.SetActive(UserData.Instance.Title != AllianceConsts.AllianceTitle.Member);
			checkinBtnTr.gameObject.SetActive(true);
			listBtnTr.gameObject.SetActive(true);
			listBtnTr.transform.localPosition = new Vector3(-190,listBtnTr.transform.localPosition.y, listBtnTr.transform.localPosition.z);
			listBtnTr.Find("Bg_Choosed").GetComponent<UISprite>().spriteName = checkinBtnTr.Find("Bg_Choosed").GetComponent<UISprite>().spriteName;
			listBtnTr.Find("Bg_Unchoosed").GetComponent<UISprite>().spriteName = checkinBtnTr.Find("Bg_Unchoosed").GetComponent<UISprite>().spriteName;
			listBtnTr.Find("Label").localPosition = checkinBtnTr.Find("Label").localPosition;

			if (tabBg)
			{
				tabBg.width = UserData.Instance.Title != AllianceConsts.AllianceTitle.Member?625:485;
			}
			// Checked because ApplyPermission is public and may be called from outside.
			if (this.allianceInfo != null)
			{
				this.allianceInfo.ApplyPermission();	
			}
			ActivateInfo(null);
		}
		// Runs in both branches so the alliance list can adapt to the new membership state.
		this.allianceList.ApplyPermission();
	}
	
	/// <summary>
	/// The President sees the dismiss prompt, everyone else the leave prompt; the same title check
	/// is repeated in OnDismissConfirm to choose the RPC.
	/// </summary>
	public void Dismiss(object args)
	{
		AlertDialog.ShowDialog(OnDismissConfirm,
			                   null,
		                       "提示",
		                     UserData.Instance.Title == AllianceConsts.AllianceTitle.President?"确定要解散联盟吗？":"离开联盟后,你在该联盟所贡献的夸克能、联盟战胜负场纪录、联盟BUFF加成都会清除",
			                       new string[] { "确定", "取消" },
			                       AlertDialog.Style.Pay);
		
		
	}
	
	private void OnDismissConfirm(bool issure, object args)
	{
		if (!issure)
		{
			return;
		}

		// LeagueDismiss for the President and LeagueQuit for any other title, with a null argument
		// list.
		TcpRpc.Call(UserData.Instance.Title == AllianceConsts.AllianceTitle.President
			? TcpRpc.ActionId.LeagueDismiss
			: TcpRpc.ActionId.LeagueQuit, null);
	}
	
	/// <summary>
	/// Each Activate method returns early when its target panel is already visible in the
	/// hierarchy; because activeInHierarchy is false while the whole window is hidden, calls made
	/// then still switch the tab.
	/// </summary>
	public void ActivateEvent(object args)
	{
		if (checkinPanelTr.gameObject.activeInHierarchy)
		{
			return;
		}
		ChangeTabBtnState(checkinBtnTr);
		AllianceMainPanel.allianceListTr.gameObject.SetActive(false);
		AllianceMainPanel.allianceCreationTr.gameObject.SetActive(false);
		AllianceMainPanel.allianceListInfoTr.gameObject.SetActive(false);
		
		AllianceMainPanel.memberListTr.gameObject.SetActive(false);
		AllianceMainPanel.requestListTr.gameObject.SetActive(false);
		AllianceMainPanel.updateAllianceTr.gameObject.SetActive(false);
		AllianceMainPanel.allianceInfoTr.gameObject.SetActive(false);
		
		checkinPanelTr.gameObject.SetActive(true);
	}

	public static void ActivateRequest(object args)
	{
		if (requestListTr.gameObject.activeInHierarchy)
		{
			return;
		}
		ChangeTabBtnState(requestBtnTr);
		AllianceMainPanel.allianceListTr.gameObject.SetActive(false);
		AllianceMainPanel.allianceCreationTr.gameObject.SetActive(false);
		AllianceMainPanel.allianceListInfoTr.gameObject.SetActive(false);
		
		checkinPanelTr.gameObject.SetActive(false);
		updateAllianceTr.gameObject.SetActive(false);
		allianceInfoTr.gameObject.SetActive(false);
		memberListTr.gameObject.SetActive(false);
		
		requestListTr.gameObject.SetActive(true);
	}

	/// <summary>
	/// Static so it can be handed to AllianceCreation as its back action; it is also the only tab
	/// ApplyPermission opens for a player without an alliance.
	/// </summary>
	public static void ActivateList(object args)
	{
		if (allianceListTr.gameObject.activeInHierarchy)
		{
			return;
		}
		ChangeTabBtnState(listBtnTr);
		checkinPanelTr.gameObject.SetActive(false);
		updateAllianceTr.gameObject.SetActive(false);
		allianceInfoTr.gameObject.SetActive(false);
		requestListTr.gameObject.SetActive(false);
		memberListTr.gameObject.SetActive(false);
		allianceCreationTr.gameObject.SetActive(false);
		allianceListInfoTr.gameObject.SetActive(false);
		
		allianceListTr.gameObject.SetActive(true);
	}

	/// <summary>
	/// The info tab is the one tab that shows two panels at once: the alliance info and the member
	/// list.
	/// </summary>
	public static void ActivateInfo(object args)
	{
		if (allianceInfoTr.gameObject.activeInHierarchy)
		{
			return;
		}
		ChangeTabBtnState(infoBtnTr);
		allianceListTr.gameObject.SetActive(false);
		allianceCreationTr.gameObject.SetActive(false);
		allianceListInfoTr.gameObject.SetActive(false);
		
		checkinPanelTr.gameObject.SetActive(false);
		memberListTr.gameObject.SetActive(true);
		requestListTr.gameObject.SetActive(false);
		updateAllianceTr.gameObject.SetActive(false);
		allianceInfoTr.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Static, so it outlives a destroyed panel; the Unity truthiness check below treats a
	/// destroyed transform as false and skips restoring its sprites.
	/// </summary>
	private static Transform curTabBtnTr;
	/// <summary>
	/// Puts the previous tab back in its unchosen look, switches btnTr to the chosen look and
	/// records it as current; a missing Bg child is skipped.
	/// </summary>
	private static void ChangeTabBtnState(Transform btnTr)
	{
		if (curTabBtnTr)
		{
			Transform unchoose = UtilUnity.FindChild(curTabBtnTr, "Bg_Unchoosed");
			if (unchoose != null)
			{
				unchoose.gameObject.SetActive(true);
			}
			Transform choose = UtilUnity.FindChild(curTabBtnTr, "Bg_Choosed");
			if (choose != null)
			{
				choose.gameObject.SetActive(false);
			}
		}

		Transform unchose = UtilUnity.FindChild(btnTr, "Bg_Unchoosed");
		if (unchose != null)
		{
			unchose.gameObject.SetActive(false);
		}
		Transform chose = UtilUnity.FindChild(btnTr, "Bg_Choosed");
		if (chose != null)
		{
			chose.gameObject.SetActive(true);
		}
		
		curTabBtnTr = btnTr;
	}
	
	/// <summary>
	/// Closes the main info view and the building menu before showing this one, then asks the store
	/// for the apply-president status.
	/// </summary>
	public void Open()
	{
		Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.MainInfo_JustClose);
		Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.BuildingMenu);
		this.gameObject.SetActive(true);
		
		AllianceDataStore.GetApplyPresidentStatus();
	}
	

	public void Close()
	{
		this.CloseCallBack(null);
	}

	/// <summary>
	/// Fades MidPart in to full alpha over 0.5 s and plays the end sound at 0.6 s, just after the
	/// fade has finished.
	/// </summary>
	private void StartOpenEffect()
	{
		foreach (var effect in effects)
		{
			effect.DelayShow(true);
		}

		TweenAlpha tween = TweenAlpha.Begin(midPartTr.gameObject, 0.5f, 1);
		tween.method = UITweener.Method.EaseInOut;
		AudioManager.PlayRollInAudio();
		TimeManager.RunAfterTime(0.6f, PlayRollInEndAudio, null);
	}
	
	private void PlayRollInEndAudio(object param)
	{
		AudioManager.PlayRollInEndAudio();
	}
	
	/// <summary>
	/// The reverse fade, to alpha 0 in 0.25 s.
	/// </summary>
	private void DelayHideMiddle(object param)
	{
		TweenAlpha tween = TweenAlpha.Begin(midPartTr.gameObject, 0.25f, 0);
		tween.method = UITweener.Method.EaseInOut;
	}
	

	/// <summary>
	/// Closing always reopens the main info view that Open closed.
	/// </summary>
	public void CloseCallBack(object args)
	{
		this.gameObject.SetActive(false);
		Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.MainInfo_JustOpen, new object[0]);
	}
	
	public void UpdateAllianceInfo(AllianceDetail detail)
	{
		allianceInfo.UpdateView(detail);
	}
	
	public void InitAllianceMember(List<AllianceMember> members)
	{
		allianceMembers.InitView(members);
	}
	
	public void InitAllianceRequest(List<AllianceRequest> requests)
	{
		allianceRequests.InitView(requests);
	}
	
	public void OnModifyAllianceSuccess()
	{
		allianceModification.OnModifyAllianceSuccess();
	}
	
	/// <summary>
	/// CloseCallBack runs only if the window is currently active, so the main info view is reopened
	/// only once; the GameObject is destroyed in either case.
	/// </summary>
	public void Clear()
	{
		if (this.gameObject.activeInHierarchy)
		{
			this.CloseCallBack(null);
		}
		
		GameObject.Destroy(gameObject);
	}
	
	public void DeleteRequest(int id)
	{
		allianceRequests.DeleteRequest(id);
	}
	
	public void AddRequest(AllianceRequest request)
	{
		allianceRequests.AddRequest(request);
	}
	
	public void AddMember(AllianceMember member)
	{
		allianceMembers.AddMember(member);
	}
	
	public void DeleteMember(int id)
	{
		allianceMembers.DeleteMember(id);
	}
	
	public void RefreshMembers()
	{
		allianceMembers.RefreshMembers();
	}
	
	/// <summary>
	/// Unlike Close, this leaves the main info view closed.
	/// </summary>
	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	public void UpdateCheckinInfo(AllianceCheckinInfo info)
	{
		allianceCheckin.UpdateCheckinInfo(info);
	}

	public void OnGetRandomAllianceReturn(List<AllianceBrief> alliances)
	{
	
		allianceList.OnGetRandomAllianceReturn(alliances);
	}
	
	/// <summary>
	/// When applying is no longer allowed, the Apply President view is closed first, and then the
	/// info panel refreshes its own status.
	/// </summary>
	public void UpdateApplyPresidentStatus()
	{
		if (!AllianceDataStore.Alliance.CanApplyPresident)
		{
			CloseApplyPresident(null);
		}
		allianceInfo.UpdateApplyPresidentStatus();
	}
}
