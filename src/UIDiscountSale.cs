/*
 * Holds the absolute hierarchy names and paths for the discount-sale panel, along with a click
 * table that maps the close, pick and buy button paths to DiscountSale handlers. The draw button
 * has no entry in this table, because DiscountSale registers that button itself.
 */
using System.Collections;

public class UIDiscountSale : UnityEngine.MonoBehaviour
{
    public const string NAME_DISCOUNT_SALE_PANEL = "DiscountSalePanel";
    /// <summary>
    /// This path must match DiscountSale.Init, which instantiates the panel as DiscountSalePanel
    /// under StretchPanel.
    /// </summary>
    public const string PATH_DISCOUNT_SALE_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/DiscountSalePanel";

    public const string NAME_DISCOUNT_CLOSE_BTN = "CloseBtn";
    public const string PATH_DISCOUNT_CLOSE_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/DiscountSalePanel/CloseBtn";

    public const string NAME_DISCOUNT_BUY_PART = "BuyGoods";
    public const string PATH_DISCOUNT_BUY_PART = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/DiscountSalePanel/BuyGoods";

    public const string NAME_DISCOUNT_BUY_BTN = "BuyBtn";
    public const string PATH_DISCOUNT_BUY_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/DiscountSalePanel/BuyGoods/BuyBtn";

    public const string NAME_DISCOUNT_DRAW_PART = "DrawDiscount";
    public const string PATH_DISCOUNT_DRAW_PART = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/DiscountSalePanel/DrawDiscount";

    public const string NAME_DISCOUNT_DRAW_BTN = "DrawBtn";
    /// <summary>
    /// This path matches the DRAW_BTN_PATH that DiscountSale passes directly to
    /// UIEventManager.RegisterClickEvent.
    /// </summary>
    public const string PATH_DISCOUNT_DRAW_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/DiscountSalePanel/DrawDiscount/DrawBtn";

    public const string NAME_DISCOUNT_BOTTOM_PART = "Bottom";
    public const string PATH_DISCOUNT_BOTTOM_PART = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/DiscountSalePanel/Bottom";


    public const string NAME_DISCOUNT_PICK_BTN = "PickBtn";
    public const string PATH_DISCOUNT_PICK_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/DiscountSalePanel/Bottom/PickBtn";

    // click event table
    public static Hashtable clickEventTable = null;

    /// <summary>
    /// Runs once, before the first use of any static member of the class; a duplicate path would
    /// make Hashtable.Add throw.
    /// </summary>
    static UIDiscountSale()
    {
        Hashtable result = new Hashtable();

        result.Add(PATH_DISCOUNT_CLOSE_BTN, new UIStaticEvent.EventHandler(DiscountSale.OnCloseBtnClicked));
        result.Add(PATH_DISCOUNT_PICK_BTN, new UIStaticEvent.EventHandler(DiscountSale.OnPickBtnClicked));
        result.Add(PATH_DISCOUNT_BUY_BTN, new UIStaticEvent.EventHandler(DiscountSale.OnBuyBtnClicked));

        clickEventTable = result;
    }
}
