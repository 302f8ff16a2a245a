/*
 * Builds and drives a tabbed list of guide entries, each of whose buttons jumps to another game
 * screen. The panel is created lazily: Init instantiates the prefab, caches child transforms, and
 * loads five id lists from StrengthGuideInfo. It then creates enough item slots for the longest
 * list. Switching tabs marks the chosen button, refills the shared slots from the matching list,
 * and resets the scroll camera. Clicking an item's button calls DisPatchGuide with the item's id,
 * which picks an action by its action type. Clear destroys the panel and resets the static state,
 * so the next Open builds it again from scratch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StrengthGuide : MonoBehaviour
{
	/// <summary>
    /// 页签位置
	/// </summary>
	private enum TabBtnPos
	{
		/// <summary>
		/// Each value is a key into posAndData and equals the StrengthGuideInfo type minus one; for
		/// example, CONTEST (1) holds the ids of type 2. The order also follows the buttons Btn01
		/// to Btn05.
		/// </summary>
		FIRHT = 0,  // 第一个页签 作战辅助
		CONTEST = 1,  // 争夺辅助
		DEFEND = 2,  // 守护辅助
		RES = 3,  // 资源辅助
		PRACTICE = 4,  // 练兵场辅助
	}

	// 根节点
	private static Transform rootTr = null;
	// 指引列表中的所有项
	private static List<Transform> allGuideItems = new List<Transform>();

	// 相机tr
	private static Transform scrollCamerTr = null;
	// 父节点 tr
	private static Transform scrollParent = null;
	// 用户资源
	private static Transform userResTr = null;
	// middle tranform
	private static Transform midPartTr = null;
	
	// 一些数据 
	private static List<string> fightData = new List<string>();
	/// <summary>
	/// Each list is replaced by InitData, so a reference taken before Init does not see the new
	/// ids.
	/// </summary>
	private static List<string> contestData = new List<string>();
	private static List<string> defendData = new List<string>();
	private static List<string> resData = new List<string>();
	private static List<string> practiceData = new List<string>();
	// 信息里面含有最多的指引项数 
	private static int maxItemCount = 0;

	// 表示从左到右位置的枚举类型索引 
	private static TabBtnPos curTabPos = TabBtnPos.FIRHT;

	// 当前页签 
	private static Transform curTabBtnTr = null;

	// 位置和ID集合的Map 
	private static Hashtable posAndData = new Hashtable();

	// 相机位置
	private static Vector3 cameraPos = Vector3.zero;

	/// <summary>
	/// 显示推动辅助
	/// </summary>
	public static void Open()
	{
		// Tears down the PvP choose state and closes the main info and building menu views before
		// the panel is shown or built.
		PvpFightChoose.Clear();
		Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.MainInfo_JustClose);
		Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.BuildingMenu);
		ActiveGuideList();
		// Re-enables the close button's collider each time the panel is opened through this path.
		rootTr.Find("RightPart/CloseBtn").gameObject.GetComponent<BoxCollider>().enabled = true;
	}

	public static  void OpenEdu()
	{
		// After the view is requested, the practice tab is selected only if rootTr is already set
		// by then. Otherwise OpenPracticeGuide only requests the view again.
		Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.StrengthGuide);
		OnPracticeBtnClicked(null);
	}

	public static void OpenFightGuide()
	{
		// If the panel is not built yet, this call only requests the view and returns without
		// selecting a tab; the first tab is then what InitGuideItems fills. The other four
		// Open*Guide methods follow the same pattern.
		if(null == rootTr)
		{
			Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.StrengthGuide);
			return;
		}

		ActiveGuideList();

		ChangeTabBtnState(UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/StrengthGuidePanel/LeftPart/Btn01"));
		curTabPos = TabBtnPos.FIRHT;
		// Must follow the curTabPos assignment, since UpdateGuideList reads curTabPos to pick the
		// data list.
		UpdateGuideList();
	}

	public static void OpenContestGuide()
	{
		if(null == rootTr)
		{
			Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.StrengthGuide);
			return;
		}

		ActiveGuideList();

		ChangeTabBtnState(UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/StrengthGuidePanel/LeftPart/Btn02"));
		curTabPos = TabBtnPos.CONTEST;
		UpdateGuideList();
	}

	public static void OpenDefendGuide()
	{
		if(null == rootTr)
		{
			Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.StrengthGuide);
			return;
		}

		ActiveGuideList();
		
		ChangeTabBtnState(UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/StrengthGuidePanel/LeftPart/Btn03"));
		curTabPos = TabBtnPos.DEFEND;
		UpdateGuideList();
	}

	public static void OpenResGuide()
	{
		if(null == rootTr)
		{
			Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.StrengthGuide);
			return;
		}

		ActiveGuideList(); 

		ChangeTabBtnState(UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/StrengthGuidePanel/LeftPart/Btn04"));
		curTabPos = TabBtnPos.RES;
		UpdateGuideList();
	}

	public static void OpenPracticeGuide()
	{
		if(null == rootTr)
		{
			Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.StrengthGuide);
			return;
		}

		ActiveGuideList(); 
		
		ChangeTabBtnState(UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/StrengthGuidePanel/LeftPart/Btn05"));
		curTabPos = TabBtnPos.PRACTICE;
		UpdateGuideList();
	}

	/// <summary>
	/// 关闭推动辅助
	/// </summary>
	public static void Close()
	{
		if(null == rootTr)
		{
			return;
		}

		// Hides the panel and reopens main info first, then destroys everything through Clear.
		CloseCallBack(null);
		AudioManager.PlayRollOutAudio();
		Clear();
	}

	public static void CloseImmediately()
	{
		if (null == rootTr)
		{
			return;
		}
		// Only hides the panel; rootTr stays set, so the next ActiveGuideList reuses the built
		// panel and skips Init. Hide behaves the same way.
		rootTr.gameObject.SetActive(false);
	}

	public static void Clear()
	{

		// The slot transforms are not destroyed one by one here; they are children of the panel
		// that DestoryUI removes below.
		allGuideItems.Clear();
		scrollCamerTr = null;
		scrollParent = null;
		userResTr = null;
		midPartTr = null;
		curTabPos = TabBtnPos.FIRHT;
		curTabBtnTr = null;
		#region Setp  To Destory UI Old
		if(rootTr)
		{
			UIManager.DestoryUI( rootTr );
			rootTr = null;
		}
		#endregion
		// Emptying posAndData is required before the next Init, because InitData uses
		// Hashtable.Add, which throws on an existing key.
		ClearData();
	}

	/// <summary>
	/// 隐藏界面
	/// </summary>
	public static void Hide()
	{
		if (null == rootTr)
		{
			return;
		}
		rootTr.gameObject.SetActive(false);
	}

	#region private function
	private static void ActiveOrNot(bool active)
	{
		if(rootTr)
		{
			rootTr.gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// Builds the panel on first use; afterwards this only reactivates it.
	/// </summary>
	private static void ActiveGuideList()
	{
		if(!rootTr)
		{
			Init();
		}

		rootTr.gameObject.SetActive(true);
	}

	private static void Init()
	{
		const string panelName = "StrengthGuidePanel";
		const string rootPath = "UI/StrengthGuide/" + panelName;
		// rootTr is the only marker of "built"; every public entry point checks it, and Clear
		// resets it to null.
		rootTr = UIManager.InstantiateToParent(rootPath,"/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", panelName);
		// 获取相机
		scrollCamerTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/" + "StrengthGuidePanel" + "/MidPart/ContentLists/ScrollCamera");
		// 获取父节点
		scrollParent = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/" + "StrengthGuidePanel" + "/MidPart/ContentLists/ScrollParent");
		// 获取资源
		userResTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/" + "StrengthGuidePanel" + "/MidPart/UserRes");
		midPartTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/" + "StrengthGuidePanel" + "/MidPart");
		// 初始化第一个页签
		curTabBtnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/" + "StrengthGuidePanel" + "/LeftPart/Btn01");

		// Points the scroll viewport at the UI root camera so the clipped list renders against
		// that camera.
		UIViewport viewPort = scrollCamerTr.GetComponent<UIViewport>();
		Camera cam = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera").GetComponent<Camera>();
		viewPort.sourceCamera = cam;

		UIDraggableCamera dragCamera = scrollCamerTr.GetComponent<UIDraggableCamera>();
		// Stores the drag camera's starting local position; FixScrollCameraPos restores it on each
		// tab switch.
		cameraPos = dragCamera.transform.localPosition;
			
		// InitData must run before InitGuideItems, because the slot count comes from maxItemCount
		// and the first fill reads fightData.
		InitData();
		// 初始化指引列表
		InitGuideItems(dragCamera);
	}

	private static void ClearData()
	{
		fightData.Clear();
		contestData.Clear();
		defendData.Clear();
		resData.Clear();
		practiceData.Clear();
		posAndData.Clear();
	}

	/// <summary>
	/// 初始化 列表数据
	/// </summary>
	private static void InitData()
	{
		// Type numbers 1 to 5 match the TabBtnPos values 0 to 4 plus one.
		fightData = StrengthGuideInfo.GetAllIdsByType(1);
		contestData = StrengthGuideInfo.GetAllIdsByType(2);
		defendData = StrengthGuideInfo.GetAllIdsByType(3);
		resData = StrengthGuideInfo.GetAllIdsByType(4);
		practiceData = StrengthGuideInfo.GetAllIdsByType(5);
		// Takes the largest of the five list sizes; for counts 4, 6, 2, 3 and 5 it ends at 6. That
		// many slots then cover every tab.
		maxItemCount = fightData.Count > contestData.Count ? fightData.Count : contestData.Count;
		maxItemCount = maxItemCount > defendData.Count ? maxItemCount : defendData.Count;
		maxItemCount = maxItemCount > resData.Count ? maxItemCount : resData.Count;
		maxItemCount = maxItemCount > practiceData.Count ? maxItemCount : practiceData.Count;

		posAndData.Add(TabBtnPos.FIRHT, fightData);
		posAndData.Add(TabBtnPos.CONTEST, contestData);
		posAndData.Add(TabBtnPos.DEFEND, defendData);
		posAndData.Add(TabBtnPos.RES, resData);
		posAndData.Add(TabBtnPos.PRACTICE, practiceData);
	}

	private static void InitGuideItems(UIDraggableCamera dragCamera)
	{
		allGuideItems.Clear();
		const string childPath = "UI/StrengthGuide/GuideItem";
		// Slots are stacked downward by 150 units, so slot 2 sits at y = -300.
		const int increase = -150;
		Transform itemTr = null;

		for(int i = 0; i < maxItemCount; i++)
		{
			itemTr = UIManager.InstantiateToParent(childPath,"/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/" + "StrengthGuidePanel" + "/MidPart/ContentLists/ScrollParent", string.Format("GuideItem{0}", i));
			itemTr.localPosition = new Vector3(0, i * increase, 0);
			// Links each slot to the drag camera so that dragging on an item scrolls the list.
			itemTr.GetComponent<UIDragCamera>().draggableCamera = dragCamera;
			allGuideItems.Add(itemTr);
			// 如果列表長度 大於指引長度 則隱藏 其他的先留著 切換標籤再讀
			if (i >= fightData.Count)
			{
				// Slots beyond the first tab's count start hidden. For example, with maxItemCount
				// 6 and four fight ids, slots 4 and 5 are hidden until a longer tab is chosen.
				itemTr.gameObject.SetActive(false);
			}
			else
			{
				UpdateOneGuideItem(itemTr, fightData[i]);
			}
		}
	}
	
	private static void UpdateOneGuideItem(Transform itemTr, string guideId)
	{
		// Renaming comes first because the full path used to register the click below includes
		// this name. Each id therefore gets its own registered path.
		itemTr.gameObject.name = guideId;
		itemTr.Find("Desc").GetComponent<UILabel>().text =  StrengthGuideInfo.GetDesc(guideId);
		itemTr.Find("Name").GetComponent<UILabel>().text =  StrengthGuideInfo.GetTitle(guideId);
		// 添加ICON 信息 
		UISprite icon = itemTr.Find("GuideIcon").GetComponent<UISprite>();
		
		// The sprite name is set again after ChangeAtlas, so the final name is applied with the
		// new atlas in place.
		icon.spriteName = StrengthGuideInfo.GetIconName(guideId);
		LoginRewardItem.ChangeAtlas(string.Format("AtlasNew/{0}.prefab", StrengthGuideInfo.GetIconAtlas(guideId)), icon);
		icon.spriteName = StrengthGuideInfo.GetIconName(guideId);
		icon.width = StrengthGuideInfo.GetIconWidth(guideId);
		icon.height = StrengthGuideInfo.GetIconHeight(guideId);
		
		Transform btnTr = itemTr.Find("GoToBtn");
		string btnhint =  StrengthGuideInfo.GetBtnHint(guideId);
		// The go-to button is shown only when the entry has a hint text; entries without one get
		// no click registration.
		btnTr.gameObject.SetActive(!btnhint.Equals(string.Empty));
		
		if(!btnhint.Equals(string.Empty))
		{
			btnTr.Find("Label").GetComponent<UILabel>().text =  StrengthGuideInfo.GetBtnHint(guideId);
			string fullPath = UtilUnity.GetFullPath(btnTr);
			// The guide id is passed as the event argument, so DisPatchGuide receives it as an
			// object and casts it back to string.
			UIEventManager.RegisterClickEvent(fullPath, DisPatchGuide, guideId, -1);
		}
	}
	
	private static void DisPatchGuide(object guideId)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		// Picks one action by the entry's action type. Most branches hide or close this panel
		// before opening another view. An unknown type does nothing.
		var idStr = (string)guideId;
		string type =  StrengthGuideInfo.GetActionType(idStr);
		UtilLog.LogDebug("DisPatchGuide , guide id  is :\t" + guideId + "\t"  + "actiontype is :\t" +  type);
		switch(type)
		{
			case "research":
				// 1.1.去研发部-研究部门
				// 判断是否有聚变所， 没有则提示需要建造聚变所
				if (CityBuildingCtrl.Instance.GetTopLevelBuildingByType("b1014") == null)
				{
					// Without a top-level b1014 building, only a tip is shown and the panel stays
					// open.
					TinyTip.ShowTips("[FF0000]需先建造聚变研究所[-]");
    			}
				else
				{
					ActiveOrNot(false);
					Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.ArmyResearchCtrl_Show);
				}
				break;
				

			case "cashshop":
                ActiveOrNot(false);
                // Arguments 1 to 4 pick a shop tab or the VIP view. For any other value the panel
                // has already been hidden when the method returns.
                int cashShopType = StrengthGuideInfo.GetActionArgs(idStr);
                if(cashShopType == 1)
                {
                    Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.CashShop_OpenResShop);
                    
                }

                else if (cashShopType == 2)
                {
                    Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.CashShop_OpenProtectShop);
                }

                else if (cashShopType == 3)
                {
                    Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.CashShop_OpenTimeShop);
                }
                else if (cashShopType == 4)
                {
                    Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.VipCtrl);
                }
                else
                {
                    return;
                }
				
				break;
			
			case "task":
				// Only hides the panel; no other view is opened here.
				ActiveOrNot(false);
				break;
			
			case "fightsquare":
				ActiveOrNot(false);
				Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.MainInfo_JustOpen);
				Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.ArenaCtrl);
				break;
            case "huodong":
            {
                // The argument selects the activity screen. Subtypes other than those listed fall
                // through without any change.
                int hodongSubType = StrengthGuideInfo.GetActionArgs(idStr);
                UtilLog.LogDebug("huodong Tepe is :\t"+hodongSubType);
                if (hodongSubType == 0)
                {
                    // These branches use CloseCallBack, which also reopens main info. Subtypes 2
                    // and 21 use ActiveOrNot(false), which only hides the panel.
                    CloseCallBack(null);
                    Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.LoginActivity);
                    return;
                }
            
                else if (hodongSubType == 2)
                {
                    ActiveOrNot(false);
                    Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.VipCtrl);
                }
                else if (hodongSubType == 5)
                {
                    CloseCallBack(null);
                    GoldenCompass.Open();
                }
                else if (hodongSubType == 8)
                {
                    CloseCallBack(null);
                    LoginActivity.OnLoginRewardClick(new UIEventSender());
                }
                else if (hodongSubType == 9)
                {
                    CloseCallBack(null);
                    LoginActivity.OnLoginSignClick(new UIEventSender());
                }
                else if (hodongSubType == 13)
                {
                    CloseCallBack(null);
                    LoginCDKReward.Open();
                }
                else if (hodongSubType == 15)
                {
                    CloseCallBack(null);
                    EvpCtrl.IntoEvpWnd(EvpCtrl.EvpMainMenuActive);
                }
                else if (hodongSubType == 17)
                {
                    CloseCallBack(null);
                    FightChooseCtrl.CheckIntoRankSearch();

                }
                else if (hodongSubType == 18)
                {
                    CloseCallBack(null);
                    // If no b1010 building exists, the building shop opens centred on item s2003;
                    // otherwise the weapon system opens.
                    if (null == CityBuildingCtrl.RandomSelectOneBuilding("b1010"))
                    {
                        Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.BuildingShop_OpenArmyBuildingShop);
                        BuildingShop.ShowItemCentered("s2003");
                    }
                    else
                    {
                        WeaponSystem.Open();
                    }
                }
                else if (hodongSubType == 21)
                {
                    ActiveOrNot(false);
                    // OnActive is handed to Rank so it can show or hide this panel again.
                    Rank.Instance(OnActive).SetVisible(true);
                }
                break;
            }
			case "pvp":
			{				
				// With an empty soldier map, only a tip is shown and the panel stays as it is.
				if(SoldierUtil.soldierMap.Count == 0)
				{
					TinyTip.Instance().SetTip("您没有任何兵力，无法进行战斗！");
					return;
				}

				// Any defence text other than the no-shield value means a shield is up. The player
				// must then confirm first, and the dialog result reaches OnIntoPvp.
				if(MainInfo.GetDefendCdTime() != "没有护盾")
				{
					AlertDialog.ShowDialog(OnIntoPvp, null, "提示", "基地现在处于能量盾保护中，如果要参与PVP战斗，能量盾将被[FF0000]取消[-]。请问指挥官是否继续参与PVP战斗？", new string[]{"确定", "取消"}, AlertDialog.Style.UnEnough);
				}
				else
				{
					IntoPvpChoose();
				}
				break;
			}

			case "fuben":
			{
				ActiveOrNot(false);
				Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.MainInfo_JustOpen);
				Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.FightChooseCtrl);
				break;
			}
			
			case "teach_fight":
				int guideIndex =  StrengthGuideInfo.GetActionArgs(idStr);
				ActiveOrNot(false);
				FightCtrl.StartTeachFight(guideIndex);
			break;

			case "teach_fuben":
				// Starts the PVE request with id 0 and sets the fight type, but does not hide the
				// panel itself.
				FightGuide.SetFubenId(0);
				TcpRpc.ReqStartPVE(0);
				FightCtrl.fightType = FightCtrl.FightType.TeachFight;
				break;
			default:
			break;
		}
	}
	
	/// <summary>
	/// Dialog callback; only the confirm answer goes on to the PvP choose screen, and cancel leaves
	/// the panel open.
	/// </summary>
	private static void OnIntoPvp(bool isSure, object args)
	{
		if(isSure)
		{
			IntoPvpChoose();
		}
	}
	
	private static void IntoPvpChoose()
	{
		ActiveOrNot(false);
		PvpFightChoose.Instance().SetDynamicVisible(true);
		PvpFightChoose.Instance().SetCloseOpenFightChoose(false);
	}
	
	private static void ChangeTabBtnState(Transform btnTr)
	{
		// On the first call curTabBtnTr may be null after Clear; then only the new button is
		// marked. A missing Bg_Unchoosed or Bg_Choosed child is simply skipped.
		if(curTabBtnTr)
		{
			// 和上个页签 相关的
			Transform lastButtonSpriteTr = UtilUnity.FindChild(curTabBtnTr, "Bg_Unchoosed");
			if (lastButtonSpriteTr != null)
			{
				lastButtonSpriteTr.gameObject.SetActive(true);
			}
			Transform lastButtonLabelTr = UtilUnity.FindChild(curTabBtnTr, "Bg_Choosed");
			if (lastButtonLabelTr != null)
			{
				lastButtonLabelTr.gameObject.SetActive(false);
			}
		}
		
		// 和当前按钮 相关的
		Transform curButtonSpriteTr = UtilUnity.FindChild(btnTr, "Bg_Unchoosed");
		if (curButtonSpriteTr != null)
		{
			curButtonSpriteTr.gameObject.SetActive(false);
		}
		Transform curButtonLabelTr = UtilUnity.FindChild(btnTr, "Bg_Choosed");
		if (curButtonLabelTr != null)
		{
			curButtonLabelTr.gameObject.SetActive(true);
		}
		curTabBtnTr = btnTr;
	}
	
	/// <summary>
	/// 更新列表
	/// </summary>
	private static void UpdateGuideList()
	{
		// Relies on every slot count being at least each list's size, since maxItemCount was taken
		// as their maximum.
		List<string> dataList = (List<string>)posAndData[curTabPos];
		int curIndex = 0;

		// 遍历列表 更新 
		foreach(Transform itemTr in allGuideItems)
		{
			// Slots fill in order. With three ids and six slots, slots 0 to 2 show data and slots
			// 3 to 5 are hidden. curIndex advances in both branches, so it always equals the slot
			// index.
			if(curIndex < dataList.Count)
			{
				UpdateOneGuideItem(itemTr, dataList[curIndex]);
				curIndex++;
				itemTr.gameObject.SetActive(true);
			}
			else 
			{
				itemTr.gameObject.SetActive(false);
				curIndex++;
			}
		}

		FixScrollCameraPos();
	}

	private static void FixScrollCameraPos()
	{
		// 当用户在左侧切换标签页时 将照相机的位置初始化
		scrollCamerTr.localPosition = cameraPos;
		if (scrollCamerTr.gameObject.GetComponent<SpringPosition>())
		{
			// Turns off the SpringPosition, if one exists, so a running spring no longer moves the
			// camera away from the restored position.
			scrollCamerTr.gameObject.GetComponent<SpringPosition>().enabled = false;
		}
	}

	private static void CloseCallBack(object args)
	{
		// Does nothing when the panel is missing or already inactive, so main info is not reopened
		// twice.
		if(null == rootTr || (!rootTr.gameObject.activeInHierarchy))
		{
			return;
		}

		rootTr.gameObject.SetActive(false);
		Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.MainInfo_JustOpen);
	}
	#endregion

	#region ui event
	public static void OnFightBtnClicked(UIEventSender evtSender)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		OpenFightGuide();
	}

	public static void OnContestBtnClicked(UIEventSender evtSender)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		OpenContestGuide();
	}

	public static void OnDefendBtnClicked(UIEventSender evtSender)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		OpenDefendGuide();
	}

	public static void OnResBtnClicked(UIEventSender evtSender)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		OpenResGuide();
	}
	
	public static void OnPracticeBtnClicked(UIEventSender evtSender)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		OpenPracticeGuide();
	}

    public static void OnCloseBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        // Goes through ViewMgr rather than calling Close directly.
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.StrengthGuide);
    }
	
	/// <summary>
	/// Receives the visibility flag from Rank and applies it only if the panel still exists.
	/// </summary>
	private static void OnActive(bool active)
	{
		if(rootTr)
		{
			rootTr.gameObject.SetActive(active);
		}
	}
	#endregion
}
