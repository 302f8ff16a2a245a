/*
 * Maps the arena screens' clickable UI objects to their click handlers. The constants come in
 * pairs: a short name for each object, taken relative to a parent, and its full hierarchy path
 * under the shared StretchPanel root. The static constructor fills clickEventTable with full-path
 * keys, each bound to a static ArenaCtrl method wrapped in a UIStaticEvent.EventHandler. A lookup
 * by a clicked object's exact path returns its handler. The table is built once, on the first read
 * of clickEventTable, because reading a const alone never runs a static constructor.
 */
using System;
using System.Collections;

public class UIArena
{
	/// <summary>
	/// The ArenaRanking panel is a sibling of the Arena panel under StretchPanel, not a child of
	/// it. Each NAME constant holds the segment or segments below its parent, and the PATH constant
	/// beside it holds the absolute path starting at /ALL_UI.
	/// </summary>
	public const string NAME_MAIN_ARENAFIRSTTEN_PANEL = "ArenaRanking";

	public const string PATH_MAIN_ARENAFIRSTTEN_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArenaRanking";

	/// <summary>
	/// These gotoarena and close constants have no entry in clickEventTable, so a lookup by either
	/// path finds nothing.
	/// </summary>
	public const string NAME_MAIN_ARENAFIRSTTEN_GOTOARENA = "gotoarena";

	public const string PATH_MAIN_ARENAFIRSTTEN_GOTOARENA = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArenaRanking/gotoarena";

	public const string NAME_MAIN_ARENAFIRSTTEN_CLOSE = "close";

	public const string PATH_MAIN_ARENAFIRSTTEN_CLOSE = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArenaRanking/close";

	public const string NAME_MAIN_ARENAFIRSTTEN_CONTENT = "content";

	public const string PATH_MAIN_ARENAFIRSTTEN_CONTENT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArenaRanking/content";

	/// <summary>
	/// The name spans two levels, item0 then visit, relative to content. The rows are numbered
	/// item0 to item5, which gives six visit buttons.
	/// </summary>
	public const string NAME_MAIN_ARENAFIRSTTEN_VISIT0 = "item0/visit";

	public const string PATH_MAIN_ARENAFIRSTTEN_VISIT0 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArenaRanking/content/item0/visit";

	public const string NAME_MAIN_ARENAFIRSTTEN_VISIT1 = "item1/visit";

	public const string PATH_MAIN_ARENAFIRSTTEN_VISIT1 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArenaRanking/content/item1/visit";

	public const string NAME_MAIN_ARENAFIRSTTEN_VISIT2 = "item2/visit";

	public const string PATH_MAIN_ARENAFIRSTTEN_VISIT2 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArenaRanking/content/item2/visit";

	public const string NAME_MAIN_ARENAFIRSTTEN_VISIT3 = "item3/visit";

	public const string PATH_MAIN_ARENAFIRSTTEN_VISIT3 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArenaRanking/content/item3/visit";

	public const string NAME_MAIN_ARENAFIRSTTEN_VISIT4 = "item4/visit";

	public const string PATH_MAIN_ARENAFIRSTTEN_VISIT4 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArenaRanking/content/item4/visit";

	public const string NAME_MAIN_ARENAFIRSTTEN_VISIT5 = "item5/visit";

	public const string PATH_MAIN_ARENAFIRSTTEN_VISIT5 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArenaRanking/content/item5/visit";

	/// <summary>
	/// The Arena panel's top-level buttons sit under bg/Btn, while the sub-panels (arena_myrank,
	/// arena_reward, arena_paihangbang, arena_zhanbao) hang directly off Arena.
	/// </summary>
	public const string NAME_MAIN_ARENA_PANEL = "Arena";

	public const string PATH_MAIN_ARENA_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena";

	public const string NAME_MAIN_ARENA_LOADING = "loading";

	public const string PATH_MAIN_ARENA_LOADING = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/loading";

	public const string NAME_MAIN_ARENA_BTN = "bg/Btn";

	public const string PATH_MAIN_ARENA_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/bg/Btn";

	public const string NAME_MAIN_ARENA_CLOSE = "close";

	/// <summary>
	/// The path runs through bg/Btn. NAME_MAIN_ARENA_CLOSE is therefore relative to Btn, not to the
	/// Arena panel.
	/// </summary>
	public const string PATH_MAIN_ARENA_CLOSE = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/bg/Btn/close";

	public const string NAME_MAIN_ARENA_MYFIGHT = "myfight";

	public const string PATH_MAIN_ARENA_MYFIGHT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/bg/Btn/myfight";

	public const string NAME_MAIN_ARENA_REWARD = "reward";

	public const string PATH_MAIN_ARENA_REWARD = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/bg/Btn/reward";

	public const string NAME_MAIN_ARENA_PAIHANGBANG = "paihangbang";

	public const string PATH_MAIN_ARENA_PAIHANGBANG = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/bg/Btn/paihangbang";

	public const string NAME_MAIN_ARENA_ZHANBAO = "zhanbao";

	public const string PATH_MAIN_ARENA_ZHANBAO = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/bg/Btn/zhanbao";

	public const string NAME_MAIN_ARENA_MYRANK = "arena_myrank";

	public const string PATH_MAIN_ARENA_MYRANK = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_myrank";

	public const string NAME_MAIN_ARENA_MYRANK_BTN = "ClassesBtns";

	public const string PATH_MAIN_ARENA_MYRANK_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_myrank/ClassesBtns";

	/// <summary>
	/// "add" also names a child of buyarenatime, and "close" recurs under several parents. NAME
	/// constants are not unique, which is why the click table is keyed by full PATH strings.
	/// </summary>
	public const string NAME_MAIN_ARENA_MYRANK_BTN_ADD = "add";

	public const string PATH_MAIN_ARENA_MYRANK_BTN_ADD = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_myrank/ClassesBtns/add";

	public const string NAME_MAIN_ARENA_MYRANK_BTN_SAVEBUSHU = "savebushu";

	public const string PATH_MAIN_ARENA_MYRANK_BTN_SAVEBUSHU = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_myrank/ClassesBtns/savebushu";

	public const string NAME_MAIN_ARENA_MYRANK_BTN_VISITMYBUSHU = "visitmybushu";

	public const string PATH_MAIN_ARENA_MYRANK_BTN_VISITMYBUSHU = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_myrank/ClassesBtns/visitmybushu";

	/// <summary>
	/// The buyarenatime group holds four buttons (add, sub, close, buy), and each one has its own
	/// handler in the table.
	/// </summary>
	public const string NAME_MAIN_ARENA_MYRANK_BUYTIME = "buyarenatime";

	public const string PATH_MAIN_ARENA_MYRANK_BUYTIME = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_myrank/buyarenatime";

	public const string NAME_MAIN_ARENA_MYRANK_BUYTIME_ADD = "add";

	public const string PATH_MAIN_ARENA_MYRANK_BUYTIME_ADD = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_myrank/buyarenatime/add";

	public const string NAME_MAIN_ARENA_MYRANK_BUYTIME_SUB = "sub";

	public const string PATH_MAIN_ARENA_MYRANK_BUYTIME_SUB = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_myrank/buyarenatime/sub";

	public const string NAME_MAIN_ARENA_MYRANK_BUYTIME_CLOSE = "close";

	public const string PATH_MAIN_ARENA_MYRANK_BUYTIME_CLOSE = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_myrank/buyarenatime/close";

	public const string NAME_MAIN_ARENA_MYRANK_BUYTIME_BUY = "buy";

	public const string PATH_MAIN_ARENA_MYRANK_BUYTIME_BUY = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_myrank/buyarenatime/buy";

	/// <summary>
	/// The arena_reward panel holds a table of eight reward entries, a content node with a
	/// getreward button, and a separate reward node with its own close button.
	/// </summary>
	public const string NAME_MAIN_ARENAREWARD = "arena_reward";

	public const string PATH_MAIN_ARENAREWARD = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward";

	public const string NAME_MAIN_ARENAREWARD_TABLE = "table";

	public const string PATH_MAIN_ARENAREWARD_TABLE = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/table";

	/// <summary>
	/// Reward entries are numbered from 1 to 8, unlike the item rows, which start at 0.
	/// </summary>
	public const string NAME_MAIN_ARENAREWARD_TABLE_REWARD1 = "reward1";

	public const string PATH_MAIN_ARENAREWARD_TABLE_REWARD1 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/table/reward1";

	public const string NAME_MAIN_ARENAREWARD_TABLE_REWARD2 = "reward2";

	public const string PATH_MAIN_ARENAREWARD_TABLE_REWARD2 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/table/reward2";

	public const string NAME_MAIN_ARENAREWARD_TABLE_REWARD3 = "reward3";

	public const string PATH_MAIN_ARENAREWARD_TABLE_REWARD3 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/table/reward3";

	public const string NAME_MAIN_ARENAREWARD_TABLE_REWARD4 = "reward4";

	public const string PATH_MAIN_ARENAREWARD_TABLE_REWARD4 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/table/reward4";

	public const string NAME_MAIN_ARENAREWARD_TABLE_REWARD5 = "reward5";

	public const string PATH_MAIN_ARENAREWARD_TABLE_REWARD5 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/table/reward5";

	public const string NAME_MAIN_ARENAREWARD_TABLE_REWARD6 = "reward6";

	public const string PATH_MAIN_ARENAREWARD_TABLE_REWARD6 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/table/reward6";

	public const string NAME_MAIN_ARENAREWARD_TABLE_REWARD7 = "reward7";

	public const string PATH_MAIN_ARENAREWARD_TABLE_REWARD7 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/table/reward7";

	public const string NAME_MAIN_ARENAREWARD_TABLE_REWARD8 = "reward8";

	public const string PATH_MAIN_ARENAREWARD_TABLE_REWARD8 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/table/reward8";

	public const string NAME_MAIN_ARENAREWARD_CONTENT = "content";

	public const string PATH_MAIN_ARENAREWARD_CONTENT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/content";

	public const string NAME_MAIN_ARENAREWARD_CONTENT_GETREWARD = "getreward";

	public const string PATH_MAIN_ARENAREWARD_CONTENT_GETREWARD = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/content/getreward";

	/// <summary>
	/// Despite its CONTENT prefix, this path ends in arena_reward/reward, so the node is a sibling
	/// of content, not a child of it.
	/// </summary>
	public const string NAME_MAIN_ARENAREWARD_CONTENT_SHOWREWARD = "reward";

	public const string PATH_MAIN_ARENAREWARD_CONTENT_SHOWREWARD = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/reward";

	public const string NAME_MAIN_ARENAREWARD_CONTENT_SHOWREWARD_CLOSE = "close";

	public const string PATH_MAIN_ARENAREWARD_CONTENT_SHOWREWARD_CLOSE = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/reward/close";

	public const string NAME_MAIN_PAIHANGBANG = "arena_paihangbang";

	public const string PATH_MAIN_PAIHANGBANG = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_paihangbang";

	/// <summary>
	/// qianye and houye appear under both arena_paihangbang and arena_zhanbao. Only the full paths
	/// tell them apart, and each panel's pair goes to its own _SY and _HY handlers.
	/// </summary>
	public const string NAME_MAIN_PAIHANGBANG_QY = "qianye";

	public const string PATH_MAIN_PAIHANGBANG_QY = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_paihangbang/qianye";

	public const string NAME_MAIN_PAIHANGBANG_HY = "houye";

	public const string PATH_MAIN_PAIHANGBANG_HY = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_paihangbang/houye";

	public const string NAME_MAIN_PAIHANGBANG_CONTENT = "content";

	public const string PATH_MAIN_PAIHANGBANG_CONTENT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_paihangbang/content";

	/// <summary>
	/// These six visit rows share their relative names with the ArenaRanking rows above. Only the
	/// panel segment of the path differs.
	/// </summary>
	public const string NAME_MAIN_PAIHANGBANG_ITEM0_VISIT = "item0/visit";

	public const string PATH_MAIN_PAIHANGBANG_ITEM0_VISIT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_paihangbang/content/item0/visit";

	public const string NAME_MAIN_PAIHANGBANG_ITEM1_VISIT = "item1/visit";

	public const string PATH_MAIN_PAIHANGBANG_ITEM1_VISIT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_paihangbang/content/item1/visit";

	public const string NAME_MAIN_PAIHANGBANG_ITEM2_VISIT = "item2/visit";

	public const string PATH_MAIN_PAIHANGBANG_ITEM2_VISIT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_paihangbang/content/item2/visit";

	public const string NAME_MAIN_PAIHANGBANG_ITEM3_VISIT = "item3/visit";

	public const string PATH_MAIN_PAIHANGBANG_ITEM3_VISIT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_paihangbang/content/item3/visit";

	public const string NAME_MAIN_PAIHANGBANG_ITEM4_VISIT = "item4/visit";

	public const string PATH_MAIN_PAIHANGBANG_ITEM4_VISIT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_paihangbang/content/item4/visit";

	public const string NAME_MAIN_PAIHANGBANG_ITEM5_VISIT = "item5/visit";

	public const string PATH_MAIN_PAIHANGBANG_ITEM5_VISIT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_paihangbang/content/item5/visit";

	/// <summary>
	/// The arena_zhanbao panel has only its two paging buttons here. No row or content constants
	/// exist for it, so those are the only zhanbao entries in the click table.
	/// </summary>
	public const string NAME_MAIN_ZHANBAO = "arena_zhanbao";

	public const string PATH_MAIN_ZHANBAO = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_zhanbao";

	public const string NAME_MAIN_ZHANBAO_QY = "qianye";

	public const string PATH_MAIN_ZHANBAO_QY = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_zhanbao/qianye";

	public const string NAME_MAIN_ZHANBAO_HY = "houye";

	public const string PATH_MAIN_ZHANBAO_HY = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_zhanbao/houye";

	/// <summary>
	/// The keys are full path strings compared with ordinary string equality, so a lookup is
	/// case-sensitive and must match exactly. A missing key yields null from the indexer. Values
	/// are stored as object, so callers must cast them to UIStaticEvent.EventHandler. The field is
	/// public and not readonly, which means any code can replace it or change its entries.
	/// </summary>
	public static Hashtable clickEventTable;

	/// <summary>
	/// The static constructor runs once, before the first access to clickEventTable. If any Add
	/// throws here, for example on a duplicate key, the type fails to initialize and later accesses
	/// throw TypeInitializationException.
	/// </summary>
	static UIArena()
	{
		// The table is filled in a local and assigned to the field only after all 38 Adds succeed.
		// A failure partway through leaves clickEventTable unassigned rather than half-filled.
		Hashtable hashtable = new Hashtable();
		// The keys are literal copies of the PATH constants, not references to them. If a PATH
		// constant is renamed or moved, the matching key here must be edited too, or clicks on
		// that object will no longer find a handler.
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/bg/Btn/close", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Close));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/bg/Btn/myfight", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_MyFight));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/bg/Btn/reward", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Reward));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/bg/Btn/paihangbang", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Paihangbang));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/bg/Btn/zhanbao", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Zhanbao));
		// The three ClassesBtns children of arena_myrank each map to a distinct ArenaCtrl method.
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_myrank/ClassesBtns/add", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_MyRank_Add));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_myrank/ClassesBtns/savebushu", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_MyRank_SaveBuShu));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_myrank/ClassesBtns/visitmybushu", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_MyRank_VisitMyBuShu));
		// The getreward key sits under arena_reward/content, matching
		// PATH_MAIN_ARENAREWARD_CONTENT_GETREWARD.
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/content/getreward", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Reward_GetReward));
		// Each of the eight reward entries gets a separate handler, so reward1 through reward8 map
		// one-to-one to Arena_Reward_Reward1 through Arena_Reward_Reward8.
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/table/reward1", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Reward_Reward1));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/table/reward2", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Reward_Reward2));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/table/reward3", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Reward_Reward3));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/table/reward4", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Reward_Reward4));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/table/reward5", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Reward_Reward5));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/table/reward6", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Reward_Reward6));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/table/reward7", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Reward_Reward7));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/table/reward8", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Reward_Reward8));
		// This key is the close button of the arena_reward/reward node, not of content.
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_reward/reward/close", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Reward_ShowReward_Close));
		// qianye maps to the _SY handler and houye to the _HY handler. The zhanbao pair below
		// follows the same pattern.
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_paihangbang/qianye", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Paihangbang_SY));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_paihangbang/houye", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Paihangbang_HY));
		// Row N's visit button maps to Arena_Paihangbang_VisitN for N from 0 to 5.
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_paihangbang/content/item0/visit", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Paihangbang_Visit0));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_paihangbang/content/item1/visit", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Paihangbang_Visit1));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_paihangbang/content/item2/visit", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Paihangbang_Visit2));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_paihangbang/content/item3/visit", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Paihangbang_Visit3));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_paihangbang/content/item4/visit", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Paihangbang_Visit4));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_paihangbang/content/item5/visit", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Paihangbang_Visit5));
		// These two entries are the only click bindings for the zhanbao panel.
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_zhanbao/qianye", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Zhanbao_SY));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_zhanbao/houye", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Zhanbao_HY));
		// All four buyarenatime buttons are bound to separate handlers. The add key here differs
		// from the ClassesBtns add key only by its parent segment.
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_myrank/buyarenatime/add", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_MyRank_BuyTime_Add));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_myrank/buyarenatime/sub", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_MyRank_BuyTime_Sub));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_myrank/buyarenatime/close", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_MyRank_BuyTime_Close));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena/arena_myrank/buyarenatime/buy", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_MyRank_BuyTime_Buy));
		// The ArenaRanking visit rows reuse the same Arena_Paihangbang_VisitN handlers as the
		// arena_paihangbang rows. Row N in either panel therefore calls the same method. These
		// keys do not clash with the ones above because the panel segment differs, so Add does not
		// throw.
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArenaRanking/content/item0/visit", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Paihangbang_Visit0));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArenaRanking/content/item1/visit", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Paihangbang_Visit1));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArenaRanking/content/item2/visit", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Paihangbang_Visit2));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArenaRanking/content/item3/visit", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Paihangbang_Visit3));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArenaRanking/content/item4/visit", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Paihangbang_Visit4));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArenaRanking/content/item5/visit", new UIStaticEvent.EventHandler(ArenaCtrl.Arena_Paihangbang_Visit5));
		// From this point lookups can find every registered path; until this point the field holds
		// no table.
		UIArena.clickEventTable = hashtable;
	}
}
