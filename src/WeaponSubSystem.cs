/*
 * Base for the weapon sub-system panels: a subclass supplies the prefab path and object name, Open
 * shows the existing panel or creates it under PATH_SYSTEM, and Close destroys it and clears
 * panelTr so the next Open builds it anew. CreateSubSystem turns a main-panel button name into the
 * matching panel object and returns null for any other name.
 */
using UnityEngine;

public abstract class WeaponSubSystem
{
    protected Transform panelTr;

    public abstract string GetPrefabPath();

    public abstract string GetName();

    public virtual void Open()
    {
        if (panelTr != null)
        {
            panelTr.gameObject.SetActive(true);
        }
        else
        {
            panelTr = UIManager.GetOrCreateUI(UIWeapon.PATH_SYSTEM, GetName(), GetPrefabPath());
        }
    }

    public virtual void Close()
    {
        if (panelTr != null)
        {
            UIManager.DestoryUI(panelTr);
            panelTr = null;
        }
    }

    /// <summary>
    /// Does nothing by default; subclasses act on the codes they handle.
    /// </summary>
    public virtual void Refresh(SubSystemRefreshCode code, object args = null)
    {
    }

    public static void ShowTips(string msg)
    {
        TinyTip.ShowTips(msg);
    }


    public static WeaponSubSystem CreateSubSystem(string name)
    {
        WeaponSubSystem system = null;

        switch (name)
        {
            case UIWeapon.NAME_SYSTEM_SHOP:
                system = new WeaponShop();
                break;
            case UIWeapon.NAME_SYSTEM_ARM:
                system = new WeaponArm();
                break;
            case UIWeapon.NAME_SYSTEM_STRENGTHEN:
                system = new WeaponStrengthen();
                break;
            case UIWeapon.NAME_SYSTEM_LIB:
                system = new WeaponLib();
                break;
            default:
                system = null;
                break;
        }

        return system;
    }
}
