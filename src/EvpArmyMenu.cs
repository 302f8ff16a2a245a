using UnityEngine;

/// <summary>
/// Command menu of the wave-defence fight: sets the stance of the selected defenders. The fight is
/// simulated here, so the stance is only set on the soldiers and not sent to the server.
/// </summary>
public class EvpArmyMenu
{
    private static Transform menuTransform;

    public static void Open()
    {
        if (menuTransform == null)
        {
            menuTransform = UIManager.GetOrCreateUI("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", UIEvpArmyMenu.NAME_ARMY_MENU, UIEvpArmyMenu.ARMY_MENU_PREFAB);
        }
        menuTransform.gameObject.SetActive(true);
    }

    public static void Close()
    {
        if (menuTransform != null)
        {
            menuTransform.gameObject.SetActive(false);
        }
    }

    static void SetSelectedState(SoldierCommandState state, string stateName)
    {
        foreach (Soldier soldier in SelectArmy.GetSelectedSoldiers())
        {
            soldier.SetCommandState(state);
        }
        HintMsg.ShowMsg(string.Format(" [00FFFF]{0}[-]", stateName));
    }

    public static void OnBtnWaitCommand(object args)
    {
        SetSelectedState(SoldierCommandState.WaitCommand, "待命，射程1.5倍范围内反击敌人。");
    }

    public static void OnBtnDefense(object args)
    {
        SetSelectedState(SoldierCommandState.Defense, "防御，反击入侵敌人，不追出警戒区。");
    }

    public static void OnBtnAttack(object args)
    {
        SetSelectedState(SoldierCommandState.Attack, "攻击，反击入侵敌人，不死不休。");
    }

    public static void OnBtnCancel(object args)
    {
        EvpArmy.UnselectAllSoldiers();
        Close();
    }

    public static void Clear()
    {
        if (menuTransform != null)
        {
            Object.Destroy(menuTransform.gameObject);
            menuTransform = null;
        }
    }
}
