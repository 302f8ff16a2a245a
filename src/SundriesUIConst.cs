/*
 * Holds the names and full scene paths of the sundries menu and its buttons, plus a click table
 * keyed by path. Only the inner remove button is registered, routing its clicks to
 * SundriesUI.OnRemoveBtnClick; the cancel paths have no handler here.
 */
using System.Collections;

public class SundriesUIConst {
    public const string PATH_PREFAB_SUNDRIES_MENU = "UI/Panels/SundriesMenu";
    public const string NAME_SUNDRIES_MENU = "SundriesMenu";
    public const string PATH_SUNDRIES_MENU = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SundriesMenu";
    public const string NAME_SUNDRIES_CANCEL = "Btn_Cancel";
    public const string PATH_SUNDRIES_CANCEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SundriesMenu/Btn_Cancel";
    public const string NAME_SUNDRIES_BTN_CANCEL = "Btn_4_Cancel";
    public const string PATH_SUNDRIES_BTN_CANCEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SundriesMenu/Btn_Cancel/Btn_4_Cancel";
    public const string NAME_SUNDRIES_REMOVE = "Btn_Remove";
    public const string PATH_SUNDRIES_REMOVE = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SundriesMenu/Btn_Remove";
    public const string NAME_SUNDRIES_BTN_REMOVE = "Btn_3_Remove";
    public const string PATH_SUNDRIES_BTN_REMOVE = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SundriesMenu/Btn_Remove/Btn_3_Remove";

    public static Hashtable clickEventTable = new Hashtable {
        { PATH_SUNDRIES_BTN_REMOVE, new UIStaticEvent.EventHandler( SundriesUI.OnRemoveBtnClick)},
    };
}
