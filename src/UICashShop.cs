/*
 * Holds the names and full scene-hierarchy paths of the cash shop panel's UI objects, and a table
 * that maps clickable button paths to their click handlers. Each path is the object's parent path
 * with its name appended, so the constants must change together when the hierarchy moves. The
 * static constructor fills the table the first time the class's static field is used.
 */
using UnityEngine;
using System.Collections;

public class UICashShop {
    #region 编号资源
    public const string NAME_CASH_SHOP_PANEL = "CashShopPanel";// 面板名字
    /// <summary>
    /// Each PATH constant is the panel path plus the matching NAME, for example the panel path
    /// followed by "/RightPart" for the right part.
    /// </summary>
    public const string PATH_CASH_SHOP_PANEL =
    "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel";
    public const string NAME_CASH_RIGHT_PART = "RightPart";// 面板名字
    public const string PATH_CASH_RIGHT_PART =
    "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/RightPart";
    public const string NAME_CASH_MID_PART = "MidPart";// 面板名字
    public const string PATH_CASH_MID_PART =
    "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart";

    // 关闭按钮
    public const string NAME_CASH_SHOP_CLOSE_BTN = "CloseBtn";  // 关闭按钮
    public const string PATH_CASH_SHOP_CLOSE_BTN =
    "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/CloseBtn";  // 关闭按钮
    // 物品
    public const string NAME_SHOP_CONTENT = "ContentLists";// 商品框
    /// <summary>
    /// ScrollParent, ScrollCamera and LoadingHint are all direct children of ContentLists, so their
    /// paths share this prefix.
    /// </summary>
    public const string PATH_SHOP_CONTENT =
    "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/ContentLists";
    public const string NAME_SHOP_ITEMS_PARENT = "ScrollParent";// 商品框
    public const string PATH_SHOP_ITEMS_PARENT =
    "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/ContentLists/ScrollParent";
    public const string NAME_SHOP_ITEMS_CAMERA = "ScrollCamera";// 商品框相机
    public const string PATH_SHOP_ITEMS_CAMERA =
    "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/ContentLists/ScrollCamera";

    public const string NAME_CASH_LOADING_HINT = "LoadingHint";  //loading
    public const string PATH_CASH_LOADING_HINT =
    "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/ContentLists/LoadingHint";
    // 永恒仙钻
    public const string NAME_CASH_SHOP_USER_RES = "UserRes";// 用户成就点数
    public const string PATH_CASH_SHOP_USER_RES =
    "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/UserRes";

    // 资源按钮
    public const string NAME_CASH_LEFT_PART = "LeftPart";
    public const string PATH_CASH_LEFT_PART =
    "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/LeftPart";
    public const string NAME_CASH_RES_BTN = "ResBtn";
    /// <summary>
    /// The four resource buttons sit under MidPart, not under LeftPart, so their paths do not share
    /// the LeftPart prefix.
    /// </summary>
    public const string PATH_CASH_RES_BTN =
    "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/ResBtn";
    public const string NAME_CASH_PROTECT_BTN = "ProtectBtn";
    public const string PATH_CASH_PROTECT_BTN =
    "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/ProtectBtn";
    public const string NAME_CASH_ARMYFEE_BTN = "ArmyFeeBtn";
    public const string PATH_CASH_ARMYFEE_BTN =
    "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/ArmyFeeBtn";
    public const string NAME_CASH_VIP_BTN = "VIPBtn";
    public const string PATH_CASH_VIP_BTN =
    "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/VIPBtn";
    #endregion
    #region 有关UI的事件声明
    /// <summary>
    /// Keys are full path strings and values are UIStaticEvent.EventHandler delegates; a lookup by
    /// a bare NAME constant finds nothing.
    /// </summary>
    public static Hashtable clickEventTable;
    /// <summary>
    /// Reading const fields does not run this constructor, but the first read of clickEventTable
    /// does.
    /// </summary>
    static UICashShop() {
        // Hashtable.Add throws on a duplicate key, so the five button paths must stay distinct.
        Hashtable clickEventTable_ = new Hashtable();
        clickEventTable_.Add(PATH_CASH_RES_BTN, new UIStaticEvent.EventHandler(CashShop.OnResBtnClicked));
        clickEventTable_.Add(PATH_CASH_PROTECT_BTN, new UIStaticEvent.EventHandler(CashShop.OnProtectBtnClicked)); ;
        clickEventTable_.Add(PATH_CASH_ARMYFEE_BTN, new UIStaticEvent.EventHandler(CashShop.OnArmyFeeBtnClicked));
        // The VIP button's path is routed to CashShop.OnTimeBtnClicked.
        clickEventTable_.Add(PATH_CASH_VIP_BTN, new UIStaticEvent.EventHandler(CashShop.OnTimeBtnClicked));
        clickEventTable_.Add(PATH_CASH_SHOP_CLOSE_BTN, new UIStaticEvent.EventHandler(CashShop.OnCloseBtnClicked));
        // The field is set only after all five entries are added.
        clickEventTable = clickEventTable_;
    }
    #endregion
}
