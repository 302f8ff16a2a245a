/*
 * Builds the scrollable list of join requests. InitView supplies the data and OnEnable supplies
 * visibility, and whichever comes second builds the rows while Loading shows. Rows are bound to
 * requests by index and placed 65 units apart when created. The list scrolls only when there are
 * more than five requests.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllianceRequests : MonoBehaviour
{
    private UIDraggableCamera draggableCam;
    private Transform loading;
    private List<AllianceRequest> requestsDataSource = new List<AllianceRequest>();
    private List<AllianceRequestItem> requestsUiItems = new List<AllianceRequestItem>();
    private bool isDataReady;
    private bool isViewInited;

    private void Awake()
    {
        draggableCam = UIManager.GetUITransform(
            "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Request List/List/DraggableCam")
            .GetComponent<UIDraggableCamera>();

        loading = UIManager.GetUITransform(
            "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Request List/List/Loading");

        draggableCam.GetComponent<UIViewport>().sourceCamera =
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera")
            .GetComponent<Camera>();
    }

    private void OnEnable()
    {
        // Once the rows are built, showing the list again keeps the existing rows.
        if (isViewInited)
            return;

        loading.gameObject.SetActive(true);
        if (!isDataReady)
            return;

        SpwanAllianceRequestItems();
        loading.gameObject.SetActive(false);
    }

    private void ApplyData()
    {
        // Rows are bound by position, so there must be at least as many rows as requests.
        for (int i = 0; i < requestsDataSource.Count; i++)
        {
            var data = requestsDataSource[i];
            var item = requestsUiItems[i];
            item.ApplyData(data);
        }
    }

    private void SpwanAllianceRequestItems()
    {
        // Matches the row count to the data count: it adds rows starting from the current count,
        // then trims extras from the end. So 3 rows and 5 requests give 5 rows, and 5 rows and 2
        // requests give 2.
        for (int i = requestsUiItems.Count; i < requestsDataSource.Count; i++)
        {
            AddRequestItem();
        }

        while (requestsUiItems.Count > requestsDataSource.Count)
        {
            Destroy(requestsUiItems[requestsUiItems.Count - 1].gameObject);
            requestsUiItems.RemoveAt(requestsUiItems.Count - 1);
        }

        ApplyData();

        EnableDrag();

        isViewInited = true;
    }

    public void AddRequestItem()
    {
        var itemTr = UIManager.InstantiateToParent(
          "UI/Alliance/AllianceRequestItem", "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Request List/List",
          string.Format("Alliance Request Item {0}", requestsUiItems.Count));
        itemTr.GetComponent<UIDragCamera>().draggableCamera = draggableCam;
        // This is the only place a row's position is set, so each row keeps the slot of its
        // creation index.
        itemTr.localPosition = new Vector3(0, -65 * requestsUiItems.Count, 0);
        var item = itemTr.gameObject.AddComponent<AllianceRequestItem>();
        item.InitComponents();
        requestsUiItems.Add(item);
    }

    private void EnableDrag()
    {
        foreach (var item in requestsUiItems)
        {
            item.GetComponent<UIDragCamera>().draggableCamera =
                requestsDataSource.Count > 5 ? draggableCam : null;
        }
    }

    /// <summary>
    /// Unlike the member list, this does not check isViewInited; a second call while active
    /// reuses the existing rows and rebinds them.
    /// </summary>
    public void InitView(List<AllianceRequest> requests)
    {
        requestsDataSource = requests;
        isDataReady = true;
        if (!gameObject.activeInHierarchy)
            return;

        SpwanAllianceRequestItems();
        loading.gameObject.SetActive(false);
    }

    public void DeleteRequest(int id)
    {
        // The last row is removed and the others are rebound. The data list must already lack the
        // request, since rows are bound by index.
        var item = requestsUiItems[requestsUiItems.Count - 1];
        Destroy(item.gameObject);
        requestsUiItems.RemoveAt(requestsUiItems.Count - 1);

        ApplyData();
        EnableDrag();
    }

    public void AddRequest(AllianceRequest request)
    {
        // Before the rows exist, nothing is added here; the spawn step later builds one row per
        // entry in the data list.
        if (!isViewInited)
            return;

        AddRequestItem();
        ApplyData();
        EnableDrag();
    }
}
