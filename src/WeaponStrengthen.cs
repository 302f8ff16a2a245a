/*
 * Shows the player's weapons of one use type, six per page, and lets a weapon below the
 * GetJunxiekuLevel cap be sent to the strengthen dialog. Open binds widgets and clicks, then a
 * Strengthen_Refresh rebuilds weaponList from the user data, resets paging and redraws capacity,
 * slots and page counter. curPage and maxPage are shared by paging, slot drawing and the confirm
 * handler, which maps a slot back to a list index. Closing the WeaponStrengthenExecute dialog
 * calls back into Refresh, so the list is rebuilt after each strengthen attempt.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public sealed class WeaponStrengthen : WeaponSubSystem
{
    /// <summary>
    /// Slot count per page; GetChildWidget looks up Weapons/Item0 upward and RegisterEvents binds
    /// Confirm on items 0 to 5 by hand, so changing this needs both to follow.
    /// </summary>
    public const int PAGE_SIZE = 6;

    private int maxPage = 1;
    /// <summary>
    /// One-based page shown; stays 0 until the first Refresh runs CalPageCount, and
    /// OnClickChangePage keeps it within 1 to maxPage.
    /// </summary>
    private int curPage = 0;

    private WeaponDataStructure.Weapon choosedWeapon = WeaponDataStructure.Weapon.Null;
    private List<WeaponDataStructure.Weapon> weaponList;
    private List<Transform> itemList;

    /// <summary>
    /// Tab being shown; Open sets Soldier and OnClickSheet changes it, with None standing for the
    /// Warehouse tab.
    /// </summary>
    WeaponDataStructure.UseType curType;

    Transform sheetFrame;
    static Dictionary<WeaponDataStructure.UseType, string> sheetTable = new Dictionary<WeaponDataStructure.UseType, string>()
    {
        { WeaponDataStructure.UseType.Soldier, "Soldier" },
        { WeaponDataStructure.UseType.Mecha, "Mecha" },
        { WeaponDataStructure.UseType.AirPlane, "AirPlane" },
        { WeaponDataStructure.UseType.Building, "Building" },
        { WeaponDataStructure.UseType.None, "Warehouse" },
    };

    public override string GetPrefabPath()
    {
        return "UI/Weapon/WeaponStrengthen";
    }

    public override string GetName()
    {
        return "WeaponStrengthen";
    }

    public override void Open()
    {
        base.Open();

        GetChildWidget();
        RegisterEvents();

        // Set before the refresh because Refresh builds the list from curType; the SheetFrame
        // found by GetChildWidget is the Soldier one to match.
        curType = WeaponDataStructure.UseType.Soldier;

        this.Refresh(SubSystemRefreshCode.Strengthen_Refresh, null);
    }

    public override void Close()
    {
        base.Close();
        UtilLog.LogNormal("Close WeaponChoose");
    }

    public override void Refresh(SubSystemRefreshCode code, object args = null)
    {
        // The list must be built before CalPageCount sizes the pages, and pages before ShowPage
        // reads curPage.
        if (code == SubSystemRefreshCode.Strengthen_Refresh)
        {
            GetWeaponListByType(curType);
            CalPageCount();

            ShowCapacity();
            ShowPage();
            ShowPageCount();
        }

        // Forwards this code to the open execute dialog so it redraws; nothing happens if none
        // exists.
        if (code == SubSystemRefreshCode.Strengthen_RefreshExecute)
        {
            if (WeaponStrengthenExecute.Instance != null)
            {
                WeaponStrengthenExecute.Instance.Refresh(code, null);
            }
        }
    }

    public void GetChildWidget()
    {
        itemList = new List<Transform>();
        for (int i = 0; i < PAGE_SIZE; ++i)
        {
            // Slots are found by name; OnClickConfirm later parses the same number back out of the
            // name.
            itemList.Add(panelTr.FindChild("Weapons/Item" + i));
        }

        sheetFrame = panelTr.FindChild("Sheet/Soldier/SheetFrame");
    }

    public void RegisterEvents()
    {
        const string PATH_ROOT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/WeaponSystem/WeaponStrengthen";

        UIEventManager.RegisterClickEvent(PATH_ROOT + "/BtnPrev",                OnClickChangePage, -1);
        UIEventManager.RegisterClickEvent(PATH_ROOT + "/BtnNext",                OnClickChangePage,  1);

        UIEventManager.RegisterClickEvent(PATH_ROOT + "/Sheet/Soldier",          OnClickSheet,  (int)WeaponDataStructure.UseType.Soldier);
        UIEventManager.RegisterClickEvent(PATH_ROOT + "/Sheet/Mecha",            OnClickSheet,  (int)WeaponDataStructure.UseType.Mecha);
        UIEventManager.RegisterClickEvent(PATH_ROOT + "/Sheet/AirPlane",         OnClickSheet,  (int)WeaponDataStructure.UseType.AirPlane);
        UIEventManager.RegisterClickEvent(PATH_ROOT + "/Sheet/Building",         OnClickSheet,  (int)WeaponDataStructure.UseType.Building);
        UIEventManager.RegisterClickEvent(PATH_ROOT + "/Sheet/Warehouse",        OnClickSheet,  (int)WeaponDataStructure.UseType.None);

        UIEventListener.Get(itemList[0].FindChild("Confirm").gameObject).onClick = OnClickConfirm;
        UIEventListener.Get(itemList[1].FindChild("Confirm").gameObject).onClick = OnClickConfirm;
        UIEventListener.Get(itemList[2].FindChild("Confirm").gameObject).onClick = OnClickConfirm;
        UIEventListener.Get(itemList[3].FindChild("Confirm").gameObject).onClick = OnClickConfirm;
        UIEventListener.Get(itemList[4].FindChild("Confirm").gameObject).onClick = OnClickConfirm;
        UIEventListener.Get(itemList[5].FindChild("Confirm").gameObject).onClick = OnClickConfirm;
    }

    /// <summary>
    /// param is the +1 or -1 registered with the button. With maxPage 3 on page 3, Next gives 4,
    /// clamped back to 3. Only the view is redrawn; the list is not rebuilt.
    /// </summary>
    void OnClickChangePage(object param)
    {
        int dir = (int)param;
        if (dir > 0)
        {
            this.curPage++;
        }
        else
        {
            this.curPage--;
        }

        if (this.curPage > this.maxPage)
        {
            this.curPage = this.maxPage;
        }

        if (this.curPage < 1)
        {
            this.curPage = 1;
        }

        ShowPage();
        ShowPageCount();
    }

    void OnClickConfirm(GameObject btn)
    {
        // A button under Item4 on page 2 gives no = 4 and idx = (2 - 1) * 6 + 4 = 10 in
        // weaponList.
        int no = int.Parse(btn.transform.parent.name.Replace("Item", string.Empty));
        int idx = (this.curPage - 1) * PAGE_SIZE + no;

        this.choosedWeapon = weaponList[idx];

        // Same cap ShowPage uses for the button state. Below it the dialog opens with a callback
        // that rebuilds the list when the dialog closes, which also returns the view to page 1;
        // otherwise a tip is shown.
        if (this.choosedWeapon.level < WeaponSystem.GetJunxiekuLevel())
        {
            WeaponStrengthenExecute.Show(this.choosedWeapon.serverID, (serverId, args) =>
            {
                Refresh(SubSystemRefreshCode.Strengthen_Refresh, null);
            }, null);
        }
        else
        {
            TinyTip.ShowTips("配件等级已达上限，无法强化，请提升军械库等级！");
        }
    }


    void OnClickSheet(object param)
    {
        this.curType = (WeaponDataStructure.UseType)(int)param;

        if (this.sheetFrame)
        {
            this.sheetFrame.gameObject.SetActive(false);
        }

        // The child name comes from sheetTable, so every UseType registered in RegisterEvents
        // needs an entry there or the lookup throws.
        this.sheetFrame = panelTr.FindChild("Sheet/" + sheetTable[this.curType] + "/SheetFrame");
        this.sheetFrame.gameObject.SetActive(true);

        Refresh(SubSystemRefreshCode.Strengthen_Refresh, null);
    }

    void ShowCapacity()
    {
        // Shows the current tab's list size against the library's maximum size, as in 7 / 50.
        int leftNum = weaponList.Count;
        int totalNum = WeaponSystem.GetWeaponUserData().GetMaxLibSize();
        panelTr.Find("Capacity").gameObject.GetComponent<UILabel>().text = string.Format("{0} / {1}", leftNum, totalNum);
    }

    void ShowPage()
    {
        for (int no = 0; no < PAGE_SIZE; ++no)
        {
            Transform view = itemList[no];
            // Slots past the end of the list are hidden, so a last page holding 2 weapons shows
            // only Item0 and Item1.
            int idx = (this.curPage - 1) * PAGE_SIZE + no;

            if (idx < weaponList.Count)
            {
                view.gameObject.SetActive(true);
                WeaponDataStructure.Weapon weapon = weaponList[idx];
                // Below the cap the button is enabled with sprite button_02_1; otherwise it is
                // disabled and shows button_04_1.
                if (weapon.level < WeaponSystem.GetJunxiekuLevel())
                {
                    view.FindChild("Confirm").GetComponent<UIButton>().enabled = true;
                    view.FindChild("Confirm").GetComponent<UISprite>().spriteName = "button_02_1";
                }
                else
                {
                    view.FindChild("Confirm").GetComponent<UIButton>().enabled = false;
                    view.FindChild("Confirm").GetComponent<UISprite>().spriteName = "button_04_1";
                }
                UILabel labelName = view.FindChild("LabelValueName").GetComponent<UILabel>();
                UILabel labelLevel = view.FindChild("LabelValueLevel").GetComponent<UILabel>();
                UILabel labelAttr = view.FindChild("LabelValueAttributes").GetComponent<UILabel>();
                UISprite spriteIcon = view.FindChild("SpriteIcon").GetComponent<UISprite>();
                UISprite itemFrame = view.FindChild("SpriteIcon/Sprite").GetComponent<UISprite>();

                labelName.text = WeaponConfig.FormatByQuality(WeaponConfig.GetWeaponQuality(weapon.id), WeaponConfig.GetWeaponName(weapon.id));
                labelLevel.text = WeaponConfig.GetWeaponLevel(weapon.id).ToString();
                labelAttr.text = WeaponConfig.GetWeaponDesc(weapon.id, false).ToString();
                spriteIcon.spriteName = WeaponConfig.GetWeaponIconName(weapon.id);
                itemFrame.spriteName = WeaponConfig.GetQualityFrameSptiteName(WeaponConfig.GetWeaponQuality(weapon.id));
            }
            else
            {
                view.gameObject.SetActive(false);
            }
        }
    }

    void ShowPageCount()
    {
        panelTr.Find("Page").gameObject.GetComponent<UILabel>().text = string.Format("{0} / {1}",
                curPage,
                maxPage
                );

        // Next is hidden on the last page and Prev on the first; with one page both are hidden.
        if (curPage == maxPage)
        {
            panelTr.Find("BtnNext").gameObject.SetActive(false);
        }
        else
        {
            panelTr.Find("BtnNext").gameObject.SetActive(true);
        }

        if (curPage == 1)
        {
            panelTr.Find("BtnPrev").gameObject.SetActive(false);
        }
        else
        {
            panelTr.Find("BtnPrev").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The None type takes every library weapon, any other type the armed weapons of that type, and
    /// a type with no armed entry leaves the list empty. Sorting by WeaponSystem.SortWeapon fixes
    /// the slot order.
    /// </summary>
    void GetWeaponListByType(WeaponDataStructure.UseType type)
    {
        weaponList = new List<WeaponDataStructure.Weapon>();

        WeaponDataStructure.WeaponUserData userData = WeaponSystem.GetWeaponUserData();

        if (type == WeaponDataStructure.UseType.None)
        {
            foreach (KeyValuePair<string, WeaponDataStructure.Weapon> pair in userData.GetLibWeaponTable())
            {
                weaponList.Add(pair.Value);
            }
        }
        else
        {
            if (userData.GetArmedWeaponTable().ContainsKey(type))
            {
                Dictionary<string, WeaponDataStructure.Weapon> dic = userData.GetArmedWeaponTable()[type];

                foreach (KeyValuePair<string, WeaponDataStructure.Weapon> pair in dic)
                {
                    weaponList.Add(pair.Value);
                }
            }
        }

        WeaponSystem.SortWeapon(weaponList, false);
    }

    /// <summary>
    /// Ceiling division with a floor of one page: 13 weapons give 13 / 6 = 2 plus 1 for the
    /// remainder, so 3; 12 give exactly 2; 0 give 0, raised to 1. curPage resets to 1 each time.
    /// </summary>
    void CalPageCount()
    {
        this.curPage = 1;
        this.maxPage = weaponList.Count / PAGE_SIZE;
        if (weaponList.Count % PAGE_SIZE != 0)
        {
            this.maxPage += 1;
        }
        if (this.maxPage < 1)
        {
            this.maxPage = 1;
        }
    }

}
