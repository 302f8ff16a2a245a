/*
 * Runs the screen that lists alliances to join. Awake finds the screen's parts and registers the
 * search, refresh, creation, apply and back buttons. OnGetRandomAllianceReturn rebuilds the rows
 * from whatever list arrives. Clicking a row stores its brief in selected and swaps this list for
 * the shared info view held by AllianceMainPanel, so the apply button joins the alliance last
 * shown there. ApplyPermission uses LeagueId to decide whether creating and applying are offered.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// List of alliances to join (random ones or a search result). A row opens the list info view with
/// the apply button; the creation button opens the creation form for players in no alliance.
/// </summary>
public class AllianceList : MonoBehaviour
{
    private Transform listTr;
    private Transform loading;
    private UIDraggableCamera draggableCam;
    private UIInput searchInput;
    private Transform creationBtnTr;
    private List<Transform> items = new List<Transform>();
    private AllianceBrief selected;

    private void Awake()
    {
        listTr = transform.Find("List");
        // The List child is required, because Loading is looked up inside it without a check; the
        // other parts are optional.
        loading = listTr.Find("Loading");
        Transform camTr = listTr.Find("DraggableCam");
        if (camTr != null)
            draggableCam = camTr.GetComponent<UIDraggableCamera>();

        Transform searchTr = transform.Find("Search/Search Name");
        if (searchTr != null)
        {
            searchInput = searchTr.GetComponent<UIInput>();
            // The search button is registered only when the input exists, because OnSearchBtnClick
            // reads searchInput without a check.
            UIEventManager.RegisterClickEvent(UIAlliance.PATH_ALLIANCE_CREATION_LIST_SEARCH_INPUT_BTN, OnSearchBtnClick);
        }
        UIEventManager.RegisterClickEvent(UIAlliance.PATH_ALLIANCE_CREATION_LIST_REFRESH_BTN, OnRefreshBtnClick);
        creationBtnTr = transform.Find("CreationBtn");
        if (creationBtnTr != null)
            UIEventManager.RegisterClickEvent(UIAlliance.PATH_ALLIANCE_CREATION_LIST_CREATION_BTN, OnCreationBtnClick);
        UIEventManager.RegisterClickEvent(UIAlliance.PATH_ALLIANCE_CREATION_LIST_INFOS_APPLY_BTN, OnApplyBtnClick);
        UIEventManager.RegisterClickEvent(UIAlliance.PATH_ALLIANCE_CREATION_LIST_INFOS_LIST_BTN, OnBackToListClick);
    }

    /// <summary>
    /// Creating and applying are for players in no alliance.
    /// </summary>
    public void ApplyPermission()
    {
        bool noAlliance = UserData.Instance.LeagueId == -1;
        if (creationBtnTr != null)
            creationBtnTr.gameObject.SetActive(noAlliance);
        Transform applyBtn = UIManager.GetUITransform(UIAlliance.PATH_ALLIANCE_CREATION_LIST_INFOS_APPLY_BTN);
        if (applyBtn != null)
            applyBtn.gameObject.SetActive(noAlliance);
    }

    public void OnGetRandomAllianceReturn(List<AllianceBrief> alliances)
    {
        foreach (Transform item in items)
        {
            if (item) Destroy(item.gameObject);
        }
        items.Clear();
        // Loading is hidden as soon as any reply arrives, and nothing here shows it again.
        if (loading != null)
            loading.gameObject.SetActive(false);

        string parentPath = UtilUnity.GetFullPath(listTr);
        foreach (AllianceBrief brief in alliances)
        {
            Transform itemTr = UIManager.InstantiateToParent(UIAlliance.ALLIANCE_ITEM_PREFABE_PATH, parentPath,
                string.Format("Alliance Item {0}", items.Count));
            if (itemTr == null)
                continue;
            // Rows are 65 units apart, like the member and request lists.
            itemTr.localPosition = new Vector3(0, -65 * items.Count, 0);
            UIDragCamera drag = itemTr.GetComponent<UIDragCamera>();
            // Only lists with more than five rows are linked to the draggable camera, so five rows
            // or fewer cannot be dragged.
            if (drag != null)
                drag.draggableCamera = alliances.Count > 5 ? draggableCam : null;
            SetText(itemTr, "Name", brief.Name);
            SetText(itemTr, "Level", brief.Level.ToString());
            SetText(itemTr, "Members", string.Format("{0}/{1}", brief.MemberAmount, brief.MaxMember));
            SetText(itemTr, "JungongLimit", brief.JungongLimit.ToString());
            // The brief itself is the click argument, so OnItemClick needs no lookup by index.
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(itemTr), OnItemClick, brief);
            items.Add(itemTr);
        }
    }

    private static void SetText(Transform parent, string childPath, string text)
    {
        Transform tr = parent.Find(childPath);
        // Missing children or labels are skipped without error, so a prefab without, for example,
        // a JungongLimit label still builds.
        if (tr != null && tr.GetComponent<UILabel>() != null)
            tr.GetComponent<UILabel>().text = text;
    }

    private void OnItemClick(object args)
    {
        selected = (AllianceBrief)args;
        Transform infos = UIManager.GetUITransform(UIAlliance.PATH_ALLIANCE_CREATION_LIST_INFOS);
        if (infos == null)
            return;
        SetText(infos, "Name", selected.Name);
        SetText(infos, "Announcement", selected.Announcement);
        // Limitation is the index that ReadLimitation produced, used directly to pick the text
        // from LimitationList.
        SetText(infos, "Limitation", AllianceConsts.LimitationList[selected.Limitation]);
        SetText(infos, "JungongLimit", selected.JungongLimit.ToString());
        SetText(infos, "Members", string.Format("{0}/{1}", selected.MemberAmount, selected.MaxMember));
        gameObject.SetActive(false);
        AllianceMainPanel.allianceListInfoTr.gameObject.SetActive(true);
    }

    private void OnApplyBtnClick(object args)
    {
        if (selected == null)
            return;
        // Alliances closed to everyone are refused here before any request is sent. Approval-only
        // alliances still send the request, and OnAllianceJoinReturn shows the waiting message.
        if (selected.Limitation == (int)AllianceConsts.AllianceLimitation.REJECT_ALL)
        {
            TinyTip.ShowTips("[FF0000]该联盟不可加入[-]");
            return;
        }
        AllianceDataStore.JoinAlliance(selected.Id);
    }

    private void OnBackToListClick(object args)
    {
        AllianceMainPanel.allianceListInfoTr.gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    private void OnSearchBtnClick(object args)
    {
        // The input is trimmed, so a name made only of spaces counts as empty.
        string name = searchInput.value.Trim();
        if (name == string.Empty)
        {
            TinyTip.ShowTips("[FF0000]请输入联盟名字[-]");
            return;
        }
        AllianceDataStore.SearchAlliance(name);
    }

    private void OnRefreshBtnClick(object args)
    {
        AllianceDataStore.GetRandomNAlliance();
    }

    private void OnCreationBtnClick(object args)
    {
        // Both the list and the info view are hidden, so only the creation form shows.
        gameObject.SetActive(false);
        AllianceMainPanel.allianceListInfoTr.gameObject.SetActive(false);
        AllianceMainPanel.allianceCreationTr.gameObject.SetActive(true);
    }
}
