/*
 * A paged picker listing candidate weapons six per page and reporting the chosen one back to its
 * caller. Show is the entry point: it closes any open picker, stores the callback, caller argument
 * and list, computes the page count, then opens the panel. Opening locates the six item widgets,
 * binds the buttons and draws the capacity, the page and the page counter. Paging moves curPage
 * within 1 to maxPage and redraws; confirming an item closes the picker and calls the callback
 * with the weapon and the stored argument.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WeaponDataStructure;

public sealed class WeaponArmChoose : WeaponSubSystem
{
    public const int PAGE_SIZE = 6;
    /// <summary>
    /// Holds the live picker; Show replaces it, so at most one picker opened through Show is open
    /// at a time.
    /// </summary>
    private static WeaponArmChoose instance;
    // instance
    public static WeaponArmChoose Instance
    {
        get
        {
            return instance;
        }
    }
    public static void Show(Action<Weapon, object> cb, object args, List<Weapon> weaponList)
    {
        if (instance != null)
        {
            instance.Close();
            instance = null;
        }

        // Fields are set before Open because Open draws from weaponList and the page values.
        instance = new WeaponArmChoose();
        instance.chooseCallback = cb;
        instance.chooseArgs = args;
        instance.weaponList = weaponList;
        instance.CalPageCount();
        instance.Open();
    }

    private int curPage = 1;
    private int maxPage = 1;
    private Weapon choosedWeapon = Weapon.Null;
    private List<Weapon> weaponList;
    private object chooseArgs;
    private Action<Weapon, object> chooseCallback;
    private List<Transform> itemList;
    public override string GetPrefabPath()
    {
        return "UI/Weapon/WeaponArmChoose";
    }

    public override string GetName()
    {
        return "WeaponArmChoose";
    }

    public override void Open()
    {
        base.Open();
        GetChildWidget();
        RegisterEvents();

        ShowCapacity();
        ShowPage();
        ShowPageCount();
    }

    public override void Close()
    {
        base.Close();
        UtilLog.LogNormal("Close WeaponChoose");
    }

    public void GetChildWidget()
    {
        // Expects children Weapons/Item0 to Item5, whose order is the on-page index;
        // RegisterEvents reads this list, so this must run first.
        itemList = new List<Transform>();
        for (int i = 0; i < PAGE_SIZE; i++)
        {
            itemList.Add(panelTr.FindChild("Weapons/Item" + i));
        }
    }

    public void RegisterEvents()
    {
        string prefabPath = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/WeaponSystem/WeaponArmChoose";
        UIEventManager.RegisterClickEvent(prefabPath + "/Top/BtnClose", OnClickClose, null, -1);
        // Only the sign of the click parameter matters: -1 steps back, 1 steps forward.
        UIEventManager.RegisterClickEvent(prefabPath + "/BtnPrev", OnClickChangePage, -1, -1);
        UIEventManager.RegisterClickEvent(prefabPath + "/BtnNext", OnClickChangePage, 1, -1);
        UIEventListener.Get(itemList[0].FindChild("Confirm").gameObject).onClick = OnClickConfirm;
        UIEventListener.Get(itemList[1].FindChild("Confirm").gameObject).onClick = OnClickConfirm;
        UIEventListener.Get(itemList[2].FindChild("Confirm").gameObject).onClick = OnClickConfirm;
        UIEventListener.Get(itemList[3].FindChild("Confirm").gameObject).onClick = OnClickConfirm;
        UIEventListener.Get(itemList[4].FindChild("Confirm").gameObject).onClick = OnClickConfirm;
        UIEventListener.Get(itemList[5].FindChild("Confirm").gameObject).onClick = OnClickConfirm;
        
    }

    private void OnClickClose(object param)
    {
        this.Close();
    }
    
    private void OnClickChangePage(object param)
    {
        int count = (int)param;
        if(count > 0)
        {
            curPage++;
        }
        else
        {
            curPage--;
        }
        // Clamped to 1 to maxPage, so extra clicks at either end redraw the same page.
        if (curPage > maxPage)
        {
            curPage = maxPage;
        }
        if (curPage < 1)
        {
            curPage = 1;
        }
        ShowPage();
        ShowPageCount();
    }
    
    private void OnClickConfirm(GameObject btn)
    {
        // The index comes from the parent's name, so Item3 on page 2 picks weaponList[9]; the
        // callback receives that weapon and the argument passed to Show.
        this.Close();
        if(chooseCallback != null)
        {
            int index = int.Parse(btn.transform.parent.name.Replace("Item", string.Empty));
            int pos = (this.curPage - 1) * PAGE_SIZE + index;
            this.choosedWeapon = weaponList[pos];
            chooseCallback(this.choosedWeapon, this.chooseArgs);
        }
    }

    private void ShowCapacity()
    {
        int count = weaponList.Count;
        // Shows the size of the offered list against the library maximum, not the full library
        // count.
        int maxCount = WeaponSystem.GetWeaponUserData().GetMaxLibSize();
        panelTr.Find("Capacity").gameObject.GetComponent<UILabel>().text = string.Format("{0} / {1}", count, maxCount);
    }

    private void ShowPage()
    {
        for (int i = 0; i < PAGE_SIZE; i++)
        {
            Transform item = this.itemList[i];
            // Slots past the end of the list are hidden, so the last page can show fewer than six
            // items.
            int index = (this.curPage - 1) * PAGE_SIZE + i;
            if ( index < this.weaponList.Count)
            {
                item.gameObject.SetActive(true);
                Weapon weapon = this.weaponList[index];
                UILabel name = item.FindChild("LabelValueName").GetComponent<UILabel>();
                UILabel level = item.FindChild("LabelValueLevel").GetComponent<UILabel>();
                UILabel attributes = item.FindChild("LabelValueAttributes").GetComponent<UILabel>();
                UISprite icon = item.FindChild("SpriteIcon").GetComponent<UISprite>();
                UISprite bg = item.FindChild("SpriteIcon/Sprite").GetComponent<UISprite>();
                name.text = WeaponConfig.FormatByQuality(WeaponConfig.GetWeaponQuality(weapon.id),WeaponConfig.GetWeaponName(weapon.id));
                level.text = WeaponConfig.GetWeaponLevel(weapon.id).ToString();
                attributes.text = WeaponConfig.GetWeaponDesc(weapon.id, false).ToString();
                icon.spriteName = WeaponConfig.GetWeaponIconName(weapon.id);
                bg.spriteName = WeaponConfig.GetQualityFrameSptiteName(WeaponConfig.GetWeaponQuality(weapon.id));
                continue;
            }
            item.gameObject.SetActive(false);
        }
    }

    private void ShowPageCount()
    {
        panelTr.Find("Page").gameObject.GetComponent<UILabel>().text = string.Format("{0} / {1}", curPage, maxPage);
        // Next is hidden on the last page and Prev on the first; with a single page both are
        // hidden.
        if(curPage == maxPage)
        {
            panelTr.Find("BtnNext").gameObject.SetActive(false);
        }
        else
        {
            panelTr.Find("BtnNext").gameObject.SetActive(true);
        }
        if(curPage == 1)
        {
            panelTr.Find("BtnPrev").gameObject.SetActive(false);
        }
        else
        {
            panelTr.Find("BtnPrev").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Rounds up: 13 weapons give 2 full pages plus 1, so 3; an empty list still gets one page.
    /// </summary>
    private void CalPageCount()
    {
        curPage = 1;
        maxPage = weaponList.Count / PAGE_SIZE;
        if (weaponList.Count % PAGE_SIZE != 0)
        {
            maxPage++;
        }
        if(maxPage < 1)
        {
            maxPage = 1;
        }
    }
}
