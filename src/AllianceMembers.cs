/*
 * Builds the scrollable member list. Data from InitView and visibility from OnEnable can arrive in
 * either order. isDataReady records that data has arrived and isViewInited records that rows
 * exist, and whichever comes second spawns one row per member while Loading shows. ApplyData sorts
 * the data and binds it to rows by index. RefreshItemsPosition lays the rows out 65 units apart,
 * with a gap below the selected row. Clear resets both flags so that a later InitView rebuilds the
 * rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllianceMembers : MonoBehaviour
{
    private UIDraggableCamera draggableCam;
    private Transform loading;
    /// <summary>
    /// Holds the list passed to InitView itself, not a copy.
    /// </summary>
    private List<AllianceMember> memberDataSource = new List<AllianceMember>();
    private List<AllianceMemberItem> memberUiItems = new List<AllianceMemberItem>();
    private bool isDataReady;
    private bool isViewInited;
    public AllianceMemberItem SelectedItem;

    private void Awake()
    {
        draggableCam = UIManager.GetUITransform(
            "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Member List/List/DraggableCam")
            .GetComponent<UIDraggableCamera>();

        loading = UIManager.GetUITransform(
            "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Member List/List/Loading");

        draggableCam.GetComponent<UIViewport>().sourceCamera =
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera")
            .GetComponent<Camera>();
    }

    private void OnEnable()
    {
        if (draggableCam != null)
            draggableCam.transform.localPosition = new Vector3(4.793213f, -160f, 0f);

        if (SelectedItem != null)
            SetSelectedItem(null);

        if (isViewInited)
            return;

        loading.gameObject.SetActive(true);
        if (!isDataReady)
            return;

        SpwanAllianceMemberItems();
        loading.gameObject.SetActive(false);
    }

    private void SpwanAllianceMemberItems()
    {
        for (int i = 0; i < memberDataSource.Count; i++)
        {
            AddMemberItem();
        }

        ApplyData();

        EnableDrag();

        isViewInited = true;
    }

    private void EnableDrag()
    {
        foreach (var item in memberUiItems)
        {
            // Dragging is on only with more than five members; with five or fewer, each row's drag
            // camera is null.
            item.GetComponent<UIDragCamera>().draggableCamera =
                memberDataSource.Count > 5 ? draggableCam : null;
        }
    }

    private void ApplyData()
    {
        memberDataSource.Sort((m1, m2) =>
        {
            // Online members (OfflineTime 0) come before offline ones. Within each group a higher
            // Title comes first, then a lower Rank. For example, an online member with title 1 and
            // rank 3 comes before an offline member with title 5.
            if ((m1.OfflineTime > 0 && m2.OfflineTime > 0) || (m1.OfflineTime == 0 && m2.OfflineTime == 0))
                return (m1.Title == m2.Title) ? m1.Rank.CompareTo(m2.Rank) : m2.Title.CompareTo(m1.Title);

            return m1.OfflineTime.CompareTo(m2.OfflineTime);
        });

        for (int i = 0; i < memberDataSource.Count; i++)
        {
            var data = memberDataSource[i];
            // Rows are bound by position, so there must be at least as many rows as data entries.
            var item = memberUiItems[i];
            item.ApplyData(data);
        }

        RefreshItemsPosition();
    }

    public void RefreshItemsPosition()
    {
        int index = memberUiItems.IndexOf(SelectedItem);
        // With no selection, or with the current user's own row selected, index equals the row
        // count, so no row shifts.
        if (SelectedItem == null || SelectedItem.Member.Id.ToString() == ClientStore.GetUserId())
            index = memberUiItems.Count;

        for (int i = 0; i < memberUiItems.Count; i++)
        {
            // Rows after the selected one move down one extra row: if index is 2, row 3 sits at
            // -260 instead of -195.
            float y = i > index ?
                -65 * i - 65 :
                -65 * i;
            memberUiItems[i].transform.localPosition = new Vector3(0, y, 0);
        }
    }

    public void AddMemberItem()
    {
        var itemTr = UIManager.InstantiateToParent(
          "UI/Alliance/AllianceMemberItem", "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Member List/List",
          string.Format("Alliance Member Item {0}", memberUiItems.Count));
        itemTr.GetComponent<UIDragCamera>().draggableCamera = draggableCam;
        itemTr.localPosition = new Vector3(0, -65 * memberUiItems.Count, 0);
        var item = itemTr.gameObject.AddComponent<AllianceMemberItem>();
        // The back-reference lets the row call SetSelectedItem.
        item.InitComponents(this);
        memberUiItems.Add(item);
    }

    public void InitView(List<AllianceMember> members)
    {
        // Ignored once the rows are built; call Clear first to rebuild.
        if (isViewInited)
            return;

        memberDataSource = members;
        isDataReady = true;
        if (!gameObject.activeInHierarchy)
            return;

        SpwanAllianceMemberItems();
        loading.gameObject.SetActive(false);
    }

    public void AddMember(AllianceMember member)
    {
        if (!isViewInited)
            return;

        // Adds only a row. The member must already be in the data list held from InitView.
        AddMemberItem();
        ApplyData();
        EnableDrag();
    }

    public void DeleteMember(int id)
    {
        // Rows are interchangeable, so the last one is removed and the rest are rebound. The data
        // list must already lack the member.
        var item = memberUiItems[memberUiItems.Count - 1];
        Destroy(item.gameObject);
        memberUiItems.RemoveAt(memberUiItems.Count - 1);

        ApplyData();
        EnableDrag();
    }

    public void RefreshMembers()
    {
        ApplyData();
        EnableDrag();
    }

    public void SetSelectedItem(AllianceMemberItem item)
    {
        if (SelectedItem != null)
            SelectedItem.Deselect();
        SelectedItem = item;
        if (SelectedItem != null)
        {
            // Depth 2 draws the selected row above the others.
            SelectedItem.GetComponent<UIPanel>().depth = 2;
        }
        RefreshItemsPosition();
    }

    public void Clear()
    {
        foreach (var item in memberUiItems)
        {
            // The Unity null check skips rows that were already destroyed.
            if (item) Destroy(item.gameObject);
        }
        isDataReady = false;
        isViewInited = false;
        memberDataSource = new List<AllianceMember>();
        memberUiItems = new List<AllianceMemberItem>();
    }
}
