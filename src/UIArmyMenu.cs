/*
 * Maps the full UI paths of the army menu's four buttons to the matching ArmyMenu click handlers,
 * stored in clickEventTable by the static constructor. Each PATH constant is the menu root path
 * followed by the button's NAME constant, which is relative to the menu.
 */
using System.Collections;

public class UIArmyMenu
{
    public const string NAME_ARMY_MENU = "ArmyMenu";
    public const string PATH_ARMY_MENU = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyMenu";
    public const string ARMY_MENU_PREFAB = "UI/Panels/ArmyMenu";

    public const string NAME_WAIT_COMMAND = "Btn1/Btn_1_WaitCmd";
    public const string PATH_WAIT_COMMAND = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyMenu/Btn1/Btn_1_WaitCmd";

    public const string NAME_DEFENSE = "Btn2/Btn_2_Defense";
    public const string PATH_DEFENSE = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyMenu/Btn2/Btn_2_Defense";

    public const string NAME_ATTACK = "Btn3/Btn_3_Attack";
    public const string PATH_ATTACK = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyMenu/Btn3/Btn_3_Attack";

    public const string NAME_CANCEL = "Btn4/Btn_4_Cancel";
    public const string PATH_CANCEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyMenu/Btn4/Btn_4_Cancel";

    #region public fields

    public static Hashtable clickEventTable = null;

    #endregion

    /// <summary>
    /// Runs before the first use of clickEventTable; reading only the constants does not trigger
    /// it, because C# compiles constants in at each use. Hashtable.Add throws on a repeated key, so
    /// the four paths must stay distinct.
    /// </summary>
    static UIArmyMenu()
    {
        Hashtable table = new Hashtable();

        table.Add(PATH_WAIT_COMMAND, new UIStaticEvent.EventHandler(ArmyMenu.OnBtnWaitCommand));
        table.Add(PATH_DEFENSE, new UIStaticEvent.EventHandler(ArmyMenu.OnBtnDefense));
        table.Add(PATH_ATTACK, new UIStaticEvent.EventHandler(ArmyMenu.OnBtnAttack));
        table.Add(PATH_CANCEL, new UIStaticEvent.EventHandler(ArmyMenu.OnBtnCancel));

        clickEventTable = table;
    }
}
