/*
 * Drives the arming panel: six numbered slots per use-type tab, each showing either an armed
 * weapon's icon and quality frame or an add or locked marker, plus a description line. Open
 * registers click handlers, selects the Soldier tab and redraws; switching tabs sets curUseType,
 * which every redraw, slot lookup and take-off reads. Clicking an open slot filters the library to
 * weapons that fit it and hands them to WeaponArmChoose. The chosen weapon comes back through
 * OnChoosedWeapon and becomes a put-on or take-off request to the server. How many slots are open
 * follows from WeaponSystem.GetJunxiekuLevel.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using WeaponDataStructure;

public class WeaponArm : WeaponSubSystem
{
    /// <summary>
    /// Number of slots per tab; slots are numbered 1 to ARM_ICON_SIZE, matching the Arm/Pos{n}
    /// child paths the panel lookups build.
    /// </summary>
    public const int ARM_ICON_SIZE = 6;

    /// <summary>
    /// The tab currently shown; set only by ShowSheet and read by every slot lookup, filter and
    /// take-off in this class.
    /// </summary>
    private UseType curUseType;
    /// <summary>
    /// Maps each tab's UseType to its child name under Sheet, used both to register tab clicks and
    /// to find the tab's frame and background.
    /// </summary>
    private static Dictionary<UseType, string> sheetTable = new Dictionary<UseType, string>()
    {
        {UseType.Soldier, "Soldier" },
        {UseType.Mecha, "Mecha" },
        {UseType.AirPlane, "AirPlane"},
        {UseType.Building, "Building"},
    };
    /// <summary>
    /// Highlight frame of the selected tab, kept so ShowSheet can hide it before activating the new
    /// tab's frame.
    /// </summary>
    private GameObject sheetFrame;

    public override string GetPrefabPath()
    {
        return "UI/Weapon/WeaponArm";
    }

    public override string GetName()
    {
        return "WeaponArm";
    }

    public override void Open()
    {
        base.Open();
        RegisterEvents();
        // ShowSheet already redraws the slots for the Soldier tab, so the Refresh that follows
        // draws them a second time.
        ShowSheet(UseType.Soldier);
        this.Refresh(SubSystemRefreshCode.ARM_Refresh);
    }

    public override void Close()
    {
        base.Close();
        UtilLog.LogNormal("Close WeaponArm");
    }

    public override void Refresh(SubSystemRefreshCode code, object args = null)
    {
        // Only ARM_Refresh is handled; any other code is ignored.
        if (code == SubSystemRefreshCode.ARM_Refresh)
        {
           UpdateIcons();
           UpdateDesc();
        }
    }

    private void DelIconAtPos(int pos)
    {
        // Removes the children that ShowIconAtPos created; it finds them by the names icon and
        // quality, so those names must stay in step with ShowIconAtPos.
        string objPath = string.Format("Arm/Pos{0}", pos);
        Transform tr = panelTr.Find(objPath);
        UIManager.DestoryUI(tr.Find("icon"));
        UIManager.DestoryUI(tr.Find("quality"));
    }

    private void ShowIconAtPos(string weaponID, int pos)
    {
        string objPath = string.Format("Arm/Pos{0}", pos);
        Transform tr = panelTr.Find(objPath);
        Transform bg = tr.FindChild("bg");
        // The icon and quality frame are parented to the slot and placed on its bg child's local
        // position, with the icon forced to 82 by 82 whatever the sprite's own size.
        GameObject icon = WeaponSystem.CreateIconByID(weaponID);
        icon.name = "icon";
        icon.transform.parent = tr;
        icon.transform.localPosition = bg.localPosition;
        icon.transform.localScale = Vector3.one;
        icon.gameObject.GetComponent<UISprite>().width = 82;
        icon.gameObject.GetComponent<UISprite>().height = 82;
        var quality = WeaponConfig.GetWeaponQuality(weaponID);
        GameObject qualityFrame = WeaponSystem.CreateQualityFrame(quality);
        qualityFrame.name = "quality";
        qualityFrame.transform.parent = tr;
        qualityFrame.transform.localPosition = bg.localPosition;
        qualityFrame.transform.localScale = Vector3.one;
    }

    private void ClearIcons()
    {
        // Clears slots 1 through ARM_ICON_SIZE without touching their add or locked markers.
        for (int i = 1; i <= ARM_ICON_SIZE; i++)
        {
            DelIconAtPos(i);
        }
    }

    /// <summary>
    /// On an open empty slot the add marker shows, on a closed one the locked marker; exactly one
    /// of the two is active afterwards.
    /// </summary>
    private void SetOpenState(int pos, bool open)
    {
        if (panelTr == null)
        {
            return;
        }
        panelTr.Find(string.Format("Arm/Pos{0}/add", pos)).gameObject.SetActive(open);
        panelTr.Find(string.Format("Arm/Pos{0}/locked", pos)).gameObject.SetActive(!open);
    }

    private void HideOpenState(int pos)
    {
        if (panelTr == null)
        {
            return;
        }
        panelTr.Find(string.Format("Arm/Pos{0}/add", pos)).gameObject.SetActive(false);
        panelTr.Find(string.Format("Arm/Pos{0}/locked", pos)).gameObject.SetActive(false);
    }

    private void UpdateIcons()
    {
        WeaponUserData weaponUserData = WeaponSystem.GetWeaponUserData();
        for (int i = 1; i <= ARM_ICON_SIZE; i++)
        {
            // Each slot is cleared before redrawing so repeated refreshes never stack icons; an
            // empty slot gets its add or locked marker, an armed slot shows the weapon and hides
            // both markers.
            DelIconAtPos(i);
            Weapon weapon = weaponUserData.FindWeaponByPos(curUseType, i);
            if (Weapon.IsNull(weapon))
            {
                SetOpenState(i, HaveOpenPos(i));
            }
            else
            {
                ShowIconAtPos(weapon.id, i);
                HideOpenState(i);
            }
        }
    }

    private void UpdateDesc()
    {
        if (panelTr == null)
        {
            return;
        }
        WeaponUserData weaponUserData = WeaponSystem.GetWeaponUserData();
        for (int i = 1; i <= ARM_ICON_SIZE; i++)
        {
            string effectObjPath = string.Format("Arm/Pos{0}/Affect", i);
            string lvlObjPath = string.Format("Arm/Pos{0}/Level", i);
            Transform effectTr = panelTr.Find(effectObjPath);
            Transform lvlTr = panelTr.Find(lvlObjPath);
            // A slot missing its Affect or Level label is logged and skipped so the other slots
            // still update.
            if (effectTr == null || lvlTr == null)
            {
                UtilLog.LogError("no armed weapon pos:" + i);
                continue;
            }
            UILabel effectLabel = effectTr.gameObject.GetComponent<UILabel>();
            UILabel lvlLabel = lvlTr.gameObject.GetComponent<UILabel>();
            // The lock check comes before the weapon lookup, so a closed slot shows its unlock
            // level even if a weapon is recorded there; for slot 3 that level is 5.
            if (!HaveOpenPos(i))
            {
                effectLabel.text = string.Format("军械库{0}级解锁", GetOpenPosJunxiekuLevel(i));
                lvlLabel.text = string.Empty;
                continue;
            }
            Weapon weapon = weaponUserData.FindWeaponByPos(curUseType, i);
            if (Weapon.IsNull(weapon))
            {
                // An open empty slot shows a fixed prompt; an armed one shows the weapon's
                // description and Lv. followed by its level.
                effectLabel.text = "可装配";
                lvlLabel.text = string.Empty;
                continue;
            }
            effectLabel.text = WeaponConfig.GetWeaponDesc(weapon, false);
            lvlLabel.text = "Lv." + WeaponConfig.GetWeaponLevel(weapon.id);
        }
    }

    public void RegisterEvents()
    {
        // Absolute scene path of the panel; the registrations only bind if the prefab sits here.
        // Each tab passes its UseType and each slot its number as the click parameter, which
        // OnClickOpenSheet and OnClickArm cast back.
        string prefabPath = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/WeaponSystem/WeaponArm";
        //register sheet
        string sheetBasePath;
        foreach (KeyValuePair<UseType, string> pair in sheetTable)
        {
            sheetBasePath = string.Format("{0}/Sheet/{1}", prefabPath, pair.Value);
            UIEventManager.RegisterClickEvent(sheetBasePath, OnClickOpenSheet, pair.Key, -1);
        }
        
        //register armed slot
        for (int i = 1; i <= ARM_ICON_SIZE; i++)
        {
            sheetBasePath = string.Format("{0}/Arm/Pos{1}", prefabPath, i);
            UIEventManager.RegisterClickEvent(sheetBasePath, OnClickArm, i, -1);
        }

        sheetBasePath = string.Format("{0}/Arm/TakeOffAll", prefabPath);
        UIEventManager.RegisterClickEvent(sheetBasePath, OnClickTakeOffAll, null, -1);
    }

    private void ShowSheet(UseType useType)
    {
        if(sheetFrame)
        {
            sheetFrame.SetActive(false);
        }

        curUseType = useType;
        // The dictionary indexer throws for a UseType that has no entry in sheetTable.
        string useTypeString = sheetTable[curUseType];
        Transform sheetTr = panelTr.Find("Sheet/" + useTypeString);
        sheetFrame = sheetTr.Find("SheetFrame").gameObject;
        sheetFrame.SetActive(true);
        // Every tab's BgImage is toggled so only the selected tab's is active.
        foreach (string str in sheetTable.Values)
        {
            Transform tr = panelTr.Find("Sheet/" + str);
            tr.Find("BgImage").gameObject.SetActive(str == useTypeString);
        }
        UpdateIcons();
        UpdateDesc();
    }
    
    private void OnClickOpenSheet(object param)
    {
        UtilLog.LogDebug("WEAPON OnClickOpenSheet");
        ShowSheet((UseType)param);
    }

    /// <summary>
    /// The serverIDs of every armed weapon in the current tab are gathered and each is taken off.
    /// An empty tab returns early.
    /// </summary>
    private void OnClickTakeOffAll(object param)
    {
        List<string> sumIDList = new List<string>();
        Dictionary<string, Weapon> weapons = WeaponSystem.GetWeaponUserData().GetArmedWeapons(curUseType);

        if (weapons.Count <= 0)
            return;

        foreach (var wpn in weapons.Values)
        {
            sumIDList.Add(wpn.serverID);
            // Each armed weapon is sent with its own stored pos; nothing local is changed here.
            WeaponRpc.C2SRequestTakeOffWeapon(wpn.serverID, wpn.pos);
        }
    }

    private void OnChoosedWeapon(Weapon weapon, object param)
    {
        // param is the slot number passed from OnClickArm through WeaponArmChoose.Show.
        int pos = (int)param;
        UtilLog.LogDebug("ON CHOOSE WEAPON :" + weapon.serverID + "," + pos);
        // A null choice means clear the slot; if the slot is already empty no request is sent.
        if (Weapon.IsNull(weapon))
        {
            //mean no weapon choosed : take off the weapon
            Weapon oldWeapon = WeaponSystem.GetWeaponUserData().FindWeaponByPos(curUseType, pos);
            if(!Weapon.IsNull(oldWeapon))
            {
                WeaponRpc.C2SRequestTakeOffWeapon(oldWeapon.serverID, pos);
            }
            return;
        }
        WeaponRpc.C2SRequestPutOnWeapon(weapon.serverID, pos);
    }

    /// <summary>
    /// Builds the list offered for a slot: library weapons of the current tab's use type, minus any
    /// that clash with a weapon armed in another slot. Two weapons clash when they share a FuncType
    /// and their affected-soldier lists overlap. The weapon in the clicked slot is left out of the
    /// comparison since choosing replaces it. Example: slot 2 holds a FuncType F weapon affecting
    /// soldiers A and B; a library weapon of type F affecting B is offered for slot 2 but not for
    /// slot 4.
    /// </summary>
    private List<Weapon> GetCanArmWeapons(int pos)
    {
        WeaponUserData weaponUserData = WeaponSystem.GetWeaponUserData();
        Dictionary<string, Weapon> allWeapons = weaponUserData.GetLibWeaponTable();
        List<Weapon> resultWeapons = new List<Weapon>(allWeapons.Values);
        if (resultWeapons.Count <= 0)
        {
            return resultWeapons;
        }
        List<Weapon> armedWeapons = new List<Weapon>(weaponUserData.GetArmedWeapons(this.curUseType).Values);
        // Only the first armed weapon found at pos is dropped.
        for(int i = armedWeapons.Count - 1; i >= 0; i--)
        {
            if(armedWeapons[i].pos == pos)
            {
                armedWeapons.RemoveAt(i);
                break;
            }
        }
        // Walking backwards keeps indices valid while RemoveAt shrinks the list; the break after a
        // removal stops checking a weapon already removed.
        for (int i = resultWeapons.Count - 1; i >= 0; i--)
        {
            Weapon weapon = resultWeapons[i];
            UseType useType = WeaponConfig.GetWeaponUseType(weapon.id);
            if (useType != this.curUseType)
            {
                resultWeapons.RemoveAt(i);
                continue;
            }
            FuncType funcType = WeaponConfig.GetWeaponFuncType(weapon.id);
            foreach(Weapon armedWeapon in armedWeapons)
            {
                if(WeaponConfig.GetWeaponFuncType(armedWeapon.id) == funcType)
                {
                    List<string> armedAffectSoldiers = WeaponConfig.GetWeaponAffectSoldiers(armedWeapon);
                    List<string> weaponAffectSoldiers = WeaponConfig.GetWeaponAffectSoldiers(weapon);
                    bool isRemove = false;
                    foreach(string soldier in weaponAffectSoldiers)
                    {
                        if(armedAffectSoldiers.Contains(soldier))
                        {
                            isRemove = true;
                            break;
                        }
                    }
                    if(isRemove)
                    {
                        resultWeapons.RemoveAt(i);
                        break;
                    }
                }
            }
        }
        return resultWeapons;
    }
    /// <summary>
    /// Inverse of HaveOpenPos: slot n opens at level 2n-1, so slot 1 at 1 and slot 3 at 5;
    /// non-positive slots give 0.
    /// </summary>
    private int GetOpenPosJunxiekuLevel(int pos)
    {
        if (pos <= 0)
        {
            return 0;
        }
        return pos * 2 - 1;
    }
    private bool HaveOpenPos(int pos)
    {
        if (pos <= 0)
        {
            UtilLog.LogError(string.Empty);
            return false;
        }
        // Integer division gives one slot per two levels, rounded up: level 1 opens 1 slot, levels
        // 3 and 4 open 2, level 5 opens 3.
        int num = (WeaponSystem.GetJunxiekuLevel() + 1) / 2;
        return pos <= num;
    }
    public void OnClickArm(object param)
    {
        UtilLog.LogDebug("WEAPON OnClickArm");
        int pos = (int)param;
        // A locked slot shows a tip and opens no picker.
        if (!HaveOpenPos(pos))
        {
            WeaponSubSystem.ShowTips("这个位置还没有开放，请升级军械库");
            return;
        }
        List<Weapon> canArmWeapons = GetCanArmWeapons(pos);
        WeaponSystem.SortWeapon(canArmWeapons, false);
        // The slot number in param comes back unchanged to OnChoosedWeapon when a weapon is
        // confirmed.
        WeaponArmChoose.Show(this.OnChoosedWeapon, param, canArmWeapons);
    }
}
