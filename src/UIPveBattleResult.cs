/*
 * Holds names and absolute paths for the PVE battle result panel, with a static table routing its
 * button paths to PveBattleResult click handlers. Buttons sit under Button/Lost and Button/Win.
 * FightAgain, FightChoose and Home appear in both groups with the same name but separate paths and
 * separate handlers, WeaponSet and Stronger appear only under Lost, and Next only under Win.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

public class UIPveBattleResult : MonoBehaviour {
	/// <summary>
	/// Entries are keyed by PATH because FightAgain, FightChoose and Home each occur under both
	/// Lost and Win, so keying by NAME would collide. A repeated key makes Hashtable.Add throw
	/// during type initialization.
	/// </summary>
	public static Hashtable clickEventTable = new Hashtable ()
	{
	{ PATH_PVE_BATTLE_RESULT_BUTTON_LOST_FIGHTAGAIN,new UIStaticEvent.EventHandler(PveBattleResult.OnLostFightAgain)},
	{ PATH_PVE_BATTLE_RESULT_BUTTON_LOST_WEAPONSET,new UIStaticEvent.EventHandler(PveBattleResult.OnLostWeaponSet)},
	{ PATH_PVE_BATTLE_RESULT_BUTTON_LOST_FIGHTCHOOSE,new UIStaticEvent.EventHandler(PveBattleResult.OnLostFightChoose)},
	{ PATH_PVE_BATTLE_RESULT_BUTTON_LOST_HOME,new UIStaticEvent.EventHandler(PveBattleResult.OnLostHome)},
	{ PATH_PVE_BATTLE_RESULT_BUTTON_LOST_STRONGER,new UIStaticEvent.EventHandler(PveBattleResult.OnLostStronger)},

	{ PATH_PVE_BATTLE_RESULT_BUTTON_WIN_FIGHTAGAIN,new UIStaticEvent.EventHandler(PveBattleResult.OnWinFightAgain)},
	{ PATH_PVE_BATTLE_RESULT_BUTTON_WIN_NEXT,new UIStaticEvent.EventHandler(PveBattleResult.OnWinNext)},
	{ PATH_PVE_BATTLE_RESULT_BUTTON_WIN_FIGHTCHOOSE,new UIStaticEvent.EventHandler(PveBattleResult.OnWinFightChoose)},
	{ PATH_PVE_BATTLE_RESULT_BUTTON_WIN_HOME,new UIStaticEvent.EventHandler(PveBattleResult.OnWinHome)},

	};

	/// <summary>
	/// This matches the prefix of every PATH in this class, though each PATH writes the prefix out
	/// rather than building on this constant.
	/// </summary>
	public const string ROOT_PVE_BATTLE_RESULT_PATH = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel";



	public const string NAME_PVE_BATTLE_RESULT_PANEL = "PveBattleResult";
	public const string PATH_PVE_BATTLE_RESULT_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PveBattleResult";
	public const string NAME_PVE_BATTLE_RESULT_BUTTON = "Button";
	public const string PATH_PVE_BATTLE_RESULT_BUTTON = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PveBattleResult/Button";
	public const string NAME_PVE_BATTLE_RESULT_BUTTON_LOST = "Lost";
	public const string PATH_PVE_BATTLE_RESULT_BUTTON_LOST = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PveBattleResult/Button/Lost";
	public const string NAME_PVE_BATTLE_RESULT_BUTTON_LOST_FIGHTAGAIN = "FightAgain";
	public const string PATH_PVE_BATTLE_RESULT_BUTTON_LOST_FIGHTAGAIN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PveBattleResult/Button/Lost/FightAgain";
	public const string NAME_PVE_BATTLE_RESULT_BUTTON_LOST_WEAPONSET = "WeaponSet";
	public const string PATH_PVE_BATTLE_RESULT_BUTTON_LOST_WEAPONSET = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PveBattleResult/Button/Lost/WeaponSet";
	public const string NAME_PVE_BATTLE_RESULT_BUTTON_LOST_FIGHTCHOOSE = "FightChoose";
	public const string PATH_PVE_BATTLE_RESULT_BUTTON_LOST_FIGHTCHOOSE = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PveBattleResult/Button/Lost/FightChoose";
	public const string NAME_PVE_BATTLE_RESULT_BUTTON_LOST_HOME = "Home";
	public const string PATH_PVE_BATTLE_RESULT_BUTTON_LOST_HOME = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PveBattleResult/Button/Lost/Home";
	public const string NAME_PVE_BATTLE_RESULT_BUTTON_LOST_STRONGER = "Stronger";
	public const string PATH_PVE_BATTLE_RESULT_BUTTON_LOST_STRONGER = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PveBattleResult/Button/Lost/Stronger";
	public const string NAME_PVE_BATTLE_RESULT_BUTTON_WIN = "Win";
	public const string PATH_PVE_BATTLE_RESULT_BUTTON_WIN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PveBattleResult/Button/Win";
	public const string NAME_PVE_BATTLE_RESULT_BUTTON_WIN_FIGHTAGAIN = "FightAgain";
	public const string PATH_PVE_BATTLE_RESULT_BUTTON_WIN_FIGHTAGAIN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PveBattleResult/Button/Win/FightAgain";
	public const string NAME_PVE_BATTLE_RESULT_BUTTON_WIN_NEXT = "Next";
	public const string PATH_PVE_BATTLE_RESULT_BUTTON_WIN_NEXT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PveBattleResult/Button/Win/Next";
	public const string NAME_PVE_BATTLE_RESULT_BUTTON_WIN_FIGHTCHOOSE = "FightChoose";
	public const string PATH_PVE_BATTLE_RESULT_BUTTON_WIN_FIGHTCHOOSE = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PveBattleResult/Button/Win/FightChoose";
	public const string NAME_PVE_BATTLE_RESULT_BUTTON_WIN_HOME = "Home";
	public const string PATH_PVE_BATTLE_RESULT_BUTTON_WIN_HOME = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PveBattleResult/Button/Win/Home";
	public const string NAME_PVE_BATTLE_RESULT_DETAIL = "Detail";
	/// <summary>
	/// The Detail subtree has a Win and a Lost child, mirroring Button, but none of its paths are
	/// entries in clickEventTable.
	/// </summary>
	public const string PATH_PVE_BATTLE_RESULT_DETAIL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PveBattleResult/Detail";
	public const string NAME_PVE_BATTLE_RESULT_DETAIL_WIN = "Win";
	public const string PATH_PVE_BATTLE_RESULT_DETAIL_WIN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PveBattleResult/Detail/Win";
	public const string NAME_PVE_BATTLE_RESULT_DETAIL_LOST = "Lost";
	public const string PATH_PVE_BATTLE_RESULT_DETAIL_LOST = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PveBattleResult/Detail/Lost";

	/// <summary>
	/// This NAME is two segments, xiaohao/SoldierList, so it is a path relative to the panel rather
	/// than a single object name as elsewhere. Its PATH is the panel path plus this value.
	/// </summary>
	public const string NAME_BATTLE_RESULT_SOLDIERLIST = "xiaohao/SoldierList";
	public const string PATH_BATTLE_RESULT_SOLDIERLIST = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PveBattleResult/xiaohao/SoldierList";

	/// <summary>
	/// Only a name is given for the item, with no matching PATH constant and no click entry.
	/// </summary>
	public const string NAME_BATTLE_RESULT_SOLDIERLIST_ITEM = "BattleUsedSoldierItem";
}
