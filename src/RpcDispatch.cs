/*
 * Routes messages from the server to client handlers by integer id. A static constructor fills one
 * Dictionary that maps ids to RpcFunc handlers. The keys come from the RPC_SERVER_ constants, the
 * RPC_CLIENT_ constants and a few literal numbers, and the handlers are static methods or methods
 * of Sword singletons. The finished table is then published as s2cRpcTab. Dispatch looks an id up
 * in that table and calls the handler with the payload. It logs a warning for an unknown id and an
 * error for a handler that throws, so a handler's exception never leaves Dispatch. The RpcClient*
 * methods are separate entry points that are not in the table; each forwards its payload directly
 * to login, fight or space-battle code.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Sword;
/// <summary>
/// PRC分发器
/// </summary>


public class RpcDispatch : MonoBehaviour
{
    //注释前面CLIENT指向客户端，SERVER指向服务器
    /// <summary>
    /// 3007进行竞技场清除战斗CD间隔时间
    /// </summary>

    public const int RPC_SERVER_ARENA_CLEAR_CD = 3007;
    /// <summary>
    /// Holds 1017, the same number as RPC_SERVER_SET_MASS_POINT further down. The ids are plain
    /// ints, so the two names cannot be told apart by value. 1017 is not a key in s2cRpcTab, so an
    /// incoming 1017 ends at Dispatch's no-handler warning.
    /// </summary>
    public const int RPC_CLIENT_GET_ARENA_RANKING = 1017; //获取竞技场排行
    /// <summary>
    /// Equals RPC_SERVER_EMAIL_READ (1020). No table entry is keyed by 1020, so a message with this
    /// id is only logged as unhandled.
    /// </summary>
    public const int RPC_CLIENT_GET_ARENA_REPORT = 1020; //获取竞技场战报
    //S2C 玩家数据
    public const int RPC_SERVER_UPDATE_HOME = 1001;
    /// <summary>
    /// The table registers RPC_SERVER_MOVE_BUILDING and RPC_SERVER_UPDATE_BUILDING as keys, while
    /// RPC_CLIENT_MOVE_BUILDING and RPC_CLIENT_UPDATE_BUILDING hold the same 1002 and 1003. The
    /// dictionary only sees the number, so either name fills the same slot, and adding the other
    /// name as well would throw.
    /// </summary>
    public const int RPC_SERVER_MOVE_BUILDING = 1002;
    public const int RPC_SERVER_UPDATE_BUILDING = 1003;
    public const int RPC_SERVER_CREATE_BUILDING = 1004;
    public const int RPC_SERVER_UPGRADE_BUILDING = 1005;
    /// <summary>
    /// 2320 matches RPC_CLIENT_UPGRADE_BUILDING_NOW, so both groups use one number for this action.
    /// No handler is keyed by 2320, so Dispatch logs such a message as unhandled.
    /// </summary>
    public const int RPC_SERVER_UPGRADE_BUILDING_NOW = 2320;
    public const int RPC_SERVER_CANCEL_UPGRADE = 1006;
    public const int RPC_SERVER_FINISH_UPGRADE = 1007;
    public const int RPC_SERVER_BUILDING_COLLECT = 1008;
    public const int RPC_SERVER_BEGIN_RESEARCH = 1009;
    public const int RPC_SERVER_CANCEL_RESEARCH = 1010;
    public const int RPC_SERVER_FINISH_RESEARCH = 1011;
    public const int RPC_SERVER_DO_TRAIN_ARMY = 1012;
    public const int RPC_SERVER_UNDO_TRAIN_ARMY = 1013;
    public const int RPC_SERVER_FINISH_TRAIN_ARMY = 1014;
    public const int RPC_SERVER_REFRESH_TRAIN_INFO = 1015;
    public const int RPC_SERVER_UPDATE_RESEARCH_INFO = 1016;
    public const int RPC_SERVER_SET_MASS_POINT = 1017;
    public const int RPC_SERVER_SET_SOLDIER_POS = 1018;
    public const int RPC_SERVER_EMAIL_INFO = 1019;
    public const int RPC_SERVER_EMAIL_READ = 1020;
    public const int RPC_SERVER_EMAIL_GM_ASK = 1021;
    public const int RPC_SERVER_EMAIL_ACCESSORY = 1022;
    public const int RPC_SERVER_EMAIL_NEW_NUM = 1023;
    public const int RPC_SERVER_CHANGE_NICKNAME = 1024;
    public const int RPC_SERVER_GET_PVP_ALLLIST = 1025;
    public const int RPC_SERVER_SET_NEWBIE_GUIDE_INFO = 1026;
    public const int RPC_SERVER_GET_NEWBIE_GUIDE_INFO = 1027;
    public const int RPC_SERVER_BUY_GOOD = 1028;
    public const int RPC_SERVER_GET_GOOD_CDTIME = 1029;
    /// <summary>
    /// 获取竞技场数据
    /// </summary>

    public const int RPC_SERVER_GET_ARENA_MESSAGE = 1030;
    public const int RPC_SERVER_GET_ARENA_RANKING = 1031;
    public const int RPC_SERVER_GET_ARENA_REPORT = 1032;
    public const int RPC_SERVER_BUY_ARENA_FIGHT = 1034;
    /// <summary>
    /// 2063 and 2064 appear again as RPC_CLIENT_ARENA_REWARD_STATUS and
    /// RPC_CLIENT_GET_ARENA_REWARD. Only 2064 has a table entry (Arena.ClientGetArenaReward), so an
    /// incoming 2063 gets the no-handler warning.
    /// </summary>
    public const int RPC_SERVER_ARENA_REWARD_STATUS = 2063;
    public const int RPC_SERVER_GET_ARENA_REWARD = 2064;
    public const int RPC_SERVER_SET_SOLDIER_STATE = 1035; //设置部队状态
    public const int RPC_SERVER_GET_MILITARY_RANK_DATA = 1036;
    public const int RPC_SERVER_GET_ALLIANCE_RANK_DATA = 1037;
    public const int RPC_SERVER_GET_CONSUME_RANK_DATA = 1038;
    public const int RPC_SERVER_SIGNED_REWARD_SIGN = 1039;
    public const int RPC_SERVER_SIGNED_REWARD_RESIGN = 1040;
    public const int RPC_SERVER_SIGNED_REWARD_GET_SIGNEDREWARD = 1041;
    public const int RPC_SERVER_LOGIN_REWARD_INFO = 1042;
    public const int RPC_SERVER_LOGIN_REWARD_GET = 1043;
    public const int RPC_SERVER_LOGIN_ACTIVITY_INFO = 1045;
    /// <summary>
    /// 访问玩家家庭内容
    /// </summary>
    public const int RPC_SERVER_VISIT_HOME = 1046;
    /// <summary>
    /// 获得公告信息
    /// </summary>
    public const int RPC_SERVER_GET_NOTICE_INFO = 1047;
    public const int RPC_SERVER_LOGIN_CDK_GET = 1048;
    public const int RPC_SERVER_SET_NEWBIE_GUIDE_LOG = 1049;
    public const int RPC_SERVER_BATTLE_REVANGE_LIST = 1050;
    public const int RPC_SERVER_GET_CHARGE_RANK_DATA = 1051;
    public const int RPC_SERVER_GET_EVP_INFO = 1052;
    public const int RPC_SERVER_GET_EVP_RANKING = 1053;
    public const int RPC_SERVER_RESET_EVP = 1054;
    public const int RPC_SERVER_REQ_ORDER_CODE = 1055;
    public const int RPC_SERVER_LIANXU_SIGNED_REWARD = 1056;
    public const int RPC_SERVER_PICK_TODAY_JUNXIAN_REWARD = 1057;
    public const int RPC_SERVER_PICK_FIRST_JUNXIAN_REWARD = 1058;
    public const int RPC_SERVER_GET_ROBOT_LIST = 1059;
    /// <summary>
    /// 请求镜像内容
    /// </summary>

    public const int RPC_SERVER_INVITE_VIEW = 1060;
    /// <summary>
    /// 发起邀请战请求
    /// </summary>

    public const int RPC_SERVER_INVITE_FIGHT = 1061;


    //请求建筑列表
    public const int RPC_SERVER_BUILDING_LIST = 1067;

    /// <summary>
    /// The weapon ids 2301 to 2309 are shared with the RPC_CLIENT_WEAPON_* group, and the table
    /// registers them through those client names, all pointing at WeaponRpc. The client group also
    /// adds 2302 and 2310, which have no server-side name.
    /// </summary>
    public const int RPC_SERVER_WEAPON_GET_DATA = 2305;              //获取装备数据
    public const int RPC_SERVER_WEAPON_SHOP_GET_DATA = 2301;         //获取兵工厂数据
    public const int RPC_SERVER_WEAPON_SHOP_BUY = 2303;              //兵工厂购买
    public const int RPC_SERVER_WEAPON_SHOP_CLEAR_CD = 2304;         //清除CD时间
    public const int RPC_SERVER_WEAPON_ARM_PUT_ON = 2306;            //武将穿装备
    public const int RPC_SERVER_WEAPON_ARM_TAKE_OFF = 2307;          //武将脱装备
    public const int RPC_SERVER_WEAPON_STRENGTHEN_EXECUTE = 2309;    //强化装备
    public const int RPC_SERVER_WEAPON_LIB_BREAK_DOWN = 2308;        //分解装备

    public const int RPC_SERVER_GOLDENCOMPASS = 1069;                //幸运罗盘（金罗盘）抽奖

    //增加协议:1071:获得设置昵称初始值
    public const int RPC_SERVER_GET_NICKNAME = 1071;
    /// <summary>
    /// 保存竞技场防守信息
    /// </summary>
    public const int RPC_SERVER_ARENA_DEF_SAVE = 1077;
    public const int RPC_SERVER_ARENA_DEF_INFO = 1078;
    /// <summary>
    /// None of 1077 to 1079 is a table key. The arena-defence handler in the table is keyed by
    /// RPC_CLIENT_GET_ARENA_DEF (1064) and goes to VisitCtrl.GetJsonVisitArena.
    /// </summary>
    public const int RPC_SERVER_ARENA_DEF_CLEAR_CD = 1079;


    /// <summary>
    /// 2001 and 2003 are registered under these RPC_SERVER_ names rather than the equal RPC_CLIENT_
    /// ones, and 2002 is registered the same way further down. 2001 goes to
    /// FightChooseCtrl.RefleshPVEFubenData, 2002 to FightChooseCtrl.GetPveReward and 2003 to
    /// Chat.OnSendMessageResult.
    /// </summary>
    public const int RPC_SERVER_GET_PVEFUBEN = 2001;
    public const int RPC_SERVER_GET_PVEFUBEN_REWARD = 2002;
    public const int RPC_SERVER_SENT_CHAT_MESSAGE = 2003;

    //联盟
    public const int RPC_SERVER_ALLIANCE_CREATE = 2011; //创建联盟
    public const int RPC_SERVER_ALLIANCE_JOIN = 2012; //申请加入
    public const int RPC_SERVER_ALLIANCE_DISMISS = 2013; //解散联盟
    public const int RPC_SERVER_ALLIANCE_LEAVE = 2014; //离开联盟
    public const int RPC_SERVER_ALLIANCE_KICK = 2015; //踢人
    public const int RPC_SERVER_ALLIANCE_APPOINT = 2016; //任命成员职位
    public const int RPC_SERVER_ALLIANCE_APPROVE = 2017; //接受申请
    public const int RPC_SERVER_ALLIANCE_DISAPPROVE = 2018; //拒绝申请
    public const int RPC_SERVER_ALLIANCE_GET_JOIN_REQ_LIST = 2019; //获取申请列表
    public const int RPC_SERVER_ALLIANCE_SEARCH = 2020; //查找联盟
    public const int RPC_SERVER_ALLIANCE_GET_RANDOM_N = 2021; //推荐联盟
    public const int RPC_SERVER_ALLIANCE_MODIFY = 2022; //修改联盟信息
    public const int RPC_SERVER_ALLIANCE_VIEW = 2023; //联盟主页
    /// <summary>
    /// The server-side alliance sign-in ids sit one below the client-side ones: 2024 here, and 2025
    /// for RPC_CLIENT_ALLIANCE_DAILY_SIGN. An incoming 2024 therefore runs
    /// AllianceDataStore.OnAllianceNewRequest through RPC_CLIENT_ALLIANCE_APPLY, and the sign-in
    /// handler sits at 2025.
    /// </summary>
    public const int RPC_SERVER_ALLIANCE_DAILY_SIGN = 2024; //联盟签到
    public const int RPC_SERVER_ALLIANCE_PICK_DAILY_SIGN_REWARD = 2025; //领取联盟奖励
    public const int RPC_SERVER_ALLIANCE_GET_DAILY_SIGN_INFO = 2026; //联盟签到信息
    public const int RPC_SERVER_ALLIANCE_VIEW_BY_AID = 2027; //通过aid为号查找联盟
    public const int RPC_SERVER_ALLIANCE_APPLY_PRESIDENT = 2028;    // 申请盟主
    /// <summary>
    /// 2029 here equals RPC_CLIENT_ALLIANCE_REQ_TREAT, whose handler is
    /// AllianceDataStore.OnRequestProcessedOfficer. The apply-president status handler is keyed by
    /// RPC_CLIENT_ALLIANCE_APPLY_PRESIDENT_STATUS, which is 2105.
    /// </summary>
    public const int RPC_SERVER_ALLIANCE_APPLY_PRESIDENT_STATUS = 2029; // 获取申请盟主状态

    //每日任务
    public const int RPC_SERVER_DAILY_MISSION_GET = 2030; //获取任务信息
    /// <summary>
    /// The daily-mission ids 2030 to 2034 coincide with client ids that have other handlers. For
    /// example, 2030 is RPC_CLIENT_ALLIANCE_VIEW_BY_AID (Ranking.OnViewAllianceReturn) and 2034 is
    /// RPC_CLIENT_SHOW_TINY_TIPS (TinyTip.OnServerShowTips).
    /// </summary>
    public const int RPC_SERVER_DAILY_MISSION_FINISH = 2031; //完成某个任务，获得奖励
    public const int RPC_SERVER_DAILY_MISSION_PICK_REWARD = 2032; //领取某个奖励
    public const int RPC_SERVER_DAILY_MISSION_RESET = 2033; //重置任务信息（PVP）
    public const int RPC_SERVER_DAILY_MISSION_REFRESH = 2034; //刷新数据

    public const int RPC_SERVER_CHAT_SHORTCUT = 2035; //发快捷消息

    /// <summary>
    /// 2040 is also RPC_CLIENT_UPDATE_REWARD_STATUE, so an incoming 2040 runs
    /// SevenDaysEvent.OnSevenDaysEventRewardChanged. The help-soldier-times handler in the table is
    /// keyed by RPC_CLIENT_HELP_SOLDIER_TIMES, which is 1038.
    /// </summary>
    public const int RPC_SERVER_HELP_SOLDIER_TIMES = 2040; //拥有联盟帮助兵次数

    /// <summary>
    /// 获取7日狂欢活动状态
    /// </summary>
    public const int RPC_SERVER_7DAY_EVENT_STATUS = 2050;
    /// <summary>
    /// 获取7日狂欢
    /// </summary>
    public const int RPC_SERVER_7DAY_EVENT = 2051;
    /// <summary>
    /// 7日狂欢每日活动领取奖励
    /// </summary>
    public const int RPC_SERVER_7DAY_TARGET_DAY_REWARD = 2052;
    /// <summary>
    /// 7日狂欢最终奖励领取
    /// </summary>
    public const int RPC_SERVER_7DAY_TARGET_FINAL_REWARD = 2053;

    /// <summary>
    /// 获取首充状态
    /// </summary>
    public const int RPC_SERVER_GET_FIRST_CHARGE_STATUS = 2060;
    /// <summary>
    /// 获取首充奖励列表
    /// </summary>
    public const int RPC_SERVER_GET_FIRST_CHARGE_REWARD_LIST = 2061;
    /// <summary>
    /// 领取首充奖励
    /// </summary>
    public const int RPC_SERVER_PICK_FIRST_CHARGE_REWARD = 2062;

    /// <summary>
    /// 月卡
    /// </summary>
    public const int RPC_SERVER_YUEKA_INFO = 2070;
    /// <summary>
    /// 2071 is also RPC_CLIENT_TOTAL_PAY_REWARD_LIST, so a 2071 message goes to
    /// ChargeRewards.InitRewardsInfo. In the same way, 2070 (RPC_SERVER_YUEKA_INFO) is the key for
    /// ChargeRewards.InitShowStatus through RPC_CLIENT_TOTAL_PAY_SHOW.
    /// </summary>
    public const int RPC_SERVER_YUKA_PICK_REWARD = 2071;

    /// <summary>
    /// 充值回馈
    /// </summary>
    public const int RPC_SERVER_TOTAL_PAY_INFO = 2080;
    /// <summary>
    /// Neither 2080 nor 2081 is a key in s2cRpcTab.
    /// </summary>
    public const int RPC_SERVER_TOTAL_PAY_PICK_REWARD = 2081;

    /// <summary>
    /// 太空数据
    /// </summary>
    public const int RPC_SERVER_GET_SPACE_DATA = 2090;
    /// <summary>
    /// 成就数据
    /// </summary>
    public const int RPC_SERVER_GET_ACHIEVE_DATA = 2100;
    /// <summary>
    /// 成就领取
    /// </summary>
    public const int RPC_SERVER_PICK_ACHIEVE_PRIZE = 2101;
    /// <summary>
    /// 获取传送点列表
    /// </summary>
    public const int RPC_SERVER_GET_TRANSMIT_POINT = 2091;
    /// <summary>
    /// 放弃星球
    /// </summary>
    public const int RPC_SERVER_GIVEUP_STAR = 2092;
    /// <summary>
    /// 采集资源
    /// </summary>
    public const int RPC_SERVER_SPACE_COLLECT = 2093;
    /// <summary>
    /// 购买传送点
    /// </summary>
    public const int RPC_SERVER_BUY_TRANSMIT_POINT = 2094;
    /// <summary>
    /// 分享PVP战报
    /// </summary>
    public const int RPC_SERVER_SHARE_PVP = 1080;
    /// <summary>
    /// 领取折扣活动积分
    /// </summary>
    public const int RPC_SERVER_DRAW_DISCOUNT = 1075;
    /// <summary>
    /// 购买折扣活动道具
    /// </summary>
    public const int RPC_SERVER_BUY_DISCOUNT_GOODS = 1076;
    /// <summary>
    /// 金罗盘十连抽
    /// </summary>
    public const int RPC_SERVER_GOLDENCOMPASS_BUY_TEN = 1082;
    /// <summary>
    /// 领取折扣活动奖品
    /// </summary>
    public const int RPC_SERVER_PICK_DISCOUNT_PRIZE = 1081;

    //购买星际战令
    public const int RPC_SERVER_PURCHASE_STARCRAFT_FUND = 2105;
    /// <summary>
    /// 2106 is also RPC_CLIENT_GET_FIRST_VICTORY_STATUS, so a 2106 message is handed to
    /// PvpFightChoose.OnGetFirstVictoryStatus. The starcraft fund handlers are keyed by 2100 and
    /// 2101 (RPC_CLIENT_ON_GET_STARCRAFT_DATA and RPC_CLIENT_ON_GET_STARCRAFT_COUNT).
    /// </summary>
    public const int RPC_SERVER_GET_STARCRAFT_DATA = 2106;
    public const int RPC_SERVER_PICK_STARCRAFT_FUND = 2107;
    #region 陷阱建筑
    public const int RPC_SERVER_UNIVERS_SPSOLDIER_RES = 1083; //拾取部队
    public const int RPC_SERVER_UNIVERS_SPSOLDIER_TRAIN = 1084; //补充部队
    #endregion

    #region 大富翁
    public const int RPC_SERVER_PLANE_OF_MONEY_BUY = 1085;// 购买地块
    public const int RPC_SERVER_PLANE_OF_MONEY_REWARD_SUCCESS = 1086;// 重置次数或解锁地块成功
    #endregion

    /// <summary>
    /// 每日首次消费回馈领奖
    /// </summary>
    public const int RPC_SERVER_SINGLE_DAY_CONSUME_REWARD = 2111;
    public const int RPC_SERVER_BUILDING_SPEED_UP_USED = 1089;

    //道具
    public const int RPC_SERVER_GET_BAG = 2311; //获取背包的数据
    /// <summary>
    /// No bag id from 2311 to 2315 is registered in s2cRpcTab, so bag messages arriving through
    /// Dispatch are logged as having no handler.
    /// </summary>
    public const int RPC_SERVER_UPDATE_BAG = 2312; //更新背包
    public const int RPC_SERVER_USE_PROP = 2313; //使用道具
    public const int RPC_SERVER_GET_BUFF = 2314; //获取BUFF
    public const int RPC_SERVER_BUY_PROP = 2315; //购买道具

    //战争集结
    public const int RPC_SERVER_CHANGE_RALLY_POINT = 4001;
    /// <summary>
    /// The rally ids are repeated unchanged in the RPC_CLIENT_ group, and the table registers them
    /// through those client names.
    /// </summary>
    public const int RPC_SERVER_EXCHANGE_RALLY_POINT = 4002;
    public const int RPC_SERVER_TO_RALLY_POINT_ZERO = 4003;
    public const int RPC_SERVER_GET_RALLY_POINT_STAR = 4020;
    public const int RPC_SERVER_CHANGE_RALLY_POINT_STAR = 4021;
    public const int RPC_SERVER_EXCHANGE_RALLY_POINT_STAR = 4022;
    public const int RPC_SERVER_TO_RALLY_POINT_ZERO_STAR = 4023;

    public const int RPC_SERVER_GET_PVP_LIST = 2205;
    public const int RPC_SERVER_GET_PVE_LIST = 2210;
    public const int RPC_SERVER_OPEN_NEW_PVP = 2207;
    public const int RPC_SERVER_REFLESE_PVP = 2208;
    public const int RPC_SERVER_PVP_FIGHT = 2209; //开始PVP战斗
    public const int RPC_SERVER_LOG_LIST = 2213;
    /// <summary>
    /// 2209 and 2211 have no handler. 2212, which has no constant in this class, is registered as a
    /// literal to GalaxyController.ResUpgradeScience.
    /// </summary>
    public const int RPC_SERVER_FIGHT_PIRATE = 2211; //PVE战斗
    public const int RPC_SERVER_GET_GIFT_BOX_LIST = 2203;
    public const int RPC_SERVER_GET_GIFT_BOX = 2204;
    /// <summary>
    /// 2058 and 2059 are not table keys, and neither are the client-side red-dot reward ids 2056
    /// and 2057.
    /// </summary>
    public const int RPC_SERVER_RESPONSE_REWARD = 2059;
    public const int RPC_SERVER_RESPONSE_REWARD_STATUS = 2058;

    public const int RPC_SERVER_FIRST_LESS_RES_STATUS = 8888;
    //--------------------------------------------------------
    //C2S 客户端请求代码
    //--------------------------------------------------------
    public const int RPC_CLIENT_UPDATE_ALL_USERDATA = 100001; //更新主数据
    /// <summary>
    /// 1001 is registered once, under RPC_SERVER_UPDATE_HOME, so messages with this id reach
    /// UserData.S2CUpdateUserData.
    /// </summary>
    public const int RPC_CLIENT_UPDATE_USERDATA = 1001; //主数据变化
    public const int RPC_CLIENT_MOVE_BUILDING = 1002; //主建筑移动
    public const int RPC_CLIENT_UPDATE_BUILDING = 1003; //建筑信息
    /// <summary>
    /// 1004 equals RPC_SERVER_CREATE_BUILDING, and its table entry is
    /// TrainArmyCtrl.UpdateTrainInfo.
    /// </summary>
    public const int RPC_CLIENT_UPDATE_TRAIN_INFO = 1004; //军团训练信息


    public const int RPC_CLIENT_EMAIL_INFO = 1005; //接受邮件

    public const int RPC_CLIENT_UPDATE_PROTECT_TIME = 1006; //玩家保护


    /// <summary>
    /// 有新邮件提醒
    /// </summary>
    public const int RPC_CLIENT_EMAIL_NEW_NUM = 1007;
    /// <summary>
    /// 有其他玩家修改昵称后的响应
    /// </summary>
    public const int RPC_CLIENT_NICKNAME_CHANGE = 1008;
    /// <summary>
    /// 有玩家修改昵称后的相应
    /// </summary>
    public const int RPC_CLIENT_CHANGE_NICKNAME = 1009;

    /// <summary>
    /// 获得PVP列表
    /// </summary>
    public const int RPC_CLIENT_GET_PVP_ALLLIST = 1010;

    //获取七日活动获奖情况
    public const int RPC_CLIENT_GET_FIRST_VICTORY_STATUS = 2106;

    /// <summary>
    /// 返回公告信息的响应
    /// </summary>
    public const int RPC_CLIENT_ON_GET_NOTICE_INFO = 1011;//获得公告信息

    /// <summary>
    /// 返回新手信息的响应
    /// </summary>
    public const int RPC_CLIENT_UPDATE_NEWBIE_GUIDE = 1012;

    /// <summary>
    /// 购买商品的结果
    /// </summary>
    public const int RPC_CLIENT_BUY_GOOD_RESULT = 1013;

    /// <summary>
    /// 商品的CD时间
    /// </summary>
    public const int RPC_CLIENT_GOOD_CD_TIME = 1014;

    /// <summary>
    /// 返回竞技场战绩
    /// </summary>
    public const int RPC_CLIENT_GET_ARENA_MESSAGE = 1016;
    /// <summary>
    /// 购买竞技场战绩结果
    /// </summary>
    public const int RPC_CLIENT_BUY_ARENA_FIGHT = 1018;

    /// <summary>
    /// 购买竞技场回应
    /// </summary>
    public const int RPC_CLIENT_BUY_ARENA_RESULT = 1015;
    public const int RPC_CLIENT_ARENA_REWARD_STATUS = 2063;
    public const int RPC_CLIENT_GET_ARENA_REWARD = 2064;

    /// <summary>
    /// 获取军衔排行响应
    /// </summary>
    public const int RPC_CLIENT_ON_GET_MILITARY_RANK_DATA = 1021;
    public const int RPC_CLIENT_ON_GET_ALLIANCE_RANK_DATA = 1022;
    public const int RPC_CLIENT_ON_GET_CONSUME_RANK_DATA = 1023;
    public const int RPC_CLIENT_LOGIN_REWARD_INFO = 1025;
    public const int RPC_CLIENT_LOGIN_ACTIVITY_INFO = 1026;
    /// <summary>
    /// 获取玩家家庭内容
    /// </summary>
    public const int RPC_CLIENT_VISIT_HOME = 1027;

    /// <summary>
    /// 1028 also equals RPC_SERVER_BUY_GOOD. Its table entry is Arena.ClientGetArenaFirst.
    /// </summary>
    public const int RPC_CLIENT_GET_ARENA_FIRST = 1028;
    /// <summary>
    /// 请求服务器通知信息
    /// </summary>
    public const int RPC_CLIENT_GET_SHOW_SERVER_MSG = 1036;

    /// <summary>
    /// 请求帮助士兵
    /// </summary>
    public const int RPC_CLIENT_HELP_SOLDIERS = 1037;

    /// <summary>
    /// 请求帮助士兵次数
    /// </summary>
    public const int RPC_CLIENT_HELP_SOLDIER_TIMES = 1038;

    public const int RPC_CLIENT_REWAED_CDK = 1039;
    public const int RPC_CLIENT_NEW_DONATE_SOLDIER = 1040;

    /// <summary>
    /// 获得充值排行响应
    /// </summary>
    public const int RPC_CLIENT_ON_GET_CHARGE_RANK_DATA = 1042;

    /// <summary>
    /// 请求竞技场战绩
    /// </summary>
    public const int RPC_CLIENT_GET_EVP_INFO = 1043;

    /// <summary>
    /// 请求业余联赛排行榜
    /// </summary>
    public const int RPC_CLIENT_GET_EVP_RANKING = 1044;

    /// <summary>
    /// 请求商品列表
    /// </summary>
    public const int RPC_CLIENT_PRODUCT_LIST = 1045;

    /// <summary>
    /// 1048 and 1049 share their numbers with RPC_SERVER_LOGIN_CDK_GET and
    /// RPC_SERVER_SET_NEWBIE_GUIDE_LOG. Their table entries are Main.S2CAlertMessage and
    /// ThirdPlatformPay.OnRpcGetOrderCode.
    /// </summary>
    public const int RPC_CLIENT_DIALOG_MSG = 1048;
    public const int RPC_CLIENT_ORDER_CODE = 1049;

    public const int RPC_CLIENT_LIANXU_SIGNED_REWARD = 1050;

    public const int RPC_CLIENT_VANGUARD_INFO_GET = 1051;
    public const int RPC_CLIENT_ROBOT_LIST = 1052;

    /// <summary>
    /// These ids match the RPC_SERVER_ PVP/PVE ids number for number, and the table registers them
    /// through these names to GalaxyController. 2209 (RPC_CLIENT_PVP_FIGHT) is the only one in this
    /// block without a handler.
    /// </summary>
    public const int RPC_CLIENT_GET_PVP_LIST = 2205;
    public const int RPC_CLIENT_GET_PVE_LIST = 2210;
    public const int RPC_CLIENT_OPEN_NEW_PVP = 2207;
    public const int RPC_CLIENT_REFLESE_PVP = 2208;
    public const int RPC_CLIENT_PVP_FIGHT = 2209;
    public const int RPC_CLIENT_LOG_LIST = 2213;
    public const int RPC_CLIENT_GET_GIFT_BOX_LIST = 2203;
    public const int RPC_CLIENT_GET_GIFT_BOX = 2204;

    public const int RPC_CLIENT_WEAPON_GET_DATA = 2305;              //获取武器数据
    public const int RPC_CLIENT_WEAPON_GET_MONEY_DATA = 2302;        //获取武器点数
    public const int RPC_CLIENT_WEAPON_GET_NEW_WEAPON = 2310;        //获取新武器

    public const int RPC_CLIENT_WEAPON_SHOP_GET_DATA = 2301;         //兵工厂数据
    public const int RPC_CLIENT_WEAPON_SHOP_BUY = 2303;              //兵工厂购买
    public const int RPC_CLIENT_WEAPON_SHOP_CLEAR_CD = 2304;         //兵工厂CD清除
    public const int RPC_CLIENT_WEAPON_ARM_PUT_ON = 2306;            //武将穿装备
    public const int RPC_CLIENT_WEAPON_ARM_TAKE_OFF = 2307;          //武将脱装备
    public const int RPC_CLIENT_WEAPON_STRENGTHEN_EXECUTE = 2309;    //强化装备
    public const int RPC_CLIENT_WEAPON_LIB_BREAK_DOWN = 2308;        //分解装备

    //增加协议:1056:获得设置昵称初始值
    public const int RPC_CLIENT_GET_NICKNAME = 1056;

    /// <summary>
    /// 升级道具建筑
    /// </summary>
    public const int RPC_CLIENT_UPGRADE_BUILDING_NOW = 2320;

    /// <summary>
    /// 获取竞技场防守信息
    /// </summary>
    public const int RPC_CLIENT_GET_ARENA_DEF = 1064;
    /// <summary>
    /// 请求杂物信息
    /// </summary>
    public const int RPC_CLIENT_GET_ALLSUNDRIES = 1057;

    /// <summary>
    /// 开始或放弃清理
    /// </summary>
    public const int RPC_CLIENT_GET_START_STOP_REMOVE = 1058;

    public const int RPC_CLIENT_GET_DONE_REMOVE = 1059;

    /// <summary>
    /// 请求请求当前杂物信息
    /// </summary>
    public const int RPC_CLIENT_SEND_REMOVE_ONE = 1072;
    /// <summary>
    /// 请求取消请求当前杂物信息
    /// </summary>
    public const int RPC_CLIENT_SEND_CANCEL_REMOVE = 1073;
    /// <summary>
    /// 请求完成请求当前杂物信息
    /// </summary>
    public const int RPC_CLIENT_SEND_DONE_REMOVE = 1074;

    /// <summary>
    /// 1101 is not a key in s2cRpcTab.
    /// </summary>
    public const int RPC_CLIENT_UPGRADE_OR_BUILD_MIANFEI = 1101; //免费升级

    public const int RPC_CLIENT_GET_PVEFUBEN = 2001;
    public const int RPC_CLIENT_GET_PVEFUBEN_REWARD = 2002;
    public const int RPC_CLIENT_SENT_CHAT_MESSAGE = 2003;
    public const int RPC_CLIENT_RECEIVE_CHAT_MESSAGE = 2004;
    public const int RPC_CLIENT_BASE_DATA_CHANGE = 2007;

    //联盟
    public const int RPC_CLIENT_ALLIANCE_CREATE = 2011;
    public const int RPC_CLIENT_ALLIANCE_JOIN = 2012;
    public const int RPC_CLIENT_ALLIANCE_DISMISS = 2013;
    public const int RPC_CLIENT_ALLIANCE_LEAVE = 2014;
    public const int RPC_CLIENT_ALLIANCE_KICK = 2015;
    public const int RPC_CLIENT_ALLIANCE_APPOINT = 2016;
    public const int RPC_CLIENT_ALLIANCE_APPROVE = 2017;
    public const int RPC_CLIENT_ALLIANCE_DISAPPROVE = 2018;
    public const int RPC_CLIENT_ALLIANCE_GET_JOIN_REQ_LIST = 2019;
    public const int RPC_CLIENT_ALLIANCE_SEARCH = 2020;
    public const int RPC_CLIENT_ALLIANCE_GET_RANDOM_N = 2021;
    public const int RPC_CLIENT_ALLIANCE_MODIFY = 2022;
    public const int RPC_CLIENT_ALLIANCE_VIEW = 2023;
    public const int RPC_CLIENT_ALLIANCE_APPLY = 2024; //联盟新增请求（用于刷新请求数量）
    public const int RPC_CLIENT_ALLIANCE_DAILY_SIGN = 2025;
    public const int RPC_CLIENT_ALLIANCE_PICK_DAILY_SIGN_REWARD = 2026;
    public const int RPC_CLIENT_ALLIANCE_GET_DAILY_SIGN_INFO = 2027;
    public const int RPC_CLIENT_USER_ALLIANCE_INFO = 2028;
    public const int RPC_CLIENT_ALLIANCE_REQ_TREAT = 2029;

    public const int RPC_CLIENT_ALLIANCE_VIEW_BY_AID = 2030;

    /// <summary>
    /// This entry sits at 2105, apart from the 2011–2030 alliance block, and the number is also
    /// RPC_SERVER_PURCHASE_STARCRAFT_FUND. It routes to
    /// AllianceDataStore.UpdateApplyPresidentStatus.
    /// </summary>
    public const int RPC_CLIENT_ALLIANCE_APPLY_PRESIDENT_STATUS = 2105;   // 获得申请盟主状态


    public const int RPC_CLIENT_SHOW_TINY_TIPS = 2034; //弹出小窗口

    public const int RPC_CLIENT_BATTLE_REVANGE_LIST = 2035;

    public const int RPC_CLIENT_CHAT_SHORTCUT = 2036;
    /// <summary>
    /// 7日活动获取物品状态
    /// </summary>
    public const int RPC_CLIENT_7DAY_TARGET_GET_STATUS = 2037;
    public const int RPC_CLIENT_7DAY_TARGET_GET_INFO = 2038;
    /// <summary>
    /// 7日宝箱活动领取
    /// </summary>
    public const int RPC_CLIENT_UPDATE_7DAY_TARGET_ITEM = 2039;
    /// <summary> 
    /// 更新领取状态
    /// </summary>
    public const int RPC_CLIENT_UPDATE_REWARD_STATUE = 2040;
    /// <summary>
    /// The 7-day ids 2037 to 2041 all route to SevenDaysEvent, each to its own method.
    /// </summary>
    public const int RPC_CLIENT_UPDATE_FINAL_REWARD_STATUE = 2041;

    /// <summary>
    /// 首充状态返回
    /// </summary>
    public const int RPC_CLIENT_ON_GET_FIRST_CHARGE_STATUS = 2050;
    /// <summary>
    /// 首充奖励列表返回
    /// </summary>
    public const int RPC_CLIENT_ON_GET_FIRST_CHARGE_REWARD_LIST = 2051;
    // 再次充值反馈
    public const int RPC_CLENT_ON_GET_FEEDBACK_TIME = 2052;

    /// <summary>
    /// 月卡状态
    /// </summary>
    public const int RPC_CLIENT_ON_GET_YUEKA_SHOW = 2060;
    /// <summary>
    /// 月卡信息
    /// </summary>
    public const int RPC_CLIENTON_GET_YUEKA_INFO = 2061;

    /// <summary>
    /// 宇宙数据
    /// </summary>
    public const int RPC_CLIENT_WB_UNIVERSE_INFO = 10001;
    /// <summary>
    /// 星球数据
    /// </summary>
    public const int RPC_CLIENT_WB_UNIVERSE_MAP_INFO = 10003;

    /// <summary>
    /// 总充值排行
    /// </summary>
    public const int RPC_CLIENT_TOTAL_PAY_SHOW = 2070;
    public const int RPC_CLIENT_TOTAL_PAY_REWARD_LIST = 2071;
    public const int RPC_CLIENT_TOTAL_PAY_INFO = 2072;
    /// <summary>
    /// 太空数据
    /// </summary>
    public const int RPC_CLIENT_GET_SPACE_DATA = 2090;
    /// <summary>
    /// 传送门数据
    /// </summary>
    public const int RPC_CLIENT_GET_TRANSMIT_POINT = 2091;
    /// <summary>
    /// 放弃星球
    /// </summary>
    public const int RPC_CLIENT_GIVEUP_STAR = 2092;
    /// <summary>
    /// 狂战维护时间
    /// </summary>
    public const int RPC_CLIENT_KUANGZHAN_MAINTAIN_STATUS = 2093;
    /// <summary>
    /// 成就数据
    /// </summary>
    public const int RPC_CLIENT_UPDATE_ACHIEVE = 1060;
    /// <summary>
    /// 删除成就
    /// </summary>
    public const int RPC_CLIENT_DEL_ACHIEVE = 1061;
    /// <summary>
    /// The achievement ids 1060 to 1062 route to Sword.TaskController. RPC_SERVER_INVITE_VIEW and
    /// RPC_SERVER_INVITE_FIGHT also hold 1060 and 1061.
    /// </summary>
    public const int RPC_CLIENT_ON_GET_ACHIEVE_DATA = 1062;

    /// <summary>
    /// 星际基金数据
    /// </summary>
    public const int RPC_CLIENT_ON_GET_STARCRAFT_DATA = 2100;
    /// <summary>
    /// 2101 is also RPC_SERVER_PICK_ACHIEVE_PRIZE, and its table entry is
    /// StarcraftFundDataStore.OnStarcraftFundCountReturned.
    /// </summary>
    public const int RPC_CLIENT_ON_GET_STARCRAFT_COUNT = 2101;//庆典获取的领取数量数据

    /// <summary>
    /// 通用领取奖励回复
    /// </summary>
    public const int RPC_CLIENT_ON_COMMON_PICK_REWARD = 2055;

    /// <summary>
    /// 竞技场荣誉 限制数据
    /// </summary>
    public const int RPC_CLIENT_ON_GET_EVP_LIMIT = 1065;
    /// <summary>
    /// 每日首次消费回馈领奖
    /// </summary>
    public const int RPC_CLIENT_SINGLE_DAY_CONSUME_REWARD = 2107;
    /// <summary>
    /// 建筑加速信息
    /// </summary>
    public const int RPC_CLIENT_BUILDING_SPEED_UP = 1066;

    //请求建筑列表
    public const int RPC_CLIENT_BUILDING_LIST = 1067;

    //道具
    public const int RPC_CLIENT_GET_BAG = 2311; //获取背包的数据
    public const int RPC_CLIENT_UPDATE_BAG = 2312; //更新背包
    public const int RPC_CLIENT_USE_PROP = 2313; //使用道具
    public const int RPC_CLIENT_GET_BUFF = 2314; //获取BUFF

    //战争集结
    public const int RPC_CLIENT_CHANGE_RALLY_POINT = 4001;
    /// <summary>
    /// The plain and the _STAR rally ids use the same three RallyController methods (update
    /// soldier, update grid, clear grid). Only 4020 goes to its own method, SetRallyDataStar.
    /// </summary>
    public const int RPC_CLIENT_EXCHANGE_RALLY_POINT = 4002;
    public const int RPC_CLIENT_TO_RALLY_POINT_ZERO = 4003;
    public const int RPC_CLIENT_GET_RALLY_POINT_STAR = 4020;
    public const int RPC_CLIENT_CHANGE_RALLY_POINT_STAR = 4021;
    public const int RPC_CLIENT_EXCHANGE_RALLY_POINT_STAR = 4022;
    public const int RPC_CLIENT_TO_RALLY_POINT_ZERO_STAR = 4023;

    //领取小红点奖励状态
    public const int RPC_CLIENT_REQUEST_REWARD_STATUS = 2056;
    //领取小红点奖励
    public const int RPC_CLIENT_REQUEST_REWARD = 2057;

    //错误提示
    public const int RPC_CLIENT_ERROR_GODE = 9999;

    //rpc客户端调用dispatch时的分发错误码
    public static int RPC_CLIENT_NET_ERROR_TYPE = 7777;

    //S2C func tab
    public static int RPC_SERVER_FIGHT_GET_DESTROY_RATE = 18;// 请求破坏率
    /// <summary>
    /// Unlike the ids above, these are static fields rather than const, so they can be reassigned
    /// at run time. Reading them also runs the static constructor. Neither 18 nor 19 is a key of
    /// s2cRpcTab.
    /// </summary>
    public static int RPC_SERVER_FIGHT_GET_ROBBERY_RES = 19;// 战斗掠夺资源
    //init s2c code funcs tab
    public static Dictionary<int, RpcFunc> s2cRpcTab;

    /// <summary>
    /// Runs once, before the first use of any non-const static member such as s2cRpcTab or
    /// Dispatch, or before the first instance is created. Reading a const id does not run it,
    /// because const values are compiled into the caller. Dictionary.Add throws on a repeated key,
    /// and an exception here makes the whole type unusable with a TypeInitializationException.
    /// Because the RPC_SERVER_ and RPC_CLIENT_ groups reuse numbers, each new Add must be checked
    /// against every number already registered, not just against names.
    /// </summary>
    static RpcDispatch()
    {
        // The table is filled in a local and only assigned to s2cRpcTab at the end, so s2cRpcTab
        // is either null or fully built.
        Dictionary<int, RpcFunc> funcTab = new Dictionary<int, RpcFunc>();
        //user data
        funcTab.Add(RPC_SERVER_UPDATE_HOME, UserData.S2CUpdateUserData);
        // 2007 and 2028 come from the client group, while the 1001 entry above uses a server-group
        // name. All three route into UserData.
        funcTab.Add(RPC_CLIENT_BASE_DATA_CHANGE, UserData.S2CBaseDataChange);
        funcTab.Add(RPC_CLIENT_USER_ALLIANCE_INFO, UserData.UpdateUserAllianceInfo);

        //城池建筑信息
        funcTab.Add(RPC_SERVER_UPDATE_BUILDING, CityBuildingCtrl.S2CUpdateBuilding);
        funcTab.Add(RPC_SERVER_MOVE_BUILDING, CityBuildingCtrl.S2CMoveBuilding);

        funcTab.Add(RPC_CLIENT_UPDATE_TRAIN_INFO, TrainArmyCtrl.UpdateTrainInfo);

        //pve
        funcTab.Add(RPC_SERVER_GET_PVEFUBEN, FightChooseCtrl.RefleshPVEFubenData);
        //chat
        funcTab.Add(RPC_SERVER_SENT_CHAT_MESSAGE, Chat.OnSendMessageResult);
        // Chat uses two ids: 2003 for the result of a message this client sent, and 2004 for
        // messages received from others.
        funcTab.Add(RPC_CLIENT_RECEIVE_CHAT_MESSAGE, Chat.OnReceiveMessage);
        /***邮件相关***/
        funcTab.Add(RPC_CLIENT_EMAIL_INFO, Email.OnReceiveMessage);

        funcTab.Add(RPC_CLIENT_UPDATE_PROTECT_TIME, UserData.SetProtectTime);
        //pvp
        funcTab.Add(RPC_CLIENT_GET_PVP_ALLLIST, PvpFightChoose.OnGetPvpAllList);
        // 2106 lands here even though RPC_SERVER_GET_STARCRAFT_DATA has the same value.
        funcTab.Add(RPC_CLIENT_GET_FIRST_VICTORY_STATUS, PvpFightChoose.OnGetFirstVictoryStatus);
        //机器人pvp
        funcTab.Add(RPC_CLIENT_ROBOT_LIST, PvpFightChoose.OnGetRobotAllList);
        //修改昵称
        funcTab.Add(RPC_CLIENT_NICKNAME_CHANGE, AccountInformation.OnNicknameChange);
        funcTab.Add(RPC_CLIENT_CHANGE_NICKNAME, AccountInformation.OnChangeNickname);
        /***邮件相关***/
        //有新邮件提醒
        funcTab.Add(RPC_CLIENT_EMAIL_NEW_NUM, EmailInbox.S2CNewNum);
        /***新手引导相关***/
        funcTab.Add(RPC_CLIENT_UPDATE_NEWBIE_GUIDE, NewbieGuide.NewbieGuideRpc.UpdateNewbieGuide);
        /***商品购买***/
        funcTab.Add(RPC_CLIENT_BUY_GOOD_RESULT, CashShop.OnBuyGoodResult);
        funcTab.Add(RPC_CLIENT_GOOD_CD_TIME, CashShop.UpdateGoodServerInfo);



        /***竞技场***/
        //得到对手
        funcTab.Add(RPC_CLIENT_GET_ARENA_MESSAGE, ArenaCtrl.ClientGetArenaMessage);
        //更新联盟数据
        funcTab.Add(RPC_CLIENT_ALLIANCE_VIEW, AllianceDataStore.UpdateAllianceInfo);
        //更新申请盟主数据
        funcTab.Add(RPC_CLIENT_ALLIANCE_APPLY_PRESIDENT_STATUS, AllianceDataStore.UpdateApplyPresidentStatus);
        //修改联盟返回
        funcTab.Add(RPC_CLIENT_ALLIANCE_MODIFY, AllianceDataStore.OnModifyAllianceReturn);
        // All of these alliance replies go to AllianceDataStore, one method per id. Their keys are
        // the RPC_CLIENT_ALLIANCE_* numbers from 2011 to 2029, plus 2030 further down, which is
        // routed to Ranking.
        funcTab.Add(RPC_CLIENT_ALLIANCE_GET_RANDOM_N, AllianceDataStore.OnGetRandomAllianceReturn);
        funcTab.Add(RPC_CLIENT_ALLIANCE_CREATE, AllianceDataStore.OnCreateAllianceReturn);
        funcTab.Add(RPC_CLIENT_ALLIANCE_SEARCH, AllianceDataStore.OnSearchAllianceReturn);
        funcTab.Add(RPC_CLIENT_ALLIANCE_JOIN, AllianceDataStore.OnAllianceJoinReturn);
        funcTab.Add(RPC_CLIENT_ALLIANCE_GET_JOIN_REQ_LIST, AllianceDataStore.OnRequestListReturn);
        funcTab.Add(RPC_CLIENT_ALLIANCE_DISMISS, AllianceDataStore.OnAllianceDismiss);
        funcTab.Add(RPC_CLIENT_ALLIANCE_LEAVE, AllianceDataStore.OnAllianceMemberLeave);
        funcTab.Add(RPC_CLIENT_ALLIANCE_KICK, AllianceDataStore.OnAllianceMemberKicked);
        funcTab.Add(RPC_CLIENT_ALLIANCE_APPOINT, AllianceDataStore.OnAllianceMemberAppointed);
        funcTab.Add(RPC_CLIENT_ALLIANCE_APPROVE, AllianceDataStore.OnAllianceRequestApprove);
        funcTab.Add(RPC_CLIENT_ALLIANCE_DISAPPROVE, AllianceDataStore.OnAllianceRequestReject);
        funcTab.Add(RPC_CLIENT_ALLIANCE_APPLY, AllianceDataStore.OnAllianceNewRequest);
        funcTab.Add(RPC_CLIENT_ALLIANCE_REQ_TREAT, AllianceDataStore.OnRequestProcessedOfficer);

        funcTab.Add(RPC_CLIENT_ALLIANCE_GET_DAILY_SIGN_INFO, AllianceDataStore.OnCheckinInfoReturn);
        funcTab.Add(RPC_CLIENT_ALLIANCE_DAILY_SIGN, AllianceDataStore.OnCheckinReturn);
        funcTab.Add(RPC_CLIENT_ALLIANCE_PICK_DAILY_SIGN_REWARD,
            AllianceDataStore.OnRewardPickReturn);
        //购买竞技场
        funcTab.Add(RPC_CLIENT_BUY_ARENA_FIGHT, ArenaCtrl.ClientBuyArenaFight);
        // The arena entries are split between two classes: ArenaCtrl for 1016 and 1018, and Arena
        // for 1015, 2064 and 1028.
        funcTab.Add(RPC_CLIENT_BUY_ARENA_RESULT, Arena.ClientBuyArenaResult);
        funcTab.Add(RPC_CLIENT_GET_ARENA_REWARD, Arena.ClientGetArenaReward);
        funcTab.Add(RPC_CLIENT_GET_ARENA_FIRST, Arena.ClientGetArenaFirst);

        /***军衔相关***/
        //最新消费
        funcTab.Add(RPC_CLIENT_ON_GET_CONSUME_RANK_DATA, Ranking.InitConsumeData);
        //最强军团
        funcTab.Add(RPC_CLIENT_ON_GET_MILITARY_RANK_DATA, Ranking.InitMilitaryData);
        //最强联盟
        funcTab.Add(RPC_CLIENT_ON_GET_ALLIANCE_RANK_DATA, Ranking.InitAllianceData);
        //充值排行
        funcTab.Add(RPC_CLIENT_ON_GET_CHARGE_RANK_DATA, Ranking.InitChargeData);

        //宇宙数据
        funcTab.Add(RPC_CLIENT_WB_UNIVERSE_INFO, StarSystem.S2CSSInfo);
        //发送广播
        funcTab.Add(RPC_CLIENT_GET_SHOW_SERVER_MSG, Main.S2CMessage);

        /***宇宙大战***/
        funcTab.Add(RPC_CLIENT_WB_UNIVERSE_MAP_INFO, StarSystemMap.S2CMapArea);

        /***联盟镜像查看详情***/
        funcTab.Add(RPC_CLIENT_ALLIANCE_VIEW_BY_AID, Ranking.OnViewAllianceReturn);




        #region 下位
        // The order of the Add calls below does not affect lookup; it only decides which Add
        // throws if a number is repeated.
        funcTab.Add(RPC_CLIENT_LOGIN_REWARD_INFO, LoginReward.S2CLoginReward);

        //请求帮助士兵返回结果
        funcTab.Add(RPC_CLIENT_HELP_SOLDIERS, FightCtrl.UpdateHelpSoldiers);

        /***新增登录送奖***/
        funcTab.Add(RPC_CLIENT_LOGIN_ACTIVITY_INFO, LoginActivity.S2CActivityData);


        //服务器发公告
        funcTab.Add(RPC_CLIENT_ON_GET_NOTICE_INFO, Notice.ReceiveNoticeData);

        //请求帮助士兵次数返回结果
        funcTab.Add(RPC_CLIENT_HELP_SOLDIER_TIMES, FightRpc.UpdateUIHelpSoldierTimes);


        /***屏幕提示***/
        funcTab.Add(RPC_CLIENT_SHOW_TINY_TIPS, TinyTip.OnServerShowTips);

        funcTab.Add(RPC_CLIENT_REWAED_CDK, LoginCDKReward.AnalyzeServerCtrCDKData);

        //访客
        funcTab.Add(RPC_CLIENT_VISIT_HOME, VisitCtrl.ClientVisitHome);

        funcTab.Add(RPC_CLIENT_BATTLE_REVANGE_LIST, EmailBattleReport.S2CRevangeList);

        funcTab.Add(RPC_CLIENT_CHAT_SHORTCUT, Chat.OnReceiveChatShortCut);

        //接受新的帮助兵种通知
        funcTab.Add(RPC_CLIENT_NEW_DONATE_SOLDIER, SoldierUtil.RpcNewDonateSoldier);
        //获取七日狂欢状态
        funcTab.Add(RPC_CLIENT_7DAY_TARGET_GET_STATUS, SevenDaysEvent.OnSevenDayEventStatusReturn);
        // 2037 goes to the status handler registered just above, and 2038 to the full event data.
        funcTab.Add(RPC_CLIENT_7DAY_TARGET_GET_INFO, SevenDaysEvent.OnSevenDaysEventReturn);
        funcTab.Add(RPC_CLIENT_UPDATE_REWARD_STATUE, SevenDaysEvent.OnSevenDaysEventRewardChanged);
        funcTab.Add(RPC_CLIENT_UPDATE_7DAY_TARGET_ITEM, SevenDaysEvent.OnSevenDaysItemUpdate);

        funcTab.Add(RPC_CLIENT_UPDATE_FINAL_REWARD_STATUE, SevenDaysEvent.OnSevenDaysFinalRewardStatusUpdate);

        funcTab.Add(RPC_CLIENT_ON_GET_FIRST_CHARGE_STATUS, FirstCharge.InitStatus);
        funcTab.Add(RPC_CLIENT_ON_GET_FIRST_CHARGE_REWARD_LIST, FirstCharge.InitRewardList);
        funcTab.Add(RPC_CLENT_ON_GET_FEEDBACK_TIME, FirstCharge.InitFeedbackTime);

        funcTab.Add(RPC_CLIENT_DIALOG_MSG, Main.S2CAlertMessage);

        funcTab.Add(RPC_CLIENT_GET_EVP_INFO, EvpCtrl.ClientGetEvpInfo);
        funcTab.Add(RPC_CLIENT_GET_EVP_RANKING, EvpCtrl.ClientGetEvpRanking);

        funcTab.Add(RPC_CLIENT_ORDER_CODE, ThirdPlatformPay.OnRpcGetOrderCode);

        funcTab.Add(RPC_CLIENT_LIANXU_SIGNED_REWARD, LoginSignedReward.OnGetLianXuSignReward);

        //月卡
        funcTab.Add(RPC_CLIENT_ON_GET_YUEKA_SHOW, MonthCard.InitShowState);
        funcTab.Add(RPC_CLIENTON_GET_YUEKA_INFO, MonthCard.InitRewardsInfo);

        /***充值回馈***/
        funcTab.Add(RPC_CLIENT_TOTAL_PAY_SHOW, ChargeRewards.InitShowStatus);
        funcTab.Add(RPC_CLIENT_TOTAL_PAY_REWARD_LIST, ChargeRewards.InitRewardsInfo);
        funcTab.Add(RPC_CLIENT_TOTAL_PAY_INFO, ChargeRewards.InitRewardsStatus);

        funcTab.Add(RPC_CLIENT_VANGUARD_INFO_GET, AllianceVanguardMgr.OnVanguardInfoGet);

        //武器
        funcTab.Add(RPC_CLIENT_WEAPON_GET_DATA, WeaponRpc.S2CResponseWeaponData);
        funcTab.Add(RPC_CLIENT_WEAPON_GET_MONEY_DATA, WeaponRpc.S2CResponseWeaponMoney);
        funcTab.Add(RPC_CLIENT_WEAPON_GET_NEW_WEAPON, WeaponRpc.S2CResponseWeaponAdd);
        funcTab.Add(RPC_CLIENT_WEAPON_SHOP_GET_DATA, WeaponRpc.S2CResponseShopData);
        funcTab.Add(RPC_CLIENT_WEAPON_SHOP_BUY, WeaponRpc.S2CResponseBuyWeapon);
        funcTab.Add(RPC_CLIENT_WEAPON_SHOP_CLEAR_CD, WeaponRpc.S2CResponseClearShopCDTime);
        funcTab.Add(RPC_CLIENT_WEAPON_ARM_PUT_ON, WeaponRpc.S2CResponsePutOnWeapon);
        funcTab.Add(RPC_CLIENT_WEAPON_ARM_TAKE_OFF, WeaponRpc.S2CResponseTakeOffWeapon);
        funcTab.Add(RPC_CLIENT_WEAPON_STRENGTHEN_EXECUTE, WeaponRpc.S2CResponseStrengthWeapon);
        funcTab.Add(RPC_CLIENT_WEAPON_LIB_BREAK_DOWN, WeaponRpc.S2CResponseBreakDownWeapon);

        funcTab.Add(RPC_CLIENT_GET_NICKNAME, AccountInformation.OnClientGetNickNmae);

        funcTab.Add(RPC_SERVER_GET_PVEFUBEN_REWARD, FightChooseCtrl.GetPveReward);
        //星际概述
        funcTab.Add(RPC_CLIENT_GET_SPACE_DATA, SpaceRpc.S2CGetSpaceData);


        //杂物清理
        funcTab.Add(RPC_CLIENT_GET_ALLSUNDRIES, SundriesManager.OnClientGetSundriesInfo);
        funcTab.Add(RPC_CLIENT_GET_START_STOP_REMOVE, SundriesManager.GetStartOrStopRemove);
        funcTab.Add(RPC_CLIENT_GET_DONE_REMOVE, SundriesManager.GetSureRemoveDone);

        //成就
        funcTab.Add(RPC_CLIENT_ON_GET_ACHIEVE_DATA, Sword.TaskController.InitAchieveData);
        // 1060 updates achievement data and 1061 deletes it, while 1062, registered above,
        // initialises it.
        funcTab.Add(RPC_CLIENT_UPDATE_ACHIEVE, Sword.TaskController.UpdateAchieveData);
        funcTab.Add(RPC_CLIENT_DEL_ACHIEVE, Sword.TaskController.DelAchieveData);

        //任务通知处理回包
        funcTab.Add(3001, Sword.TaskController.ResGetTaskInfo); //返回任务信息
        funcTab.Add(3002, Sword.TaskController.ResGetReward); //返回领取任务的协议
        funcTab.Add(3003, Sword.TaskController.ResFinish);  //返回完成任务的协议

        // Creating a delegate from Instance.ResGetGuideStep binds it to the object Instance
        // returns while the table is being built. Later messages keep calling that same object,
        // even if the singleton's instance changes afterwards.
        funcTab.Add(3006, Sword.Singleton<Sword.GuideController>.Instance.ResGetGuideStep);
        funcTab.Add(3009, Sword.Singleton<Sword.GuideController>.Instance.ResGetGuideCGState);

        //太空冒险
        funcTab.Add(RPC_CLIENT_GET_TRANSMIT_POINT, SpaceRpc.S2CGetTransmitPoint);
        funcTab.Add(RPC_CLIENT_GIVEUP_STAR, SpaceRpc.S2CUpdateStar);
        funcTab.Add(RPC_CLIENT_KUANGZHAN_MAINTAIN_STATUS, SpaceRpc.S2CKuangzhanMaintain);
        funcTab.Add(RPC_CLIENT_ON_GET_STARCRAFT_DATA, StarcraftFundDataStore.OnStarcraftFundDataReturned);
        funcTab.Add(RPC_CLIENT_ON_GET_STARCRAFT_COUNT, StarcraftFundDataStore.OnStarcraftFundCountReturned);
        funcTab.Add(RPC_CLIENT_ON_COMMON_PICK_REWARD, LoginRewardCtr.OnCommonPickReward);

        // The rally handlers bind to the RallyController instance in the same way, once per Add,
        // when the table is built.
        funcTab.Add(RPC_CLIENT_CHANGE_RALLY_POINT, Sword.Singleton<Sword.RallyController>.Instance.UpdateSoldierData);
        funcTab.Add(RPC_CLIENT_EXCHANGE_RALLY_POINT, Sword.Singleton<Sword.RallyController>.Instance.UpdateGridData);
        funcTab.Add(RPC_CLIENT_TO_RALLY_POINT_ZERO, Sword.Singleton<Sword.RallyController>.Instance.ClearGridData);

        funcTab.Add(RPC_CLIENT_GET_RALLY_POINT_STAR, Sword.Singleton<Sword.RallyController>.Instance.SetRallyDataStar);
        // 4022 shares UpdateGridData with 4002, 4021 shares UpdateSoldierData with 4001, and 4023
        // shares ClearGridData with 4003. One handler therefore serves both the plain and the star
        // variant of each action.
        funcTab.Add(RPC_CLIENT_EXCHANGE_RALLY_POINT_STAR, Sword.Singleton<Sword.RallyController>.Instance.UpdateGridData);
        funcTab.Add(RPC_CLIENT_CHANGE_RALLY_POINT_STAR, Sword.Singleton<Sword.RallyController>.Instance.UpdateSoldierData);
        funcTab.Add(RPC_CLIENT_TO_RALLY_POINT_ZERO_STAR, Sword.Singleton<Sword.RallyController>.Instance.ClearGridData);

        funcTab.Add(RPC_CLIENT_GET_ARENA_DEF, VisitCtrl.GetJsonVisitArena);

        funcTab.Add(RPC_CLIENT_ON_GET_EVP_LIMIT, EvpLimit.OnGetEvpLimit);

        funcTab.Add(RPC_CLIENT_SINGLE_DAY_CONSUME_REWARD, SingledayConsume.GetSuccessedReward);

        //建筑加速
        funcTab.Add(RPC_CLIENT_BUILDING_SPEED_UP, BuildingSpeedUp.ClientGetBuildingSpeedMessage);
        //PVP PVE
        funcTab.Add(RPC_CLIENT_GET_PVP_LIST, GalaxyController.ResPVPList);
        funcTab.Add(RPC_CLIENT_GET_PVE_LIST, GalaxyController.ResPVEList);
        funcTab.Add(RPC_CLIENT_OPEN_NEW_PVP, GalaxyController.ResAddPVPList);
        funcTab.Add(RPC_CLIENT_REFLESE_PVP, GalaxyController.ResUpdatePVP);
        funcTab.Add(RPC_CLIENT_LOG_LIST, GalaxyController.ResFightLogList);
        funcTab.Add(RPC_CLIENT_GET_GIFT_BOX_LIST, GalaxyController.ResGiftBoxList);
        funcTab.Add(RPC_CLIENT_GET_GIFT_BOX, GalaxyController.ResGiftBox);
        // A literal key with no named constant; see the note on 2211 and 2212 among the server
        // ids.
        funcTab.Add(2212, GalaxyController.ResUpgradeScience);

        /***建筑数据***/
        funcTab.Add(RPC_CLIENT_BUILDING_LIST, BuildingController.ResBuildingList);

        // 9999 is the id for error replies, which ErrorCodeController.Error handles like any other
        // table entry.
        funcTab.Add(RPC_CLIENT_ERROR_GODE, ErrorCodeController.Error);
        #endregion
        // s2cRpcTab is public and not readonly, so other code can replace or change the table
        // after this point. Dispatch uses whatever table it holds at the moment of the call.
        s2cRpcTab = funcTab;
    }

    /// <summary>
    /// Not a table entry: the payload is passed straight to Login.S2CLogin, bypassing Dispatch's
    /// warning for unknown ids and its catch block.
    /// </summary>
    public static void RpcClientLogin(System.Object rpcData)
    {
        Login.S2CLogin(rpcData);
    }

    public static void RpcClientPVP(System.Object rpcData)
    {
        FightRpc.StartPVP(rpcData);
    }

    public static void RpcClientChallengeFight(System.Object rpcData)
    {
        // This forwarder logs a debug line before handing the payload to FightRpc; the other fight
        // starters forward without logging.
        UtilLog.LogDebug("RpcClientChallengeFight~~~~~~~~~~~~~~~");
        FightRpc.StartChallengeFight(rpcData);
    }

    public static void RpcClientEndChallengeFight(System.Object rpcData)
    {
        UtilLog.LogDebug("RpcClientEndChallengeFight~~~~~~~~~~~~~~~~");
        FightRpc.EndFight(rpcData);
    }

    public static void RpcClientPVE(System.Object rpcData)
    {
        FightRpc.StartPVE(rpcData);
    }

    public static void RpcClientAP(System.Object rpcData)
    {
        FightRpc.StartAP(rpcData);
    }

    public static void RpcClientArena(System.Object rpcData)
    {
        FightRpc.StartArena(rpcData);
    }

    public static void RpcClientEVP(System.Object rpcData)
    {
        FightRpc.StartEvp(rpcData);
    }

    public static void RpcClientDefense(System.Object rpcData)
    {
        FightRpc.StartDefense(rpcData);
    }

    /// <summary>
    /// The payload is ignored, because FightRpc.ExitFight takes no argument.
    /// </summary>
    public static void RpcClientExitFight(System.Object data)
    {
        FightRpc.ExitFight();
    }

    /// <summary>
    /// This method and the other *EndFight methods below, including RpcClientEndChallengeFight
    /// above, all call FightRpc.EndFight with the payload. The fight kinds differ only in their
    /// entry points, not in how the end is handled here.
    /// </summary>
    public static void RpcClientPVPEndFight(System.Object rpcData)
    {
        FightRpc.EndFight(rpcData);
    }

    public static void RpcClientPVEEndFight(System.Object rpcData)
    {
        FightRpc.EndFight(rpcData);
    }

    public static void RpcClientAPEndFight(System.Object rpcData)
    {
        FightRpc.EndFight(rpcData);
    }

    public static void RpcClientDefenseEndFight(System.Object rpcData)
    {
        FightRpc.EndFight(rpcData);
    }

    public static void RpcClientArenaEndFight(System.Object rpcData)
    {
        FightRpc.EndFight(rpcData);
    }

    public static void RpcClientEvpEndFight(object rpcData)
    {
        FightRpc.EndFight(rpcData);
    }

    /// <summary>
    /// pvp战斗
    /// </summary>
    /// <param name="rpcData"></param>
    public static void RpcClientPvpNext(System.Object rpcData)
    {
        // Despite the summary, this forwards the next target's fee to FightChooseCtrl.DealRandomPlayer
        // and to the open PvpFightChoose panel's random tab, not to a fight start.
        FightChooseCtrl.DealRandomPlayer(rpcData);
        // Runs only after DealRandomPlayer returns. Nothing in this method catches exceptions, so
        // a throw from DealRandomPlayer skips this call.
        PvpFightChoose.Deal(rpcData);
    }

    /// <summary>
    /// The start and end of this space battle go to SpaceSystem rather than FightRpc.
    /// </summary>
    public static void RpcClientStartKuangzhan(System.Object rpcData)
    {
        SpaceSystem.S2CStartKuanzhanFight(rpcData);
    }

    public static void RpcClientEndKuangzhan(System.Object rpcData)
    {
        SpaceSystem.S2CEndKuangzhanFight(rpcData);
    }

    /// <summary>
    /// 按 rpc id 分发给对应的处理函数
    /// </summary>
    /// <param name="rpcId">rpc id</param>
    /// <param name="rpcParam">function value</param>
    public static void Dispatch(System.Int32 rpcId, System.Object rpcParam)
    {
        // Reads the static table once into a local, so this call works against the table s2cRpcTab
        // held at entry.
        var funcTab = s2cRpcTab;
        RpcFunc func = null;
        // TryGetValue leaves func null on a miss. The lookup sits outside the try block, so the
        // catch below covers only the no-handler check, the handler call and the logging.
        funcTab.TryGetValue(rpcId, out func);
        try
        {
            // For an unknown id, for example 1017, this logs "no rpc func invoke of rpc id:1017"
            // and returns without calling anything.
            if (func == null)
            {
                UtilLog.LogWarning("no rpc func invoke of rpc id:" + rpcId);
                return;
            }

            // The handler gets the payload object unchanged; any casting or parsing happens inside
            // the handler.
            func(rpcParam);
            // Logged only after the handler returns normally. For example, Dispatch(1001, data)
            // calls UserData.S2CUpdateUserData(data) and then logs "rpc func invoke: 1001 -
            // S2CUpdateUserData". A handler that throws produces the error line below and no
            // success line.
            UtilLog.LogNormal(string.Format("rpc func invoke: {0} - {1}", rpcId, func.Method.Name));
        }
        catch (Exception ex)
        {
            // The exception is logged with the id and then swallowed, so the caller continues
            // normally. Any changes the handler made before it threw are not rolled back.
            UtilLog.LogError("rpc func invoke error of rpc id:" + rpcId + ";reason:" + ex);
        }
    }

}
