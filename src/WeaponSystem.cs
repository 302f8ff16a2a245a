/*
 * Static controller for the weapon panel. Open builds the panel once and requests data. Server
 * events update cached user and shop data, then refresh the active tab's sub-system, opening the
 * shop tab if none is shown. ShowSheet switches tabs by button name and keeps the active button
 * disabled. Close destroys the panel and sub-system, and Clear also drops the cached data. Icon
 * helpers and weapon sorting serve the tab views.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponSystem
{
    /// <summary>
    /// Null means the panel does not exist: Open creates it, Close resets it, and refreshes are
    /// skipped while it is null.
    /// </summary>
    private static Transform panelTr = null;
    private static Transform loadingTf;
    /// <summary>
    /// Button of the tab now shown; it is re-enabled when another tab opens.
    /// </summary>
    private static Transform lastSheetTr;
    private static WeaponSubSystem subSystem;
    //数据
    private static WeaponDataStructure.WeaponUserData weaponUserData;
    private static WeaponDataStructure.WeaponShopData weaponShopData;
    private static Dictionary<string, string> sortQueryRows;

    /// <summary>
    /// Opening requires at least one building of type BuildingConsts.ARMORY ("b1010") to exist.
    /// </summary>
    public static bool IsCanOpen
    {
        get
        {
            return Sword.Singleton<Sword.BuildingModel>.Instance.GetBuildingByType(BuildingConsts.ARMORY).Count != 0;
        }
    }

    //import and export
    public static void Open()
    {
        // The main info and building menu views close first; Close reopens main info.
        PvpFightChoose.Clear();
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.MainInfo_JustClose);
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.BuildingMenu);
        // Data is requested only when the panel is created. A panel merely hidden by TempLeave is
        // shown again with its current state.
        if (panelTr == null)
        {
            panelTr = UIManager.GetOrCreateUI("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "WeaponSystem", "UI/Weapon/WeaponSystem");
            loadingTf = panelTr.FindChild("Loading");
			// 取数据
            WeaponRpc.C2SRequestWeaponData();
        } else
            panelTr.gameObject.SetActive(true);
    }

    public static void Close()
    {
        if (panelTr != null)
        {
            panelTr.name = "__DEL"; //UIManager使用需要该标记标记要销毁
            Sword.GameObjectUtil.DestroySelf(panelTr.gameObject);
            // Reset so the next Open rebuilds the panel and fetches data again.
            panelTr = null;
        }
        if (subSystem != null)
        {
            subSystem.Close();
            subSystem = null;
        }
        Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.MainInfo_JustOpen);
    }

    public static void Clear()
    {
        Close();
        // Getters and event handlers recreate empty containers on next use.
        weaponUserData = null;
        weaponShopData = null;
    }

    public static void ShowSheet(Transform sheetBtnTr)
    {
        WeaponSubSystem newSubSystem = WeaponSubSystem.CreateSubSystem(sheetBtnTr.name);

        // Clicking the tab already shown does nothing; otherwise the old sub-system closes before
        // the new one opens.
        if (subSystem != null)
        {
            if (subSystem.GetName() == newSubSystem.GetName())
            {
                newSubSystem = null;
                return;
            }

            subSystem.Close();
        }
        subSystem = newSubSystem;
        // When CreateSubSystem returns null, no tab stays active, the error is logged and the
        // buttons are left as they were.
        if (subSystem == null)
        {
            UtilLog.LogError("null of weapon sub system:" + sheetBtnTr.name);
            return;
        }

        subSystem.Open();
        // The active tab's button is disabled so it cannot be clicked again, and the previous one
        // is re-enabled.
        sheetBtnTr.GetComponent<UIButton>().isEnabled = false;
        if (lastSheetTr != null)
        {
            lastSheetTr.GetComponent<UIButton>().isEnabled = true;
        }
        lastSheetTr = sheetBtnTr;
    }

    private static void ShowDefaultSheet()
    {
        // This runs only when the panel exists and no tab is open; the shop tab is the default.
        if (panelTr == null || subSystem != null)
        {
            return;
        }
        Transform sheetTr = panelTr.Find("BtnShop");
        ShowSheet(sheetTr);
    }

    /// <summary>
    /// Lazily creates the container so getters and handlers work on an object rather than null.
    /// </summary>
    private static void EnsureWeaponUserData()
    {
        if (weaponUserData == null)
        {
            weaponUserData = new WeaponDataStructure.WeaponUserData();
        }
    }

    private static void EnsureWeaponShopData()
    {
        if (weaponShopData == null)
        {
            weaponShopData = new WeaponDataStructure.WeaponShopData();
        }
    }

    private static void RefreshSubSystem(SubSystemRefreshCode code, object args = null)
    {
        // Events that arrive while the panel is closed only update the cached data.
        if (panelTr == null)
        {
            return;
        }

        if (subSystem == null)
        {
            ShowDefaultSheet();
        }
        subSystem.Refresh(code, args);
    }

    /// <summary>
    /// Hides or shows the panel without destroying it, keeping its tab and data.
    /// </summary>
    public static void TempLeave(bool leave)
    {
        if (panelTr != null)
        {
            panelTr.gameObject.SetActive(!leave);
        }
    }

    public static void OnCloseShop()
    {
        TempLeave(false);
    }

    /// <summary>
    /// Orders by table quality, then level, then id. Differences are reduced to -1 or 1, so quality
    /// 3 against 2 returns 1 and the first weapon sorts later.
    /// </summary>
    private static int CompareAesc(WeaponDataStructure.Weapon w1, WeaponDataStructure.Weapon w2)
    {
        int q1 = DataManager.GetTable<TableWeapon>().GetCell<int>(w1.id, "quanlity");
        int q2 = DataManager.GetTable<TableWeapon>().GetCell<int>(w2.id, "quanlity");
        int diff = q1 - q2;
        if (diff != 0)
        {
            diff = diff < 0 ? -1 : 1;
            return diff;
        }

        diff = w1.level - w2.level;
        if (diff != 0)
        {
            diff = diff < 0 ? -1 : 1;
            return diff;
        }

        return string.Compare(w1.id, w2.id);
    }

    private static int CompareDesc(WeaponDataStructure.Weapon w1, WeaponDataStructure.Weapon w2)
    {
        // Swapping the arguments reverses every key, including the id tie-break.
        return CompareAesc(w2, w1);
    }

    public static void SortWeapon(List<WeaponDataStructure.Weapon> weaponList, bool aesc)
    {
        if (aesc) {
            // List.Sort is not stable, but the id tie-break fixes the order unless ids repeat.
            weaponList.Sort(CompareAesc);
        } else {
            weaponList.Sort(CompareDesc);
        }
    }

    /// <summary>
    /// Clones the default icon prefab and points it at the shop icon atlas with the given sprite, a
    /// fixed 88 by 88 size and the given depth. The caller receives the new clone.
    /// </summary>
    public static GameObject CreateIconBySprite(string spriteName, int depth)
    {
        GameObject tempIcon = AssetManager.GetAsset("UI/Weapon/Icons/DefIcon.prefab") as GameObject;
        GameObject iconAtlas = AssetManager.GetAsset("AtlasNew/ShopIcon.prefab") as GameObject;
        UIAtlas atlas = iconAtlas.GetComponent<UIAtlas>();

        GameObject realIcon = AssetManager.Clone(tempIcon);
        UISprite iconSprite = realIcon.GetComponent<UISprite>();
        iconSprite.atlas = atlas;
        iconSprite.spriteName = spriteName;
        iconSprite.SetDimensions(88, 88);
        iconSprite.depth = depth;
        return realIcon;
    }

    public static GameObject CreateQualityBg(WeaponDataStructure.Quality quality)
    {
        // Quality sprites use depth 5 and weapon icons depth 4, so in NGUI the quality layers draw
        // over the icon.
        return CreateIconBySprite(WeaponConfig.GetQualitySpriteName(quality), 5);
    }

    public static GameObject CreateQualityFrame(WeaponDataStructure.Quality quality)
    {
        // The map is rebuilt on every call; a quality missing from it leaves the sprite name null.
        Dictionary<WeaponDataStructure.Quality, string> quality2SpriteName = new Dictionary<WeaponDataStructure.Quality, string>();
        quality2SpriteName.Add(WeaponDataStructure.Quality.White, "p0006");
        quality2SpriteName.Add(WeaponDataStructure.Quality.Green, "p0007");
        quality2SpriteName.Add(WeaponDataStructure.Quality.Blue, "p0008");
        quality2SpriteName.Add(WeaponDataStructure.Quality.Purple, "p0009");
        quality2SpriteName.Add(WeaponDataStructure.Quality.Orange, "p0010");

        string qualityFrameName = string.Empty;
        quality2SpriteName.TryGetValue(quality, out qualityFrameName);
        return CreateIconBySprite(qualityFrameName, 5);
    }

    public static GameObject CreateIconByID(string weaponID)
    {
        return CreateIconBySprite(WeaponConfig.GetWeaponIconName(weaponID), 4);
    }

    /// <summary>
    /// This assumes Open has created the panel, since loadingTf is set only there.
    /// </summary>
    public static void ShowLoading()
    {
        loadingTf.gameObject.SetActive(true);
    }

    public static void HideLoading()
    {
        loadingTf.gameObject.SetActive(false);
    }

    //Callbacks
    public static void OnClickClose(UIEventSender evtSender)
    {
        UtilLog.LogDebug("WEAPON OnClickClose");
        Close();
    }

    public static void OnClickOpenSubSystem(UIEventSender evtSender)
    {
        UtilLog.LogDebug("OnClickOpenSubSystem:" + evtSender.name);
        ShowSheet(evtSender.transform);
    }

    //getters
    public static Transform GetPanelTransform()
    {
        return panelTr;
    }

    public static WeaponSubSystem GetCurSubSystem()
    {
        return subSystem;
    }

    public static WeaponDataStructure.WeaponUserData GetWeaponUserData()
    {
        EnsureWeaponUserData();
        return weaponUserData;
    }

    public static WeaponDataStructure.WeaponShopData GetWeaponShopData()
    {
        EnsureWeaponShopData();
        return weaponShopData;
    }

    public static int GetJunxiekuLevel()
    {
        // Reads the first level reported for building type b1010. With none it logs an error and
        // returns 0.
        List<int> lvs = CityBuildingCtrl.Instance.GetCustBuildLevels("b1010");
        if (lvs == null || lvs.Count <= 0)
        {
            UtilLog.LogError("bad junxieku level");
            return 0;
        }

        return lvs[0];
    }

    //events
    public static void OnUpdateWeaponData(Dictionary<string, object> allData)
    {
        // Each event handler follows the same order: ensure the container, apply the server data,
        // then refresh the open tab with a code naming what changed.
        EnsureWeaponUserData();
        weaponUserData.UpdateData(allData);
        RefreshSubSystem(SubSystemRefreshCode.WeaponSystem_RefreshAllData);
    }

    public static void OnUpdateWeaponMoneyData(List<object> allData)
    {
        EnsureWeaponUserData();
        weaponUserData.UpdateMoneyData(allData);
        RefreshSubSystem(SubSystemRefreshCode.WeaponSystem_RefreshMoney);
    }

    public static void OnUpdateWeaponOnAdd(Dictionary<string, object> allData)
    {
        EnsureWeaponUserData();
        weaponUserData.UpdateWeaponOnAdd(allData);
        RefreshSubSystem(SubSystemRefreshCode.WeaponSystem_RefreshWeapon);
    }

    public static void OnUpdateShopData(Dictionary<string, object> allData)
    {
        EnsureWeaponShopData();
        weaponShopData.UpdateData(allData);
        RefreshSubSystem(SubSystemRefreshCode.Shop_RefreshWeaponData);
    }

    public static void OnUpdateShopWeaponStatus(List<object> allData)
    {
        EnsureWeaponShopData();
        // The updated shop weapon is passed along as the refresh argument.
        WeaponDataStructure.ShopWeapon shopWeapon = weaponShopData.UpdateWeaponStatus(allData);
        RefreshSubSystem(SubSystemRefreshCode.Shop_RefreshWeaponStatus, shopWeapon);
    }

    public static void OnClearShopCDTime(List<object> allData)
    {
        EnsureWeaponShopData();
        weaponShopData.ClearCDTime(allData);
        RefreshSubSystem(SubSystemRefreshCode.Shop_RefreshCDTime);
    }

    public static void OnUpdateWeaponOnPutOn(Dictionary<string, object> allData)
    {
        EnsureWeaponUserData();
        weaponUserData.UpdateWeaponOnPutOn(allData);
        RefreshSubSystem(SubSystemRefreshCode.ARM_Refresh);
    }

    public static void OnUpdateWeaponOnTakeOff(Dictionary<string, object> allData)
    {
        EnsureWeaponUserData();
        weaponUserData.UpdateWeaponOnTakeOff(allData);
        RefreshSubSystem(SubSystemRefreshCode.ARM_Refresh);
    }

    public static void OnUpdateWeaponOnStrengthen(Dictionary<string, object> allData)
    {
        EnsureWeaponUserData();
        weaponUserData.UpdateWeaponOnStrengthen(allData);
        RefreshSubSystem(SubSystemRefreshCode.Strengthen_RefreshExecute);
    }

    public static void OnUpdateWeaponOnBreakDown(Dictionary<string, object> allData)
    {
        EnsureWeaponUserData();
        weaponUserData.UpdateWeaponOnBreakDown(allData);
        RefreshSubSystem(SubSystemRefreshCode.Lib_Refresh);
    }
}
