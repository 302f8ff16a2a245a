/*
 * Creates, refreshes and decorates city building GameObjects from dictionaries keyed "bldtype",
 * "bldlvl" and "bldcoor", plus optional timing and research fields. The main NewBuilding path
 * clones the building prefab and creates a 3D HUD under the shared 3D UI panel. It adds a
 * "StaticBase" child and attaches a BuildingBase subclass chosen by category, then copies the
 * dictionary fields through UpdateDynamicProperties. It then runs InitStaticProperties, Init and
 * UpdateState before registering the building with the obstacle and occlusion systems. The
 * unconfirmed and visit variants run reduced versions of the same path, and UpdateBuilding repeats
 * its middle steps on an existing building. Static state is shared across calls: a cached 3D UI
 * panel transform and a single selection-effect object that is re-parented to whichever building
 * is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using Sword;

public class BuildingUtil
{
    /// <summary>
    /// Prefab cloned under each confirmed or visited building as its "StaticBase" child.
    /// </summary>
    public const string ASSET_PATH_BUILD_BASE = "Building/BuildingBase.prefab";
    /// <summary>
    /// Prefab used only by AddBuildBase for the "BuildBottom" child.
    /// </summary>
    public const string ASSET_PATH_BUILD_BOTTOM = "Building/buildBase.prefab";
    public const string ASSET_PATH_SELECT_EFFECT = "Effect/A_new/Buildingxuanzhong_sl.prefab";
    /// <summary>
    /// One shared instance, created on the first ShowSelectEffect call and then moved between
    /// buildings instead of being cloned again.
    /// </summary>
    public static GameObject SelectEffect = null;
    static Quaternion rot = Quaternion.identity;

    private static Dictionary<string, CapacityType> ResourceTypeMap = new Dictionary<string, CapacityType>
    {
        { "cash", CapacityType.cash },
        { "mine", CapacityType.mine },
        { "dark", CapacityType.dark },
    };

    /// <summary>
    /// Cache filled by the UIPanel3d getter, or inline by NewBuilding, NewArenaBuilding and
    /// NewVisitBuilding, so the scene search runs once.
    /// </summary>
    private static Transform uiPanel3d = null;
    public static Transform UIPanel3d
    {
        get
        {
            // Unity's overloaded null check is also true for a destroyed Transform, so a panel
            // destroyed with its scene is looked up again on the next access.
            if (uiPanel3d == null)
            {
                GameObject uiCameraObj = UIManager.Find("3dUiRoot");
                uiPanel3d = uiCameraObj.transform.Find("3dUiPanel");
            }
            return uiPanel3d;
        }
    }

    /// <summary>
    /// 创建建筑物体（服务器没有新建的）
    /// </summary>
    /// <param name="parent">Parent.</param>
    /// <param name="info">Info.</param>
    public static BuildingBase NewBuilding(Transform parent, BuildingEditInfo info)
    {
        // Builds the same dictionary shape the dictionary overload reads, so both creation paths
        // share one implementation. The type comes from the ID, the level from info, and the
        // coordinate from the first free space that fits a footprint of width SizeX.
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["bldtype"] = UtilString.GetTypeFromId(info.ID);
        data["bldlvl"] = info.Level;
        Int2 availableCoor = CityBuildingCtrl.Instance.GetAvailableSpaceForNewBuilding(info.SizeX);
        data["bldcoor"] = new List<object>() { availableCoor.x, availableCoor.y };

        BuildingBase building = NewBuilding(parent, data);
        // The coordinate was chosen here rather than supplied in the data, so UpdateCoor runs once
        // the component exists.
        building.UpdateCoor();

        return building;
    }
    
    /// <summary>
    /// 创建建筑物体
    /// </summary>
    /// <param name="parent">Parent.</param>
    /// <param name="data">Data.</param>
    public static BuildingBase NewBuilding(Transform parent, Dictionary<string, object> data)
    {
        // "bldtype" must be a string, and "bldcoor" must be a List<object> with at least two
        // numeric entries.
        string type = (string)data["bldtype"];
        int level = System.Convert.ToInt32(data["bldlvl"]);
        // Level 0 is looked up as level 1, so an unbuilt building still resolves to a config ID.
        // The level stored on the building, set later by UpdateDynamicProperties, stays 0.
        string id = UtilString.GetIdFromTypeLevel(type, level == 0 ? level + 1 : level);
        // A non-positive configured size makes the method return null before any object is
        // created.
        if (BuildingInfo.GetSize(id) <= 0)
        {
            return null;
        }
        List<object> coors = (List<object>) data["bldcoor"];
        int x = System.Convert.ToInt32(coors[0]);
        int y = System.Convert.ToInt32(coors[1]);

        BuildingCategory category = BuildingInfo.GetCategory(id);
        GameObject go = null;
        //创建模型父节点
        string resPath = BuildingInfo.GetResourceId(id);
       
        // An empty resource ID yields a bare GameObject named after the ID. Otherwise the prefab
        // "Building/<resId>.prefab" must load, or the method returns null.
        if (!string.IsNullOrEmpty(resPath))
        {
            GameObject resPrefab = null;
            resPrefab = (GameObject)AssetManager.GetAsset(GetBuildingPrefabPath(resPath));
            if (!resPrefab)
            {
                return null;
            }
            go = AssetManager.Clone(resPrefab);
        }
        else
        {
            go = new GameObject(id);
        }
        go.tag = "Building";
        go.transform.parent = parent;

        //绑定头顶UI信息
        GameObject huUipPrefab = null;
        if (huUipPrefab == null)
        {
            // The HUD prefab is loaded from "Building/3DBuildingHud.prefab".
            huUipPrefab = (GameObject)AssetManager.GetAsset(GetBuildingPrefabPath("3DBuildingHud"));
        }
        if (!huUipPrefab)
        {
            return null;
        }
        // The HUD is parented to the shared 3D UI panel, not to the building, and it is named
        // after the building's config ID.
        GameObject ui3Dinfo = AssetManager.Clone(huUipPrefab);
        if(uiPanel3d == null)
        {
            GameObject uiCameraObj = UIManager.Find("3dUiRoot");
            uiPanel3d = uiCameraObj.transform.Find("3dUiPanel");
        }
        ui3Dinfo.transform.parent = uiPanel3d;
        ui3Dinfo.name = id;

        //建筑底座效果
        GameObject buildBasePrefab = (GameObject)AssetManager.GetAsset(ASSET_PATH_BUILD_BASE);
        GameObject staticBase = AssetManager.Clone(buildBasePrefab);
        staticBase.name = "StaticBase";
        staticBase.transform.parent = go.transform;
        // Destroy is deferred to the end of the frame, so the "Guangquan" child still exists
        // during the rest of this call.
        GameObject.Destroy(staticBase.transform.FindChild("Guangquan").gameObject);

        BuildingBase b;
        bool isOuterBld = BuildingInfo.IsOuterBuilding(id);
        // With IsNewRally on, any ID containing "b3004" gets RallyBuilding. Every other case picks
        // the component by category, and unknown categories fall back to plain BuildingBase.
        if (FunctionConfig.IsNewRally)
        {
            if (id.Contains("b3004"))
            {
                b = go.AddComponent<Sword.RallyBuilding>();
            }
            else
            {
                switch (category)
                {
                    case BuildingCategory.Decoration:
                        b = go.AddComponent<DecorationBuilding>();
                        break;
                    case BuildingCategory.Normal:
                        b = go.AddComponent<NormalBuilding>();
                        break;
                    case BuildingCategory.Resource:
                        b = go.AddComponent<ResourceBuilding>();
                        break;
                    case BuildingCategory.Defense:
                        b = go.AddComponent<DefenseBuilding>();
                        break;
                    case BuildingCategory.Military:
                        b = go.AddComponent<MilitaryBuilding>();
                        break;
                    default:
                        b = go.AddComponent<BuildingBase>();
                        break;
                }
            }
        }
        else
        {
            switch (category)
            {
                case BuildingCategory.Decoration:
                    b = go.AddComponent<DecorationBuilding>();
                    break;
                case BuildingCategory.Normal:
                    b = go.AddComponent<NormalBuilding>();
                    break;
                case BuildingCategory.Resource:
                    b = go.AddComponent<ResourceBuilding>();
                    break;
                case BuildingCategory.Defense:
                    b = go.AddComponent<DefenseBuilding>();
                    break;
                case BuildingCategory.Military:
                    b = go.AddComponent<MilitaryBuilding>();
                    break;
                default:
                    b = go.AddComponent<BuildingBase>();
                    break;
            }
        }
        b.Type = type;
        b.Category = category;
        b.IsDragging = false;
        b.Hud3D = ui3Dinfo.transform;
        // The finger tip is found anywhere under the HUD. InitFingerTip then removes it for most
        // types.
        b.FingerTip = b.Hud3D.GetComponentInChildren<BuildingFingerTip>();
        InitFingerTip(b);
        b.MianFeiBtn = ui3Dinfo.transform.Find("MianFeiBtn");

        b.CountDown = ui3Dinfo.transform.Find("CountDown");
        b.FullIndicator = ui3Dinfo.transform.Find("FullIndicator");
        b.ResourceCollectionIcon = ui3Dinfo.transform.Find("ResourceCollectionIcon");
        b.UpgradeTipArrowIcon = ui3Dinfo.transform.Find("UpradeTipArrow");
		b.HudTips = null;
        b.StaticBase = staticBase.transform;

        // The HUD indicators and the base start hidden. UpgradeTipArrowIcon is left in its prefab
        // state.
        b.MianFeiBtn.gameObject.SetActive(false);
        b.CountDown.gameObject.SetActive(false);
        b.ResourceCollectionIcon.gameObject.SetActive(false);
        b.FullIndicator.gameObject.SetActive(false);
        b.StaticBase.gameObject.SetActive(false);

        // Fields from the dictionary are applied first. Then InitStaticProperties and Init run
        // with the grid coordinate, and then UpdateState. SizeX is read for the obstacle only
        // after all of these.
        UpdateDynamicProperties(b, data);

        b.InitStaticProperties();
        b.Init(new Int2(x, y));
        b.UpdateState();
        Obstacle.AddBuildObstacle(b.transform, b.SizeX);
        // r is half the footprint width. For example, SizeX 6 gives r = 3, so the arrow sits at
        // local (2.2, 0.5 − icon world y, −2.2).
        float r = b.SizeX / 2.0f;
        b.UpgradeTipArrowIcon.localPosition = new Vector3(r-0.8f, -b.ResourceCollectionIcon.position.y + 0.5f, -r+0.8f);

        // The building's SetOcclusionVisible method is handed to the occlusion manager as its
        // callback.
        OcclusionManager.Instance.AddItem(b.gameObject, b.SetOcclusionVisible);
        return b;
    }

    /// <summary>
    /// Keeps the finger tip only for types "b1013", "b1012" and "b1007". Every other type destroys
    /// it.
    /// </summary>
    private static void InitFingerTip(BuildingBase build)
    {
        switch (build.Type)
        {
            case "b1013":
            case "b1012":
            case "b1007":
                break;
            default:
                GameObjectUtil.DestroySelf(build.FingerTip);
                break;
        }
    }

    /// <summary>
    /// 创建没确认的新建筑物体
    /// </summary>
    /// <param name="parent">Parent.</param>
    /// <param name="building">Building.</param>
    public static BuildingBase NewUnconfirmedBuilding(Transform parent, Dictionary<string, object> building)
    {
        // Unlike NewBuilding, this variant does no size check and creates no HUD or base. It
        // always adds plain BuildingBase, flagged as unconfirmed and dragging. It skips
        // UpdateDynamicProperties, so level and timing fields keep their component defaults, and
        // it adds no obstacle.
        string type = (string)building["bldtype"];
        int level = System.Convert.ToInt32(building["bldlvl"]);
        string id = UtilString.GetIdFromTypeLevel(type, level == 0 ? level + 1 : level);
        List<object> coors = (List<object>) building["bldcoor"];
        int x = System.Convert.ToInt32(coors[0]);
        int y = System.Convert.ToInt32(coors[1]);

        //创建模型父节点
        string resId = BuildingInfo.GetResourceId(id);
        string path = GetBuildingPrefabPath(resId);
        GameObject buildPrefab = (GameObject)AssetManager.GetAsset(path);
        if (!buildPrefab)
        {
            return null;
        }
        GameObject go = AssetManager.Clone(buildPrefab);
        go.tag = "Building";
        go.transform.parent = parent;

        bool isOuterBld = BuildingInfo.IsOuterBuilding(id);

        //创建对应消息处理器
        BuildingBase b = null;
        b = go.AddComponent<BuildingBase>();
        go.name = "Unconfirmed";
        b.Type = type;
        b.IsUnconfirmed = true;
        b.IsDragging = true;
        b.InitStaticProperties();
        b.Init(new Int2(x, y));
        return b;
    }

    /// <summary>
    /// Loads "Building/arenabuilding.prefab" and places it under the 3D UI panel rather than a city
    /// parent. Each call clones a new object, adds another click handler and calls
    /// Arena.ShowTheFirst.
    /// </summary>
    public static GameObject NewArenaBuilding()
    {
        string type = "arenabuilding";
        GameObject buildPrefab = (GameObject)AssetManager.GetAsset(GetBuildingPrefabPath(type));
        if (!buildPrefab)
        {
            return null;
        }
        GameObject go = AssetManager.Clone(buildPrefab);
        go.tag = "Building";
        go.name = "arenabuilding";
        if (uiPanel3d == null)
        {
            GameObject uiCameraObj = UIManager.Find("3dUiRoot");
            uiPanel3d = uiCameraObj.transform.Find("3dUiPanel");
        }
        go.transform.parent = uiPanel3d;
        // The arena uses a fixed local position, replaced by a different fixed position when
        // IsNewRally is on.
        go.transform.localPosition = new Vector3(125, 0.2f, 35);
		if(FunctionConfig.IsNewRally)
		{
			go.transform.localPosition =new Vector3(83.7f,0.2f,10f);
		}

        // UIEventListener.Get attaches or reuses a listener on the object, and += adds
        // BgClickCallBack to its click event.
        UIEventListener.Get(go).onClick += BgClickCallBack;
        Arena.ShowTheFirst();
        return go;
    }


    /// <summary>
    /// 创建访问建筑物体
    /// </summary>
    /// <param name="parent">Parent.</param>
    /// <param name="data">Data.</param>
    public static BuildingBase NewVisitBuilding(Transform parent, Dictionary<string, object> data)
    {
        // Follows NewBuilding without the HUD, finger tip, UpdateState or occlusion registration.
        // Here RallyBuilding is chosen for "b3004" IDs whether or not IsNewRally is set.
        string type = (string)data["bldtype"];
        int level = System.Convert.ToInt32(data["bldlvl"]);
        string id = UtilString.GetIdFromTypeLevel(type, level == 0 ? level + 1 : level);
        List<object> coors = (List<object>) data["bldcoor"];
        int x = System.Convert.ToInt32(coors[0]);
        int y = System.Convert.ToInt32(coors[1]);

        BuildingCategory category = BuildingInfo.GetCategory(id);

        //创建模型父节点
        string resPath = BuildingInfo.GetResourceId(id);
        GameObject buildPrefab = (GameObject)AssetManager.GetAsset(GetBuildingPrefabPath(resPath));
        if (!buildPrefab)
        {
            return null;
        }
        GameObject go = AssetManager.Clone(buildPrefab);
        go.tag = "Building";
        go.transform.parent = parent;

        if (uiPanel3d == null)
        {
            GameObject uiCameraObj = UIManager.Find("3dUiRoot");
            uiPanel3d = uiCameraObj.transform.Find("3dUiPanel");
        }

        //建筑底座效果
        GameObject buildBasePrefab = (GameObject)AssetManager.GetAsset(ASSET_PATH_BUILD_BASE);
        GameObject staticBase = AssetManager.Clone(buildBasePrefab);
        staticBase.name = "StaticBase";
        staticBase.transform.parent = go.transform;
        GameObject.Destroy(staticBase.transform.FindChild("Guangquan").gameObject);

        //创建对应消息处理器
        BuildingBase b;
        if (id.Contains("b3004"))
        {
            b = go.AddComponent<Sword.RallyBuilding>();
        }
        else
        {
            switch (category)
            {
                case BuildingCategory.Decoration:
                    b = go.AddComponent<DecorationBuilding>();
                    break;
                case BuildingCategory.Normal:
                    b = go.AddComponent<NormalBuilding>();
                    break;
                case BuildingCategory.Resource:
                    b = go.AddComponent<ResourceBuilding>();
                    break;
                case BuildingCategory.Defense:
                    b = go.AddComponent<DefenseBuilding>();
                    break;
                case BuildingCategory.Military:
                    b = go.AddComponent<MilitaryBuilding>();
                    break;
                default:
                    b = go.AddComponent<BuildingBase>();
                    break;
            }
        }
        b.Type = type;
        b.Category = category;
        b.IsDragging = false;
        b.StaticBase = staticBase.transform;
        b.StaticBase.gameObject.SetActive(false);

        UpdateDynamicProperties(b, data);

        b.InitStaticProperties();
        b.Init(new Int2(x, y));
        Obstacle.AddBuildObstacle(b.transform, b.SizeX);
        return b;
    }

    static void BgClickCallBack(GameObject go)
    {
        // Clicks are ignored while the mission guide says this transform should not respond.
        if (!BaseMissionGuide.ShouldClickResponse(go.transform))
        {
            return;
        }

        Arena.FirstTenOpen();
    }

    /// <summary>
    /// 更新建筑物体
    /// </summary>
    /// <param name="building">Building.</param>
    /// <param name="data">Data.</param>
    public static void UpdateBuilding(BuildingBase building, Dictionary<string, object> data)
    {
        // Reapplies the dictionary fields, reloads static properties in case the level changed,
        // and refreshes state. Resource buildings additionally get ContinueUpgradeRequest.
        UpdateDynamicProperties(building, data);

        building.InitStaticProperties();
        building.UpdateState();

        if (building is ResourceBuilding)
            ((ResourceBuilding)building).ContinueUpgradeRequest();
    } 
    /// <summary>
    /// 更新由服务器管理的建筑属性
    /// </summary>
    /// <param name="build">Build.</param>
    /// <param name="data">Data.</param>
    private static void UpdateDynamicProperties(BuildingBase build, Dictionary<string, object> data)
    {
        // "bldlvl" is required. Each optional time field becomes −1 when its key is absent, so a
        // missing value can be told apart from zero. Convert.ToInt32 accepts boxed long or double
        // values but throws OverflowException outside int range.
        int level = System.Convert.ToInt32(data["bldlvl"]);
        int createdTime = !data.ContainsKey("bld_cr_tm") ? -1 : System.Convert.ToInt32(data["bld_cr_tm"]);                 //建筑创建开始时间
        int upgradeStartTime = !data.ContainsKey("bld_upgd_start_tm") ? -1 : System.Convert.ToInt32(data["bld_upgd_start_tm"]);    //建筑升级开始时间
        int upgradeDuration = !data.ContainsKey("bld_upgd_need_tm") ? -1 : System.Convert.ToInt32(data["bld_upgd_need_tm"]);      //建筑升级持续时间
        int lastCollectTime = !data.ContainsKey("bld_last_collect_tm") ? -1 : System.Convert.ToInt32(data["bld_last_collect_tm"]);   //上次收获时间

        int boostStartTime = !data.ContainsKey("bld_boost_start_tm") ? -1 : System.Convert.ToInt32(data["bld_boost_start_tm"]);     //加速开始时间
        int boostDuration = !data.ContainsKey("bld_boost_total_tm") ? -1 : System.Convert.ToInt32(data["bld_boost_total_tm"]);

        string researchTarget = string.Empty;    //研究目标ID
        int researchStartTime = 0;      //研究开始时间
        int researchDuration = 0;       //研究持续时间
        // When the key is absent or the dictionary is empty, the target stays empty and both times
        // stay 0 instead of −1. A non-empty dictionary must contain all three research keys.
        var researchInfo = !data.ContainsKey("bld_tech_research_info") ? new Dictionary<string, object>() : (Dictionary<string, object>)data["bld_tech_research_info"];
        if (researchInfo.Count > 0)      //只有研究所有该字段
        {
            researchTarget = (string)researchInfo["research_target"];
            researchStartTime = System.Convert.ToInt32(researchInfo["research_start_tm"]);
            researchDuration = System.Convert.ToInt32(researchInfo["research_need_tm"]);
        }

        build.Level = level;
        build.CreatedTime = createdTime;
        build.UpgradeStartTime = upgradeStartTime;
        build.UpgradeDuration = upgradeDuration;
        build.LastCollectTime = lastCollectTime;

        build.BoostStartTime = boostStartTime;
        build.BoostDuration = boostDuration;
        build.ResearchTarget = researchTarget;
        build.ResearchStartTime = researchStartTime;
        build.ResearchDuration = researchDuration;
    }


    public static string GetBuildingUIPrefabPath(string name)
    {
		// Produces a path without an extension, for example "X" becomes "UI/Building/X", unlike
		// GetBuildingPrefabPath.
		return string.Format("UI/Building/{0}", name);
    }
    public static string GetBuildingPrefabPath(string name)
    {
        // For example, "3DBuildingHud" becomes "Building/3DBuildingHud.prefab".
        return string.Format("Building/{0}.prefab", name);
    }

    /// <summary>
    /// Returns null for a null building or path. Otherwise it clones the asset at the building's
    /// world position without parenting it. The clone is destroyed two seconds later, so the
    /// returned transform is valid only until then.
    /// </summary>
    public static Transform LoadAsBuildingParent(BuildingBase parent, string assetPath, string name)
    {
        if (parent == null)
        {
            return null;
        }

        if (assetPath == null)
        {
            return null;
        }

        GameObject prefab = (GameObject)AssetManager.GetAsset(assetPath);
        GameObject go = AssetManager.Clone(prefab, parent.transform.position, Quaternion.identity);
        // Footprints below 8 use scale 1 and larger ones use scale 2. For example, SizeX 6 gives
        // scale 1 and SizeX 8 gives scale 2.
        go.transform.localScale = parent.SizeX < 8 ? Vector3.one : Vector3.one * 2;
				
				 if (name != null)
		{
		    go.name = name;
		}
        go.SetActive(true);
        GameObject.Destroy(go.gameObject, 2);
        return go.transform;
    }

    //玩家点击建筑响应，添加了一个范围建筑放大的效果
    public static void PlaySelectEffect(Transform trans)
    {
        if (trans == null)
        {
            return;
        }
        // Scales up to 1.15 over 0.1 seconds. When finished, the tween removes itself and, one
        // frame later, PlaySelectEffectReverse scales back to 1.
        var tweenSca = TweenScale.Begin(trans.gameObject, 0.1f, new Vector3(1.15f, 1.15f, 1.15f));
        tweenSca.style = UITweener.Style.Once;
        tweenSca.method = UITweener.Method.EaseInOut;
        tweenSca.onFinished = new List<EventDelegate>()
        {
             new EventDelegate(
             delegate {
                 GameObject.Destroy(tweenSca);
                 // Destroy takes effect at the end of the frame. Waiting a frame keeps the reverse
                 // tween from reusing the component that is about to be removed.
                 TimeManager.RunAfterFrame(1, PlaySelectEffectReverse, trans);
             })
        };
    }

    public static void ShowSelectEffect(Transform tran, float size)
    {
        // The Unity null check also recreates the effect if the shared instance was destroyed, for
        // example along with a former parent. A missing prefab makes the call do nothing.
        if (!SelectEffect)
        {
            GameObject SelectPrefab = (GameObject)AssetManager.GetAsset(ASSET_PATH_SELECT_EFFECT);
            if (SelectPrefab == null)
            {
                return;
            }
            SelectEffect = AssetManager.Clone(SelectPrefab);
            SelectEffect.name = "SelectEffect";
        }
        // The scale is the size divided by 8, so size 8 gives scale 1 and size 4 gives 0.5. The
        // effect sits 0.05 below the building origin.
        float baseWidth = size / 8f;
        SelectEffect.transform.parent = tran;
        SelectEffect.transform.localScale = new Vector3(baseWidth, baseWidth, baseWidth);
        SelectEffect.transform.localPosition = new Vector3(0, -0.05f, 0);
    }

    private static void PlaySelectEffectReverse(object param)
    {
        if (param == null)
        {
            return;
        }
        Transform tran = (Transform)param;
        // After the cast, Unity's overloaded comparison also catches a transform destroyed during
        // the one-frame wait.
        if (tran == null)
        {
            return;
        }
        // Returns the object to unit scale over 0.1 seconds and then removes the tween component.
        var tweenSca = TweenScale.Begin(tran.gameObject, 0.1f, new Vector3(1f, 1f, 1f));
        tweenSca.style = UITweener.Style.Once;
        tweenSca.method = UITweener.Method.EaseInOut;
        tweenSca.onFinished = new List<EventDelegate>()
        {
             new EventDelegate(
             delegate {
                 GameObject.Destroy(tweenSca);
             })
        };
    }

    public static UnityEngine.NavMeshObstacle AddBuildingObstacle(GameObject go, int size)
    {
        var obstacle = go.AddComponent<UnityEngine.NavMeshObstacle>();
        obstacle.carving = false;
        // The subtraction is done in integers before the float division. For example, size 6 gives
        // radius 2, and size 2 gives radius 0.
        obstacle.radius = (size - 2) / 2f;
        obstacle.height = 3;
        return obstacle;
    }

    //添加建筑底座
    public static GameObject AddBuildBase(Transform tran, int sizeX, int sizeY, int sizeZ)
    {
        // Each axis is scaled to 95 percent of its size, so (4, 1, 4) becomes (3.8, 0.95, 3.8).
        // The base is placed 0.1 below the parent's origin.
        GameObject BaseSource = (GameObject)AssetManager.GetAsset(ASSET_PATH_BUILD_BOTTOM);
        GameObject BuildBase = AssetManager.Clone(BaseSource);
        BuildBase.name = "BuildBottom";
        BuildBase.transform.parent = tran;
        BuildBase.transform.localScale = new Vector3(sizeX * 0.95f, sizeY * 0.95f, sizeZ * 0.95f);
        BuildBase.transform.localPosition = new Vector3(0, -0.1f, 0);
        return BuildBase;
    }
    /// <summary>
    /// 计算建筑在CityMap中的包围区域
    /// </summary>
    public static List<Int2> CalculateBoundingArea(Int2 coor, int Size)
    {
        // Lists the square cells from coor inclusive to coor + Size exclusive on both axes, with x
        // in the outer loop. For example, (2,3) with size 2 gives (2,3), (2,4), (3,3), (3,4). A
        // size of 0 or less gives an empty list.
        List<Int2> coors = new List<Int2>();
        for (int i = coor.x; i < coor.x + Size; i++)
        {
            for (int j = coor.y; j < coor.y + Size; j++)
            {
                coors.Add(new Int2(i, j));
            }
        }
        return coors;
    }


}
