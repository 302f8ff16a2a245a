/*
 * Holds the hierarchy names and absolute scene paths of the ranking panel's parts, plus a static
 * table that binds button paths to Ranking click handlers. Each PATH constant is the full path
 * from /ALL_UI down to a node, and its matching NAME constant is that path's last segment.
 * clickEventTable uses the path string as its key, so a renamed or moved node needs its constant
 * and the hierarchy changed together.
 */
using System.Collections;
using UnityEngine;

public class UIRanking : MonoBehaviour {
	/// <summary>
	/// The panel root. Every path below spells out this prefix in full rather than building on
	/// PATH_RANKING_PANEL, so moving the panel means editing each string.
	/// </summary>
	public const string NAME_RANKING_PANEL = "RankingPanel";
	public const string PATH_RANKING_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel";
	/// <summary>
	/// RightPart holds the close button.
	/// </summary>
	public const string NAME_RANKING_RIGHT_PART = "RightPart";
	public const string PATH_RANKING_RIGHT_PART = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/RightPart";
	public const string NAME_RANKING_CLOSE_BTN = "CloseBtn";
	public const string PATH_RANKING_CLOSE_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/RightPart/CloseBtn";
	/// <summary>
	/// MidPart holds the four list views, the paging buttons and the status hints.
	/// </summary>
	public const string NAME_RANKING_MID_PART = "MidPart";
	public const string PATH_RANKING_MID_PART = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart";
	public const string NAME_RANKING_MILITARY_LIST = "MilitaryList";
	public const string PATH_RANKING_MILITARY_LIST = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/MilitaryList";
	/// <summary>
	/// Each list view has ScrollCamera, ScrollParent and SelfInfo children that have PATH constants
	/// but no NAME ones.
	/// </summary>
	public const string PATH_RANKING_MILITARY_CAMERA = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/MilitaryList/ScrollCamera";
	public const string PATH_RANKING_MILITARY_PARENT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/MilitaryList/ScrollParent";
	public const string PATH_RANKING_MILITARY_SELT_INFO = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/MilitaryList/SelfInfo";
	public const string NAME_RANKING_ALLIANCE_LIST = "AllianceList";
	public const string PATH_RANKING_ALLIANCE_LIST = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/AllianceList";
	/// <summary>
	/// The node name contains a space, and the matching path keeps the same text.
	/// </summary>
	public const string NAME_RANKING_ALLIANCE_INFO = "Alliance Info";
	public const string PATH_RANKING_ALLIANCE_INFO = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/Alliance Info";
	public const string PATH_RANKING_ALLIANCE_CAMERA = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/AllianceList/ScrollCamera";
	public const string PATH_RANKING_ALLIANCE_PARENT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/AllianceList/ScrollParent";
	public const string PATH_RANKING_ALLIANCE_SELT_INFO = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/AllianceList/SelfInfo";
	public const string NAME_RANKING_CONSUME_LIST = "ConsumeList";
	public const string PATH_RANKING_CONSUME_LIST = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/ConsumeList";
	public const string PATH_RANKING_CONSUME_CAMERA = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/ConsumeList/ScrollCamera";
	public const string PATH_RANKING_CONSUME_PARENT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/ConsumeList/ScrollParent";
	public const string PATH_RANKING_CONSUME_SELT_INFO = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/ConsumeList/SelfInfo";
	public const string NAME_RANKING_CHARGE_LIST = "ChargeList";
	public const string PATH_RANKING_CHARGE_LIST = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/ChargeList";
	public const string PATH_RANKING_CHARGE_CAMERA = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/ChargeList/ScrollCamera";
	public const string PATH_RANKING_CHARGE_PARENT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/ChargeList/ScrollParent";
	public const string PATH_RANKING_CHARGE_SELT_INFO = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/ChargeList/SelfInfo";
	/// <summary>
	/// The paging buttons and the hints below have paths but no entry in clickEventTable.
	/// </summary>
	public const string NAME_RANKING_NEXT_PAGE_BTN = "NextPageBtn";
	public const string PATH_RANKING_NEXT_PAGE_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/NextPageBtn";
	public const string NAME_RANKING_FRONT_PAGE_BTN = "FrontPageBtn";
	public const string PATH_RANKING_FRONT_PAGE_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/FrontPageBtn";
	public const string NAME_RANKING_LOADING_HINT = "LoadingHint";
	public const string PATH_RANKING_LOADING_HINT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/LoadingHint";
	public const string NAME_RANKING_NO_DATA_HINT = "NoDataHint";
	public const string PATH_RANKING_NO_DATA_HINT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/NoDataHint";
	/// <summary>
	/// LeftPart holds the category buttons that clickEventTable binds.
	/// </summary>
	public const string NAME_RANKING_LEFT_PART = "LeftPart";
	public const string PATH_RANKING_LEFT_PART = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/LeftPart";
	public const string NAME_RANKING_CONSUME_BTN = "ConsumeBtn";
	public const string PATH_RANKING_CONSUME_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/LeftPart/ConsumeBtn";
	public const string NAME_RANKING_MILITARY_BTN = "MilitaryBtn";
	public const string PATH_RANKING_MILITARY_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/LeftPart/MilitaryBtn";
	public const string NAME_RANKING_ALLIANCE_BTN = "AllianceBtn";
	public const string PATH_RANKING_ALLIANCE_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/LeftPart/AllianceBtn";
	public const string NAME_RANKING_CHARGE_BTN = "ChargeBtn";
	public const string PATH_RANKING_CHARGE_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/LeftPart/ChargeBtn";
	public const string NAME_RANKING_FAMOUSE_BTN = "FamouseBtn";
	public const string PATH_RANKING_FAMOUSE_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/LeftPart/FamouseBtn";
	/// <summary>
	/// lastweek and tip sit under MidPart and have no click handler here.
	/// </summary>
	public const string NAME_RANKING_LASTWEEK = "lastweek";
	public const string PATH_RANKING_LASTWEEK = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/lastweek";
	public const string NAME_RANKING_TIP = "tip";
	public const string PATH_RANKING_TIP = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankingPanel/MidPart/tip";

	/// <summary>
	/// Keys are full path strings; values are UIStaticEvent.EventHandler delegates to static
	/// Ranking methods. Six buttons are bound: the five LeftPart buttons and the close button. The
	/// table is static, so it is built once and shared by every UIRanking instance, and since the
	/// keys are const strings, field order does not affect the initializer.
	/// </summary>
	public static Hashtable clickEventTable = new Hashtable() {
		{ PATH_RANKING_CONSUME_BTN, new UIStaticEvent.EventHandler(Ranking.OnConsumeBtnClicked) },
		{ PATH_RANKING_MILITARY_BTN, new UIStaticEvent.EventHandler(Ranking.OnMilitaryBtnClicked) },
		{ PATH_RANKING_ALLIANCE_BTN, new UIStaticEvent.EventHandler(Ranking.OnAllianceBtnClicked) },
		{ PATH_RANKING_CHARGE_BTN, new UIStaticEvent.EventHandler(Ranking.OnChargeBtnClicked) },
		{ PATH_RANKING_CLOSE_BTN, new UIStaticEvent.EventHandler(Ranking.OnCloseBtnClicked) },
		{ PATH_RANKING_FAMOUSE_BTN, new UIStaticEvent.EventHandler(Ranking.OnFamouseBtnClicked) }
	};
}
