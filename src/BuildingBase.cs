/*
 * Runs a city building's client-side life: placing it on the grid, dragging it to a new spot with
 * a reachability check, showing selection UI, and taking an upgrade from request to completion. A
 * coroutine started on enable calls CustomUpdate every half second; each tick refreshes the
 * countdown bar, the free-complete button, the finish-now dialog price and the upgrade arrow, and
 * sends an RPC once the countdown has run out. UpdateState compares fresh server timestamps with
 * the previous state and calls BeginUpgrade or DoneUpgrade on each transition. Those two swap the
 * building's renderers for a staged upgrading model and move the shared upgrading-building
 * counter. Upgrade, cancel and finish requests go through dialogs and resource checks, then
 * through TcpRpc calls held back by one-second freeze flags. Upgrading state is kept per UID in a
 * static dictionary, and the attack-range marker and building area are static objects shared by
 * every building.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sword;

public class BuildingBase : BuildingUnit
{
    public delegate void BuildingCallback(BuildingBase building);

    public BuildingCallback OnBuildingDestroy;

    /// <summary>
    /// Captured by MoveBegin only when a drag starts. Deselect compares it with the dropped
    /// coordinate, and reverts to it when the drop is unreachable or unchanged.
    /// </summary>
    public Int2 OriginCoor;                    // 点下去的时候的坐标

    protected Vector3 movingPosition;          // 拖拽建筑过程中的临时坐标（世界坐标系）
    protected bool canReach = true;            // 是否可着陆
    protected List<Int2> movingBoundingArea;   // 建筑在当前临时坐标下覆盖的区域

    /// <summary>
    /// Holds a value written to isClientUpgrading while UID is still empty. The first read after
    /// UID is set moves it into the static dictionary and clears it.
    /// </summary>
    private bool? isUpgradingCache = null;     // 建筑初始化时等待服务器数据的缓存
    private bool isFinishImmediatelyDialogOpening = false;
    private bool isCancelNowUpgrade = false;

    private Transform stayingSmoke;                         // 移动建筑后身上的烟

    protected NavMeshObstacle obstacle;
    private bool lastCountDown;
    /// <summary>
    /// Keyed by UID and shared by all instances, so a rebuilt BuildingBase for the same UID sees
    /// the last upgrading state the client set.
    /// </summary>
    private static Dictionary<string, bool> allBuildingUpgradingState = new Dictionary<string, bool>();
    protected GameObject bottomObject;         // 建筑底座

    public BuildingFingerTip FingerTip;

    public bool CanReach
    {
        get { return canReach; }
        set { canReach = value; }
    }

    #region for range attack building range
    /// <summary>
    /// A single range marker, created on first use and reparented to whichever defense building is
    /// being shown.
    /// </summary>
    private static Transform outerAttackRange = null;
    #endregion
    #region for range limit area when placing building
    private static BuildingArea BuildingArea = null;
    #endregion

    /// <summary>
    /// Each flag is true for one second after its request is sent. A repeated tap within that
    /// second is dropped instead of sending a second RPC.
    /// </summary>
    private bool isFreezeUpgrade = false;
    private bool isFreezeCancelUpgrade = false;
    private bool isFreezeFinishUpgrade = false;

    /// <summary>
    /// Example: the setter runs with an empty UID, so true goes into the cache; later UID is
    /// assigned, and the first get copies true into the dictionary and clears the cache. With no
    /// UID and no cache the result is false.
    /// </summary>
    public bool isClientUpgrading
    {
        get
        {
            if (!String.IsNullOrEmpty(UID))
            {
                // 用静态变量来记录，以防止数据刷新后服务器传来的value不准确
                if (!allBuildingUpgradingState.ContainsKey(UID))
                {
                    allBuildingUpgradingState[UID] = false;
                }

                if (isUpgradingCache != null)
                {
                    allBuildingUpgradingState[UID] = (bool)isUpgradingCache;
                    isUpgradingCache = null;
                }

                return allBuildingUpgradingState[UID];
            }
            else if (isUpgradingCache != null)
            {
                return (bool)isUpgradingCache;
            }
            return false;
        }
        set
        {
            if (!String.IsNullOrEmpty(UID))
            {
                // 用静态变量来记录，以防止数据刷新后服务器传来的value不准确
                allBuildingUpgradingState[UID] = value;
            }
            else isUpgradingCache = value;
        }
    }

    private GameObject doneEffect;

    public override void ComEnable()
    {
        base.ComEnable();
        // Started by name so that StopCoroutine with the same string in ComDisable can stop it;
        // Unity's string-based stop only matches coroutines started this way.
        StartCoroutine("UpdateEveryFiveSec");
    }
    public override void ComDisable()
    {
        base.ComDisable();
        StopCoroutine("UpdateEveryFiveSec");
    }

    /// <summary>
    /// Waits one frame end before the first tick, then calls CustomUpdate every 0.5 seconds until
    /// the component is disabled.
    /// </summary>
    protected IEnumerator UpdateEveryFiveSec()
    {
        //GuiControl data init maybe delay
        yield return new WaitForEndOfFrame();

        while (true)
        {
            // An exception is logged and swallowed so that one failing tick does not end the loop
            // for the rest of the building's life.
            try
            {
                CustomUpdate();
            }
            catch (Exception ex)
            {
                UtilLog.LogError(ex.ToString());
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Order within a tick: countdown caption, science free-finish button, upgrade progress and
    /// auto-finish RPC, finish-now dialog price, then the upgrade arrow.
    /// </summary>
    protected virtual void CustomUpdate()
    {        
        if (CountDown && CountDown.gameObject.activeSelf)
        {
            OnShowCountDown();
        }

        CheckScience(); // to check scince free finish
        
        if (CountDown && isClientUpgrading)
        {
            string strTime = UtilMath.FormatCdTime(RemainTime);
            float _countDownSliderValue = countDownSlider.value;
            countDownLabel.text = strTime;
            // Progress is elapsed time over total time. Example: duration 600 and RemainTime 150
            // give 450 / 600 = 0.75.
            countDownSlider.value = (float)(UpgradeDuration - RemainTime) / (UpgradeDuration * 1.0f);
            if (IsCanFreeComplete)
            {
                // to check free complete btn
                MianFeiBtn.gameObject.SetActive(true);

                GameObject freeCompleteBtn = MianFeiBtn.FindChild("MianFeiBtn").gameObject;
                // Assigned with = rather than +=, so re-running every tick replaces the handler
                // instead of stacking copies.
                UIEventListener.Get(freeCompleteBtn).onClick = delegate(GameObject btn)
                {
                    FreeCompleteCreateOrUpdate();
                };

                // to add finger new
                GameObject fingerNew = GameObjectUtil.GetChild(Hud3D.gameObject, "FingerNew(Clone)");
                if (fingerNew)
                {
                    fingerNew.transform.parent = MianFeiBtn;
                    fingerNew.transform.localPosition = Vector3.zero;
                }
            }
            else
            {
                // to check free complete btn
                MianFeiBtn.gameObject.SetActive(false);

                GameObject fingerNew = GameObjectUtil.GetChild(MianFeiBtn.gameObject, "FingerNew(Clone)");
                if (fingerNew)
                {
                    fingerNew.transform.parent = Hud3D;
                    fingerNew.transform.localPosition = Vector3.zero;
                }
            }
            // The slider value read before this tick lets this fire once, on the tick where
            // progress crosses one half, e.g. 0.48 to 0.52.
            if (State == BuildingState.Upgrading && _countDownSliderValue < 0.5f
                && countDownSlider.value >= 0.5f
                && CompletedImmediately.GetInstance() != null)
            {
                CompletedImmediately.GetInstance().RefreshValue(gameObject, Type, Level);
            }
            
            // 计时结束时发送远程调用
            if (RemainTime <= -0.5f)
            {
                List<object> parameters = new List<object>() { UID };
                TcpRpc.Call(RpcDispatch.RPC_SERVER_UPDATE_BUILDING, parameters);
                isClientUpgrading = false;
            }
        }

        // 弹窗内一直更新花费Gold，直到弹窗关闭
        if (isFinishImmediatelyDialogOpening)
        {
            // Recomputed from server time each tick. The dialog is closed and tracking stops once
            // the upgrade time has run out.
            int Remaintime = UpgradeStartTime + UpgradeDuration - TimeManager.GetServerTime();
            if (Remaintime <= 0)
            {
                AlertDialog.Close();
                isFinishImmediatelyDialogOpening = false;
                return;
            }
            // The price in the open dialog follows the shrinking remaining time.
            int gold = UtilMath.ConvertBuildTimeToGold(UpgradeStartTime, Remaintime, UpgradeDuration);
            AlertDialog.setMsg(string.Format("是否花费{0}军费立即完成建造", UtilString.FormatGreen(gold.ToString())));
        }

        UpdateUpgradeTip();
    }

    /// <summary>
    /// Only acts for type "b1011" with a free button present. The button is shown while the current
    /// science upgrade can finish free, and the finger guide moves with it.
    /// </summary>
    private void CheckScience()
    {
        // to check scince free finish
        if (Type == "b1011" && MianFeiBtn)
        {
            if (IsCanFreeFinishScience)
            {
                MianFeiBtn.gameObject.SetActive(true);

                GameObject freeCompleteBtn = MianFeiBtn.FindChild("MianFeiBtn").gameObject;
                UIEventListener.Get(freeCompleteBtn).onClick = delegate(GameObject btn)
                {
                    // Re-checked at click time, because the state may have changed in up to half a
                    // second; otherwise the click falls back to the building's own free
                    // completion.
                    if (IsCanFreeFinishScience)
                        GalaxyController.ReqUpgradeScience(Singleton<GalaxyModel>.Instance.UpgradingInfo, 1);
                    else
                        FreeCompleteCreateOrUpdate();
                };

                GameObject fingerNew = GameObjectUtil.GetChild(Hud3D.gameObject, "FingerNew(Clone)");
                if (fingerNew)
                {
                    fingerNew.transform.parent = MianFeiBtn;
                    fingerNew.transform.localPosition = Vector3.zero;
                }
            }
            else
            {
                // to check free complete btn
                MianFeiBtn.gameObject.SetActive(false);

                GameObject fingerNew = GameObjectUtil.GetChild(MianFeiBtn.gameObject, "FingerNew(Clone)");
                if (fingerNew)
                {
                    fingerNew.transform.parent = Hud3D;
                    fingerNew.transform.localPosition = Vector3.zero;
                }
            }
        }
    }

    #region 接口
    // 限制条件是升级时间不能超过可以免费加速的时间
    public virtual void FreeCompleteCreateOrUpdate()
    {
        // Sends only when remaining seconds are in [0, FinalFreeBuildMins * 60). Example: with 5
        // minutes, 299 seconds left sends and 300 does not.
        int Remaintime = UpgradeStartTime + UpgradeDuration - TimeManager.GetServerTime();
        if (Remaintime >= 0 && Remaintime < Singleton<VipModel>.Instance.FinalFreeBuildMins * 60)
        {
            List<object> parameters = new List<object>() { UID };
            TcpRpc.Call(1101, parameters);
        }
    }
    #endregion

    public virtual void OnFinishInited() { }

    /// <summary>
    /// Sets the coordinate and footprint before the model position, HUD height and base meshes,
    /// since all of these read Coordinate or the size.
    /// </summary>
    public virtual void Init(Int2 coor)
    {
        Coordinate = coor;
        UpdateBoundingArea();
        RecalculateObstacleArea(null);
        gameObject.transform.localScale = Vector3.one;

        Vector3 modelPosition = CalculatePosition(Coordinate);
        transform.localPosition = modelPosition;

        // 由于父节点缩放时，子节点位置也会变化，先写死建筑血量条位置，等后面确定后，从表格中读
        if(Hud3D != null)
            Hud3D.position = new Vector3(transform.position.x, transform.position.y + FightBuildingDataInfo.GetHpBarPos(Type, Level == 0 ? Level+1 : Level).y, transform.position.z);

        InitStatic();
        InitObstacle();
        InitBottom();
    }
    protected virtual void InitBottom()
    {
        // The base mesh's height argument is 0 and its footprint is SizeX by SizeZ.
        bottomObject = BuildingUtil.AddBuildBase(transform, SizeX, 0, SizeZ);
    }

    protected virtual void InitStatic()
    {
        // StaticBase is optional. When present it is stretched to the footprint, and its texture
        // is scaled SizeX by SizeZ so the pattern repeats once per scaled unit.
        if (StaticBase == null) return;

        StaticBase.localScale = new Vector3(SizeX, 1, SizeZ);
        StaticBase.localPosition = new Vector3(0, 0, 0);

        StaticBase.renderer.material.mainTextureScale = new Vector2(SizeX, SizeZ);
        StaticBase.renderer.material.color = BuildingConsts.BuildingColor.NORMAL;
    }

    protected virtual void InitObstacle()
    {
        obstacle = BuildingUtil.AddBuildingObstacle(gameObject, SizeX);
    }

    /// <summary>
    /// The fingertip notice and bottom hiding happen even for an unconfirmed building; the menu,
    /// sound, range marker and effects only run for confirmed ones.
    /// </summary>
    public virtual void Select()
    {
        GlobalDispatcher.Instance.Dispatch(BuildingModel.Const.Notify.ActiveBuilindgFingerTip, false);

        if (bottomObject != null)
        {
            bottomObject.SetActive(false);
        }
        if (IsUnconfirmed)
        {
            return;
        }
        ArmyMenu.Close();
        BuildingMenu.Show();
        // An upgrading building plays a fixed clip; otherwise the clip is picked by this
        // building's ID.
        if (this.State == BuildingState.Upgrading)
            AudioManager.PlayOnce("m150");
        else
            AudioManager.PlaySelectBuilding(this.ID);

        ShowAttackRange();

        // 显示选中效果
        BuildingUtil.PlaySelectEffect(this.transform);

        if (BaseMissionGuide.Instance != null)
        {
            BaseMissionGuide.Instance.OnBuildingSelected(this.transform);
        }

        if (TrainSoldierTip.GetSoldierTip())
        {
            TrainSoldierTip.CheckSoldierGuide(this);
        }

        SelectArmy.UnselectAllSoldiers();
    }

    /// <summary>
    /// Visual cleanup always runs. The move is then settled only for a confirmed building that is
    /// being dragged: a reachable new cell sends the move RPC, anything else snaps back to
    /// OriginCoor.
    /// </summary>
    public virtual void Deselect()
    {
        if (bottomObject != null)
        {
            bottomObject.SetActive(true);
        }
        BuildingTweenColor.Clear();
        BuildingMenu.DelayHide();
        FrontShow(false);
        HideAttackRange();

        if (IsUnconfirmed)
        {
            return;
        }

        if (!IsDragging) return;

        // Dropping on the same cell counts as no move and takes the revert branch, which re-places
        // the building at its original cell.
        if (canReach && !Coordinate.Equals(this.OriginCoor))
        {
            List<object> parameters = new List<object>() { UID, Coordinate.x, Coordinate.y };
            TcpRpc.Call(RpcDispatch.RPC_SERVER_MOVE_BUILDING, parameters);
            AudioManager.PlaySingleAndStopForwardBuilding("m149");
            LoadSmokingEffect();
            IsDragging = false;
        }
        else
        {
            IsDragging = false;
            canReach = true;
            // Restores position, footprint, obstacle and HUD at the original coordinate.
            UpdateCoor(this.OriginCoor);
        }
    }

    /// <summary>
    /// The nav obstacle is turned off while dragging and turned back on by UpdateCoor. OriginCoor
    /// is only captured when a drag is not already in progress, so repeated MoveBegin calls keep
    /// the first position.
    /// </summary>
    public virtual void MoveBegin()
    {
        if (obstacle != null) obstacle.enabled = false;

        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.BuildingMenu);
        CityGuide.Instance.OnBuildingMoveBegin();

        ShowNormal();
        if (!IsDragging)
        {
            this.OriginCoor = Coordinate;
            IsDragging = true;
            RandomEffect[] randomEffect = transform.GetComponents<RandomEffect>();
            if (randomEffect.Length > 0)
                foreach (RandomEffect effect in randomEffect)
                {
                    effect.DeActiveEffect();
                }
        }

        FrontShow(true);
        this.canReach = true;
        CityBuildingCtrl.Instance.ShowBaseStatus(IsDragging);
        AudioManager.PlayMoveBuilding(this.ID);
        if (Hud3D != null)
            Hud3D.gameObject.SetActive(false);
    }

    /// <summary>
    /// Snaps the world position to a clamped grid cell and lifts the model 0.4 above it. It then
    /// recomputes the footprint there, and canReach comes from the map's area check for this
    /// building's area type.
    /// </summary>
    public virtual void MovingTo(Vector3 worldPos)
    {
        movingPosition = worldPos;
        Int2 newCoor = CalculateCoordinate(worldPos);
        Vector3 newModelPosition = CalculatePosition(newCoor);
        this.transform.localPosition = new Vector3(newModelPosition.x, newModelPosition.y + 0.4f, newModelPosition.z);
        this.movingBoundingArea = CalculateBoundingArea(newCoor);

        BuildingAreaType ereaType = BuildingInfo.GetBuildingArea(this.ID);
        this.canReach = Map.CheckArea(this.movingBoundingArea, ereaType);
        // The drag preview base follows the snapped cell and is coloured by reachability.
        CityBuildingCtrl.Instance.UpdateBasePos(new Vector3(newModelPosition.x, newModelPosition.y, newModelPosition.z));
        CityBuildingCtrl.Instance.UpdateBaseColor(this.canReach);
    }

    /// <summary>
    /// Commits Coordinate from the last MovingTo position but sends nothing; the move RPC is sent
    /// from Deselect.
    /// </summary>
    public virtual void MoveEnd()
    {
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
        ShowNormal();
        this.Coordinate = CalculateCoordinate(movingPosition);
        UpdateBoundingArea();
        // The preview base status is passed as whether its material is currently red.
        CityBuildingCtrl.Instance.ShowBaseStatus((CityBuildingCtrl.Instance.DraggingBuildingBase.renderer.material.color == Color.red));

        // 由于父节点缩放时，子节点位置也会变化，先写死建筑血量条位置，等后面确定后，从表格中读
        if (Hud3D == null) return;
        Hud3D.position = new Vector3(transform.position.x, transform.position.y + FightBuildingDataInfo.GetHpBarPos(Type, Level == 0 ? Level + 1 : Level).y, transform.position.z);
        Hud3D.gameObject.SetActive(true);
    }

    /// <summary>
    /// Re-places the building at its current Coordinate, re-registers its footprint, and re-enables
    /// the obstacle disabled by MoveBegin.
    /// </summary>
    public void UpdateCoor()
    {
        UpdateBoundingArea();
        Vector3 modelPosition = CalculatePosition(Coordinate);
        this.gameObject.transform.localPosition = modelPosition;

        CityBuildingCtrl.Instance.AddSingleBoundingArea(this);

        if (obstacle != null) obstacle.enabled = true;

        if (Hud3D == null) return;
        Hud3D.position = new Vector3(transform.position.x, transform.position.y + FightBuildingDataInfo.GetHpBarPos(Type, Level == 0 ? Level+1 : Level).y, transform.position.z);
    }

    /// <summary>
    /// False with no home building or at max grade. Otherwise a non-home building needs the home
    /// level to reach the next level's limit, and the home itself needs the role level to meet the
    /// requirement for the next home level.
    /// </summary>
    public virtual bool IsCanUpgrade()
    {
        if(CityBuildingCtrl.Instance.Home == null || BuildingInfo.GetMaxGrade(this.ID) <= this.Level)
        {
            return false;
        }

        int needLevel = BuildingInfo.GetInfoLimit(UtilString.GetIdFromTypeLevel(this.Type, this.Level + 1));
        int roleLevel = ExpInfo.GetLevelByExp(Singleton<UserData>.Instance.Exp);
        // The home level used is capped: home level 7 looks up 8, but level 20 or more looks up
        // 20.
        int needMainCity = MainCityLevelLimitInfo.GetMainCityNeedLevel(CityBuildingCtrl.GetHomeLevel() >= 20 ? 20 : CityBuildingCtrl.GetHomeLevel() + 1);
        if (this != CityBuildingCtrl.Instance.Home && CityBuildingCtrl.Instance.Home.Level >= needLevel ||
            this == CityBuildingCtrl.Instance.Home && needMainCity <= roleLevel)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Any state other than upgrading, researching or repairing counts as normal.
    /// </summary>
    public bool IsMormalState()
    {
        switch(State)
        {
            case BuildingState.Upgrading:
            case BuildingState.Researching:
            case BuildingState.Repairing:
                return false;
            default:
                return true;
        }
    }

    public Transform UpgradeTipArrowIcon;
    /// <summary>
    /// The arrow is hidden while this building is selected. Otherwise it shows only if the queue is
    /// not full, the building can upgrade, it is not upgrading, and all three resources cover the
    /// next level's listed cost.
    /// </summary>
    public void UpdateUpgradeTip()
    {
        if (!UpgradeTipArrowIcon) return;

        if (CityBuildingCtrl.Instance && CityBuildingCtrl.Instance.SelectedBuilding == this)
        {
            UpgradeTipArrowIcon.gameObject.SetActive(false);
            return;
        }

        if (!Singleton<BuildingQueueModel>.Instance.IsFullProduct && IsCanUpgrade() && this.State != BuildingState.Upgrading)
        {
            string id = UtilString.GetIdFromTypeLevel(this.Type, this.Level + 1);
            int gold = BuildingInfo.GetCostMineral(id);
            int iron = BuildingInfo.GetCostGas(id);
            int steel = BuildingInfo.GetCostDark(id);

            bool isSufficient = Singleton<UserData>.Instance.Mineral >= gold &&
                                Singleton<RoleModel>.Instance.RoleInfo.Gas >= iron &&
                                Singleton<RoleModel>.Instance.RoleInfo.Dark >= steel;

            UpgradeTipArrowIcon.gameObject.SetActive(isSufficient);
        }
        else
        {
            UpgradeTipArrowIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same as UpdateCoor() but assigns the new coordinate first, keeping the old one for the
    /// obstacle recalculation.
    /// </summary>
    public void UpdateCoor(Int2 int2)
    {
        Int2 originCoor = Coordinate;
        Coordinate = int2;
        UpdateBoundingArea();
        Vector3 modelPosition = CalculatePosition(Coordinate);
        gameObject.transform.localPosition = modelPosition;

        RecalculateObstacleArea(originCoor);
        CityBuildingCtrl.Instance.AddSingleBoundingArea(this);

        if (obstacle != null) obstacle.enabled = true;

        if (Hud3D == null) return;
        Hud3D.position = new Vector3(transform.position.x, transform.position.y + FightBuildingDataInfo.GetHpBarPos(Type, Level == 0 ? Level+1 : Level).y, transform.position.z);
    }

    /// <summary>
    /// Checks in order: per-type blocks on busy buildings, level requirements, then the discounted
    /// cost. SendUpgradeRequest is reached only if all pass.
    /// </summary>
    public void TryUpgrade()
    {
        // 兵种生产建筑研究过程中不能升级
        switch (this.Type) 
        {
            case "b1007": 
            case "b1012":
            case "b1013":
                // Applies to "b1007", "b1012" and "b1013": research time left, or any queued
                // training item, stops the upgrade.
                var data = Singleton<BuildingModel>.Instance.GetSingleBuildingByType(this.Type);
                if (data.ResearchRemainTime > 0)
                {
                    TinyTip.ShowTips("兵种生产建筑在研究过程中不能升级");
                    return;
                }
                var trainInfo = Singleton<ArmyModel>.Instance.GetTrainInfo(this.UID);
                if (trainInfo != null && trainInfo.TrainItemList.Count > 0)
                {
                    TinyTip.ShowTips("兵种生产建筑在生产过程中不能升级");
                    return;
                }
                break;
            case "b1011":
                // 科技升级时不能升级指挥中心
                if (Singleton<GalaxyModel>.Instance.IsScienceUpgrading)
                {
                    TinyTip.ShowTips("科技在升级过程中不能升级建筑");
                    return;
                }
                break;
        }

        if (!IsFixUpgradeRequirement()) return;    // 判断升级建筑的最低条件：主基地和人物等级

        // 资源减免
        var cost = BuildingInfo.GetCost(UtilString.GetIdFromTypeLevel(Type, Level + 1));
        // Each cost is scaled down by the science discount and truncated. Example: 999 with a 0.1
        // discount gives (int)899.1 = 899.
        for (int i = 0, count = cost.Count; i < count; ++i)
            cost[i] = (int)(cost[i] * (1f - Singleton<GalaxyModel>.Instance.BuildingUpResDown));

        // When resources are short, the callbacks take over and may resend with purchased gold.
        // The direct path sends 0 extra gold.
        if (Singleton<UserData>.Instance.IsSufficientResources(
            cost,
            OnUpgradeInsufficientRes,
            OnInsufficientGold,
            null
            ))
        {
            SendUpgradeRequest(0);
        }
    }

    /// <summary>
    /// Debounce for SendUpgradeRequest.
    /// </summary>
    IEnumerator WaitForUpgradeFreezeTime()
    {
        isFreezeUpgrade = true;
        yield return new WaitForSeconds(1.0f);
        isFreezeUpgrade = false;
    }

    /// <summary>
    /// 资源超过上限的提示，现在这个情况被废弃，通过购买资源条来保证资源不超上限
    /// </summary>
    private void OnExceedResourceLimit(bool issure, object args)
    {
        if (!issure) return;
    }

    /// <summary>
    /// Cancelling is confirmed through a dialog that calls OnCancelUpgrade.
    /// </summary>
    public void TryCancelUpgrade()
    {
        AlertDialog.ShowDialog(
            OnCancelUpgrade,
            null,
            "提示",
            "是否取消升级，将返还50%资源",
            new string[] { "确定", "返回" },
            AlertDialog.Style.UnEnough
        );
    }

    /// <summary>
    /// Debounce for OnCancelUpgrade.
    /// </summary>
    IEnumerator WaitForCancelUpgradeFreezeTime()
    {
        isFreezeCancelUpgrade = true;
        yield return new WaitForSeconds(1.0f);
        isFreezeCancelUpgrade = false;
    }

    /// <summary>
    /// Inside the VIP free window the dialog shows a VIP message; otherwise it shows the gold
    /// price. Both gold and the free flag go to OnFinishImmediately as args.
    /// </summary>
    public void TryFinishImmediately()
    {
        int Remaintime = UpgradeStartTime + UpgradeDuration - TimeManager.GetServerTime();
        int gold = UtilMath.ConvertBuildTimeToGold(UpgradeStartTime, Remaintime, UpgradeDuration);
        bool isEnoughTime = Remaintime < Singleton<VipModel>.Instance.FinalFreeBuildMins * 60;
        string tip = isEnoughTime ? UtilString.FormatRed("使用vip特权加速！")
                                : string.Format("是否花费{0}军费立即完成建造", UtilString.FormatGreen(gold.ToString()));
        AlertDialog.Control control = OnFinishImmediately;
        ArrayList args = new ArrayList();
        args.Add(gold);
        args.Add(isEnoughTime);
        AlertDialog.ShowDialog(
            control,
            args,
            "提示",
            tip,
            new string[] { "确定", "返回" },
            AlertDialog.Style.Pay
        );
        // Price tracking in CustomUpdate is turned on only for the paid case, where the cost keeps
        // changing.
        isFinishImmediatelyDialogOpening = !isEnoughTime;
    }

    /// <summary>
    /// Debounce for OnFinishImmediately.
    /// </summary>
    IEnumerator WaitForFinishUpgradeFreezeTime()
    {
        isFreezeFinishUpgrade = true;
        yield return new WaitForSeconds(1.0f);
        isFreezeFinishUpgrade = false;
    }

    /// <summary>
    /// Moves the building by deltaY and tweens its scale by deltaSca over 0.1 seconds. A
    /// non-negative deltaY schedules GoBack, which calls this again with the opposite offset.
    /// </summary>
    public void AddSelectEff(float deltaY, float deltaSca)
    {
        if (!transform) return; // 避免报错
        Vector3 toPos = new Vector3(transform.localPosition.x, transform.localPosition.y + deltaY, transform.localPosition.z);
        this.gameObject.transform.localPosition = toPos;
        Vector3 scal = deltaSca * transform.localScale;
        TweenScale ts = TweenScale.Begin(this.gameObject, 0.1f, scal);
        ts.method = UITweener.Method.EaseInOut;
        if (deltaY < 0) return;
        TimeManager.RunAfterTime(0.1f, GoBack, new ArrayList() { deltaY, deltaSca });
    }

    /// <summary>
    /// Undoes the bump with -y and the reciprocal scale, e.g. 0.2 and 1.1 become -0.2 and about
    /// 0.909. The negative y stops the call from scheduling again; FixScale then sets scale exactly
    /// to 1 to clear rounding.
    /// </summary>
    void GoBack(object args)
    {
        ArrayList aa = (ArrayList)args;
        float y = (float)aa[0];
        float sca = (float)aa[1];
        AddSelectEff(-y, 1 / sca);
        TimeManager.RunAfterTime(0.1f, FixScale);
    }
    void FixScale(object args)
    {
        this.gameObject.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Moves the building, its upgrading model and its bottom base to the FrontCamera layer while
    /// in front. The obstacle child returns to BuildingObstacle rather than Default when not in
    /// front.
    /// </summary>
    public void FrontShow(bool front)
    {
        string layer = front ? "FrontCamera" : "Default";
        int intLayer = LayerMask.NameToLayer(layer);
        UtilUnity.SetLayerRecursive(transform, intLayer);

        if (UpgradingModel)
        {
            UtilUnity.SetLayerRecursive(UpgradingModel.transform, intLayer);
        }

        string layerObstacle = front ? "FrontCamera" : "BuildingObstacle";
        int intLayerObstacle = LayerMask.NameToLayer(layerObstacle);
        Transform obstacle = transform.Find("obstacle");
        UtilUnity.SetLayerRecursive(obstacle, intLayerObstacle);

        if (bottomObject != null)
        {
            UtilUnity.SetLayerRecursive(bottomObject.transform, intLayer);
        }
    }

    /// <summary>
    /// Returns the footprint centre. Example: coordinate (10, 4) with size 3 gives (11.5, 0.2,
    /// 5.5).
    /// </summary>
    protected virtual Vector3 CalculatePosition(Int2 coor)
    {
        return new Vector3(coor.x + SizeX / 2.0f, 0.2f, coor.y + SizeZ / 2.0f);
    }

    /// <summary>
    /// Inverse of CalculatePosition, floored and then clamped to the map bounds for this ID.
    /// Example: x 11.7 with size 3 floors 10.2 to 10; with maxx 40, a result of 39 is pulled back
    /// to 37.
    /// </summary>
    protected virtual Int2 CalculateCoordinate(Vector3 pos)
    {
        int minx = Map.GetMinX(this.ID);
        int maxx = Map.GetMaxX(this.ID);
        int miny = Map.GetMinY(this.ID);
        int maxy = Map.GetMaxY(this.ID);

        Int2 newCoor = new Int2(Mathf.FloorToInt(pos.x - SizeX / 2.0f), Mathf.FloorToInt(pos.z - SizeZ / 2.0f));

        if (newCoor.x < minx) newCoor.x = minx;
        if (newCoor.y < miny) newCoor.y = miny;
        if (newCoor.x + SizeX > maxx) newCoor.x = maxx - SizeX;
        if (newCoor.y + SizeZ > maxy) newCoor.y = maxy - SizeZ;

        return newCoor;
    }

    protected void RecalculateObstacleArea(Int2 removeCoor)
    {
        if (IsUnconfirmed) return;
    }

    /// <summary>
    /// Same rules as IsCanUpgrade, but it plays a warning and shows which level is missing. The
    /// home-level check runs for every building, before the role-level check for the home.
    /// </summary>
    protected virtual bool IsFixUpgradeRequirement()
    {
        int needLevel = BuildingInfo.GetInfoLimit(UtilString.GetIdFromTypeLevel(Type, Level + 1));
        int roleLevel = ExpInfo.GetLevelByExp(Singleton<UserData>.Instance.Exp);
        int needMainCity = MainCityLevelLimitInfo.GetMainCityNeedLevel(CityBuildingCtrl.GetHomeLevel() >= 20 ? 20 : CityBuildingCtrl.GetHomeLevel() + 1);
        if (CityBuildingCtrl.Instance.Home.Level < needLevel)
        {
            AudioManager.PlayWarningAudio();
            TinyTip.Instance().SetTip(string.Format("需要主基地 {0} 级!", needLevel));
            return false;
        }
        else if (this == CityBuildingCtrl.Instance.Home && needMainCity > roleLevel)
        {
            AudioManager.PlayWarningAudio();
            TinyTip.Instance().SetTip(string.Format("需要指挥官 {0} 级!", needMainCity));
            return false;
        }

        return true;
    }

    /// <summary>
    /// With an empty UID nothing is sent.
    /// </summary>
    public void SendUpgradeRequest(int requireGold)
    {
        if (String.IsNullOrEmpty(UID))
        {
            UtilLog.LogWarning("Uid is null while upgrading...");
            return;
        }
        // When no more builds are allowed, CompletedImmediately is opened for the building already
        // upgrading. This building and its gold are stored so the upgrade can follow once that one
        // finishes.
        if (!CityBuildingCtrl.CanCreateOrUpgradeBuild(this.Type, this.Level+1))
        {
            BuildingBase upgradingBase = CityBuildingCtrl.Instance.GetTheUpgradingBuildings();
            var ci = CompletedImmediately.Instance();
            ci.SetVisible(true);
            ci.RefreshValue(upgradingBase.gameObject, upgradingBase.Type, upgradingBase.Level);
            CompletedImmediately.SetFollowUp(1);
            CompletedImmediately.UpgradeRequireGold = requireGold;
            CityBuildingCtrl.Instance.unungradeBuilding = this;
            return;
        }

        // The freeze check comes after the queue check, so a full queue still reopens the panel
        // during the freeze.
        if (isFreezeUpgrade == true) return;
        StartCoroutine(WaitForUpgradeFreezeTime());

        List<object> parameters = new List<object>() { UID, requireGold };
        TcpRpc.Call(RpcDispatch.RPC_SERVER_UPGRADE_BUILDING, parameters);
    }

    /// <summary>
    /// Called from the insufficient-resources dialog. args[0] is the amount the player chose to
    /// buy.
    /// </summary>
    void OnUpgradeInsufficientRes(bool isSure, object args)
    {
        AlertDialog.Close();

        if (!isSure) return;

        // 用户编辑的购买量
        int gold = System.Convert.ToInt32(((ArrayList)args)[0]);

        // Same four-slot cost layout as the upgrade cost, with only the third slot set.
        List<int> cost = new List<int>() { 0, 0, gold, 0 };

        // 主动购买
        if (Singleton<UserData>.Instance.IsSufficientResources(
            cost,
            null,
            OnInsufficientGold))
        {
            SendUpgradeRequest(gold);
        }
    }

    /// <summary>
    /// Sends the player to the VIP view, after clearing selection and closing the building info
    /// panel.
    /// </summary>
    void OnInsufficientGold(bool isSure, object args)
    {
        AlertDialog.Close();

        if (!isSure) return;

        this.Deselect();
        BuildingInfoCtrl.TouchClose1(null);
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.VipCtrl);
    }

    /// <summary>
    /// isCancelNowUpgrade is set even when the freeze drops the request, so the next DoneUpgrade
    /// skips its effects and tips.
    /// </summary>
    void OnCancelUpgrade(bool isSure, object args)
    {
        if (!isSure) return;

        if (String.IsNullOrEmpty(UID))
        {
            return;
        }

        isCancelNowUpgrade = true;

        if (isFreezeCancelUpgrade == true) return;
        StartCoroutine(WaitForCancelUpgradeFreezeTime());

        List<object> parameters = new List<object>() { UID };
        TcpRpc.Call(RpcDispatch.RPC_SERVER_CANCEL_UPGRADE, parameters);

        // A building cancelled at level 0 was never built, so it is removed locally and the
        // buildable count is refreshed.
        if (Level == 0)
        {
            this.Delete();
            BuildingShop.UpdateCanBuildCount();
        }
    }

    /// <summary>
    /// The price-tracking flag is cleared before checking the answer, so closing the dialog either
    /// way stops CustomUpdate from updating it.
    /// </summary>
    public void OnFinishImmediately(bool isSure, object args)
    {
        isFinishImmediatelyDialogOpening = false;

        if (!isSure) return;

        if (String.IsNullOrEmpty(UID))
        {
            return;
        }

        ArrayList tmp = (ArrayList)args;
        int gold = System.Convert.ToInt32(tmp[0]);
        bool isEnoughtTime = System.Convert.ToBoolean(tmp[1]);
        int Remaintime = UpgradeStartTime + UpgradeDuration - TimeManager.GetServerTime();

        List<int> cost = new List<int>() { 0, 0, gold, 0 };
        // The free VIP path skips the gold check; the paid path returns if gold is short, after
        // the shortage callback has run.
        if (!isEnoughtTime
            && !Singleton<UserData>.Instance.IsSufficientResources(
                cost,
                null,
                OnInsufficientGold))
        {
            return;
        }

        if (isFreezeFinishUpgrade == true) return;
        StartCoroutine(WaitForFinishUpgradeFreezeTime());

        List<object> parameters = new List<object>() { UID };
        TcpRpc.Call(RpcDispatch.RPC_SERVER_FINISH_UPGRADE, parameters);
    }

    static void GoToCashShop(bool isSure, object args)
    {
        if (!isSure) return;

        AudioManager.PlaySecondLevelBtnAudio();
        ArenaCtrl.Clear();
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.VipCtrl);
    }

    /// <summary>
    /// Runs once on the switch into Upgrading. It increments the shared upgrading counter that
    /// DoneUpgrade or Delete later decrement.
    /// </summary>
    void BeginUpgrade()
    {
        isClientUpgrading = true;
        isCancelNowUpgrade = false;
        countDownSlider.value = 0;
        CountDown.gameObject.SetActive(true);
        Singleton<BuildingQueueModel>.Instance.UpgradingBuildings++;
        if (CityBuildingCtrl.Instance.SelectedBuilding == this)
            BuildingMenu.Refresh();
        // Includes inactive children. Every renderer object is hidden except the range marker,
        // which may be parented here.
        var allT = GetComponentsInChildren<Transform>(true);
        foreach (var t in allT)
        {
            if (t.renderer && !t.name.StartsWith("OuterAttackRange"))
            {
                t.renderer.gameObject.SetActive(false);
            }
        }
        // Loads the phase-2 construction prefab in place of the hidden model.
        SwitchUpgradingModel(2);

        // Reapplies layers so the new upgrading model matches the building's current layer.
        FrontShow(IsDragging);
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.BuildingInfoCtrl);

        if (BaseMissionGuide.Instance != null)
        {
            BaseMissionGuide.Instance.OnBuildingBeginUpgrade(this.transform);
        }

        // 建造工人
        BuildingFarmer.StartFarmer(this);

        AudioManager.PlayOnce("m150");
    }
    /// <summary>
    /// Undoes BeginUpgrade: destroys the upgrading model and sets every renderer object active.
    /// After a cancel it stops before effects, tips and follow-up handling.
    /// </summary>
    void DoneUpgrade()
    {
        countDownSlider.value = 0;
        CountDown.gameObject.SetActive(false);
        Singleton<BuildingQueueModel>.Instance.UpgradingBuildings--;
        if (CityBuildingCtrl.Instance.SelectedBuilding == this)
            BuildingMenu.Refresh();
        SwitchUpgradingModel(3);

        var allT = GetComponentsInChildren<Transform>(true);
        foreach (var t in allT)
        {
            if (t.renderer)
            {
                t.renderer.gameObject.SetActive(true);
            }
        }

		BuildingFarmer.DelFarmer(UID);

        // The static base is hidden after an upgrade ends.
        StaticBase.gameObject.SetActive(false);

        // 取消升级时不播放声音，也不显示动效
        if (isCancelNowUpgrade) return;

        PlayDoneUpgradeEffect();

		AudioManager.PlaySingleBuilding("m164");
        isCancelNowUpgrade = false;

        if (BaseMissionGuide.Instance != null)
        {
            BaseMissionGuide.Instance.OnBuildingDoneUpgrade(this.transform);
        }

        // Level 1 means a fresh build finished; higher levels report the new level.
        if (!Singleton<RoleModel>.Instance.IsRoleLevelLess10)
        {
            if (Level == 1)
                TinyTip.Instance().SetTip(BuildingInfo.GetName(ID) + "已建造完成！");
            else
                TinyTip.Instance().SetTip(BuildingInfo.GetName(ID) + "已成功升至" + Level + "级！");
        }

        if (Type == "b1001")
        {
            BuildingShop.UpdateHomeUpdateTime();
            ExtraTipCtrl.ShowHomeLevelUp();
            if (Level == 2)
                BaseMissionGuide.HideNewbieGuideFrame();
        }

        BuildingShop.UpdateCanBuildCount();
        // Starts any upgrade queued by SendUpgradeRequest while the queue was full.
        CompletedImmediately.HandleFollowUp();
        CityBuildingCtrl.UpdateResourceBuildingsState();

        if (Type == "b1014")
        {
            ArmyResearchCtrl.RefreshResearchStatus();
        }

        CityBuildingCtrl.Instance.unungradeBuilding = null;
        CityBuildingCtrl.UnselectCurBuilding();
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.BuildingMenu);
        // The guide finger may sit under Hud3D or under the free button, so both places are
        // checked.
        GameObject fingerNew = GameObjectUtil.GetChild(Hud3D.gameObject, "FingerNew(Clone)");
        if (fingerNew)
            fingerNew.SetActive(false);
        else
        {
            fingerNew = GameObjectUtil.GetChild(MianFeiBtn.gameObject, "FingerNew(Clone)");
            if (fingerNew)
                fingerNew.SetActive(false);
        }
    }

    /// <summary>
    /// Removes the builder worker tied to this UID when the object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        BuildingFarmer.DelFarmer(this.UID);
    }

    /// <summary>
    /// The effect is created once and reused. Toggling it off then on restarts it each time, and
    /// its scale follows the footprint, e.g. size 4 gives (3, 3, 3).
    /// </summary>
    public void PlayDoneUpgradeEffect()
    {
        if(doneEffect == null)
        {
            string path = string.Format("Effect/forceFieldBase.prefab");
            doneEffect = AssetManager.Clone(AssetManager.GetAsset(path));
        }
        doneEffect.SetActive(false);
        doneEffect.SetActive(true);
        doneEffect.name = "DoneUpgradeEffect";
        doneEffect.transform.parent = this.transform;
        doneEffect.transform.localPosition = Vector3.zero;
        doneEffect.transform.localScale = new Vector3(SizeX / 2f + 1, SizeZ / 2f + 1, SizeZ / 2f + 1);
    }

    /// <summary>
    /// Phase 3 only destroys the current model. Other phases replace it with "Building/&lt;resource
    /// id&gt;_NN", where {1:d02} pads the phase to two digits, so 2 gives "_02".
    /// </summary>
    void SwitchUpgradingModel(int phase)
    {
        if (phase == 3)
        {
            Destroy(UpgradingModel);
            UpgradingModel = null;
            return;
        }

        if (UpgradingModel != null)
        {
            Destroy(UpgradingModel);
        }

        string resourceId = BuildingInfo.GetResourceId(ID);
        GameObject prefab = (GameObject)AssetManager.GetAsset(
            string.Format("Building/{0}_{1:d02}.prefab", resourceId, phase));
        GameObject newUpgradingModel = AssetManager.Clone(prefab);
        newUpgradingModel.transform.parent = this.transform;
        newUpgradingModel.name = "UpgradingBuilding";
        newUpgradingModel.transform.localPosition = Vector3.zero;
        UpgradingModel = newUpgradingModel;
    }

    /// <summary>
    /// The footprint is square. Capacity is read only for the four capacity types listed, and left
    /// unchanged for others.
    /// </summary>
    public virtual void InitStaticProperties()
    {
        SizeX = BuildingInfo.GetSize(ID);
        SizeZ = SizeX;
        CapacityType = BuildingInfo.GetCapacityType(ID);
        if (CapacityType == global::CapacityType.Mineral ||
            CapacityType == global::CapacityType.Gas ||
            CapacityType == global::CapacityType.DarkMatter ||
            CapacityType == global::CapacityType.Population)
            Capacity = BuildingInfo.GetCapacity(ID);
    }

    /// <summary>
    /// Deselects, releases the footprint and hides the countdown. The decrement balances the
    /// increment from BeginUpgrade. Hud3D lives outside this object, so it is destroyed separately.
    /// </summary>
    public virtual void Delete()
    {
        this.Deselect();
        CityBuildingCtrl.Instance.RemoveSingleBoundingArea(this);
        this.CountDown.gameObject.SetActive(false);
        Singleton<BuildingQueueModel>.Instance.UpgradingBuildings--;
        CityBuildingCtrl.Instance.DeleteBuilding(this);
        Destroy(gameObject);
        Destroy(Hud3D.gameObject);
    }

    public void LoadSmokingEffect()
    {
        stayingSmoke = BuildingUtil.LoadAsBuildingParent(this,
                "Effect/stayingSmoke.prefab",
                "stayingSmoke"
                );
    }

    void ActiveAttackRange(bool act)
    {
        if (outerAttackRange != null)
        {
            outerAttackRange.gameObject.SetActive(act);
        }
    }

    /// <summary>
    /// The marker is shown at the building's centre only for DefenseBuilding; other buildings hide
    /// it.
    /// </summary>
    public void ShowAttackRange()
    {
        BuildingBase bb = this;
        if (outerAttackRange == null)
        {
            GameObject prefab = (GameObject)AssetManager.GetAsset("Building/Widget/OuterAttackRange.prefab");
            GameObject instance = AssetManager.Clone(prefab);
            outerAttackRange = instance.transform;
        }
        if (bb == null)
        {
            ActiveAttackRange(false);
            UtilLog.LogError("bad building when show attack scope");
            return;
        }
        ActiveAttackRange(true);
        float blindRange = BuildingInfo.GetBlindRange(bb.ID) * 2;
        // Range values are doubled to give the marker's diameter on x and z.
        float range = FightBuildingDataInfo.GetFloat(bb.ID, "range") * 2;
        Vector3 pos = bb.transform.localPosition;
        if (bb is DefenseBuilding)
        {
            outerAttackRange.localScale = new Vector3(range, 0.1f, range);
            outerAttackRange.parent = bb.transform;
            outerAttackRange.localPosition = Vector3.zero;
        }
        else
        {
            ActiveAttackRange(false);
        }
    }

    public void HideAttackRange()
    {
        ActiveAttackRange(false);
    }

    /// <summary>
    /// The building area is found by its "BuildArea" tag on first use and cached for all buildings.
    /// </summary>
    private void InitBuildingArea()
    {
        if (BuildingArea == null)
            BuildingArea = GameObject.FindGameObjectWithTag("BuildArea").GetComponent<BuildingArea>();
    }
    public void ShowNormal()
    {
        InitBuildingArea();
        BuildingArea.renderer.material.color = BuildingConsts.BuildingColor.NORMAL;
    }

    #region base.CountDown elements
    Transform countDown;
    /// <summary>
    /// Assigning caches the label, slider, foreground, icon and name children by path, so those
    /// children must exist under the assigned transform.
    /// </summary>
    public Transform CountDown
    {
        get { return countDown; }
        set
        {
            countDown = value;
            if (countDown == null) return;
            countDownLabel = countDown.Find("Label").GetComponent<UILabel>();
            countDownSlider = countDown.Find("ProgressBar").GetComponent<UISlider>();
            countDownForegroundSprt = countDown.Find("ProgressBar/Foreground").GetComponent<UISprite>();
            countDownIcon = countDown.Find("SpriteIcon").GetComponent<UISprite>();
            countDownName = countDown.Find("LabelName").GetComponent<UILabel>();
        }
    }

    protected UILabel countDownLabel;
    protected UISlider countDownSlider;
    protected UISprite countDownForegroundSprt;
    protected UILabel countDownName;
    protected UISprite countDownIcon;
    /// <summary>
    /// Picks the countdown caption by priority: building upgrade, military training, military
    /// research, "b1014" research, then "b1011" science research. The first match wins and returns.
    /// </summary>
    protected void OnShowCountDown()
    {
        var data = Singleton<BuildingModel>.Instance.GetBuildingByUid(this.UID);
        if (data != null)
        {
            if (this.isClientUpgrading)
            {
                countDownName.gameObject.SetActive(false);
                countDownName.text = string.Empty;
                countDownIcon.spriteName = "shengji";
                return;
            }
            if (this is MilitaryBuilding)
            {
                countDownName.gameObject.SetActive(true);
                var trainInfo = Singleton<ArmyModel>.Instance.GetTrainInfo(this.UID);
                if (trainInfo != null && trainInfo.RemainTime > 0 && trainInfo.TrainItemList.Count > 0)
                {
                    countDownIcon.spriteName = "xunlian";
                    countDownName.text = "训练" + trainInfo.TrainItemList[0].ArmyInfo.Name;
                    return;
                }
                else if (data.ResearchRemainTime > 0)
                {
                    countDownIcon.spriteName = "yanjiu";
                    countDownName.text = "升级" + ConfigMgr.GetValue("ArmyNature", UtilString.GetIdFromTypeLevel(data.ResearchTarget, 1), "name");
                    return;
                }
            }
            if (this is NormalBuilding)
            {
                if (Type == "b1014" && data.ResearchRemainTime > 0)
                {
                    countDownName.gameObject.SetActive(true);
                    countDownName.text = "解锁" + ConfigMgr.GetValue("ArmyNature", UtilString.GetIdFromTypeLevel(data.ResearchTarget, 1), "name");
                    countDownIcon.spriteName = "yanjiu";
                    return;
                }
                else if (Type == "b1011")
                {
                    // 检查科技升级
                    var info = Singleton<GalaxyModel>.Instance.UpgradingInfo;
                    var upgradingFlag = info != null && info.IsUpgrading;
                    if (upgradingFlag)
                    {
                        countDownName.gameObject.SetActive(true);
                        countDownName.text = "研究" + info.Name;
                        countDownIcon.spriteName = "yanjiu";
                        return;
                    }
                }
            }
        }
    }
    #endregion base.CountDown elements
    #region base.HudTips
    protected UILabel hudTipsLabel;
    Transform hudTips;
    /// <summary>
    /// Assigning hides the icon by default, then shows it with a type-specific sprite for "b1007",
    /// "b1013", "b1012" and "b1014".
    /// </summary>
    public Transform HudTips
    {
        get { return hudTips; }
        set
        {
            hudTips = value;
            if (hudTips == null) return;
            hudTipsLabel =  hudTips.Find("Label").GetComponent<UILabel>();
            hudTipsLabel.transform.parent.Find("Icon").gameObject.SetActive(false);
            switch (Type)
            {
                case "b1007":
                    hudTipsLabel.transform.parent.Find("Icon").gameObject.SetActive(true);
                    hudTipsLabel.transform.parent.Find("Icon").gameObject.GetComponent<UISprite>().spriteName = "train_by";
                    break;
                case "b1013":
                    hudTipsLabel.transform.parent.Find("Icon").gameObject.SetActive(true);
                    hudTipsLabel.transform.parent.Find("Icon").gameObject.GetComponent<UISprite>().spriteName = "train_jx";
                    break;
                case "b1012":
                    hudTipsLabel.transform.parent.Find("Icon").gameObject.SetActive(true);
                    hudTipsLabel.transform.parent.Find("Icon").gameObject.GetComponent<UISprite>().spriteName = "train_fj";
                    break;
                case "b1014":
                    hudTipsLabel.transform.parent.Find("Icon").gameObject.SetActive(true);
                    hudTipsLabel.transform.parent.Find("Icon").gameObject.GetComponent<UISprite>().spriteName = "yanjiu02";
                    break;
            }
        }
    }
    #endregion base.HudTips
    #region base.ResourceCollectionIcon
    Transform resourceCollectionIcon;
    public Transform ResourceCollectionIcon
    {
        get { return resourceCollectionIcon; }
        set { resourceCollectionIcon = value; }
    }
    #endregion ResourceCollectionIcon

    #region base.IllustratedBook
    public Transform FullIndicator { get; set; }
    #endregion base.IllustratedBook

    #region protected properties
    /// <summary>
    /// The equipped Transform of building upgrading Model.
    /// </summary>
    public GameObject UpgradingModel { get; set; }

    /// <summary>
    /// Equipped bottom Transform which represents the resource construction state.
    /// </summary>
    public Transform StaticBase { get; set; }

    #endregion protected properties
    #region public properties
    /// <summary>
    /// Level 0 maps to level 1, so a building not yet built reads level-1 data.
    /// </summary>
    public string ID { get { return UtilString.GetIdFromTypeLevel(Type, Level == 0 ? Level + 1 : Level); } }

    public String Type { get; set; }
    public BuildingState State { get; set; }
    public BuildingState prevState { get; set; }
    public BuildingCategory Category { get; set; }
    public int Level { get; set; }
    public Obstacle Obstacle { get; set; }
    public bool IsUnconfirmed { get; set; } // 标记当前建筑是否是刚刚建造但数据暂未写入的未确认建筑
    public int CostGold { get; set; }
    public int CreatedTime { get; set; }
    public int UpgradeStartTime { get; set; }
    public int UpgradeDuration { get; set; }
    /// <summary>
    /// Derived from server time, so it goes negative after the end; CustomUpdate relies on this to
    /// send the auto-finish RPC.
    /// </summary>
    public int RemainTime { get { return UpgradeStartTime + UpgradeDuration - TimeManager.GetServerTime(); } }

    /// <summary>
    /// The free window uses the VIP level valid at the upgrade's start time, falling back to level
    /// 0 config. Remaining time must lie in [0, minutes * 60).
    /// </summary>
    public bool IsCanFreeComplete
    {
        get
        {
            VipActivatedInfo vipInfo = Singleton<VipModel>.Instance.IsTimespanVipValid(UpgradeStartTime);
            int freeBuildTime = 0;
            if (vipInfo != null)
            {
                freeBuildTime = SingletonConfig<VipConfig>.Instance.GetFreeBuildTime(vipInfo.TheLevel);
            }
            else
            {
                freeBuildTime = SingletonConfig<VipConfig>.Instance.GetFreeBuildTime(0);
            }
            return RemainTime >= 0 && RemainTime < freeBuildTime * 60;
        }
    }

    // 判断科技是否可以免费立即完成
    public bool IsCanFreeFinishScience
    {
        get
        {
            var info = Singleton<GalaxyModel>.Instance.UpgradingInfo;
            return info != null && info.IsUpgrading && info.IsCanFreeFinish;
        }
    }

    public int Capacity { get; set; }

    /// <summary>
    /// Starts with a zero entry for each of the four capacity types.
    /// </summary>
    private Dictionary<CapacityType, int> resources = new Dictionary<CapacityType, int>()
    {
        {CapacityType.Population, 0},
        {CapacityType.Mineral, 0},
        {CapacityType.Gas, 0},
        {CapacityType.DarkMatter, 0},
    };

    public Dictionary<CapacityType, int> Resources
    {
        get { return resources; }
        set { resources = value; }
    }

    public int LastCollectTime { get; set; }
    public int CollectInterval { get; set; }
    public CapacityType CapacityType { get; set; }
    public int BoostStartTime { get; set; }
    public int BoostDuration { get; set; }
    public string ResearchTarget { get; set; }
    public int ResearchStartTime { get; set; }
    public int ResearchDuration { get; set; }
    public bool IsDragging { get; set; }
    public Transform Hud3D { get; set; }

    protected Transform mianFeiBtn;
    public Transform MianFeiBtn
    {
        get { return mianFeiBtn; }
        set { mianFeiBtn = value; }
    }
    /// <summary>
    /// True exactly while the free button is active.
    /// </summary>
    public bool IsDuringMianFei
    {
        get { return mianFeiBtn ? mianFeiBtn.gameObject.activeSelf : false; }
    }

    #endregion

    /// <summary>
    /// Rebuilds State from the stored timestamps and compares it with the old value. Upgrade
    /// timestamps override research and the "b1020" league states, and transitions into or out of
    /// Upgrading call BeginUpgrade or DoneUpgrade.
    /// </summary>
    public void UpdateState()
    {
        // 建筑状态逻辑
        prevState = State;
        var oldState = State;
        State = BuildingState.Normal;
        
        // 游戏大战均建筑用状态进行区分
        if (Type == "b1020")
        {
            State = Singleton<UserData>.Instance.LeagueId < 0 ? BuildingState.NormalAndLeagueNotEntered
                                                                : BuildingState.NormalAndLeagueEntered;
        }

        // An exact type match, so subclasses of NormalBuilding never enter Researching here.
        // BeginResearch runs on every call while the research timestamps are set.
        if (ResearchStartTime > 0 && ResearchDuration > 0 && typeof(NormalBuilding) == GetType())
        {
            State = BuildingState.Researching;
            (this as NormalBuilding).BeginResearch();
        }
        if (oldState == BuildingState.Researching && State != BuildingState.Researching)
        {
            (this as NormalBuilding).DoneResearch();
        }

        // Example: the server sets a start time and a duration while the building was Normal, so
        // this call runs BeginUpgrade. A later call with zeroed times runs DoneUpgrade.
        if (UpgradeStartTime > 0 && UpgradeDuration > 0)
        {
            State = BuildingState.Upgrading;
        }

        if (oldState != BuildingState.Upgrading && State == BuildingState.Upgrading)
        {
            BeginUpgrade();
        }

        if (oldState == BuildingState.Upgrading && State != BuildingState.Upgrading)
        {
            DoneUpgrade();
        }
    }

    public override void SetOcclusionVisible(bool visible)
    {
    }

    /// <summary>
    /// Drops the cached arrays after the base teardown.
    /// </summary>
    public override void ComDestory()
    {
        base.ComDestory();

        animations = null;
        renders = null;
    }

    MeshRenderer[] renders = null;

    Animation[] animations = null;
}
