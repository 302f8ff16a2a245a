/*
 * Runs a ranking panel with consume, military, alliance, charge and famous tabs, kept entirely in
 * static state that Clear wipes. Open builds the panel from a prefab or reactivates it, then
 * OpenRankList shows the list for curPos and hides the others. Tab buttons either draw cached data
 * or send a TCP RPC request and raise a loading gate. Matching Init*Data callbacks parse the
 * server's nested JSON lists into per-tab data lists and static "my" fields, then redraw only when
 * that tab is the one on screen. Charge pages move in steps of RANK_DATA_OFFSET; the alliance tab
 * can switch to a detail view through OnViewAllianceReturn.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Sword;

/// <summary>
/// Static-only UI controller: every field is static, so there is at most one panel state, and Clear
/// must reset it before a fresh Open builds again.
/// </summary>
public class Ranking : MonoBehaviour
{
	/// <summary>
	/// curPos holds one of these values; OpenRankList activates the list whose value matches and
	/// deactivates the other lists.
	/// </summary>
	private enum TabPos
	{
		MILITARY = 0,
		ALLIANCE,
		CONSUME,
		CHARGE,
        FAMOUSE,
        FIGHTGOD,
	}
	
	// static data
	static Transform rootTr = null;
	static Transform leftPartTr = null;
	static Transform midPartTr = null;
	static Transform rightParttr = null;
	/// <summary>
	/// Starts at MILITARY, which matches curTabBtnTr being set to the military button in Init, so
	/// the highlighted tab and the shown list agree on first open.
	/// </summary>
	static TabPos curPos = TabPos.MILITARY;
	
	/// <summary>
	/// Consume and charge each get this many fixed rows, the same as one server page of
	/// RANK_DATA_OFFSET entries.
	/// </summary>
	static int MAX_ITEM_NUM = 10;	// max count of rank item
	/// <summary>
	/// Page size sent with every consume and charge request, and the step by which chargeCurStart
	/// moves, e.g. 1 -&gt; 11 -&gt; 21.
	/// </summary>
	static int RANK_DATA_OFFSET = 10;
	static Transform curTabBtnTr = null;
	/// <summary>
	/// Set only through ShowLoadingLog; while true, page clicks and the consume, charge and famous
	/// tab clicks return early so a second request can't start before the first answer arrives.
	/// </summary>
	static bool isLoading = false;
	/// <summary>
	/// Row colliders are enabled only when a list holds more than this many entries, e.g. 6 entries
	/// enable them and 5 leave them off.
	/// </summary>
	static int SHOW_NUM_PRE_PAGE = 5;
	
	// consume data
	static Transform consumeListTr = null;
	static Transform consumeParentTr = null;
	static Transform consumeCameraTr = null;
	static Transform consumeSelfTr = null;
	static List<Transform> consumeItems = new List<Transform>();
	static List<ConsumeRank> consumeData = new List<ConsumeRank>();
	static bool isConsumeDataNull = false;
	
	// military data
	static Transform militaryListTr = null;
	static Transform militaryParentTr = null;
	static Transform militaryCameraTr = null;
	static Transform militarySelfTr = null;
	static List<Transform> militaryItems = new List<Transform>();
	static List<MilitaryRank> militaryData = new List<MilitaryRank>();
	/// <summary>
	/// 1-based rank of the first entry on the current military page; reset to 1 in
	/// ClearMilitaryList.
	/// </summary>
	static int militaryCurStart = 1;
	static bool isMilitaryDataNull = false;
	static GridHelper militaryGrid = null;
	/// <summary>
	/// Rows keyed by 1-based rank, so a redraw reuses the row for rank n instead of cloning a new
	/// one; cleared in Clear because the rows die with the panel.
	/// </summary>
	static Dictionary<int, RankItem> militaryDic = new Dictionary<int, RankItem>();
	
	// alliance data
	static Transform allianceListTr = null;
	static Transform allianceinfoTr = null;
	static Transform allianceParentTr = null;
	static Transform allianceCameraTr = null;
	static Transform allianceSelfTr = null;
	static List<Transform> allianceItems = new List<Transform>();
	static List<AllianceRank> allianceData = new List<AllianceRank>();
	static int allianceCurStart = 1;
	static bool isAllianceDataNull = false;
	/// <summary>
	/// Component added to the alliance info object in InitAllianceList; OnViewAllianceReturn fills
	/// it with the parsed alliance detail.
	/// </summary>
	static AllianceInfo allianceInfo = null;
	static GridHelper allianceGrid = null;
	static Dictionary<int, RankItem> allianceDic = new Dictionary<int, RankItem>();
	
	// charge data
	static Transform chargeListTr = null;
	static Transform chargeParentTr = null;
	static Transform chargeCameraTr = null;
	static Transform chargeSelfTr = null;
	static List<Transform> chargeItems = new List<Transform>();
	static List<ChargeRank> chargeData = new List<ChargeRank>();
	/// <summary>
	/// 1-based rank of the first entry on the shown charge page; the page buttons and the row
	/// numbers both derive from it.
	/// </summary>
	static int chargeCurStart = 1;
	static bool isChargeDataNull = false;
	
	
	// public methods
	public static void Open()
	{
		// close castle info ui
		ViewMgr.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
		ViewMgr.Instance.Close(ViewMgr.Old.BuildingMenu);
		
		// The first call builds the panel and caches its three parts; later calls only reactivate
		// the kept object, so the current tab and cached data survive a Hide.
		if(rootTr == null)
		{
			Init();
		}
		else
		{
			rootTr.gameObject.SetActive(true);
		}
		
		// Redraws the tab held in curPos; this must follow Init because the list lookups search
		// under the new root.
		OpenRankList();
		//close collider
		rootTr.Find("RightPart/CloseBtn").gameObject.GetComponent<BoxCollider>().enabled = true;
	}
	
	/// <summary>
	/// Opens the panel through ViewMgr and moves to the famous tab before asking FamouseMan for a
	/// sub-rank; if the famous tab is already current or a load is running, the tab switch returns
	/// early but the sub-rank call still runs.
	/// </summary>
	public static void OpenExploitRank()
	{
		ViewMgr.Instance.Open(ViewMgr.Old.Ranking);
		OnFamouseBtnClicked(new UIEventSender());
		
		FamouseMan.OpenExploitRank(null);
	}

    public static void OpenFightGodRank()
    {
        ViewMgr.Instance.Open(ViewMgr.Old.Ranking);
        OnFamouseBtnClicked(new UIEventSender());

        FamouseMan.OpenFightGod(null);
    }

    public static void OpenArenaRank()
    {
        ViewMgr.Instance.Open(ViewMgr.Old.Ranking);
        OnFamouseBtnClicked(new UIEventSender());

        FamouseMan.OpenArenaRank(null);
    }

    public static void OpenAssemblyRank()
    {
        ViewMgr.Instance.Open(ViewMgr.Old.Ranking);
        OnFamouseBtnClicked(new UIEventSender());

        FamouseMan.OpenAssemblyRank(null);
    }
	
	/// <summary>
	/// The sound plays even when no panel exists; the collider is switched off through rootTr
	/// before Clear destroys the panel and nulls rootTr.
	/// </summary>
	public static void Close()
	{
		AudioManager.PlaySecondLevelBtnAudio();
		if(rootTr == null)
		{
			return;
		}
		
		CloseCallBack(null);
		rootTr.Find("RightPart/CloseBtn").gameObject.GetComponent<BoxCollider>().enabled = false;
        Clear();
	}
	
	/// <summary>
	/// Resets the tab to MILITARY, destroys the panel and forgets every cached transform and row,
	/// so the next Open runs Init again; the parsed data lists themselves are kept.
	/// </summary>
	public static void Clear()
	{
		leftPartTr = null;
		midPartTr = null;
		rightParttr = null;
		curPos = TabPos.MILITARY;
		curTabBtnTr = null;
		isLoading = false;
		
		ClearConsumeList();
		ClearMilitaryList();
		ClearAllianceList();
		ClearChargeList();
		
		if(rootTr != null)
		{
			UIManager.DestoryUI(rootTr);
			rootTr = null;
		}
		
		militaryDic.Clear();
		militaryGrid = null;
		
		allianceGrid = null;
		allianceDic.Clear();
	}
	
	/// <summary>
	/// Only deactivates the root, unlike Close, so all transforms, rows and data stay for the next
	/// Open.
	/// </summary>
	public static void Hide()
	{
		if(rootTr == null)
		{
			return;
		}
		
		rootTr.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// On show, consume hides both page buttons and registers null click callbacks, military does
	/// nothing, and charge recomputes its buttons from chargeCurStart; other tabs are left as they
	/// are.
	/// </summary>
	public static void ShowPageBtns(bool show)
	{
		if(show)
		{
			if(curPos == TabPos.CONSUME)
			{
				UpdatePageBtnsState(false, false, true, null, null);
			}
			else if(curPos == TabPos.MILITARY)
			{
				UpdateMilitaryPageEvents();
			}
			else if(curPos == TabPos.CHARGE)
			{
				UpdateChargePageEvents();
			}
		}
		else
		{
			UpdatePageBtnsState(false, false, false, null, null);
		}
	}
	
	
	// get alliance info
    public static void OnViewAllianceReturn(object json)
    {
		// Expects a list whose element 1 is either a long, in which case nothing is shown, or a
		// dictionary describing one alliance.
		AllianceDetail allianceData = new AllianceDetail();
        List<object> jsonList = (List<object>)json;
		if( jsonList[1] is long )
		{
		}
		else
		{
			Dictionary<string, object> jsonData = ( Dictionary<string, object>)jsonList[1];
			
	        allianceData.Id = Convert.ToInt32(jsonData["id"]);
	        allianceData.MaxMember = Convert.ToInt32(jsonData["max_amount"]);
	        allianceData.JungongLimit = Convert.ToInt32(jsonData["need_jungong"]);
	        allianceData.Announcement = jsonData["title"].ToString();
	
	        Dictionary<string, object> quarksData = ( Dictionary<string, object>)jsonData["quarks"];
	        allianceData.BattleExp = Convert.ToInt32(quarksData["battle"]);
	        allianceData.DonateExp = Convert.ToInt32(quarksData["donate"]);
	        // Total experience is the sum of the two parts, e.g. battle 300 and donate 200 give
	        // 500.
	        allianceData.Exp = allianceData.BattleExp + allianceData.DonateExp;
	
	        allianceData.NextExp = Convert.ToInt32(jsonData["next_level_quarks"]);
	        // Two steps: need_approve picks NEED_APPROVAL or FREE, then a false accept_join
	        // overrides either result with REJECT_ALL.
	        allianceData.Limitation = Convert.ToBoolean(jsonData["need_approve"]) ? (int)AllianceConsts.AllianceLimitation.NEED_APPROVAL : (int)AllianceConsts.AllianceLimitation.FREE;
	        allianceData.Limitation = Convert.ToBoolean(jsonData["accept_join"]) ? allianceData.Limitation : (int)AllianceConsts.AllianceLimitation.REJECT_ALL;
	        allianceData.Level = Convert.ToInt32(jsonData["level"]);
	        allianceData.Name = jsonData["name"].ToString();
	
	        List<object> allianceMembers = (List<object>)jsonData["members"];
	        foreach (object memberObj in allianceMembers)
	        {
	            // Each member is a six-element list read by position: id, name, title byte, level,
	            // rank, experience.
	            List<object> memberData = (List<object>)memberObj;
	            AllianceMember member = new AllianceMember
	            {
	                Id = Convert.ToInt32(memberData[0]),
	                Name = memberData[1].ToString(),
	                Title = (AllianceConsts.AllianceTitle)Convert.ToByte(memberData[2]),
	                Level = Convert.ToInt32(memberData[3]),
	                Rank = Convert.ToInt32(memberData[4]),
	                Exp = Convert.ToInt32(memberData[5])
	            };
	
	            allianceData.Members.Add(member);
	        }
	
	        // After filling the view, the detail panel replaces the rank list: the scroll camera
	        // is hidden and handed to the info component, and the frame's click goes to its
	        // ranking-button handler.
	        allianceInfo.UpdateView(allianceData);
		
	        allianceinfoTr.gameObject.SetActive(true);
			allianceCameraTr.gameObject.SetActive(false);
			
			allianceInfo.rankScrollCamTr = allianceCameraTr;
			UIEventManager.RegisterClickEvent(
				"/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/Alliance Info/Bg/Frame", 
				allianceInfo.OnRankingBtnClick);
			// Page buttons are hidden while the detail view is up.
			ShowPageBtns(false);
		}
    }
	
	
	// init
	static void Init()
	{
		// Instantiates the prefab under the stretch panel with a fixed name, which is why every
		// later lookup can use an absolute path through RankingPanel.
		string panelName = "RankingPanel";
		string prefabPath = "UI/Rank/RankingPanel";
		rootTr = UIManager.InstantiateToParent(prefabPath,
			"/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", panelName);
		
		leftPartTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/LeftPart");
		midPartTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart");
		rightParttr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/RightPart");
		curTabBtnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/LeftPart/MilitaryBtn");
	}
	
	
	// general rank ui
	static void CloseCallBack(object args)
	{
		// Hides the panel and reopens the main info view; Close calls this before Clear destroys
		// the panel.
		rootTr.gameObject.SetActive(false);
		ViewMgr.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
	}
	
	/// <summary>
	/// Calls every Active*List with a flag, so each list's transforms are looked up on first use
	/// even when not shown; GetCurScrollCamTr later reads all four scroll cameras and needs those
	/// lookups done.
	/// </summary>
	static void OpenRankList()
	{
		if (null != allianceinfoTr)
		{
			allianceinfoTr.gameObject.SetActive(false);
		}
		
		ActiveConsumeList(curPos == TabPos.CONSUME);
		ActiveMilitaryList(curPos == TabPos.MILITARY);
		ActiveAllianceList(curPos == TabPos.ALLIANCE);
		ActiveChargeList(curPos == TabPos.CHARGE);
		ActiveFamouseList(curPos == TabPos.FAMOUSE);
	}
	
	/// <summary>
	/// Un-highlights the previously stored button, highlights the new one and stores it, so only
	/// one tab shows the chosen background.
	/// </summary>
	static void UpdateTabBtnBg(string btnPath)
	{
		Transform btnTr = UIManager.GetUITransform(btnPath);
		
		if(curTabBtnTr)
		{
			ActiveTabBtn(curTabBtnTr, false);
		}
		
		ActiveTabBtn(btnTr, true);
		curTabBtnTr = btnTr;
	}
	
	/// <summary>
	/// Each tab button has paired chosen and unchosen background children; exactly one of the pair
	/// is active.
	/// </summary>
	static void ActiveTabBtn(Transform btnTr, bool active)
	{
		if(btnTr == null)
		{
			return;
		}
		
		btnTr.Find("Bg_Choosed").gameObject.SetActive(active);
		btnTr.Find("Bg_Unchoosed").gameObject.SetActive(!active);
	}
	
	/// <summary>
	/// Stacks rows 62 units apart downward, e.g. row 0 at y 0 and row 9 at y -558, and wires each
	/// row's drag component to the list's scroll camera so dragging a row scrolls the list.
	/// </summary>
	static List<Transform> InitRankItems(string parentPath, Transform cameraTr, string prefabPath, 
		string prefabName, int num)
	{
		List<Transform> itemList = new List<Transform>();
		Transform item = null;
		float offset = 62;
		
		UIDraggableCamera cameraCompont = cameraTr.GetComponent<UIDraggableCamera>();
		for(int i = 0; i < num; i++)
		{
			item = UIManager.InstantiateToParent(prefabPath, parentPath, string.Format("{0}{1}", prefabName, i));
			item.transform.localPosition = new Vector3(0, -offset * i, 0);
			item.GetComponent<UIDragCamera>().draggableCamera = cameraCompont;
			itemList.Add(item);
		}
		
		return itemList;
	}
	
	/// <summary>
	/// Builds one row at the same 62-unit spacing as InitRankItems, placed by its index.
	/// </summary>
	static Transform GetRankItem(string parentPath, Transform cameraTr, string prefabPath, 
		string prefabName, int index)
	{
		float offset = 62;
		UIDraggableCamera cameraCompont = cameraTr.GetComponent<UIDraggableCamera>();
		Transform item = null;
		
		item = UIManager.InstantiateToParent(prefabPath, parentPath, string.Format("{0}{1}", prefabName, index));
		item.transform.localPosition = new Vector3(0, -offset * index, 0);
		item.GetComponent<UIDragCamera>().draggableCamera = cameraCompont;
		
		return item;
	}
	
	/// <summary>
	/// Puts the scroll camera back at a fixed local position whenever a list is redrawn; returns
	/// quietly for a null camera.
	/// </summary>
	static void ActiveCameraScroll(int count, Transform cameraTr)
	{
		if(cameraTr == null)
		{
			return;
		}
		
		cameraTr.localPosition = new Vector3 (3000, -178.71f, 0);
	}
	
	/// <summary>
	/// Besides showing the hint, sets isLoading and freezes the visible scroll camera by zeroing
	/// its drag scale, restoring vertical-only drag (0, 1) afterwards; with no visible camera the
	/// hint is parked at x 3000.
	/// </summary>
	static void ShowLoadingLog(bool show)
	{
		isLoading = show;
		Transform logTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/LoadingHint");
		if(logTr)
		{
			Transform camTr = GetCurScrollCamTr();
			if(camTr)
			{
				logTr.localPosition = camTr.localPosition;
				camTr.GetComponent<UIDraggableCamera>().scale = show ? Vector2.zero : new Vector2(0, 1);
			}
			else
			{
				logTr.localPosition = new Vector3 (3000, 0, 0);
			}
			
			logTr.gameObject.SetActive(show);
		}
	}
	
	/// <summary>
	/// Looks the hint up by path and does nothing if the panel has no such child.
	/// </summary>
	static void ShowLastWeekHint( bool active )
	{
		Transform hintTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/lastweek");
		if (null == hintTr)
			return;
		hintTr.gameObject.SetActive ( false );
	}
	
	/// <summary>
	/// Toggles the no-data hint; a missing hint object is ignored.
	/// </summary>
	static void ShowNoDataHint(bool active)
	{
		Transform hintTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/NoDataHint");
		if(hintTr)
		{
			hintTr.gameObject.SetActive(active);
		}
	}
	
	/// <summary>
	/// Checks the cameras in a fixed order and returns the first one active in the hierarchy, or
	/// null when no list camera is visible, e.g. on the famous tab.
	/// </summary>
	static Transform GetCurScrollCamTr()
	{
		if(consumeCameraTr.gameObject.activeInHierarchy)
		{
			return consumeCameraTr;
		}
		else if(militaryCameraTr.gameObject.activeInHierarchy)
		{
			return militaryCameraTr;
		}
		else if(allianceCameraTr.gameObject.activeInHierarchy)
		{
			return allianceCameraTr;
		}
		else if(chargeCameraTr.gameObject.activeInHierarchy)
		{
			return chargeCameraTr;
		}
		
		return null;
	}
	
	/// <summary>
	/// The back button shows on any page except the one starting at 1.
	/// </summary>
	static bool CanFrontPageBtnShow(int curStart, int maxNum)
	{
		return curStart != 1;
	}
	
	/// <summary>
	/// Hides the next button on the last page. For 25 entries max stays 25 and the last page starts
	/// at 10 * 2 + 1 = 21; for 30 entries max becomes 29, again 21; for 0 entries max is -1, -1 /
	/// 10 truncates to 0, so the last page is the one at 1.
	/// </summary>
	static bool CanNextPageBtnShow(int curStart, int maxNum)
	{
		int max = (maxNum % RANK_DATA_OFFSET) == 0 ? maxNum - 1 : maxNum;
		return curStart != RANK_DATA_OFFSET * (max / RANK_DATA_OFFSET) + 1;
	}
	
	/// <summary>
	/// The page buttons are shared by all tabs, so each tab rewrites both visibility and, when
	/// updateEvent is set, both click callbacks.
	/// </summary>
	static void UpdatePageBtnsState(bool activeFront, bool activeNext, bool updateEvent, UIEventManager.UIEventCallback frontCallback,
		UIEventManager.UIEventCallback nextCallback)
	{
		Transform btnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/FrontPageBtn");
		if(btnTr)
		{
			btnTr.gameObject.SetActive(activeFront);
		}
		
		btnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/NextPageBtn");
		if(btnTr)
		{
			btnTr.gameObject.SetActive(activeNext);
		}
		
		if(updateEvent)
		{
			UIEventManager.RegisterClickEvent("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/FrontPageBtn", frontCallback);
			UIEventManager.RegisterClickEvent("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/NextPageBtn", nextCallback);
		}
	}
	
	
	// consume rank
	public static void GetConsumeData(int start)
	{
		// Requests RANK_DATA_OFFSET entries starting at the 1-based rank start; the answer arrives
		// in InitConsumeData.
		List<object> argList = new List<object>{start , RANK_DATA_OFFSET};	
		TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_CONSUME_RANK_DATA, argList);
	}
	
    /// <summary>
    /// ret[0] is null, empty, or a list of alliance id, alliance name, gold spent, own rank and the
    /// rank entries; an empty list sets the no-data flag, a null one leaves the flag as it was.
    /// </summary>
    public static void InitConsumeData(object json )
	{
		bool bFirstOpen = IsFirstTimeOpenConsume();
		// Old entries are dropped before parsing, so the list always holds one server answer.
		if(consumeData.Count > 0)
		{
			consumeData.Clear();
		}
		
        List<object> ret = ( List<object> ) json;
		
		List<object> conInfo = (List<object>)ret[0];
		if(conInfo != null)
		{
	        if (conInfo.Count <= 0)
	        {
	            isConsumeDataNull = true;
	        }
	        else
	        {
				isConsumeDataNull = false;
				
				ConsumeRank.myAllianceId = UtilMath.GetJsonString( conInfo[0] );
				ConsumeRank.myAllianceName = UtilMath.GetJsonString( conInfo[1] );
	            ConsumeRank.myCostGold = UtilMath.GetJsonInt( conInfo[2] );
		        ConsumeRank.myRank = UtilMath.GetJsonInt( conInfo[3] );
		
		        List<object> ranks = (List<object>)conInfo[4];
		        foreach (object ranksObj in ranks)
		        {
					consumeData.Add( new ConsumeRank( ranksObj ) );
		        }
			}
		}
		
		// Data that arrives while another tab or a hidden panel is showing is only stored, and the
		// loading gate is lifted. It is drawn when the tab is next opened.
		if(!IsConsumeAppearing())
		{
			if(rootTr != null)
			{
				ShowLoadingLog(false);
			}
			return;
		}
		
        // The first open is redrawn through OpenRankList, because that path creates the rows
        // before UpdateConsumeList can fill them.
        if (bFirstOpen)
		{
			OpenRankList();
			return;
        }
		
        if (IsConsumeAppearing())
		{
            UpdateConsumeList();
		}
	}
	
	/// <summary>
	/// True only while the panel exists, is active itself and shows the consume tab.
	/// </summary>
	static bool IsConsumeAppearing()
	{
		if(rootTr == null)
		{
			return false;
		}
		
		return rootTr.gameObject.activeSelf && (curPos == TabPos.CONSUME);
	}
	
	/// <summary>
	/// Nulls cached transforms and forgets the rows; the row objects go with the panel that Clear
	/// destroys.
	/// </summary>
	static void ClearConsumeList()
	{
		consumeListTr = null;
		consumeCameraTr = null;
		consumeParentTr = null;
		consumeSelfTr = null;
		
		consumeItems.Clear();
		
		isConsumeDataNull = false;
	}
	
	/// <summary>
	/// Caches the list parts by absolute path; the viewport takes its source from the main UI
	/// camera so the clipped scroll view renders through it.
	/// </summary>
	static void InitConsumeList()
	{
		consumeListTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/ConsumeList");
		consumeParentTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/ConsumeList/ScrollParent");
		consumeCameraTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/ConsumeList/ScrollCamera");
		consumeSelfTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/ConsumeList/SelfInfo");
		
		UIViewport uiViewport = consumeCameraTr.GetComponent<UIViewport>();
        uiViewport.sourceCamera = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera").GetComponent<Camera>();
	}
	
	/// <summary>
	/// Rows are made only once per panel; IsFirstTimeOpenConsume relies on this list staying empty
	/// until then.
	/// </summary>
	static void InitConsumeItems()
	{
		if(consumeItems.Count > 0)
		{
			return;
		}
		
		consumeItems = InitRankItems("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/ConsumeList/ScrollParent",
			consumeCameraTr, "UI/Rank/ConsumeRankItem", "ConsumeItem", MAX_ITEM_NUM);
	}
	
	/// <summary>
	/// Looks the list up on first use even when hiding it; showing it creates the rows and fills
	/// them from consumeData.
	/// </summary>
	static void ActiveConsumeList(bool active)
	{
		if(consumeListTr == null)
		{
			InitConsumeList();
		}
		
		consumeListTr.gameObject.SetActive(active);
		if(active)
		{
			ShowLastWeekHint( true );
			
			InitConsumeItems();
			UpdateConsumeList();
		}
	}
	
	/// <summary>
	/// Rows past the data count are hidden, e.g. 7 entries fill rows 0 to 6 and hide 7 to 9, and
	/// row i shows rank i + 1.
	/// </summary>
	static void UpdateConsumeList()
	{
		for(int i = 0; i < consumeItems.Count; ++i)
		{
			if(i < consumeData.Count)
			{
				int idx = i+1+0;
				UpdateOneConsumeRank(consumeItems[i], consumeData[i], idx);
			}
			else
			{
				consumeItems[i].gameObject.SetActive(false);
			}
		}
		
		// show tip while no data
		if(consumeItems.Count == 0)
		{
			UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/tip").gameObject.SetActive(true);
		}
		else
		{
			UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/tip").gameObject.SetActive(false);
		}
		
		// With the no-data flag the loading hint is cleared; otherwise an empty list keeps it up
		// with isLoading set, until an answer with entries arrives.
		ShowNoDataHint(isConsumeDataNull);
		if(isConsumeDataNull)
		{
			ShowLoadingLog(false);
		}
		else
		{
			ShowLoadingLog(consumeData.Count <= 0);
		}
		
        ActiveCameraScroll(consumeData.Count, consumeCameraTr);
		
		UpdateConsumePageEvents();
		UpdateConsumeSelfInfo();
	}
	
	/// <summary>
	/// Fills one row and points its visit button at the entry's uid; colliders follow the
	/// SHOW_NUM_PRE_PAGE rule.
	/// </summary>
	static void UpdateOneConsumeRank(Transform itemTr, ConsumeRank conRank, int idx)
	{
		itemTr.GetComponent<BoxCollider>().enabled = consumeData.Count > SHOW_NUM_PRE_PAGE;
		
		itemTr.gameObject.SetActive(true);
		itemTr.Find("Label0").GetComponent<UILabel>().text = idx + string.Empty;
		itemTr.Find("Label1").GetComponent<UILabel>().text = conRank.nickName;
		itemTr.Find("Label2").GetComponent<UILabel>().text = conRank.level + string.Empty;
		itemTr.Find("Label3").GetComponent<UILabel>().text = UtilMath.FormatScience(conRank.costGold);
		itemTr.Find("Label4").GetComponent<UILabel>().text = conRank.allianceName + string.Empty;
		
		string path = UtilUnity.GetFullPath(itemTr.Find("VisitBtn"));
		UIEventManager.RegisterClickEvent(path, OnVisitCastleBtnClicked, conRank.uid);
	}
	
	/// <summary>
	/// Shows the player's own gold spent and rank in green and the alliance name as plain text.
	/// </summary>
	static void UpdateConsumeSelfInfo()
	{
		if(consumeSelfTr == null)
		{
			return;
		}
		
		consumeSelfTr.Find("Labels/CostGold").GetComponent<UILabel>().text = FormatToGreen(UtilMath.FormatScience(
			ConsumeRank.myCostGold));
		consumeSelfTr.Find("Labels/Rank").GetComponent<UILabel>().text = FormatToGreen(ConsumeRank.myRank.ToString());
		consumeSelfTr.Find("Labels/Name").GetComponent<UILabel>().text = ConsumeRank.myAllianceName + string.Empty;
	}
	
	/// <summary>
	/// Consume has a single page, so both page buttons are simply hidden.
	/// </summary>
	static void UpdateConsumePageEvents()
	{
		UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/NextPageBtn").gameObject.SetActive(false);
		UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/FrontPageBtn").gameObject.SetActive(false);
	}
	
	static void OnConsumePageDown(object args)
	{
	}
	
	static void OnConsuemePageUp(object args)
	{
	}
	
	
	// military rank
    public static void InitMilitaryData(object json)
    {
		// ret[0] holds own military points, own rank, the rank entries, the start index and the
		// total count; the start index is only logged.
		bool bFirstTimeOpen = IsFirstTimeOpenMilitary();
		if(militaryData.Count > 0)
		{
			militaryData.Clear();
		}
		
        List<object> ret = (List<object>)json;
		
		List<object> milInfo = ( List<object> ) ret[0];
		if(milInfo != null)
		{
	        if (milInfo.Count <= 0)
	        {
	            isMilitaryDataNull = true;
	        }
	        else
	        {
		        MilitaryRank.myJungong = UtilMath.GetJsonInt( milInfo[0] );
		        MilitaryRank.myRank = UtilMath.GetJsonInt( milInfo[1] );
				
		        List<object> ranks = (List<object>)milInfo[2];
				MilitaryRank.militaryRankNum = UtilMath.GetJsonInt( milInfo[4] );
				int startIdx = UtilMath.GetJsonInt( milInfo[3] );
				UtilLog.LogNormal("InitMilitaryData , Start from :\t" + startIdx );
				
		        foreach (object ranksObj in ranks)
		        {
		            militaryData.Add(new MilitaryRank(ranksObj));
		        }
	        }
	    }
	
		// Unlike consume and charge, an off-screen answer here leaves the loading hint untouched.
		if(!IsMilitaryAppearing())
		{
			return;
		}
		
        if (bFirstTimeOpen)
		{
			OpenRankList();
			return;
        }
		
        if (IsMilitaryAppearing())
		{
            UpdateMilitaryList();
		}
	}
	
	static void ClearMilitaryList()
	{
		militaryListTr = null;
		militaryCameraTr = null;
		militaryParentTr = null;
		militarySelfTr = null;
		
		militaryItems.Clear();
		militaryCurStart = 1;
		
		isMilitaryDataNull = false;
	}
	
	/// <summary>
	/// True only while the panel exists, is active itself and shows the military tab.
	/// </summary>
	static bool IsMilitaryAppearing()
	{
		if(rootTr == null)
		{
			return false;
		}
		return rootTr.gameObject.activeSelf && (curPos == TabPos.MILITARY);
	}
	
	/// <summary>
	/// First open means no rows built yet for this panel.
	/// </summary>
	static bool IsFirstTimeOpenConsume()
	{
		return consumeItems.Count <= 0; 
	}
	
	static bool IsFirstTimeOpenMilitary()
	{
		return militaryItems.Count <= 0; 
	}
	
	/// <summary>
	/// Same lookup as the other lists: cache the parts and bind the viewport to the main UI camera.
	/// </summary>
	static void InitMilitaryList()
	{
		militaryListTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/MilitaryList");
		militaryParentTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/MilitaryList/ScrollParent");
		militaryCameraTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/MilitaryList/ScrollCamera");
		militarySelfTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/MilitaryList/SelfInfo");
		
		UIViewport uiViewport = militaryCameraTr.GetComponent<UIViewport>();
        uiViewport.sourceCamera = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera").GetComponent<Camera>();
	}
	
	/// <summary>
	/// Shows or hides the list; showing redraws it from militaryData.
	/// </summary>
	static void ActiveMilitaryList(bool active)
	{
		if(militaryListTr == null)
		{
			InitMilitaryList();
		}
		
		militaryListTr.gameObject.SetActive(active);
		if(active)
		{
			ShowLastWeekHint( true );
			
			UpdateMilitaryList();
		}
	}
	
	/// <summary>
	/// Rows come from cloning the hidden template child into the grid; each rank gets one row,
	/// reused through militaryDic on later redraws, and RankItem.SetData fills it with the entry
	/// and its 1-based rank.
	/// </summary>
	static void UpdateMilitaryList()
	{
		if(militaryListTr == null)
		{
			return;
		}
		
		if(militaryGrid == null)
		{
			militaryGrid = GameObjectUtil.FindChildByName(militaryListTr.gameObject, "ScrollParent").GetComponent<GridHelper>();
		}
		UIViewport uiViewport = GameObjectUtil.FindChildByName(militaryListTr.gameObject, "ScrollCamera").GetComponent<UIViewport>();
		
		GameObject item = militaryListTr.gameObject.transform.Find("MilitaryRankItem").gameObject;
		for (int i = 0; i < militaryData.Count; i++)
		{
			int idx = i+1+0;
			RankItem rankItem = null;
			if( militaryDic.ContainsKey(idx) )
			{
				rankItem = militaryDic[idx];
			}
			else
			{
				GameObject rankItemObj = GameObjectUtil.Clone( item );
				rankItemObj.SetActive( true );
				militaryGrid.AddItem( rankItemObj );
				
				rankItem = rankItemObj.AddComponent<RankItem>();
				militaryDic[idx] = rankItem;
			}
			
			rankItem.SetData( militaryData[i], i+1 );
		}
		
		ShowNoDataHint(isMilitaryDataNull);

		UpdateMilitarySelfInfo();
		
		 // hide the tip of ranking no data
		UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/tip").gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Fills one fixed-layout military row, deriving the title from the points, and shows the prize
	/// for top ranks.
	/// </summary>
	static void UpdateOneMilitaryRank(Transform itemTr, MilitaryRank miliRank, int idx)
	{
		itemTr.GetComponent<BoxCollider>().enabled = militaryData.Count > SHOW_NUM_PRE_PAGE;
		
		itemTr.gameObject.SetActive(true);
		itemTr.Find("Label0").GetComponent<UILabel>().text = idx + string.Empty;
		itemTr.Find("Label1").GetComponent<UILabel>().text = miliRank.nickName;
		itemTr.Find("Label2").GetComponent<UILabel>().text = RankInfo.GetNameByJungong(miliRank.jungong);
		itemTr.Find("Label3").GetComponent<UILabel>().text = UtilMath.FormatScience(miliRank.jungong);
		
		string path = UtilUnity.GetFullPath(itemTr.Find("VisitBtn"));
		UIEventManager.RegisterClickEvent(path, OnVisitCastleBtnClicked, miliRank.uid);

		// show prize
		ShowPrize( idx, itemTr, miliRank.rewardInfo );
	}
	
	/// <summary>
	/// Only ranks 1 to 3 can show a prize; it uses the first reward pair, a picture-table key and a
	/// count, and the key selects the icon sprite; an empty reward list hides the prize.
	/// </summary>
	static void ShowPrize( int idx, Transform itemTr, object rewardInfo )
	{
		if( idx > 3 )
		{
			itemTr.Find("Prize").gameObject.SetActive( false );
		}
		else
		{
			List<object> rowardList = (List<object>)rewardInfo;
			if( rowardList.Count == 0 )
			{
				itemTr.Find("Prize").gameObject.SetActive( false );
			}
			else
			{
				List<object> rowardInfo = (List<object>)rowardList[0];
				string collageName = UtilMath.GetJsonString( rowardInfo[0] );	// needed by picture table
				int num = UtilMath.GetJsonInt( rowardInfo[1] );
				string iconName = DataManager.GetTable<TablePicture>().GetCell<string>( collageName, "iconName" );
				
				itemTr.Find("Prize").gameObject.SetActive( true );
				itemTr.Find("Prize/Num").GetComponent<UILabel>().text = num.ToString();
				itemTr.Find("Prize/Icon").GetComponent<UISprite>().spriteName = iconName;
			}
			
		}
	}
	
	/// <summary>
	/// The uid was registered with the row's visit button; the visit request goes to VisitCtrl.
	/// </summary>
	static void OnVisitCastleBtnClicked(object args)
	{
		string targetUid = (string)args;
		UtilLog.LogNormal("OnVisitCastleBtnClicked, uid is :\t" + targetUid);
		
		VisitCtrl.ServerVisitHome( targetUid );
	}
	
	/// <summary>
	/// Wraps text in NGUI color markup: [00FF00] turns it green and [-] ends the color.
	/// </summary>
	static string FormatToGreen(string str)
	{
		return string.Format("[00FF00]{0}[-]", str);
	}
	
	/// <summary>
	/// With rank 0, points and title come from the local UserData instead of the server values, and
	/// the rank shows fixed text.
	/// </summary>
	static void UpdateMilitarySelfInfo()
	{
		if(militarySelfTr == null)
		{
			return;
		}
		
		if ( MilitaryRank.myRank == 0 )		//未上榜
		{
			militarySelfTr.Find("Labels/Jungong").GetComponent<UILabel>().text = FormatToGreen(
				UserData.Instance.Jungong.ToString());
			militarySelfTr.Find("Labels/Military").GetComponent<UILabel>().text = FormatToGreen(
				RankInfo.GetNameByJungong(UserData.Instance.Jungong));
			militarySelfTr.Find("Labels/Rank").GetComponent<UILabel>().text = FormatToGreen( "未上榜" );
		}
		else
		{
			militarySelfTr.Find("Labels/Jungong").GetComponent<UILabel>().text = UtilMath.FormatScience(MilitaryRank.myJungong);
			militarySelfTr.Find("Labels/Rank").GetComponent<UILabel>().text = MilitaryRank.myRank + string.Empty;
			militarySelfTr.Find("Labels/Military").GetComponent<UILabel>().text = RankInfo.GetNameByJungong(MilitaryRank.myJungong);
		}
	}
	
	static void UpdateMilitaryPageEvents()
	{
	}
	
	
	// alliance rank
	public static void InitAllianceData(object json)
	{
		// ret[0] holds alliance id, name, points, own rank, the rank entries, the start index and
		// the total count.
		bool bFirstTimeOpen = IsFirstTimeOpenAlliance();
		if(allianceData.Count > 0)
		{
			allianceData.Clear();
		}
		
        List<object> ret = (List<object>)json;
		
		List<object> alliInfo = (List<object>)ret[0];
		if(alliInfo != null)
		{
	        if (alliInfo.Count <= 0)
	        {
	            isAllianceDataNull = true;
	        }
	        else
	        {
				AllianceRank.myAllianceId = UtilMath.GetJsonString( alliInfo[0] );
				AllianceRank.myAllianceName = UtilMath.GetJsonString( alliInfo[1] );
		        AllianceRank.myAllianceKuake = UtilMath.GetJsonInt( alliInfo[2] );
		        AllianceRank.myRank = UtilMath.GetJsonInt( alliInfo[3] );
				AllianceRank.allianceRankNum = UtilMath.GetJsonInt( alliInfo[6] );
				
		        List<object> ranks = (List<object>)alliInfo[4];
		        foreach (object ranksObj in ranks)
		        {
		            allianceData.Add(new AllianceRank(ranksObj));
		        }
				
				int startIdx = UtilMath.GetJsonInt( alliInfo[5] );
				UtilLog.LogNormal("InitAllianceData , Start from :\t" + startIdx );
		    }
		}
		
        // Any first answer with a live panel goes through OpenRankList, even when another tab is
        // current.
        if (bFirstTimeOpen && rootTr != null)
		{
			OpenRankList();
			return;
		}
		
        if (IsAllianceAppearing())
		{
            UpdateAllianceList();
		}
	}
	
	/// <summary>
	/// True only while the panel exists, is active itself and shows the alliance tab.
	/// </summary>
	static bool IsAllianceAppearing()
	{
		if(rootTr == null)
		{
			return false;
		}
		return rootTr.gameObject.activeSelf && (curPos == TabPos.ALLIANCE);
	}
	
	static bool IsFirstTimeOpenAlliance()
	{
		return allianceItems.Count <= 0; 
	}
	
	/// <summary>
	/// Resets cached transforms, rows, page start and no-data flag for the alliance list.
	/// </summary>
	static void ClearAllianceList()
	{
		allianceListTr = null;
		allianceCameraTr = null;
		allianceParentTr = null;
		allianceSelfTr = null;
		
		allianceItems.Clear();
		allianceCurStart = 1;
		isAllianceDataNull = false;
	}
	
	/// <summary>
	/// The info object is active while AllianceInfo is added, so the component's Unity startup
	/// callbacks run at once, and it is hidden again before anything shows.
	/// </summary>
	static void InitAllianceList()
	{
		allianceListTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/AllianceList");
		allianceParentTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/AllianceList/ScrollParent");
		allianceCameraTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/AllianceList/ScrollCamera");
		allianceSelfTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/AllianceList/SelfInfo");
		
		UIViewport uiViewport = allianceCameraTr.GetComponent<UIViewport>();
        uiViewport.sourceCamera = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera").GetComponent<Camera>();
		
		allianceinfoTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/Alliance Info");
		allianceinfoTr.gameObject.SetActive(true);
		allianceInfo = allianceinfoTr.gameObject.AddComponent<AllianceInfo>();
		allianceInfo.ApplyTransforms(null, null, allianceListTr);
		allianceinfoTr.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Shows or hides the alliance list; showing redraws it from allianceData.
	/// </summary>
	static void ActiveAllianceList(bool active)
	{
		if(allianceListTr == null)
		{
			InitAllianceList();
		}
		
		allianceListTr.gameObject.SetActive(active);
		if(active)
		{
			ShowLastWeekHint( true );
			
			UpdateAllianceList();
		}
	}
	
	/// <summary>
	/// Same clone-or-reuse scheme as the military list, keyed by 1-based rank in allianceDic and
	/// filled through SetDataAllianceItem.
	/// </summary>
	static void UpdateAllianceList()
	{
		if(allianceListTr == null)
		{
			return;
		}
		
		if(allianceGrid == null)
		{
			allianceGrid = GameObjectUtil.FindChildByName(allianceListTr.gameObject, "ScrollParent").GetComponent<GridHelper>();
		}
		UIViewport uiViewport = GameObjectUtil.FindChildByName(allianceListTr.gameObject, "ScrollCamera").GetComponent<UIViewport>();
		
		GameObject item = allianceListTr.gameObject.transform.Find("AllianceRankItem").gameObject;
		for (int i = 0; i < allianceData.Count; i++)
		{
			int idx = i+1+0;
			RankItem rankItem = null;
			if( allianceDic.ContainsKey(idx) )
			{
				rankItem = allianceDic[idx];
			}
			else
			{
				GameObject rankItemObj = GameObjectUtil.Clone( item );
				rankItemObj.SetActive( true );
				allianceGrid.AddItem( rankItemObj );
				
				rankItem = rankItemObj.AddComponent<RankItem>();
				allianceDic[idx] = rankItem;
			}
			
			rankItem.SetDataAllianceItem( allianceData[i], i+1 );
		}
		
        UpdateAllianceSelfInfo();
	}
	
	/// <summary>
	/// An empty stored alliance id swaps the name for fixed text, and rank 0 shows fixed text
	/// instead of a number.
	/// </summary>
	static void UpdateAllianceSelfInfo()
	{
		if(allianceSelfTr == null)
		{
			return;
		}
		
		allianceSelfTr.Find("Labels/Name").GetComponent<UILabel>().text = AllianceRank.myAllianceId == string.Empty ? "未加入联盟" :
			AllianceRank.myAllianceName;
		allianceSelfTr.Find("Labels/Rank").GetComponent<UILabel>().text = AllianceRank.myRank == 0 ? FormatToGreen("未上榜") : FormatToGreen(AllianceRank.myRank.ToString());
		allianceSelfTr.Find("Labels/Kuake").GetComponent<UILabel>().text = FormatToGreen(UtilMath.FormatScience(AllianceRank.myAllianceKuake));
	}
	
	
	// charge rank
	public static void GetChargeData(int start)
	{
		// Requests one page of charge entries from the 1-based rank start; InitChargeData handles
		// the answer.
		List<object> argList = new List<object>{start , RANK_DATA_OFFSET};	
		TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_CHARGE_RANK_DATA, argList);
	}
	
    /// <summary>
    /// The first-open flag must be read before anything else, because the list items are created
    /// only by OpenRankList. A response for a tab that is not on screen updates the cached data
    /// and lifts the loading gate.
    /// </summary>
    public static void InitChargeData(object json)
	{
		bool bFirstTimeOpen = IsFirstTimeOpenCharge();
		if(chargeData.Count > 0)
		{
			chargeData.Clear();
		}
		
        List<object> ret = (List<object>)json;
		
		List<object> chargeInfo = (List<object>)ret[0];
		if(chargeInfo != null)
		{
	        if (chargeInfo.Count <= 0)
	        {
	            isChargeDataNull = true;
	        }
	        else
	        {
				// Fields are read by position; index 5 is the start index, only logged, and index
				// 6 the total used by the page buttons.
				ChargeRank.myAllianceId = UtilMath.GetJsonString( chargeInfo[0] );
				ChargeRank.myAllianceName = UtilMath.GetJsonString( chargeInfo[1] );
		        ChargeRank.myChargeNum = UtilMath.GetJsonInt( chargeInfo[2] );
		        ChargeRank.myRank = UtilMath.GetJsonInt( chargeInfo[3] );
				ChargeRank.chargeRankNum = UtilMath.GetJsonInt( chargeInfo[6] );
				
		        List<object> ranks = (List<object>)chargeInfo[4];
				
		        foreach (object ranksObj in ranks)
		        {
		            chargeData.Add(new ChargeRank(ranksObj));
		        }
				
				
				int startIdx = UtilMath.GetJsonInt( chargeInfo[5] );
				UtilLog.LogNormal("InitChargeData , Start from :\t" + startIdx );
		    }
		}
		
		// An answer while the tab is hidden still lifts the loading gate, so other tab and page
		// clicks work again.
		if(!IsChargeAppearing())
		{
			if(rootTr != null)
			{
				ShowLoadingLog(false);
			}
			return;
		}
		
        if (bFirstTimeOpen)
		{
			OpenRankList();
			return;
        }
		
        if (IsChargeAppearing())
		{
            UpdateChargeList();
		}
	}
	
	/// <summary>
	/// Also resets the page start to 1, so a rebuilt panel starts on the first charge page.
	/// </summary>
	static void ClearChargeList()
	{
		chargeListTr = null;
		chargeCameraTr = null;
		chargeParentTr = null;
		chargeSelfTr = null;
		
		chargeItems.Clear();
		chargeCurStart = 1;
		isChargeDataNull = false;
	}
	
	/// <summary>
	/// True only while the panel exists, is active itself and shows the charge tab.
	/// </summary>
	static bool IsChargeAppearing()
	{
		if(rootTr == null)
		{
			return false;
		}
		return rootTr.gameObject.activeSelf && (curPos == TabPos.CHARGE);
	}
	
	static bool IsFirstTimeOpenCharge()
	{
		return chargeItems.Count <= 0; 
	}
	
	/// <summary>
	/// Caches the charge list parts and binds its viewport to the main UI camera.
	/// </summary>
	static void InitChargeList()
	{
		chargeListTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/ChargeList");
		chargeParentTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/ChargeList/ScrollParent");
		chargeCameraTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/ChargeList/ScrollCamera");
		chargeSelfTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/ChargeList/SelfInfo");
		
		UIViewport uiViewport = chargeCameraTr.GetComponent<UIViewport>();
        uiViewport.sourceCamera = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera").GetComponent<Camera>();
	}
	
	/// <summary>
	/// Builds the ten charge rows once per panel.
	/// </summary>
	static void InitChargeItems()
	{
		if(chargeItems.Count > 0)
		{
			return;
		}
		
		chargeItems = InitRankItems("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/ChargeList/ScrollParent",
			chargeCameraTr, "UI/Rank/ChargeRankItem", "ChargeItem", MAX_ITEM_NUM);
	}
	
	/// <summary>
	/// Shows or hides the charge list; showing builds the rows if needed and fills them.
	/// </summary>
	static void ActiveChargeList(bool active)
	{
		if(chargeListTr == null)
		{
			InitChargeList();
		}
		
		chargeListTr.gameObject.SetActive(active);
		if(active)
		{
			ShowLastWeekHint( true );
			
			InitChargeItems();
			UpdateChargeList();
		}
	}
	
	/// <summary>
	/// Row numbers add the page offset, e.g. with chargeCurStart 11 row 0 shows rank 11 and row 9
	/// rank 20.
	/// </summary>
	static void UpdateChargeList()
	{
		for(int i = 0; i < chargeItems.Count; ++i)
		{
			if(i < chargeData.Count)
			{
				int idx = i+1 + chargeCurStart - 1;
				UpdateOneChargeRank(chargeItems[i], chargeData[i], idx);
			}
			else
			{
				chargeItems[i].gameObject.SetActive(false);
			}
		}
		
        // Same loading rules as consume: an empty, unflagged answer keeps the loading gate up.
        ShowNoDataHint(isChargeDataNull);
        if (isChargeDataNull)
        {
            ShowLoadingLog(false);
        }
        else
        {
            ShowLoadingLog(chargeData.Count <= 0);
        }
		
        ActiveCameraScroll(chargeData.Count, chargeCameraTr);
		
		UpdateChargePageEvents();
		UpdateChargeSelfInfo();
	}
	
	/// <summary>
	/// Fills one charge row and binds its visit button to the entry's uid.
	/// </summary>
	static void UpdateOneChargeRank(Transform itemTr, ChargeRank charRank, int idx)
	{
		itemTr.GetComponent<BoxCollider>().enabled = chargeData.Count > SHOW_NUM_PRE_PAGE;
		
		itemTr.gameObject.SetActive(true);
		itemTr.Find("Label0").GetComponent<UILabel>().text = idx + string.Empty;
		itemTr.Find("Label1").GetComponent<UILabel>().text = charRank.nickName;
		itemTr.Find("Label2").GetComponent<UILabel>().text = charRank.level.ToString();
		itemTr.Find("Label3").GetComponent<UILabel>().text = UtilMath.FormatScience(charRank.charge);
		itemTr.Find("Label4").GetComponent<UILabel>().text = charRank.allianceName;
		
		string path = UtilUnity.GetFullPath(itemTr.Find("VisitBtn"));
		UIEventManager.RegisterClickEvent(path, OnVisitCastleBtnClicked, charRank.uid);
	}
	
	/// <summary>
	/// Both branches show the charge amount in green; rank 0 shows fixed text instead of the
	/// number.
	/// </summary>
	static void UpdateChargeSelfInfo()
	{
		if(chargeSelfTr == null)
		{
			return;
		}
		
		if ( ChargeRank.myRank == 0 )
		{
			chargeSelfTr.Find("Labels/ArmyFee").GetComponent<UILabel>().text = FormatToGreen(
				ChargeRank.myChargeNum.ToString());
			chargeSelfTr.Find("Labels/Rank").GetComponent<UILabel>().text = FormatToGreen("未上榜");
		}
		else
		{
			chargeSelfTr.Find("Labels/ArmyFee").GetComponent<UILabel>().text = FormatToGreen(ChargeRank.myChargeNum.ToString());
			chargeSelfTr.Find("Labels/Rank").GetComponent<UILabel>().text = FormatToGreen(ChargeRank.myRank.ToString());
		}
	}
	
	/// <summary>
	/// Button visibility comes from chargeCurStart and the total; the callbacks are registered
	/// again each time because the buttons are shared with other tabs.
	/// </summary>
	static void UpdateChargePageEvents()
	{
		UpdatePageBtnsState(CanFrontPageBtnShow(chargeCurStart, ChargeRank.chargeRankNum),
			CanNextPageBtnShow(chargeCurStart, ChargeRank.chargeRankNum), true,
			OnChargePageUp, OnChargePageDown);
	}
	
	/// <summary>
	/// The start moves before the answer arrives, e.g. 1 -&gt; 11 requests ranks 11 to 20, and the
	/// buttons are recomputed at once from the new start.
	/// </summary>
	static void OnChargePageDown(object args)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		if(isLoading)
		{
			return;
		}
		
		chargeCurStart += RANK_DATA_OFFSET;
		GetChargeData(chargeCurStart);
		ShowLoadingLog(true);
		
		UpdateChargePageEvents();
	}
	
	/// <summary>
	/// Moves one page back, e.g. 21 -&gt; 11; the loading gate blocks repeat clicks until the
	/// answer arrives.
	/// </summary>
	static void OnChargePageUp(object args)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		if(isLoading)
		{
			return;
		}
		
		chargeCurStart -= RANK_DATA_OFFSET;
		GetChargeData(chargeCurStart);
		ShowLoadingLog(true);
		
		UpdateChargePageEvents();
	}
	
	//famouse rank
	static void ActiveFamouseList(bool active)
	{
	    // Showing this tab opens the fight-god sub-rank first and clears the shared hints and page
	    // buttons; the show state is passed on to FamouseMan.
	    if (active)
		{
		    FamouseMan.OpenFightGod(null);	//..	open some tab defaultly
		    
		    ShowNoDataHint(false);
			ShowLastWeekHint(false);
			UpdatePageBtnsState(false, false, false, null, null);
	    }
		
		FamouseMan.ActiveSelf(active);
	}
	
	/////////////////////////////////////
	// button events
	public static void OnConsumeBtnClicked(UIEventSender evtSender)
	{
		// The sound plays before the guard, so a blocked click still sounds.
		AudioManager.PlaySecondLevelBtnAudio();
		if( curPos == TabPos.CONSUME || isLoading )
		{
			return;
		}
		
		curPos = TabPos.CONSUME;
		UpdateTabBtnBg("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/LeftPart/ConsumeBtn");
		
		// The first visit requests ranks 1 to 10 and waits for InitConsumeData to draw; later
		// visits draw the cached data.
		if(IsFirstTimeOpenConsume())	
		{
			GetConsumeData( 1 );		//1~10
			ShowLoadingLog(true);
		}
		else
		{
			OpenRankList();
		}
	}
	
	/// <summary>
	/// This tab ignores isLoading and draws straight from the data it already holds.
	/// </summary>
	public static void OnMilitaryBtnClicked(UIEventSender evtSender)
	{
		UtilLog.LogNormal("OnMilitaryBtnClicked");
		if(curPos == TabPos.MILITARY)
		{
			return;
		}
		AudioManager.PlaySecondLevelBtnAudio();
		
		curPos = TabPos.MILITARY;
		UpdateTabBtnBg("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/LeftPart/MilitaryBtn");
	
        OpenRankList();
	}
	
	/// <summary>
	/// Also ignores isLoading; OpenRankList redraws from allianceData.
	/// </summary>
	public static void OnAllianceBtnClicked(UIEventSender evtSender)
	{
		if(curPos == TabPos.ALLIANCE)
		{
			return;
		}
		AudioManager.PlaySecondLevelBtnAudio();
		
		curPos = TabPos.ALLIANCE;
		UpdateTabBtnBg("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/LeftPart/AllianceBtn");
        OpenRankList();
	}
	
	/// <summary>
	/// The first visit requests ranks 1 to 10 and waits under the loading gate; later visits redraw
	/// the cached page.
	/// </summary>
	public static void OnChargeBtnClicked(UIEventSender evtSender)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		if( curPos == TabPos.CHARGE || isLoading )
		{
			return;
		}
		
		curPos = TabPos.CHARGE;
		UpdateTabBtnBg("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/LeftPart/ChargeBtn");
		
		if(IsFirstTimeOpenCharge())
		{
			GetChargeData( 1 );		//1~10
			ShowLoadingLog(true);
		}
		else
		{
			OpenRankList();
		}
	}
	
	/// <summary>
	/// Closing goes through ViewMgr rather than calling Close directly.
	/// </summary>
	public static void OnCloseBtnClicked(UIEventSender evtSender)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		ViewMgr.Instance.Close(ViewMgr.Old.Ranking);
	}
	
	/// <summary>
	/// The famous lists are run by FamouseMan through ActiveFamouseList inside OpenRankList.
	/// </summary>
	public static void OnFamouseBtnClicked(UIEventSender evtSender)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		if( curPos == TabPos.FAMOUSE || isLoading )
		{
			return;
		}
		
		curPos = TabPos.FAMOUSE;
		UpdateTabBtnBg("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/LeftPart/FamouseBtn");
		
		OpenRankList();
	}
	
	
}
