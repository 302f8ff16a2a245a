/*
 * Holds this panel's UI hierarchy paths as constants and a table that binds button paths to click
 * handlers. Each PATH constant is built by concatenating its parent PATH with a child NAME, so
 * renaming a NAME changes every path below it, including the keys of clickEventTable.
 */
using System.Collections;
using UnityEngine;

public class UIBuildingShop
{
    public const string NAME_BUILDING_SHOP_PANEL = "BuildingShopPanel";
    /// <summary>
    /// Root of every other path here; all of them are compile-time string constants assembled from
    /// this one.
    /// </summary>
    public const string PATH_BUILDING_SHOP_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel" + "/" + NAME_BUILDING_SHOP_PANEL;

    public const string NAME_BUILDING_RIGHT_PART = "RightPart";
    public const string PATH_BUILDING_RIGHT_PART = PATH_BUILDING_SHOP_PANEL + "/" + NAME_BUILDING_RIGHT_PART;
    public const string NAME_BUILDING_SHOP_CLOSE_BTN = "CloseBtn";
    public const string PATH_BUILDING_SHOP_CLOSE_BTN = PATH_BUILDING_RIGHT_PART + "/" + NAME_BUILDING_SHOP_CLOSE_BTN;

    public const string NAME_BUILDING_MID_PART = "MidPart";
    public const string PATH_BUILDING_MID_PART = PATH_BUILDING_SHOP_PANEL + "/" + NAME_BUILDING_MID_PART;

    public const string NAME_SHOP_CONTENT = "ContentLists";
    public const string PATH_SHOP_CONTENT = PATH_BUILDING_MID_PART + "/" + NAME_SHOP_CONTENT;

    public const string NAME_SHOP_ITEMS_PARENT = "ScrollParent";
    /// <summary>
    /// ScrollParent and ScrollCamera are siblings under ContentLists, and neither appears in
    /// clickEventTable.
    /// </summary>
    public const string PATH_SHOP_ITEMS_PARENT = PATH_SHOP_CONTENT + "/" + NAME_SHOP_ITEMS_PARENT;

    public const string NAME_SHOP_ITEMS_CAMERA = "ScrollCamera";
    public const string PATH_SHOP_ITEMS_CAMERA = PATH_SHOP_CONTENT + "/" + NAME_SHOP_ITEMS_CAMERA;
    
    public const string NAME_BUILDING_SHOP_USER_RES = "UserRes";
    public const string PATH_BUILDING_SHOP_USER_RES = PATH_BUILDING_MID_PART + "/" + NAME_BUILDING_SHOP_USER_RES;

    public const string NAME_BUILDING_LEFT_PART = "LeftPart";
    public const string PATH_BUILDING_LEFT_PART = PATH_BUILDING_SHOP_PANEL + "/" + NAME_BUILDING_LEFT_PART;

    public const string NAME_BUILDING_RES_BTN = "ResBtn";
    public const string PATH_BUILDING_RES_BTN = PATH_BUILDING_LEFT_PART + "/" + NAME_BUILDING_RES_BTN;

    public const string NAME_BUILDING_DEFEND_BTN = "DefendBtn";
    public const string PATH_BUILDING_DEFEND_BTN = PATH_BUILDING_LEFT_PART + "/" + NAME_BUILDING_DEFEND_BTN;

    public const string NAME_BUILDING_ARMY_BTN = "ArmyBtn";
    public const string PATH_BUILDING_ARMY_BTN = PATH_BUILDING_LEFT_PART + "/" + NAME_BUILDING_ARMY_BTN;

    /// <summary>
    /// Keyed by full path string, so a lookup must use exactly these concatenated paths; the four
    /// buttons map to static handlers on BuildingShop, and the table is built once when the class
    /// is initialized.
    /// </summary>
    public static Hashtable clickEventTable = new Hashtable {
        { PATH_BUILDING_RES_BTN, new UIStaticEvent.EventHandler (BuildingShop.OnResBtnClicked) }, 
        { PATH_BUILDING_DEFEND_BTN, new UIStaticEvent.EventHandler (BuildingShop.OnDefendBtnClicked) },
        { PATH_BUILDING_ARMY_BTN, new UIStaticEvent.EventHandler (BuildingShop.OnArmyBtnClicked) },
        { PATH_BUILDING_SHOP_CLOSE_BTN, new UIStaticEvent.EventHandler (BuildingShop.OnCloseBtnClicked) },
    };
}
