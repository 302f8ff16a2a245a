/// <summary>
/// UIStarCraftFund.cs
/// 星际基金
/// </summary>
public class UiStarCraftFund {
    /// <summary>
    /// The name given to the instantiated panel; the PATH constants below assume the panel sits
    /// directly under the stretch panel root.
    /// </summary>
    public const string NAME_STARCRAFTFUND_PANEL = "StarcraftFundPanel";
    public const string PATH_STARCRAFTFUND_PANEL = UIManager.PATH_UI_STRETCH_PANEL + "/" + NAME_STARCRAFTFUND_PANEL;

    public const string NAME_STARCRAFTFUNDPANEL_CLOSE_BTN = "CloseBtn";
    /// <summary>
    /// The panel registers its close click by this full path, while its other children are found
    /// relative to the panel through the NAME constants.
    /// </summary>
    public const string PATH_STARCRAFTFUNDPANEL_CLOSE_BTN = PATH_STARCRAFTFUND_PANEL + "/" + NAME_STARCRAFTFUNDPANEL_CLOSE_BTN;

    public const string NAME_STARCRAFTFUNDPANEL_LABEL = "Labels";
    public const string PATH_STARCRAFTFUNDPANEL_LABEL_DESC = PATH_STARCRAFTFUND_PANEL + "/" + NAME_STARCRAFTFUNDPANEL_LABEL + "/Desc";

    public const string NAME_STARCRAFT_PURCHASE_BTN = "PurchaseFund";
    public const string PATH_STARCRAFT_PURCHASE_BTN = PATH_STARCRAFTFUND_PANEL + "/Buttons/" + NAME_STARCRAFT_PURCHASE_BTN;

    public const string NAME_STARCRAFT_CHARGE_BTN = "Charge";
    public const string PATH_STARCRAFT_CHARGE_BTN = PATH_STARCRAFTFUND_PANEL + "/Buttons/" + NAME_STARCRAFT_CHARGE_BTN;

    public const string NAME_STARCRAFT_CONTENT_LIST = "ContentLists";
    public const string PATH_STARCRAFT_CONTENT_LIST = PATH_STARCRAFTFUND_PANEL + "/" + NAME_STARCRAFT_CONTENT_LIST;

    public const string NAME_STARCRAFT_SCROLL_PARENT = "ScrollParent";
    /// <summary>
    /// Item rows are instantiated under this full path, each placed 85 units below the one before.
    /// </summary>
    public const string PATH_STARCRAFT_SCROLL_PARENT = PATH_STARCRAFT_CONTENT_LIST + "/" + NAME_STARCRAFT_SCROLL_PARENT;

    /// <summary>
    /// Resource paths of the panel and row prefabs, passed to UIManager.InstantiateToParent.
    /// </summary>
    public const string STARCRAFT_FUND_PANEL_PREFABE_PATH = "UI/StarCraftFund/StarcraftFundPanel";
    public const string STARCRAFT_FUND_ITEM_PREFABE_PATH = "UI/StarCraftFund/StarcraftFundItem";
}
