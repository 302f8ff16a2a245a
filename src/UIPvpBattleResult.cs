/*
 * Names the nodes of the PvP battle result panel by their full scene hierarchy paths, and maps six
 * of its button paths to click handlers in PvpBattleResult. Each PATH constant is its parent's
 * path plus "/" plus a NAME, so every path is a constant string. UIStaticEvent lists
 * clickEventTable among its click tables. When a clicked node's full name equals one of these keys
 * exactly, UIStaticEvent calls the matching handler. Renaming a node in the scene without changing
 * its NAME here means that button no longer reaches its handler.
 */
using UnityEngine;
using System.Collections;

public class UIPvpBattleResult : MonoBehaviour
{
    /// <summary>
    /// The other result panels use this same root, so only the panel name below keeps their paths
    /// apart.
    /// </summary>
    public const string ROOT_PVP_BATTLE_RESULT_PATH = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel";

    public const string NAME_PVP_BATTLE_RESULT_PANEL = "PvpBattleResult";
    public const string PATH_PVP_BATTLE_RESULT_PANEL = ROOT_PVP_BATTLE_RESULT_PATH + "/" + NAME_PVP_BATTLE_RESULT_PANEL;

    public const string NAME_PVP_BATTLE_RESULT_BUTTON = "Button";
    public const string PATH_PVP_BATTLE_RESULT_BUTTON = PATH_PVP_BATTLE_RESULT_PANEL + "/" + NAME_PVP_BATTLE_RESULT_BUTTON;

    public const string NAME_PVP_BATTLE_RESULT_BUTTON_LOST = "Lost";
    /// <summary>
    /// The Lost and Win button groups are siblings under Button, so each child path carries the
    /// outcome; for example, the lost Home key ends in "PvpBattleResult/Button/Lost/Home".
    /// </summary>
    public const string PATH_PVP_BATTLE_RESULT_BUTTON_LOST = PATH_PVP_BATTLE_RESULT_BUTTON + "/" + NAME_PVP_BATTLE_RESULT_BUTTON_LOST;

    public const string NAME_PVP_BATTLE_RESULT_BUTTON_LOST_BIANQIANG = "BianQiang";
    public const string PATH_PVP_BATTLE_RESULT_BUTTON_LOST_BIANQIANG = PATH_PVP_BATTLE_RESULT_BUTTON_LOST + "/" + NAME_PVP_BATTLE_RESULT_BUTTON_LOST_BIANQIANG;

    public const string NAME_PVP_BATTLE_RESULT_BUTTON_LOST_WEAPONSET = "WeaponSet";
    public const string PATH_PVP_BATTLE_RESULT_BUTTON_LOST_WEAPONSET = PATH_PVP_BATTLE_RESULT_BUTTON_LOST + "/" + NAME_PVP_BATTLE_RESULT_BUTTON_LOST_WEAPONSET;

    public const string NAME_PVP_BATTLE_RESULT_BUTTON_LOST_HOME = "Home";
    public const string PATH_PVP_BATTLE_RESULT_BUTTON_LOST_HOME = PATH_PVP_BATTLE_RESULT_BUTTON_LOST + "/" + NAME_PVP_BATTLE_RESULT_BUTTON_LOST_HOME;

    public const string NAME_PVP_BATTLE_RESULT_BUTTON_LOST_SHARE = "Share";
    public const string PATH_PVP_BATTLE_RESULT_BUTTON_LOST_SHARE = PATH_PVP_BATTLE_RESULT_BUTTON_LOST + "/" + NAME_PVP_BATTLE_RESULT_BUTTON_LOST_SHARE;

    public const string NAME_PVP_BATTLE_RESULT_BUTTON_WIN = "Win";
    public const string PATH_PVP_BATTLE_RESULT_BUTTON_WIN = PATH_PVP_BATTLE_RESULT_BUTTON + "/" + NAME_PVP_BATTLE_RESULT_BUTTON_WIN;

    /// <summary>
    /// This shares the name "Home" with the lost Home button, but its parent is Win, so the table
    /// below gets no duplicate key; a duplicate would make the Hashtable initializer throw while
    /// the static table is built.
    /// </summary>
    public const string NAME_PVP_BATTLE_RESULT_BUTTON_WIN_HOME = "Home";
    public const string PATH_PVP_BATTLE_RESULT_BUTTON_WIN_HOME = PATH_PVP_BATTLE_RESULT_BUTTON_WIN + "/" + NAME_PVP_BATTLE_RESULT_BUTTON_WIN_HOME;

    public const string NAME_PVP_BATTLE_RESULT_BUTTON_WIN_SHARE = "Share";
    public const string PATH_PVP_BATTLE_RESULT_BUTTON_WIN_SHARE = PATH_PVP_BATTLE_RESULT_BUTTON_WIN + "/" + NAME_PVP_BATTLE_RESULT_BUTTON_WIN_SHARE;

    public const string NAME_PVP_BATTLE_RESULT_DETAIL = "Detail";
    public const string PATH_PVP_BATTLE_RESULT_DETAIL = PATH_PVP_BATTLE_RESULT_PANEL + "/" + NAME_PVP_BATTLE_RESULT_DETAIL;

    public const string NAME_PVP_BATTLE_RESULT_DETAIL_WIN = "Win";
    public const string PATH_PVP_BATTLE_RESULT_DETAIL_WIN = PATH_PVP_BATTLE_RESULT_DETAIL + "/" + NAME_PVP_BATTLE_RESULT_DETAIL_WIN;

    public const string NAME_PVP_BATTLE_RESULT_DETAIL_LOST = "Lost";
    public const string PATH_PVP_BATTLE_RESULT_DETAIL_LOST = PATH_PVP_BATTLE_RESULT_DETAIL + "/" + NAME_PVP_BATTLE_RESULT_DETAIL_LOST;

    /// <summary>
    /// The name contains a slash, so the composed path goes two levels below the panel: SoldierList
    /// inside xiaohao.
    /// </summary>
    public const string NAME_BATTLE_RESULT_SOLDIERLIST = "xiaohao/SoldierList";
    public const string PATH_BATTLE_RESULT_SOLDIERLIST = PATH_PVP_BATTLE_RESULT_PANEL + "/" + NAME_BATTLE_RESULT_SOLDIERLIST;

    /// <summary>
    /// Only a bare name is kept for this item; no path is composed for it here.
    /// </summary>
    public const string NAME_BATTLE_RESULT_SOLDIERLIST_ITEM = "BattleUsedSoldierItem";

    /// <summary>
    /// Keys must equal the clicked node's full name character for character. Nodes not listed, such
    /// as the Detail ones, get no handler from this table.
    /// </summary>
    public static Hashtable clickEventTable = new Hashtable {
		{ PATH_PVP_BATTLE_RESULT_BUTTON_LOST_BIANQIANG, new UIStaticEvent.EventHandler(PvpBattleResult.OnLostBianQiang ) },
		{ PATH_PVP_BATTLE_RESULT_BUTTON_LOST_WEAPONSET, new UIStaticEvent.EventHandler(PvpBattleResult.OnLostWeaponSet) },
        { PATH_PVP_BATTLE_RESULT_BUTTON_LOST_HOME, new UIStaticEvent.EventHandler(PvpBattleResult.OnLostHome) },
		{ PATH_PVP_BATTLE_RESULT_BUTTON_LOST_SHARE, new UIStaticEvent.EventHandler(PvpBattleResult.OnLostShare) },
		{ PATH_PVP_BATTLE_RESULT_BUTTON_WIN_HOME, new UIStaticEvent.EventHandler(PvpBattleResult.OnWinHome) },
		{ PATH_PVP_BATTLE_RESULT_BUTTON_WIN_SHARE, new UIStaticEvent.EventHandler(PvpBattleResult.OnWinShare) },
    };

}
