/*
 * Holds the absolute hierarchy names and paths for the charge-rewards panel, along with a click
 * table that maps the charge and close button paths to ChargeRewards handlers. The static
 * constructor builds that table on first access of the class.
 */
using System.Collections;

public class UIChargeRewards
{
    // name path
    public const string NAME_CHARGE_REWARDS_PANEL = "ChargeRewardsPanel";
    /// <summary>
    /// The paths are absolute and assume the panel sits under StretchPanel with the name
    /// NAME_CHARGE_REWARDS_PANEL, which is how ChargeRewards.Init instantiates it.
    /// </summary>
    public const string PATH_CHARGE_REWARDS_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ChargeRewardsPanel";

    public const string NAME_CHARGE_REWARDS_CHARGE_BTN = "ChargeBtn";
    public const string PATH_CHARGE_REWARDS_CHARGE_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ChargeRewardsPanel/ChargeBtn";

    public const string NAME_CHARGE_REWARDS_CLOSE_BTN = "CloseBtn";
    public const string PATH_CHARGE_REWARDS_CLOSE_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ChargeRewardsPanel/CloseBtn";

    public const string NAME_CHARGE_REWARDS_END_TIME = "EndTime";
    public const string PATH_CHARGE_REWARDS_END_TIME = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ChargeRewardsPanel/EndTime";

    public const string NAME_CHARGE_REWARDS_CHARGE_COUNT = "ChargeCount";
    public const string PATH_CHARGE_REWARDS_CHARGE_COUNT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ChargeRewardsPanel/ChargeCount";

    public const string NAME_REWARDS_CONTENT = "ContentLists";
    public const string PATH_REWARDS_CONTENT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ChargeRewardsPanel/ContentLists";

    public const string NAME_REWARD_ITEMS_PARENT = "ScrollParent";
    /// <summary>
    /// Parent of the instantiated reward rows; InitRewardsItems creates its children under this
    /// path.
    /// </summary>
    public const string PATH_REWARD_ITEMS_PARENT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ChargeRewardsPanel/ContentLists/ScrollParent";

    public const string NAME_REWARD_ITEMS_CAMERA = "ScrollCamera";
    public const string PATH_REWARD_ITEMS_CAMERA = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ChargeRewardsPanel/ContentLists/ScrollCamera";

    // click event table
    public static Hashtable clickEventTable = null;

    /// <summary>
    /// Runs once, before the first use of any static member of the class. Hashtable.Add throws on a
    /// duplicate key, so each path may be added only once.
    /// </summary>
    static UIChargeRewards()
    {
        Hashtable result = new Hashtable();

        result.Add(PATH_CHARGE_REWARDS_CHARGE_BTN, new UIStaticEvent.EventHandler(ChargeRewards.OnChargeBtnClicked));

        result.Add(PATH_CHARGE_REWARDS_CLOSE_BTN, new UIStaticEvent.EventHandler(ChargeRewards.OnCloseBtnClicked));

        clickEventTable = result;
    }
}
