/*
 * Collects the scene paths inside the battle report panel under the stretch panel and maps the
 * detail, stronger and close buttons to static BattleReportInfo handlers. The class derives from
 * MonoBehaviour but declares only constants and that static table.
 */
using UnityEngine;
using System.Collections;

public class UIBattleReportInfo : MonoBehaviour {
    /// <summary>
    /// Holds the same value as UIPath.PATH_STRETCHPANEL, the parent that the panel path is built
    /// on.
    /// </summary>
    public const string ROOT_BATTLEREPORT_PATH = UIPath.PATH_STRETCHPANEL;
    public const string NAME_BATTLEREPORT_PANEL = "BattleReportInfoPanel";
    public const string PATH_BATTLEREPORT_PANEL = UIPath.PATH_STRETCHPANEL + "/" + NAME_BATTLEREPORT_PANEL;
    public const string NAME_BATTLEREPORT_RIGHT = "Right";
    public const string PATH_BATTLEREPORT_RIGHT = PATH_BATTLEREPORT_PANEL + "/" + NAME_BATTLEREPORT_RIGHT;
    public const string NAME_BATTLEREPORT_CLOSEBT = "CloseBt";
    /// <summary>
    /// CloseBt hangs directly under the panel, while the grid, detail, stronger and JunGong objects
    /// sit under Right.
    /// </summary>
    public const string PATH_BATTLEREPORT_CLOSEBT = PATH_BATTLEREPORT_PANEL + "/" + NAME_BATTLEREPORT_CLOSEBT;
    public const string NAME_BATTLEREPORT_GRID = "Center/Grid";
    public const string PATH_BATTLEREPORT_GRID = PATH_BATTLEREPORT_RIGHT + "/" + NAME_BATTLEREPORT_GRID;
    public const string NAME_BATTLEREPORT_DETAIL_BT = "DetailBt";
    public const string PATH_BATTLEREPORT_DETAIL_BT = PATH_BATTLEREPORT_RIGHT + "/" + NAME_BATTLEREPORT_DETAIL_BT;
    public const string NAME_BATTLEREPORT_BESTRONGER_BT = "StrongerBt";
    public const string PATH_BATTLEREPORT_BESTRONGER_BT = PATH_BATTLEREPORT_RIGHT + "/" + NAME_BATTLEREPORT_BESTRONGER_BT;
    public const string NAME_BATTLEREPORT_JUNGONG = "JunGong";
    public const string PATH_BATTLEREPORT_JUNGONG = PATH_BATTLEREPORT_RIGHT + "/" + NAME_BATTLEREPORT_JUNGONG;
    public const string NAME_BATTLEREPORT_GRID_ITEM = "BattleReportInfoItem";
    /// <summary>
    /// Because the grid name spans two segments, an item path is PATH_BATTLEREPORT_RIGHT +
    /// "/Center/Grid/BattleReportInfoItem".
    /// </summary>
    public const string PATH_BATTLEREPORT_GRID_ITEM = PATH_BATTLEREPORT_GRID + "/" + NAME_BATTLEREPORT_GRID_ITEM;

    public static Hashtable clickEventTable = new Hashtable()
	{
        { PATH_BATTLEREPORT_DETAIL_BT, new UIStaticEvent.EventHandler(BattleReportInfo.OnDetailBtClick) },
        { PATH_BATTLEREPORT_BESTRONGER_BT, new UIStaticEvent.EventHandler(BattleReportInfo.OnStrongerBtClick)},
        { PATH_BATTLEREPORT_CLOSEBT, new UIStaticEvent.EventHandler(BattleReportInfo.OnCloseBtClick)}
    };
}
