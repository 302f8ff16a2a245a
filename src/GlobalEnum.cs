using System;
using UnityEngine;

public enum ActionType
{
    Null,
    MoveTo,
    AttackBuild,
    AttackSoldier,
    ChaseSoldier,
}

public enum AttackType
{
    attackNear = 1,
    attackFar = 2,
}

public delegate void RpcFunc(object rpcData);

public delegate void ScheduleCallback(object param);

public delegate void WWWCallback(WWW www);

internal interface IScene
{
    void Init();
    void CLear();
}

public enum SceneType
{
    None,
    MainCity,
    Fight,
    OtherCity,
    Galaxy,
    Rally,
    Login,
    Replay,
}

public enum staticType
{
    pveScene, // 战斗场景分道
    mainScene, // 主场景
}

/// <summary>
/// Avoidance direction.
/// None                I forward
/// Left                I turn left
/// Right               I turn right
/// 
/// 回避方向。
/// 无效                我尝试向前
/// 左                  我尝试向左
/// 右                  我尝试向右
/// </summary>
public enum AvoidanceDirection
{
    None = 0,
    Left = 1,
    Right = 2,
}

/// <summary>
/// 战斗单位的类型。
/// </summary>
public enum FightUnitType
{
    None,
    /// <summary>
    /// 兵。
    /// </summary>
    Soldier,
    /// <summary>
    /// 建筑。
    /// </summary>
    Build,
}

public enum SubSystemRefreshCode
{
    None,
    WeaponSystem_RefreshAllData,
    WeaponSystem_RefreshMoney,
    WeaponSystem_RefreshWeapon,

    Shop_RefreshWeaponData,
    Shop_RefreshWeaponStatus,
    Shop_RefreshCDTime,

    ARM_Refresh,
    Strengthen_Refresh,
    Strengthen_RefreshExecute,
    Lib_Refresh
}

public enum OrderType
{
    /// <summary>
    /// 无命令。
    /// </summary>
    Null,
    /// <summary>
    /// 移动到。
    /// </summary>
    MoveTo,
    /// <summary>
    /// 移动向攻击建筑。
    /// </summary>
    MoveToAttackBuild,
    /// <summary>
    /// 警卫。
    /// </summary>
    Guard,
    /// <summary>
    /// 治疗。
    /// </summary>
    Heal,
    /// <summary>
    /// 守卫防御。
    /// </summary>
    GuardDefense,
    /// <summary>
    /// 驻防。
    /// </summary>
    PositionDefense,
    /// <summary>
    /// 进攻防御。
    /// </summary>
    AgressiveDefense,
    /// <summary>
    /// 追击敌人兵。
    /// </summary>
    ChaseAttackSoldier,
    /// <summary>
    /// 玩家攻击建筑
    /// </summary>
    PlayerAttackBuild,
}

/// <summary>
/// Single, Area and Falloff are separate bits, so they can be combined; Area | Falloff is 0x06.
/// </summary>
[Flags]
public enum DamageType : byte
{
    /// <summary>
    /// 单体伤害。
    /// </summary>
    Single = 0x01,
    /// <summary>
    /// 范围伤害。
    /// </summary>
    Area = 0x02,
    /// <summary>
    /// 衰减伤害。
    /// </summary>
    Falloff = 0x04,
}

public enum OperationType : byte
{
    /// <summary>
    /// 无动作。
    /// </summary>
    Null,
    /// <summary>
    /// 移动。
    /// </summary>
    Move,
    /// <summary>
    /// 攻击建筑。
    /// </summary>
    AttackBuilding,
    /// <summary>
    /// 攻击兵。
    /// </summary>
    AttackSoldier,
}

public enum BuffEffectType
{
    ATTACK_RANGE = 1,
    ATTACK = 2,
    DEFENSE = 3,
    HP = 4,
    ATTACK_SPEED = 5,
    MOVE_SPEED = 6,
    AOE = 7,
}

public enum DialogSide
{
    Left = 0,
    Right = 1,
}

public enum RecordType
{
    start = 1,
    accountPanel = 2,
    accountIn = 3,
    servicePanel = 4,
    serviceListShow = 5,
    serviceSelected = 6,
    serviceIn = 7,
    loginOK = 8,
    loadingGame = 9,
    interGame = 10,
}

public enum SoldierState
{
	UnActive = 0,
	Locked,
	UnLocked,
	Top,
	Active = UnLocked,
	NotActive = Locked,
}

public enum CapacityType : byte
{
    None,
    Mineral,
    Gas,
    DarkMatter,
    Population,
    MINERAL = Mineral,
    GAS = Gas,
    DARK = DarkMatter,
    cash = Mineral,
    mine = Gas,
    dark = DarkMatter,
    Army = Population,
    CT_ArmyPopulation = Population,
    Colony = Population,
    FightPopulation = Population,
    CONCENTRATED_TROOP = Population,
}

public enum ExpenseType : byte
{
    None,
    Mineral,
    Gas,
    Dark,
    Gold,
    RMB,
}

public enum FightType : byte
{
    Pve = 0,
    Pvp = 1,
}

public enum CommandType : byte
{
    /// <summary>
	/// 无命令
	/// </summary>
	Invalid = 0,
	/// <summary>
	/// 去攻击建筑
	/// </summary>
	GoAttackBuillding = 1,
	/// <summary>
	/// 去自爆
	/// </summary>
	GoExplode = 2,
	/// <summary>
	/// 去治疗队友
	/// </summary>
	HealAllies = 3,
	/// <summary>
	/// 去攻击敌人士兵
	/// </summary>
	GoAttackEnemies = 4,
	/// <summary>
	/// 停留
	/// </summary>
	Stay = 5,
    /// <summary>
    /// This value has no description of its own, unlike GoAttackEnemies (4).
    /// </summary>
    AttackSoldier = 6,
    /// <summary>
    /// 移动到指定点
    /// </summary>
    Move = 7,
    /// <summary>
    /// 后退
    /// </summary>
    Backoff = 8,
}

public enum SoldierAnimationState : byte
{
	Idle = 0,
	Run = 1,
	Atk1 = 2,
	Atk2 = 3,
}
