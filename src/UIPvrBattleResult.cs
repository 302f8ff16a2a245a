/*
 * Gives the PvrBattleResult panel the same Button/Lost, Button/Win and Detail tree as the PvP
 * result file, named by full hierarchy paths built from constant strings. It adds a table that
 * sends six button paths to PvrBattleResult handlers. UIStaticEvent searches this table together
 * with the other click tables and runs the handler whose key equals the clicked node's full name.
 * The root and every child name match the PvP file, so only "PvrBattleResult" in the panel name
 * keeps these keys distinct from the PvP ones. If keys ever collided, whichever table comes first
 * in UIStaticEvent's list would take the click.
 */
using UnityEngine;
using System.Collections;

public class UIPvrBattleResult : MonoBehaviour {
    public const string ROOT_PVR_BATTLE_RESULT_PATH = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel";

    public const string NAME_PVR_BATTLE_RESULT_PANEL = "PvrBattleResult";
	public const string PATH_PVR_BATTLE_RESULT_PANEL = ROOT_PVR_BATTLE_RESULT_PATH + "/" + NAME_PVR_BATTLE_RESULT_PANEL;

	public const string NAME_PVR_BATTLE_RESULT_BUTTON = "Button";
	public const string PATH_PVR_BATTLE_RESULT_BUTTON = PATH_PVR_BATTLE_RESULT_PANEL + "/" + NAME_PVR_BATTLE_RESULT_BUTTON;

	public const string NAME_PVR_BATTLE_RESULT_BUTTON_LOST = "Lost";
	/// <summary>
	/// The lost and win groups sit side by side under Button, so each key names its outcome, for
	/// example ".../PvrBattleResult/Button/Lost/Share".
	/// </summary>
	public const string PATH_PVR_BATTLE_RESULT_BUTTON_LOST = PATH_PVR_BATTLE_RESULT_BUTTON + "/" + NAME_PVR_BATTLE_RESULT_BUTTON_LOST;

	public const string NAME_PVR_BATTLE_RESULT_BUTTON_LOST_BIANQIANG = "BianQiang";
	public const string PATH_PVR_BATTLE_RESULT_BUTTON_LOST_BIANQIANG = PATH_PVR_BATTLE_RESULT_BUTTON_LOST + "/" + NAME_PVR_BATTLE_RESULT_BUTTON_LOST_BIANQIANG;

	public const string NAME_PVR_BATTLE_RESULT_BUTTON_LOST_WEAPONSET = "WeaponSet";
	public const string PATH_PVR_BATTLE_RESULT_BUTTON_LOST_WEAPONSET = PATH_PVR_BATTLE_RESULT_BUTTON_LOST + "/" + NAME_PVR_BATTLE_RESULT_BUTTON_LOST_WEAPONSET;

	public const string NAME_PVR_BATTLE_RESULT_BUTTON_LOST_HOME = "Home";
	public const string PATH_PVR_BATTLE_RESULT_BUTTON_LOST_HOME = PATH_PVR_BATTLE_RESULT_BUTTON_LOST + "/" + NAME_PVR_BATTLE_RESULT_BUTTON_LOST_HOME;

	public const string NAME_PVR_BATTLE_RESULT_BUTTON_LOST_SHARE = "Share";
	public const string PATH_PVR_BATTLE_RESULT_BUTTON_LOST_SHARE = PATH_PVR_BATTLE_RESULT_BUTTON_LOST + "/" + NAME_PVR_BATTLE_RESULT_BUTTON_LOST_SHARE;

	public const string NAME_PVR_BATTLE_RESULT_BUTTON_WIN = "Win";
	public const string PATH_PVR_BATTLE_RESULT_BUTTON_WIN = PATH_PVR_BATTLE_RESULT_BUTTON + "/" + NAME_PVR_BATTLE_RESULT_BUTTON_WIN;

	public const string NAME_PVR_BATTLE_RESULT_BUTTON_WIN_HOME = "Home";
	/// <summary>
	/// This reuses the "Home" name from the lost group; the Win parent keeps the key unique, which
	/// matters because a repeated key makes the Hashtable initializer throw.
	/// </summary>
	public const string PATH_PVR_BATTLE_RESULT_BUTTON_WIN_HOME = PATH_PVR_BATTLE_RESULT_BUTTON_WIN + "/" + NAME_PVR_BATTLE_RESULT_BUTTON_WIN_HOME;

	public const string NAME_PVR_BATTLE_RESULT_BUTTON_WIN_SHARE = "Share";
	public const string PATH_PVR_BATTLE_RESULT_BUTTON_WIN_SHARE = PATH_PVR_BATTLE_RESULT_BUTTON_WIN + "/" + NAME_PVR_BATTLE_RESULT_BUTTON_WIN_SHARE;

	public const string NAME_PVR_BATTLE_RESULT_DETAIL = "Detail";
	public const string PATH_PVR_BATTLE_RESULT_DETAIL = PATH_PVR_BATTLE_RESULT_PANEL + "/" + NAME_PVR_BATTLE_RESULT_DETAIL;

	public const string NAME_PVR_BATTLE_RESULT_DETAIL_WIN = "Win";
	/// <summary>
	/// The Detail paths have no entry in the click table, so clicks on them reach no handler here.
	/// </summary>
	public const string PATH_PVR_BATTLE_RESULT_DETAIL_WIN = PATH_PVR_BATTLE_RESULT_DETAIL + "/" + NAME_PVR_BATTLE_RESULT_DETAIL_WIN;

	public const string NAME_PVR_BATTLE_RESULT_DETAIL_LOST = "Lost";
	public const string PATH_PVR_BATTLE_RESULT_DETAIL_LOST = PATH_PVR_BATTLE_RESULT_DETAIL + "/" + NAME_PVR_BATTLE_RESULT_DETAIL_LOST;


    /// <summary>
    /// The slash inside the name makes this path two levels deep below the panel.
    /// </summary>
    public const string NAME_BATTLE_RESULT_SOLDIERLIST = "xiaohao/SoldierList";
    public const string PATH_BATTLE_RESULT_SOLDIERLIST = PATH_PVR_BATTLE_RESULT_PANEL + "/" + NAME_BATTLE_RESULT_SOLDIERLIST;

    public const string NAME_BATTLE_RESULT_SOLDIERLIST_ITEM = "BattleUsedSoldierItem";

    /// <summary>
    /// Only these six button paths are dispatched; a key that differs from the scene by a single
    /// character never matches.
    /// </summary>
    public static Hashtable clickEventTable = new Hashtable {
		{ PATH_PVR_BATTLE_RESULT_BUTTON_LOST_BIANQIANG, new UIStaticEvent.EventHandler(PvrBattleResult.OnLostBianQiang ) },
		{ PATH_PVR_BATTLE_RESULT_BUTTON_LOST_WEAPONSET, new UIStaticEvent.EventHandler(PvrBattleResult.OnLostWeaponSet) },
        { PATH_PVR_BATTLE_RESULT_BUTTON_LOST_HOME, new UIStaticEvent.EventHandler(PvrBattleResult.OnLostHome) },
		{ PATH_PVR_BATTLE_RESULT_BUTTON_LOST_SHARE, new UIStaticEvent.EventHandler(PvrBattleResult.OnLostShare) },
		{ PATH_PVR_BATTLE_RESULT_BUTTON_WIN_HOME, new UIStaticEvent.EventHandler(PvrBattleResult.OnWinHome) },
		{ PATH_PVR_BATTLE_RESULT_BUTTON_WIN_SHARE, new UIStaticEvent.EventHandler(PvrBattleResult.OnWinShare) },
    };
}
