/*
 * Shows a building info panel with a 3D model clone and a stat layout picked from one of six type
 * groups. The panel and this controller are created lazily as a singleton on the first open call.
 * Open and OpenVisit read the selected building from the city or visit controller, and OpenWith
 * takes a model, type, level and hide callback from its caller. Each entry point sets
 * ignoreSelectedBuildng, refreshes the model and then the values, and activates the panel. Close
 * hides it, runs the callback once, and shows BuildingMenu again unless OpenWith was used;
 * Clear(true) destroys the panel so the next open rebuilds it.
 */
using UnityEngine;
using System.Collections.Generic;
using Sword;

public class BuildingInfoCtrl : MonoBehaviour {
	/// <summary>
	/// Signature of the hide callback that OpenWith stores and Close invokes.
	/// </summary>
	public delegate void BuildingInfoCallback();
	/// <summary>
	/// Set only by OpenWith and nulled by Close right after it runs, so each assigned callback
	/// fires at most once.
	/// </summary>
	private BuildingInfoCallback onHideCallback;
	
	/// <summary>
	/// Created by Init on the first open call and reset to null by Clear(true); until then Instance
	/// returns null.
	/// </summary>
	private static BuildingInfoCtrl instance;
	public static BuildingInfoCtrl Instance {
		get {
			return instance;
		}
	}
	
	/// <summary>
	/// GetChildObject overwrites this and the other transform fields from the panel hierarchy after
	/// Init, so values set in the inspector are replaced.
	/// </summary>
	public Transform ModelContainer;
	public Transform ModeContainer1;
	public Transform ModeContainer2;
	public Transform ModeContainer3;
	public Transform ModeContainer4;
	public Transform ModeContainer5;
	public Transform ModeContainer6;
	public Transform NameTf;
	public Transform DescTf;
	
	/// <summary>
	/// True after OpenWith, false after Open or OpenVisit; Close reads it to decide whether to call
	/// BuildingMenu.Show.
	/// </summary>
	private bool ignoreSelectedBuildng;
	/// <summary>
	/// The clone made by the last RefreshModel; it is destroyed before the next clone is made, so
	/// ModelContainer holds one model at a time.
	/// </summary>
	private GameObject currentModel;
	/// <summary>
	/// OpenWith does not change this, so after OpenWith it still holds whatever Open or OpenVisit
	/// last stored.
	/// </summary>
	private BuildingBase selectedBuilding;
	public BuildingBase SelectedBuilding {
		get {
			return selectedBuilding;
		}
	}

	/// <summary>
	/// RefreshValue checks these lists in order 1 to 6 and uses the first that contains the type; a
	/// type in none of them gets only its name and description.
	/// </summary>
	private List<string> ModeBuildings1;
    private List<string> ModeBuildings2;
    private List<string> ModeBuildings3;
    private List<string> ModeBuildings4;
    private List<string> ModeBuildings5;
    private List<string> ModeBuildings6;


	/// <summary>
	/// Unity runs this constructor when AddComponent creates the component in Init, so the lists
	/// are filled before the first refresh.
	/// </summary>
	public BuildingInfoCtrl () {
		ModeBuildings1 = new List<string>() { "b1001" };
		ModeBuildings2 = new List<string>() { "b1022", "b1002", "b1023" };
		ModeBuildings3 = new List<string>() { "b1009", "b1016", "b1017", "b1018", "b1019", "b1021" };
		ModeBuildings4 = new List<string>() { "b1004", "b1005", "b1006" };
		ModeBuildings5 = new List<string>() { "b1003" };
		ModeBuildings6 = new List<string>() { "b1007", "b1008", "b1010", "b1011", "b1012", "b1013", "b1014", "b1020", "b3005" };
	}
	
	// init
	private static void Init () {
		// The controller is added to this instantiated panel object, so panel and controller share
		// one GameObject and are destroyed together.
		Transform go = UIManager.InstantiateToParent ("UI/Panels/BuildingInfoPanel", "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "BuildingInfoPanel");
		instance = go.gameObject.AddComponent<BuildingInfoCtrl>();
		// Must run before any refresh, because RefreshModel and RefreshValue read the cached child
		// transforms.
		instance.GetChildObject();
	}

	public static void Open () {
		// Without a city selection nothing happens and the panel keeps its current state.
		if(CityBuildingCtrl.Instance.SelectedBuilding == null)
			return;

		// The building menu is closed here; Close reopens it with BuildingMenu.Show.
		Sword.Singleton<Sword.ViewMgr>.Instance.Close (Sword.ViewMgr.Old.BuildingMenu);
		
		//初始化模型
		if(instance == null) {
			Init ();
		}
		
		// Reset because an earlier OpenWith may have left the flag true, which would stop Close
		// from reopening the building menu.
		instance.ignoreSelectedBuildng = false;
		instance.selectedBuilding = CityBuildingCtrl.Instance.SelectedBuilding;
		// Both refresh calls derive the same id from type and level.
		instance.RefreshModel(instance.selectedBuilding.gameObject, instance.selectedBuilding.Type, instance.selectedBuilding.Level);
		instance.RefreshValue (instance.selectedBuilding.Type, instance.selectedBuilding.Level);
		instance.gameObject.SetActive (true);
		// CloseBtn1 is wired to TouchClose1; OpenVisit shows CloseBtn2 instead.
		instance.transform.FindChild ("CloseBtn1").gameObject.SetActive (true);
		instance.transform.FindChild ("CloseBtn2").gameObject.SetActive (false);
		
		// WeaponInfo is opened with the panel and cleared in Close.
		WeaponInfo.Open(instance.selectedBuilding.Type);
	}

	// visit building info
	public static void OpenWith(GameObject newModel, string type, int level, BuildingInfoCallback callback) {
		// newModel only loses its TweenScale in RefreshModel; the displayed model is a fresh clone
		// of the prefab that BuildingInfo names for this type and level.
		Sword.Singleton<Sword.ViewMgr>.Instance.Close (Sword.ViewMgr.Old.BuildingMenu);

		//初始化模型
		if(instance == null) {
			Init ();
		}
		
		instance.onHideCallback = callback;
		// Makes Close run the callback but skip BuildingMenu.Show.
		instance.ignoreSelectedBuildng = true;
		instance.RefreshModel(newModel, type, level);
		instance.RefreshValue (type, level);
		instance.gameObject.SetActive (true);
	
		WeaponInfo.Open(type);
	}

	public static void OpenVisit () {
		// Visit counterpart of Open: the selection comes from VisitCtrl and the panel is closed
		// through CloseBtn2 and TouchClose2.
		if(VisitCtrl.Instance.SelectedBuilding == null)
			return;

		BuildingMenu.IHideVisit ();
		
		//初始化模型
		if(instance == null) {
			Init ();
		}
		
		instance.ignoreSelectedBuildng = false;
		instance.selectedBuilding = VisitCtrl.Instance.SelectedBuilding;
		instance.RefreshModel(instance.selectedBuilding.gameObject, instance.selectedBuilding.Type, instance.selectedBuilding.Level);
		instance.RefreshValue (instance.selectedBuilding.Type, instance.selectedBuilding.Level);
		instance.gameObject.SetActive (true);
		instance.transform.FindChild ("CloseBtn1").gameObject.SetActive (false);
		instance.transform.FindChild ("CloseBtn2").gameObject.SetActive (true);

		// The visit controller is disabled while the panel is up; TouchClose2 enables it again.
		if(VisitCtrl.Instance != null) {
			VisitCtrl.Instance.SetActive(false);
		}
	}
	
	public static void Close () {
		// A missing or already hidden panel returns before the callback and menu steps, so
		// repeated Close calls do nothing.
		if(instance == null || instance.gameObject.activeInHierarchy == false) return;

		instance.gameObject.SetActive (false);
		WeaponInfo.Clear();
		
		// The callback is cleared after it runs, so a later Close does not run it again.
		if(instance.onHideCallback != null) {
			instance.onHideCallback();
			instance.onHideCallback = null;
		}
		
		// Sessions opened with OpenWith end here; the others reopen the building menu.
		if(instance.ignoreSelectedBuildng) return;

		BuildingMenu.Show ();
	}

	/// <summary>
	/// Only true tears down; destroying the GameObject also removes this component, and nulling
	/// instance makes the next open call rebuild through Init.
	/// </summary>
	public void Clear (bool isDelete) {
		if(isDelete == false) return;

		Destroy (gameObject);
		instance = null;
	}
	
	/// <summary>
	/// CloseBtn1 handler: plays the button sound, then runs the full Close sequence.
	/// </summary>
	public static void TouchClose1 (UIEventSender evtsender) {
		AudioManager.PlaySecondLevelBtnAudio ();
		Close ();
	}

	/// <summary>
	/// CloseBtn2 handler: hides the panel directly rather than through Close, then restores the
	/// visit menu and visit controller that OpenVisit hid; it expects the panel to exist.
	/// </summary>
	public static void TouchClose2 (UIEventSender evtsender) {
		AudioManager.PlaySecondLevelBtnAudio ();

		instance.gameObject.SetActive (false);
		BuildingMenu.ShowVisit ();
		if(VisitCtrl.Instance != null) {
			VisitCtrl.Instance.SetActive(true);
		}
	}
	
	// get child object
	private void GetChildObject () {
		// Paths are relative to the panel root; a renamed child leaves its field null and the
		// later SetActive or GetComponent call on it throws.
		this.ModelContainer = transform.FindChild("Model");
		ModeContainer1 = transform.FindChild ("Infos/Mode1");
		ModeContainer2 = transform.FindChild ("Infos/Mode2");
		ModeContainer3 = transform.FindChild ("Infos/Mode3");
		ModeContainer4 = transform.FindChild ("Infos/Mode4");
		ModeContainer5 = transform.FindChild ("Infos/Mode5");
		ModeContainer6 = transform.FindChild ("Infos/Mode6");
		NameTf = transform.FindChild ("InfoValues/Name");
		DescTf = transform.FindChild ("InfoValues/ScrollView/UIGrid/Desc");
	}
	
	// 更新模型显示
	private void RefreshModel(GameObject newModel, string type, int level) {
		//根据数据库的数据刷新模型信息
		string id = UtilString.GetIdFromTypeLevel (type, level);

		if(currentModel != null) {
			Destroy(currentModel);
		}
		
		TweenScale tween = newModel.GetComponent<TweenScale> ();
		if(tween != null) {
			Destroy(tween);
		}

		Vector3 modelPos = BuildingInfo.GetModelPos(id);
		Quaternion modelRot = BuildingInfo.GetModelRot(id);
		Vector3 modelScale = BuildingInfo.GetModelScale(id);
		string prefabName = string.Format("Building/{0}.prefab", BuildingInfo.GetResourceId(id));

		//加载模型
		GameObject temp = AssetManager.Clone (prefabName);
		// Removes children whose names start with these prefixes, so only the building geometry
		// remains in the panel.
		foreach(Transform _ in temp.transform.GetComponentsInChildren<Transform>()) {
			if(_.name.StartsWith("3DBuildingHud") 
			|| _.name.StartsWith("OuterAttackRange")
			|| _.name.StartsWith("UpgradingBuilding")
			|| _.name.StartsWith("DoneUpgradeEffect")
			|| _.name.StartsWith("BuildBottom")
			) {
				Destroy(_.gameObject);
			}
		}
		// Turns on every renderer in the clone, including any the prefab had disabled.
		Transform[] childs = temp.GetComponentsInChildren<Transform> ();
		foreach(Transform child in childs) {
			if(child.renderer) {
				child.renderer.enabled = true;
			}
		}

		// Moves the whole clone hierarchy to the UI_0 layer.
		UtilUnity.SetLayerRecursive (temp.transform, LayerConfig.UI_0);

		// Parent is set first so the position, rotation and scale from BuildingInfo are applied
		// relative to ModelContainer.
		temp.transform.parent = ModelContainer;
		temp.transform.localPosition = modelPos;
		temp.transform.localRotation = modelRot;
		temp.transform.localScale = modelScale;
		// When the clone has exactly this name, its child b1005_B is moved to layer UI_1 instead
		// of UI_0.
		switch(temp.name) {
		case "bldId$17898_b1005_24(Clone)":
			Sword.GameObjectUtil.GetChild(temp, "b1005_B").layer = LayerMask.NameToLayer("UI_1");
			break;
		}
		
		currentModel = temp;
	}

	private void RefreshValue (string type, int level) {
		string id = UtilString.GetIdFromTypeLevel (type, level);

		// The level and a suffix are appended to the name: level 3 gives the name followed by
		// "3级".
		NameTf.GetComponent<UILabel> ().text = BuildingInfo.GetName (id) + level + "级";
		DescTf.GetComponent<UILabel> ().text = BuildingInfo.GetDescription (id);

		// All six containers are hidden first, so the layout of a previously shown building does
		// not stay visible.
		this.ModeContainer1.gameObject.SetActive (false);
		this.ModeContainer2.gameObject.SetActive (false);
		this.ModeContainer3.gameObject.SetActive (false);
		this.ModeContainer4.gameObject.SetActive (false);
		this.ModeContainer5.gameObject.SetActive (false);
		this.ModeContainer6.gameObject.SetActive (false);
		
		// For example, "b1005" is not in lists 1 to 3 but is in list 4, so only Mode4 is shown and
		// filled by showModeInfo_4.
		if (ContainsBuildingType (ModeBuildings1, type)) {
			this.ModeContainer1.gameObject.SetActive (true);
			showModeInfo_1(this.ModeContainer1, type, level);
		} else if (ContainsBuildingType (ModeBuildings2, type)) {
			this.ModeContainer2.gameObject.SetActive (true);
			showModeInfo_2(this.ModeContainer2, type, level);
		} else if (ContainsBuildingType (ModeBuildings3, type)) {
			this.ModeContainer3.gameObject.SetActive (true);
			showModeInfo_3(this.ModeContainer3, type, level);
		} else if (ContainsBuildingType (ModeBuildings4, type)) {
			this.ModeContainer4.gameObject.SetActive (true);
			showModeInfo_4(this.ModeContainer4, type, level);
		} else if (ContainsBuildingType (ModeBuildings5, type)) {
			this.ModeContainer5.gameObject.SetActive (true);
			showModeInfo_5(this.ModeContainer5, type, level);
		} else if (ContainsBuildingType (ModeBuildings6, type)) {
			this.ModeContainer6.gameObject.SetActive (true);
			showModeInfo_6(this.ModeContainer6, type, level);
		}
	}

	/// <summary>
	/// Linear exact match over the list; an empty list returns false.
	/// </summary>
	private bool ContainsBuildingType(List<string> modeBuildings, string currBuilding) {
		for(int i = 0; i < modeBuildings.Count; i++) {
			if(modeBuildings[i].Equals(currBuilding)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Layout 1 shows HP and mineral, gas and dark matter capacity, each with its buff, plus army
	/// population with no buff.
	/// </summary>
	private void showModeInfo_1 (Transform modeContainer, string buildingType, int buildingLevel) {
		string id = UtilString.GetIdFromTypeLevel (buildingType, buildingLevel);

		int original_Hp = FightBuildingDataInfo.GetHp (buildingType, buildingLevel);
		// TotalBuffModel gets the base HP, and its result is converted with ToInt and shown as the
		// bonus.
		int buff_Hp = Sword.Util.ToInt(Sword.Singleton<TotalBuffModel>.Instance.GetHp_Building(buildingType, buildingLevel, original_Hp));
		
		int currentMineralCapacity = BuildingInfo.GetCapacity (id, CapacityType.Mineral);
		int mineralCapacityBuff = Sword.Util.ToInt(Sword.Singleton<TotalBuffModel>.Instance.GetMineralCapacity_Building(buildingType, buildingLevel));
		int currentGasCapacity = BuildingInfo.GetCapacity (id, CapacityType.Gas);
		int gasCapacityBuff = Sword.Util.ToInt(Sword.Singleton<TotalBuffModel>.Instance.GetGasCapacity_Building(buildingType, buildingLevel));
		int currentDarkMatterCapacity = BuildingInfo.GetCapacity (id, CapacityType.DarkMatter);
		int darkMatterBuff = Sword.Util.ToInt(Sword.Singleton<TotalBuffModel>.Instance.GetDarkMatterCapacity_Building(buildingType, buildingLevel));
		int currentArmyPopulation = BuildingInfo.GetCapacity (id, CapacityType.Army);

		modeContainer.FindChild("Hp/Value").GetComponent<UILabel> ().text = original_Hp.ToString ();
		// NGUI color markup: a buff of 120 gives "[00FF00]+120[-]", a green "+120", while 0 leaves
		// the label empty; the other PlusValue labels follow the same rule.
		modeContainer.FindChild("Hp/PlusValue").GetComponent<UILabel> ().text = buff_Hp == 0 ?  string.Empty : ( "[00FF00]+" + buff_Hp + "[-]");

		modeContainer.FindChild("MineralCapacity/Value").GetComponent<UILabel> ().text = currentMineralCapacity.ToString ();
		modeContainer.FindChild("MineralCapacity/PlusValue").GetComponent<UILabel> ().text = mineralCapacityBuff == 0 ? string.Empty : ("[00FF00]+" + mineralCapacityBuff + "[-]");

		modeContainer.FindChild("GasCapacity/Value").GetComponent<UILabel> ().text = currentGasCapacity.ToString ();
		modeContainer.FindChild("GasCapacity/PlusValue").GetComponent<UILabel> ().text = gasCapacityBuff == 0 ? string.Empty : ("[00FF00]+" + gasCapacityBuff + "[-]");

		modeContainer.FindChild("DarkMatterCapacity/Value").GetComponent<UILabel> ().text = currentDarkMatterCapacity.ToString ();
		modeContainer.FindChild("DarkMatterCapacity/PlusValue").GetComponent<UILabel> ().text = darkMatterBuff == 0 ? string.Empty : ("[00FF00]+" + darkMatterBuff + "[-]");

		modeContainer.FindChild("Population/Value").GetComponent<UILabel> ().text = currentArmyPopulation.ToString ();
		modeContainer.FindChild("Population/PlusValue").GetComponent<UILabel> ().text = string.Empty;
	}

	private void showModeInfo_2 (Transform modeContainer, string buildingType, int buildingLevel) {
		string id = UtilString.GetIdFromTypeLevel (buildingType, buildingLevel);

		// The building's capacity type decides which production rate and capacity buffs apply
		// below.
		CapacityType capacityType = BuildingInfo.GetCapacityType (id);

		int original_Hp = FightBuildingDataInfo.GetHp (buildingType, buildingLevel);
		int buff_Hp = Sword.Util.ToInt(Sword.Singleton<TotalBuffModel>.Instance.GetHp_Building(buildingType, buildingLevel, original_Hp));

		// 每小时产量 = 初始产量 * （3600 / 时间间隔）
		int initProducity = BuildingInfo.GetProducity (id);
		int innerT = BuildingInfo.GetInterval (id);
		// Converts to an hourly figure: 50 per 600 second interval gives 50 × (3600 / 600) = 300;
		// the cast drops any fraction.
		int original_Producity = (int)(Sword.Util.ToFloat(initProducity) * (3600 / Sword.Util.ToFloat(innerT)));

		// c stays 0 for capacity types other than Mineral and Gas, so those show no production
		// bonus.
		float c = 0;
		switch(capacityType) {
		case CapacityType.Mineral:
			c += Sword.Singleton<TotalBuffModel>.Instance.GetMineralProducityRate_Building(buildingType, buildingLevel);
			break;
		case CapacityType.Gas:
			c += Sword.Singleton<TotalBuffModel>.Instance.GetGasProducityRate_Building(buildingType, buildingLevel);
			break;
		}
		
		// With a rate of 0.2, a production of 300 gives a bonus of 60; the cast truncates.
		int buff_Producity = (int)(original_Producity * c);
		
		// The single-argument GetCapacity is used here, and the buff is chosen by the same
		// capacity type.
		int currentTotalCapacity = BuildingInfo.GetCapacity (id);
		int totalCapacityBuff = 0;
		switch(capacityType) {
		case CapacityType.Mineral:
			totalCapacityBuff = Sword.Util.ToInt(Sword.Singleton<TotalBuffModel>.Instance.GetMineralCapacity_Building(buildingType, buildingLevel));
			break;
		case CapacityType.Gas:
			totalCapacityBuff = Sword.Util.ToInt(Sword.Singleton<TotalBuffModel>.Instance.GetGasCapacity_Building(buildingType, buildingLevel));
			break;
		case CapacityType.DarkMatter:
			totalCapacityBuff = Sword.Util.ToInt(Sword.Singleton<TotalBuffModel>.Instance.GetDarkMatterCapacity_Building(buildingType, buildingLevel));
			break;
		}

		modeContainer.FindChild("Hp/Value").GetComponent<UILabel> ().text = original_Hp.ToString ();
		modeContainer.FindChild("Hp/PlusValue").GetComponent<UILabel> ().text = buff_Hp == 0 ?  string.Empty : ( "[00FF00]+" + buff_Hp + "[-]");

		modeContainer.FindChild("Producity/Value").GetComponent<UILabel> ().text = original_Producity.ToString ();
		modeContainer.FindChild("Producity/PlusValue").GetComponent<UILabel> ().text = buff_Producity == 0 ? string.Empty : ("[00FF00]+" + buff_Producity + "[-]");

		modeContainer.FindChild("TempCapacity/Value").GetComponent<UILabel> ().text = currentTotalCapacity.ToString ();
		modeContainer.FindChild("TempCapacity/PlusValue").GetComponent<UILabel> ().text = totalCapacityBuff == 0 ? string.Empty : ("[00FF00]+" + totalCapacityBuff + "[-]");
	}

	private void showModeInfo_3 (Transform modeContainer, string buildingType, int buildingLevel) {
		string id = UtilString.GetIdFromTypeLevel (buildingType, buildingLevel);

		int original_Hp = FightBuildingDataInfo.GetHp (buildingType, buildingLevel);
		int buff_Hp = Sword.Util.ToInt(Sword.Singleton<TotalBuffModel>.Instance.GetHp_Building(buildingType, buildingLevel, original_Hp));

		// Range is shown as a float string and has no buff.
		float attackRange = BuildingInfo.GetAttackRange (id);

		int original_Attack = 0;
		int temp_airAttack = FightBuildingDataInfo.GetAirAttack(buildingType, buildingLevel);
		int temp_groundAttack = FightBuildingDataInfo.GetGroundAttack(buildingType, buildingLevel);
		// A non-zero air attack wins. Air 0 and ground 40 give 40; air 25 and ground 40 give 25.
		original_Attack = ( temp_airAttack != 0 ) ? temp_airAttack : temp_groundAttack;
		// The attack buff is computed from whichever attack value was chosen.
		int buff_Attack = Sword.Util.ToInt(Sword.Singleton<TotalBuffModel>.Instance.GetAttack_Building(buildingType, buildingLevel, original_Attack));

		modeContainer.FindChild("Hp/Value").GetComponent<UILabel> ().text = original_Hp.ToString ();
		modeContainer.FindChild("Hp/PlusValue").GetComponent<UILabel> ().text = buff_Hp == 0 ?  string.Empty : ( "[00FF00]+" + buff_Hp + "[-]");

		modeContainer.FindChild("AttackRange/Value").GetComponent<UILabel> ().text = attackRange.ToString ();
		modeContainer.FindChild("AttackRange/PlusValue").GetComponent<UILabel> ().text = string.Empty;
		modeContainer.FindChild("Attack/Value").GetComponent<UILabel> ().text = original_Attack.ToString ();
		modeContainer.FindChild("Attack/PlusValue").GetComponent<UILabel> ().text = buff_Attack == 0 ? string.Empty : ("[00FF00]+" + buff_Attack + "[-]");
	}

	/// <summary>
	/// Layout 4 shows HP and total capacity; capacity types outside the three cases keep a buff of
	/// 0, so the bonus label stays empty.
	/// </summary>
	private void showModeInfo_4 (Transform modeContainer, string buildingType, int buildingLevel) {
		string id = UtilString.GetIdFromTypeLevel (buildingType, buildingLevel);

		int original_Hp = FightBuildingDataInfo.GetHp (buildingType, buildingLevel);
		int buff_Hp = Sword.Util.ToInt(Sword.Singleton<TotalBuffModel>.Instance.GetHp_Building(buildingType, buildingLevel, original_Hp));

		int currentTotalCapacity = BuildingInfo.GetCapacity (id);
		int totalCapacityBuff = 0;
		CapacityType capacityType = BuildingInfo.GetCapacityType (id);
		switch(capacityType) {
		case CapacityType.Mineral:
			totalCapacityBuff = Sword.Util.ToInt(Sword.Singleton<TotalBuffModel>.Instance.GetMineralCapacity_Building(buildingType, buildingLevel));
			break;
		case CapacityType.Gas:
			totalCapacityBuff = Sword.Util.ToInt(Sword.Singleton<TotalBuffModel>.Instance.GetGasCapacity_Building(buildingType, buildingLevel));
			break;
		case CapacityType.DarkMatter:
			totalCapacityBuff = Sword.Util.ToInt(Sword.Singleton<TotalBuffModel>.Instance.GetDarkMatterCapacity_Building(buildingType, buildingLevel));
			break;
		}
		
		modeContainer.FindChild("Hp/Value").GetComponent<UILabel> ().text = original_Hp.ToString ();
		modeContainer.FindChild("Hp/PlusValue").GetComponent<UILabel> ().text = buff_Hp == 0 ?  string.Empty : ( "[00FF00]+" + buff_Hp + "[-]");

		modeContainer.FindChild("TotalCapacity/Value").GetComponent<UILabel> ().text = currentTotalCapacity.ToString ();
		modeContainer.FindChild("TotalCapacity/PlusValue").GetComponent<UILabel> ().text = totalCapacityBuff != 0 ? ("[00FF00]+" + totalCapacityBuff + "[-]") : string.Empty;
	}

	/// <summary>
	/// Layout 5 shows HP, and the building's capacity as Population with no buff.
	/// </summary>
	private void showModeInfo_5 (Transform modeContainer, string buildingType, int buildingLevel) {
		string id = UtilString.GetIdFromTypeLevel (buildingType, buildingLevel);

		int original_Hp = FightBuildingDataInfo.GetHp (buildingType, buildingLevel);
		int buff_Hp = Sword.Util.ToInt(Sword.Singleton<TotalBuffModel>.Instance.GetHp_Building(buildingType, buildingLevel, original_Hp));
		
		int currentCampSize = BuildingInfo.GetCapacity (id);

		modeContainer.FindChild("Hp/Value").GetComponent<UILabel> ().text = original_Hp.ToString ();
		modeContainer.FindChild("Hp/PlusValue").GetComponent<UILabel> ().text = buff_Hp == 0 ?  string.Empty : ( "[00FF00]+" + buff_Hp + "[-]");
		
		modeContainer.FindChild("Population/Value").GetComponent<UILabel> ().text = currentCampSize.ToString ();
		modeContainer.FindChild("Population/PlusValue").GetComponent<UILabel> ().text = string.Empty;
	}

	/// <summary>
	/// Layout 6 shows only HP and its buff.
	/// </summary>
	private void showModeInfo_6 (Transform modeContainer, string buildingType, int buildingLevel) {
		string id = UtilString.GetIdFromTypeLevel (buildingType, buildingLevel);

		int original_Hp = FightBuildingDataInfo.GetHp (buildingType, buildingLevel);
		int buff_Hp = Sword.Util.ToInt(Sword.Singleton<TotalBuffModel>.Instance.GetHp_Building(buildingType, buildingLevel, original_Hp));

		modeContainer.FindChild("Hp/Value").GetComponent<UILabel> ().text = original_Hp.ToString ();
		modeContainer.FindChild("Hp/PlusValue").GetComponent<UILabel> ().text = buff_Hp == 0 ?  string.Empty : ( "[00FF00]+" + buff_Hp + "[-]");
	}
}
