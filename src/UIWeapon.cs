/*
 * Holds the prefab paths, object names and full scene-hierarchy paths of the weapon panels and of
 * the buttons on the main weapon panel, and builds a table from button path to click handler.
 * Sub-system panels are parented under PATH_SYSTEM and their names match what each panel's GetName
 * returns. The NAME_SYSTEM_* button names double as the case labels that
 * WeaponSubSystem.CreateSubSystem switches on, so renaming a scene object means changing the
 * matching constant too.
 */
using UnityEngine;
using System;
using System.Collections;

public class UIWeapon
{
    /// <summary>
    /// PREFAB_STRENGTHEN and PREFAB_STRENGTHEN_EXECUTE hold the same strings that WeaponStrengthen
    /// and WeaponStrengthenExecute return from GetPrefabPath, so a change here must be mirrored
    /// there.
    /// </summary>
    public const string PREFAB_WEAPON_SYSTEM        = "UI/Weapon/WeaponSystem";
    public const string PREFAB_SHOP                 = "UI/Weapon/WeaponShop";
    public const string PREFAB_ARM                  = "UI/Weapon/WeaponArm";
    public const string PREFAB_ARM_CHOOSE           = "UI/Weapon/WeaponArmChoose";
    public const string PREFAB_STRENGTHEN           = "UI/Weapon/WeaponStrengthen";
    public const string PREFAB_STRENGTHEN_EXECUTE   = "UI/Weapon/WeaponStrengthenExecute";
    public const string PREFAB_LIB                  = "UI/Weapon/WeaponLib";

    public const string NAME_SYSTEM                      = "WeaponSystem";
    /// <summary>
    /// Parent path for every sub-system panel: WeaponSubSystem.Open passes it to
    /// UIManager.GetOrCreateUI, and each PATH_* below is this path plus the object name.
    /// </summary>
    public const string PATH_SYSTEM                      = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/WeaponSystem";

    public const string NAME_SYSTEM_CLOSE                = "BtnClose";
    public const string PATH_SYSTEM_CLOSE                = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/WeaponSystem/BtnClose";

    /// <summary>
    /// Each button name from here down to NAME_SYSTEM_LIB is matched by a case in
    /// WeaponSubSystem.CreateSubSystem, which builds the panel class for that button.
    /// </summary>
    public const string NAME_SYSTEM_SHOP                 = "BtnShop";
    public const string PATH_SYSTEM_SHOP                 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/WeaponSystem/BtnShop";

    public const string NAME_SYSTEM_ARM                  = "BtnArm";
    public const string PATH_SYSTEM_ARM                  = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/WeaponSystem/BtnArm";

    public const string NAME_SYSTEM_STRENGTHEN           = "BtnStrengthen";
    public const string PATH_SYSTEM_STRENGTHEN           = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/WeaponSystem/BtnStrengthen";

    public const string NAME_SYSTEM_LIB                  = "BtnLib";
    public const string PATH_SYSTEM_LIB                  = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/WeaponSystem/BtnLib";



    public const string NAME_SHOP                        = "WeaponShop";
    public const string PATH_SHOP                        = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/WeaponSystem/WeaponShop";

    public const string NAME_ARM                         = "WeaponArm";
    public const string PATH_ARM                         = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/WeaponSystem/WeaponArm";

    public const string NAME_ARM_CHOOSE                  = "WeaponArmChoose";
    public const string PATH_ARM_CHHOSE                  = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/WeaponSystem/WeaponArmChoose";

    public const string NAME_STRENGTHEN                  = "WeaponStrengthen";
    public const string PATH_STRENGTHEN                  = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/WeaponSystem/WeaponStrengthen";

    public const string NAME_STRENGTHEN_EXECUTE          = "WeaponStrengthenExecute";
    public const string PATH_STRENGTHEN_EXECUTE          = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/WeaponSystem/WeaponStrengthenExecute";

    public const string NAME_LIB                         = "WeaponLib";
    public const string PATH_LIB                         = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/WeaponSystem/WeaponLib";

    /// <summary>
    /// Maps a full button path to the handler for a click on it; filled once by the static
    /// constructor.
    /// </summary>
    public static Hashtable clickEventTable;

    /// <summary>
    /// Consts are compiled into their callers, so reading them does not run this constructor; the
    /// first access to clickEventTable does. Hashtable.Add throws on a repeated key, so each path
    /// added must be distinct.
    /// </summary>
    static UIWeapon()
    {
        Hashtable table = new Hashtable();
        table.Add(PATH_SYSTEM_CLOSE,        new UIStaticEvent.EventHandler(WeaponSystem.OnClickClose));
        // The four sub-system buttons share OnClickOpenSubSystem; only the key path differs
        // between these entries.
        table.Add(PATH_SYSTEM_SHOP,         new UIStaticEvent.EventHandler(WeaponSystem.OnClickOpenSubSystem));
        table.Add(PATH_SYSTEM_ARM,          new UIStaticEvent.EventHandler(WeaponSystem.OnClickOpenSubSystem));
        table.Add(PATH_SYSTEM_STRENGTHEN,   new UIStaticEvent.EventHandler(WeaponSystem.OnClickOpenSubSystem));
        table.Add(PATH_SYSTEM_LIB,          new UIStaticEvent.EventHandler(WeaponSystem.OnClickOpenSubSystem));
        clickEventTable = table;
    }
}
