/*
 * Shows a panel with one soldier's stats, the gain at its next level and its model, and tears the
 * panel down again. Open builds the panel on first use through Init, fills it through UpdateInfo
 * and stores a close callback; Close runs that callback, then Clear releases everything. Every
 * lookup goes through static transforms and the static _instance, so Init must run before
 * UpdateInfo and only one panel exists at a time. Progress bars compare a level's stats with the
 * same type's max level, whose id GetMaxSoldierId builds.
 */
using System.Collections.Generic;
using UnityEngine;
using Sword;

public class SoldierInfoCtrl : MonoBehaviour
{
    public delegate void CloseCallBack(System.Object args);

    /// <summary>
    /// Root of the panel; null until Init runs and again after Clear, which is how Open decides to
    /// rebuild it.
    /// </summary>
    static Transform rootTr = null;
    /// <summary>
    /// Model cloned under the panel's Soldier node; UpdateInfo destroys the previous one before
    /// cloning the next.
    /// </summary>
    static Transform soldierModelTr;
    static Transform titleTr;
    Transform contentsTr;
    static Transform markTr;
    public static SoldierInfoCtrl _instance;
    /// <summary>
    /// Set on every Open and invoked by Close with callBackArgs.
    /// </summary>
    CloseCallBack closeCallBack;
    System.Object callBackArgs;
    static Dictionary<string, int> vy;

    /// <summary>
    /// Opens the MainInfo_JustOpen view and closes BuildingMenu first. A null or destroyed rootTr
    /// makes it build the panel, while after Hide the existing panel is reused and only refilled.
    /// </summary>
    public static void Open(string soldierId, CloseCallBack callback, System.Object args)
    {
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
        BuildingMenu.Close();

        if (!rootTr)
        {
            Init();
        }

        UpdateInfo(soldierId);
        rootTr.gameObject.SetActive(true);
        _instance.closeCallBack = callback;
        _instance.callBackArgs = args;

        WeaponInfo.Open(UtilString.GetTypeFromId(soldierId));
    }

    public static void Close()
    {
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
        // The callback runs before Clear, while _instance still holds it and its args.
        _instance.closeCallBack(_instance.callBackArgs);
        Clear();

        WeaponInfo.Clear();
    }

    public static void Clear()
    {
        // Returns at once when no panel exists, so repeated Clear calls do nothing.
        if (_instance == null)
        {
            return;
        }
        titleTr = null;
        if (_instance != null)
        {
            _instance.contentsTr = null;
        }

        markTr = null;
        soldierModelTr = null;
        _instance = null;
        // Destroys the panel through UIManager; with rootTr reset to null the next Open runs Init
        // again.
        UIManager.DestoryUI(rootTr);
        rootTr = null;

        if (soldierModelTr)
        {
            UIManager.DestoryUI(soldierModelTr);
            soldierModelTr = null;
        }

        WeaponInfo.Clear();
    }

    /// <summary>
    /// Only deactivates the panel and keeps every reference, so the next Open skips Init and
    /// refills the same objects.
    /// </summary>
    public static void Hide()
    {
        if (rootTr == null)
        {
            return;
        }
        rootTr.gameObject.SetActive(false);
    }

    public static void OnCloseBtnClicked(UIEventSender evts)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        // Closing goes through ViewMgr rather than Close; this is the handler
        // UISoldierInfo.clickEventTable pairs with the close button.
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.SoldierInfoCtrl);
    }

    static void Init()
    {
        // The panel is instantiated under StretchPanel with the name UISoldierInfo expects, so the
        // absolute paths it defines resolve; the lookups below must come after this instantiation.
        string path = "UI/SoldierInfo/SoldierInfoPanel";
        rootTr = UIManager.InstantiateToParent(path, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", UISoldierInfo.NAME_SOLDIER_INFO_PANEL);
        _instance = rootTr.gameObject.AddComponent<SoldierInfoCtrl>();
        titleTr = UIManager.GetUITransform(UISoldierInfo.PATH_SOLDIER_INFO_TITLE);
        _instance.contentsTr = UIManager.GetUITransform(UISoldierInfo.PATH_SOLDIER_INFO_CONTENT);
        markTr = UIManager.GetUITransform(UISoldierInfo.PATH_SOLDIER_INFO_MARK);
    }

    /// <summary>
    /// Reads each stat for this soldier and for the next-level id, then writes labels and bars.
    /// Where the two values differ the Plus label shows the gain, e.g. hp 120 and next-level 150
    /// give "+30"; at max level the next id equals this one, so the values match and the Plus
    /// labels are empty.
    /// </summary>
    static void UpdateInfo(string soldierId)
    {
        string name1 = ArmyNatureInfo.GetName(soldierId);
        string lv = UtilString.GetLevelFromId(soldierId).ToString();
        string hp = ArmyNatureInfo.GetHp(soldierId).ToString();
        string hp1 = ArmyNatureInfo.GetHp(GetNextLevelSoldierId(soldierId)).ToString();
        string defend = ArmyNatureInfo.GetDefense(soldierId).ToString();
        string defend1 = ArmyNatureInfo.GetDefense(GetNextLevelSoldierId(soldierId)).ToString();
        string attackInterval = ArmyNatureInfo.GetPopulation(soldierId).ToString();
        string attack = string.Format("{0}", ArmyNatureInfo.GetGroundAttack(soldierId));
        string attack1 = string.Format("{0}", ArmyNatureInfo.GetGroundAttack(GetNextLevelSoldierId(soldierId)));
        string attack2 = string.Format("{0}", ArmyNatureInfo.GetAirAttack(soldierId).ToString());
        string attack3 = string.Format("{0}", ArmyNatureInfo.GetAirAttack(GetNextLevelSoldierId(soldierId)).ToString());
        string speed = ArmyNatureInfo.GetSpeed(soldierId).ToString();
        string attackC = ArmyNatureInfo.GetAttackInterval(soldierId).ToString();
        string timeCost = UtilMath.FormatCdTime(ArmyNatureInfo.GetTrainTime(soldierId));
        string gasCost = UtilMath.FormatScience(ArmyNatureInfo.GetTrainCost(soldierId)[1]).ToString();
        string addHint = ArmyNatureInfo.GetGrams(soldierId);
        string mark = ArmyNatureInfo.GetDes(soldierId);
        string type = UtilString.GetTypeFromId(soldierId);
        string atr = ArmyNatureInfo.GetAttackRadius(soldierId).ToString();
        // Types s002 and s006 hide the air attack row, label and bar, and get their ground attack
        // title relabelled as a healing amount and the range title as a healing range.
        bool isAirAttackItemShow = (type != "s002") && (type != "s006");

        _instance.contentsTr.Find("Attack1").gameObject.SetActive(isAirAttackItemShow);
        rootTr.Find("Labels/Label4-1").gameObject.SetActive(isAirAttackItemShow);
        rootTr.Find("Contents/AttackPb1").gameObject.SetActive(isAirAttackItemShow);

        UILabel attackTitle = rootTr.Find("Labels/Label4").GetComponent<UILabel>();
        switch (type)
        {
            case "s002":
                attackTitle.text = "[00f6ff]对人治疗量";
                break;
            case "s006":
                attackTitle.text = "[00f6ff]机械治疗量";
                break;
            default:
                attackTitle.text = "[00f6ff]对地攻击";
                break;
        }
        rootTr.Find("Labels/Label15").GetComponent<UILabel>().text = isAirAttackItemShow ? "[00f6ff]攻击范围:" : "[00f6ff]治疗范围:";

        SetLabel(titleTr, "SoldierName", name1);
        SetLabel(titleTr, "Level", lv);
        if (hp == hp1)
        {
            SetLabel(_instance.contentsTr, "Hp", string.Format("{0}", hp));
            SetLabel(_instance.contentsTr, "HpPlus", string.Empty);
        }
        else
        {
            SetLabel(_instance.contentsTr, "Hp", string.Format("{0}", hp));
            SetLabel(_instance.contentsTr, "HpPlus", string.Format("[00FF00]+{0}[-]", System.Convert.ToInt32(hp1) - System.Convert.ToInt32(hp)));
        }

        if (defend == defend1)
        {
            SetLabel(_instance.contentsTr, "Defend", string.Format("{0}", defend));
            SetLabel(_instance.contentsTr, "DefendPlus", string.Empty);
        }
        else
        {
            SetLabel(_instance.contentsTr, "Defend", string.Format("{0}", defend));
            SetLabel(_instance.contentsTr, "DefendPlus", string.Format("[00FF00]+{0}[-]", System.Convert.ToInt32(defend1) - System.Convert.ToInt32(defend)));
        }

        if (attack == attack1)
        {
            SetLabel(_instance.contentsTr, "Attack", string.Format("[00FF00]{0}[FFFFFF]", attack));
            SetLabel(_instance.contentsTr, "AttackPlus", string.Empty);
        }
        else
        {
            SetLabel(_instance.contentsTr, "Attack", string.Format("{0}", attack));
            SetLabel(_instance.contentsTr, "AttackPlus", string.Format("[00FF00]+{0}[-]", System.Convert.ToInt32(attack1) - System.Convert.ToInt32(attack)));
        }

        if (attack2 == attack3)
        {
            SetLabel(_instance.contentsTr, "Attack1", string.Format("{0}", attack2));
            SetLabel(_instance.contentsTr, "Attack1Plus", string.Empty);
        }
        else
        {
            SetLabel(_instance.contentsTr, "Attack1", string.Format("{0}", attack2));
            SetLabel(_instance.contentsTr, "Attack1Plus", string.Format("[00FF00]+{0}[-]", System.Convert.ToInt32(attack3) - System.Convert.ToInt32(attack2)));
        }
        _instance.contentsTr.Find("Attack1Plus").gameObject.SetActive(isAirAttackItemShow);

        SetLabel(_instance.contentsTr, "AttackRange", attackInterval);
        SetLabel(_instance.contentsTr, "MvSpeed", speed);
        SetLabel(_instance.contentsTr, "AttackC", attackC);
        SetLabel(_instance.contentsTr, "TimeCost", timeCost);
        SetLabel(_instance.contentsTr, "GasCost", gasCost);
        SetLabel(_instance.contentsTr, "AddHint", addHint);
        SetLabel(markTr, "MarkText", mark);
        SetLabel(_instance.contentsTr, "Range", atr);

        // Each pair sets the current level's bar and, on the underscore-named bar, the next
        // level's value, both as fractions of the max-level stat.
        SetProgressBar(_instance.contentsTr, "AttackPb1", GetAirAttackProgressVal(soldierId));
        SetProgressBar(_instance.contentsTr, "_AttackPb1", GetAirAttackProgressVal(GetNextLevelSoldierId(soldierId)));
        SetProgressBar(_instance.contentsTr, "AttackPb", GetGroundAttackProgressVal(soldierId));
        SetProgressBar(_instance.contentsTr, "_AttackPb", GetGroundAttackProgressVal(GetNextLevelSoldierId(soldierId)));
        SetProgressBar(_instance.contentsTr, "DefendPb", GetDefendProgressVal(soldierId));
        SetProgressBar(_instance.contentsTr, "_DefendPb", GetDefendProgressVal(GetNextLevelSoldierId(soldierId)));
        SetProgressBar(_instance.contentsTr, "LifePb", GetLifeProgressVal(soldierId));
        SetProgressBar(_instance.contentsTr, "_LifePb", GetLifeProgressVal(GetNextLevelSoldierId(soldierId)));

        // The old model is destroyed before a new one is cloned, so each call leaves one model;
        // its particle systems are then switched off.
        Transform modelTr = rootTr.Find("Soldier");
        if (soldierModelTr)
        {
            UIManager.DestoryUI(soldierModelTr);
        }
        soldierModelTr = InitUISoldier(soldierId, modelTr);

        ParticleSystem[] ParticleSystemArray = soldierModelTr.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem p in ParticleSystemArray)
        {
            p.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The model name always comes from level 1 of the type, so every level shows the same model.
    /// The clone is moved with its children to layer UI_0, parented to itemTr, then placed with the
    /// type's position, scale and rotation from SoldierBuildInfo.
    /// </summary>
    static Transform InitUISoldier(string soldierId, Transform itemTr)
    {
        string type = UtilString.GetTypeFromId(soldierId);
        string modelName = ArmyNatureInfo.GetIcon(UtilString.GetIdFromTypeLevel(type, 1));
        GameObject prefab = UIManager.GetUIPrefab(string.Format("Role/{0}", modelName));
        GameObject go = AssetManager.Clone(prefab);
        UtilUnity.SetLayerRecursive(go.transform, LayerMask.NameToLayer("UI_0"));
        go.transform.parent = itemTr;
        go.transform.localPosition = SoldierBuildInfo.GetModelPos(type);
        go.transform.localScale = SoldierBuildInfo.GetModelScale(type);
        go.transform.localRotation = SoldierBuildInfo.GetModelRot(type);
        return go.transform;
    }

    static void SetLabel(Transform parent, string name, string text)
    {
        parent.Find(name).GetComponent<UILabel>().text = text;
    }

    static void SetProgressBar(Transform parent, string name, float val)
    {
        parent.Find(name).GetComponent<UISlider>().value = val;
    }

    /// <summary>
    /// Returns air attack as a fraction of the max-level value; a max of zero or less returns 0
    /// instead of dividing. Since maxValue is a float the division is not truncated: 40 over 160
    /// gives 0.25.
    /// </summary>
    static float GetAirAttackProgressVal(string soldierId)
    {
        float maxValue = ArmyNatureInfo.GetAirAttack(GetMaxSoldierId(soldierId));
        if (maxValue <= 0)
        {
            return 0;
        }
        return ArmyNatureInfo.GetAirAttack(soldierId) / maxValue;
    }

    /// <summary>
    /// Same ratio and zero guard as GetAirAttackProgressVal, for ground attack.
    /// </summary>
    static float GetGroundAttackProgressVal(string soldierId)
    {
        float maxValue = ArmyNatureInfo.GetGroundAttack(GetMaxSoldierId(soldierId));
        if (maxValue <= 0)
        {
            return 0;
        }  
        return ArmyNatureInfo.GetGroundAttack(soldierId) / maxValue;
    }

    /// <summary>
    /// Same ratio and zero guard, for defense.
    /// </summary>
    static float GetDefendProgressVal(string soldierId)
    {
        float maxValue = ArmyNatureInfo.GetDefense(GetMaxSoldierId(soldierId));
        if (maxValue <= 0)
        {
            return 0;
        }
        return ArmyNatureInfo.GetDefense(soldierId) / maxValue;
    }

    /// <summary>
    /// Same ratio and zero guard, for hp.
    /// </summary>
    static float GetLifeProgressVal(string soldierId)
    {
        float maxValue = ArmyNatureInfo.GetHp(GetMaxSoldierId(soldierId));
        if (maxValue <= 0)
        {
            return 0;
        }
        return ArmyNatureInfo.GetHp(soldierId) / maxValue;
    }

    /// <summary>
    /// Builds the id of the same type at the max level SoldierBuildInfo gives for it.
    /// </summary>
    public static string GetMaxSoldierId(string sId)
    {
        string type = UtilString.GetTypeFromId(sId);
        return UtilString.GetIdFromTypeLevel(type, SoldierBuildInfo.GetMaxLevel(type));
    }

    /// <summary>
    /// Returns the id one level up, or the same id at max level: with max 5, level 3 gives level 4
    /// and level 5 stays 5.
    /// </summary>
    static string GetNextLevelSoldierId(string sId)
    {
        string type = UtilString.GetTypeFromId(sId);
        int lv = 0;
        if (SoldierBuildInfo.GetMaxLevel(type) == UtilString.GetLevelFromId(sId))
        {
            lv = UtilString.GetLevelFromId(sId);
        }
        else
        {
            lv = UtilString.GetLevelFromId(sId) + 1;
        }
        return UtilString.GetIdFromTypeLevel(type, lv);
    }
}
