/*
 * Runs defensive buildings, their bullets and an attacker-tracking radar in a fight.
 * FightBuilding.Init loads a building's stats from data tables, places it on the grid and builds
 * its shot points, hp bar, weapon and sensor, obstacle, target point and info panel, in that
 * order. On each SCUpdate call the building drives its weapon, and once Hp reaches zero it removes
 * itself half a second later. BulletUnit rides on pooled bullet objects, adds a movement component
 * and, when that reports a hit, applies single-target or area damage before returning the bullet
 * to the pool. FightRadar is one static trigger instance that tracks living attacking soldiers now
 * inside it and those that ever entered.
 */
using System;
using System.Collections.Generic;
using Sword;
using UnityEngine;

public class FightBuilding : FightUnit
{
    /// <summary>
    /// Shared by all buildings: holds the panel most recently shown by ShowInfoPanel so the static
    /// HideInfoPanel can reach it; showing another building's panel overwrites this reference
    /// without hiding the earlier one.
    /// </summary>
    private static GameObject showPanel;
    /// <summary>
    /// A single range indicator created on first use and reparented to whichever building last
    /// called ShowAttackRange.
    /// </summary>
    private static GameObject showRange;

    public string BldType;
    public GameObject attackRotatePart;
    public List<Vector3> hitEffectPosList;
    public Obstacle obstacle;
    public FightUnit Target;
    public Animation Anim;
    /// <summary>
    /// Indices into hitEffectPosList whose hit effect is still playing; PlayHitEffect skips such an
    /// index, and FreePosition removes it once the effect's play time has passed.
    /// </summary>
    public List<int> effectCache = new List<int>();

    private WeaponSensor weaponSensor;

    public Int2 Coor { get; set; }

    public Int2 WorldCoor { get; set; }

    public ReplayState ReplayState { get; set; }
    private Transform mTran;

    /// <summary>
    /// Zero means no removal has been scheduled yet; SCUpdate sets it to a future frame the first
    /// time Hp is at or below zero.
    /// </summary>
    private int destroySelfFrame = 0;
    // 默认建筑销毁特效
    private string destroyEffectId = "e003";
    private string destroyAudioId = "m091";

    /// <summary>
    /// Same test InitWeapon uses, so a building counts as a tower exactly when it was given a
    /// weapon and sensor.
    /// </summary>
    public bool IsTower()
    {
        return this.GroundAttack != 0 || this.AirAttack != 0;
    }

    /// <summary>
    /// Resizing the sensor reads weaponSensor, so this must run only after InitWeaponSensor has
    /// assigned it.
    /// </summary>
    public override void ModiAttackRadius(float range)
    {
        this.AttackRadius = range;
        this.ChangeSensorColRadius();
    }

    private void ChangeSensorColRadius()
    {
        // The cast throws InvalidCastException if the sensor prefab's collider is not a
        // SphereCollider.
        SphereCollider sphereCol = (SphereCollider)this.weaponSensor.collider;
        sphereCol.radius = this.AttackRadius;
    }

    protected void InitWeapon()
    {
        // Buildings with no attack get no weapon or sensor and keep weapon null, which SCUpdate
        // checks before updating it.
        if (this.GroundAttack == 0 && this.AirAttack == 0)
        {
            return;
        }

        // The weapon must exist first because the sensor created next is given this.weapon.
        this.weapon = Weapon.SpawnWeapon(this);
        this.InitWeaponSensor();
    }

    protected void InitWeaponSensor()
    {
        string weaponPath = string.Format("Building/WeaponSensor.prefab");

        UnityEngine.Object asset = AssetManager.GetAsset(weaponPath);
        GameObject weaponObj = FightManager.ClonePrefab(asset);
        this.weaponSensor = weaponObj.GetComponent<WeaponSensor>();
        this.weaponSensor.weapon = this.weapon;
        this.weaponSensor.gameObject.layer = LayerMask.NameToLayer("BuildingSensor");
        // Parented to the building at its centre so the detection sphere moves with it and is
        // measured from the building's centre.
        this.weaponSensor.transform.parent = this.transform;
        this.weaponSensor.transform.localPosition = Vector3.zero;

        // Reapplies the radius Init already set, so the freshly cloned sphere gets the building's
        // range.
        this.ModiAttackRadius(this.AttackRadius);
    }

	#region 建筑相关

    /// <summary>
    /// Clones an hp bar under the shared 3D UI panel, sets its local position there to the
    /// building's world position plus an offset chosen by type and level, and leaves it hidden.
    /// </summary>
    protected void InitHpBar()
    {
        string hpBarPath = string.Format("Effect/HPBar.prefab");

        UnityEngine.Object asset = AssetManager.GetAsset(hpBarPath);
        GameObject hpBarObj = AssetManager.Clone(asset);
        hpBarObj.transform.parent = BuildingUtil.UIPanel3d;
        hpBarObj.name = string.Format("Building Hp {0}", this.transform.name);

        Vector3 posOffset = FightBuildingDataInfo.GetHpBarPos(this.BldType, this.Level);
        hpBarObj.transform.localPosition = this.transform.position + posOffset;
        // HpBar is the slider inside the clone, while hpBarTr is the clone root; OnDestroy
        // destroys the slider's parent.
        this.HpBar = hpBarObj.GetComponentInChildren<UISlider>();
        this.hpBarTr = hpBarObj.transform;

        this.hpBarTr.gameObject.SetActive(false);
    }

    protected void InitInfoPanel()
    {
        string panelPath = string.Format("UI/Panels/Fight/direnxinxi.prefab");

        UnityEngine.Object asset = AssetManager.GetAsset(panelPath);
        GameObject panelObj = AssetManager.Clone(asset);
        panelObj.transform.parent = BuildingUtil.UIPanel3d;
        panelObj.name = string.Format("BuildingPanel{0}", this.transform.name);

        // Uses the same hp-bar offset, so the info panel appears where the hp bar sits.
        Vector3 posOffset = FightBuildingDataInfo.GetHpBarPos(this.BldType, this.Level);
        panelObj.transform.localPosition = this.transform.position + posOffset;
        panelObj.SetActive(false);
        this.Panel = panelObj;
    }

    public void ShowInfoPanel()
    {
        FightBuilding.showPanel = this.Panel;
        this.Panel.SetActive(true);
        UILabel infolabel = this.Panel.GetComponentInChildren<UILabel>();

        // The name is looked up from the level-1 id of the type, while the actual level is printed
        // separately.
        string id = UtilString.GetIdFromTypeLevel(this.BldType, 1);
        string name = BuildingInfo.GetName(id);

        string text = string.Format("{0}（{1}级）\n\n生命：{2}", name, this.Level, this.MaxHp);
        if (this.GroundAttack > 0 || this.AirAttack > 0)
        {
            // Ground attack wins when it is positive, and air attack is used only when ground is
            // not; e.g. ground 0, air 30 and interval 1.5 give 20 damage per second.
            int attack = this.GroundAttack > 0 ? this.GroundAttack : this.AirAttack;
            float dps = (float)attack / this.attackInterval;
            // The "0" format rounds to a whole number, e.g. 40 attack over a 0.8 interval shows
            // 50.
            text += string.Format("\n秒伤：{0:0}", dps);

            this.ShowAttackRange();
        }

        infolabel.text = text;
    }

    /// <summary>
    /// Uses Unity's implicit bool, so destroyed or never-created objects are skipped; the static
    /// references are not cleared.
    /// </summary>
    public static void HideInfoPanel()
    {
        if (FightBuilding.showPanel)
        {
            FightBuilding.showPanel.SetActive(false);
        }
        if (FightBuilding.showRange)
        {
            FightBuilding.showRange.SetActive(false);
        }
    }

    public void ShowAttackRange()
    {
        if (!FightBuilding.showRange)
        {
            GameObject prefab = (GameObject)AssetManager.GetAsset("Building/Widget/OuterAttackRange.prefab");
            FightBuilding.showRange = AssetManager.Clone(prefab);
        }
        // The prefab is scaled by the diameter, e.g. a radius of 5 gives a scale of (10, 0.1, 10).
        float diameter = AttackRadius * 2;
        FightBuilding.showRange.SetActive(true);
        FightBuilding.showRange.transform.localScale = new Vector3(diameter, 0.1f, diameter);
        // Scale is set before reparenting, and assigning transform.parent keeps the world scale,
        // so the diameter stays in world units whatever the building's own scale; the local
        // position set afterwards is relative to this building.
        FightBuilding.showRange.transform.parent = this.gameObject.transform;
        FightBuilding.showRange.transform.localPosition = new Vector3(0, 0.3f, 0);
    }

    // 判断士兵是否在建筑所占的tile内
    public bool IsSoldierInside(Soldier soldier)
    {
        Vector2 pos = soldier.GetV2Pos();
        int x = Mathf.RoundToInt(pos.x);
        int y = Mathf.RoundToInt(pos.y);
        // The rounded position is compared with the footprint widened by half a tile on each side,
        // e.g. WorldCoor (10,10) and Size 3 accept rounded x and y from 10 to 13, so a soldier at
        // x 12.6 counts as inside and one at 9.4 does not.
        bool b = (x >= WorldCoor.x - 0.5f && x < WorldCoor.x + this.Size + 0.5f) && (y >= WorldCoor.y - 0.5f && y < WorldCoor.y + this.Size + 0.5f);
        return b;
    }
    #endregion

    public override void PlayHitEffect(string hitEffectId)
    {
        if (this.hitEffectPosList == null || this.hitEffectPosList.Count == 0)
        {
            return;
        }
        if (hitEffectId == null || hitEffectId.Length == 0)
        {
            return;
        }
        // The integer overload excludes the upper bound, giving an index from 0 to Count-1.
        int index = UnityEngine.Random.Range(0, hitEffectPosList.Count);
        // When the chosen point is still busy, nothing plays, not even the drop effect below.
        if (this.effectCache.Contains(index))
        {
            return;
        }
        Vector3 pos = this.transform.position + this.hitEffectPosList[index];
        if (hitEffectId != null && hitEffectId.Length != 0)
        {
            EffectManager.PlayFightEffect(hitEffectId, null, pos, Quaternion.identity, Vector3.one, false);
            float playTime = EffectInfo.GetPlayTime(hitEffectId);
            this.effectCache.Add(index);
            // The index is passed to FreePosition as the callback argument, which frees this point
            // after the effect's play time.
            TimeManager.RunAfterTime(playTime, new ScheduleCallback(this.FreePosition), index);
        }
        //爆炸碎片特效
        ShowDropEffect();
    }

    /// <summary>
    /// 设置建筑被攻击点可用
    /// </summary>
    /// <param name="param"></param>
    private void FreePosition(object param)
    {
        // Unboxes the index that PlayHitEffect passed to the scheduled callback.
        int index = Convert.ToInt32(param);
        this.effectCache.Remove(index);
    }

    public override void PlayShotEffect()
    {
        if (this.shotEffectTList == null || Target == null)
        {
            return;
        }

        int index = UnityEngine.Random.Range(0, shotEffectTList.Count);
        // Picks a random muzzle; b1009 replaces this pick below.
        Transform trans = shotEffectTList[UnityEngine.Random.Range(0, shotEffectTList.Count)];

        #region 对地对空相关，特殊处理
        //对地对空塔，枪口需根据目标位置选择最近
        if (BldType == "b1009")
        {
            // Starts from 10000 so the first muzzle nearer than that wins; if every muzzle is
            // farther away, the random pick stays.
            float closeDis = 10000;
            foreach (Transform tr in shotEffectTList)
            {
                float tmpDis = Vector3.Distance(tr.position, Target.transform.position);
                if (tmpDis < closeDis)
                {
                    closeDis = tmpDis;
                    trans = tr;
                }
            }

        }
        #endregion

        // Aims the muzzle at the target before the shot effect is spawned under it.
        trans.LookAt(Target.transform);

        lastShotPos = trans.position;

        if ((shotEffectId != null) && (shotEffectId.Length != 0))
        {
            // The effect is parented to the muzzle transform at zero offset, so it starts at the
            // muzzle.
            EffectManager.PlayFightEffect(shotEffectId, trans, Vector3.zero, Quaternion.identity, Vector3.one, false);
        }
    }

    public void PlayShotAnim()
    {
        // Init destroys the Animation component for every type except b1021, so this normally
        // plays only for b1021.
        if (this.animation != null)
        {
            this.animation.CrossFade("Attack");
        }
    }

    protected override void OnHpChange(int oldHp)
    {
        // Forwards each hp change with the previous value to the fight controller.
        FightCtrl.OnBuildHpChange(this, oldHp);
    }

    #region 建筑的障碍碰撞体
    private void InitObstacle() 
	{
        // Any StrId containing b3004 gets no obstacle; every other building registers one sized to
        // its footprint in two systems.
        if (StrId.Contains("b3004")) { return; }
        obstacle = Obstacle.AddBuildObstacle(this.transform, Size);
        BuildingUtil.AddBuildingObstacle(gameObject, Size);
	}
    #endregion

    #region 建筑旋转相关
    /// <summary>
    /// Lets the base class choose a default parent first, then switches to the configured rotating
    /// part; if a configured path is not found, it logs and keeps the base parent, and
    /// attackRotatePart stays null so AttackPartLookAt does nothing.
    /// </summary>
    protected override void InitShotPosParentT() 
    {
        string rotatePartPath = FightBuildingDataInfo.GetRotatePartPath(StrId);

        base.InitShotPosParentT();
        if (rotatePartPath != null && rotatePartPath.Length > 0)
        {
            Transform partT = this.transform.Find(rotatePartPath);
            if (partT == null)
            {
                UtilLog.LogNormal("rotatePartPath:" + rotatePartPath);
                return;
            }

            this.attackRotatePart = partT.gameObject;
            this.shotPosParentT = partT;
        }
    }

    protected void InitShotPosList(List<Vector3> shotEffectPosList) 
    {
        // Must run first so the muzzle objects created below sit under the rotating part and turn
        // with it.
        this.InitShotPosParentT();

        // With no configured positions, shotEffectTList is not built, and PlayShotEffect returns
        // early while it is null.
        if (shotEffectPosList != null && shotEffectPosList.Count > 0)
        {
            this.shotEffectTList = new List<Transform>();
            foreach (Vector3 pos in shotEffectPosList)
            {
                GameObject go = new GameObject("shotPos");
                go.transform.parent = this.shotPosParentT;
                go.transform.localPosition = pos;
                shotEffectTList.Add(go.transform);
            }
        }
    }

    #endregion

    /// <summary>
    /// Sets every stat from the tables before the Init* helpers run: the sensor needs AttackRadius,
    /// the hp bar and panel need BldType and Level, and InitTargetPoint replaces the targetPointT
    /// set here.
    /// </summary>
    public void Init(string bldType, int level, int x, int y)
    {

        UnitType = FightUnitType.Build;
        this.StrId = UtilString.GetIdFromTypeLevel(bldType, level);
        this.BldType = bldType;
        this.targetPointT = this.transform;

        this.Level = level;
        this.Coor = new Int2(x, y);
        this.Defense = 0;
        this.Size = BuildingInfo.GetSize(this.StrId);
        int hp = FightBuildingDataInfo.GetHp(bldType, level);
        this.hp = this.MaxHp = hp;
        this.side = Side.defenseSide;

        this.AirAttack = FightBuildingDataInfo.GetAirAttack(bldType, level);
        this.GroundAttack = FightBuildingDataInfo.GetGroundAttack(bldType, level);
        this.attackInterval = FightBuildingDataInfo.GetAttackInterval(this.StrId);
        // Converts seconds into fixed steps and truncates, e.g. 1.0 / 0.02 gives 50 frames and
        // 0.05 / 0.02 gives 2.
        this.attackIntervalFrame = (int)(this.attackInterval / Time.fixedDeltaTime);
        this.shotEffectId = FightBuildingDataInfo.GetShotEffectId(this.StrId);
        this.shotAudioId = FightBuildingDataInfo.GetString(this.StrId, "ShotAudio");
        this.hitEffectPosList = FightBuildingDataInfo.GetHitEffectPosList(this.StrId);
        this.AttackRadius = FightBuildingDataInfo.GetFloat(this.StrId, "range");
        this.bulletSpeed = FightBuildingDataInfo.GetFloat(this.StrId, "CannonSpeed");
        this.damageType = FightBuildingDataInfo.GetDamageTargetType(this.StrId);
        this.damageAffectRange = FightBuildingDataInfo.GetAffectedRange(this.StrId);
        // The table stores a percentage, e.g. 30 becomes 0.3.
        this.AoePercent = FightBuildingDataInfo.GetAoePercent(this.StrId) / 100f;
        this.HitEffectId = HitDataInfo.GetHitEffectId(bldType);
        this.HitAudio = FightBuildingDataInfo.GetHitAudio(this.StrId);
        this.WaitAttackAniTime = FightBuildingDataInfo.GetFloat(this.StrId, "waitAttackAniTime");
        this.destroyEffectId = FightBuildingDataInfo.GetDestroyEffect(this.StrId);
        // Falls back to the default destroy effect when the table has none.
        if (string.IsNullOrEmpty(this.destroyEffectId)) 
		{
            this.destroyEffectId = "e003";
		}

        float radius = this.Size / 2f;
        Int2 realCoor = new Int2(x, y);
        this.WorldCoor = realCoor;

        // The building covers Size tiles starting at (x, y), so its centre sits half a size
        // further on, e.g. x 10, y 20 and Size 3 give (11.5, 0.2, 21.5) with Radius 1.5.
        Vector3 pos = new Vector3(realCoor.x + radius, 0.2f, realCoor.y + radius);
        this.transform.position = pos;
        this.Radius = radius;

        this.destroyAudioId = FightBuildingDataInfo.GetString(this.StrId, "DamageAudio");

        List<Vector3> shotPosList = FightBuildingDataInfo.GetShotPosList(this.StrId);

        this.InitShotPosList(shotPosList);
        this.InitHpBar();
        this.InitWeapon();
        this.InitObstacle();
        this.InitTargetPoint();
        this.InitInfoPanel();

        BuildingUtil.AddBuildBase(this.transform, this.Size, this.Size, this.Size);
        // Every type except b1021 loses its Animation component here, which is why PlayShotAnim
        // checks for null.
        if (BldType != "b1021") //集火
		{
            Destroy(this.animation);
		}
    }

    /// <summary>
    /// Bullets aim at targetPointT (SpawnBullet uses target.targetPointT), so this child at the
    /// configured hitpos offset is where shots land.
    /// </summary>
    protected void InitTargetPoint()
    {
        GameObject obj = new GameObject("TargetPoint");
        obj.transform.parent = transform;

        this.targetPointT = obj.transform;

        obj.transform.localPosition = FightBuildingDataInfo.GetVector3(this.StrId, "hitpos");
    }

    public void AttackPartLookAt(Vector2 targetPos) 
    {
        if (this.attackRotatePart == null)
        {
            return;
        }

        Vector2 p = this.GetV2Pos();
        // Reflects the target through the building's centre, e.g. centre (10,10) and target
        // (14,10) give (6,10), so the part's forward axis points away from the target.
        Vector2 lookatPos = p + p - targetPos;
        // Keeps the part's own height so it turns only around the vertical axis.
        float y = attackRotatePart.transform.position.y;
        Vector3 lookatPosition = new Vector3(lookatPos.x, y, lookatPos.y);
        attackRotatePart.transform.LookAt(lookatPosition);
    }

    /// <summary>
    /// Returns when there is no fight; a dead building schedules its removal and stops updating its
    /// weapon, and a living one drives its weapon until the fight stage is end.
    /// </summary>
    public override void SCUpdate()
    {
        if (FightCtrl.instance == null || FightCtrl.instance.fightLogic == null)
        {
            return;
        }

        if (this.Hp <= 0)
        {
            //欺骗性延迟建筑死亡
            if (this.destroySelfFrame == 0)
            {
                //延迟0.5秒
                this.destroySelfFrame = FightCtrl.instance.Frame + (int)(0.5f / Time.fixedDeltaTime);
            }
            else
            {
                // Once the scheduled frame is reached, the building is removed from FBManager and
                // its destroy effect and sound play at its position.
                if (FightCtrl.instance.Frame >= this.destroySelfFrame)
                {
                    FBManager.Instance().Remove(this.Id);
                    EffectManager.PlayFightEffect(destroyEffectId, null, this.transform.position, Quaternion.identity, Vector3.one, false);

                    //播放摧毁声音
                    AudioManager.PlayFightAudio(this.destroyAudioId);
                }
            }
            return;
        }

        if (weapon != null && FightCtrl.instance.fightLogic.stage != FightStage.end)
        {
            this.weapon.SCUpdate();
        }
    }

    private void OnDestroy()
    {
        // The hp bar and panel are clones under the shared 3D UI panel rather than children of the
        // building, so they must be destroyed explicitly.
        if (this.HpBar)
        {
            // HpBar 外面还有一层 parent，需销毁该 parent
            GameObject.Destroy(this.HpBar.transform.parent.gameObject);
        }
        if (this.Panel)
        {
            GameObject.Destroy(this.Panel);
        }
    }

    public void Init()
    {
    }

    /// <summary>
    /// Always stores the new target, but only on a real change does it set ReplayState, Idle for
    /// none or Attacking otherwise, and report the state to fight logic; passing the same target
    /// again reports nothing.
    /// </summary>
    public void OnTargetChanged(FightUnit newTarget)
    {
        if (FightCtrl.instance == null)
        {
            return;
        }

        bool changed = newTarget != this.Target;
        this.Target = newTarget;
        if (changed)
        {
            if (newTarget == null)
            {
                this.ReplayState = global::ReplayState.Idle;
            }
            else
            {
                this.ReplayState = global::ReplayState.Attacking;
            }
            FightCtrl.instance.fightLogic.KeyState(this, null);
        }
    }

    void Awake()
    {
        // Caches the transform used to place the resource drop effects.
        mTran = transform;
    }

    /// <summary>
    /// 根据不同的建筑进行显示爆炸碎片
    /// </summary>
    public void ShowDropEffect()
    {
        // Checks only fightLogic, so FightCtrl.instance must already exist when this runs.
        if (FightCtrl.instance.fightLogic == null) { return; }

        showDropMineral();
        showDropGas();
        showDropDark();
    }

    private void showDropMineral()
    {
        // b1001 and b4001 appear in all three lists, so those types can show mineral, gas and dark
        // drops together; each drop also needs the fight logic to allow that resource.
        List<string> list = new List<string>() { "b1001", "b4001", "b1004", "b4004" };
        if (list.Contains(BldType) && FightCtrl.instance.fightLogic.IsDropRes(CapacityType.Mineral))
        {
            ResourceTopupEffect.ShowMineral_1(mTran.position);
        }
    }

    private void showDropGas()
    {
        List<string> list = new List<string>() { "b1001", "b4001", "b1005", "b4005" };
        if (list.Contains(BldType) && FightCtrl.instance.fightLogic.IsDropRes(CapacityType.Gas))
        {
            ResourceTopupEffect.ShowGas_1(mTran.position);
        }
    }

    private void showDropDark()
    {
        // Contains treats the repeated entry as one, so this list matches b1001, b4001 and b1006.
        List<string> list = new List<string>() { "b1001", "b4001", "b1006", "b1006" };
        if (list.Contains(BldType) && FightCtrl.instance.fightLogic.IsDropRes(CapacityType.DarkMatter))
        {
            ResourceTopupEffect.ShowDark_1(mTran.position);
        }
    }

}

/// <summary>
/// Adds nothing, so it behaves exactly as FightBuilding.
/// </summary>
class UnFightBuilding : FightBuilding
{
}

// 带攻击判定的子弹
public class BulletUnit : MonoBehaviour
{
    /// <summary>
    /// Adds one movement component chosen by move way and wires its hit callback to the bullet's
    /// OnHitTarget; a move way not handled here adds no movement component.
    /// </summary>
    public static void AddBulletMoveComponent(GameObject bulletGObj, Transform target, BulletUnit bulletUnit, BulletMoveWay moveWay, float speed = 15.0f)
    {
        if (moveWay == BulletMoveWay.Laser)
        {
            Laser laserCom = bulletGObj.AddComponent<Laser>();
            laserCom.Init(target, speed);
            laserCom.HitTargetCallBack = bulletUnit.OnHitTarget;
        }
        else if (moveWay == BulletMoveWay.StraightLine)
        {
            BulletFlyStraight straightCom = bulletGObj.AddComponent<BulletFlyStraight>();
            straightCom.Init(target, speed);
            straightCom.HitTargetCallBack = bulletUnit.OnHitTarget;
        }
        else if (moveWay == BulletMoveWay.CurveLine)
        {
            BulletFlyCurve curveCom = bulletGObj.AddComponent<BulletFlyCurve>();
            curveCom.Init(target, speed, moveWay);
            curveCom.HitTargetCallBack = bulletUnit.OnHitTarget;
        }
        else if (moveWay == BulletMoveWay.Directional) 
        {
            // Directional bullets fly to a new empty marker at the target's ground spot (y 0.1)
            // instead of following the target, and OnHitTarget destroys that marker, which arrives
            // as targetT.
            GameObject ep = new GameObject();
            ep.transform.position = new Vector3(target.position.x, 0.1f, target.position.z);
            BulletFlyCurve curveCom = bulletGObj.AddComponent<BulletFlyCurve>();
            curveCom.Init(ep.transform, speed, moveWay);
            curveCom.HitTargetCallBack = bulletUnit.OnHitTarget;

        }
    }

    public int attack;
    public FightUnit target;
    public string hitEffectId;
    //普攻相关    
    public string ownerId;
    /// <summary>
    /// A value of 2 makes OnHitTarget deal area damage; any other value hits only the target.
    /// </summary>
    public int damageType = 1;
    public float damageAffectRange;
    public Side side;
    public BulletMoveWay bMoveway;
    /// <summary>
    /// A fraction from 0 to 1 applied to units other than the main target in HandleAoeDamage.
    /// </summary>
    public float AoePercent;
    public string HitAudio;
    //溅射伤害特效
    public string AoeHitEffect = string.Empty;


    /// <summary>
    /// Takes a bullet from the pool, adds a fresh BulletUnit filled from the arguments and the
    /// owner's ArmyNatureInfo entry, then starts it toward the target's targetPointT; HitAudio and
    /// AoeHitEffect keep their defaults, so no hit sound or splash effect plays.
    /// </summary>
    public static void SpawnBullet(
        string bulletPrefabPath, BulletMoveWay bulletMoveWay, int attack,
        FightUnit target, string hitEffectId, Vector3 startPos, string ownerId,
        Side side, float speed = 15.0f)
    {
        GameObject bulletObj = BulletManager.PopBullet(bulletPrefabPath).gameObject;
        bulletObj.SetActive(true);
        bulletObj.transform.position = startPos;
        BulletUnit bulletUnit = bulletObj.AddComponent<BulletUnit>();
        bulletUnit.attack = attack;
        bulletUnit.target = target;
        bulletUnit.hitEffectId = hitEffectId;
        bulletUnit.ownerId = ownerId;
        bulletUnit.damageType = ArmyNatureInfo.GetDamageTargetType(ownerId);
        bulletUnit.damageAffectRange = ArmyNatureInfo.GetAffectedRange(ownerId);
        bulletUnit.AoePercent = ArmyNatureInfo.GetAoePercent(ownerId) / 100f;
        bulletUnit.side = side;
        bulletUnit.bMoveway = bulletMoveWay;

        // Reads target.targetPointT, so target must not be null here.
        AddBulletMoveComponent(bulletObj, target.targetPointT, bulletUnit, bulletMoveWay, speed);
    }

    public void OnTriggerEnter(Collider col)
    {
    }

    /// <summary>
    /// Ends in one of three ways: no target (no damage), a hit on another unit (discarded), or
    /// damage, either in an area or to the target alone; every path that passes the null check
    /// recycles the bullet.
    /// </summary>
    public void OnHitTarget(Transform targetT)
    {
        if (targetT == null)
        {
            return;
        }

        // Includes a target whose Unity object has been destroyed, because such objects compare
        // equal to null.
        if (target == null)
        {
            //命中点销毁
            BulletManager.RecycleBullet(this.transform);
            // Destroy removes only this component and is deferred to the end of the frame, so the
            // rest of this call still runs.
            Destroy(this);
            //播放爆发特效
            if (string.IsNullOrEmpty(AoeHitEffect) == false)
            {
                EffectManager.PlayFightEffect(AoeHitEffect, null, targetT.transform.position, Quaternion.identity, Vector3.one, false);
            }
            //爆破后清理投弹
            if (bMoveway == BulletMoveWay.Directional)
            {
                Destroy(targetT.gameObject);
            }
            //播放击中目标的声音
            if (!string.IsNullOrEmpty(HitAudio))
            {
                AudioManager.PlayFightAudio(HitAudio);
            }
            return;
        }

        // 判断当前子弹的目标是否被销毁
        FightUnitComponent fuc;
        // The collider that was hit may sit on a child of the unit, so the parent is checked first
        // for the owning component.
        if (targetT.parent != null)
        {
            fuc = targetT.parent.GetComponent<FightUnitComponent>();
        }
        else
        {
            fuc = targetT.GetComponent<FightUnitComponent>();
        }

        // The hit point belongs to another unit, so the bullet is discarded without damage.
        if (fuc != null && target != fuc.fightUnit)
        { // 当前子弹的目标已经被销毁，同时命中的其它目标
            BulletManager.RecycleBullet(this.transform);
            Destroy(this);
            return;
        }

        if (damageType == 2)
        {
            Side side = this.side;
            // Asks AoeHelper for air units (1) when the target is an air soldier, otherwise for
            // ground units (0).
            int getSoldierType = target is Soldier && ((Soldier)target).moveWay == MoveWay.MoveAir ? 1 : 0;
            // The blast centres on the ground marker for Directional bullets and on the target
            // itself otherwise.
            List<Transform> affectedUints = AoeHelper.GetAffectedUnit((int)side, getSoldierType, this.damageAffectRange, this.bMoveway == BulletMoveWay.Directional ? targetT.transform.position : target.transform.position);
            this.HandleAoeDamage(affectedUints);
            //触发AOE后，子弹回收
            BulletManager.RecycleBullet(this.transform);
            Destroy(this);
            //爆破后清理投弹
            if (bMoveway == BulletMoveWay.Directional)
            {
                Destroy(targetT.gameObject);
            }
            //播放爆发特效
            if (string.IsNullOrEmpty(AoeHitEffect) == false)
            {
                EffectManager.PlayFightEffect(AoeHitEffect, null, targetT.transform.position, Quaternion.identity, Vector3.one, false);
            }
            //播放击中目标的声音
            if (!string.IsNullOrEmpty(HitAudio))
            {
                AudioManager.PlayFightAudio(HitAudio);
            }
            return;
        }

        target.PlayHitEffect(hitEffectId);
        // Single-target damage removes the full attack value from the target.
        target.Hp = target.Hp - attack;
        //爆破后清理投弹
        if (bMoveway == BulletMoveWay.Directional)
        {
            Destroy(targetT.gameObject);
        }
        BulletManager.RecycleBullet(this.transform);
        Destroy(this);

    }

    /// <summary>
    /// 处理溅射的逻辑（子弹与AOE重合时）
    /// </summary>
    /// <param name="trs"></param>
    protected void HandleAoeDamage(List<Transform> trs)
    {
        // An owner id whose type starts with "b" is a building: it damages only soldiers with the
        // raw attack, while other owners use the soldier-versus-soldier attack and also damage
        // buildings.
        string bType = UtilString.GetTypeFromId(this.ownerId);
        if (bType.StartsWith("b"))
        {
            foreach (Transform tr in trs)
            {
                if (tr.parent == null)
                {
                    continue;
                }
                Soldier soldier = tr.parent.GetComponent<Soldier>();
                float damagePercent;
                if (soldier == target.GetComponent<Soldier>())
                {
                    // The main target takes full damage and others take AoePercent, truncated,
                    // e.g. attack 45 with 0.3 deals 45 to the target and 13 to each neighbour.
                    damagePercent = 1;
                }
                else
                {
                    damagePercent = AoePercent;
                }
                if (soldier != null)
                {
                    // Neighbours show the hit effect only when the owner's table flag is 1.
                    if (soldier == target.GetComponent<Soldier>() || FightBuildingDataInfo.GetIsShowAoeEffect(this.ownerId) == 1)
                    {
                        soldier.PlayHitEffect(hitEffectId);
                    }
                    soldier.Hp = soldier.Hp - (int)(attack * damagePercent);
                }
            }
        }
        else
        {
            foreach (Transform tr in trs)
            {
                if (tr.parent == null)
                {
                    continue;
                }
                //Soldier
                Soldier soldier = tr.parent.GetComponent<Soldier>();
                float damagePercent;
                if (soldier == target.GetComponent<Soldier>())
                {
                    damagePercent = 1;
                }
                else
                {
                    damagePercent = AoePercent;
                }
                if (soldier != null)
                {
                    // The attack is adjusted for this owner type and soldier before the percentage
                    // is applied.
                    int soldierAttack = FightUtil.GetSoldier2SoldierAttack(bType, attack, soldier);
                    if (soldier == target.GetComponent<Soldier>())
                    {
                        soldier.PlayHitEffect(hitEffectId);
                    }
                    soldier.Hp = soldier.Hp - (int)(soldierAttack * damagePercent);
                }
                else
                {//FightBuilding
                    // When the collider's parent holds no soldier, it is checked for a building,
                    // which takes the unmodified attack scaled the same way.
                    FightBuilding building = tr.parent.GetComponent<FightBuilding>();
                    if (building == target.GetComponent<FightBuilding>())
                    {
                        damagePercent = 1;
                    }
                    else
                    {
                        damagePercent = AoePercent;
                    }
                    if (building != null)
                    {
                        if (building == target.GetComponent<FightBuilding>())
                        {
                            building.PlayHitEffect(hitEffectId);
                        }
                        building.Hp = building.Hp - (int)(attack * damagePercent);
                    }
                }
            }
        }
    }
}

public class EnemySensor : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

}

public class FightRadar : MonoBehaviour
{
    /// <summary>
    /// Soldiers inside the trigger right now: enter adds them and exit removes them.
    /// </summary>
    private Dictionary<int, Soldier> soldierMap = new Dictionary<int, Soldier>();
    /// <summary>
    /// Every soldier that has entered; exit leaves it here, and only DeleteSoldier or
    /// ClearEnteredSoldierMap remove entries.
    /// </summary>
    private Dictionary<int, Soldier> enteredSoldierMap = new Dictionary<int, Soldier>();

    public static FightRadar instance = null;

    /// <summary>
    /// Replaces any existing radar, scales the clone uniformly by size, places it and disables its
    /// animators; when all three coordinates are zero it uses (25, 0.1, 25), so an explicit origin
    /// cannot be chosen.
    /// </summary>
    public static FightRadar InitInstance(int size, float x = 0f, float y = 0f, float z = 0f)
    {
        FightRadar.Clear();

        UnityEngine.Object asset = AssetManager.GetAsset("Colliders/FightRadar.prefab");
        GameObject radarObj = FightManager.ClonePrefab(asset);

        FightRadar.instance = radarObj.AddComponent<FightRadar>();
        FightRadar.instance.transform.localScale = new Vector3(size, size, size);

        if (x == 0 && y == 0 && z == 0)
        {
            FightRadar.instance.transform.position = new Vector3(25f, 0.1f, 25f);
        }
        else
        {
            FightRadar.instance.transform.position = new Vector3(x, y, z);
        }

        Animator[] animators = radarObj.GetComponentsInChildren<Animator>();
        for (int i = 0; i < animators.Length; i++)
        {
            animators[i].enabled = false;
        }
        return FightRadar.instance;
    }

    /// <summary>
    /// Returns the live dictionary, not a copy; with no radar it returns a new empty one, and
    /// changes to that one are lost.
    /// </summary>
    public static Dictionary<int, Soldier> GetSoldierMap()
    {
        if (FightRadar.instance == null)
        {
            return new Dictionary<int, Soldier>();
        }
        return FightRadar.instance.soldierMap;
    }

    //将进入过雷达范围的敌军，保存到一个字典表中，作为唯一的判断依据
    public static Dictionary<int, Soldier> GetEnteredSoldierMap()
    {
        if (FightRadar.instance == null)
        {
            return new Dictionary<int, Soldier>();
        }
        return FightRadar.instance.enteredSoldierMap;
    }
    public static void ClearEnteredSoldierMap()
    {
        if (FightRadar.instance == null)
        {
            return;
        }
        // Assigns a new dictionary, so a map obtained earlier from GetEnteredSoldierMap keeps its
        // old entries.
        FightRadar.instance.enteredSoldierMap = new Dictionary<int, Soldier>();
    }
    public static void Clear()
    {
        if (FightRadar.instance != null)
        {
            // Destroy is deferred by Unity, but instance is cleared at once, so the static methods
            // act as if there is no radar from this point.
            GameObject.Destroy(FightRadar.instance.gameObject);
            FightRadar.instance = null;
        }
    }

    public static bool InRange(Soldier soldier)
    {
        if (FightRadar.instance == null)
        {
            return false;
        }

        // Dead and defense-side soldiers count as out of range even if still in the map.
        if (soldier == null || soldier.Hp <= 0 || soldier.side == Side.defenseSide)
        {
            return false;
        }
        return FightRadar.instance.soldierMap.ContainsKey(soldier.Id);
    }

    public void OnTriggerEnter(Collider col)
    {
        Soldier soldier = SoldierUtil.GetSoldierFromCol(col);
        if (soldier == null)
        {
            return;
        }
        if (soldier.side == Side.defenseSide)
        {
            return;
        }
        // Dead soldiers are not recorded; the indexer overwrites an existing id instead of
        // throwing as Add would.
        if (soldier.Hp > 0)
        {
            this.soldierMap[soldier.Id] = soldier;
            //将战斗过点士兵的保存到另一个记录列表中
            this.enteredSoldierMap[soldier.Id] = soldier;
        }
    }

    /// <summary>
    /// Removes the soldier from both maps, whereas OnTriggerExit clears only the current one.
    /// </summary>
    public static void DeleteSoldier(Soldier soldier)
    {
        if (FightRadar.instance == null)
        {
            return;
        }
        int id = soldier.Id;
        if (FightRadar.instance.enteredSoldierMap.ContainsKey(id))
        {
            FightRadar.instance.enteredSoldierMap.Remove(id);
        }
        if (FightRadar.instance.soldierMap.ContainsKey(id))
        {
            FightRadar.instance.soldierMap.Remove(id);
        }
    }

    public void OnTriggerExit(Collider col)
    {
        Soldier soldier = SoldierUtil.GetSoldierFromCol(col);
        if (soldier == null)
        {
            return;
        }
        if (soldier.side == Side.defenseSide)
        {
            return;
        }
        // Removes from the current map only, and Remove returns false without throwing when the id
        // is absent.
        this.soldierMap.Remove(soldier.Id);
    }
}
