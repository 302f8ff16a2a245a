/*
 * Builds and drives the pop-up action menu shown over a selected city building. Init clones one
 * BuildingButton per entry in BuildingButtonData under a shared container and routes each click
 * through BuildingButtonCallbacks by the button's id. Show reads the button ids for the building's
 * type and state from BuildingMenuData, drops ids that don't apply through filterBtnList, and lays
 * the rest out in a centred row whose ends sit higher than its middle. ShowVisit is a
 * single-button variant for visiting a city. Init must run before any other member, because every
 * other member reads the static fields that Init fills.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Sword;
using DG.Tweening;

public class BuildingMenu
{
    public delegate void BuildingButtonCallback(object args);
    /// <summary>
    /// Maps each button id to the handler run when its Main child is clicked; the click delegate in
    /// Init looks up the handler by the id, which is also the button GameObject's name. Several ids
    /// share a handler, for example every id from btn34 to btn40 goes to BuildingSpeedUpEvent,
    /// which reads the id again to choose a speed-up type.
    /// </summary>
    public static Dictionary<string, UIEventManager.UIEventCallback> BuildingButtonCallbacks = new Dictionary<string, UIEventManager.UIEventCallback> {
        {"btn01", Upgrade},
        {"btn02", Info},
        {"btn03", CancelUpgrade},
        {"btn04", FinishImmediately},
        {"btn05", Train},
        {"btn06", Collect},
        {"btn07", Unlock},
        {"btn08", Research},
        {"btn09", CreateLeague},
        {"btn10", LeagueList},
        {"btn11", League},
        {"btn12", AskForHelp},
        {"btn13", NormalRecovery},
        {"btn14", FastRecovery},
        {"btn15", StationTroops},
        {"btn16", Dismiss},
        {"btn17", StopResearch},
        {"btn18", RallyPlan},
        {"btn19", null},
        {"btn20", null},
        {"btn21", Train},
        {"btn22", Train},
		{"btn23", Exercise},
		{"btn24", SearchPvp},
		{"btn25", OpenChat},
		{"btn26", Production},
		{"btn27", MoveGuide},
		{"btn28", AllianceEvent},
		{"btn29", BuildingSpeedUpEvent},
		{"btn30", Info},
		{"btn31", OpenScience},
		{"btn32", OpenBag},
		{"btn33", OpenArmyWarehouse},
		{"btn34", BuildingSpeedUpEvent},
		{"btn35", BuildingSpeedUpEvent},
		{"btn36", BuildingSpeedUpEvent},
		{"btn37", BuildingSpeedUpEvent},
		{"btn38", BuildingSpeedUpEvent},
		{"btn39", BuildingSpeedUpEvent},
		{"btn40", BuildingSpeedUpEvent},
    };
	
	/// <summary>
	/// Created on the selected building the first time a b1011 building's menu opens, then reused
	/// by every later opening.
	/// </summary>
	public static AttackCircleDestoryer effect = null;
		
    /// <summary>
    /// Filled by Init and keyed by button id; every getter and layout loop below indexes it by id,
    /// so it is null until Init has run.
    /// </summary>
    private static Dictionary<string, BuildingButton> buttons;
    private static Transform buildingMenu = null;
    private static Transform buildingMenuContainer = null;
    private static UILabel buildingName = null;
    private static BuildingButtonNameEffect buildingnameeffect = null;

    /// <summary>
    /// Layout constants in the container's local units: each slot is buttonWidth wide, with
    /// interval between slots; half of buttonHeight is the step for each level of vertical offset.
    /// </summary>
    private static float buttonWidth = 90f;
    private static float buttonHeight = 50f;
    private static float interval = 6f;

    /// <summary>
    /// Set by Show and cleared by Close and DelayHide; Refresh rebuilds the menu only while it is
    /// true.
    /// </summary>
    private static bool isOpening = false;
    private static bool _isOpening {
        get { return isOpening; }
        set { isOpening = value; }
    }



    /// <summary>
    /// Each of these getters returns the "Main" child of a button. That child holds the click
    /// listener and is the transform that Show positions.
    /// </summary>
    public static Transform UpgradeButton
    {
        get { return buttons["btn01"].transform.Find("Main"); }
    }



    public static Transform FinishImmediatelyButton
    {
        get { return buttons["btn04"].transform.Find("Main"); }
    }

    public static Transform CollectButtonTransform
    {
        get{ return buttons["btn06"].transform.Find("Main");}
    }

    public static BuildingButton CollectButton {
        get { return buttons ["btn06"]; }
    }

    public static Transform TrainButton
    {
        get { return buttons["btn05"].transform.Find("Main"); }
    }

    public static Transform AirTrainButton { 
        get { return buttons["btn22"].transform.Find("Main"); }
    }

    public static Transform WarTrainButton {
        get { return buttons["btn21"].transform.Find("Main"); }
    }

    public static Transform ResearchButton
    {
        get { return buttons["btn08"].transform.Find("Main"); }
    }

    public static Transform ConfirmSetMassPointButton
    {
        get { return buttons["btn19"].transform.Find("Main"); }
    }

    /// <summary>
    /// Picks the training button for a building type: btn21 for the first war-factory type, btn22
    /// for the first tank-factory type, and btn05 for any other type.
    /// </summary>
    public static Transform GetTrainButton(string buildType) {
        if (buildType == UtilString.WARFACTORY_1_BUILD) {
            return buttons ["btn21"].transform.Find ("Main");
        } else if (buildType == UtilString.TANKFACTORY_1_BUILD) {
            return buttons ["btn22"].transform.Find ("Main");
        } 
        return buttons ["btn05"].transform.Find ("Main");
    }

    /// <summary>
    /// Creates or fetches the menu UI and stops early with a warning if either the root or its
    /// Container child is missing; in that case buttons stays unset.
    /// </summary>
    public static void Init()
    {
        string localPathPrefix = UtilString.GetChildName(UIPath.BuildingMenu);
        buildingMenu = UIManager.GetOrCreateUI(UIPath.BuildingMenu.GetParentPath(), localPathPrefix, localPathPrefix.GetBuildingUIPrefabPath());
        if (buildingMenu == null)
        {
            UtilLog.LogWarning("Cannot initiate building menu");
            return;
        }

        buildingMenuContainer = buildingMenu.FindChild("Container");
        if (buildingMenuContainer == null)
        {
            UtilLog.LogWarning("Cannot initiate building menu");
            return;
        }

        buildingName = buildingMenuContainer.FindChild("Name").GetComponent<UILabel>();
        buttons = new Dictionary<string, BuildingButton>();

        // Creates one button per data key; a button's id, GameObject name and dictionary key are
        // all that same key string.
        Dictionary<object, object> btnCollection = BuildingButtonData.GetData();
        foreach (object btnDataKey in btnCollection.Keys)
        {
            // If the prefab can't be loaded, that key gets no button, and a later lookup of that
            // id in buttons will throw.
            GameObject prefab = UIManager.GetUIPrefab("BuildingButton".GetBuildingUIPrefabPath());
            if (!prefab)
            {
                continue;
            }

            GameObject btnGo = AssetManager.Clone(prefab);
            btnGo.transform.parent = buildingMenuContainer;
            btnGo.transform.localScale = Vector3.one;
            btnGo.transform.localPosition = Vector3.zero;
            // The name must equal the id, because the click delegate below finds the callback
            // through the parent's name.
            btnGo.name = (string)btnDataKey;
            btnGo.SetActive(false);

            BuildingButton button = btnGo.AddComponent<BuildingButton>();
            button.Id = (string)btnDataKey;
            button.Text = (string)((Dictionary<object, object>)btnCollection[btnDataKey])["Text"];
            button.Icon = (string)((Dictionary<object, object>)btnCollection[btnDataKey])["Icon"];
            buttons.Add((string)btnDataKey, button);
		   
			// The listener is attached to the Main child, so the clicked object's parent is the
			// button GameObject; its name picks the callback, and the clicked Main object is
			// passed on as args.
			UIEventListener.Get(button.mainTf.gameObject).onClick=
				delegate(GameObject btnGo1) {
					string buttonName=btnGo1.transform.parent.name;
					BuildingButtonCallbacks[buttonName](btnGo1);
			};
        }

        // The menu starts hidden; Show or ShowVisit turns the container on.
        buildingMenuContainer.gameObject.SetActive(false);
        buildingnameeffect = buildingMenuContainer.gameObject.GetComponent<BuildingButtonNameEffect> ();
    }

    /// <summary>
    /// Destroys the whole menu hierarchy at once. The static references are left as they are, so
    /// Init must run again before the menu is used.
    /// </summary>
    public static void Clear()
    {
        if (buildingMenu)
        {
             GameObject.DestroyImmediate(buildingMenu.gameObject);
        }
    }

    /// <summary>
    /// Does nothing without a controller, without a selected building, or when the selection is
    /// unconfirmed. Otherwise it moves the menu onto the building, sets the title, and shows the
    /// buttons that apply to the building's type and state.
    /// </summary>
    public static void Show()
    {
        if (CityBuildingCtrl.Instance == null)
        {
            return;
        }

        BuildingBase building = CityBuildingCtrl.Instance.SelectedBuilding;
        if ((building == null) || building.IsUnconfirmed)
        {
            return;
        }
		
        // Marks the menu as open before any layout, so that Refresh works even if the method
        // returns early because of missing data.
        isOpening = true;
        MainInfo.HideMainCtrl();
        SundriesUI.Close();
		moveToBuilding(building);
		// A level of 0 is shown as Lv 1, while any other level is shown unchanged.
		buildingName.text = string.Format("{0} Lv {1}", BuildingInfo.GetName(building.ID), (building.Level==0?building.Level+1:building.Level));
        buildingMenuContainer.gameObject.SetActive(true);

        // The data key combines the building type with its state as an integer. When the key has
        // no Buttons entry, every button is hidden and the title stays visible.
        string key = UtilString.GetIdFromTypeLevel(building.Type, Convert.ToInt32(building.State));
        object[] btnList = (object[]) BuildingMenuData.GetValueByKey(key, "Buttons");
        if (btnList == null)
        {
            UtilLog.LogSpecial(string.Format("Cannot not find key {0} in building menu data", key));
            foreach (BuildingButton button in buttons.Values) {
                button.gameObject.SetActive (false);
            }
            return;
        }
        // The data array is copied into a list, so the Remove calls in filterBtnList do not change
        // the data that BuildingMenuData returned.
        List<object> btnListInBuildingData = new List<object>(btnList);
		filterBtnList(btnListInBuildingData, building);
		
        // Every button is hidden first, so buttons left over from a previous building don't stay
        // on screen.
        foreach (BuildingButton button in buttons.Values) {
            button.gameObject.SetActive (false);
		}
		
        int total = btnListInBuildingData.Count;
        // Centres the row on x = 0. For example, with 3 buttons: -(3*90 + 2*6)/2 + 45 = -96, which
        // gives x positions -96, 0 and 96.
        float firstX = -(total * buttonWidth + (total - 1) * interval) / 2 + buttonWidth / 2;
        float firstY = buttonHeight / 2;

		// Gives each slot a height level. With 3 buttons the levels are {1,0,1}, so y = level*25 +
		// 40, which gives 65, 40 and 65: the outer buttons sit above the middle one.
		int[] multiples = calculateMultiples(total);
        for (int i = 0; i < total; ++i)
        {
            BuildingButton button = buttons[(string)btnListInBuildingData[i]];
			button.transform.localEulerAngles=Vector3.zero;
			button.mainTf.localPosition = new Vector3(firstX + i * (buttonWidth + interval), multiples[i] * firstY +40f, 0f);
          
		  	button.gameObject.SetActive(true);
            button.SetActive(true);
			// Each later button's effect starts 0.05 later and gets a larger second argument,
			// which staggers the appearance from left to right.
			button.PlayEffect(i*0.05f,2.0f+i*2.0f);
		}
		buildingnameeffect.PlayEffect (true);
        MainInfo.SetChatBtnActive(false);
        specialTreatment();
    }
    /// <summary>
    /// Removes ids from btnList that don't fit the building's current activity; pars[0] must be the
    /// BuildingBase. A Remove call on an id that is not in the list has no effect.
    /// </summary>
    private static void filterBtnList(List<object> btnList, params object[] pars){
		BuildingBase building = pars [0] as BuildingBase;
		var data = Singleton<BuildingModel>.Instance.GetBuildingByUid (building.UID);

		// At the maximum grade for the building's ID, the upgrade button btn01 is removed.
		if (building.Level == BuildingInfo.GetMaxGrade(building.ID)) {
			btnList.Remove ("btn01");
		} 
		// For military buildings, training is active when the train info has time remaining, and
		// researching is active when the model data has research time remaining. A missing record
		// counts as idle.
		if (building is MilitaryBuilding) {
			var trainInfo = Singleton<ArmyModel>.Instance.GetTrainInfo(building.UID);
			bool isTraining = trainInfo == null ? false : (trainInfo.RemainTime > 0 ? true : false);                                
			bool isResearching = data == null ? false : (data.ResearchRemainTime > 0 ? true : false);
			
			// While either activity runs, upgrading is removed. When only one of them runs, the
			// speed-up button for the other one is removed.
			if (isTraining || isResearching) {
				btnList.Remove ("btn01");
				if (isTraining && !isResearching) {
					btnList.Remove ("btn34");
				}
				if (isResearching && !isTraining) {
					if(building.Type == "b1007")
						btnList.Remove ("btn36");
					if(building.Type == UtilString.WARFACTORY_1_BUILD || building.Type == UtilString.TANKFACTORY_1_BUILD)
						btnList.Remove ("btn40");
				}
			} else {
				// When the building is idle, it gets no speed-up buttons for its activities.
				btnList.Remove ("btn34");
				if (building.Type == "b1007")
					btnList.Remove ("btn36");
				if(building.Type == UtilString.WARFACTORY_1_BUILD || building.Type == UtilString.TANKFACTORY_1_BUILD)
					btnList.Remove ("btn40");
			}
		}
		// For b1014, btn01 is removed while research time remains and btn34 otherwise; for b1011,
		// the GalaxyModel upgrade flag decides between removing btn01 and removing btn35 in the
		// same way.
		if (building is NormalBuilding) {
			if(building.Type == "b1014"){
				if(data!=null&&data.ResearchRemainTime>0){
					btnList.Remove ("btn01");
				}else{
					btnList.Remove ("btn34");
				}
			}
			if(building.Type == "b1011"){
				var arr = Singleton<GalaxyModel>.Instance.UpgradingInfo;
				bool isUpgrading = arr==null ? false : (arr.IsUpgrading ? true : false);
				if(isUpgrading) {
					btnList.Remove ("btn01");
				} else {
					btnList.Remove ("btn35");
				}
			}
		}
    }
	
	/// <summary>
	/// Runs after Show has set the title and buttons. It can overwrite the title and the Collect
	/// button's visibility for particular building kinds.
	/// </summary>
	private static void specialTreatment() {
        BuildingBase building = CityBuildingCtrl.Instance.SelectedBuilding;
		// b3005 shows its name alone, without the level suffix that Show adds.
		if (building.Type == "b3005") {
			buildingName.text = BuildingInfo.GetName (building.ID);
		}

        // A rally building gets a fixed title that depends on RallyController.IsMainCity, and the
        // return skips the later b1011 and resource checks.
        if (building != null && building is RallyBuilding)
        {
            if (RallyController.IsMainCity)
            {
                buildingName.text = "集结点";
            }
            else
            {
                buildingName.text = "驻守区";
            }
            return;
        }
		
		// For b1011 the effect component is added once and then plays the circle returned by
		// ArmyMenu.ShowWarningCircle for 1.5.
		if (building.Type == "b1011") {
			if (effect == null) {
				effect = building.gameObject.AddComponent<AttackCircleDestoryer> ();
			} 
			effect.PlayEffect (ArmyMenu.ShowWarningCircle (), 1.5f);
		} else if (building != null && building is ResourceBuilding
		          && (building as ResourceBuilding).IsResourceCollectBuilding) {
			// On resource-collecting buildings, Collect stays visible only while CanCollect is
			// true; UpdateCancollectStatus keeps it in step afterwards.
			bool canCollect =(building as ResourceBuilding).CanCollect;
			CollectButton.SetActive (canCollect);
		}
    }

    /// <summary>
    /// Places the whole menu at the building's world position, so the local layout in Show is
    /// measured from the building.
    /// </summary>
    private static void moveToBuilding(BuildingBase building)
    {
        buildingMenu.position = building.transform.position;
    }

	
    /// <summary> 返回各按钮高度的倍数（再乘以buttonHeight的一半），两端高、中间低
    /// 如total=1返回{0}，total=2,{0，0}，total=3，返回{1，0，1}
	/// 如total=4:{1，0，0，1};
	/// 如total=5:{2,1,0,1,2}
	/// 如total=6:{2,1,0,0,1,2}
	/// </summary>
	/// <returns>The multiples.</returns>
	/// <param name="total">Total.</param>
	private static int[] calculateMultiples(int total){
		// Each multiple is a distance from the centre of the row. Totals of 0, 1 or 2 get all
		// zeros.
		int[] result = new int[total];
		if (total <= 2) {
			for (int i=0; i<total; i++) {
				result [i] = 0;
			}
		} else {
			// firstValue is the multiple for the first slot. For odd totals it counts down through
			// 0 into negatives, and Abs mirrors those values: for 5 buttons 2,1,0,-1,-2 become
			// 2,1,0,1,2.
			int firstValue = (total - 1) / 2;
			if (total % 2 != 0) {
				for (int i=0; i<total; i++) {
					result [i] = Mathf.Abs (firstValue--);
				}
			} else {
				// For even totals the value 0 is written into two slots, and the extra ++i skips
				// the second one. For 4 buttons: 1, then 0 and 0, then Abs(-1) = 1.
				for (int i=0; i<total; i++) {
					if (firstValue != 0) {
						result [i] = Mathf.Abs (firstValue);
					} else {
						result [i] = firstValue;
						result [++i] = firstValue;
					}
					firstValue--;
				}
				
			}
		}
		return result;
	}
	#region 查看她人城市的建筑菜单,查看新手任务后的建筑物菜单公用
	/// <summary>
	/// 查看建筑菜单展开
	/// </summary>
	public static void ShowVisit()
	{
		// Returns early without a VisitCtrl or a selected name; otherwise the only button shown is
		// btn02, the info button.
		if (VisitCtrl.Instance == null) {
			return;
		}
		if (VisitCtrl.Instance.GetSelectedName()==string.Empty) {
			return;
		}
		buildingName.text = VisitCtrl.Instance.GetSelectedName();
		// The visit menu has a single button, so total is 1, firstX is -(90)/2 + 45 = 0, and the
		// button sits centred at height 0.
		object[] btnList =new  object[]{"btn02"};
		List<object> btnListInBuildingData = new List<object>(btnList);
		buildingMenuContainer.gameObject.SetActive(true);
		foreach (BuildingButton button in buttons.Values) {
			button.gameObject.SetActive (false);
		}			
		int total = btnListInBuildingData.Count;
		float firstX = -(total * buttonWidth + (total - 1) * interval) / 2 + buttonWidth / 2;
		for (int i = 0; i < total; ++i)
		{
			BuildingButton button = buttons[(string)btnListInBuildingData[i]];			
			button.mainTf.localPosition = new Vector3(firstX + i * (buttonWidth + interval), 0f, 0f);		  	
			button.gameObject.SetActive(true);
			button.SetActive(true);
			button.PlayEffect(i*0.05f,2.0f+i*2.0f);
		}
		 
		buildingnameeffect.PlayEffect (true);
	}
	/// <summary>
	/// Each null check guards against Close being called before Init. Clearing isOpening stops
	/// Refresh from reopening the menu.
	/// </summary>
	public static void Close()
	{
		if (buildingName != null) {
			buildingName.gameObject.SetActive (false);
		}
		if (buildingMenuContainer != null) {
			buildingMenuContainer.gameObject.SetActive (false);
		}
		isOpening = false;
		MainInfo.SetChatBtnActive(true);
	}
	/// <summary>
	/// Plays the hide effects instead of disabling objects: only active buttons get DePlayEffect.
	/// It returns early without a selected building, in which case isOpening stays as it was.
	/// </summary>
	public static void DelayHide(){
		
		if (CityBuildingCtrl.Instance == null || CityBuildingCtrl.Instance.SelectedBuilding == null)
		{
			return;
		}
		if (buttons != null && buttons.Count>0) {		
			foreach(KeyValuePair<string ,BuildingButton> b in buttons){
			
				if (b.Value != null) {
					if(b.Value.gameObject != null && b.Value.gameObject.activeSelf){
						b.Value.DePlayEffect();
					}				
				}
			}
		}
		buildingnameeffect.PlayEffect(false);
		isOpening = false;
        MainInfo.SetChatBtnActive(true);
	}
	/// <summary>
	/// 隐藏菜单
	/// </summary>
	public static void HideVisit()
	{		
		// The visit counterpart of DelayHide; unlike DelayHide, it changes neither isOpening nor
		// the chat button.
		foreach(BuildingButton button in buttons.Values){
			if (button.gameObject.activeSelf) {
				button.DePlayEffect();
			}
		}		
		buildingnameeffect.PlayEffect(false);
	}
	/// <summary>
	/// 不带特效的隐藏
	/// </summary>
	public static void IHideVisit()
	{
		// Hides the menu immediately, without the effects that HideVisit plays.
		buildingName.gameObject.SetActive(false);
		buildingMenuContainer.gameObject.SetActive(false);
	}
	#endregion
	
    /// <summary>
    /// Rebuilds the menu for the current selection by closing it and showing it again, but only if
    /// it is open.
    /// </summary>
    public static void Refresh()
    {
        if (!BuildingMenu.isOpening)
        {
            return;
        }

        Close();
        Show();
    }
    /// <summary> 更新建筑菜单，主要是更新按钮是否显示  
	/// </summary>
    public static void UpdateCancollectStatus(BuildingBase building){
		// Changes only the Collect button, and only when the given building is the one selected
		// and is a ResourceBuilding; any other call is ignored.
		if (CityBuildingCtrl.Instance == null || CityBuildingCtrl.Instance.SelectedBuilding == null)
		{
			return;
		}
		if (building != CityBuildingCtrl.Instance.SelectedBuilding) {
			return;
		}
		if (building is ResourceBuilding) {
			ResourceBuilding resource = building as ResourceBuilding;
			CollectButton.SetActive (resource.CanCollect);
		}
	}
    
    /// <summary>
    /// Shared by the handlers whose features are not available, each of which logs a tag first.
    /// </summary>
    private static void NotFunctional()
    {
        AlertDialog.ShowDialog(null, null, "提示", "功能未开放", new string[] { "确定" }, AlertDialog.Style.Error);
    }

    /// <summary>
    /// Callback for the shield-warning dialog: PVP is entered only when the player confirms.
    /// </summary>
    private static void OnIntoPvp(bool isSure, object args)
    {
        if (isSure)
        {
            IntoPvpChoose();
        }
    }

    /// <summary>
    /// Closes the main info view and this menu, then opens the PVP choice view.
    /// </summary>
    private static void IntoPvpChoose()
    {
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
        Close();
        PvpFightChoose.Instance().SetDynamicVisible(true);
        PvpFightChoose.Instance().SetCloseOpenFightChoose(false);
    }
	
	private static void OpenScience(object args) {
		Singleton<ViewMgr>.Instance.Open<SciencePanel> ();
	}
	
    private static void Info(object args)
    {
        AudioManager.PlayFirstLevelBtnAudio();
		Singleton<ViewMgr>.Instance.Open (ViewMgr.Old.BuildingInfoCtrl);
    }
	
    private static void Upgrade(object args)
    {
        AudioManager.PlayFirstLevelBtnAudio();
		Singleton<ViewMgr>.Instance.Open (ViewMgr.Old.BuildingUpgradeCtrl);
    }
	
    private static void CancelUpgrade(object args)
    {
        AudioManager.PlayCancelCreateAudio();
        CityBuildingCtrl.Instance.SelectedBuilding.TryCancelUpgrade();
    }
	
    private static void FinishImmediately(object args)
    {
        AudioManager.PlayFirstLevelBtnAudio();
        CityBuildingCtrl.Instance.SelectedBuilding.TryFinishImmediately();
    }
	
    /// <summary>
    /// Records the selected building's UID in ArmyModel before opening the panel, so the train
    /// panel knows which building to use.
    /// </summary>
    private static void Train(object args)
    {
		Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
		Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.BuildingMenu);
		AudioManager.PlayFirstLevelBtnAudio ();
		Singleton<ArmyModel>.Instance.CurBuildingUid = CityBuildingCtrl.Instance.SelectedBuilding.UID;
		Singleton<ViewMgr>.Instance.Open<ArmyTrainPanel> ();
    }
	
    /// <summary>
    /// The cast assumes the selected building is a ResourceBuilding; that holds when btn06 is only
    /// listed for resource buildings.
    /// </summary>
    private static void Collect(object args)
    {
        AudioManager.PlayFirstLevelBtnAudio();
        ResourceBuilding building = (ResourceBuilding)CityBuildingCtrl.Instance.SelectedBuilding;
        building.Collect(true);
    }
	
    private static void Unlock(object args)
    {
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.ArmyResearchCtrl_Show);
    }
	
    private static void Research(object args)
    {
		Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
		Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.BuildingMenu);
		AudioManager.PlayFirstLevelBtnAudio();
		Singleton<ArmyModel>.Instance.CurBuildingUid = CityBuildingCtrl.Instance.SelectedBuilding.UID;
		// The type check is exact, so only a building whose type is exactly MilitaryBuilding opens
		// the upgrade panel; any other type, including a subclass, opens the unlock panel.
		if (CityBuildingCtrl.Instance.SelectedBuilding.GetType () == typeof(MilitaryBuilding)) {
			Singleton<ViewMgr>.Instance.Open<ArmyUpGradePanel> ();
		} else {
			Singleton<ViewMgr>.Instance.Open<ArmyUnlockPanel> ();
		}
    }
    private static void CreateLeague(object args)
    {
        AllianceCtrl.OpenMainPanel();
        AudioManager.PlayFirstLevelBtnAudio();
    }
	
    private static void LeagueList(object args)
    {
        AllianceCtrl.OpenMainPanel();
        AudioManager.PlayFirstLevelBtnAudio();
    }
    private static void League(object args)
    {
        AllianceCtrl.OpenMainPanel();
        AudioManager.PlayFirstLevelBtnAudio();
    }
	
	private static void AllianceEvent (object args){
		AllianceCtrl.OpenEventPanel (false);
		AudioManager.PlayFirstLevelBtnAudio();
	}
	
	private static void BuildingSpeedUpEvent(object args){
		AudioManager.PlayFirstLevelBtnAudio();
		
		// args is the clicked Main object passed by the Init delegate, so its parent's name is the
		// button id.
		GameObject tgo=args as GameObject;
		string btn = tgo.transform.parent.name;
		BuildingSpeedUp.SpeedUpType type = BuildingSpeedUp.SpeedUpType.BuildingUp;
		// btn36 and btn40 both map to TraninArmy. An unknown id keeps the BuildingUp default.
		switch(btn){
		case "btn29":
			type = BuildingSpeedUp.SpeedUpType.BuildingUp;
			break;
		case "btn34":
			type = BuildingSpeedUp.SpeedUpType.ResearchArmy;
			break;
		case "btn35":
			type = BuildingSpeedUp.SpeedUpType.Science;
			break;
		case "btn36":
			type = BuildingSpeedUp.SpeedUpType.TraninArmy;
			break;
		case "btn37":
			type = BuildingSpeedUp.SpeedUpType.GasSpeed;
			break;
		case "btn38":
			type = BuildingSpeedUp.SpeedUpType.MineralSpeed;
			break;
		case "btn39":
			type = BuildingSpeedUp.SpeedUpType.DarkMatterSpeed;
			break;
		case "btn40":
			type = BuildingSpeedUp.SpeedUpType.TraninArmy;
			break;
		default:
			break;
		}
		BuildingSpeedUp.Open (type);
	}
	
    private static void AskForHelp(object args)
    {
        AudioManager.PlayFirstLevelBtnAudio();
        UtilLog.LogNormal("求援");
        NotFunctional();
    }
    private static void NormalRecovery(object args)
    {
        AudioManager.PlayFirstLevelBtnAudio();
        UtilLog.LogNormal("普通回复");
        NotFunctional();
    }
    private static void FastRecovery(object args)
    {
        AudioManager.PlayFirstLevelBtnAudio();
        UtilLog.LogNormal("快速回复");
        NotFunctional();
    }
    private static void StationTroops(object args)
    {
        AudioManager.PlayFirstLevelBtnAudio();
        UtilLog.LogNormal("驻兵");
        NotFunctional();
    }
    private static void Dismiss(object args)
    {
        AudioManager.PlayFirstLevelBtnAudio();
        UtilLog.LogNormal("解散");
        NotFunctional();
    }
    private static void StopResearch(object args)
    {
        AudioManager.PlayFirstLevelBtnAudio();
        UtilLog.LogNormal("停止研究");
        NotFunctional();
    }
    private static void OpenBag(object args)
    {
        AudioManager.PlayFirstLevelBtnAudio();
		Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo);
		Singleton<ViewMgr>.Instance.Open<BagPanel>();
		Close ();
    }
    private static void OpenArmyWarehouse(object args)
    {
        AudioManager.PlayFirstLevelBtnAudio();
		Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo);
		Singleton<ViewMgr>.Instance.Open<ArmyWarehousePanel>();
		Close ();
		
    }
    private static void RallyPlan(object args)
    {
        AudioManager.PlayFirstLevelBtnAudio();
		Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo);
		Singleton<ViewMgr>.Instance.Open<RallyPanel>();
		Close ();
    }

    private static void Production(object args)
    {
        AudioManager.PlayFirstLevelBtnAudio();
        UtilLog.LogNormal("军械生产");
        WeaponSystem.Open();
    }

	private static void OpenChat(object args){
		AudioManager.PlayFirstLevelBtnAudio();
		MainInfo.OnChatBtnClicked(null);
	}

    private static void SearchPvp(object args)
    {
        AudioManager.PlayFirstLevelBtnAudio();

        if (!StarUserInfo.IsCanFight()) {
			return;
        }
		
        // The defence cooldown text is compared with the string that means there is no shield.
        // While a shield is active, the player must confirm losing it, and OnIntoPvp handles that
        // answer.
        if (MainInfo.GetDefendCdTime() != "没有护盾")
        {
            AlertDialog.ShowDialog(new AlertDialog.Control(OnIntoPvp), null, "提示", "基地现在处于能量盾保护中，如果要参与PVP战斗，能量盾将被[FF0000]取消[-]。请问指挥官是否继续参与PVP战斗？",
                new string[]{"确定","返回"}, AlertDialog.Style.UnEnough);
        }
        else
        {
            IntoPvpChoose();
        }
    }
    private static void Exercise(object args)
    {
		AudioManager.PlayFirstLevelBtnAudio();
		FightCtrl.StartExercise();		
    }
	
    private static void MoveGuide(object args)
    {
		AudioManager.PlayFirstLevelBtnAudio();
        BuildingBase building = CityBuildingCtrl.Instance.SelectedBuilding;
        // A rally building starts the move guide and begins moving right away.
        if (building != null && building is RallyBuilding)//如果是集结点则执行原来移动
        {
            CityGuide.Instance.StartGuide(CityGuide.CityGuideType.MoveBuilding);
            building.MoveBegin();
            return;
        }

        // When the outer city has a selected building, its base is shown in moving mode instead of
        // starting the guide.
        if (OuterCityCtrl.Instance.CurSelectBuilding)
        {
            OuterCityCtrl.Instance.CurSelectBuilding.ShowBuildBase(true, OuterBuildingBaseType.Moving);
        }
        else
        {
            CityGuide.Instance.StartGuide(CityGuide.CityGuideType.MoveBuilding);
        }
    }
}
