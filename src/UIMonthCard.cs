/*
 * PATH_MONTH_CARD_PANEL is the stretch panel path plus NAME_MONTH_CARD_PANEL, and each button path
 * adds its node name to it. clickEventTable pairs the close, charge and pick button paths with
 * MonthCard's static handlers.
 */
using System.Collections;

/// <summary>
/// Scene paths of the month card panel and the click handlers of its buttons.
/// </summary>
public class UIMonthCard
{
    public const string NAME_MONTH_CARD_PANEL = "MonthCardPanel";
    public const string PATH_MONTH_CARD_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel" + "/" + NAME_MONTH_CARD_PANEL;

    public const string PATH_MONTH_CARD_CLOSE_BTN = PATH_MONTH_CARD_PANEL + "/CloseBtn";
    public const string PATH_MONTH_CARD_CHARGE_BTN = PATH_MONTH_CARD_PANEL + "/ChargeBtn";
    public const string PATH_MONTH_CARD_PICK_BTN = PATH_MONTH_CARD_PANEL + "/PickBtn";

    /// <summary>
    /// This is a static field, so the table is built once, when UIMonthCard is first used.
    /// </summary>
    public static Hashtable clickEventTable = new Hashtable {
        { PATH_MONTH_CARD_CLOSE_BTN, new UIStaticEvent.EventHandler(MonthCard.OnCloseBtnClicked) },
        { PATH_MONTH_CARD_CHARGE_BTN, new UIStaticEvent.EventHandler(MonthCard.OnChargeBtnClicked) },
        { PATH_MONTH_CARD_PICK_BTN, new UIStaticEvent.EventHandler(MonthCard.OnPickBtnClicked) },
    };
}
