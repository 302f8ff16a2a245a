/*
 * Runs the view of another player's base. Static methods send visit requests over TcpRpc, keep the
 * server's reply in a static field, take a snapshot of the local player's resources and switch to
 * the OtherCity scene. When the component starts, its coroutine reads that stored reply, spawns
 * buildings and soldiers, fills the visit panel's labels and then drops the reply. Tap gestures go
 * to OnTap, which uses raycasts and a building index keyed by grid cell to select or deselect
 * buildings. Clear removes the module instance and the panel and resets the send guard, and the
 * panel's home button returns to the main city.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sword;

public class VisitCtrl : MonoBehaviour
{
	/// <summary>
	/// Set to zero, then increased by each spawned soldier's population in CreateSoldier.
	/// </summary>
	public static int CurPop = 0;
	
	/// <summary>
	/// Holds the reply from a static network callback until the _StartVisit coroutine reads it,
	/// which then sets it back to null.
	/// </summary>
	private static object _json = null;
	
    /// <summary>
    /// Static, so the static callbacks and Clear can delete the running module through
    /// ModuleManager; the setter lets outside code replace it.
    /// </summary>
    private static VisitCtrl instance = null;
	
    public static VisitCtrl Instance
    {
        get
        {
            return VisitCtrl.instance;
        }
		set
		{
			instance = value;
		}
    }
	
    public BuildingBase SelectedBuilding
    {
        get;
        private set;
    }
	
    /// <summary>
    /// Maps keys from UtilMap.MakeGridKey to the building on that cell; when two buildings claim a
    /// cell, the one added last wins.
    /// </summary>
    readonly Dictionary<int, BuildingBase> indexedBuildings = new Dictionary<int, BuildingBase>();
	
    public GameObject DraggingBuildingBase
    {
        get;
        private set;
    }
	
	/// <summary>
	/// Created in Awake and kept static so Clear can destroy it without an instance.
	/// </summary>
	private static GameObject myui = null;
    
	private static string MAIN_UI_PATH = "UI/Panels/VisitPanel";
	
	/// <summary>
	/// Taken from the local player's RoleModel and UserData when a home-visit reply is accepted,
	/// and shown on the panel by _StartVisit.
	/// </summary>
	private static int Gold = 0;
	private static int Mineral = 0;
	private static int Gas = 0;
	private static int DarkMatter = 0;
	
	/// <summary>
	/// Overwritten by every GetTappedSoldier call.
	/// </summary>
	static Ray ray;
	
	/// <summary>
	/// Sends the id as the only RPC argument; unlike ServerVisitHome, there is no hassendmsg guard
	/// here.
	/// </summary>
	public static void SendVisitArenaDef(string id)
	{
		UtilLog.LogDebug("Request to visit arena = "+id);
		int callID = 1078;
		List<object> arg = new List<object>();
		arg.Add(id);
		TcpRpc.Call(callID,arg);
	}
	
	/// <summary>
	/// Stores the payload and leaves the current module before the scene change. It neither checks
	/// hassendmsg nor refreshes the resource snapshot, so the panel shows the values from the last
	/// snapshot.
	/// </summary>
	public static void GetJsonVisitArena(object args)
	{
		UtilLog.LogDebug("get arena def info ");
		
		Loading.BeginShow(Loading.LoadingType.FightProgress);
		
		_json = args;
		
		if(instance)
		{
			ModuleManager.DelModule(instance);
		}
		
		SceneManager.Instance.GoToScene(SceneType.OtherCity);
	}
	
	/// <summary>
	/// Set when a home request goes out. The reply handlers, Clear or the timer started in
	/// ServerVisitHome clear it again.
	/// </summary>
	private static bool hassendmsg = false;
	/// <summary>
	/// While a request is pending, further calls return at once.
	/// </summary>
	public static void ServerVisitHome(string id)
	{
		if(hassendmsg)
		{
			return;
		}
		int callID = 1046;
		List<object> arg = new List<object>();
		arg.Add(id);
		TcpRpc.Call(callID,arg);
		hassendmsg = true;
		
		// If no reply comes, this timer lets the player send again; a reply that arrives after the
		// reset fails the guard in the client handlers and is dropped.
		TimeManager.RunAfterTime(3, ResetCallBack);
	}
	
	private static void ResetCallBack(object args)
	{
		hassendmsg = false;
	}
	
	/// <summary>
	/// Accepts a reply only while a request is pending. _json is assigned after the GoToScene call,
	/// and _StartVisit reads it only after its first yield.
	/// </summary>
	public static void ClientVisitHome(object json)
	{
		if(!hassendmsg)
		{
			return;
		}
		
		if(UserData.Instance == null)
		{
			return;
		}
		
		Loading.BeginShow(Loading.LoadingType.FightProgress);
		
		Gold        = RoleModel.Instance.RoleInfo.Gold;
		Mineral     = UserData.Instance.Mineral;
		Gas         = RoleModel.Instance.RoleInfo.Gas;
		DarkMatter  = UserData.Instance.GetDarkMatter();
		
		SceneManager.Instance.GoToScene(SceneType.OtherCity);

		_json = json;
		hassendmsg = false;
	}
	
	/// <summary>
	/// Same as ClientVisitHome, but it also deletes an existing module instance and does not show
	/// the loading screen.
	/// </summary>
	public static void _ClientVisitHome(object json)
	{
		if(UserData.Instance == null)
		{
			return;	
		}
		
		if(!hassendmsg)
		{
			return;
		}
		
		Gold        = RoleModel.Instance.RoleInfo.Gold;
		Mineral     = UserData.Instance.Mineral;
		Gas         = RoleModel.Instance.RoleInfo.Gas;
		DarkMatter  = UserData.Instance.GetDarkMatter();
		
		
		if(instance)
		{
			ModuleManager.DelModule(instance);
		}
		
		SceneManager.Instance.GoToScene(SceneType.OtherCity);
		
		_json = json;
		hassendmsg = false;
	}
	
	public static void ClearUserData()
	{
		Clear();
	}
	
	/// <summary>
	/// Deletes the module before destroying the panel; both static references are set to null so
	/// later checks see them as gone.
	/// </summary>
	public static void Clear()
	{
		if(instance)
		{
			ModuleManager.DelModule(instance);
			instance = null;
		}
		
		if(myui)
		{
			Object.Destroy(myui);
			myui = null;	
		}
		
		hassendmsg = false;
	}
	
	public void SetActive(bool active)
	{
		if(myui)
		{
			myui.SetActive(active);	
		}
	}
	
	/// <summary>
	/// Selected soldiers take priority over a building. A building at Level 0 is shown as "Lv 1",
	/// while Level 3 stays "Lv 3".
	/// </summary>
	public string GetSelectedName()
	{
		if(VisitCtrl.selectedSoldiers.Count > 0)
		{
			Soldier soldier = VisitCtrl.selectedSoldiers[0];
			return string.Format("{0} Lv {1}", (string)SoldierBuildInfo.GetCellValue(soldier.Type, "name"), soldier.Level);
		}
		
		if(SelectedBuilding)
		{
			return string.Format("{0} Lv {1}", BuildingInfo.GetName(SelectedBuilding.ID), SelectedBuilding.Level == 0 ? SelectedBuilding.Level+1 : SelectedBuilding.Level);
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Both branches hide the panel. For a soldier, the info view gets an id built from the first
	/// selected soldier's type and level, and OnCloseSoldierInfo shows the panel and the menu
	/// again.
	/// </summary>
	public void ShowInfo()
	{
		if(SelectedBuilding)
		{
			ViewMgr.Instance.Open(ViewMgr.Old.BuildingInfoCtrl_OpenVisit);
			SetActive(false);
		}
		else if(VisitCtrl.selectedSoldiers.Count > 0)
		{
			string uid = UtilString.GetIdFromTypeLevel(selectedSoldiers[0].Type, selectedSoldiers[0].Level);
			ViewMgr.Instance.Open(ViewMgr.Old.SoldierInfoCtrl, uid, new SoldierInfoCtrl.CloseCallBack(this.OnCloseSoldierInfo), null);
			SetActive(false);
			BuildingMenu.IHideVisit();
		}
	}
	
	void OnCloseSoldierInfo(object args)
	{
		this.SetActive(true);
		BuildingMenu.ShowVisit();
	}
	
	/// <summary>
	/// 获取返回的数据做处理
	/// </summary>
	IEnumerator _StartVisit()
	{
		// Waits one frame, clears the scene, registers the tap handlers and waits again before
		// parsing. The payload must be a list whose first item is a dictionary with buildingList,
		// soldierList, name and population. A missing key throws and ends the coroutine before
		// Loading.EndShow runs.
		yield return 0;
		
		Main.ClearSceneMain(true);
		
		_OnEnable();
		
		yield return 0;
		
		List<object> list 					= (List<object>)_json;
		Dictionary<string, object> dict 	= (Dictionary<string, object>)list[0];
		List<object> buildingList 			= (List<object>)dict["buildingList"];
		List<object> soldierList 			= (List<object>)dict["soldierList"];
		string name 						= (string)dict["name"];
		
		// The rank label changes only when the reply has this optional key.
		if(dict.ContainsKey("jungong"))
		{
			int jungong						= System.Convert.ToInt32(dict["jungong"]);
			myui.transform.Find("UserInfo/Rank").gameObject.GetComponent<UILabel>().text = RankInfo.GetNameByJungong(jungong);
		}

		// With no vip_level key the label reads "VIP:0".
		int vip_level 						= 0;
		if (dict.ContainsKey ("vip_level")) {
			vip_level						= System.Convert.ToInt32(dict["vip_level"]);
		}
		CreateVisitBuilding(buildingList);
		CreateSoldier(soldierList);
		
		// InitBase runs after the buildings exist and creates the DraggingBuildingBase that
		// Deselect and ShowBase use.
		BuildingMenu.Init();
		
		InitBase();
		
		UILabel mineralLabel = myui.transform.Find("UserRes/Mineral/Num").GetComponent<UILabel>();
		UILabel gasLabel = myui.transform.Find("UserRes/Gas/Num").GetComponent<UILabel>();
		UILabel darkMatterLabel = myui.transform.Find("UserRes/DarkMatter/Num").GetComponent<UILabel>();
		UILabel goldLabel = myui.transform.Find("UserRes/Gold/Num").GetComponent<UILabel>();
		
		mineralLabel.text = UtilMath.FormatDouHao(Mineral);
		gasLabel.text = UtilMath.FormatDouHao(Gas);
		darkMatterLabel.text = UtilMath.FormatDouHao(DarkMatter);
		goldLabel.text = UtilMath.FormatDouHao(Gold);
				
		myui.transform.Find("UserInfo/NickName").gameObject.GetComponent<UILabel>().text = name;
		myui.transform.Find("UserInfo/VIP").gameObject.GetComponent<UILabel>().text = "VIP:"+vip_level.ToString();
		
		// The local dict still holds the payload, so population can be read at the end.
		_json = null;
		
		yield return 0;
		
		AudioManager.PlayVisitSceneBg();
		
		yield return 0;
		
		Loading.EndShow();
		
		MainCamera.Instance.PlayCameraInitEffect();
		GlobalDispatcher.Instance.Dispatch(RallyConfig.RefreshRallyMarkVisit, Util.ToInt(dict["population"]));
	}

	void Start()
	{
		// The coroutine is started by its name string; renaming _StartVisit means changing this
		// string too.
		base.StartCoroutine("_StartVisit");
	}
	
    void Awake()
    {
		// Awake runs before Start, so the panel exists by the time _StartVisit fills its labels.
		myui = UIManager.InstantiateToParent(MAIN_UI_PATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "VisitPanel").gameObject;
		UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(myui.transform.Find("CreateBtn")), HomeClickCallBack);
    }
	
	/// <summary>
	/// Turns each server entry into the keys BuildingUtil.NewVisitBuilding expects, with a zeroed
	/// resource map. Entries whose id contains "b3004" are skipped. The static instance's transform
	/// is used as the parent, so instance must already be set.
	/// </summary>
	public void CreateVisitBuilding(List<object> list)
	{
		int count = list.Count;
		for(int i=0; i<count; i++)
		{
			Dictionary<string, object> dict = (Dictionary<string, object>)list[i];
			Dictionary<string, object> dict1 = new Dictionary<string, object>();
			
			Dictionary<string, object> typeDict = new Dictionary<string, object>();
			dict1["bldtype"] = dict["type"];
			dict1["id"] = dict["id"];
			dict1["bldlvl"] = dict["level"];
			dict1["bldcoor"] = dict["pos"];
			typeDict["cash"] = 0;
			typeDict["mine"] = 0;
			typeDict["dark"] = 0;
			dict1["bld_rc_map"] = typeDict;
			string identity = dict["id"].ToString();
			if(identity.Contains("b3004"))
			{
				continue;	
			}
			BuildingBase building = BuildingUtil.NewVisitBuilding(instance.transform, dict1);
			AddSingleBoundingArea(building);
			// Only buildings of type "b1001" get a farmer.
			if(building.Type == "b1001")
			{
				FarmerCrystal.StartFarmer(building);
			}
			building.UID = (string)dict["id"];
		}
	}
	
	/// <summary>
	/// A pos of [12, 30] spawns the soldier at (12, 0, 30). Each soldier is turned to -90 degrees
	/// about Y and its NavMeshAgent is switched off.
	/// </summary>
	void CreateSoldier(List<object> list)
	{
		CurPop = 0;
		int count = list.Count;
		for(int i=0; i<count; i++)
		{
			Dictionary<string, object> dict = (Dictionary<string, object>)list[i];
			
			Int2 pos = Int2.zero;
			List<object> ps = (List<object>)dict["pos"];
			// The direct (long) unboxing works only if the parser boxed a long; a boxed int would
			// throw InvalidCastException.
			pos.x = (int)((long)ps[0]);
			pos.y = (int)((long)ps[1]);
			
			string uid = (string)dict["id"];
			string type = (string)dict["type"];
			int hp = System.Convert.ToInt32(dict["hp"]);
			SoldierCommandState state = (SoldierCommandState)System.Convert.ToInt32(dict["state"]);
			int level = System.Convert.ToInt32(dict["level"]);
			
			
			Vector3 posspwn = new Vector3(pos.x, 0f, pos.y);
			
			Soldier soldier = ProduceSoldierCtrl.SpawnSoldier(uid, type, posspwn, level, false);
			soldier.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
			NavMeshAgent nav = soldier.gameObject.GetComponent<NavMeshAgent>();
			
			nav.enabled = false;
			
			soldier.SetCommandState(state);
			soldier.Hp = hp;
			CurPop += soldier.population;
		}
	}
	
	/// <summary>
	/// Called from the coroutine, not from Unity's OnEnable. OnDisable passes the same numbers,
	/// 1000 and 9000, to unregister.
	/// </summary>
	void _OnEnable()
	{
		FingerManager.RegisterEvent(FingerManager.GestureType.Tap, 1000, OnTapArmy);
		FingerManager.RegisterEvent(FingerManager.GestureType.Tap, 9000, OnTap);
	}
	
	void OnDisable()
	{
		FingerManager.UnregisterEvent(FingerManager.GestureType.Tap, 1000);
		FingerManager.UnregisterEvent(FingerManager.GestureType.Tap, 9000);
	}
	
	/// <summary>
	/// Returns false when the UI was touched. A tap that hits no building clears every selection
	/// and returns true. Tapping the building that is already selected keeps it selected.
	/// </summary>
	bool OnTap(object param)
    {
		if(UIManager.IsUITouched())
		{
			return false;
		}
		
		List<object> items = (List<object>)param;
        // The second item of the gesture list is the screen position.
        Vector2 fingerPos = (Vector2)items[1];
        
        Vector3 hitPos;
        BuildingBase hitBuilding;
        bool ret = GetHitInfo(fingerPos, out hitPos, out hitBuilding);
			
		TouchEffectComp.Instance.Touch(fingerPos);
        if(hitBuilding == null)
        {
			if(this.SelectedBuilding != null)
			{
				this.Deselect(this.SelectedBuilding);
				this.SelectedBuilding = null;
			}

			if(selectedSoldiers.Count > 0)
			{
				VisitCtrl.UnselectAllSoldiers();
				BuildingMenu.HideVisit();
			}
			return true;
        }
		
		if(!ret)
		{
			return false;
		}
		
        if(hitBuilding == this.SelectedBuilding)
        {
            return true;
        }
		
        if(this.SelectedBuilding != null)
        {
            this.Deselect(this.SelectedBuilding);
        }
		
		if(VisitCtrl.selectedSoldiers.Count > 0)
		{
			VisitCtrl.UnselectAllSoldiers();
			BuildingMenu.HideVisit();
		}

        // Select runs only after the new building has been assigned.
        this.SelectedBuilding = hitBuilding;
        this.Select(this.SelectedBuilding);
        return true;
    }
	
	/// <summary>
	/// Refuses when the UI was touched or when a CityBuildingCtrl building is selected.
	/// </summary>
	public static bool CanSelectArmy()
	{
		if(UIManager.IsUITouched())
		{
			return false;
		}
		
		
		if(CityBuildingCtrl.Instance != null && CityBuildingCtrl.Instance.SelectedBuilding != null)
		{
			return false;
		}
		
		
		return true;
	}
	
	/// <summary>
	/// With createTime 10.0 and realtimeSinceStartup 11.5, the difference is 1.5, which is under 2,
	/// so the soldier is rejected.
	/// </summary>
	public static bool CanSelect(Soldier soldier)
	{
		if(soldier == null)
		{
			return false;
		}
		
		if(soldier.side == Side.defenseSide)
		{
			return false;
		}

		//刚生成的兵，不能被点击
		if(Time.realtimeSinceStartup - soldier.createTime < 2f)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Skips destroyed entries but still empties the whole list.
	/// </summary>
	public static void UnselectAllSoldiers()
	{
		foreach(Soldier soldier in selectedSoldiers)
		{
			if(soldier == null)
			{
				continue;
			}
			soldier.ShowSelection(false);
		}
	
		selectedSoldiers.Clear();
	}
	
	
	/// <summary>
	/// The raycast only checks the UnitSelect layer; it returns null when nothing is hit or the hit
	/// has no Soldier.
	/// </summary>
	public static Soldier GetTappedSoldier(Vector2 screenPos)
	{
		Soldier soldier = null;
		ray = Camera.main.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0));
		RaycastHit hit;
		int unitLayer = LayerMask.NameToLayer("UnitSelect");
		if(Physics.Raycast(ray, out hit, float.MaxValue, 1<<unitLayer))
		{
			soldier = hit.transform.GetComponent<Soldier>();
		}
		return soldier;
	}
	
	/// <summary>
	/// Returns the tapped soldier only if CanSelect accepts it.
	/// </summary>
	static Soldier GetClickedSoldier(Vector2 fingerPos)
	{
		Vector3 pos = MainCamera.Instance.GetEyesightPos(fingerPos);
		
		Soldier soldier = null;
		
		soldier = GetTappedSoldier(fingerPos);
		
		if(!CanSelect(soldier))
		{
			return null;
		}
		
		return soldier;
	}
	
	static List<Soldier> selectedSoldiers = new List<Soldier>();
	bool OnTapArmy(object param)
	{
		return false;
	}
	
	/// <summary>
	/// A collider tagged BuildArea must be hit first, or the method returns false. After that it
	/// looks for the selected building among the hits, then for the building on the floored grid
	/// cell, then for any building collider. It returns true with a null building if none is found.
	/// RaycastAll returns hits in no set order.
	/// </summary>
	public bool GetHitInfo(Vector2 fingerPos, out Vector3 hitPos, out BuildingBase hitBuilding)
    {
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(fingerPos.x, fingerPos.y, 0));
		RaycastHit[] hits = Physics.RaycastAll(ray);
        hitBuilding = null;
        //find land
        hitPos = Vector3.zero;
        bool haveLand = false;
        foreach(RaycastHit hit in hits)
        {
			if(hit.collider.gameObject.tag == "BuildArea")
			{
				hitPos = hit.point;
				haveLand = true;
				break;
			}
        }
		
		//find building
        if(!haveLand)
        {
            hitPos = Vector3.zero;
            return false;
        }
		
		foreach(RaycastHit hit in hits)
		{
			BuildingBase bldbase = ((hit.collider.gameObject).GetComponent<BuildingBase>());
			if(bldbase && bldbase == this.SelectedBuilding)
			{
				hitBuilding = bldbase;
				return true;
			}
		}
		
		
		// A land hit at (12.7, 0, 30.2) becomes cell (12, 30).
		Int2 coor = new Int2(Mathf.FloorToInt(hitPos.x), Mathf.FloorToInt(hitPos.z));
		
		BuildingBase building = GetBuildingByCoor(coor);
		
		if(building != null)
		{
			hitBuilding = building;
			return true;
		}

		
		//collider bounds
		foreach(RaycastHit hit in hits)
		{
			BuildingBase bldbase = ((hit.collider.gameObject).GetComponent<BuildingBase>());
			if(bldbase)
			{
				hitBuilding = bldbase;
				return true;
			}
		}
        hitBuilding = null;
        return true;
    }
	
	public BuildingBase GetBuildingByCoor(Int2 coor)
	{
		int key = UtilMap.MakeGridKey(coor.x, coor.y);
		if(indexedBuildings.ContainsKey(key))
		{
			return indexedBuildings[key];	
		}
		return null;
	}
	
	/// <summary>
	/// 添加所有建筑物占地列表
	/// </summary>
	public void AddSingleBoundingArea(BuildingBase building)
	{
		// Unconfirmed buildings are not indexed, so the grid lookup in GetHitInfo cannot find
		// them.
		if(building.IsUnconfirmed)
		{
			return;
		}
        foreach(Int2 coor in building.BoundingArea)
        {
			int key = UtilMap.MakeGridKey(coor.x, coor.y);
			indexedBuildings[key] = building;
        }
	}
	
	void Select(BuildingBase building)
	{

	}
	
    /// <summary>
    /// Relies on InitBase having created DraggingBuildingBase.
    /// </summary>
    void Deselect(BuildingBase building)
    {
		BuildingTweenColor.Clear();
        BuildingMenu.HideVisit();
		DraggingBuildingBase.SetActive(false);
		building.HideAttackRange();
    }


    /// <summary>
    /// A building with SizeX 3 and SizeZ 2 gets scale (3, 2, 2) and its texture tiled 3 by 2,
    /// placed at height 0.4.
    /// </summary>
    public void ShowBase(BuildingBase building)
    {
        this.DraggingBuildingBase.transform.localScale = new Vector3(building.SizeX, building.SizeZ, building.SizeZ);
        this.DraggingBuildingBase.transform.localPosition = new Vector3(building.transform.position.x, 0.4f, building.transform.position.z);
        this.DraggingBuildingBase.renderer.material.mainTextureScale = new Vector2(building.SizeX, building.SizeZ);
        this.DraggingBuildingBase.renderer.material.color = Color.green;
        this.DraggingBuildingBase.SetActive(true);
    }
	
	/// <summary>
	/// The clone is parented under this controller, so it is destroyed along with it; it starts
	/// inactive with its MeshRenderer turned off.
	/// </summary>
	void InitBase()
	{
		GameObject aPrefab = (GameObject)AssetManager.GetAsset("Building/BuildingBase.prefab", true);
		this.DraggingBuildingBase = AssetManager.Clone(aPrefab);
		this.DraggingBuildingBase.transform.parent = transform;
		this.DraggingBuildingBase.name = "BuildingBase";
		this.DraggingBuildingBase.SetActive(false);
		this.DraggingBuildingBase.GetComponent<MeshRenderer>().enabled = false;
	}
	
	/// <summary>
	/// Clear runs before the scene change so the module and panel do not carry over into the main
	/// city.
	/// </summary>
	void HomeClickCallBack(object args)
	{
		AudioManager.PlayOnce("m151");
		ClearUserData();
		SceneManager.Instance.GoToScene(SceneType.MainCity);
	}
	
	/// <summary>
	/// Spreads the teardown over several frames behind a loading screen. It waits half a second
	/// before deleting the module, then sets up the main scene again and removes all farmers.
	/// </summary>
	IEnumerator _GoHome()
	{
		Loading.BeginShow(Loading.LoadingType.FightProgress);
		
		yield return 0;

		SoldierUtil.Clear();

		yield return 0;

		ProduceSoldierCtrl.Clear();

		yield return 0;

		if(myui)
		{
			Object.Destroy(myui);
			myui = null;	
		}
		
		BuildingMenu.Clear();
		
		yield return new WaitForSeconds(0.5f);
		
		if(instance)
		{
			ModuleManager.DelModule(instance);
			instance = null;
		}
		
		Main.InitSceneMain();
		
		FarmerCrystal.DelAllFarmer();
		yield return 0;
	}
}
