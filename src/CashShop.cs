/*
 * Runs a single tabbed shop panel built on static state. Init instantiates the panel, caches its
 * child transforms and creates a pool of item slots. The open and tab methods pick a list of good
 * ids, and the UpdateShopItemList coroutine fills one slot per id. Clicks on a slot run purchase
 * checks, then a confirmation dialog, then either a server RPC or a platform payment. Server
 * replies come back through UpdateGoodServerInfo and OnBuyGoodResult. Clear destroys the panel and
 * resets the cached fields, so the next open calls Init again.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using Sword;

public class CashShop : MonoBehaviour
{
    /// <summary>
    /// Tab keys used to look up each tab's id list in posAndData. The TIMES tab is driven by the
    /// VIPBtn button (see OpenTimeShop and OpenTimeShopList). The VIP entry holds vipData, which is
    /// read only through GetVipData.
    /// </summary>
    enum TabBtnPos
    {
        RES,
        PROTECT,
        ARMYFEE,
        TIMES,
        VIP,
    }
    /// <summary>
    /// Purchase text shown in the success tip. OnBuy sets it from the third argument element,
    /// OnBuyGoodResult clears it after a success, and it is also passed to the platform payment
    /// call.
    /// </summary>
    private static string hintMsg;
    /// <summary>
    /// Root of the instantiated panel; null means the panel is not built. Init sets it and Clear
    /// destroys it and sets it back to null.
    /// </summary>
    private static Transform rootTr = null;
    /// <summary>
    /// Reusable slot pool with maxItemCount entries, created once per Init and refilled for
    /// whichever tab is current.
    /// </summary>
    private static List<Transform> allShopItems = new List<Transform>();
    private static Transform scrollCamerTr = null;
    /// <summary>
    /// Parent of every slot. The update methods rename each slot to its good id, so Find(goodId) on
    /// this transform locates a good's slot.
    /// </summary>
    private static Transform scrollParent = null;
    private static Transform userResTr = null;

    private static Transform midPartTr = null;

    /// <summary>
    /// Loading hint shown while server data or a payment is pending; OnCloseBtnClicked refuses to
    /// close while it is visible.
    /// </summary>
    private static Transform loadingTr = null;

    /// <summary>
    /// Per-tab lists of good ids. RefleshBuildShopData replaces all of them, and Clear empties them
    /// in place.
    /// </summary>
    private static List<string> armyFeeData = new List<string>();
    private static List<string> resData = new List<string>();
    private static List<string> protectData = new List<string>();
    private static List<string> timeData = new List<string>();
    private static List<string> vipData = new List<string>();

    /// <summary>
    /// Largest tab list size at the last data refresh; Init creates this many slots, so a tab list
    /// that later grows past it shows only maxItemCount items.
    /// </summary>
    private static int maxItemCount = 0;
    /// <summary>
    /// Selects both the data list the fill coroutine reads and which slot updater runs. Clear
    /// resets it to RES, so reopening through OpenResShop sets the tab directly rather than going
    /// through OpenResShopList.
    /// </summary>
    private static TabBtnPos curTabPos = TabBtnPos.ARMYFEE;
    private static Transform curTabBtnTr = null;

    /// <summary>
    /// Maps each TabBtnPos to the list object held in the matching field. Clearing a field's list
    /// in place, as OpenTimeShop does with timeData, also empties the entry stored here.
    /// </summary>
    private static Hashtable posAndData = new Hashtable();

    /// <summary>
    /// Handle of the one-second SlowUpdate schedule; -1 means no schedule is running.
    /// </summary>
    private static int schId = -1;

    /// <summary>
    /// Good ids whose slot showed a running cooldown in the last fill pass. The coroutine rebuilds
    /// it and SlowUpdate reads it each second.
    /// </summary>
    private static List<string> CdTimeList = new List<string>();


    /// <summary>
    /// Start position of the scroll camera, captured in Init; ResetCameraPos and FixScrollCameraPos
    /// return the camera here.
    /// </summary>
    private static Vector3 camerapos = new Vector3 (0, 0, 0);

    /// <summary>
    /// Sends the goods cooldown request without arguments. Callers show the loading hint right
    /// after this, and UpdateGoodServerInfo hides it again.
    /// </summary>
    public static void GetGoodServerInfo()
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_GOOD_CDTIME, null);
    }

    /// <summary>
    /// Merges server values with local config for each good id. The first element of json maps good
    /// id to a value list, and values are paired by index with CashShopInfo.serverKeys: keys [a,b]
    /// with values [10,20] give {a:10,b:20}. Next, the values of each configKeys entry are copied
    /// from the ShoplistAndroidInvertData record with the same id. The id must exist locally and
    /// each value list must be at least as long as serverKeys. dict.Add throws if a key appears in
    /// both key lists.
    /// </summary>
    public static void UpdateGoodServerInfo(object json)
    {
        List<object> result = (List<object>)json;
        Dictionary<string, object> data = (Dictionary<string, object>)result[0];

        foreach (var node in data)
        {
			Dictionary<object, object> dict = new Dictionary<object, object> ();
			List<object> nodeValues = (List<object>)node.Value;
			for(int i=0; i< CashShopInfo.serverKeys.Count; i++)
			{
				dict.Add(CashShopInfo.serverKeys[i], nodeValues[i]);
			}
			Dictionary<object, object> localData = (Dictionary<object, object>)(ShoplistAndroidInvertData.GetData()[node.Key]);
			for(int i=0; i<CashShopInfo.configKeys.Count; i++)
			{
				dict.Add(CashShopInfo.configKeys[i], localData[CashShopInfo.configKeys[i]]);
			}

			CashShopInfo.goodsServerInfo[node.Key] = dict;
        }

        // Lists are rebuilt before the coroutine restarts, so the fill pass reads the fresh
        // posAndData.
        RefleshBuildShopData();
        if (rootTr)
        {
            // Any running fill pass is stopped first so two passes never write to the same slots
            // in turn.
            rootTr.gameObject.GetComponent<CashShop>().StopAllCoroutines();
            rootTr.gameObject.GetComponent<CashShop>().StartCoroutine("UpdateShopItemList");
        }
        ShowOrHideLoading(false);
    }

    /// <summary>
    /// The result code arrives boxed as a long, so it is unboxed as long before narrowing to int. A
    /// code of 1 is a success and 0 a failure; any other code is ignored without a tip.
    /// </summary>
    public static void OnBuyGoodResult(object json)
    {
        List<object> result = (List<object>)json;

        int ret = (int)(long)result[0];

        if (ret == 1)
        {
            TinyTip.Instance().SetTip(string.Format("购买成功！\n获得{0}", hintMsg));
            hintMsg = string.Empty;
            UpdateUserRes();
        }
        else if (ret == 0)
        {
            TinyTip.Instance().SetTip("购买失败！");
        }
    }

    /// <summary>
    /// Opens the panel on the RES tab. Init must run before any use of rootTr, and the tab button
    /// is swapped before curTabPos changes so ChangeTabBtnState sees the old button. A fresh fill
    /// pass is started after the slots are hidden.
    /// </summary>
    public static void OpenResShop()
    {
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.BuildingMenu);

        if (!rootTr)
            Init();

        rootTr.gameObject.SetActive(true);

        ChangeTabBtnState(UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/ResBtn"));
        curTabPos = TabBtnPos.RES;
        HideAllShopItems();
        if (rootTr)
        {
            rootTr.gameObject.GetComponent<CashShop>().StopAllCoroutines();
            rootTr.gameObject.GetComponent<CashShop>().StartCoroutine("UpdateShopItemList");
        }
        ResetCameraPos();
        StartOpenEffect(null);

        UpdateUserRes();

        // The check keeps a second one-second schedule from starting when the shop is opened again
        // while already open.
        if (schId == -1)
            schId = TimeManager.RunTimeEvery(1.0f, SlowUpdate, null);

        // Close disables this collider to block repeated presses during the fade-out; opening
        // enables it again.
        rootTr.Find("MidPart/CloseBtn").gameObject.GetComponent<BoxCollider>().enabled = true;

        // Set from outside; when true the draggable camera is scrolled by 500 right after opening.
        if (ScollToCas)
        {
            UIDraggableCamera dargeble = rootTr.GetComponentInChildren<UIDraggableCamera>();
            dargeble.scrollWheelFactor = 1;
            dargeble.Scroll(500);
        }

    }

    /// <summary>
    /// Same sequence as OpenResShop, but it lands on the PROTECT tab and does not use the scroll
    /// flag.
    /// </summary>
    public static void OpenProtectShop()
    {

        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.BuildingMenu);


        if (!rootTr)
            Init();

        rootTr.gameObject.SetActive(true);

        ChangeTabBtnState(UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/ProtectBtn"));
        curTabPos = TabBtnPos.PROTECT;
        HideAllShopItems();
        if (rootTr)
        {
            rootTr.gameObject.GetComponent<CashShop>().StopAllCoroutines();
            rootTr.gameObject.GetComponent<CashShop>().StartCoroutine("UpdateShopItemList");
        }
        ResetCameraPos();
        StartOpenEffect(null);

        UpdateUserRes();

        if (schId == -1)
            schId = TimeManager.RunTimeEvery(1.0f, SlowUpdate, null);

        rootTr.Find("MidPart/CloseBtn").gameObject.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Opens on the TIMES tab without starting a fill pass. The timed list is emptied and requested
    /// from the server, and UpdateGoodServerInfo starts the fill once the reply arrives.
    /// </summary>
    public static void OpenTimeShop()
    {
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.BuildingMenu);


        if (!rootTr)
            Init();

        rootTr.gameObject.SetActive(true);

        ChangeTabBtnState(UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/VIPBtn"));
        curTabPos = TabBtnPos.TIMES;
        HideAllShopItems();

        // Type key 4 ids and timeData are emptied so stale timed goods are not shown while the
        // request is pending.
        CashShopInfo.ClearGoodIdsByTypeKey(4);
        timeData.Clear();

        // curTabPos is already TIMES at this point, so OpenTimeShopList returns at once; the hide
        // and camera reset needed for this tab are done in this method.
        OpenTimeShopList();
        GetGoodServerInfo();
        ShowOrHideLoading(true);

        StartOpenEffect(null);

        UpdateUserRes();

        ResetCameraPos();

        if (schId == -1)
            schId = TimeManager.RunTimeEvery(1.0f, SlowUpdate, null);

        rootTr.Find("MidPart/CloseBtn").gameObject.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Does nothing before Init or after Clear, because loadingTr is null then.
    /// </summary>
    public static void ShowOrHideLoading(bool show)
    {
        if (!loadingTr)
            return;

        loadingTr.gameObject.SetActive(show);
    }

    /// <summary>
    /// Closes in stages. Item effects hide first, then the middle part fades at 0.1 s, and
    /// CloseCallBack deactivates and clears the panel at 0.3 s. The cooldown schedule is removed at
    /// once, so countdowns stop during the fade.
    /// </summary>
    public static void Close()
    {

        if (!rootTr)
            return;


        // Each FightChooseEffect under the panel is told to hide, so the items disappear ahead of
        // the fade.
        FightChooseEffect[] effs = rootTr.gameObject.GetComponentsInChildren<FightChooseEffect>(); ;
        foreach (FightChooseEffect eff in effs)
        {
            eff.DelayShow(false);
        }

        TimeManager.RunAfterTime(0.3f, CloseCallBack, null);

        TimeManager.RunAfterTime(0.1f, DelayHideMiddle, null);

        AudioManager.PlayRollOutAudio();
        if (schId != -1)
            TimeManager.RemoveSchedule(schId);

        schId = -1;

        rootTr.Find("MidPart/CloseBtn").gameObject.GetComponent<BoxCollider>().enabled = false;

    }


    /// <summary>
    /// Runs once a second while the shop is open and redraws every slot on the cooldown list, so
    /// the countdown text in its tip advances.
    /// </summary>
    static void SlowUpdate(object args)
    {
        if (CdTimeList.Count == 0)
        {
            return;
        }

        foreach (string goodId in CdTimeList)
        {
            UpdateProtectCdTime(goodId);
        }
    }

    /// <summary>
    /// Looks up the slot by the good id it was renamed to and skips ids with no slot.
    /// UpdateOtherItem is used whatever the tab, because army-fee slots are never put on the
    /// cooldown list.
    /// </summary>
    static void UpdateProtectCdTime(string goodId)
    {
        Transform itemTr = scrollParent.Find(goodId);
        if (itemTr == null)
        {
            return;
        }
        UpdateOtherItem(itemTr, goodId);
    }
    /// <summary>
    /// Scheduled 0.3 s after opening, the same length as the open fade.
    /// </summary>
    static void PlayRollInEndAudio(object args)
    {
        AudioManager.PlayRollInEndAudio();
    }

    /// <summary>
    /// Does nothing if the panel was already cleared or is inactive. For example, GoToCashShop may
    /// have run Clear during the 0.3 s delay.
    /// </summary>
    static void CloseCallBack(object args)
    {

        if (rootTr == null || !rootTr.gameObject.activeInHierarchy)
            return;

        rootTr.gameObject.SetActive(false);
        // Clear destroys the panel, so any later call that needs it goes through Init again.
        Clear();
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);

        WeaponSystem.OnCloseShop();
    }


    /// <summary>
    /// Resets every cached reference and list, stops the schedule and destroys the panel.
    /// posAndData still holds the list objects that were emptied here until the next
    /// RefleshBuildShopData.
    /// </summary>
    public static void Clear()
    {
        allShopItems.Clear();
        scrollCamerTr = null;
        scrollParent = null;
        curTabPos = TabBtnPos.RES;
        curTabBtnTr = null;
        userResTr = null;
        midPartTr = null;
        armyFeeData.Clear();
        resData.Clear();
        protectData.Clear();
        timeData.Clear();
        vipData.Clear();
        loadingTr = null;

        if (schId != -1)
            TimeManager.RemoveSchedule(schId);

        schId = -1;

        UIManager.DestoryUI(rootTr);
        rootTr = null;


    }

    /// <summary>
    /// Tears the panel down at once with no fade, audio or view changes, and only when it exists.
    /// </summary>
    public static void Hide()
    {
        if (rootTr == null)
            return;
        Clear();
    }

    /// <summary>
    /// Returns the slot currently showing goodId, or null with a warning when the panel is not
    /// built or no slot carries that id.
    /// </summary>
    public static Transform GetItemTransformByGoodId(string goodId)
    {

        if (!scrollParent)
        {
            UtilLog.LogWarning("scrollParent is not inited!");
            return null;
        }

        Transform itemTr = scrollParent.Find(goodId);
        if (!itemTr)
        {
            UtilLog.LogWarning("goodId's Transform is not exits!");
            return null;
        }

        return itemTr;
    }

    /// <summary>
    /// Acts only on a slot whose local x is beyond 860. FixScrollCameraPos then returns the scroll
    /// camera to its stored start position.
    /// </summary>
    public static void ShowItemCentered(string goodId)
    {
        Transform itemTr = GetItemTransformByGoodId(goodId);
        if (!itemTr)
        {
            UtilLog.LogWarning("cust trasform is not exits!");
            return;
        }

        if (itemTr.transform.localPosition.x > 860)
        {
            FixScrollCameraPos(3860);
        }
    }

    /// <summary>
    /// Returns the live list object. RefleshBuildShopData later replaces the field with a new list,
    /// so a reference held by a caller stops tracking it.
    /// </summary>
    public static List<string> GetVipData()
    {
        return vipData;
    }

    /// <summary>
    /// Needs midPartTr, so it runs only after Init. The panel alpha starts at 0 and eases to 1 over
    /// 0.3 s.
    /// </summary>
    static void StartOpenEffect(object args)
    {
        midPartTr.gameObject.GetComponent<UIPanel>().alpha = 0;

        TweenAlpha tw = TweenAlpha.Begin(midPartTr.gameObject, 0.3f, 1);
        tw.method = UITweener.Method.EaseInOut;

        AudioManager.PlayRollInAudio();

        TimeManager.RunAfterTime(0.3f, PlayRollInEndAudio, null);

    }

    /// <summary>
    /// Builds the panel once per open cycle. Data is refreshed first because maxItemCount decides
    /// how many slots are created. The transforms are found by absolute paths under the instance
    /// named CashShopPanel.
    /// </summary>
    static void Init()
    {
        RefleshBuildShopData();
        string parentName = "CashShopPanel";
        string uiPath = "UI/Panels/CashShopPanel";
        rootTr = UIManager.InstantiateToParent(uiPath,
            "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", parentName);

        scrollCamerTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/ContentLists/ScrollCamera");
        scrollParent = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/ContentLists/ScrollParent");
        userResTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/UserRes");
        midPartTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart");
        curTabBtnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/ArmyFeeBtn");
        loadingTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/ContentLists/LoadingHint");

        // The viewport renders through the main UI camera, and the camera's start position is
        // recorded before any scrolling changes it.
        UIViewport viewport = scrollCamerTr.GetComponent<UIViewport>();
        viewport.sourceCamera = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera").GetComponent<Camera>();
        camerapos = scrollCamerTr.localPosition;

        UIDraggableCamera dragCamera = scrollCamerTr.GetComponent<UIDraggableCamera>();
        InitShopItems(dragCamera);
    }

    /// <summary>
    /// Rebuilds every tab list. Army-fee ids come from GoodsInfo in the order it returns them,
    /// while the other tabs come from CashShopInfo by type key and are sorted as strings, so "r10"
    /// comes before "r2".
    /// </summary>
    static void RefleshBuildShopData()
    {
        // Emptied first because Hashtable.Add throws when a key is already present.
        posAndData.Clear();
        armyFeeData = GoodsInfo.GetGoodIds();
        resData = CashShopInfo.GetGoodIdsByTypeKey(2);
        resData.Sort();
        protectData = CashShopInfo.GetGoodIdsByTypeKey(3);
        protectData.Sort();
        vipData = CashShopInfo.GetGoodIdsByTypeKey(5);
        vipData.Sort();
        timeData = CashShopInfo.GetGoodIdsByTypeKey(4);
        timeData.Sort();

        InitMaxShopItemsCount();

        posAndData.Add(TabBtnPos.RES, resData);
        posAndData.Add(TabBtnPos.PROTECT, protectData);
        posAndData.Add(TabBtnPos.ARMYFEE, armyFeeData);
        posAndData.Add(TabBtnPos.TIMES, timeData);
        posAndData.Add(TabBtnPos.VIP, vipData);
    }

    /// <summary>
    /// Takes the largest list size: sizes 6, 3, 4, 0 and 2 give 6.
    /// </summary>
    static void InitMaxShopItemsCount()
    {
        maxItemCount = Mathf.Max(armyFeeData.Count, resData.Count);
        maxItemCount = Mathf.Max(maxItemCount, protectData.Count);
        maxItemCount = Mathf.Max(maxItemCount, timeData.Count);
        maxItemCount = Mathf.Max(maxItemCount, vipData.Count);
    }

    /// <summary>
    /// Creates maxItemCount slots in a row along x, each offset by its collider width. With a width
    /// of 300, slots sit at 0, 300, 600 and so on. Slots are named BuildShopItem0, BuildShopItem1
    /// and so on until an update renames them to a good id.
    /// </summary>
    private static void InitShopItems(UIDraggableCamera dragCamera)
    {
        allShopItems.Clear();
        string prefabPath = "UI/Shop/CashShopItem";
        string item = "BuildShopItem";
        Transform itemTr = null;
        //珍宝阁图片可以滑动，不可以拖拽
        for (int i = 0; i < maxItemCount; ++i)
        {
            itemTr = UIManager.InstantiateToParent(prefabPath,
                "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/ContentLists/ScrollParent", string.Format("{0}{1}", item, i));
            float offset = i * itemTr.GetComponent<BoxCollider>().size.x;
            itemTr.localPosition = new Vector3(offset, 0f, 0f);

            // Both the slot and its Back face forward drags to the scroll camera, so the list
            // scrolls whichever face is showing.
            itemTr.GetComponent<UIDragCamera>().draggableCamera = dragCamera;
            itemTr.Find("Back").GetComponent<UIDragCamera>().draggableCamera = dragCamera;

            allShopItems.Add(itemTr);

            // Slots beyond the army-fee list start hidden; the fill coroutine decides their final
            // state.
            if (i >= armyFeeData.Count)
            {
                itemTr.gameObject.SetActive(false);
            }
            else
            {
                string goodId = armyFeeData[i];
            }
        }
    }

    /// <summary>
    /// Picks the updater for the current tab. A true result means the slot shows a running
    /// cooldown, and the coroutine then adds the good to CdTimeList.
    /// </summary>
    public static bool UpdateOneShopItem(Transform itemTr, string goodId)
    {
        switch (curTabPos)
        {
            case TabBtnPos.ARMYFEE:
                {
                    return UpdateOneArmyFeeItem(itemTr, goodId);
                }
            default:
                {
                    return UpdateOtherItem(itemTr, goodId);
                }
        }
    }

    /// <summary>
    /// Fills a slot for a real-money good from GoodsInfo. The slot is renamed to goodId and its
    /// icon, amount and price are set. Clicks on the slot and on GetBtn both open the payment
    /// confirmation. It returns false, so army-fee goods never join the cooldown list.
    /// </summary>
    static bool UpdateOneArmyFeeItem(Transform itemTr, string goodId)
    {
        itemTr.gameObject.name = goodId;

        UISprite goodIcon = itemTr.Find("Front/GoodIcon").GetComponent<UISprite>();
        UILabel goodName = itemTr.Find("Front/Name").GetComponent<UILabel>();
        UISprite goodCostIcon = itemTr.Find("Front/CostIcon").GetComponent<UISprite>();
        UILabel goodCost = itemTr.Find("Front/Cost").GetComponent<UILabel>();
        UILabel goodResNum = itemTr.Find("Front/Mark/Num").GetComponent<UILabel>();
        UISprite goodResIcon = itemTr.Find("Front/Mark/Icon").GetComponent<UISprite>();
        var armyName = UtilUnity.FindChild(itemTr, "JunFeiIcon").gameObject;
        Transform goodResBg0 = itemTr.Find("Front/Mark/Bg0");


        String UILogFullPath = UtilUnity.GetFullPath(itemTr);

        goodName.gameObject.SetActive(false);

        goodIcon.spriteName = GoodsInfo.GetGoodIconName(goodId);
        goodIcon.height = GoodsInfo.GetGoodIconHeight(goodId);
        goodIcon.width = GoodsInfo.GetGoodIconWidth(goodId);

        System.Collections.ArrayList o = new System.Collections.ArrayList();
        o.Add(goodId);
        o.Add(itemTr);

        itemTr.Find("Front/Mark").gameObject.SetActive(true);
        goodResIcon.spriteName = "None";
        armyName.gameObject.SetActive(true);

        // The amount label joins the count with a yellow gift suffix: count 60 with gift 6 shows
        // "60" followed by "   送:6". A count of 0 or less hides both the number and the army-fee
        // icon.
        if (GoodsInfo.GetGoodNum(goodId) > 0)
        {
            int gift = GoodsInfo.GetGoodGift(goodId);
            string giftText = gift > 0 ? UtilString.FormatColor("   送:" + gift.ToString(), "FFFF00") : string.Empty;
            goodResNum.text = string.Format("{0}{1}", GoodsInfo.GetGoodNum(goodId), giftText);
            goodResNum.gameObject.SetActive(true);
            armyName.SetActive(true);
        }
        else
        {
            goodResNum.gameObject.SetActive(false);
            armyName.SetActive(false);
        }
        // The stored price is divided by 100 with integer division, so 600 shows 6 and 650 also
        // shows 6.
        goodCost.text = "[00FF00]" + GoodsInfo.GetPrice(goodId) / 100;
        goodCostIcon.spriteName = "rmb";

        UIEventManager.RegisterClickEvent(UILogFullPath, BuyGoodUseRMB, goodId);
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(itemTr.Find("Front/GetBtn")), BuyGoodUseRMB, goodId);

        UILabel smallTip = itemTr.Find("Front/Tip").GetComponent<UILabel>();

        itemTr.Find("Front/Mark").gameObject.SetActive(true);
        smallTip.text = string.Empty;
   

        string desc = curTabPos == TabBtnPos.ARMYFEE ? GoodsInfo.GetDesc(goodId) : CashShopInfo.GetGoodDesc(goodId);
        // Only these three ids show the Double marker; every other army-fee good hides it.
        if (goodId.Equals("a002") || goodId.Equals("a004") || goodId.Equals("a006"))
        {
            itemTr.Find("Front/Double").gameObject.SetActive(true);
        }
        else
        {
            itemTr.Find("Front/Double").gameObject.SetActive(false);
        }

        itemTr.Find("Front/GetBtn").gameObject.GetComponent<UISprite>().spriteName = "button_01";

        return false;
    }

    /// <summary>
    /// Fills a slot for an in-game-currency good from CashShopInfo. The front face is shown and tip
    /// lines are built in a fixed order: capacity, cooldown, purchase limits, then base, VIP and
    /// rank requirements. It returns true while the good's cooldown is still running.
    /// </summary>
    public static bool UpdateOtherItem(Transform itemTr, string goodId)
    {
        itemTr.gameObject.name = goodId;

        itemTr.Find("Front").gameObject.SetActive(true);
        itemTr.Find("Back").gameObject.SetActive(false);
        itemTr.localRotation = new Quaternion(0f, 0f, 0f, 0f);

        UISprite goodIcon = itemTr.Find("Front/GoodIcon").GetComponent<UISprite>();
        UILabel goodName = itemTr.Find("Front/Name").GetComponent<UILabel>();
        UILabel SmallTip = itemTr.Find("Back/Name").GetComponent<UILabel>();
        UISprite goodCostIcon = itemTr.Find("Front/CostIcon").GetComponent<UISprite>();
        UILabel goodCost = itemTr.Find("Front/Cost").GetComponent<UILabel>();
        UILabel goodResNum = itemTr.Find("Front/Mark/Num").GetComponent<UILabel>();
        UISprite goodResIcon = itemTr.Find("Front/Mark/Icon").GetComponent<UISprite>();
        UILabel smallTip = itemTr.Find("Front/Tip").GetComponent<UILabel>();
        //获取军费icon
        var armyName = UtilUnity.FindChild(itemTr, "JunFeiIcon").gameObject;
        armyName.gameObject.SetActive(false);

        String UILogFullPath = UtilUnity.GetFullPath(itemTr);


        smallTip.text = string.Empty;
        goodName.gameObject.SetActive(true);
        goodName.text = CashShopInfo.GetGoodName(goodId);
        SmallTip.text = goodName.text;
        goodIcon.spriteName = CashShopInfo.GetGoodIcon(goodId);
        goodIcon.height = CashShopInfo.GetIconHeight(goodId);
        goodIcon.width = CashShopInfo.GetIconWidth(goodId);
        itemTr.Find("Front/Double").gameObject.SetActive(false);
        goodResNum.gameObject.SetActive(true);

        System.Collections.ArrayList o = new System.Collections.ArrayList();
        o.Add(goodId);

        goodResIcon.spriteName = CashShopInfo.GetResIcon(goodId);

        string resDesc = CashShopInfo.GetGoodDesc(goodId);

        itemTr.Find("Back/SmallTip").GetComponent<UILabel>().text = resDesc;
        goodCostIcon.spriteName = "junfei";

        string tip = string.Empty;
        // RefleshCostUI returns the effective price after discount. Zero or less marks a resource
        // exchange, and for resource types 1 and 2 a storage-capacity line is added.
        int realCast = RefleshCostUI(goodCost, goodId, itemTr.Find("Front/Mark"));

        if (realCast <= 0)
        {
            if (CashShopInfo.GetBuyResType(goodId) == 1)
            {
                tip = AppendString(tip, "[AAAAAA]水晶仓库容量不足![-]");
            }
            else if (CashShopInfo.GetBuyResType(goodId) == 2)
            {
                tip = AppendString(tip, "[AAAAAA]天然气仓库容量不足![-]");
            }
        }

        // Cooldown end minus server time, in the same units as GetServerTime: an end of 1000 with
        // a current time of 940 leaves 60. FormatCdTime renders that value into the tip.
        int goodLeftTime = CashShopInfo.GetCdOverTime(goodId) - TimeManager.GetServerTime();

        if (goodLeftTime > 0)
        {
            tip = AppendString(tip, string.Format("{0}: {1}", "[AAAAAA]冷却时间[-]", UtilMath.FormatCdTime(goodLeftTime)));
        }

        DateTime time = UtilTime.GetServerDateTime();
        int time2 = UtilTime.GetTimeOfDay(time.Hour, time.Minute, time.Second);
        int curCount = CashShopInfo.GetUserLimit(goodId);
        int maxCount = CashShopInfo.GetMaxUserLimit(goodId);
        int globalCurCount = CashShopInfo.GetServerLimit(goodId);
        int globalMaxCount = CashShopInfo.GetMaxServerLimit(goodId);

        int limitTypeForSale = CashShopInfo.GetLimitType(goodId);

        itemTr.Find("Front/GetBtn").gameObject.GetComponent<UISprite>().spriteName = "button_01";
        itemTr.Find("Bg0").gameObject.GetComponent<UISprite>().spriteName = "bg_26";
        itemTr.Find("Front/Name").gameObject.GetComponent<UILabel>().color = new Color(1.0f, 0.898f, 0.411f);
        itemTr.Find("Back/Name").gameObject.GetComponent<UILabel>().color = new Color(1.0f, 0.898f, 0.411f);
        itemTr.Find("Back/SmallTip").gameObject.GetComponent<UILabel>().color = new Color(0.3176f, 0.6313f, 1.0f);
        // Limit type 3 checks both the per-user and the global count, 2 only the global count, and
        // 1 only the per-user count; other values add no limit lines. A reached limit greys the
        // name and tip, swaps in button_04 and bg_33, and adds a grey line. Otherwise the
        // remaining amount is shown: a per-user max of 5 with 2 bought shows 3.
        if (limitTypeForSale == 3)
        {
            if (curCount >= maxCount)
            {
                tip = AppendString(tip, "[AAAAAA]已达购买上限![-]");
                itemTr.Find("Front/GetBtn").gameObject.GetComponent<UISprite>().spriteName = "button_04";

                itemTr.Find("Front/Name").gameObject.GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f);
                itemTr.Find("Back/Name").gameObject.GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f);
                itemTr.Find("Back/SmallTip").gameObject.GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f);

                itemTr.Find("Bg0").gameObject.GetComponent<UISprite>().spriteName = "bg_33";
            }
            else
            {
                tip = AppendString(tip, string.Format("[51A3FF]可购  [-][51A3FF]{0}[-]", maxCount - curCount,
                                                      CashShopInfo.GetShowStartTime(goodId),
                                                      CashShopInfo.GetShowEndTime(goodId)));
            }

            // For type 3 the global check runs even when the per-user limit was already reached,
            // so both grey lines can appear together.
            if (globalCurCount >= globalMaxCount)
            {
                tip = AppendString(tip, "[AAAAAA]已售完![-]");
                itemTr.Find("Front/GetBtn").gameObject.GetComponent<UISprite>().spriteName = "button_04";
                itemTr.Find("Bg0").gameObject.GetComponent<UISprite>().spriteName = "bg_33";
                itemTr.Find("Front/Name").gameObject.GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f);
                itemTr.Find("Back/Name").gameObject.GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f);
                itemTr.Find("Back/SmallTip").gameObject.GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f);
            }
            else
            {
                tip = AppendString(tip, string.Format("[51A3FF]剩余 [-] [51A3FF]{0}[-]", globalMaxCount - globalCurCount));
            }
        }
        else if (limitTypeForSale == 2)
        {
            if (globalCurCount >= globalMaxCount)
            {
                tip = AppendString(tip, "[AAAAAA]已售完![-]");
                itemTr.Find("Front/GetBtn").gameObject.GetComponent<UISprite>().spriteName = "button_04";
                itemTr.Find("Front/Name").gameObject.GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f);
                itemTr.Find("Back/Name").gameObject.GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f);
                itemTr.Find("Bg0").gameObject.GetComponent<UISprite>().spriteName = "bg_33";
                
                itemTr.Find("Back/SmallTip").gameObject.GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f);
            }
            else
            {
                tip = AppendString(tip, string.Format("[51A3FF]剩余 [-] [51A3FF]{0}[-]", globalMaxCount - globalCurCount));
            }
        }
        else if (limitTypeForSale == 1)
        {
            if (curCount >= maxCount)
            {
                tip = AppendString(tip, "[AAAAAA]已达购买上限![-]");
                itemTr.Find("Front/GetBtn").gameObject.GetComponent<UISprite>().spriteName = "button_04";
                itemTr.Find("Front/Name").gameObject.GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f);
                itemTr.Find("Back/Name").gameObject.GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f);
                itemTr.Find("Bg0").gameObject.GetComponent<UISprite>().spriteName = "bg_33";
                    itemTr.Find("Back/SmallTip").gameObject.GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f);
            }
            else
            {
                tip = AppendString(tip, string.Format("[51A3FF]可购  [-][51A3FF]{0}[-]", maxCount - curCount,
                                    CashShopInfo.GetShowStartTime(goodId),
                                    CashShopInfo.GetShowEndTime(goodId)));
            }
        }

        // A base requirement is listed only when it is above 1, and the VIP one only when it is
        // above 0. The line is grey while unmet and blue once met.
        if (CashShopInfo.GetMainBuildLevelLimit(goodId) > 1)
        {
            if (CityBuildingCtrl.GetHomeLevel() < CashShopInfo.GetMainBuildLevelLimit(goodId))
            {
                tip = AppendString(tip, string.Format("[AAAAAA]需要主基地 [-] [AAAAAA]{0}[-] [AAAAAA]级[-]", CashShopInfo.GetMainBuildLevelLimit(goodId)));
            }
            else
            {
                tip = AppendString(tip, string.Format("[51A3FF]需要主基地 [-] [51A3FE]{0}[-] [51A3FF]级[-]", CashShopInfo.GetMainBuildLevelLimit(goodId)));
            }
        }

        if (CashShopInfo.GetVipLevelLimit(goodId) > 0)
        {
            if (Singleton<VipModel>.Instance.Level < CashShopInfo.GetVipLevelLimit(goodId))
            {
                tip = AppendString(tip, string.Format("[AAAAAA]需要VIP [-] [AAAAAA]{0}[-] [AAAAAA]级[-]", CashShopInfo.GetVipLevelLimit(goodId)));
            }
            else
            {
                tip = AppendString(tip, string.Format("[51A3FF]需要VIP [-] [51A3FE]{0}[-] [51A3FF]级[-]", CashShopInfo.GetVipLevelLimit(goodId)));
            }
        }

        // The military rank level is derived from the user's Jungong value and compared with the
        // required level. The tip shows the rank name, not its number.
        if (CashShopInfo.GetMilitaryRankLevelLimit(goodId) > 1)
        {
            if (RankInfo.GetLevelByJungong(Singleton<UserData>.Instance.Jungong) < CashShopInfo.GetMilitaryRankLevelLimit(goodId))
            {
                tip = AppendString(tip, string.Format("[AAAAAA]需要军衔  [-][AAAAAA]{0}[-]", RankInfo.GetNameByLevel(CashShopInfo.GetMilitaryRankLevelLimit(goodId))));
            }
            else
            {
                tip = AppendString(tip, string.Format("[51A3FF]需要军衔  [-][51A3FE]{0}[-]", RankInfo.GetNameByLevel(CashShopInfo.GetMilitaryRankLevelLimit(goodId))));
            }
        }

        smallTip.text = tip;

        // Both the whole slot and GetBtn lead to OnCheckBuyGood. InfoBtn and the Back face flip
        // the card using the slot transform wrapped in an ArrayList.
        UIEventManager.RegisterClickEvent(UILogFullPath, OnCheckBuyGood, goodId);

        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(itemTr.Find("Front/GetBtn")), OnCheckBuyGood, goodId);

		UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(itemTr.Find("Front/InfoBtn")), OnGetShopItemInfo, new System.Collections.ArrayList(){itemTr});
		UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(itemTr.Find("Back")), OnDeGetShopItemInfo, new System.Collections.ArrayList(){itemTr});

		// Drag locking depends on how many slots are active, so it is re-evaluated after every
		// slot update.
		LockOrNotUI ();

        return goodLeftTime > 0;
    }

    /// <summary>
    /// Runs the purchase checks in this order: cooldown, resource exchange, sale limits, base, VIP
    /// and rank levels, display window, sale window, then gold. The first failure shows a tip and
    /// stops. If every check passes, the good moves on to OnBuyGood.
    /// </summary>
    private static void OnCheckBuyGood(object args)
    {
        AudioManager.PlayWarningAudio();

        string goodId = (string)args;
        int limitTypeForSale = CashShopInfo.GetLimitType(goodId);
        int curCount = CashShopInfo.GetUserLimit(goodId);
        int maxCount = CashShopInfo.GetMaxUserLimit(goodId);
        int globalCurCount = CashShopInfo.GetServerLimit(goodId);
        int globalMaxCount = CashShopInfo.GetMaxServerLimit(goodId);
        string lastHintMsg = CashShopInfo.GetGoodName(goodId);

        //处于冷却状态中
        int goodLeftTime = CashShopInfo.GetCdOverTime(goodId) - TimeManager.GetServerTime();
        if (goodLeftTime > 0)
        {
            TinyTip.Instance().SetTip("正在冷却!");
            return;
        }

        int price = CashShopInfo.GetPrice(goodId);

        //如果是资源
        if (price == 0)
        {
            // A zero-priced good is a resource exchange. For resource types 1 and 2 this path ends
            // with the storage-capacity tip.
            int resNum = GetResNum(goodId);
            if (CashShopInfo.GetBuyResType(goodId) == 1)
            {
            }
            else if (CashShopInfo.GetBuyResType(goodId) == 2)
            {
            }

            if (price <= 0)
            {
                if (CashShopInfo.GetBuyResType(goodId) == 1)
                {
                    TinyTip.Instance().SetTip("水晶仓库容量不足!");
                    return;
                }
                else if (CashShopInfo.GetBuyResType(goodId) == 2)
                {
                    TinyTip.Instance().SetTip("天然气仓库容量不足!");
                    return;
                }
            }
            //计算资源打折
            else
            {
                int saleOff = CashShopInfo.GetSaleOff(goodId);
                DateTime now = UtilTime.GetServerDateTime();
                DateTime saleOffStartDate = UtilTime.GetServerDateTime(CashShopInfo.GetSaleOffStartTime(goodId));
                DateTime saleOffEndDate = UtilTime.GetServerDateTime(CashShopInfo.GetSaleOffEndTime(goodId));
                if (saleOff != 100
                    && now.CompareTo(saleOffEndDate) <= 0
                    && now.CompareTo(saleOffStartDate) >= 0)
                {
                    price = Mathf.CeilToInt(price * 1.0f * saleOff / 100);
                }

                if (CashShopInfo.GetBuyResType(goodId) == 1)
                {
                    lastHintMsg = string.Format("{0}{1}", GetResNum(goodId), "水晶");
                }
                else
                {
                    lastHintMsg = string.Format("{0}{1}", GetResNum(goodId), "天然气");
                }
            }
        }

        // For limit type 3 the per-user limit is tested before the global one, so only the
        // per-user tip shows when both are reached.
        if (limitTypeForSale == 3)
        {
            if (curCount >= maxCount)
            {
                TinyTip.Instance().SetTip("已达购买上限!");
                return;
            }
            else if (globalCurCount >= globalMaxCount)
            {
                TinyTip.Instance().SetTip("已售完!");
                return;
            }
        }
        else if (limitTypeForSale == 2)
        {
            if (globalCurCount >= globalMaxCount)
            {
                TinyTip.Instance().SetTip("已售完!");
                return;
            }
        }
        else if (limitTypeForSale == 1)
        {
            if (curCount >= maxCount)
            {
                TinyTip.Instance().SetTip("已达购买上限!");
                return;
            }
        }

        // Unlike the slot display, these checks apply every requirement value: a requirement of 1
        // passes for any home level of 1 or more.
        if (CityBuildingCtrl.GetHomeLevel() < CashShopInfo.GetMainBuildLevelLimit(goodId))
        {
            TinyTip.Instance().SetTip("需要主基地[FF0000]" + CashShopInfo.GetMainBuildLevelLimit(goodId) + "[-]级!");
            return;
        }

        if (Singleton<VipModel>.Instance.Level < CashShopInfo.GetVipLevelLimit(goodId))
        {
            TinyTip.Instance().SetTip("需要VIP[FF0000]" + CashShopInfo.GetVipLevelLimit(goodId) + "[-]级!");
            return;
        }

        if (RankInfo.GetLevelByJungong(Singleton<UserData>.Instance.Jungong) < CashShopInfo.GetMilitaryRankLevelLimit(goodId))
        {
            TinyTip.Instance().SetTip("需要军衔[FF0000]" + RankInfo.GetNameByLevel(CashShopInfo.GetMilitaryRankLevelLimit(goodId)) + "[-]!");
            return;
        }

        // The display window is checked first and reports ended or not yet started; the separate
        // start-to-end sale window is checked next.
        DateTime now2 = UtilTime.GetServerDateTime();
        DateTime showStartTime = UtilTime.GetServerDateTime(CashShopInfo.GetShowStartTime(goodId));
        DateTime showEndTime = UtilTime.GetServerDateTime(CashShopInfo.GetShowEndTime(goodId));
        if (now2.CompareTo(showEndTime) > 0)
        {
            TinyTip.Instance().SetTip("活动已结束!");
            return;
        }
        if (now2.CompareTo(showStartTime) < 0)
        {
            TinyTip.Instance().SetTip("活动未开始!");
            return;
        }

        if (now2.CompareTo(UtilTime.GetServerDateTime(CashShopInfo.GetStartTime(goodId))) < 0
            || now2.CompareTo(UtilTime.GetServerDateTime(CashShopInfo.GetEndTime(goodId))) > 0)
        {
            TinyTip.Instance().SetTip("当前时间不能购买!");
            return;
        }

        // When gold is short, a dialog offers GoToCashShop instead of buying.
        if (price > Singleton<RoleModel>.Instance.RoleInfo.Gold)
        {
            AlertDialog.ShowDialog(GoToCashShop, null, "军费不足!", string.Empty, new string[] { "去充值", "取消" }, AlertDialog.Style.Welcome);
            return;
        }

        // Argument layout read by OnBuyGood and OnBuy: [0] good id, [1] price as a string, [2]
        // text for the confirmation and success tips.
        System.Collections.ArrayList s = new System.Collections.ArrayList();
        s.Add(goodId);
        s.Add(price.ToString());
        s.Add(lastHintMsg);
        OnBuyGood(s);
    }

	/// <summary>
	/// Plays the card flip to the Back face. args must be an ArrayList whose first element is the
	/// slot transform.
	/// </summary>
	private static void OnGetShopItemInfo(object args)
	{
		System.Collections.ArrayList slist = (System.Collections.ArrayList)args;
		Transform itemTr = (Transform)slist[0];

		itemTr.gameObject.animation.Stop ();
		itemTr.gameObject.animation.Play ("cashshopfromtoback");
	}

	/// <summary>
	/// Reverses OnGetShopItemInfo, flipping the card back to its front.
	/// </summary>
	private static void OnDeGetShopItemInfo(object args)
	{
		System.Collections.ArrayList slist = (System.Collections.ArrayList)args;
		Transform itemTr = (Transform)slist[0];

		itemTr.gameObject.animation.Stop ();
		itemTr.gameObject.animation.Play ("cashshopbacktofrom");
	}

    /// <summary>
    /// Runs only when the dialog is confirmed. Clear destroys the shop immediately, with no fade,
    /// before the VipCtrl view opens.
    /// </summary>
    private static void GoToCashShop(bool isSure, object args)
    {
        if (!isSure)
        {
            return;
        }
        AudioManager.PlaySecondLevelBtnAudio();

        Clear();
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.VipCtrl);
    }

    #region 折后价格购买逻辑，计算获得资源数量，发送Rpc等购买操作
    /// <summary>
    /// Works out how much of the chosen resource a good grants: type 1 mineral, 2 gas, 3 dark
    /// matter, anything else 0. Below 100 percent, the percentage is applied to free capacity:
    /// capacity 10000, stock 4000 and 50 percent give 50 percent of 6000, so 3000 before ToInt. At
    /// 100 or more the whole free space is granted. When stock already exceeds capacity the result
    /// is negative.
    /// </summary>
    static int GetResNum(string goodId)
    {
        int resCap = CityBuildingCtrl.GetGasTotalCapacity();
        int mineralCap = CityBuildingCtrl.GetMineralTotalCapacity();
        int darkCap = CityBuildingCtrl.GetDarkMatterTotalCapacity();
        int resType = CashShopInfo.GetBuyResType(goodId);
        int resPercent = CashShopInfo.GetBuyResPercent(goodId);
        int resNum = 0;
        if (resType == 1)
        {
            if (resPercent < 100)
            {
                resNum = UtilMath.ToInt(resPercent * 1.0f / 100 * (mineralCap - Singleton<UserData>.Instance.GetMineral()));
            }
            else
            {
                resNum = mineralCap - Singleton<UserData>.Instance.GetMineral();
            }

        }
        else if (resType == 2)
        {
            if (resPercent < 100)
            {
                resNum = UtilMath.ToInt(resPercent * 1.0f / 100 * (resCap - Singleton<UserData>.Instance.GetGas()));
            }
            else
            {
                resNum = resCap - Singleton<UserData>.Instance.GetGas();
            }


        }
        else if (resType == 3)
        {
            if (resPercent < 100)
            {
                int temp = UtilMath.ToInt(resPercent * 1.0f / 100 * (resNum = darkCap - Singleton<UserData>.Instance.GetDarkMatter()));
                resNum = temp;
            }
            else
            {
                resNum = darkCap - Singleton<UserData>.Instance.GetDarkMatter();
            }
        }
        return resNum;
    }

    /// <summary>
    /// Shows the final confirmation. The first reward id of the good is looked up in
    /// LoginRewardData, and if its resource grant would push any stock past capacity, a warning
    /// dialog replaces the normal one. Both dialogs call OnBuy with the same args.
    /// </summary>
    static void OnBuyGood(object args)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        System.Collections.ArrayList slist = (System.Collections.ArrayList)args;
        string goodId = (string)slist[0];
        string cost = (string)slist[1];
        string giftDesc = (string)slist[2];
        List<object> reward_ids = (List<object>)CashShopInfo.GetRewardIdList(goodId);
        int temprewardid = Convert.ToInt32(reward_ids[0]);
        //得到资源类型和类型数量，判断是否仓库溢出
        try
        {
            Dictionary<object, object> rewardData = (Dictionary<object, object>)LoginRewardData.GetData()[temprewardid.ToString()];
            if (rewardData["resource"] != null)
            {
                object[] resRewardArray = (object[])rewardData["resource"];
                if (resRewardArray.Length > 0)
                {

                    // The resource array is read at positions 0, 1 and 3 for mineral, gas and dark
                    // matter; position 2 is not read.
                    int mineral = Convert.ToInt32(resRewardArray[0]);
                    int gas = Convert.ToInt32(resRewardArray[1]);
                    int dark = Convert.ToInt32(resRewardArray[3]);

                    if (mineral != 0 || gas != 0 || dark != 0)
                    {

                        int gasCap = CityBuildingCtrl.GetGasTotalCapacity();
                        int mineralCap = CityBuildingCtrl.GetMineralTotalCapacity();
                        int darkCap = CityBuildingCtrl.GetDarkMatterTotalCapacity();
                        // Example: 9000 mineral held plus a 2000 reward is 11000, over a 10000
                        // capacity, so the warning shows and the later checks are skipped.
                        if (Singleton<UserData>.Instance.GetMineral() + mineral > mineralCap)
                        {
                            AlertDialog.ShowDialog(OnBuy, args, "提示",
                                "您的晶体仓库不足,有可能[FF0000]无法[-]获得资源!", new string[] { "继续购买", "取消" }, AlertDialog.Style.Pay);
                            return;
                        }

                        if (Singleton<UserData>.Instance.GetGas() + gas > gasCap)
                        {
                            AlertDialog.ShowDialog(OnBuy, args, "提示",
                                 "您的天然气仓库不足,有可能[FF0000]无法[-]获得资源!", new string[] { "继续购买", "取消" }, AlertDialog.Style.Pay);
                            return;
                        }

                        if (Singleton<UserData>.Instance.GetDarkMatter() + dark > darkCap)
                        {
                            AlertDialog.ShowDialog(OnBuy, args, "提示",
                                 "您的暗物质仓库不足,有可能[FF0000]无法[-]获得资源!", new string[] { "继续购买", "取消" }, AlertDialog.Style.Pay);
                            return;
                        }
                    }

                }
            }
            // The format puts the cost in slot 1 and the purchase text in slot 0, both wrapped by
            // FormatRed.
            AlertDialog.ShowDialog(OnBuy, args, "提示",
               string.Format("确定购买花费{1}军费购买{0}?", UtilString.FormatRed(giftDesc), UtilString.FormatRed(cost)), new string[] { "确定", "取消" }, AlertDialog.Style.Pay);


        }
        catch (Exception e)
        {
            // Any lookup or cast failure inside the try is logged and falls back to the normal
            // confirmation, so the purchase can still go ahead.
            Debug.LogError(e);
            AlertDialog.ShowDialog(OnBuy, args, "提示",
               string.Format("确定购买花费{1}军费购买{0}?", UtilString.FormatRed(giftDesc), UtilString.FormatRed(cost)), new string[] { "确定", "取消" }, AlertDialog.Style.Pay);
        }
    }
    #endregion

    /// <summary>
    /// hintMsg is stored even when the dialog is cancelled. The buy request is sent only when
    /// isSure is true, and OnBuyGoodResult shows the outcome.
    /// </summary>
    public static void OnBuy(bool isSure, object args)
    {
        System.Collections.ArrayList slist = (System.Collections.ArrayList)args;
        string goodId = (string)slist[0];
        hintMsg = (string)slist[2];

        if (isSure)
        {
            BuyGood(goodId);
        }
    }

    static void BuyGood(string goodId)
    {
        // Every purchase requests a quantity of 1.
        TcpRpc.Call(RpcDispatch.RPC_SERVER_BUY_GOOD, new List<object> { goodId, 1 });
    }

    private static void BuyGoodUseRMB(object args)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        string goodId = (string)args;
        // The id a007 gets a fixed display name; every other good uses its GoodsInfo name.
        string goodName = goodId == "a007" ? "月卡" : GoodsInfo.GetGoodName(goodId);
        AlertDialog.ShowDialog(OnBuyGoodUseRMB, args, "提示",
            string.Format("确定购买{0}?", UtilString.FormatRed(goodName)), new string[] { "确定", "取消" }, AlertDialog.Style.Pay);
    }

    private static void OnBuyGoodUseRMB(bool isSure, object args)
    {
        string goodId = (string)args;
        if (isSure)
        {
            // Passes the hintMsg currently held, which comes from the last OnBuy or is empty after
            // a successful purchase. The loading hint then blocks the close button.
            ThirdPlatformPay.CallPay(goodId, hintMsg);
            ShowOrHideLoading(true);
            UtilLog.LogNormal("获取支付单号, goodId:\t" + goodId + "\t hintmsg :\t" + GoodsInfo.GetGoodName(goodId));
        }
    }

    /// <summary>
    /// Needs the panel, because userResTr is cached in Init; it does nothing while the panel is not
    /// built.
    /// </summary>
    static void UpdateUserRes()
    {
        if (!rootTr)
            return;

        UILabel mineralNum = userResTr.Find("Mineral/Num").GetComponent<UILabel>();
        UILabel gasNum = userResTr.Find("Gas/Num").GetComponent<UILabel>();
        UILabel darkNum = userResTr.Find("DarkMatter/Num").GetComponent<UILabel>();
        UILabel armyNum = userResTr.Find("Gold/Num").GetComponent<UILabel>();

        mineralNum.text = UtilMath.FormatDouHao(Singleton<UserData>.Instance.GetMineral());
        gasNum.text = UtilMath.FormatDouHao(Singleton<UserData>.Instance.GetGas());
        darkNum.text = UtilMath.FormatDouHao(Singleton<UserData>.Instance.GetDarkMatter());
        armyNum.text = UtilMath.FormatDouHao(Singleton<RoleModel>.Instance.RoleInfo.Gold);

        // A stock above its storage capacity is drawn in red; gold has no capacity check.
        mineralNum.color = Singleton<UserData>.Instance.GetMineral() > CityBuildingCtrl.GetMineralTotalCapacity() ? Color.red : Color.white;
        gasNum.color = Singleton<UserData>.Instance.GetGas() > CityBuildingCtrl.GetGasTotalCapacity() ? Color.red : Color.white;
        darkNum.color = Singleton<UserData>.Instance.GetDarkMatter() > CityBuildingCtrl.GetDarkMatterTotalCapacity() ? Color.red : Color.white;
    }

    /// <summary>
    /// Marks btnTr as the selected tab. The previous button's children are swapped back first, then
    /// the new button's are swapped; missing Bg_Unchoosed or Bg_Choosed children are skipped.
    /// </summary>
    static void ChangeTabBtnState(Transform btnTr)
    {
        if (curTabBtnTr)
        {
            Transform unchooseTr = UtilUnity.FindChild(curTabBtnTr, "Bg_Unchoosed");
            if (unchooseTr != null)
            {
                unchooseTr.gameObject.SetActive(true);
            }
            Transform chooseTr = UtilUnity.FindChild(curTabBtnTr, "Bg_Choosed");
            if (chooseTr != null)
            {
                chooseTr.gameObject.SetActive(false);
            }
        }

        Transform unchooseTr1 = UtilUnity.FindChild(btnTr, "Bg_Unchoosed");
        if (unchooseTr1 != null)
        {
            unchooseTr1.gameObject.SetActive(false);
        }
        Transform storyTr3 = UtilUnity.FindChild(btnTr, "Bg_Choosed");
        if (storyTr3 != null)
        {
            storyTr3.gameObject.SetActive(true);
        }
        curTabBtnTr = btnTr;

    }

    /// <summary>
    /// Coroutine run on the panel's own component. Slot i shows curData[i], with a 0.03 s wait
    /// before each filled slot, so 10 items take about 0.3 s to appear. Slots past the end of the
    /// list are hidden without waiting. Because it yields, a tab change must stop it before
    /// starting a new pass.
    /// </summary>
    IEnumerator UpdateShopItemList()
    {
        // Emptied at the start so SlowUpdate only refreshes cooldown goods from the current pass.
        CdTimeList.Clear();
        List<string> curData = ((List<string>)posAndData[curTabPos]);
        int index = 0;
        foreach (var itemTr in allShopItems)
        {
            if (index < curData.Count)
            {
                yield return new WaitForSeconds(0.03f);
                itemTr.gameObject.SetActive(true);
                if (UpdateOneShopItem(itemTr, curData[index]))
                {
                    CdTimeList.Add(curData[index]);
                }
                index++;
            }
            else
            {
                itemTr.gameObject.SetActive(false);
                index++;
            }

        }
        // NoItemTip is shown only when the current tab's list is empty.
        rootTr.Find("MidPart/ContentLists/NoItemTip").gameObject.SetActive(curData.Count == 0);
    }

    /// <summary>
    /// Returns the scroll camera to its recorded start position. Any SpringPosition on it is
    /// disabled so a running spring does not pull it away again.
    /// </summary>
    static void FixScrollCameraPos(float posX)
    {
        scrollCamerTr.localPosition = camerapos;

        if (scrollCamerTr.gameObject.GetComponent<SpringPosition>())
        {
            scrollCamerTr.gameObject.GetComponent<SpringPosition>().enabled = false;
        }
    }

    /// <summary>
    /// Does nothing if ARMYFEE is already the current tab. Otherwise it swaps the button, hides
    /// every slot, restarts the fill pass and resets the scroll.
    /// </summary>
    private static void OpenArmyFeeShopList()
    {
        if (curTabPos == TabBtnPos.ARMYFEE)
        {
            return;
        }

        curTabPos = TabBtnPos.ARMYFEE;

        Transform btnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/ArmyFeeBtn");
        ChangeTabBtnState(btnTr);

        HideAllShopItems();
        if (rootTr)
        {
            rootTr.gameObject.GetComponent<CashShop>().StopAllCoroutines();
            rootTr.gameObject.GetComponent<CashShop>().StartCoroutine("UpdateShopItemList");
        }
        ResetCameraPos();
        
    }

    /// <summary>
    /// Same steps as OpenArmyFeeShopList, for the RES tab.
    /// </summary>
    private static void OpenResShopList()
    {
        if (curTabPos == TabBtnPos.RES)
        {
            return;
        }

        curTabPos = TabBtnPos.RES;

        Transform btnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/ResBtn");
        ChangeTabBtnState(btnTr);

        HideAllShopItems();
        if (rootTr)
        {
            rootTr.gameObject.GetComponent<CashShop>().StopAllCoroutines();
            rootTr.gameObject.GetComponent<CashShop>().StartCoroutine("UpdateShopItemList");
        }
        ResetCameraPos();
    }

    /// <summary>
    /// Same steps as OpenArmyFeeShopList, for the PROTECT tab.
    /// </summary>
    private static void OpenProtectShopList()
    {
        if (curTabPos == TabBtnPos.PROTECT)
        {
            return;
        }

        curTabPos = TabBtnPos.PROTECT;

        Transform btnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/ProtectBtn");
        ChangeTabBtnState(btnTr);

        HideAllShopItems();
        if (rootTr)
        {
            rootTr.gameObject.GetComponent<CashShop>().StopAllCoroutines();
            rootTr.gameObject.GetComponent<CashShop>().StartCoroutine("UpdateShopItemList");
        }
        ResetCameraPos();
    }

    /// <summary>
    /// Switches to TIMES without starting a fill pass; callers request server data, and
    /// UpdateGoodServerInfo starts the fill.
    /// </summary>
    private static void OpenTimeShopList()
    {
        if (curTabPos == TabBtnPos.TIMES)
        {
            return;
        }

        curTabPos = TabBtnPos.TIMES;

        Transform btnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/VIPBtn");
        ChangeTabBtnState(btnTr);

        HideAllShopItems();

        ResetCameraPos();
    }

    /// <summary>
    /// Runs 0.1 s after Close and fades over 0.2 s, so the fade ends at 0.3 s, just when
    /// CloseCallBack deactivates the panel. It is skipped if the panel is already gone or inactive.
    /// </summary>
    static void DelayHideMiddle(object args)
    {
        if (midPartTr == null || !midPartTr.gameObject.activeInHierarchy)
            return;

        TweenAlpha tw = TweenAlpha.Begin(midPartTr.gameObject, 0.2f, 0);
        tw.method = UITweener.Method.EaseInOut;
    }


    /// <summary>
    /// The flag goes straight to SetActive, so true makes the army-fee button visible and false
    /// hides it.
    /// </summary>
    static void HideArmyFee(bool isHide)
    {
        Transform btnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/ArmyFeeBtn");
        if (btnTr != null)
        {
            btnTr.gameObject.SetActive(isHide);
        }
    }

    /// <summary>
    /// The camera is fetched again by path on each call, so this works even when the field is
    /// stale. It does nothing when the panel does not exist.
    /// </summary>
    static void ResetCameraPos()
    {
        scrollCamerTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/ContentLists/ScrollCamera");
        if (scrollCamerTr)
        {
            scrollCamerTr.localPosition = camerapos;

            if (scrollCamerTr.gameObject.GetComponent<SpringPosition>())
            {
                scrollCamerTr.gameObject.GetComponent<SpringPosition>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Same SetActive behaviour for the protect, resource and VIP buttons: true shows them and
    /// false hides them.
    /// </summary>
    public static void HideOthers(bool isHide)
    {
        Transform btnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/ProtectBtn");
        if (btnTr != null)
        {
            btnTr.gameObject.SetActive(isHide);
        }
        btnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/ResBtn");
        if (btnTr != null)
        {
            btnTr.gameObject.SetActive(isHide);
        }
        btnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/CashShopPanel/MidPart/VIPBtn");
        if (btnTr != null)
        {
            btnTr.gameObject.SetActive(isHide);
        }
    }

    /// <summary>
    /// Joins tip lines with a newline and ignores an empty addition: "" plus "A" gives "A", and "A"
    /// plus "B" gives "A\nB". Both arguments must be non-null because Equals is called on them.
    /// </summary>
    static string AppendString(string str, string append)
    {
        if (!(append.Equals(string.Empty)))
        {
            if (!(str.Equals(string.Empty)))
            {
                str += "\n";
            }
            str += append;
        }
        return str;
    }

    /// <summary>
    /// Does nothing when the panel is not built, since the slot pool belongs to it.
    /// </summary>
    static void HideAllShopItems()
    {
        if (!rootTr)
            return;

        foreach (var itemTr in allShopItems)
        {
            itemTr.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Writes the cost label and returns the price actually charged. The resource mark is hidden
    /// unless the price branch shows it. A zero price marks a resource exchange: the mark shows the
    /// amount from GetResNum and the cost shows 0.
    /// </summary>
    static int RefleshCostUI(UILabel Cost, string goodId, Transform ResMark)
    {
        ResMark.gameObject.SetActive(false);
        int cast = CashShopInfo.GetPrice(goodId);

        //is exchange
        if (cast == 0)
        {
            int resNum = GetResNum(goodId);
            ResMark.Find("JunFeiIcon").gameObject.SetActive(false);
            ResMark.Find("Icon").gameObject.GetComponent<UISprite>().spriteName = CashShopInfo.GetResIcon(goodId);
            if (CashShopInfo.GetBuyResType(goodId) == 1)
            {
                ResMark.Find("Num").gameObject.GetComponent<UILabel>().text = string.Format("获得{0}晶矿", resNum.ToString());
            }
            else
            {
                ResMark.Find("Num").gameObject.GetComponent<UILabel>().text = string.Format("获得{0}天然气", resNum.ToString());
            }

            if (cast > 0)
            {
                int saleOff = CashShopInfo.GetSaleOff(goodId);
                DateTime now = UtilTime.GetServerDateTime();
                DateTime saleOffStartDate = UtilTime.GetServerDateTime(CashShopInfo.GetSaleOffStartTime(goodId));
                DateTime saleOffEndDate = UtilTime.GetServerDateTime(CashShopInfo.GetSaleOffEndTime(goodId));
                if (saleOff == 100
                    || now.CompareTo(saleOffEndDate) > 0
                    || now.CompareTo(saleOffStartDate) < 0)
                {
                    Cost.text = "[00F6FF]" + cast.ToString() + "[-]";
                }
                else
                {
                    int saleCost = Mathf.CeilToInt(cast * 1.0f * saleOff / 100); ;
                    Cost.text = "[s][AAAAAA]" + cast.ToString() + "[/s] 折后 [-][00F6FF]" + saleCost.ToString() + "[-]";
                    cast = saleCost;
                }
                ResMark.gameObject.SetActive(true);
            }
            else
            {
                Cost.text = "[00F6FF]0";
            }
        }
        else
        {
            // A non-zero price is discounted by a whole-number percentage and rounded up, whatever
            // the sale dates. For example, 150 at 80 becomes 120 and is shown next to the
            // struck-out 150, and 99 at 85 gives 84.15, which rounds up to 85.
            int saleOff = CashShopInfo.GetSaleOff(goodId);
            if (saleOff == 100)
            {
                Cost.text = "[00F6FF]" + cast.ToString() + "[-]";
            }
            else
            {
                int saleCost = Mathf.CeilToInt(cast * 1.0f * saleOff / 100);
                Cost.text = "[s][AAAAAA]" + cast.ToString() + "[/s] 折后 [-][00F6FF]" + saleCost.ToString() + "[-]";
                cast = saleCost;
            }
        }
        return cast;

    }

    public static void OnResBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        OpenResShopList();
    }

    public static void OnProtectBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        OpenProtectShopList();
    }

    public static void OnArmyFeeBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        OpenArmyFeeShopList();
    }

    /// <summary>
    /// The tab check comes before the clear, so tapping the active TIMES tab again neither wipes
    /// the list nor sends a new request.
    /// </summary>
    public static void OnTimeBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();

        if (curTabPos == TabBtnPos.TIMES)
        {
            return;
        }

        CashShopInfo.ClearGoodIdsByTypeKey(4);
        timeData.Clear();

        OpenTimeShopList();
        GetGoodServerInfo();
        ShowOrHideLoading(true);
    }

    /// <summary>
    /// Blocked while the loading hint is visible, so a pending request or payment cannot be
    /// abandoned by closing.
    /// </summary>
    public static void OnCloseBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();

        if (loadingTr && loadingTr.gameObject.activeInHierarchy)
            return;

        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.CashShop);
    }

    /// <summary>
    /// Counts the active slots, then points every active slot and its Back face at the scroll
    /// camera when there are 4 or more, or detaches them when there are fewer, which stops
    /// dragging. During a fill pass, slots updated while fewer than 4 are active stay detached
    /// until a later update counts 4 or more.
    /// </summary>
    static void LockOrNotUI()
    {
        int acitveitem = 0;
        foreach (var itemTr in allShopItems)
        {
            if (itemTr.gameObject.activeSelf)
            {
                acitveitem++;
            }
        }
        
        foreach (var itemTr in allShopItems)
        {
            if (itemTr.gameObject.activeSelf)
            {
                itemTr.gameObject.GetComponent<UIDragCamera>().draggableCamera = acitveitem < 4 ? null : scrollCamerTr.GetComponent<UIDraggableCamera>();
                itemTr.Find("Back").gameObject.GetComponent<UIDragCamera>().draggableCamera = acitveitem < 4 ? null : scrollCamerTr.GetComponent<UIDraggableCamera>();
            }
        }
    }

    /// <summary>
    /// Read only by OpenResShop; when true, the list is scrolled right after that tab opens.
    /// </summary>
    public static bool ScollToCas = false;
}
