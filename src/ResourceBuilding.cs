/*
 * Handles a resource-producing building. Each update shows a production buff effect, shows or
 * hides the collect icon, and picks full or not-full icon sprites. Collect sends a collect
 * request, plays effects and resets LastCollectTime locally. InitStaticProperties scales capacity
 * by GalaxyModel's extra-capacity values and sets the collect interval and buff type; Init sets up
 * the icon's per-resource children and gathers the capacity indicators. IsFixUpgradeRequirement
 * collects first when it can, sets isWaitingCollectFeedback and returns false, and
 * ContinueUpgradeRequest later retries the upgrade while that flag is set. The storage-full checks
 * are static and compare the player's totals with city-wide capacity.
 */
using UnityEngine;
using System.Collections.Generic;
using Sword;
using System;

/// <summary>
/// 主城建筑 - 资源可采集.
/// </summary>
public class ResourceBuilding : BuildingBase
{
    static Dictionary<CapacityType, string> capacitySprite = new Dictionary<CapacityType, string>()
	{
		{CapacityType.Mineral, "jingkuang"},
		{CapacityType.Gas, "qikuang"},
		{CapacityType.Population, string.Empty}
	};

    public ResourceBuilding() { }

    protected override void CustomUpdate()
    {
        base.CustomUpdate();

        ShowBuffEffect();

        // While upgrading, both icons are hidden and the menu's collect status is refreshed on
        // every update.
        if (State == global::BuildingState.Upgrading)
        {
            ResourceCollectionIcon.gameObject.SetActive(false);
            FullIndicator.gameObject.SetActive(false);

            //更新主菜单显示建筑可以采集.
            BuildingMenu.UpdateCancollectStatus(this);

            return;
        }

        // Buildings without a collect interval only hide their full indicator.
        if (!IsResourceCollectBuilding)
        {
            if (FullIndicator)
            {
                FullIndicator.gameObject.SetActive(false);
            }

            return;
        }

        if (ResourceCollectionIcon)
        {
            //有资源显示采集标志
            if (CanCollect)
            {
                // The menu is refreshed only when the icon goes from hidden to shown, not on every
                // frame.
                if (!ResourceCollectionIcon.gameObject.activeSelf)
                {
                    ResourceCollectionIcon.gameObject.SetActive(true);

                    //更新主菜单显示建筑可以采集.
                    BuildingMenu.UpdateCancollectStatus(this);
                }
            }
            else
            {
                ResourceCollectionIcon.gameObject.SetActive(false);
            }

            if (CapacityType == CapacityType.Mineral)
            {
                // Passing false checks whether storage is full without showing a tip; a full store
                // switches the icon background sprite.
                ResourceCollectionIcon.Find("res_mineral").Find("Bg").GetComponent<UISprite>().spriteName = IsMineralFull(false) ? "sj2" : "sj1";
            }

            else if (CapacityType == CapacityType.Gas)
            {
                ResourceCollectionIcon.Find("res_gas").Find("Bg").GetComponent<UISprite>().spriteName = IsGasFull(false) ? "trq2" : "trq1";
            }
            else if (CapacityType == CapacityType.DarkMatter)
            {
                UnityEngine.Transform darkMatterT = ResourceCollectionIcon.Find("res_dark");

                if (darkMatterT != null)
                    darkMatterT.Find("Bg").GetComponent<UISprite>().spriteName = IsDarkMatterFull(false) ? "sj2" : "anwuzhi";
            }
        }
        else
        {
            UtilLog.LogSpecial("ResourceBuilding Error : ResourceCollectionIcon is null");
        }
    }

    /// <summary>
    /// Returns false with a tip when too little has built up (see CanCollect) or when the matching
    /// storage is full; isShowDialog decides whether the storage-full tip appears. Types other than
    /// the three storage types skip the full check. On success, the icon is hidden and the time
    /// reset without waiting for a server reply.
    /// </summary>
    public bool Collect(bool isShowDialog)
    {
        if (!CanCollect)
        {
            TinyTip.Instance().SetTip("资源生产中...");
            return false;
        }

        switch (CapacityType)
        {
            case CapacityType.Mineral:
                if (IsMineralFull(isShowDialog))
                {
                    return false;
                }
                break;
            case CapacityType.Gas:
                if (IsGasFull(isShowDialog))
                {
                    return false;
                }
                break;
            case CapacityType.DarkMatter:
                if (IsDarkMatterFull(isShowDialog))
                {
                    return false;
                }
                break;
            default:
                break;
        }

        AudioManager.PlayOnce("m306");
        List<object> args = new List<object>();
        args.Add(UID);

        TcpRpc.Call(RpcDispatch.RPC_SERVER_BUILDING_COLLECT, args);
        ResourceCollectionIcon.gameObject.SetActive(false);

        // This runs before LastCollectTime is reset, so GetCurrentResource still measures from the
        // previous collect.
        ShowCollectEffect();

        LastCollectTime = TimeManager.GetServerTime();

        //更新主菜单显示建筑可以采集.
        BuildingMenu.UpdateCancollectStatus(this);

        return true;
    }

    /// <summary>
    /// 收集建筑的资源
    /// </summary>
    public int GetCurrentResource()
    {
        // A zero interval returns 0, which also avoids dividing by zero below.
        if (CollectInterval == 0)
            return 0;

        int Capacity = this.Capacity;
        int currentTime = TimeManager.GetServerTime();
        int theDifficence = currentTime - LastCollectTime;
        // Counts whole intervals since the last collect (at least 1), multiplies by producity and
        // caps the result at Capacity. With an interval of 60, 150 s elapsed, a producity of 10
        // and a capacity of 100, this gives 2 * 10 = 20; after 1200 s it gives 200, capped to 100.
        int time = theDifficence / CollectInterval;

        if (time == 0)
        {
            time = 1;
        }

        //collect后，不能超出容量
        int collectResource = time * producity > Capacity ? Capacity : time * producity;

        return collectResource;
    }

    PropsType buffType;
    GameObject buffGo = null;
    /// <summary>
    /// Loads and clones the buff prefab under the building the first time a buff is found, then
    /// only toggles it on later calls. When no buff of buffType exists for this UID, the effect is
    /// hidden.
    /// </summary>
    void ShowBuffEffect()
    {
        BuffInfo buff = Singleton<BuffModel>.Instance.GetBuffByTpye(buffType, UID);
        if (buff == null)
        {
            if (buffGo != null && buffGo.activeSelf)
                buffGo.SetActive(false);

            return;
        }

        //动画已加载  直接使用
        if (buffGo != null)
        {
            buffGo.SetActive(true);
        }
        else
        {
            GameObject go = (GameObject)AssetManager.GetAsset("Effect/A_new/chanliang_tisu.prefab", true, null);

            buffGo = GameObjectUtil.Clone(go, "ResBuildBuff");
            buffGo.transform.parent = gameObject.transform;
            buffGo.transform.localPosition = new Vector3(0f, -0.05f, 0f);
        }
    }

    void ShowCollectEffect()
    {
        ResourceTopupEffect.Show(GetCurrentResource(), CapacityType == CapacityType.Mineral ? CommonMacro.ResourceType.Mineral : CommonMacro.ResourceType.Gas, CountDown.position);

        MainInfo.ShowFlyEffectToUI(CapacityType, gameObject.transform.position);
    }

    /// <summary>
    /// Runs only for storage buildings: not upgrading, no collect interval and not population. It
    /// sets isFull and lights at most one capacity indicator matching how full the store is.
    /// </summary>
    public void UpdateCapacityState()
    {
        if (State == BuildingState.Upgrading)
        {
            return;
        }

        if (IsResourceCollectBuilding || IsPopulationResource)
        {
            return;
        }

        isFull = Resources[CapacityType] >= Capacity;

        if (!IsGasOrMineralOrDarkMatter)
        {
            return;
        }

        // For example, with 3 indicators r is 1/3. Holding 50 of 100 gives a = 0.5, and the first
        // i with a <= r*(i+1) is 1, so only index 1 lights. A value of 0 lights none, and a value
        // clamped to 1 lights the last one.
        float a = Resources[CapacityType] / (Capacity * 1.0f);
        float r = 1.0f / capacityIndicators.Count;

        bool has = false;

        a = Mathf.Clamp01(a);

        for (int i = 0; i < capacityIndicators.Count; i++)
        {
            if (Math.Abs(a) < float.Epsilon)
            {
                capacityIndicators[i].SetActive(false);
            }
            else if (a <= r * (i + 1) && !has)
            {
                capacityIndicators[i].SetActive(true);
                has = true;
            }
            else
            {
                capacityIndicators[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Does nothing unless an automatic collect is pending. The flag is cleared before TryUpgrade,
    /// so a second call won't retry.
    /// </summary>
    public void ContinueUpgradeRequest()
    {
        if (!isWaitingCollectFeedback)
        {
            return;
        }

        isWaitingCollectFeedback = false;

        TryUpgrade();
    }

    /// <summary>
    /// When nothing can be collected or the matching storage is full, the base rules decide.
    /// Otherwise it collects silently and defers the upgrade by returning false.
    /// </summary>
    protected override bool IsFixUpgradeRequirement()
    {
        if (!CanCollect)
        {
            return base.IsFixUpgradeRequirement();
        }

        switch (CapacityType)
        {
            case CapacityType.Mineral:
                if (IsMineralFull(false))
                {
                    return base.IsFixUpgradeRequirement();
                }
                break;
            case CapacityType.Gas:
                if (IsGasFull(false))
                {
                    return base.IsFixUpgradeRequirement();
                }
                break;
            case CapacityType.DarkMatter:
                if (IsDarkMatterFull(false))
                {
                    return base.IsFixUpgradeRequirement();
                }
                break;
            default:
                break;
        }

        Collect(false);

        isWaitingCollectFeedback = true;

        return false;
    }

    /// <summary>
    /// Population buildings skip all icon and indicator setup.
    /// </summary>
    public override void Init(Int2 coor)
    {
        base.Init(coor);

        if (IsPopulationResource)
        {
            return;
        }

        if (ResourceCollectionIcon)
        {
            ResourceCollectionIcon.Find("res_mineral").gameObject.SetActive(CapacityType == CapacityType.Mineral);
            ResourceCollectionIcon.Find("res_gas").gameObject.SetActive(CapacityType == CapacityType.Gas);
            UnityEngine.Transform darkMatterT = ResourceCollectionIcon.Find("res_dark");

            if (darkMatterT != null)
                darkMatterT.gameObject.SetActive(CapacityType == CapacityType.DarkMatter);

            // Routes the icon's forwarded events, such as clicks handled by OnClick, to this
            // building.
            ResourceCollectionIcon.GetComponent<UIForwardEvents>().target = gameObject;
        }

        if (!IsGasOrMineralOrDarkMatter)
        {
            return;
        }

        capacityIndicators = new List<GameObject>();

        // The indicators are every transform, the root included, whose name ends in "a", "b" or
        // "c".
        foreach (Transform t in GetComponentsInChildren<Transform>())
        {
            if (t.name.EndsWith("a") ||
                t.name.EndsWith("b") ||
                t.name.EndsWith("c"))
            {
                capacityIndicators.Add(t.gameObject);
            }
        }

        if (!IsResourceCollectBuilding)
        {
            return;
        }

        // Only buildings with a collect interval load producity; others keep 0.
        producity = BuildingInfo.GetProducity(ID);
    }

    public override void InitStaticProperties()
    {
        base.InitStaticProperties();

        //受天赋影响，客户端显示容量
        float percent = 1.0f;

        // percent starts at 1 and adds the matching bonus, so a capacity of 1000 with a 0.2 bonus
        // becomes 1200, cut to an int. Population gets no bonus and keeps the default buffType.
        switch (CapacityType)
        {
            case CapacityType.Mineral:
                percent += Singleton<GalaxyModel>.Instance.MineralExCapacity;
                buffType = PropsType.ResStone;
                break;
            case CapacityType.Gas:
                percent += Singleton<GalaxyModel>.Instance.GasExCapacity;
                buffType = PropsType.ResGas;
                break;
            case CapacityType.DarkMatter:
                percent += Singleton<GalaxyModel>.Instance.DarkMatterExCapacity;
                buffType = PropsType.ResDark;
                break;
            default:
                break;
        }

        Capacity = (int)(Capacity * percent);

        // IsResourceCollectBuilding, used in Init and CustomUpdate, depends on this value.
        CollectInterval = BuildingInfo.GetInterval(ID);
    }

    public bool IsPopulationResource
    {
        get { return CapacityType == CapacityType.Population; }
    }

    public bool IsGasOrMineralOrDarkMatter
    {
        get { return CapacityType == CapacityType.Gas || CapacityType == CapacityType.Mineral || CapacityType == CapacityType.DarkMatter; }
    }

    public bool IsResourceCollectBuilding
    {
        get { return CollectInterval > 0; }
    }

    /// <summary>
    /// Collectable when output built up since the last collect, read from BuildingModel data,
    /// exceeds 5% of capacity. At 2 per second with a capacity of 1000, that needs more than 50,
    /// which takes 26 s.
    /// </summary>
    public bool CanCollect
    {
        get
        {
            if (State == BuildingState.Upgrading)
            {
                return false;
            }

            IBuildingData data = Singleton<BuildingModel>.Instance.GetBuildingByUid(UID);
            float curValue = data.GetProducityPerSecond() * (TimeManager.GetServerTime() - data.LastCollectTime);
            float maxValue = data.GetCapacity();

            if (curValue > maxValue * 0.05f)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Full once the player's mineral count reaches the city total capacity. The tip is shown only
    /// when asked for.
    /// </summary>
    public static bool IsMineralFull(bool isShowDialog)
    {
        int count = Singleton<RoleModel>.Instance.RoleInfo.Mineral;
        if (count < CityBuildingCtrl.GetMineralTotalCapacity())
        {
            return false;
        }

        if (isShowDialog)
        {
            TinyTip.Instance().SetTip("晶体仓库已满!");
        }

        return true;
    }

    public static bool IsGasFull(bool isShowDialog)
    {
        int count = Singleton<RoleModel>.Instance.RoleInfo.Gas;
        if (count < CityBuildingCtrl.GetGasTotalCapacity())
        {
            return false;
        }

        if (isShowDialog)
        {
            TinyTip.Instance().SetTip("天然气仓库已满!");
        }

        return true;
    }

    public static bool IsDarkMatterFull(bool isShowDialog)
    {
        int count = Singleton<RoleModel>.Instance.RoleInfo.Dark;
        if (count < CityBuildingCtrl.GetDarkMatterTotalCapacity())
        {
            return false;
        }

        if (isShowDialog)
        {
            TinyTip.Instance().SetTip("暗物质仓库已满!");
        }

        return true;
    }

    public bool IsFull { get { return isFull; } }
    public int Producity { get { return producity; } }

    /// <summary>
    /// Set by IsFixUpgradeRequirement after an automatic collect and cleared by
    /// ContinueUpgradeRequest.
    /// </summary>
    bool isWaitingCollectFeedback = false;
    List<GameObject> capacityIndicators;
    bool isFull = false;

    int producity = 0;

    /// <summary>
    /// A click on the building collects and shows any tip.
    /// </summary>
    void OnClick()
    {
        Collect(true);
    }
}
