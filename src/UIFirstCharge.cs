/*
 * Holds the names and full scene paths of the first-charge panel's children, with each path built
 * by appending names to the panel path. It also holds a table that maps the close and charge
 * button paths to static handlers in FirstCharge. FirstCharge uses the names with Transform.Find
 * under the panel and the paths with UIManager.GetUITransform, so both must match the prefab
 * hierarchy.
 */
using System;
using System.Collections;

public class UIFirstCharge
{
        #region FirstChargePanel面板
        public const string NAME_FIRST_CHARGE_PANEL = "FirstChargePanel";
        /// <summary>
        /// Must equal the parent path given to UIManager.InstantiateToParent in FirstCharge.Init
        /// plus the panel name; otherwise every PATH constant below points at nothing.
        /// </summary>
        public const string PATH_FIRST_CHARGE_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/" + UIFirstCharge.NAME_FIRST_CHARGE_PANEL;

        public const string NAME_FIRST_CHARGE_CLOSE_BTN = "CloseBtn";
        public const string PATH_FIRST_CHARGE_CLOSE_BTN = PATH_FIRST_CHARGE_PANEL + "/" + NAME_FIRST_CHARGE_CLOSE_BTN;

        public const string NAME_FIRST_CHARGE_FEEDBACK_PART = "FeedBack";
        public const string PATH_FIRST_CHARGE_FEEDBACK_PART = PATH_FIRST_CHARGE_PANEL + "/" + NAME_FIRST_CHARGE_FEEDBACK_PART;

        public const string NAME_FIRST_CHARGE_CHARGE_PART = "Charge";
        public const string PATH_FIRST_CHARGE_CHARGE_PART = PATH_FIRST_CHARGE_PANEL + "/" + NAME_FIRST_CHARGE_CHARGE_PART;

        public const string NAME_FIRST_CHARGE_FUNCS_BTN = "FunctionBtn";
        public const string PATH_FIRST_CHARGE_FUNCS_BTN = PATH_FIRST_CHARGE_CHARGE_PART + "/" + NAME_FIRST_CHARGE_FUNCS_BTN;

        public const string NAME_FIRST_CHARGE_CHARGE_BTN = "ChargeBtn";
        public const string PATH_FIRST_CHARGE_CHARGE_BTN = PATH_FIRST_CHARGE_CHARGE_PART + "/" + NAME_FIRST_CHARGE_CHARGE_BTN;

        public const string NAME_FIRST_CHARGE_PRIZE_ROOT = "PrizeList";
        public const string PATH_FIRST_CHARGE_PRIZE_ROOT = PATH_FIRST_CHARGE_CHARGE_PART + "/" + NAME_FIRST_CHARGE_PRIZE_ROOT;

        #endregion

    /// <summary>
    /// Keyed by full path. The function buttons are not listed here, because FirstCharge registers
    /// their handlers at runtime.
    /// </summary>
    public static Hashtable clickEventTable = new Hashtable()
    {

        #region FirstChargePanel面板

        {UIFirstCharge.PATH_FIRST_CHARGE_CLOSE_BTN, new UIStaticEvent.EventHandler(FirstCharge.OnCloseBtnClicked)},
        {UIFirstCharge.PATH_FIRST_CHARGE_CHARGE_BTN, new UIStaticEvent.EventHandler(FirstCharge.OnChargeBtnClicked)},

        #endregion
        
    };

}
