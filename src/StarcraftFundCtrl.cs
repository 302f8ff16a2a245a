/*
 * Runs the fund panel as a single view that is created on first use. Open hides two other views,
 * asks StarcraftFundDataStore for fresh data and shows the panel, which shows a loading hint while
 * that request is pending. When the reply arrives, the store calls ApplyData on Instance.
 * ApplyData fills the labels and the purchase button, and either builds one row per item over
 * several frames or refreshes the rows that already exist. Close only hides the panel, while Clear
 * destroys it and drops the store's data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// StarcraftFundCtrl.cs
/// 星际基金
/// </summary>
public class StarcraftFundCtrl : MonoBehaviour {
    private UILabel desc;
    private UILabel limitation;
    private Transform purchaseBtn;
    private Transform chargeBtn;
    private Transform loadingTr;
    private UIDraggableCamera draggableCam;
    private List<StarcraftFundItem> items;

    /// <summary>
    /// Set in Awake and reset only by Clear; the static Open, Close and Clear and the store's reply
    /// handler all reach the panel through it.
    /// </summary>
    private static StarcraftFundCtrl instance = null;
    public static StarcraftFundCtrl Instance {
        get { return instance; }
    }


    public static void Open() {
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.MainInfo_JustClose);
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.BuildingMenu);

        // Raises the store's waiting flag before Show runs, so ApplyData shows the loading hint
        // instead of reading data that has not arrived yet.
        StarcraftFundDataStore.GetStarcraftFundData();


        // Init adds this component to a newly instantiated panel; Awake runs inside AddComponent
        // and sets instance, so instance can be used on the next line.
        if (instance == null) {
            Init();
        }
        instance.Show();
    }

    public static void Close() {
        if (!instance) {
            return;
        }
        // Only hides the panel; rows, click registrations and store data are kept for the next
        // Open.
        instance.gameObject.SetActive(false);
    }

    public static void Clear() {
        if (!instance) {
            return;
        }

        Destroy(instance.gameObject);
        instance = null;

        // Also drops the store's data, so the next reply builds a fresh data object.
        StarcraftFundDataStore.Clear();
    }

    private static void Init() {
        Transform trans = UIManager.InstantiateToParent(UiStarCraftFund.STARCRAFT_FUND_PANEL_PREFABE_PATH, UIManager.PATH_UI_STRETCH_PANEL, UiStarCraftFund.NAME_STARCRAFTFUND_PANEL);
        trans.gameObject.AddComponent<StarcraftFundCtrl>();
    }

    /// <summary>
    /// Finds child widgets by paths relative to the panel and registers clicks by full path; the
    /// close button uses the fixed PATH constant, which matches because Init names the panel
    /// NAME_STARCRAFTFUND_PANEL under the stretch panel.
    /// </summary>
    void Awake() {
        instance = this;

        desc = transform.Find(UiStarCraftFund.NAME_STARCRAFTFUNDPANEL_LABEL + "/Desc").GetComponent<UILabel>();
        limitation = transform.Find(UiStarCraftFund.NAME_STARCRAFTFUNDPANEL_LABEL + "/VipTips").GetComponent<UILabel>();
        purchaseBtn = transform.Find("Buttons/" + UiStarCraftFund.NAME_STARCRAFT_PURCHASE_BTN);
        chargeBtn = transform.Find("Buttons/" + UiStarCraftFund.NAME_STARCRAFT_CHARGE_BTN);
        loadingTr = transform.Find(UiStarCraftFund.NAME_STARCRAFT_CONTENT_LIST + "/LoadingHint");
        draggableCam = transform.Find(UiStarCraftFund.NAME_STARCRAFT_CONTENT_LIST + "/ScrollCamera").GetComponent<UIDraggableCamera>();
        // The list's viewport takes the shared UI camera as its source camera.
        draggableCam.GetComponent<UIViewport>().sourceCamera = UIManager.GetUITransform(UIManager.PATH_UI_CAMERA).GetComponent<Camera>();

        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(purchaseBtn), OnPurchaseClick);
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(chargeBtn), OnChargeClick);
        UIEventManager.RegisterClickEvent(UiStarCraftFund.PATH_STARCRAFTFUNDPANEL_CLOSE_BTN, OnCloseClick);
    }

    void OnCloseClick(object args) {
        Close();
        Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.MainInfo_JustOpen);
        LoginActivity.SetTotalNewCount();
    }

    void OnChargeClick(object args) {
        Close();
        Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.VipCtrl);
    }

    void OnPurchaseClick(object args) {
        if (StarcraftFundDataStore.Data == null) {
            return;
        }

        // InValid shows the VIP tip and stops; only Canbuy sends the purchase request, so Buyed
        // and any other state do nothing.
        if (StarcraftFundDataStore.Data.State == StarcraftFundState.InValid) {
            TinyTip.ShowTips("需达到VIP等级2才能购买");
            return;
        }

        if (StarcraftFundDataStore.Data.State == StarcraftFundState.Canbuy) {
            StarcraftFundDataStore.PurchaseFund();
        }
    }

    void Show() {
        instance.gameObject.SetActive(true);
        ApplyData();
    }

    /// <summary>
    /// 根据协议返回的data来设置页面元素
    /// </summary>
    public void ApplyData() {
        // While a request is pending, only the loading hint changes; the store calls ApplyData
        // again once the reply is parsed.
        if (StarcraftFundDataStore.IsWaitingDataReturn) {
            ShowLoading(true);
            return;
        }

        desc.text = StarcraftFundDataStore.Data.Desc;
        limitation.text = StarcraftFundDataStore.Data.Limitation;

        // The purchase button is hidden once the fund is Buyed; otherwise it gets the button_01
        // sprite only in Canbuy and button_04 in every other state.
        purchaseBtn.Find("Bg").GetComponent<UISprite>().spriteName = StarcraftFundDataStore.Data.State == StarcraftFundState.Canbuy ? "button_01" : "button_04";
        purchaseBtn.gameObject.SetActive(StarcraftFundDataStore.Data.State != StarcraftFundState.Buyed);

        // The first fill builds rows in a coroutine, which hides the loading hint itself after the
        // last row is added.
        if (items == null) {
            StartCoroutine(InitItems());
            return;
        }

        // Rows are refreshed in place only when the row count equals the item count; a reply with
        // a different count, or one that arrives while InitItems is still adding rows, leaves the
        // rows unchanged but still hides the hint.
        if (items.Count == StarcraftFundDataStore.Data.Items.Count) {
            for (int i = 0; i < items.Count; i++) {
                items[i].ApplyData(StarcraftFundDataStore.Data.Items[i]);
            }
        }

        ShowLoading(false);
    }

    /// <summary>
    /// items is assigned before the first row, so a later ApplyData takes the refresh path; the
    /// yield after each row makes rows appear one per frame.
    /// </summary>
    private IEnumerator InitItems() {
        items = new List<StarcraftFundItem>();

        for (int i = 0; i < StarcraftFundDataStore.Data.Items.Count; i++) {
            InitSingleItem(StarcraftFundDataStore.Data.Items[i]);
            yield return null;
        }

        ShowLoading(false);
    }

    private void InitSingleItem(StarcraftFundItemData data) {
        // Name and offset come from the current row count, e.g. with Count 2 the row is named
        // Starcraft Fund Item 2 and placed at y = -170, since rows sit 85 units apart.
        Transform itemTr = UIManager.InstantiateToParent(UiStarCraftFund.STARCRAFT_FUND_ITEM_PREFABE_PATH, UiStarCraftFund.PATH_STARCRAFT_SCROLL_PARENT, string.Format("Starcraft Fund Item {0}", items.Count));
        // Dragging a row moves the list's scroll camera.
        itemTr.GetComponent<UIDragCamera>().draggableCamera = draggableCam;
        itemTr.localPosition = new Vector3(0.0f, -85.0f * items.Count);
        StarcraftFundItem item = itemTr.gameObject.AddComponent<StarcraftFundItem>();
        item.ApplyData(data);
        items.Add(item);
    }

    private void ShowLoading(bool show) {
        loadingTr.gameObject.SetActive(show);
    }

    /// <summary>
    /// 滑动至可领取项目处
    /// </summary>
    private void Focus() {
        // Counts Picked items up to the first Finished one, e.g. Picked, Picked, Picked, Finished
        // gives pickCount 3 and camera y = -85 * 3 - 40 = -295; the camera stays put if no item is
        // Finished or no picked item comes before it.
        int pickCount = 0;
        bool hasFinished = false;

        foreach (StarcraftFundItemData item in StarcraftFundDataStore.Data.Items) {
            if (item.State == StarcraftFundItemState.Picked) {
                pickCount++;
            }

            if (item.State == StarcraftFundItemState.Finished) {
                hasFinished = true;
                break;
            }
        }

        if (pickCount != 0 && hasFinished) {
            float localPos = -85.0f * pickCount - 40.0f;
            draggableCam.transform.localPosition = new Vector3(draggableCam.transform.localPosition.x, localPos, draggableCam.transform.localPosition.z);
        }
    }
}
