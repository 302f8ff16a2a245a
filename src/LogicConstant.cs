using System;
using System.Collections.Generic;
using UnityEngine;

public enum EvpStatus
{
    Disabled = 0,
    Enabled,
    ShowingRank
}

public enum FightStage : byte
{
    /// <summary>
    /// 无效值
    /// </summary>
    invalid = 0,
    /// <summary>
    /// 正在准备战斗（选兵、CG等）
    /// </summary>
    preparing,
    /// <summary>
    /// 正式开战！这时候服务器启动战斗战斗检查线程
    /// </summary>
    started,
    /// <summary>
    /// 战斗结束
    /// </summary>
    end,
    prepareEnd,
    none = invalid,
}

public enum ShopBuildTypeKey
{
	ResBuild = 1,
	ArmyBuild = 2,
	DefendBuild = 3,
	OtherBuild = 4
}

public enum ShopGoodTypeKey
{
	ArmyFee = 1,
	ResGood = 2,
	Protect = 3,
	Times = 4,
	Vip = 5,
    Random = 6,
}

public struct RankRewardStatus
{
	public int RankLevel;
	public bool CanPicked;
	public float RobBuff;
	public string RewardDesc;
}

public struct SundryInfo
{
	public int state;
	public string sid;
	public string type;
	public Dictionary<string, int> cost_Res;
	public int maxTime;
	public Vector3 position;
}

public struct StarcraftFundItemData
{
	public int Id;
	public int Level;
    public int Fund;
    public StarcraftFundItemState State;
}

public enum StarcraftFundItemState : byte
{
    UnFinish = 0,
    Finished = 1,
    Picked = 2,
    CannotPick = UnFinish,
}

public enum StarcraftFundState : byte
{
    UnReach = 0,
    Canbuy = 1,
    Buyed = 2,
    InValid = UnReach,
}

public enum MoveWay
{
    None,
    MoveGround,
    MoveAir,
    MoveNull = None,

}


public enum GamePlatform
{
	Win32 = 0,
    Mac = 1,
    Android = 2,
    IOS = 3,
}

/// <summary>
/// 这个枚举定义了建筑物的状态机，各种情况代表的建筑状态如下：
/// Normal                                  ：建筑正常的状态
/// SetMassPoint                            ：设置集结点的状态
/// NormalAndLeagueEntered                  ：建筑物是普通状态，并且军团已被加入，只有军团祭坛才可能有此状态
/// NormalAndBunkerEmpty                    ：建筑物是普通状态，并且内陆机掩体是空的
/// Upgrading                               ：建筑正在升级中
/// Researching                             ：建筑正在研究中，主要是兵营使用
/// NormalAndLeagueNotEntered               ：建筑物是普通状态，并且军团未被加入，只有军团祭坛才可能有此状态
/// NormalAndBunkerNotEmpty                 ：建筑物是普通状态，并且内陆机掩体不是空的
/// Repairing                               ：建筑物正在被维修
/// </summary>
public enum BuildingState : byte
{
	/// <summary>
	/// Values start at 1, so a default of 0 matches no state.
	/// </summary>
	Normal = 1,
	SetMassPoint,
	NormalAndLeagueEntered,
	NormalAndBunkerEmpty,
	Upgrading,
	Researching,
	NormalAndLeagueNotEntered,
	NormalAndBunkerNotEmpty,
	Repairing,
}

public enum ReplayState : byte
{
	Idle = 0,
	Moving,
	Attacking,
	Dead,
}

public enum BulletMoveWay : byte
{
    /// <summary>
    /// 直线。
    /// </summary>
    StraightLine = 1,
    /// <summary>
    /// 激光。
    /// </summary>
    Laser = 2,
    /// <summary>
    /// 抛物线。
    /// </summary>
    CurveLine = 3,
    /// <summary>
    /// 有方向。
    /// </summary>
    Directional = 4,
}

/// <summary>
/// Fight firt camp and Self camp.
/// </summary>
public enum Side
{
	/// <summary>
	/// Side.attackSide is 0, so it is the default value of a Side field.
	/// </summary>
	attackSide = 0,
	defenseSide = 1,
	ATTACK = attackSide,
}

/// <summary>
/// 状态
/// </summary>
public enum MoveStatus
{
    /// <summary>
    /// 无效
    /// </summary>
    INVALID = -1,

    /// <summary>
    /// 未激活
    /// </summary>
    INACTIVE = 0,

    /// <summary>
    /// 等待服务器路径
    /// </summary>
    WAITFORPATH = 1,

    /// <summary>
    /// 自动引导
    /// </summary>
    NAVIGATE,

    /// <summary>
    /// 点对点
    /// </summary>
    POINT2POINT,

    /// <summary>
    /// 摇摆
    /// </summary>
    SHUFFLE,

    /// <summary>
    /// 已停止
    /// </summary>
    STOPPED,
    ARRIVED,
}

/// <summary>
/// 导航类型
/// </summary>
public enum NavTargetType
{
    /// <summary>
    /// 方向
    /// </summary>
    Direction,
    /// <summary>
    /// 坐标
    /// </summary>
    Target,
}
public enum MoveHandlerType
{
	None = 0,
	Vehicle = 1,
	Human = 2,
	FastVehicle = 3,
	FastHuman = 4,
	AirPlane = 5
}


/// <summary>
/// 战斗目标类型。
/// </summary>
[Flags]
public enum TargetType : byte
{
    /// <summary>
    /// 此目标为地面目标。
    /// </summary>
    Ground = 1,
    /// <summary>
    /// 此目标为空中目标。
    /// </summary>
    Air = 2,
}

/// <summary>
/// 建筑类型，此类型定义了建筑物数据配置的外层分类
/// 现有建筑类型：
/// 1. 通用建筑
/// 2. 资源建筑
/// 3. 防御建筑
/// 4. 房屋建筑
/// 5. 兵营建筑
/// 6. 武器建筑
/// 7. 研究建筑
/// 8. 其它建筑
/// 
/// BuildingCategory
///      /    |     \
/// Resource, Defense, Military, BuildingLogin,Decoration
///    \        |       /
/// BuildingCategory.Normal
///    |
/// BuildingCategory
/// 
/// ResBuilding, DefenseBuilding, ArmyBuilding, BuildMassPoint, GuardBuilding,LoginBuilding
///     \            |              /                /                 /          /
/// BuildingBase, 
/// </summary>
public enum BuildingCategory : byte
{
	/// <summary>
	/// 房屋以及装饰建筑(2*2)
	/// </summary>
    Decoration = 0,
	/// <summary>
	/// 依循以下规则排列:
	/// 城墙     加农炮     滳光骑兵工厂
	///       铸造厂     召唤中心       研究所
	///  集结点     兵营       协议神殿
	///       武器库     军团祭坛
	///             能量电池     人口
	///           钻石矿厂     水晶矿厂     晶兽堡
	/// </summary>
    Normal = 1,
	/// <summary>
	/// 包含金矿，水晶矿，晶兽堡
	/// </summary>
    Resource = 2,
	/// <summary>
	/// 炮台
	/// </summary>
    Defense = 3,
	/// <summary>
	/// 第一队伍的兵营，修建研究所和召唤中心需要      1
	/// 第二队伍的兵营，修建研究所需要               2
	/// 第三队伍的兵营                              3
	/// </summary>
    Military = 4,
	/// <summary>
	/// 登陆处
	/// </summary>
	BuildingLogin = 5,
}

public enum PathGridWeight : byte
{
    /// <summary>
    /// Block is 0; higher values are the falloff steps, one to three.
    /// </summary>
    Block = 0,
    FalloffOne = 1,
    FalloffTwo = 2,
    FalloffThree = 3,
}
