/*
 * Maps the absolute scene paths of buttons in the daily login reward, CDK reward, signed reward,
 * continuous signed reward and activity panels to static click handlers. It also holds a name and
 * an absolute path for each of those UI objects. The static clickEventTable is keyed by the PATH
 * constants, so a caller holding a clicked object's full path can fetch the matching handler in
 * LoginReward, LoginCDKReward, LoginSignedReward, LoginContinuousSignedReward or LoginActivity.
 * Each NAME constant is the last segment of its PATH, and each PATH is its parent's path plus "/"
 * plus that name. The class keeps no instance state, and the table is built once during the type's
 * static initialization.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using DG.Tweening;


public class UILoginReward : MonoBehaviour {

	/// <summary>
	/// Keys are the full PATH strings, not the NAME strings, because names such as CloseBt and
	/// RewardBt repeat across panels while each path is distinct. The collection initializer calls
	/// Hashtable.Add for every entry during type initialization, so adding a path that is already
	/// present throws and leaves the static initializer failed. The table can sit above the
	/// constants it uses because const values are fixed at compile time, not assigned in
	/// declaration order.
	/// </summary>
	public static Hashtable clickEventTable = new Hashtable ()
	{
	{PATH_LOGINREWARD_REWARD_BT,new UIStaticEvent.EventHandler(LoginReward.OnRewardOnClick)},
	{PATH_LOGINREWARD_REWARD_GETBT,new UIStaticEvent.EventHandler(LoginReward.OnBaoCangClick)},
	{PATH_LOGINREWARD_CLOSE_BT,new UIStaticEvent.EventHandler(LoginReward.OnCloseClick)},
	{PATH_CDKREWARD_REWARD_BT,new UIStaticEvent.EventHandler(LoginCDKReward.OnRewardClick)},
	{PATH_CDKREWARD_CLOSE_BT,new UIStaticEvent.EventHandler(LoginCDKReward.OnCloseClick)},
		
	{PATH_LOGINREWARD_SIGNED_CLOSE_BT,new UIStaticEvent.EventHandler(LoginSignedReward.OnCloseClick)},
	{PATH_LOGINCONTINUOUSREWARD_SIGNED_CLOSE_BT,new UIStaticEvent.EventHandler(LoginContinuousSignedReward.OnCloseClick)},

	{PATH_LOGIN_ACTIVITY_PANEL_BG,new UIStaticEvent.EventHandler(LoginActivity.OnCloseClick)},
	{PATH_LOGIN_ACTIVITY_PANEL_CLOSEBT,new UIStaticEvent.EventHandler(LoginActivity.OnCloseClick)},
		
	{PATH_LOGINREWARD_SIGNED_DETAIL_CLOSEBT,new UIStaticEvent.EventHandler(LoginSignedReward.OnDetailCloseClick)},
	{PATH_LOGINREWARD_SIGNED_INFO_BT,new UIStaticEvent.EventHandler(LoginSignedReward.OnShowInfoClick)},
	{PATH_LOGIN_ACTIVITY_REWARD_BT,new UIStaticEvent.EventHandler(LoginActivity.OnLoginRewardClick)},
	{PATH_LOGIN_ACTIVITY_SIGNED_BT,new UIStaticEvent.EventHandler(LoginActivity.OnLoginSignClick)},
	{PATH_LOGIN_ACTIVITY_CDK_BT,new UIStaticEvent.EventHandler(LoginActivity.OnCdkRewardClick)},
	{PATH_LOGIN_ACTIVITY_EVP_BT,new UIStaticEvent.EventHandler(LoginActivity.OnEvpBtnClick)},
	{PATH_LOGINREWARD_SIGNED_LIANXUQIANDAO,new UIStaticEvent.EventHandler(LoginSignedReward.OnLianXuQianDaoClick)},
	{PATH_LOGINREWARD_SIGNED_CHOUJIANG_CERTAIN,new UIStaticEvent.EventHandler(LoginSignedReward.OnLianXuQianDaoCloseClick)},
	{PATH_LOGINREWARD_SIGNED_CHOUJIANG_CLOSE,new UIStaticEvent.EventHandler(LoginSignedReward.OnLianXuQianDaoCloseClick)},
	{PATH_LOGINREWARD_SIGNED_CHOUJIANG_REWARD1,new UIStaticEvent.EventHandler(LoginSignedReward.OnGetLianXuQianDaoRewardClick)},
	{PATH_LOGINREWARD_SIGNED_CHOUJIANG_REWARD2,new UIStaticEvent.EventHandler(LoginSignedReward.OnGetLianXuQianDaoRewardClick)},
	{PATH_LOGINREWARD_SIGNED_CHOUJIANG_REWARD3,new UIStaticEvent.EventHandler(LoginSignedReward.OnGetLianXuQianDaoRewardClick)},

	{PATH_ACTIVITY_CHARGE_REWARDS_BTN,new UIStaticEvent.EventHandler(LoginActivity.OnChargeRewardsBtnClick)},
	{PATH_ACTIVITY_MONTH_CARD_BTN,new UIStaticEvent.EventHandler(LoginActivity.OnMonthCardBtnClick)},

	{PATH_LOGIN_ACTIVITY_NEWS_BT,new UIStaticEvent.EventHandler(LoginActivity.OnNewsBtClick)},
	{PATH_LOGIN_ACTIVITY_RENWU_BT,new UIStaticEvent.EventHandler(LoginActivity.OnRenWuBtClick)},

	// 活动开放
	{PATH_LOGIN_ACTIVITY_FIGHTSQ_BT,new UIStaticEvent.EventHandler(LoginActivity.OnFightSquareBtnClicked)},
	{PATH_LOGIN_ACTIVITY_PVP_BT,new UIStaticEvent.EventHandler(LoginActivity.OnPvpBtnClicked)},
	{PATH_LOGIN_ACTIVITY_PVE_BT,new UIStaticEvent.EventHandler(LoginActivity.OnPveBtnClicked)},
	{PATH_LOGIN_ACTIVITY_CHARGE_BT,new UIStaticEvent.EventHandler(LoginActivity.OnNomarlBtnClicked)},

	{PATH_LOGIN_ACTIVITY_GOLDENG_BT,new UIStaticEvent.EventHandler(LoginActivity.OnGoldenCompassBtnClicked)},
	{PATH_ACTIVITY_RESOURCE_SUPPLY_BTN, new UIStaticEvent.EventHandler(LoginActivity.OnResourceSupplyBtnClicked)},
	{PATH_ACTIVITY_WELFARE_GIFT_BTN, new UIStaticEvent.EventHandler(LoginActivity.OnWelfareGiftBtnClicked)},
	{PATH_ACTIVITY_RESEARCH_BTN, new UIStaticEvent.EventHandler(LoginActivity.OnResearchBtnClicked)},
	{PATH_ACTIVITY_MILITARY_TECH_BTN, new UIStaticEvent.EventHandler(LoginActivity.OnMilitaryTechBtnClicked)},
	{PATH_ACTIVITY_ALLIANCE_LIST_BTN, new UIStaticEvent.EventHandler(LoginActivity.OnAllianceListBtnClicked)},
	{PATH_ACTIVITY_RANK_UPGRADE_BTN, new UIStaticEvent.EventHandler(LoginActivity.OnRankUpgradeBtnClicked)},
	{PATH_LOGIN_ACTIVITY_DISCOUNT_SALE_BTN,new UIStaticEvent.EventHandler(LoginActivity.OnDiscountSaleBtnClicked)}
	};
	/// <summary>
	/// This is the common prefix of the CDK, signed, continuous signed and activity panel paths.
	/// Each of those PATH constants spells the prefix out in full rather than concatenating this
	/// constant, so moving the root means editing every such path by hand.
	/// </summary>
	public const string ROOT_LOGINREWARD_PATH = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel";

	// 每日登陆奖励
	public const string NAME_LOGINREWARD_PANEL = "LoginReward";
	/// <summary>
	/// Unlike the other panels in this class, the daily login reward panel and its children are
	/// under /ALL_UI/NoticeUIRoot rather than under the UIRoot prefix held in
	/// ROOT_LOGINREWARD_PATH.
	/// </summary>
	public const string PATH_LOGINREWARD_PANEL = "/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel/LoginReward";
	public const string NAME_LOGINREWARD_REWARD_BT = "RewardBt";
	public const string PATH_LOGINREWARD_REWARD_BT = "/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel/LoginReward/RewardBt";
	public const string NAME_LOGINREWARD_CLOSE_BT = "CloseBt";
	public const string PATH_LOGINREWARD_CLOSE_BT = "/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel/LoginReward/CloseBt";
	public const string NAME_LOGINREWARD_CNT_LEBEL = "CNT";
	/// <summary>
	/// The CNT label has no clickEventTable entry. Of this panel's objects, only RewardBt, CloseBt
	/// and BaoCang/GetItBt are routed there.
	/// </summary>
	public const string PATH_LOGINREWARD_CNT_LEBEL = "/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel/LoginReward/CNT";
	public const string NAME_LOGINREWARD_REWARD_BAOCANG = "BaoCang";
	public const string PATH_LOGINREWARD_REWARD_BAOCANG = "/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel/LoginReward/BaoCang";

	public const string NAME_LOGINREWARD_REWARD_GETBT = "GetItBt";
	/// <summary>
	/// GetItBt is nested one level deeper, under BaoCang, so its path carries both segments. Clicks
	/// on it go to LoginReward.OnBaoCangClick rather than to a handler named for the button itself.
	/// </summary>
	public const string PATH_LOGINREWARD_REWARD_GETBT = "/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel/LoginReward/BaoCang/GetItBt";

	// CDK 奖励
	public const string NAME_CDKREWARD_PANEL = "LoginCDKReward";
	/// <summary>
	/// The CDK panel is under UIRoot, so its paths share the ROOT_LOGINREWARD_PATH prefix even
	/// though the daily login panel's paths do not.
	/// </summary>
	public const string PATH_CDKREWARD_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginCDKReward";
	public const string NAME_CDKREWARD_REWARD_BT = "RewardBt";
	public const string PATH_CDKREWARD_REWARD_BT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginCDKReward/RewardBt";
	public const string NAME_CDKREWARD_CLOSE_BT = "CloseBt";
	public const string PATH_CDKREWARD_CLOSE_BT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginCDKReward/CloseBt";
	public const string NAME_CDKREWARD_INPUT = "CdkInput";
	/// <summary>
	/// The input field has no click entry. Only RewardBt, which goes to
	/// LoginCDKReward.OnRewardClick, and CloseBt from this panel are in clickEventTable.
	/// </summary>
	public const string PATH_CDKREWARD_INPUT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginCDKReward/CdkInput";
	
	// ShowSigned
	public const string NAME_LOGINCONTINUOUSREWARD_SIGNED_PANEL = "LoginContinuousSignedReward";
	/// <summary>
	/// Only this panel's CloseBt is in clickEventTable, where it is routed to
	/// LoginContinuousSignedReward.OnCloseClick.
	/// </summary>
	public const string PATH_LOGINCONTINUOUSREWARD_SIGNED_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginContinuousSignedReward";
	public const string NAME_LOGINCONTINUOUSREWARD_SIGNED_CLOSE_BT = "CloseBt";
	public const string PATH_LOGINCONTINUOUSREWARD_SIGNED_CLOSE_BT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginContinuousSignedReward/CloseBt";

	// 签到奖励
	public const string NAME_LOGINREWARD_SIGNED_PANEL = "LoginSignedReward";
	/// <summary>
	/// Three different CloseBt objects in this panel tree are told apart only by path. The panel's
	/// own CloseBt goes to OnCloseClick, Detail/CloseBt goes to OnDetailCloseClick, and
	/// ChouJiang/CloseBt goes to OnLianXuQianDaoCloseClick.
	/// </summary>
	public const string PATH_LOGINREWARD_SIGNED_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginSignedReward";
	public const string NAME_LOGINREWARD_SIGNED_CLOSE_BT = "CloseBt";
	public const string PATH_LOGINREWARD_SIGNED_CLOSE_BT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginSignedReward/CloseBt";
	public const string NAME_LOGINREWARD_SIGNED_INFO_BT = "InfoBt";
	public const string PATH_LOGINREWARD_SIGNED_INFO_BT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginSignedReward/InfoBt";
	public const string NAME_LOGINREWARD_SIGNED_GRID = "Grid";
	/// <summary>
	/// Grid, its item, ListCamera, Detail itself, ChouJiang itself and tip appear only as names and
	/// paths here, with no clickEventTable entries.
	/// </summary>
	public const string PATH_LOGINREWARD_SIGNED_GRID = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginSignedReward/Grid";
	public const string NAME_LOGINREWARD_SIGNED_GRID_ITEM = "LoginSignedRwardItem";
	/// <summary>
	/// A lookup by this path finds a child whose name is exactly LoginSignedRwardItem directly
	/// under Grid. The scene object and this string must therefore keep the same spelling.
	/// </summary>
	public const string PATH_LOGINREWARD_SIGNED_GRID_ITEM = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginSignedReward/Grid/LoginSignedRwardItem";
	public const string NAME_LOGINREWARD_SIGNED_LISTCAMERA = "ListCamera";
	public const string PATH_LOGINREWARD_SIGNED_LISTCAMERA = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginSignedReward/ListCamera";
	public const string NAME_LOGINREWARD_SIGNED_DETAIL = "Detail";
	public const string PATH_LOGINREWARD_SIGNED_DETAIL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginSignedReward/Detail";
	public const string NAME_LOGINREWARD_SIGNED_DETAIL_CLOSEBT = "CloseBt";
	public const string PATH_LOGINREWARD_SIGNED_DETAIL_CLOSEBT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginSignedReward/Detail/CloseBt";
	public const string NAME_LOGINREWARD_SIGNED_CHOUJIANG = "ChouJiang";
	/// <summary>
	/// Within ChouJiang, certain and CloseBt share LoginSignedReward.OnLianXuQianDaoCloseClick.
	/// Likewise, reward1, reward2 and reward3 share OnGetLianXuQianDaoRewardClick, so the table
	/// itself does not tell the three slots apart; the shared handler receives whichever was
	/// clicked.
	/// </summary>
	public const string PATH_LOGINREWARD_SIGNED_CHOUJIANG = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginSignedReward/ChouJiang";
	public const string NAME_LOGINREWARD_SIGNED_CHOUJIANG_CLOSE = "CloseBt";
	public const string PATH_LOGINREWARD_SIGNED_CHOUJIANG_CLOSE = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginSignedReward/ChouJiang/CloseBt";
	public const string NAME_LOGINREWARD_SIGNED_CHOUJIANG_CERTAIN = "certain";
	public const string PATH_LOGINREWARD_SIGNED_CHOUJIANG_CERTAIN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginSignedReward/ChouJiang/certain";
	public const string NAME_LOGINREWARD_SIGNED_CHOUJIANG_REWARD1 = "reward1";
	public const string PATH_LOGINREWARD_SIGNED_CHOUJIANG_REWARD1 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginSignedReward/ChouJiang/reward1";
	public const string NAME_LOGINREWARD_SIGNED_CHOUJIANG_REWARD2 = "reward2";
	public const string PATH_LOGINREWARD_SIGNED_CHOUJIANG_REWARD2 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginSignedReward/ChouJiang/reward2";
	public const string NAME_LOGINREWARD_SIGNED_CHOUJIANG_REWARD3 = "reward3";
	public const string PATH_LOGINREWARD_SIGNED_CHOUJIANG_REWARD3 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginSignedReward/ChouJiang/reward3";
	public const string NAME_LOGINREWARD_SIGNED_CHOUJIANG_TIP = "tip";
	public const string PATH_LOGINREWARD_SIGNED_CHOUJIANG_TIP = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginSignedReward/ChouJiang/tip";
	public const string NAME_LOGINREWARD_SIGNED_LIANXUQIANDAO = "lianxuqiandao";
	/// <summary>
	/// lianxuqiandao sits directly under the signed panel, not inside ChouJiang, and its clicks go
	/// to LoginSignedReward.OnLianXuQianDaoClick.
	/// </summary>
	public const string PATH_LOGINREWARD_SIGNED_LIANXUQIANDAO = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginSignedReward/lianxuqiandao";

	// 活动面板
	public const string NAME_LOGIN_ACTIVITY_PANEL = "LoginActivityPanel";
	/// <summary>
	/// This panel's buttons are grouped under three containers: WelfareCenter, DaliyActivities and
	/// WonderfulSkill. Each button path includes its container segment, so moving a button to
	/// another container changes its clickEventTable key.
	/// </summary>
	public const string PATH_LOGIN_ACTIVITY_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel";
	public const string NAME_LOGIN_ACTIVITY_PANEL_BG = "Bg";
	/// <summary>
	/// Both the background Bg and CloseBt are routed to LoginActivity.OnCloseClick, so a click on
	/// either runs the same close handler.
	/// </summary>
	public const string PATH_LOGIN_ACTIVITY_PANEL_BG = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/Bg";
	public const string NAME_LOGIN_ACTIVITY_PANEL_CLOSEBT = "CloseBt";
	public const string PATH_LOGIN_ACTIVITY_PANEL_CLOSEBT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/CloseBt";
	public const string NAME_LOGIN_ACTIVITY_PANEL_GRID = "Grid";
	public const string PATH_LOGIN_ACTIVITY_PANEL_GRID = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/Grid";

	/// <summary>
	/// The container paths have no NAME partner and no click entry. They are only the parents of
	/// the button paths below.
	/// </summary>
	public const string PATH_ACTIVITY_WELFARE_CENTER = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/WelfareCenter";
	public const string NAME_LOGIN_ACTIVITY_CHARGE_BT = "ChargeBtn";
	/// <summary>
	/// ChargeBtn is routed to LoginActivity.OnNomarlBtnClicked, not to a handler named for
	/// charging, while ChargeRewardsBtn has its own OnChargeRewardsBtnClicked handler.
	/// </summary>
	public const string PATH_LOGIN_ACTIVITY_CHARGE_BT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/WelfareCenter/ChargeBtn";
	public const string NAME_ACTIVITY_CHARGE_REWARDS_BTN = "ChargeRewardsBtn";
	public const string PATH_ACTIVITY_CHARGE_REWARDS_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/WelfareCenter/ChargeRewardsBtn";
	public const string NAME_LOGIN_ACTIVITY_GOLDENG_BT = "GoldenCompassBtn";
	public const string PATH_LOGIN_ACTIVITY_GOLDENG_BT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/WelfareCenter/GoldenCompassBtn";
	public const string NAME_ACTIVITY_MONTH_CARD_BTN = "MonthCardBtn";
	public const string PATH_ACTIVITY_MONTH_CARD_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/WelfareCenter/MonthCardBtn";
	public const string NAME_ACTIVITY_RESOURCE_SUPPLY_BTN = "ResourceSupplyBtn";
	public const string PATH_ACTIVITY_RESOURCE_SUPPLY_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/WelfareCenter/ResourceSupplyBtn";
	public const string NAME_ACTIVITY_WELFARE_GIFT_BTN = "WelfareGiftBtn";
	public const string PATH_ACTIVITY_WELFARE_GIFT_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/WelfareCenter/WelfareGiftBtn";

	/// <summary>
	/// Keys must match the scene object names character for character, including the
	/// DaliyActivities spelling, or the lookup by path finds no handler.
	/// </summary>
	public const string PATH_ACTIVITY_DALIY_ACTIVITIVIES = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/DaliyActivities";
	public const string NAME_LOGIN_ACTIVITY_REWARD_BT = "LoginRewardBt";
	public const string PATH_LOGIN_ACTIVITY_REWARD_BT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/DaliyActivities/LoginRewardBt";
	public const string NAME_LOGIN_ACTIVITY_CDK_BT = "LoginCDKBt";
	public const string PATH_LOGIN_ACTIVITY_CDK_BT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/DaliyActivities/LoginCDKBt";
	public const string NAME_LOGIN_ACTIVITY_SIGNED_BT = "LoginSignedBt";
	public const string PATH_LOGIN_ACTIVITY_SIGNED_BT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/DaliyActivities/LoginSignedBt";
	public const string NAME_LOGIN_ACTIVITY_NEWS_BT = "NewsBtn";
	public const string PATH_LOGIN_ACTIVITY_NEWS_BT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/DaliyActivities/NewsBtn";
	public const string NAME_LOGIN_ACTIVITY_RENWU_BT = "RenwuBtn";
	public const string PATH_LOGIN_ACTIVITY_RENWU_BT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/DaliyActivities/RenwuBtn";
	public const string NAME_LOGIN_ACTIVITY_DISCOUNT_SALE_BTN = "DiscountSaleBtn";
	public const string PATH_LOGIN_ACTIVITY_DISCOUNT_SALE_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/DaliyActivities/DiscountSaleBtn";

	/// <summary>
	/// WonderfulSkill holds the EvpBtn, FightSquareBtn, PvpBtn and PveBtn buttons along with
	/// research, military tech, alliance list and rank upgrade buttons. Each of these has its own
	/// LoginActivity handler in clickEventTable.
	/// </summary>
	public const string PATH_ACTIVITY_WONDERFUL_SKILL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/WonderfulSkill";
	public const string NAME_LOGIN_ACTIVITY_EVP_BT = "EvpBtn";
	public const string PATH_LOGIN_ACTIVITY_EVP_BT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/WonderfulSkill/EvpBtn";
	public const string NAME_LOGIN_ACTIVITY_FIGHTSQ_BT = "FightSquareBtn";
	public const string PATH_LOGIN_ACTIVITY_FIGHTSQ_BT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/WonderfulSkill/FightSquareBtn";
	public const string NAME_LOGIN_ACTIVITY_PVP_BT = "PvpBtn";
	public const string PATH_LOGIN_ACTIVITY_PVP_BT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/WonderfulSkill/PvpBtn";
	public const string NAME_LOGIN_ACTIVITY_PVE_BT = "PveBtn";
	public const string PATH_LOGIN_ACTIVITY_PVE_BT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/WonderfulSkill/PveBtn";
	public const string NAME_ACTIVITY_RESEARCH_BTN = "ResearchBtn";
	public const string PATH_ACTIVITY_RESEARCH_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/WonderfulSkill/ResearchBtn";
	public const string NAME_ACTIVITY_MILITARY_TECH_BTN = "MilitaryTechBtn";
	public const string PATH_ACTIVITY_MILITARY_TECH_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/WonderfulSkill/MilitaryTechBtn";
	public const string NAME_ACTIVITY_ALLIANCE_LIST_BTN = "AllianceListBtn";
	public const string PATH_ACTIVITY_ALLIANCE_LIST_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/WonderfulSkill/AllianceListBtn";
	public const string NAME_ACTIVITY_RANK_UPGRADE_BTN = "RankUpgradeBtn";
	public const string PATH_ACTIVITY_RANK_UPGRADE_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/WonderfulSkill/RankUpgradeBtn";

}
