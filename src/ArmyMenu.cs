/*
 * Shows a four-button command menu for the selected soldiers in the city and sends their chosen
 * behaviour to the server. Open and Close share one static menu transform and an isopen flag,
 * which decides between playing the hide animation and simply deactivating. Each command button
 * maps every selected soldier's server id to one state value, sends that map over RPC, shows a
 * hint, and flashes a range circle. The flash uses one AttackCircleDestoryer that is added to the
 * menu object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ArmyMenu : MonoBehaviour
{
    /// <summary>
    /// Added to the menu object on the first command and reused. If Clear destroys the menu,
    /// Unity's null check makes this reference compare as null, so the next command adds a new
    /// component.
    /// </summary>
    public static AttackCircleDestoryer effect = null;

    private static Transform menuTransform;
    private static Vector3 tweenFromPos = new Vector3(0f, -250f, 0f);
    private static Vector3 tweenToPos = new Vector3(0f, 0f, 0f);

    public const float EFFECT_DURATION = 1.5f;

    /// <summary>
    /// True from Open until the next animated Close. A Close while this is false just deactivates
    /// the menu without animation.
    /// </summary>
    private static bool isopen = false;

    /// <summary>
    /// Does nothing outside the city. Creates the menu once and reuses it, resets its position, and
    /// plays the show clip at double speed. It then starts the four button effects with increasing
    /// arguments, from 0.05 and 2 up to 0.20 and 8.
    /// </summary>
    public static void Open()
    {
        if (!Main.IsInCity())
        {
            return;
        }

        MainInfo.HideMainCtrl();
        SundriesUI.Close();

        MainInfo.SetChatBtnActive(false);

        if (menuTransform == null)
        {
            menuTransform = UIManager.GetOrCreateUI("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "ArmyMenu", "UI/Panels/ArmyMenu");
        }

        menuTransform.gameObject.SetActive(true);
        menuTransform.localPosition = tweenToPos;

        //慢的太让人受不了了，三种动画正好没用给它们加速
        menuTransform.gameObject.animation["uipanelhidein05"].speed = 2f;
        menuTransform.gameObject.animation["uipanelshowin05"].speed = 2f;
        // Stopping first restarts the show clip even if the hide clip is still playing.
        menuTransform.gameObject.animation.Stop();
        menuTransform.gameObject.animation.Play("uipanelshowin05");

        menuTransform.Find("Btn1").gameObject.GetComponent<ArmyButton>().PlayEffect(0.05f, 2f);
        menuTransform.Find("Btn2").gameObject.GetComponent<ArmyButton>().PlayEffect(0.10f, 4f);
        menuTransform.Find("Btn3").gameObject.GetComponent<ArmyButton>().PlayEffect(0.15f, 6f);
        menuTransform.Find("Btn4").gameObject.GetComponent<ArmyButton>().PlayEffect(0.20f, 8f);

        isopen = true;
    }

    /// <summary>
    /// An animated close does not deactivate the object itself. A second Close, with isopen already
    /// false, deactivates it.
    /// </summary>
    public static void Close()
    {
        if (menuTransform == null)
        {
            return;
        }

        if (isopen == false)
        {
            menuTransform.gameObject.SetActive(false);
            return;
        }
        isopen = false;

        menuTransform.gameObject.animation.Stop();
        menuTransform.gameObject.animation.Play("uipanelhidein05");

        menuTransform.Find("Btn1").gameObject.GetComponent<ArmyButton>().DePlayEffect();
        menuTransform.Find("Btn2").gameObject.GetComponent<ArmyButton>().DePlayEffect();
        menuTransform.Find("Btn3").gameObject.GetComponent<ArmyButton>().DePlayEffect();
        menuTransform.Find("Btn4").gameObject.GetComponent<ArmyButton>().DePlayEffect();

        MainInfo.SetChatBtnActive(true);
    }

    /// <summary>
    /// Builds a serverId-to-state map for every selected soldier, so repeated ids keep one entry.
    /// With no selection, the map is empty and is still sent.
    /// </summary>
    static Dictionary<string, int> SetSelectedState(SoldierCommandState state)
    {
        List<Soldier> soldiers = SelectArmy.GetSelectedSoldiers();
        Dictionary<string, int> ret = new Dictionary<string, int>();
        foreach (Soldier soldier in soldiers)
        {
            ret[soldier.ServerId] = (int)state;
        }
        return ret;
    }

    static void ShowSetStateMsg(string stateName)
    {
        string info = string.Format("[00FFFF]{0}[-]", stateName);
        HintMsg.ShowMsg(" " + info);
    }

    /// <summary>
    /// These command handlers need the menu created by Open, because the effect component is
    /// attached to it. Wait shows the selected units' attack range, while Defense and Attack show
    /// the radar circle.
    /// </summary>
    public static void OnBtnWaitCommand(object args)
    {
        Dictionary<string, int> stateMap = SetSelectedState(SoldierCommandState.WaitCommand);
        C2SSetArmyState(stateMap);
        ShowSetStateMsg("待命，射程1.5倍范围内反击敌人。");
        if (effect == null)
        {
            effect = menuTransform.gameObject.AddComponent<AttackCircleDestoryer>();
        }
        effect.PlayEffect(SelectArmy.ShowSelectedAttackRange(3f), EFFECT_DURATION);
    }

    public static void OnBtnDefense(object args)
    {
        Dictionary<string, int> stateMap = SetSelectedState(SoldierCommandState.Defense);
        C2SSetArmyState(stateMap);
        ShowSetStateMsg("防御，反击入侵敌人，不追出警戒区。");
        if (effect == null)
        {
            effect = menuTransform.gameObject.AddComponent<AttackCircleDestoryer>();
        }
        effect.PlayEffect(ShowWarningCircle(), EFFECT_DURATION);
    }

    public static void OnBtnAttack(object args)
    {
        Dictionary<string, int> stateMap = SetSelectedState(SoldierCommandState.Attack);
        C2SSetArmyState(stateMap);
        ShowSetStateMsg("攻击，反击入侵敌人，不死不休。");
        if (effect == null)
        {
            effect = menuTransform.gameObject.AddComponent<AttackCircleDestoryer>();
        }
        effect.PlayEffect(ShowWarningCircle(), EFFECT_DURATION);
    }

    /// <summary>
    /// Clones the radar prefab at a fixed point and scales it by the radar size. With no b1011
    /// building the size is 0, which shrinks the circle to zero scale.
    /// </summary>
    public static GameObject ShowWarningCircle()
    {
        GameObject attackCircle = AssetManager.Clone(AssetManager.GetAsset("Colliders/FightRadar.prefab"));
        attackCircle.transform.localPosition = new Vector3(25, 0.1f, 25);
        attackCircle.transform.localScale *= GetRadarSize();
        return attackCircle;
    }

    /// <summary>
    /// Looks up the size with the level of the first b1011 building in the list.
    /// </summary>
    public static int GetRadarSize()
    {
        if (CityBuildingCtrl.Instance.TypedBuildings.ContainsKey("b1011"))
        {
            List<BuildingBase> blist = CityBuildingCtrl.Instance.TypedBuildings["b1011"];
            return Convert.ToInt32(RadarSizeData.GetValueByKey(blist[0].Level, "size"));
        }
        else
        {
            return 0;
        }
    }

    public static void OnBtnCancel(object args)
    {
        SelectArmy.UnselectAllSoldiers();
        Close();
    }

    /// <summary>
    /// Wraps the map in a one-element argument list for the set-soldier-state RPC. A null map is
    /// logged and not sent.
    /// </summary>
    public static void C2SSetArmyState(Dictionary<string, int> stateMap)
    {
        if (stateMap == null)
        {
            UtilLog.LogError("passed empty soldier state map when c2s");
            return;
        }
        List<object> args = new List<object>();
        args.Add(stateMap);
        TcpRpc.Call(RpcDispatch.RPC_SERVER_SET_SOLDIER_STATE, args);
    }

    /// <summary>
    /// Destroys the menu object but keeps isopen. Unity's null check on the destroyed transform
    /// makes the next Open create the menu again.
    /// </summary>
    public static void Clear()
    {
        if (menuTransform != null)
        {
            UnityEngine.Object.Destroy(menuTransform.gameObject);
        }
    }

    /// <summary>
    /// Closes the menu when a UI event comes from any object whose full path starts with the info
    /// panel's path.
    /// </summary>
    public static void OnUIButtonClicked(UIEventSender evtSender)
    {
        const string infoPanelPath = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel";
        if (evtSender.GetEventFullName().StartsWith(infoPanelPath))
        {
            Close();
        }
    }
}
