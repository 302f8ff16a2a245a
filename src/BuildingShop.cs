using System.Collections;
using System.Collections.Generic;
using Sword;
using UnityEngine;

/// <summary>
/// The building shop (HUD "create"). Goods come from the BuildShop table, one tab per good type
/// key (1 resource, 2 army, 3 defence). A tapped good is placed in the city as an unconfirmed
/// building by CityBuildingCtrl.PurchaseBuilding, paying missing mineral and gas with gold. All
/// state is static; at most one panel exists.
/// </summary>
public class BuildingShop
{
    const int TYPE_RES = 1;
    const int TYPE_ARMY = 2;
    const int TYPE_DEFEND = 3;
    const string ITEM_PREFAB = "UI/Shop/BuildShopItem";
    const float ITEM_WIDTH = 280f;

    static Transform rootTr;
    static Transform scrollCameraTr;
    static Vector3 cameraPos;
    static int curType = TYPE_RES;

    /// <summary>
    /// The highlighted tab button; the create-building guide compares it with the tab it points at.
    /// </summary>
    public static Transform CurTabBtnTr;

    public static void Open()
    {
        OpenWithType(TYPE_RES, UIBuildingShop.PATH_BUILDING_RES_BTN);
    }

    public static void OpenDefendBuildingShop()
    {
        OpenWithType(TYPE_DEFEND, UIBuildingShop.PATH_BUILDING_DEFEND_BTN);
    }

    public static void OpenArmyBuildingShop()
    {
        OpenWithType(TYPE_ARMY, UIBuildingShop.PATH_BUILDING_ARMY_BTN);
    }

    static void OpenWithType(int type, string tabBtnPath)
    {
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.BuildingMenu);
        if (!rootTr)
        {
            rootTr = UIManager.InstantiateToParent("UI/Panels/" + UIBuildingShop.NAME_BUILDING_SHOP_PANEL,
                "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", UIBuildingShop.NAME_BUILDING_SHOP_PANEL);
            scrollCameraTr = UIManager.GetUITransform(UIBuildingShop.PATH_SHOP_ITEMS_CAMERA);
            cameraPos = scrollCameraTr.localPosition;
        }
        rootTr.gameObject.SetActive(true);
        AudioManager.PlayRollInAudio();
        ShowType(type, tabBtnPath);
        UpdateUserRes();
    }

    static void ShowType(int type, string tabBtnPath)
    {
        curType = type;
        CurTabBtnTr = UIManager.GetUITransform(tabBtnPath);
        foreach (string path in new[] { UIBuildingShop.PATH_BUILDING_RES_BTN, UIBuildingShop.PATH_BUILDING_ARMY_BTN, UIBuildingShop.PATH_BUILDING_DEFEND_BTN })
        {
            Transform btn = UIManager.GetUITransform(path);
            SetChildActive(btn, "Bg_Choosed", path == tabBtnPath);
            SetChildActive(btn, "Bg_Unchoosed", path != tabBtnPath);
        }
        scrollCameraTr.localPosition = cameraPos;
        UpdateItems();
    }

    static void SetChildActive(Transform parent, string name, bool active)
    {
        Transform child = UtilUnity.FindChild(parent, name);
        if (child != null)
        {
            child.gameObject.SetActive(active);
        }
    }

    static List<string> GetGoodIds(int type)
    {
        List<string> ids = new List<string>();
        foreach (object key in BuildShopInfo.data.Keys)
        {
            if (BuildShopInfo.GetGoodTypeKey(key.ToString()) == type)
            {
                ids.Add(key.ToString());
            }
        }
        ids.Sort();
        return ids;
    }

    /// <summary>
    /// One slot per good of the current tab, named by good id and placed in a row; slots from a
    /// longer tab are destroyed.
    /// </summary>
    static void UpdateItems()
    {
        Transform parent = UIManager.GetUITransform(UIBuildingShop.PATH_SHOP_ITEMS_PARENT);
        List<string> goods = GetGoodIds(curType);
        for (int i = parent.childCount - 1; i >= goods.Count; i--)
        {
            UIManager.DestoryUI(parent.GetChild(i));
        }
        for (int i = 0; i < goods.Count; i++)
        {
            Transform itemTr = i < parent.childCount ? parent.GetChild(i)
                : UIManager.InstantiateToParent(ITEM_PREFAB, UIBuildingShop.PATH_SHOP_ITEMS_PARENT, goods[i]);
            itemTr.name = goods[i];
            itemTr.localPosition = new Vector3(i * ITEM_WIDTH, 0f, 0f);
            UpdateItem(itemTr, goods[i]);
        }
    }

    static void UpdateItem(Transform itemTr, string goodId)
    {
        string buildType = BuildShopInfo.GetBuildType(goodId);
        string id = UtilString.GetIdFromTypeLevel(buildType, 1);
        int homeLevel = CityBuildingCtrl.GetHomeLevel();
        int maxNum = BuildNumLimitInfo.GetLimitNum(homeLevel, buildType);
        int curNum = CityBuildingCtrl.Instance.GetCurBuildNumByType(buildType);
        List<int> cost = BuildingInfo.GetCost(id);

        itemTr.Find("Icon").GetComponent<UISprite>().spriteName = buildType;
        itemTr.Find("Name").GetComponent<UILabel>().text = BuildingInfo.GetName(id);
        itemTr.Find("Count").GetComponent<UILabel>().text = string.Format("{0}/{1}", curNum, maxNum);
        itemTr.Find("Mineral").GetComponent<UILabel>().text = cost[0].ToString();
        itemTr.Find("Gas").GetComponent<UILabel>().text = cost[1].ToString();
        itemTr.Find("Time").GetComponent<UILabel>().text = UtilMath.FormatCdTime(BuildingInfo.GetCostTime(id));

        string tip = curNum >= maxNum ? UtilString.FormatRed("升级主基地可建造更多") : string.Empty;
        itemTr.Find("Tip").GetComponent<UILabel>().text = tip;

        ArrayList args = new ArrayList();
        args.Add(goodId);
        args.Add(itemTr);
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(itemTr), CreatNewBuilding, args);
    }

    /// <summary>
    /// args is [goodId, item transform]. Checks the count limit and the resources, then closes the
    /// shop and lets the player place the building.
    /// </summary>
    public static void CreatNewBuilding(object args)
    {
        string goodId = (string)((ArrayList)args)[0];
        string buildType = BuildShopInfo.GetBuildType(goodId);
        if (CityBuildingCtrl.Instance.GetCurBuildNumByType(buildType) >= BuildNumLimitInfo.GetLimitNum(CityBuildingCtrl.GetHomeLevel(), buildType))
        {
            AudioManager.PlayWarningAudio();
            TinyTip.ShowTips("已达到建造上限，升级主基地可建造更多");
            return;
        }
        AudioManager.PlaySecondLevelBtnAudio();
        List<int> cost = BuildingInfo.GetCost(UtilString.GetIdFromTypeLevel(buildType, 1));
        ArrayList payArgs = new ArrayList();
        payArgs.Add(goodId);
        if (Singleton<UserData>.Instance.IsSufficientResources(cost, OnInsufficientRes, null, null, payArgs))
        {
            Purchase(goodId, 0);
        }
    }

    /// <summary>
    /// The exchange dialog's answer; UserData appended the gold price to args.
    /// </summary>
    static void OnInsufficientRes(bool isSure, object args)
    {
        AlertDialog.Close();
        if (!isSure)
        {
            return;
        }
        ArrayList list = (ArrayList)args;
        int gold = System.Convert.ToInt32(list[list.Count - 1]);
        if (Singleton<UserData>.Instance.IsSufficientResources(new List<int> { 0, 0, gold, 0 }, null, null, null, null))
        {
            Purchase((string)list[0], gold);
        }
    }

    static void Purchase(string goodId, int costGold)
    {
        Clear();
        CityBuildingCtrl.Instance.PurchaseBuilding(goodId, costGold);
    }

    /// <summary>
    /// Buildings each type gains at homeLevel over the level before, keyed by building name.
    /// </summary>
    public static Dictionary<string, int> GetCanBuildAdd(int homeLevel)
    {
        Dictionary<string, int> adds = new Dictionary<string, int>();
        foreach (object key in BuildShopInfo.data.Keys)
        {
            string buildType = BuildShopInfo.GetBuildType(key.ToString());
            int before = homeLevel > 1 ? BuildNumLimitInfo.GetLimitNum(homeLevel - 1, buildType) : 0;
            int add = BuildNumLimitInfo.GetLimitNum(homeLevel, buildType) - before;
            if (add > 0)
            {
                adds[BuildingInfo.GetName(UtilString.GetIdFromTypeLevel(buildType, 1))] = add;
            }
        }
        return adds;
    }

    /// <summary>
    /// Writes how many more buildings can be built into the HUD badge and the open shop.
    /// </summary>
    public static void UpdateCanBuildCount()
    {
        if (CityBuildingCtrl.Instance == null)
        {
            return;
        }
        MainInfo.UpdateCanBuildNum(UserManager.GetCanBuildCount());
        if (rootTr)
        {
            UpdateItems();
        }
    }

    /// <summary>
    /// The home level changed: limits and unlock levels of the open shop are shown again.
    /// </summary>
    public static void UpdateHomeUpdateTime()
    {
        if (rootTr)
        {
            UpdateItems();
            UpdateUserRes();
        }
    }

    static void UpdateUserRes()
    {
        Transform userResTr = UIManager.GetUITransform(UIBuildingShop.PATH_BUILDING_SHOP_USER_RES);
        userResTr.Find("Mineral/Num").GetComponent<UILabel>().text = UtilMath.FormatDouHao(Singleton<UserData>.Instance.GetMineral());
        userResTr.Find("Gas/Num").GetComponent<UILabel>().text = UtilMath.FormatDouHao(Singleton<UserData>.Instance.GetGas());
        userResTr.Find("DarkMatter/Num").GetComponent<UILabel>().text = UtilMath.FormatDouHao(Singleton<UserData>.Instance.GetDarkMatter());
        userResTr.Find("Gold/Num").GetComponent<UILabel>().text = UtilMath.FormatDouHao(Singleton<RoleModel>.Instance.RoleInfo.Gold);
    }

    public static Transform GetItemTransformByGoodId(string goodId)
    {
        Transform parent = UIManager.GetUITransform(UIBuildingShop.PATH_SHOP_ITEMS_PARENT);
        return parent ? parent.Find(goodId) : null;
    }

    /// <summary>
    /// Scrolls the list so the good's slot is in the middle of the view.
    /// </summary>
    public static void ShowItemCentered(string goodId)
    {
        Transform itemTr = GetItemTransformByGoodId(goodId);
        if (!itemTr)
        {
            return;
        }
        scrollCameraTr.localPosition = new Vector3(cameraPos.x + itemTr.localPosition.x, cameraPos.y, cameraPos.z);
    }

    /// <summary>
    /// The newbie guide keeps the list still while it points at a slot.
    /// </summary>
    public static void DisDraggableshop()
    {
        if (scrollCameraTr)
        {
            scrollCameraTr.GetComponent<UIDraggableCamera>().enabled = false;
        }
    }

    public static void OnResBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        ShowType(TYPE_RES, UIBuildingShop.PATH_BUILDING_RES_BTN);
    }

    public static void OnArmyBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        ShowType(TYPE_ARMY, UIBuildingShop.PATH_BUILDING_ARMY_BTN);
    }

    public static void OnDefendBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        ShowType(TYPE_DEFEND, UIBuildingShop.PATH_BUILDING_DEFEND_BTN);
    }

    public static void OnCloseBtnClicked(UIEventSender evtSender)
    {
        Close();
    }

    public static void Close()
    {
        if (!rootTr)
        {
            return;
        }
        AudioManager.PlayRollOutAudio();
        Clear();
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
    }

    public static void Hide()
    {
        Clear();
    }

    public static void Clear()
    {
        UIManager.DestoryUI(rootTr);
        rootTr = null;
        scrollCameraTr = null;
        CurTabBtnTr = null;
        curType = TYPE_RES;
    }
}
