/*
 * Holds the NAME and PATH strings of two UI panels and wires their buttons to click handlers. Each
 * NAME is a node name, or a short path relative to a parent node. Each PATH is the absolute path
 * of the same node, starting at /ALL_UI. The static constructors fill clickEventTable with
 * absolute paths as keys and UIStaticEvent.EventHandler delegates as values: FightChooseCtrl
 * handlers for the first panel and PvpFightChoose handlers for the second. Reading a const never
 * runs those constructors, because const values are inlined where they are used; only the first
 * access to clickEventTable does.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Constants for the FightChoose panel. Nodes under main include the search controls and the fb
/// block, which holds the star gifts and ten fuben slots. The reward node sits directly under the
/// panel, beside main.
/// </summary>
public class UIFightChoose
{
	public const string NAME_FIGHTCHOOSE_PANEL = "FightChoose";

	public const string PATH_FIGHTCHOOSE_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose";

	public const string NAME_FIGHTCHOOSE_MAIN = "main";

	public const string PATH_FIGHTCHOOSE_MAIN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main";

	/// <summary>
	/// This and NAME_FIGHTCHOOSE_REWARD_CLOSE are both "close", so only the PATH tells them apart.
	/// A lookup by name alone reaches the right node only when it starts from the right parent.
	/// </summary>
	public const string NAME_FIGHTCHOOSE_CLOSE = "close";

	public const string PATH_FIGHTCHOOSE_CLOSE = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/close";

	public const string NAME_FIGHTCHOOSE_RANK_SEARCH_BTN = "RankSearchBtn";

	public const string PATH_FIGHTCHOOSE_RANK_SEARCH_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/RankSearchBtn";

	public const string NAME_FIGHTCHOOSE_JUNGONG = "jungong";

	public const string PATH_FIGHTCHOOSE_JUNGONG = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/jungong";

	public const string NAME_FIGHTCHOOSE_RANKNAME = "rankname";

	public const string PATH_FIGHTCHOOSE_RANKNAME = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/rankname";

	public const string NAME_FIGHTCHOOSE_LEFTFIGHT = "leftfight";

	public const string PATH_FIGHTCHOOSE_LEFTFIGHT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/leftfight";

	public const string NAME_FIGHTCHOOSE_RANDOM_SEARCH = "randomsearch";

	public const string PATH_FIGHTCHOOSE_RANDOM_SEARCH = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/randomsearch";

	public const string NAME_FIGHTCHOOSE_RANDOM_SEARCH_BTN = "RandomSearchBtn";

	public const string PATH_FIGHTCHOOSE_RANDOM_SEARCH_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/randomsearch/RandomSearchBtn";

	/// <summary>
	/// The name is just "icon", so it identifies this node only when resolved under randomsearch.
	/// </summary>
	public const string NAME_FIGHTCHOOSE_RANDOM_SEARCH_ICON = "icon";

	public const string PATH_FIGHTCHOOSE_RANDOM_SEARCH_ICON = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/randomsearch/icon";

	public const string NAME_FIGHTCHOOSE_RANDOM_SEARCH_COST = "randomsearchcost";

	public const string PATH_FIGHTCHOOSE_RANDOM_SEARCH_COST = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/randomsearch/randomsearchcost";

	public const string NAME_FIGHTCHOOSE_FB = "fb";

	public const string PATH_FIGHTCHOOSE_FB = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb";

	public const string NAME_FIGHTCHOOSE_CHAPTER = "chapter";

	public const string PATH_FIGHTCHOOSE_CHAPTER = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/chapter";

	public const string NAME_FIGHTCHOOSE_TITLE = "title";

	public const string PATH_FIGHTCHOOSE_TITLE = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/title";

	public const string NAME_FIGHTCHOOSE_STAR = "star";

	public const string PATH_FIGHTCHOOSE_STAR = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/star";

	/// <summary>
	/// Three nodes under star, numbered 10, 20 and 30. Each has its own handler in clickEventTable.
	/// </summary>
	public const string NAME_FIGHTCHOOSE_GIFT10 = "gift10star";

	public const string PATH_FIGHTCHOOSE_GIFT10 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/star/gift10star";

	public const string NAME_FIGHTCHOOSE_GIFT20 = "gift20star";

	public const string PATH_FIGHTCHOOSE_GIFT20 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/star/gift20star";

	public const string NAME_FIGHTCHOOSE_GIFT30 = "gift30star";

	public const string PATH_FIGHTCHOOSE_GIFT30 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/star/gift30star";

	public const string NAME_FIGHTCHOOSE_CURSTAR = "curstar";

	public const string PATH_FIGHTCHOOSE_CURSTAR = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/star/curstar";

	/// <summary>
	/// This NAME holds two segments, so it is a path relative to fb rather than a single node name.
	/// It only works with lookups that accept slash-separated paths, such as Unity's Transform.Find
	/// called on the fb node.
	/// </summary>
	public const string NAME_FIGHTCHOOSE_CONTENT = "content/View";

	public const string PATH_FIGHTCHOOSE_CONTENT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View";

	/// <summary>
	/// Ten fixed slots, fuben0 to fuben9, sit under content/View, each with its own handler from
	/// OnFuben0Clicked to OnFuben9Clicked. The slot index is carried by which delegate fires, so an
	/// eleventh slot would need new constants, a new handler and a new table entry.
	/// </summary>
	public const string NAME_FIGHTCHOOSE_FUBEN0 = "fuben0";

	public const string PATH_FIGHTCHOOSE_FUBEN0 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View/fuben0";

	public const string NAME_FIGHTCHOOSE_FUBEN1 = "fuben1";

	public const string PATH_FIGHTCHOOSE_FUBEN1 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View/fuben1";

	public const string NAME_FIGHTCHOOSE_FUBEN2 = "fuben2";

	public const string PATH_FIGHTCHOOSE_FUBEN2 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View/fuben2";

	public const string NAME_FIGHTCHOOSE_FUBEN3 = "fuben3";

	public const string PATH_FIGHTCHOOSE_FUBEN3 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View/fuben3";

	public const string NAME_FIGHTCHOOSE_FUBEN4 = "fuben4";

	public const string PATH_FIGHTCHOOSE_FUBEN4 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View/fuben4";

	public const string NAME_FIGHTCHOOSE_FUBEN5 = "fuben5";

	public const string PATH_FIGHTCHOOSE_FUBEN5 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View/fuben5";

	public const string NAME_FIGHTCHOOSE_FUBEN6 = "fuben6";

	public const string PATH_FIGHTCHOOSE_FUBEN6 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View/fuben6";

	public const string NAME_FIGHTCHOOSE_FUBEN7 = "fuben7";

	public const string PATH_FIGHTCHOOSE_FUBEN7 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View/fuben7";

	public const string NAME_FIGHTCHOOSE_FUBEN8 = "fuben8";

	public const string PATH_FIGHTCHOOSE_FUBEN8 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View/fuben8";

	public const string NAME_FIGHTCHOOSE_FUBEN9 = "fuben9";

	public const string PATH_FIGHTCHOOSE_FUBEN9 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View/fuben9";

	public const string NAME_FIGHTCHOOSE_LEFT = "left";

	public const string PATH_FIGHTCHOOSE_LEFT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/left";

	public const string NAME_FIGHTCHOOSE_RIGHT = "right";

	public const string PATH_FIGHTCHOOSE_RIGHT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/right";

	public const string NAME_FIGHTCHOOSE_DESC = "desc";

	public const string PATH_FIGHTCHOOSE_DESC = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/desc";

	/// <summary>
	/// reward hangs off the panel itself, not off main, so its PATH and those of its two buttons
	/// skip the main segment.
	/// </summary>
	public const string NAME_FIGHTCHOOSE_REWARD = "reward";

	public const string PATH_FIGHTCHOOSE_REWARD = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/reward";

	public const string NAME_FIGHTCHOOSE_REWARD_CLOSE = "close";

	public const string PATH_FIGHTCHOOSE_REWARD_CLOSE = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/reward/close";

	public const string NAME_FIGHTCHOOSE_REWARD_GET = "GetBtn";

	public const string PATH_FIGHTCHOOSE_REWARD_GET = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/reward/GetBtn";

	/// <summary>
	/// Filled once by the static constructor. Keys are full PATH strings and values are
	/// UIStaticEvent.EventHandler delegates. Hashtable is not generic, so values come back as
	/// object and readers must cast them back to the delegate type.
	/// </summary>
	public static Hashtable clickEventTable;

	static UIFightChoose()
	{
		// Keys are string literals equal to the matching PATH constants, not references to them,
		// so renaming a node means editing both the const and the key here. Hashtable.Add throws
		// ArgumentException on a repeated key. An exception inside this static constructor
		// surfaces as TypeInitializationException on first use of clickEventTable.
		Hashtable hashtable = new Hashtable();
		// Twenty entries in all. Nodes such as title, desc, curstar and jungong have PATH
		// constants but no entry, so indexing the table with their paths returns null.
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/close", new UIStaticEvent.EventHandler(FightChooseCtrl.OnCloseBtnClicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/left", new UIStaticEvent.EventHandler(FightChooseCtrl.OnLeftBtnClicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/right", new UIStaticEvent.EventHandler(FightChooseCtrl.OnRightBtnClicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/star/gift10star", new UIStaticEvent.EventHandler(FightChooseCtrl.OnGift10Clicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/star/gift20star", new UIStaticEvent.EventHandler(FightChooseCtrl.OnGift20Clicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/star/gift30star", new UIStaticEvent.EventHandler(FightChooseCtrl.OnGift30Clicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/RankSearchBtn", new UIStaticEvent.EventHandler(FightChooseCtrl.OnRankSearchBtnClicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/randomsearch/RandomSearchBtn", new UIStaticEvent.EventHandler(FightChooseCtrl.OnRandomSearchBtnClicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View/fuben0", new UIStaticEvent.EventHandler(FightChooseCtrl.OnFuben0Clicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View/fuben1", new UIStaticEvent.EventHandler(FightChooseCtrl.OnFuben1Clicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View/fuben2", new UIStaticEvent.EventHandler(FightChooseCtrl.OnFuben2Clicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View/fuben3", new UIStaticEvent.EventHandler(FightChooseCtrl.OnFuben3Clicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View/fuben4", new UIStaticEvent.EventHandler(FightChooseCtrl.OnFuben4Clicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View/fuben5", new UIStaticEvent.EventHandler(FightChooseCtrl.OnFuben5Clicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View/fuben6", new UIStaticEvent.EventHandler(FightChooseCtrl.OnFuben6Clicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View/fuben7", new UIStaticEvent.EventHandler(FightChooseCtrl.OnFuben7Clicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View/fuben8", new UIStaticEvent.EventHandler(FightChooseCtrl.OnFuben8Clicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View/fuben9", new UIStaticEvent.EventHandler(FightChooseCtrl.OnFuben9Clicked));
		// The two reward buttons map to their own handlers, separate from OnCloseBtnClicked, which
		// main/close uses.
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/reward/close", new UIStaticEvent.EventHandler(FightChooseCtrl.OnRewardCloseClicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/reward/GetBtn", new UIStaticEvent.EventHandler(FightChooseCtrl.OnRewardGetClicked));
		// The field is assigned only after every Add above has succeeded, so a failed Add leaves
		// it unset.
		UIFightChoose.clickEventTable = hashtable;
	}
}

/// <summary>
/// Constants and click table for the PvpFightChoose panel. Unlike UIFightChoose this class derives
/// from MonoBehaviour, but every member it declares is static or const.
/// </summary>
public class UIPvpFightChoose : MonoBehaviour
{
	public const string NAME_PVP_PANEL = "PvpFightChoose";

	public const string PATH_PVP_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose";

	public const string NAME_PVP_MIDDLE = "Middle";

	public const string PATH_PVP_MIDDLE = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle";

	public const string NAME_PVP_CLOSE_BTN = "CloseBtn";

	public const string PATH_PVP_CLOSE_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/CloseBtn";

	/// <summary>
	/// LeftBtns and its YanXiBtn sit directly under the panel, beside Middle, not inside it.
	/// </summary>
	public const string NAME_PVP_CLASSES_BTNS = "LeftBtns";

	public const string PATH_PVP_CLASSES_BTNS = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/LeftBtns";

	public const string NAME_PVP_ALLPLAYERBTN = "AllPlayerBtn";

	public const string PATH_PVP_ALLPLAYERBTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/AllPlayerBtn";

	public const string NAME_PVP_RANDOMPLAYERBTN = "RandomPlayerBtn";

	public const string PATH_PVP_RANDOMPLAYERBTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/RandomPlayerBtn";

	public const string NAME_PVP_YANXIBTN = "YanXiBtn";

	public const string PATH_PVP_YANXIBTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/LeftBtns/YanXiBtn";

	public const string NAME_PVP_MAIN = "Main";

	public const string PATH_PVP_MAIN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main";

	/// <summary>
	/// FirstVictory has a NAME but no PATH of its own. The PATHs of its Countdown and Desc children
	/// run through Main/FirstVictory.
	/// </summary>
	public const string NAME_PVP_FIRST_VICTORY = "FirstVictory";

	public const string NAME_PVP_FIRST_VICTORY_COUNTDOWN = "Countdown";

	public const string NAME_PVP_FIRST_VICTORY_DESC = "Desc";

	public const string PATH_PVP_FIRST_VICTORY_COUNTDOWN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/FirstVictory/Countdown";

	public const string PATH_PVP_FIRST_VICTORY_DESC = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/FirstVictory/Desc";

	public const string NAME_PVP_RANDOM = "Random";

	public const string PATH_PVP_RANDOM = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Random";

	public const string NAME_PVP_RANDOM_FIGHT = "FightBtn";

	public const string PATH_PVP_RANDOM_FIGHT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Random/FightBtn";

	public const string NAME_PVP_LOADING = "Loading";

	/// <summary>
	/// Loading, ScrollViewCamera, RefleshBtn, PaiHangBangBtn and the Move nodes are children of
	/// Main, which sits under Middle.
	/// </summary>
	public const string PATH_PVP_LOADING = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Loading";

	public const string NAME_PVP_CAMERA = "ScrollViewCamera";

	public const string PATH_PVP_CAMERA = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/ScrollViewCamera";

	public const string NAME_PVP_REFLESHBTN = "RefleshBtn";

	public const string PATH_PVP_REFLESHBTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/RefleshBtn";

	/// <summary>
	/// NAME values containing a slash, such as Move/MoveUp, JunGong/Num and player1/FightBtn, are
	/// paths relative to Main or Content2 rather than single node names.
	/// </summary>
	public const string NAME_PVP_MOVEUP = "Move/MoveUp";

	public const string PATH_PVP_MOVEUP = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Move/MoveUp";

	public const string NAME_PVP_MOVEDOWN = "Move/MoveDown";

	public const string PATH_PVP_MOVEDOWN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Move/MoveDown";

	public const string NAME_PVP_PAIHANGBANGBTN = "PaiHangBangBtn";

	public const string PATH_PVP_PAIHANGBANGBTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/PaiHangBangBtn";

	public const string NAME_PVP_JUNGONGNUM = "JunGong/Num";

	public const string PATH_PVP_JUNGONGNUM = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/JunGong/Num";

	public const string NAME_PVP_JUNXIAN = "JunGong/JunXian";

	public const string PATH_PVP_JUNXIAN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/JunGong/JunXian";

	public const string NAME_PVP_CONTENT = "Content";

	public const string PATH_PVP_CONTENT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content";

	public const string NAME_PVP_CONTENT2 = "Content2";

	public const string PATH_PVP_CONTENT2 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2";

	/// <summary>
	/// Ten fight buttons follow, one per node from player1 to player10 under Content2. All ten
	/// share one handler in clickEventTable.
	/// </summary>
	public const string NAME_PVP_FIGHT_P1 = "player1/FightBtn";

	public const string PATH_PVP_FIGHT_P1 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2/player1/FightBtn";

	public const string NAME_PVP_FIGHT_P2 = "player2/FightBtn";

	public const string PATH_PVP_FIGHT_P2 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2/player2/FightBtn";

	public const string NAME_PVP_FIGHT_P3 = "player3/FightBtn";

	public const string PATH_PVP_FIGHT_P3 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2/player3/FightBtn";

	public const string NAME_PVP_FIGHT_P4 = "player4/FightBtn";

	public const string PATH_PVP_FIGHT_P4 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2/player4/FightBtn";

	public const string NAME_PVP_FIGHT_P5 = "player5/FightBtn";

	public const string PATH_PVP_FIGHT_P5 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2/player5/FightBtn";

	public const string NAME_PVP_FIGHT_P6 = "player6/FightBtn";

	public const string PATH_PVP_FIGHT_P6 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2/player6/FightBtn";

	public const string NAME_PVP_FIGHT_P7 = "player7/FightBtn";

	public const string PATH_PVP_FIGHT_P7 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2/player7/FightBtn";

	public const string NAME_PVP_FIGHT_P8 = "player8/FightBtn";

	public const string PATH_PVP_FIGHT_P8 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2/player8/FightBtn";

	public const string NAME_PVP_FIGHT_P9 = "player9/FightBtn";

	public const string PATH_PVP_FIGHT_P9 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2/player9/FightBtn";

	public const string NAME_PVP_FIGHT_P10 = "player10/FightBtn";

	public const string PATH_PVP_FIGHT_P10 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2/player10/FightBtn";

	/// <summary>
	/// Same layout as UIFightChoose.clickEventTable: absolute PATH keys mapped to handler delegates
	/// stored as object.
	/// </summary>
	public static Hashtable clickEventTable;

	static UIPvpFightChoose()
	{
		Hashtable hashtable = new Hashtable();
		// Sixteen entries in all. MoveUp, MoveDown and PaiHangBangBtn have PATH constants but no
		// entry here, so indexing the table with their paths returns null.
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/CloseBtn", new UIStaticEvent.EventHandler(PvpFightChoose.OnCloseBtnClicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/AllPlayerBtn", new UIStaticEvent.EventHandler(PvpFightChoose.OnAllPlayerBtnClicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/RandomPlayerBtn", new UIStaticEvent.EventHandler(PvpFightChoose.OnRandomPlayerBtnClicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/LeftBtns/YanXiBtn", new UIStaticEvent.EventHandler(PvpFightChoose.OnYanXiBtnClicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/RefleshBtn", new UIStaticEvent.EventHandler(PvpFightChoose.OnRefleshBtnClicked));
		// Random/FightBtn is wired to OnRandomRefleshBtnClicked, not to OnFightBtnClicked like the
		// player fight buttons.
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Random/FightBtn", new UIStaticEvent.EventHandler(PvpFightChoose.OnRandomRefleshBtnClicked));
		// The same handler is registered for all ten player buttons, so the table itself draws no
		// distinction between players.
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2/player1/FightBtn", new UIStaticEvent.EventHandler(PvpFightChoose.OnFightBtnClicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2/player2/FightBtn", new UIStaticEvent.EventHandler(PvpFightChoose.OnFightBtnClicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2/player3/FightBtn", new UIStaticEvent.EventHandler(PvpFightChoose.OnFightBtnClicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2/player4/FightBtn", new UIStaticEvent.EventHandler(PvpFightChoose.OnFightBtnClicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2/player5/FightBtn", new UIStaticEvent.EventHandler(PvpFightChoose.OnFightBtnClicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2/player6/FightBtn", new UIStaticEvent.EventHandler(PvpFightChoose.OnFightBtnClicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2/player7/FightBtn", new UIStaticEvent.EventHandler(PvpFightChoose.OnFightBtnClicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2/player8/FightBtn", new UIStaticEvent.EventHandler(PvpFightChoose.OnFightBtnClicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2/player9/FightBtn", new UIStaticEvent.EventHandler(PvpFightChoose.OnFightBtnClicked));
		hashtable.Add("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2/player10/FightBtn", new UIStaticEvent.EventHandler(PvpFightChoose.OnFightBtnClicked));
		// As in UIFightChoose, the field is set only once every Add has succeeded.
		UIPvpFightChoose.clickEventTable = hashtable;
	}
}
