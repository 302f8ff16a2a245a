/*
 * Names the nodes of the StarSystem panel by full hierarchy paths and routes ten of them to click
 * handlers split between StarSystem and StarUserInfo. The paths form three groups: the Citys node,
 * the Map node and the StarUserInfo node. Citys holds four city buttons, the close button and
 * StarsBt, and Map holds the back and search controls. UIStaticEvent scans clickEventTable among
 * its click tables and calls the handler whose key equals the clicked node's full name. Each path
 * here therefore has to match the scene tree exactly.
 */
using UnityEngine;
using System.Collections;

public class UIStarSystem : MonoBehaviour 
{
    //场景根路径
    public const string ROOT_SSYS_PATH = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel";

    //系统窗口面板
    public const string NAME_SSYS_PANEL = "StarSystem";
    public const string PATH_SSYS_PANEL = ROOT_SSYS_PATH + "/" + NAME_SSYS_PANEL;

    //主界面
    public const string NAME_SSYS_CITYS_NODE = "Citys";
    public const string PATH_SSYS_CITYS_NODE = PATH_SSYS_PANEL + "/" + NAME_SSYS_CITYS_NODE;
    public const string NAME_SSYS_CITYS_1BT = "City1";
    public const string PATH_SSYS_CITYS_1BT = PATH_SSYS_CITYS_NODE + "/" + NAME_SSYS_CITYS_1BT;
    public const string NAME_SSYS_CITYS_2BT = "City2";
    public const string PATH_SSYS_CITYS_2BT = PATH_SSYS_CITYS_NODE + "/" + NAME_SSYS_CITYS_2BT;
    public const string NAME_SSYS_CITYS_3BT = "City3";
    public const string PATH_SSYS_CITYS_3BT = PATH_SSYS_CITYS_NODE + "/" + NAME_SSYS_CITYS_3BT;
    public const string NAME_SSYS_CITYS_4BT = "City4";
    public const string PATH_SSYS_CITYS_4BT = PATH_SSYS_CITYS_NODE + "/" + NAME_SSYS_CITYS_4BT;
    public const string NAME_SSYS_CLOSE_BT = "CloseBtn";
    /// <summary>
    /// The close button hangs off Citys rather than the panel root, so its key is
    /// ".../StarSystem/Citys/CloseBtn".
    /// </summary>
    public const string PATH_SSYS_CLOSE_BT = PATH_SSYS_CITYS_NODE + "/" + NAME_SSYS_CLOSE_BT;
    public const string NAME_SSYS_STARS_BT = "StarsBt";
    public const string PATH_SSYS_STARS_BT = PATH_SSYS_CITYS_NODE + "/" + NAME_SSYS_STARS_BT;

    //星系界面
    public const string NAME_SSYS_CITYS_MAP = "Map";
    public const string PATH_SSYS_CITYS_MAP = PATH_SSYS_PANEL + "/" + NAME_SSYS_CITYS_MAP;
    public const string NAME_SSYS_STARS_BACKBT = "BackBtn";
    /// <summary>
    /// BackBtn lives under Map while StarsBt lives under Citys; both are keyed in the table below.
    /// </summary>
    public const string PATH_SSYS_STARS_BACKBT = PATH_SSYS_CITYS_MAP + "/" + NAME_SSYS_STARS_BACKBT;
    public const string NAME_SSYS_STARS_SEACHER = "Seacher";
    public const string PATH_SSYS_STARS_SEACHER = PATH_SSYS_CITYS_MAP + "/" + NAME_SSYS_STARS_SEACHER;
    public const string NAME_SSYS_STARS_ITEM = "StarSystemItem";
    /// <summary>
    /// The item path sits under Seacher and has no click entry.
    /// </summary>
    public const string PATH_SSYS_STARS_ITEM = PATH_SSYS_STARS_SEACHER + "/" + NAME_SSYS_STARS_ITEM;
    public const string NAME_SSYS_STARS_SEACHBT = "SeachBt/SeachBt";
    /// <summary>
    /// The name spans two levels, so the clickable node is a SeachBt inside another SeachBt
    /// directly under Map.
    /// </summary>
    public const string PATH_SSYS_STARS_SEACHBT = PATH_SSYS_CITYS_MAP + "/" + NAME_SSYS_STARS_SEACHBT;

    //添加玩家信息
    public const string NAME_SSYS_USER_INFO = "StarUserInfo";
    public const string PATH_SSYS_USER_INFO = PATH_SSYS_PANEL + "/" + NAME_SSYS_USER_INFO;
    public const string NAME_SSYS_USER_INFO_TYPE = "Type";
    public const string PATH_SSYS_USER_INFO_TYPE = PATH_SSYS_USER_INFO + "/" + NAME_SSYS_USER_INFO_TYPE;
	public const string NAME_SSYS_USER_INFO_CLOSE = "CloseBt";
	/// <summary>
	/// Close sits directly under StarUserInfo, while AttackBt and Icon sit one level deeper under
	/// Type.
	/// </summary>
	public const string PATH_SSYS_USER_INFO_CLOSE = PATH_SSYS_USER_INFO + "/" + NAME_SSYS_USER_INFO_CLOSE;
    public const string NAME_SSYS_USER_INFO_ATTACKBT = "AttackBt";
    public const string PATH_SSYS_USER_INFO_ATTACKBT = PATH_SSYS_USER_INFO_TYPE + "/" + NAME_SSYS_USER_INFO_ATTACKBT;
    public const string NAME_SSYS_USER_INFO_ICON = "Icon";
    /// <summary>
    /// Icon has a path but no handler in the table.
    /// </summary>
    public const string PATH_SSYS_USER_INFO_ICON = PATH_SSYS_USER_INFO_TYPE + "/" + NAME_SSYS_USER_INFO_ICON;

    /// <summary>
    /// Handlers from two classes share this one table. Keys must be unique, since a repeated path
    /// would make the initializer throw when the class is first used.
    /// </summary>
    public static Hashtable clickEventTable = new Hashtable {
        //主界面
        { PATH_SSYS_CLOSE_BT, new UIStaticEvent.EventHandler(StarSystem.OnCloseBtOnClick) },
        { PATH_SSYS_STARS_BT, new UIStaticEvent.EventHandler(StarSystem.OnStarsBtOnClick) },
        { PATH_SSYS_STARS_BACKBT, new UIStaticEvent.EventHandler(StarSystem.OnStarsBackBtOnClick) },
        { PATH_SSYS_CITYS_1BT, new UIStaticEvent.EventHandler(StarSystem.OnCity1Click) },
        { PATH_SSYS_CITYS_2BT, new UIStaticEvent.EventHandler(StarSystem.OnCity2Click) },
        { PATH_SSYS_CITYS_3BT, new UIStaticEvent.EventHandler(StarSystem.OnCity3Click) },
        { PATH_SSYS_CITYS_4BT, new UIStaticEvent.EventHandler(StarSystem.OnCity4Click) },
        //星系界面
        { PATH_SSYS_STARS_SEACHBT, new UIStaticEvent.EventHandler(StarSystem.OnSeachClick) },
        //添加玩家信息
        { PATH_SSYS_USER_INFO_ATTACKBT, new UIStaticEvent.EventHandler(StarUserInfo.AttackBtOnClick) },
		{ PATH_SSYS_USER_INFO_CLOSE, new UIStaticEvent.EventHandler(StarUserInfo.OnClick) },
    };

}
