/*
 * Keeps the inner city's placed buildings in a scene singleton and indexes them three ways: by uid
 * in KeyBuildings, by type in TypedBuildings, and by occupied grid cell in BoundingArea and
 * indexedBuildings. Server pushes arrive through the static S2C methods, which create or update
 * BuildingBase objects through BuildingUtil and register them with InitSingleBuilding; hit tests,
 * free-space searches and resource lookups then read those indexes. A purchase creates an
 * unconfirmed preview building that taps and drags route to until ConfirmCreateBuilding sends the
 * create RPC or CancelCreateBuilding discards it. Awake must set the singleton and Init must build
 * the dictionaries and dragging base before most other members are used. A coroutine re-checks
 * every half second whether every building is in its normal state.
 */
using System.Linq;

using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using ProtoBuf;

using Sword;

using Util = Sword.Util;
public class CityBuildingCtrl : MonoBehaviour
{
    #region Singleton
    /// <summary>
    /// Set in Awake and nulled by Clear(true). Static callers test it with Unity's object bool, so
    /// a destroyed controller counts as absent and they return early.
    /// </summary>
    private static CityBuildingCtrl _instance;
    public static CityBuildingCtrl Instance
    {
        get
        {
            return _instance;
        }
    }
    #endregion

    #region S2CAPI
    /// <summary>
    /// One-shot flag: it is read and reset only on the path of S2CUpdateBuilding where isLoading
    /// came back false, and that path then starts the main scene animation once.
    /// </summary>
    public static bool IsPlayAnimation = false;
    /// <summary>
    /// Expects json as a list of [uid, building dictionary], where the dictionary carries at least
    /// "bldtype" and "bldlvl". The data model is updated first, so it stays current even when no
    /// scene controller exists.
    /// </summary>
    public static void S2CUpdateBuilding(object json)
    {
        Sword.BuildingController.UpdateOrAddBuilding(json);

        if (!_instance)
            return;

        List<object> data = (List<object>)json;
        Dictionary<string, object> bld = (Dictionary<string, object>)data[1];
        string type = bld["bldtype"] as string;
        int level = Convert.ToInt32(bld["bldlvl"]);

        // Defaults to true, so without the new rally flag the building-count and animation branch
        // below never runs.
        bool isLoading = true;
        if (FunctionConfig.IsNewRally)
        {
            isLoading = UpdateInnerBuilding(data);
        }

        
        // Reached only when UpdateInnerBuilding created a new building while the loading screen is
        // of FightProgress type.
        if (!isLoading)
        {
            int countLimit = UserData.GetTotalBuildingAmount();
            int count = GetTotalBuildingCount();

            // Compares inner plus outer buildings with the user's total. With a limit of 30, a
            // count of 29 waits for more pushes and a count of 30 ends the loading screen and
            // shows the level-up tip and guide frame.
            if (count >= countLimit)
            {
                BuildingShop.UpdateCanBuildCount();
                ExtraTipCtrl.ShowHomeLevelUp();
                Loading.EndShow();
                BaseMissionGuide.ShowNewbieGuideFrame();
            }

            if (IsPlayAnimation)
            {
                IsPlayAnimation = false;
                StaticShowLoading.PlayMainSceneAnimation();
            }
        } 
    }
    
    /// <summary>
    /// A known uid updates the existing object in place and returns true. An unknown uid builds a
    /// new object, registers it, ends the main scene animation unless a fight is being exited, and
    /// returns false only while the loading type is FightProgress. A failed build returns true.
    /// </summary>
    private static bool UpdateInnerBuilding (List<object> data)
    {
        bool isLoading = true;
        if (_instance.KeyBuildings.ContainsKey((string)data[0]))
        {
            BuildingBase building = _instance.KeyBuildings[(string)data[0]];
            BuildingUtil.UpdateBuilding(building, (Dictionary<string, object>)data[1]);
            BuildingShop.UpdateCanBuildCount();
            return true;
        }
        else
        {
            BuildingBase building = BuildingUtil.NewBuilding(_instance.transform, (Dictionary<string, object>)data[1]);
            if (building == null)
            {
                return true;
            }
            // The uid has to be set before InitSingleBuilding, which names the game object and
            // keys KeyBuildings with it.
            building.UID = (string)data[0];
            //逻辑数据加入到各个Buiding 队列
            _instance.InitSingleBuilding(building);
            building.OnFinishInited();
        }
        if (!FightCtrl.IsExitingFight)
        {
            StaticShowLoading.EndMainSceneAnimation();
        }
        if (Loading.Type == Loading.LoadingType.FightProgress)
        {
            isLoading = false;
        }
        return isLoading;
    }
    /// <summary>
    /// Expects json as [uid, x, y]. The scene object is moved first, and then the stored building
    /// data gets the same coordinates.
    /// </summary>
    public static void S2CMoveBuilding(object json)
    {
        if (!_instance)
            return;

        List<object> data = (List<object>)json;
        _instance.SyncBuildingCoor((string)data[0], Convert.ToInt32(data[1]), Convert.ToInt32(data[2]));

        IBuildingData buildingData = Singleton<BuildingModel>.Instance.GetBuildingByUid((string)data[0]);
        if (buildingData != null)
        {
            Dictionary<string, object> bld = buildingData.GetData();
            if (bld.ContainsKey("bldcoor"))
            {
                // The "bldcoor" list is written in place, so the dictionary the model returns from
                // GetData reflects the move without being rebuilt.
                UtilDictionary.ToJsonList(bld, "bldcoor")[0] = data[1];
                UtilDictionary.ToJsonList(bld, "bldcoor")[1] = data[2];
            } 
            buildingData.Pox = Sword.Util.ToInt(data[1]);
            buildingData.Poy = Sword.Util.ToInt(data[2]);
        }
    }

    #endregion

    #region DictionaryTips
    /// <summary>
    /// Maps each of three main building types to the rally type built alongside it. GetRallyType
    /// and AutoCreateBuilding read it forward, and GetBarrackType reads it in reverse.
    /// </summary>
    private static Dictionary<string, string> _dicB2B = new Dictionary<string, string>()
    {
        {"b1007", "b3004"},
        {"b1013", "b3005"},
        {"b1012", "b3006"},
    };

    /// <summary>
    /// Bound to the confirm button of a preview. It refuses an overlapping spot, then checks the
    /// build queue against the selected building's next level. When the queue is full it opens the
    /// instant-complete panel for the building that finishes soonest and sets follow-up 2.
    /// Otherwise it sends one create RPC for the preview and, when a rally type is mapped, a second
    /// one in the same call. Any exception is only logged.
    /// </summary>
    public static void ConfirmCreateBuilding(UIEventSender evtSender)
    {
        try
        {
            SelectArmy.UnselectAllSoldiers();
            if (!_instance.unconfirmedBuilding.CanReach)
            {
                AudioManager.PlayCannotReachAudio();
                TinyTip.Instance().SetTip("此处已被占用！请移动至空地。");
                return;
            }

            // PurchaseBuildingRoutine selects the preview, so SelectedBuilding is normally the
            // unconfirmed building here, and Level + 1 is the level being built.
            BuildingBase building = Instance.SelectedBuilding;
            if (!CanCreateOrUpgradeBuild(building.Type, building.Level + 1))
            {
                AudioManager.PlayWarningAudio();
                CompletedImmediately.Instance().SetVisible(true);
                // This returns null when no building is upgrading, so this branch relies on
                // CanCreateOrUpgradeBuild failing only while some building is upgrading.
                BuildingBase upgradingBuilding = Instance.GetTheUpgradingBuildings();
                CompletedImmediately.Instance().RefreshValue(upgradingBuilding.gameObject, upgradingBuilding.Type, upgradingBuilding.Level);
                CompletedImmediately.SetFollowUp(2);
                return;
            }

            // Each entry is one argument list from RpcCreateBuilding. The server replies through
            // S2CUpdateBuilding, which is where the real building objects appear.
            List<object> calls = new List<object>();
            calls.Add(RpcCreateBuilding(_instance.unconfirmedBuilding.Type, _instance.unconfirmedBuilding.Coordinate, _instance.unconfirmedBuilding.CostGold));
            List<object> rallyCall = AutoCreateBuilding(_instance.unconfirmedBuilding.Type);
            if (rallyCall != null)
            {
                calls.Add(rallyCall);
            }
            TcpRpc.Call(RpcDispatch.RPC_SERVER_CREATE_BUILDING, calls);
            AudioManager.PlayFirstLevelBtnAudio();
            ClearUnconfirmedBuilding();
            // The range ring was parented under the preview in PurchaseBuildingRoutine. After it
            // is destroyed, the field tests false, so the next purchase clones a new ring.
            if (_instance.unconfirmedBuidingRadius)
            {
                Destroy(_instance.unconfirmedBuidingRadius);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("e " + e);
        }
    }

    /// <summary>
    /// Returns an empty string, not null, for types without a rally pair.
    /// </summary>
    public static string GetRallyType(string buildingType)
    {
        if (_dicB2B.ContainsKey(buildingType))
        {
            return _dicB2B[buildingType];
        }
        return string.Empty;
    }

    /// <summary>
    /// Reverse lookup by linear scan over the three pairs. It returns the first key whose value
    /// matches, or an empty string.
    /// </summary>
    public static string GetBarrackType(string rallyType)
    {
        foreach (KeyValuePair<string, string> pair in _dicB2B)
        {
            if (pair.Value == rallyType)
            {
                return pair.Key;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Packs the create arguments in the order the create RPC takes them: type, x, y, cost. For
    /// example, type T at (12, 30) costing 50 becomes [T, 12, 30, 50].
    /// </summary>
    public static List<object> RpcCreateBuilding(string type, Int2 coor, int cost)
    {
        List<object> args = new List<object>();
        args.Add(type);
        args.Add(coor.x);
        args.Add(coor.y);
        args.Add(cost);
        return args;
    }

    /// <summary>
    /// For a mapped type, it builds a free rally building at the configured initial position of the
    /// rally type's level-1 id, with the x and y of that vector truncated to int. For any other
    /// type it returns null.
    /// </summary>
    private static List<object> AutoCreateBuilding(string mainBuildingType)
    {
        string rallyType = null;
        if (_dicB2B.TryGetValue(mainBuildingType, out rallyType))
        {
            string id = UtilString.GetIdFromTypeLevel(rallyType, 1);
            Vector3 initPos = BuildingInfo.GetInitVector(id);
            return RpcCreateBuilding(GetRallyType(mainBuildingType), new Int2((int)initPos.x, (int)initPos.y), 0);
        }
        return null;
    }

    public static void CancelCreateBuilding(UIEventSender evtSender)
    {
        AudioManager.PlayCancelCreateAudio();
        ClearUnconfirmedBuilding();
    }

    /// <summary>
    /// The cancel button is hidden even when there is no controller or no preview. Otherwise the
    /// preview is deselected, the bases are hidden, and its object is destroyed before the field is
    /// cleared.
    /// </summary>
    public static void ClearUnconfirmedBuilding()
    {
        BuildingHud.HideCreateCancelBtn();
        if (!_instance || !_instance.unconfirmedBuilding)
        {
            return;
        }
        _instance.unconfirmedBuilding.Deselect();
        Instance.HideBase();
        Destroy(_instance.unconfirmedBuilding.gameObject);
        _instance.unconfirmedBuilding = null;
    }
    #endregion

    #region Buildings
    /// <summary>
    /// 根据[类型 : 建筑对象列表]注册建筑，这些建筑包括：
    /// 主城、联盟建筑、聚变研究所
    /// </summary>
    public Dictionary<string, List<BuildingBase>> TypedBuildings { get; private set; }
    /// <summary>
    /// 主城
    /// </summary>
    public BuildingBase Home { get; private set; }
    /// <summary>
    /// 联盟建筑
    /// </summary>
    public BuildingBase Alliance { get; private set; }
    /// <summary>
    /// Assigned in InitSingleBuilding and cleared in DeleteBuilding for the matching type, like
    /// Home and Alliance.
    /// </summary>
    public BuildingBase FusionResearcher { get; private set; }

    public static int InnerBuildingCount
    {
        // Returns 0 before Init has created KeyBuildings or when no controller exists.
        get { return !_instance || _instance.KeyBuildings == null ? 0 : _instance.KeyBuildings.Count; }
    }

    public static int GetTotalBuildingCount()
    {
        // Adds the outer city's count, so OuterCityCtrl's singleton has to exist when this is
        // called.
        return InnerBuildingCount + SingletonMonoBehaviour<OuterCityCtrl>.Instance.BuildingCount;
    }

    /// <summary>
    /// Sums each building's configured productivity for its level id and multiplies by 60. For
    /// example, two buildings producing 5 each give 10 * 60 = 600. It returns 0 when the type is
    /// not registered.
    /// </summary>
    public static int GetMineralTotalProduceSpeed()
    {
        if (Instance == null || Instance.TypedBuildings == null || !Instance.TypedBuildings.ContainsKey("b1022"))
        {
            return 0;
        }

        List<BuildingBase> buildings = Instance.TypedBuildings["b1022"];
        int produceSpeed = 0;
        foreach (BuildingBase building in buildings)
        {
            produceSpeed += BuildingInfo.GetCashProducity(building.ID);
        }

        return produceSpeed * 60;
    }

    /// <summary>
    /// Same summation as the mineral version, but it reads mine productivity instead of cash
    /// productivity.
    /// </summary>
    public static int GetGasTotalProduceSpeed()
    {
        if (Instance == null || Instance.TypedBuildings == null || !Instance.TypedBuildings.ContainsKey("b1002"))
        {
            return 0;
        }

        List<BuildingBase> buildings = Instance.TypedBuildings["b1002"];
        int produceSpeed = 0;
        foreach (BuildingBase building in buildings)
        {
            produceSpeed += BuildingInfo.GetMineProducity(building.ID);
        }

        return produceSpeed * 60;
    }

    /// <summary>
    /// Same as the gas version for a third building type, also using mine productivity.
    /// </summary>
    public static int GetDarkTotalProduceSpeed()
    {
        if (Instance == null || Instance.TypedBuildings == null || !Instance.TypedBuildings.ContainsKey("b1023"))
        {
            return 0;
        }

        List<BuildingBase> buildings = Instance.TypedBuildings["b1023"];
        int produceSpeed = 0;
        foreach (BuildingBase building in buildings)
        {
            produceSpeed += BuildingInfo.GetMineProducity(building.ID);
        }

        return produceSpeed * 60;
    }

    /// <summary>
    /// An upgrading building whose level is 1 or lower adds nothing. Every other building adds the
    /// configured capacity of its current id.
    /// </summary>
    private static int getTotalCapaticty(List<BuildingBase> buildings)
    {
        int total = 0;
        foreach (BuildingBase building in buildings)
        {             
            if (building.State == BuildingState.Upgrading && building.Level - 1 <= 0)
            {
                continue;
            }
            total += BuildingInfo.GetCapacity(building.ID);
        }
        return total;
    }

    /// <summary>
    /// Reads the first registered building of the home type. It needs Instance and TypedBuildings
    /// to be set, and returns 0 when that type is absent.
    /// </summary>
    public static int GetHomeLevel()
    {
        if (!Instance.TypedBuildings.ContainsKey("b1001"))
            return 0;
        var home = Instance.TypedBuildings["b1001"];
        return home[0].Level;
    }

    /// <summary>
    /// Never returns null. When the type exists, it returns the live list from TypedBuildings, so
    /// callers that sort or edit it change the index itself, as UpdateResourceBuildingsState does
    /// by sorting.
    /// </summary>
    public static List<BuildingBase> GetBuildingsByType(string buildingType)
    {
        List<BuildingBase> buildings = null;
        if (Instance != null && Instance.TypedBuildings != null)
        {
            Instance.TypedBuildings.TryGetValue(buildingType, out buildings);
        }
        if (buildings == null)
        {
            buildings = new List<BuildingBase>();
        }
        return buildings;
    }

    public static BuildingBase RandomSelectOneBuilding(string buildingType)
    {
        List<BuildingBase> buildings = GetBuildingsByType(buildingType);
        if (buildings.Count == 0)
        {
            UtilLog.LogWarning("there is no buiding which type is :\t" + buildingType);
            return null;
        }
        // The index scales Random.value by the count. With three buildings and a value of 0.5, it
        // gives index 1.
        int index = (int)(UnityEngine.Random.value * buildings.Count);
        SetSelectedBuidlingLogic(buildings[index]);
        return buildings[index];
    }

    /// <summary>
    /// 获取主城已经建造建筑Id
    /// </summary>
    /// <returns></returns>
    public static List<BuildingBase> GetCustCategoryBuiidingIds(BuildingCategory category)
    {
        List<BuildingBase> results = new List<BuildingBase>();
        foreach (KeyValuePair<string, List<BuildingBase>> keyvalue in Instance.TypedBuildings)
        {
            foreach (BuildingBase ele in keyvalue.Value)
            {
                if (ele.Category == category)
                {
                    results.Add(ele);
                }
            }
        }
        return results;
    }

    /// <summary>
    /// Calls the manager's DoSelectCurrentBuilding before selecting, which is the same order used
    /// wherever the selection changes in this class.
    /// </summary>
    public static void SetSelectedBuidlingLogic(BuildingBase bBase)
    {
        if (bBase == null)
        {
            UtilLog.LogError("bBase is null");
            return;
        }
        UtilLog.LogNormal("SetSelectedBuidlingLogic:\t" + bBase.Type);
        Singleton<BuildingManager>.Instance.DoSelectCurrentBuilding();
        Select(bBase);
    }

    /// <summary>
    /// A building with IsDuringMianFei set is not selected. FreeCompleteCreateOrUpdate runs instead
    /// and false is returned. Otherwise it becomes SelectedBuilding, gets its own Select call and
    /// has the drag base shown under it.
    /// </summary>
    private static bool Select(BuildingBase building)
    {
        if (building != null)
        {
            if (building.IsDuringMianFei)
            {
                building.FreeCompleteCreateOrUpdate();
            }
            else
            {
                Instance.SelectedBuilding = building;
                building.Select();
                if (Instance != null)
                {
                    Instance.ShowBase(building);
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 根据UID获取building
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    public static BuildingBase GetBuildingLogicByUid(string uid)
    {
        if (!Instance.KeyBuildings.ContainsKey(uid))
        {
            UtilLog.LogError("uid :\t " + uid + "is not exits!");
            return null;
        }
        return Instance.KeyBuildings[uid];
    }
    #endregion

    /// <summary>
    /// 获取生产工厂UID,跳转用
    /// </summary>
    /// <returns></returns>
    public static List<string> GetProductFactoryUids(string uid)
    {
        List<string> results = new List<string>();
        //坦克工厂
        if (Instance.TypedBuildings.ContainsKey("b1007"))
        {
            List<BuildingBase> buildings = Instance.TypedBuildings["b1007"];
            foreach (BuildingBase building in buildings)
            {
                if (building.UID != uid)
                {
                    results.Add(building.UID);
                }
            }
        }
        //兵营
        if (Instance.TypedBuildings.ContainsKey("b1013"))
        {
            List<BuildingBase> buildings = Instance.TypedBuildings["b1013"];
            foreach (BuildingBase building in buildings)
            {
                if (building.UID != uid)
                {
                    results.Add(building.UID);
                }
            }
        }
        //军械库
        if (Instance.TypedBuildings.ContainsKey("b1012"))
        {
            List<BuildingBase> buildings = Instance.TypedBuildings["b1012"];
            foreach (BuildingBase building in buildings)
            {
                if (building.UID != uid)
                {
                    results.Add(building.UID);
                }
            }
        }
        return results;
    }

    private void Awake()
    {
        // The singleton is bound here and not in Init, so the static helpers work as soon as the
        // component wakes, though most also need Init.
        _instance = this;
        IsMovingBuilding = false;
    }

    public void OnEnable()
    {       
        // All four gesture handlers share the key 6000, which OnDisable passes back to unregister
        // them.
        FingerManager.RegisterEvent(FingerManager.GestureType.Tap, 6000, OnTap);
        FingerManager.RegisterEvent(FingerManager.GestureType.DragBegin, 6000, OnDragBegin);
        FingerManager.RegisterEvent(FingerManager.GestureType.DragMove, 6000, OnDragMove);
        FingerManager.RegisterEvent(FingerManager.GestureType.DragEnd, 6000, OnDragEnd);

        // Started by name so that OnDisable can stop it by the same string.
        StartCoroutine("updateEveryFiveSec"); 
    }

    public void OnDisable()
    {
        FingerManager.UnregisterEvent(FingerManager.GestureType.Tap, 6000);
        FingerManager.UnregisterEvent(FingerManager.GestureType.DragMove, 6000);
        FingerManager.UnregisterEvent(FingerManager.GestureType.DragBegin, 6000);
        FingerManager.UnregisterEvent(FingerManager.GestureType.DragMove, 6000);
        FingerManager.UnregisterEvent(FingerManager.GestureType.DragEnd, 6000);

        StopCoroutine("updateEveryFiveSec"); 
    }

    /// <summary>
    /// Waits for the end of the first frame, then calls customUpdate every 0.5 seconds until the
    /// coroutine is stopped.
    /// </summary>
    IEnumerator updateEveryFiveSec()
    {
        yield return new WaitForEndOfFrame();

        while (true)
        {
            customUpdate();

            yield return new WaitForSeconds(0.5f);
        }
    }

    void customUpdate()
    {
         
        // Walks every type list and stops at the first building that is not in its normal state.
        // TypedBuildings must already be created by Init when the first pass runs.
        foreach (KeyValuePair<string, List<BuildingBase>> item in Instance.TypedBuildings)
        {
            List<BuildingBase>  list = item.Value;
                foreach (BuildingBase ele in list)
                {
                    if (!ele.IsMormalState())
                    {
                        isAllBuildingMoramlState = false;
                        return;
                    }
                }     
        }

        // Reached only when no building failed the check, including when there are no buildings.
        isAllBuildingMoramlState = true;
    }

    //是否所有建筑都是正常状态
    private bool isAllBuildingMoramlState = true;
    public bool IsAllBuildingMoramlState
    {
        get { return isAllBuildingMoramlState; }
    }
    /// <summary>
    /// While a preview exists, the create and cancel buttons are repositioned every frame to follow
    /// it.
    /// </summary>
    private void LateUpdate()
    {
        // Update Unconfirmed Building
        if (!unconfirmedBuilding)
            return;

        BuildingHud.UpdateCreateCancelBtnPos();
    }

    private void OnDestroy()
    {

    }

    #region BuildOnGrid
    /// <summary>
    /// Set by Select and cleared on deselect. During a purchase it holds the preview too, which is
    /// why OnDragMove can move the preview through it.
    /// </summary>
    public BuildingBase SelectedBuilding { get; set; }
    public BuildingBase selectb;
    /// <summary>
    /// Non-null only while a purchased building awaits confirmation. Taps are ignored and drags are
    /// routed to it while it exists.
    /// </summary>
    public BuildingBase unconfirmedBuilding;    
    /// <summary>
    /// Lazily cloned range ring that is reused across purchases. It is shown only for buildings
    /// with a positive "range" value.
    /// </summary>
    public GameObject unconfirmedBuidingRadius;

    /// <summary>
    /// 基础建筑底座
    /// </summary>
    public GameObject DraggingBuildingBase { get; private set; }

    /// <summary>
    /// Flat list of every cell held by registered, confirmed buildings. ShowBase tests preview
    /// overlap against it.
    /// </summary>
    public List<Int2> BoundingArea { get; private set; }
    /// <summary>
    /// Primary registry by uid, created in Init. InitSingleBuilding adds to it only when the uid is
    /// new.
    /// </summary>
    public Dictionary<string, BuildingBase> KeyBuildings { get; private set; }

    /// <summary>
    /// Maps a grid key from UtilMap.MakeGridKey to the building on that cell.
    /// Add/RemoveSingleBoundingArea keep it in step with BoundingArea, and GetBuildingByCoor and
    /// the free-space searches read it.
    /// </summary>
    private readonly Dictionary<int, BuildingBase> indexedBuildings = new Dictionary<int, BuildingBase>();
    /// <summary>
    /// When false, taps that reach the hit test and the start of drags on placed buildings are
    /// refused.
    /// </summary>
    public bool IsCanTouched = true;
    /// <summary>
    /// 是否正在拖动一个建筑
    /// </summary>
    public bool IsMovingBuilding { get; set; }
    private bool disableDrag = false;
    public bool DisableDrag { get { return disableDrag; } set { disableDrag = value; } }

    public BuildingBase unungradeBuilding;
    /// <summary>
    /// Only the first call, while the dictionaries are still null, creates the drag base, the
    /// indexes and the HUD, menu and rally systems. With isMain it also creates the arena object
    /// and asks the server for the home data. Later calls only reactivate the hidden object left by
    /// Clear(false).
    /// </summary>
    public void Init(bool isMain = true)
    {
        if (TypedBuildings == null || KeyBuildings == null)
        {
            Loading.ShowStage("正在获取建筑信息...", 49, 60);
            InitBase();
            BoundingArea = new List<Int2>();
            TypedBuildings = new Dictionary<string, List<BuildingBase>>();
            KeyBuildings = new Dictionary<string, BuildingBase>();

            BuildingHud.Init();
            BuildingMenu.Init();
            RallyController.Init();

            if (isMain)
            {
                ArenaBuilding = Instance.PurchaseArenaBuilding();
                TcpRpc.Call(RpcDispatch.RPC_SERVER_UPDATE_HOME);
            }
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// With isDelete, the object and every building's 3D HUD are destroyed and the singleton is
    /// nulled, so static helpers stop working. Otherwise the selection and preview are cleared and
    /// the object is hidden for Init to reactivate. The arena object is destroyed in both cases.
    /// </summary>
    public void Clear(bool isDelete)
    {
        if (isDelete)
        {            
            DestroyImmediate(gameObject);
            foreach (var building in KeyBuildings.Values)
                Destroy(building.Hud3D.gameObject);
            BuildingMenu.Clear();
            _instance = null;
        }
        else
        {
            Singleton<BuildingManager>.Instance.DoSelectCurrentBuilding();
            if (unconfirmedBuilding)
                ClearUnconfirmedBuilding();
            gameObject.SetActive(false);
        }

        if (ArenaBuilding != null)
        {
            Destroy(ArenaBuilding);
            ArenaBuilding = null;
        }
    }

    public void PurchaseBuilding(string goodsId, int costGold)
    {
        StartCoroutine(PurchaseBuildingRoutine(goodsId, costGold));
    }

    /// <summary>
    /// Waits one frame, then builds a level-1 preview of the shop item's type. It finds the free
    /// block nearest the type's configured start point, wraps it in a dictionary shaped like a
    /// server building entry, and creates it as an unconfirmed building under this transform.
    /// </summary>
    IEnumerator PurchaseBuildingRoutine(string goodsId, int costGold)
    {
        yield return null;

        string buildingType = BuildShopInfo.GetBuildType(goodsId);
        string id = UtilString.GetIdFromTypeLevel(buildingType, 1);
        int size = BuildingInfo.GetSize(id);

        var initPos = BuildingInfo.GetInitVector(UtilString.GetIdFromTypeLevel(buildingType, 1));
        Int2 coor = GetAvailableSpaceForNewBuilding(size, initPos.x, initPos.y, id);
        
        var param = new Dictionary<string, object>
            {
                                { "bldtype", buildingType },
                                { "bldlvl", 1 },
                                { "bldcoor", new List<object>
                                {
                                    coor.x,
                                    coor.y
                                }}
            };

        // Unconfirmed buildings are not passed to InitSingleBuilding, so they never enter the
        // indexes or occupy cells.
        BuildingBase building = BuildingUtil.NewUnconfirmedBuilding(_instance.transform, param);

        if (building == null)
        {
            UtilLog.LogNormal("new building failed when PurchaseBuilding:" + goodsId + "," + costGold);
            yield break;
        }

        Singleton<BuildingManager>.Instance.DoSelectCurrentBuilding();
        string strId = UtilString.GetIdFromTypeLevel(buildingType, 1);
        float attackRadius = FightBuildingDataInfo.GetFloat(strId, "range");

        if (attackRadius > 0){
            if (!unconfirmedBuidingRadius)
            {                

                GameObject prefab = (GameObject)(AssetManager.GetAsset("Building/Widget/OuterAttackRange.prefab", true));

                unconfirmedBuidingRadius = AssetManager.Clone(prefab);
            }

            // The ring is scaled to a diameter, so a range of 5 gives a scale of 10 x 0.1 x 10,
            // raised 0.3 above the preview's origin.
            float rangeSize = attackRadius * 2;
            unconfirmedBuidingRadius.SetActive(true);
            unconfirmedBuidingRadius.transform.localScale = new Vector3(rangeSize, 0.1f, rangeSize);
            unconfirmedBuidingRadius.transform.parent = building.transform;
            unconfirmedBuidingRadius.transform.localPosition = new Vector3(0, 0.3f, 0);
        }

        unconfirmedBuilding = building;
        unconfirmedBuilding.CostGold = costGold;

        // Selecting the preview makes it SelectedBuilding and shows the drag base with the overlap
        // check from ShowBase.
        Select(building);
        BuildingHud.ShowCreateCanelBtn();


        building.FrontShow(true);

        // Moves the camera to the preview so the player sees where it was placed.
        MainCamera.Instance.EaseFocusAt(building.transform.localPosition, 0f, new Vector3(0.5f, 0.5f), 1f);
    }

    public GameObject PurchaseArenaBuilding()
    {
        return BuildingUtil.NewArenaBuilding();
    }

    public int GetCurBuildNumByType(string buildType)
    {
        // Returns 0 for an unregistered type instead of throwing.
        return !TypedBuildings.ContainsKey(buildType) ? 0 : TypedBuildings[buildType].Count;
    }

    /// <summary>
    /// Lists the levels in the type list's order, or an empty list for an unknown type.
    /// </summary>
    public List<int> GetCustBuildLevels(string buildType)
    {
        List<int> lvs = new List<int>();
        if (TypedBuildings.ContainsKey(buildType))
        {
            List<BuildingBase> buildings = TypedBuildings[buildType];
            foreach (BuildingBase building in buildings)
            {
                lvs.Add(building.Level);
            }
        }
        return lvs;
    }

    /// <summary>
    /// 获取rally建筑
    /// </summary>
    /// <returns></returns>
    public List<RallyBuilding> GetRallyBuildings()
    {
        List<RallyBuilding> ids = new List<RallyBuilding>();
        foreach (BuildingBase building in KeyBuildings.Values)
        {
            if (building is RallyBuilding)
            {
                ids.Add(building as RallyBuilding);
            }
        }

        return ids;
    }
    /// <summary>
    /// 获取主城等级
    /// </summary>
    /// <returns></returns>
    public int GetMainCastleLevel()
    {
        if(Sword.TaskManager.IsEditorMode)
        {
            return 0;
        }
        List<int> heads = GetCustBuildLevels("b1001");

        if (heads.Count <= 0)
        {
            UtilLog.LogError("不存在这类建筑！");
            return -1;
        }
        return heads[0];
    }

    //点击后显示拖拽底板
    public void ShowBase(BuildingBase building)
    {
        DraggingBuildingBase.transform.localScale = new Vector3(building.SizeX, 1, building.SizeZ);
        DraggingBuildingBase.transform.localPosition = new Vector3(building.transform.position.x, 0.01f, building.transform.position.z);
        DraggingBuildingBase.renderer.material.mainTextureScale = new Vector2(building.SizeX, building.SizeZ);
        DraggingBuildingBase.renderer.material.color = BuildingConsts.BuildingColor.NORMAL;
        DraggingBuildingBase.SetActive(true);
        ShowBaseStatus(false);

        // Only previews get the visible base and the overlap test. CanReach is set to false on the
        // first overlapping cell and is never set back to true here.
        if (!building.IsUnconfirmed)
        {
            return;
        }

        DraggingBuildingBase.renderer.enabled = true;

        foreach (Int2 coor in building.BoundingArea)
        {
            if (BoundingArea.Contains(coor))
            {
                building.CanReach = false;
                DraggingBuildingBase.renderer.material.color = Color.red;
                break;
            }
        }
    }

    //作用：
    //如果传入值为true，则显示拖拽底板和其他建筑底板，隐藏选中建筑的底座；反之则相反
    public void ShowBaseStatus(bool isMoving)
    {
        DraggingBuildingBase.renderer.enabled = isMoving;
        foreach (BuildingBase elem in KeyBuildings.Values)
        {
            if( (SelectedBuilding is RallyBuilding) ^ (elem is RallyBuilding))
                continue;
            elem.StaticBase.gameObject.SetActive(isMoving && elem != SelectedBuilding);
            
            GameObjectUtil.GetChildByName(elem.gameObject, "BuildBottom").SetActive(!(isMoving && elem == SelectedBuilding));
        }
    }

    //作用：更新当前选中建筑底座位置
    public void UpdateBasePos(Vector3 pos)
    {
        DraggingBuildingBase.transform.localPosition = pos;
    }

    //作用：更新底座显示颜色
    public void UpdateBaseColor(bool canReach)
    {
        DraggingBuildingBase.renderer.material.color = canReach ? BuildingConsts.BuildingColor.NORMAL : Color.red;
    }

    //作用：隐藏建筑底板
    public void HideBase()
    {
        // Hides the dragging base and every registered building's static base. Bottom objects are
        // left as they are.
        DraggingBuildingBase.SetActive(false);

        foreach (BuildingBase building in KeyBuildings.Values)
        {
            building.StaticBase.gameObject.SetActive(false);
        }
    }

    //作用：去除建筑周围占有区域
    public void RemoveSingleBoundingArea(BuildingBase building)
    {
        List<Int2> list = new List<Int2>();

        foreach (Int2 coor in BoundingArea)
        {
            if (!building.BoundingArea.Contains(coor))
            {
                list.Add(coor);
            }
        }
        BoundingArea = list;

        foreach (Int2 coor in building.BoundingArea)
        {
            indexedBuildings.Remove(UtilMap.MakeGridKey(coor.x, coor.y));
        }
    }

    //作用：添加建筑周围占有空间
    public void AddSingleBoundingArea(BuildingBase building)
    {
        // Previews never claim cells, so they cannot block other buildings or be found by
        // GetBuildingByCoor.
        if (building.IsUnconfirmed)
        {
            return;
        }

        BoundingArea.AddRange(building.BoundingArea);

        foreach (Int2 coor in building.BoundingArea)
        {

            int key = UtilMap.MakeGridKey(coor.x, coor.y);
            // Assigns by indexer, so a cell already indexed is overwritten by the later building
            // instead of throwing.
            indexedBuildings[key] = building;
        }
    }
    #endregion

    #region Operation
    /// <summary>
    /// 根据UID获取building
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    public BuildingBase GetBuildingByKey(string uid)
    {
        return KeyBuildings.ContainsKey(uid) ? KeyBuildings[uid] : null;
    }
    /// <summary>
    /// 判断建筑是否可升级
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool IsBuildingCanUpgrade(string type)
    {
        if (!TypedBuildings.ContainsKey(type))
            return false;
        List<BuildingBase> buildings = TypedBuildings[type];
        foreach (BuildingBase building in buildings)
        {
            int levelimit = BuildingInfo.GetInfoLimit(UtilString.GetIdFromTypeLevel(building.Type, building.Level + 1));
            if (Home.Level >= levelimit)
                return true;
        }
        return false;
    }
    /// <summary>
    /// 获取可操作建筑
    /// </summary>
    /// <returns></returns>
    public List<BuildingBase> GetFunctionalBuildingByType(string buildType)
    {
        List<BuildingBase> buildings = new List<BuildingBase>();
        if (TypedBuildings.ContainsKey(buildType))
        {
            List<BuildingBase> targetBuilding = TypedBuildings[buildType];
            foreach (BuildingBase building in targetBuilding)
            {
                if (building.State != BuildingState.Upgrading)
                    buildings.Add(building);
            }
        }
        return buildings;
    }

    /// <summary>
    /// 获取正在升级的建筑
    /// </summary>
    /// <param name="buildType"></param>
    /// <returns></returns>
    public List<BuildingBase> GetUpgradingBuildingsByType(string buildType)
    {
        List<BuildingBase> buildings = new List<BuildingBase>();
        if (TypedBuildings.ContainsKey(buildType))
        {
            List<BuildingBase> targetBuilding = TypedBuildings[buildType];
            foreach (BuildingBase building in targetBuilding)
            {
                if (building.State == BuildingState.Upgrading)
                    buildings.Add(building);
            }
        }
        return buildings;
    }

    /// <summary>
    /// 获取所有正在升级的建筑
    /// </summary>
    /// <returns></returns>
    public List<BuildingBase> GetUpgradingBuildings()
    {
        List<BuildingBase> list = new List<BuildingBase>();
        if (KeyBuildings == null || KeyBuildings.Count <= 0)
        {
            return list;
        }
        foreach (BuildingBase building in KeyBuildings.Values)
        {
            if (building.State == BuildingState.Upgrading)
            {
                list.Add(building);
            }
        }

        return list;
    }


    /// <summary>
    /// 获取剩余升级时间最短的建筑
    /// </summary>
    /// <returns></returns>
    public BuildingBase GetTheUpgradingBuildings()
    {
        BuildingBase theBuilding = null;
        int min = int.MaxValue;
        if (KeyBuildings == null || KeyBuildings.Count <= 0)
        {
            return null;
        }
        foreach (BuildingBase building in KeyBuildings.Values)
        {
            if (building.State == BuildingState.Upgrading)
            {
                int lesTime = building.UpgradeStartTime + building.UpgradeDuration - TimeManager.GetServerTime();
                if (lesTime < min)
                {
                    theBuilding = building;
                    min = lesTime;
                }
            }
        }

        return theBuilding;
    }

    /// <summary>
    /// 根据一个类型获取相应等级最高级的建筑
    /// </summary>
    /// <param name="buildType"></param>
    /// <returns></returns>
    public BuildingBase GetTopLevelBuildingByType(string buildType)
    {
        if (!TypedBuildings.ContainsKey(buildType))
        {
            return null;
        }

        int level = -1;
        BuildingBase outBuilding = null;
        List<BuildingBase> buildings = TypedBuildings[buildType];
        foreach (BuildingBase building in buildings)
        {
            if (building.Level <= level && !building.isClientUpgrading)
            {
                continue;
            }
            level = building.Level;
            outBuilding = building;
        }

        return outBuilding;
    }

    /// <summary>
    /// 根据一个类型获取相应等级最低级的建筑
    /// </summary>
    /// <param name="buildType"></param>
    /// <returns></returns>
    public BuildingBase GetMinLevelBuildingByType(string buildType)
    {
        if (!TypedBuildings.ContainsKey(buildType))
        {
            return null;
        }

        int level = 0;
        BuildingBase outBuilding = null;
        List<BuildingBase> buildings = TypedBuildings[buildType];
        foreach (BuildingBase building in buildings)
        {
            if (level != 0 && building.Level >= level)
            {
                continue;
            }
            level = building.Level;
            outBuilding = building;
        }

        return outBuilding;
    }

    /// <summary>
    /// 获取低于指定level的最高级建筑
    /// </summary>
    /// <param name="buildType"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public BuildingBase GetApproachLevelBuilding(string buildType, int level)
    {
        if (!TypedBuildings.ContainsKey(buildType))
        {
            return null;
        }

        int result = 0;
        BuildingBase outBuilding = null;
        List<BuildingBase> buildings = TypedBuildings[buildType];
        foreach (BuildingBase building in buildings)
        {
            if (building.Level <= result || (building.Level >= level))
            {
                continue;
            }
            result = building.Level;
            outBuilding = building;
        }

        return outBuilding;
    }

    /// <summary>
    /// 获取可收集的资源建筑
    /// </summary>
    /// <param name="buildingType"></param>
    /// <returns></returns>
    public BuildingBase GetCanCollectBuilding(string buildingType)
    {
        if (!TypedBuildings.ContainsKey(buildingType))
        {
            return null;
        }

        foreach (ResourceBuilding building in TypedBuildings[buildingType])
        {
            if (building.CanCollect)
            {
                return building;
            }
        }

        return null;
    }

    /// <summary>
    /// 建筑加入，注册到各个 Building 队列
    /// </summary>
    /// <param name="building"></param>
    public void InitSingleBuilding(BuildingBase building)
    {
        building.gameObject.name = building.UID;

        AddSingleBoundingArea(building);

        if (!KeyBuildings.ContainsKey(building.UID))
        {
            KeyBuildings.Add(building.UID, building);
        }

        if (TypedBuildings.ContainsKey(building.Type))
        {

            TypedBuildings[building.Type].Add(building);
        }
        else
        {

            List<BuildingBase> buildings = new List<BuildingBase> { building };
            TypedBuildings.Add(building.Type, buildings);
        }
        if (building.Type == "b1001")
        {
            Home = building;
            // Registering a home building also starts the crystal farmer.
            FarmerCrystal.StartFarmer();
        }
        else if (building.Type == "b1020")
        {
            Alliance = building;
        }
        else if (building.Type == "b1014")
        {
            FusionResearcher = building;
        }
        if (BaseMissionGuide.Instance != null)
        {
            BaseMissionGuide.Instance.OnNewBuildingCreated(building.Type);
        }
        // Runs after the building is in TypedBuildings, so a new resource building immediately
        // gets its share of the stored totals.
        UpdateResourceBuildingsState();

        // While a fight is being exited, new buildings are parented under the animation root at
        // height 0.2 with their HUD hidden. ResetBuildingsParent puts them back under this
        // transform and reshows the HUD.
        if (FightCtrl.IsExitingFight)
        {
            building.transform.parent = StaticShowLoading.BuildingParentDuringAnimation;
            building.transform.localPosition = new Vector3(building.transform.localPosition.x, 0.2f, building.transform.localPosition.z);
            if (building.Hud3D)
                building.Hud3D.gameObject.SetActive(false);
        }
    }

    //同步建筑坐标
    private void SyncBuildingCoor(string key, int x, int y)
    {
        if (!KeyBuildings.ContainsKey(key))
        {
            SingletonMonoBehaviour<OuterCityCtrl>.Instance.UpdateBuildingCoor(key, new Int2(x, y));
            return;
        }
        BuildingBase building = KeyBuildings[key];
        if (building.IsDragging)
        {
            return;
        }
        building.UpdateCoor(new Int2(x, y));
    }

    /// <summary>
    /// 根据一个坐标获取所在格子的building
    /// </summary>
    /// <param name="coor"></param>
    /// <returns></returns>
    public BuildingBase GetBuildingByCoor(Int2 coor)
    {
        // The try only covers an indexer that runs after ContainsKey, so a missing cell normally
        // returns null through the else branch.
        int key = UtilMap.MakeGridKey(coor.x, coor.y);
        try
        {
            if (indexedBuildings.ContainsKey(key))
                return indexedBuildings[key];
            else
                return null;
        }
        catch (KeyNotFoundException e)
        {
            Debug.LogError(e);
            return null;
        }
    }

    /// <summary>
    /// [0]hitPos为手指点击点向里最接近非地面物体的点，hitBuilding为hitPos所在的格子对应的建筑内对象
    /// [1]hitBuilding则是手指点击穿透的多个物体列表中非地板非空的物体
    /// </summary>
    /// <param name="fingerPos"></param>
    /// <param name="hitPos"></param>
    /// <param name="hitBuilding"></param>
    public bool GetHitInfo(Vector2 fingerPos, out Vector3 hitPos, out BuildingBase hitBuilding)
    {

        Ray ray = Camera.main.ScreenPointToRay(new Vector3(fingerPos.x, fingerPos.y, 0)); // fingerPos is a Vector2
        RaycastHit[] hits = Physics.RaycastAll(ray);
        hitBuilding = null;
        hitPos = Vector3.zero;
        bool isHited = false;
        foreach (RaycastHit hit in hits)
        {
            if (FunctionConfig.IsNewRally && !Sword.TaskManager.IsEditorMode)
            {
                if (hit.collider.gameObject.CompareTag("BuildArea"))
                {
                    hitPos = hit.point;
                    isHited = true;
                    break;
                }
                if (hit.collider.gameObject.CompareTag("OuterBuildArea"))
                {
                    hitPos = hit.point;
                    isHited = true;
                    break;
                }
            }
            else
            {
                if (hit.collider.gameObject.CompareTag("BuildArea"))
                {
                    hitPos = hit.point;
                    isHited = true;
                    break;
                }
            }
        }
        if (!isHited)
        {
            hitPos = Vector3.zero;
            return false;
        }

        BuildingBase building;
        foreach (RaycastHit hit in hits)
        {
            building = hit.collider.gameObject.GetComponent<BuildingBase>();
            if (building && building == SelectedBuilding)
            {
                hitBuilding = building;
                Debug.LogError("Building " + hitBuilding);
                return true;
            }
        }

        // The cell is the floor of the hit point's x and z, so a hit at (12.7, 0, 30.2) looks up
        // cell (12, 30).
        Int2 coor = new Int2(Mathf.FloorToInt(hitPos.x), Mathf.FloorToInt(hitPos.z));
        building = GetBuildingByCoor(coor);
        if (building != null)
        {
            hitBuilding = building;
            return true;
        }
        else
        {
            foreach (RaycastHit hit in hits)
            {
                building = hit.collider.gameObject.GetComponent<BuildingBase>();
                if (building)
                {
                    hitBuilding = building;
                    return true;
                }
            }
            hitBuilding = null;
            return true;
        }
    }

    /// <summary>
    /// Returns the first hit collider that carries a Sundries component, in RaycastAll's order, and
    /// false when there is none.
    /// </summary>
    public static bool GetHitSundriesInfo(Vector2 fingerPos, out Sundries sundry)
    {

        Ray ray = Camera.main.ScreenPointToRay(new Vector3(fingerPos.x, fingerPos.y, 0)); // fingerPos is a Vector2
        RaycastHit[] hits = Physics.RaycastAll(ray);
        sundry = null;

        Sundries sun;
        foreach (RaycastHit hit in hits)
        {
            sun = hit.collider.gameObject.GetComponent<Sundries>();
            if (sun != null)
            {
                sundry = sun;
                return true;
            }
        }
        sundry = null;
        return false;
    }


    /// <summary>
    /// 单击
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    bool OnTap(object param)
    {
        if (FightCtrl.IsExitingFight)
        {
            return false;
        }
        //ui被Touch了
        if (UIManager.IsUITouched())
        {
            if (Singleton<GuideModel>.Instance.StateGuide == GuideModel.NewbieState.Running)
            {
                return false;
            }
            //当强引导的时候，需要执行ui操作
            if (BaseMissionGuide.IsForceGuide())
            {
                return false;
            }

            //是否主引导发起的点击事件
            if (UICamera.hoveredObject != null && !BaseMissionGuide.ShouldClickResponse(UICamera.hoveredObject.transform))
            {
                return false;
            }
            if (UICamera.selectedObject != null && !BaseMissionGuide.ShouldClickResponse(UICamera.selectedObject.transform))
            {
                return false;
            }
            if (CompletedImmediately.GetFollowup() == CompletedImmediately.FollowUp.Create)
            {
                return false;
            }
            if (Singleton<ViewMgr>.Instance.IsOpen(typeof(RallyPanel).Name))
            {
                return false;
            }

            ClearUnconfirmedBuilding();
            return false;
        }


        if (!IsCanTouched)
        {
            return false;
        }

        // The gesture payload is a list whose second element is the screen position as a Vector2,
        // the same layout that ExtractFingerParam reads.
        List<object> args = (List<object>)param;
        Vector2 fingerPos = (Vector2)args[1];
        Vector3 hitPos;
        BuildingBase hitBuilding = null;
        bool triggered = GetHitInfo(fingerPos, out hitPos, out hitBuilding);

        Sundries sund = null;
        // Any tap that misses a sundry closes the sundries popup, even when the tap goes on to
        // select a building.
        GetHitSundriesInfo(fingerPos, out sund);
        if (sund == null)
        {
            SundriesUI.Close();
        }

        
        // While a preview exists or a building is being dragged, a tap changes nothing further.
        if (unconfirmedBuilding)
        {
           return true;
        }
            
        if (IsMovingBuilding)
        {
            return true;
        }
        
        if (!BaseMissionGuide.ShouldClickResponse(hitBuilding == null ? null : hitBuilding.transform))
        {
            return true;
        }
        // A tap on empty ground deselects the current building, saving its coordinates first in
        // editor mode. With nothing selected, it plays the touch effect instead.
        if (!triggered || hitBuilding == null)
        {
            //快速编辑模式下dosave
            if (null != SelectedBuilding)
            {
                if(Sword.TaskManager.IsEditorMode)
                   SelectedBuilding.UpdateCoor();
                Singleton<BuildingManager>.Instance.DoSelectCurrentBuilding();
                SelectedBuilding = null;
            }
            else
            {
                if (SingletonMonoBehaviour<TouchEffectComp>.Instance)
                    SingletonMonoBehaviour<TouchEffectComp>.Instance.Touch(fingerPos);  
            }
            return triggered;
        }
        if (hitBuilding == null)
            if (SingletonMonoBehaviour<TouchEffectComp>.Instance)
                SingletonMonoBehaviour<TouchEffectComp>.Instance.Touch(fingerPos);

        // Collect
        if (hitBuilding is ResourceBuilding && ((ResourceBuilding)hitBuilding).CanCollect)
        {
            bool collected = ((ResourceBuilding)hitBuilding).Collect(true);
            if (collected)
                return false;
        }

        // Click on center to be selected
        if (hitBuilding == SelectedBuilding)
            return true;
        // Deselect earlier
        if (SelectedBuilding != null)
        {
            if (Sword.TaskManager.IsEditorMode)
                SelectedBuilding.UpdateCoor();
            Singleton<BuildingManager>.Instance.DoSelectCurrentBuilding();
        }
            
        // Select new
        Select(hitBuilding);


        return true;
    }

    #region 建筑移动

    //-------------------------------------------------------------------------------------
    bool OnDragBegin(object param)
    {
        if (FightCtrl.IsExitingFight)
        {
            return false;
        }
        //是否主引导的 drag
        if (!BaseMissionGuide.ShouldDragResponse())
        {
            return false;
        }
        if (DisableDrag)
        {
            return false;
        }

        if (UIManager.IsUITouched())
        {
            return false;
        }
        if (unconfirmedBuilding)
        {
            return UnconfirmedBuildingDragBegin(param);
        }

        if (!SelectedBuilding)
        {
            return false;
        }


        if (!IsCanTouched)
        {
            return false;
        }

        Int2 coor = (Int2)ExtractFingerParam(param)[0];

        if (!SelectedBuilding.BoundingArea.Contains(coor))
        {
            return false;
        }

        IsMovingBuilding = true;
        // Cells are freed only when the building is not already dragging, so a repeated begin does
        // not strip them twice.
        if (!SelectedBuilding.IsDragging)
        {
            RemoveSingleBoundingArea(SelectedBuilding);
        }

        SelectedBuilding.MoveBegin();
        return true;
    }

    //拖动未确认的新建筑
    bool UnconfirmedBuildingDragBegin(object param)
    {

        Int2 coor = (Int2)ExtractFingerParam(param)[0];

        if (!unconfirmedBuilding.BoundingArea.Contains(coor))
        {
            return false;
        }

        IsMovingBuilding = true;
        unconfirmedBuilding.MoveBegin();
        return true;
    }

    //-------------------------------------------------------------------------------------------
    bool OnDragMove(object param)
    {
        if (FightCtrl.IsExitingFight)
        {
            return false;
        }

        if (!BaseMissionGuide.ShouldDragResponse())
        {
            return false;
        }
        if (DisableDrag)
        {
            return false;
        }

        if (UIManager.IsUITouched())
        {
            return false;
        }
        if (SelectedBuilding == null || !IsMovingBuilding)
        {
            return false;
        }

        Vector3 pos3D = (Vector3)ExtractFingerParam(param)[1];
        SelectedBuilding.MovingTo(pos3D);
        return true;
    }

    //-------------------------------------------------------------------------------------------------
    bool OnDragEnd(object param)
    {
        if (FightCtrl.IsExitingFight)
        {
            return false;
        }
        if (!BaseMissionGuide.ShouldDragResponse())
        {
            return false;
        }
        if (DisableDrag)
        {
            return false;
        }
        if (unconfirmedBuilding)
        {
            return UnconfirmedBuildingDragEnd(param);
        }

        if (SelectedBuilding == null || !IsMovingBuilding)
        {
            return false;
        }

        IsMovingBuilding = false;
        SelectedBuilding.MoveEnd();

        return true;
    }

    /// <summary>
    /// Ends a preview drag only if one was started by UnconfirmedBuildingDragBegin.
    /// </summary>
    bool UnconfirmedBuildingDragEnd(object param)
    {
        if (!IsMovingBuilding)
        {
            return false;
        }
        IsMovingBuilding = false;
        unconfirmedBuilding.MoveEnd();

        return true;
    }
    #endregion

    #region 底座基础功能
    /// <summary>
    /// Clones the base prefab once per Init, parents it under this controller, hides it, and puts
    /// its whole hierarchy on the Default layer.
    /// </summary>
    void InitBase()
    {
        GameObject prefab = (GameObject)(AssetManager.GetAsset("Building/BuildingBase.prefab", true));
        DraggingBuildingBase = AssetManager.Clone(prefab);
        DraggingBuildingBase.transform.parent = transform;
        DraggingBuildingBase.name = "BuildingBase";
        DraggingBuildingBase.SetActive(false);

        string layerName = "Default";
        int defLayer = LayerMask.NameToLayer(layerName);
        UtilUnity.SetLayerRecursive(DraggingBuildingBase.transform, defLayer);
    }

    /// <summary>
    /// Returns the finger's ground cell and its 3D point. A ground point of (3.6, 0, -0.2) gives
    /// cell (3, -1), since FloorToInt rounds toward negative infinity.
    /// </summary>
    object[] ExtractFingerParam(object param)
    {
        List<object> args = (List<object>)param;
        Vector2 fingerPos = (Vector2)args[1];
        Vector3 pos3D = MainCamera.Instance.GetEyesightPos(fingerPos);
        return new object[] { new Int2(Mathf.FloorToInt(pos3D.x), Mathf.FloorToInt(pos3D.z)), pos3D };

    }
    #endregion

    #region 获取可占用空间

    /// <summary>
    /// 获取对建筑所需的占位空间
    /// </summary>
    /// <param name="size"></param>
    /// <returns></returns>
    public Int2 GetAvailableSpaceForNewBuilding(int size)
    {
        float timer = Time.realtimeSinceStartup;
        List<Int2> list = new List<Int2>();
        // With size 3, block origins are 0, 3, ..., 69, so the last block also checks cells 70 and
        // 71.
        for (int i = 0; i < 70; i += size)
        {
            for (int j = 0; j < 70; j += size)
            {
                bool isUsed = true;
                for (int j1 = j; j1 < j + size; j1++)
                {
                    for (int i1 = i; i1 < i + size; i1++)
                    {
                        int key = UtilMap.MakeGridKey(j1, i1);
                        if (!indexedBuildings.ContainsKey(key))
                        {
                            continue;
                        }
                        isUsed = false;
                        break;
                    }
                    if (!isUsed)
                    {
                        break;
                    }
                }
                if (isUsed)
                {
                    list.Add(new Int2(j, i));
                }
            }
        }

        Int2 result = new Int2(Map.CenterCoor.x, Map.CenterCoor.y);
        float rm = 100000;
        foreach (Int2 coor in list)
        {
            float re = Int2.DistanceToCenter(coor);
            if (!(re < rm))
            {
                continue;
            }
            rm = re;
            result = coor;
        }
        UtilLog.LogWarning(string.Format("Cost {0}", Time.realtimeSinceStartup - timer));
        return result;
    }

    /// <summary>
    /// 获取对建筑所需的占位空间
    /// </summary>
    /// <param name="size">一边尺寸</param>
    /// <param name="startX">开始点X</param>
    /// <param name="startY">开始点Y</param>
    /// <param name="id">建筑篮子id</param>
    /// <returns></returns>
    public Int2 GetAvailableSpaceForNewBuilding(int size, float startX, float startY, string id)
    {
        float timer = Time.realtimeSinceStartup;
        List<Int2> list = new List<Int2>();
        Int2 result = new Int2((int)startX, (int)startY);

        //起始
        int minX = Map.GetMinX(id);
        int maxX = Map.GetMaxX(id);
        int minY = Map.GetMinY(id);
        int maxY = Map.GetMaxY(id);

        Sword.BuildingAreaType buildingAreaType = BuildingInfo.GetBuildingArea(id);
        //存储建筑要占的所有点
        List<Int2> needUseCoors = new List<Int2>();
        // Block origins are minX and minY plus multiples of size. The early return fires only when
        // the start point lies on that lattice, for example minX 10 with size 2 can match x 12 but
        // never x 13.
        for (int i = minY; i < maxY; i += size)
        {
            for (int j = minX; j < maxX; j += size)
            {
                bool isFine = true;
                // Cleared for each candidate block. After an early break it holds a partial block,
                // but it is only passed to CheckArea when every cell passed.
                needUseCoors.Clear();
                for (int j1 = j; j1 < j + size; j1++)
                {
                    for (int i1 = i; i1 < i + size; i1++)
                    {
                        needUseCoors.Add(new Int2(j1, i1));
                        int key = UtilMap.MakeGridKey(j1, i1);
                        if (!indexedBuildings.ContainsKey(key) && Map.IsValidNew(j1, i1, id))
                        {
                            continue;
                        }
                        isFine = false;
                        break;
                    }
                    if (!isFine)
                    {
                        break;
                    }
                }
                if (isFine)
                {
                    bool isMatchedArea = Map.CheckArea(needUseCoors, buildingAreaType);
                    if (isMatchedArea)
                    {                       
                        if (j == (int)result.x && i == (int)result.y)
                        {
                            return result;//先满足后续建筑;对应的建筑有两个以上所以才还有点相同
                        }
                        else
                        {
                            list.Add(new Int2(j, i));
                        }
                    }
                }
            }
        }

        float min = 100000;
        foreach (Int2 coor in list)
        {
            float re = Int2.DistanceToCenter(coor, startX, startY);
            if (!(re < min))
            {
                continue;
            }
            min = re;
            result = coor;
        }
        UtilLog.LogWarning(string.Format("Cost {0}", Time.realtimeSinceStartup - timer));
        return result;
    }

    #endregion

    /// <summary>
    /// Removes the building from the uid and type indexes and drops an empty type list. It clears
    /// the role reference for its type, but leaves its grid cells and game object alone. An
    /// unregistered type throws from the TypedBuildings indexer.
    /// </summary>
    public void DeleteBuilding(BuildingBase building)
    {
        KeyBuildings.Remove(building.UID);
        TypedBuildings[building.Type].Remove(building);
        if (TypedBuildings[building.Type].Count == 0)
        {
            TypedBuildings.Remove(building.Type);
        }
        if (building.Type == "b1001")
        {
            Home = null;
        }
        else if (building.Type == "b1020")
        {
            Alliance = null;
        }
        else if (building.Type == "b1014")
        {
            FusionResearcher = null;
        }
    }
    #endregion

    #region Select
    /// <summary>
    /// Created by Init on the main scene and destroyed by Clear.
    /// </summary>
    private GameObject ArenaBuilding;

    /// <summary>
    /// A pending preview takes priority over the normal selection. It returns null when neither
    /// exists or the controller is gone.
    /// </summary>
    public static BuildingBase GetSelectedBuilding()
    {
        if (_instance == null)
        {
            return null;
        }
        if (_instance.unconfirmedBuilding != null)
        {
            return _instance.unconfirmedBuilding;
        }
        else if (_instance.SelectedBuilding != null)
        {
            return _instance.SelectedBuilding;
        }
        return null;
    }

    public static void UnselectCurBuilding()
    {
        if (Instance == null)
        {
            return;
        }
        if (Instance.SelectedBuilding == null)
        {
            return;
        }
        Singleton<BuildingManager>.Instance.DoSelectCurrentBuilding();
        Instance.SelectedBuilding = null;
    }

    /// <summary>
    /// 返回true则为可操作，返回false则为已达建造队列上限
    /// </summary>
    /// <param name="type"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static bool CanCreateOrUpgradeBuild(string type ,int level)
    {
        int count = _instance.GetUpgradingBuildings().Count;
        int num = Sword.Singleton<BuildingQueueModel>.Instance.TotalCountBySelectingBuilding(type, level);

        return count < num;
    }
    #endregion

    /// <summary>
    /// 更新资源建筑的状态,用获得的资源改变建筑中资源的储量
    /// </summary>
    public static void UpdateResourceBuildingsState()
    {
        if (Instance == null || Singleton<UserData>.Instance == null)
        {
            return;
        }
        var mines = GetBuildingsByType("b1004");
        // Sorting the list from GetBuildingsByType reorders the live type list in TypedBuildings.
        mines.Sort((b1, b2) => { return b1.CreatedTime.CompareTo(b2.CreatedTime); });
        var preCash = Singleton<UserData>.Instance.GetMineral();
        foreach (var mine in mines)
        {
            if (preCash <= 0)
            {
                break;
            }
            var pc = (ResourceBuilding)mine;
            if (pc.Capacity >= preCash)
            {
                pc.Resources[CapacityType.Mineral] = preCash;
            }
            else
            {
                pc.Resources[CapacityType.Mineral] = pc.Capacity;
            }
            preCash -= pc.Resources[CapacityType.Mineral];

            pc.UpdateCapacityState();
        }


        var mines2 = GetBuildingsByType("b1005");
        mines2.Sort((b1, b2) => { return b1.CreatedTime.CompareTo(b2.CreatedTime); });
        var preMine = Singleton<UserData>.Instance.GetGas();
        foreach (var mine2 in mines2)
        {
            if (preMine <= 0)
            {
                break;
            }
            var pc = (ResourceBuilding)mine2;
            if (pc.Capacity >= preMine)
            {
                pc.Resources[CapacityType.Gas] = preMine;
            }
            else
            {
                pc.Resources[CapacityType.Gas] = pc.Capacity;
            }
            preMine -= pc.Resources[CapacityType.Gas];

            pc.UpdateCapacityState();
        }

        var mines3 = GetBuildingsByType("b1006");
        mines3.Sort((b1, b2) => { return b1.CreatedTime.CompareTo(b2.CreatedTime); });
        var preMine2 = Singleton<UserData>.Instance.GetDarkMatter();
        foreach (var mine2 in mines3)
        {
            if (preMine2 <= 0)
            {
                break;
            }
            var pc = (ResourceBuilding)mine2;
            if (pc.Capacity >= preMine2)
            {
                pc.Resources[CapacityType.DarkMatter] = preMine2;
            }
            else
            {
                pc.Resources[CapacityType.DarkMatter] = pc.Capacity;
            }
            preMine2 -= pc.Resources[CapacityType.DarkMatter];

            pc.UpdateCapacityState();
        }
    }

    /// <summary>
    /// 恢复建筑原来的parent为this
    /// </summary>
    public static void ResetBuildingsParent()
    {
        if (Instance == null)
        {
            return;
        }
        foreach (var kv in Instance.KeyBuildings)
        {
            kv.Value.transform.parent = Instance.transform;
            if (kv.Value.Hud3D)
                kv.Value.Hud3D.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 获取主城一个容量上限
    /// </summary>
    /// <param name="type">Resource Type</param>
    /// <returns></returns>
   public static int GetHomeCapacity(CapacityType type)
    {
        if (Instance == null || Instance.Home == null)
        {
            return 0;
        }
        if (type == CapacityType.Mineral)
        {
            return BuildingInfo.GetCapacity(Instance.Home.ID);
        }
        return BuildingInfo.GetCapacity(Instance.Home.ID, type);
    }

    /// <summary>
    /// 获取一个矿石收集建筑
    /// </summary>
    /// <returns></returns>
    public static BuildingBase GetMineralCollet()
    {
        if (Instance != null && Instance.TypedBuildings.ContainsKey("b1022"))
        {
            var list = Instance.TypedBuildings["b1022"];
            if (list.Count > 0)
            {
                return list[0];
            }
        }
        return null;
    }

    #region 获得主城/或所有城内建筑、市集容量总和；娶回当前容量
    /// <summary>
    /// 获取当前资源总容量,总容量
    /// </summary>
    /// <returns></returns>
    public static int GetMineralTotalCapacity()
    {
        return Sword.Singleton<Sword.BuildingModel>.Instance.GetTotalGapacity(CapacityType.Mineral);
    }

    /// <summary>
    /// 获取当前气体资源总容量,总容量
    /// </summary>
    /// <returns></returns>
    public static int GetGasTotalCapacity()
    {
        return Sword.Singleton<Sword.BuildingModel>.Instance.GetTotalGapacity(CapacityType.Gas);
    }

    /// <summary>
    /// 获取当前暗物质总容量,总容量
    /// </summary>
    /// <returns></returns>
    public static int GetDarkMatterTotalCapacity()
    {
        return Sword.Singleton<Sword.BuildingModel>.Instance.GetTotalGapacity(CapacityType.DarkMatter);
    }


    /// <summary>
    /// Builds and registers a scene building straight from model data, in the same order as the
    /// new-building branch of UpdateInnerBuilding. It skips the animation and loading handling, and
    /// it needs _instance to be set.
    /// </summary>
    public static void CreateNewbuilding(Sword.IBuildingData buildingData)
    {
        BuildingBase building = BuildingUtil.NewBuilding(_instance.transform, buildingData.GetData());
        if (building == null)
        {
            return;
        }
        building.UID = buildingData.UID;
        _instance.InitSingleBuilding(building);
        building.OnFinishInited();
    }
    #endregion
}
