/*
 * Drives the check-in tab. Enabling the tab asks for today's check-in info, and the info comes
 * back through UpdateCheckinInfo, which stores it and redraws the count, the button, the package
 * labels and the rows of names. The button and package handlers check the stored info and send a
 * request only when it allows one. The screen changes only when UpdateCheckinInfo is called with
 * new info, never on the click itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Daily alliance check-in tab: the check-in button, today's count, the reward packages that the
/// count opens (AllianceConsts.PackageRequirements) and the list of members who checked in.
/// </summary>
public class AllianceCheckin : MonoBehaviour
{
    private Transform checkinBtnTr;
    private UILabel countLabel;
    private AllianceCheckinInfo info;
    private List<Transform> items = new List<Transform>();

    private void Awake()
    {
        checkinBtnTr = transform.Find("CheckinBtn");
        if (checkinBtnTr != null)
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(checkinBtnTr), OnCheckinBtnClick);
        Transform countTr = transform.Find("Count");
        if (countTr != null)
            countLabel = countTr.GetComponent<UILabel>();
        // Package i is found at Packages/Package{i}, and i is passed as the click argument so
        // OnPackageClick knows which reward was pressed.
        for (int i = 0; i < AllianceConsts.PackageRequirements.Count; i++)
        {
            Transform packageTr = transform.Find("Packages/Package" + i);
            if (packageTr != null)
                UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(packageTr), OnPackageClick, i);
        }
    }

    private void OnEnable()
    {
        AllianceDataStore.GetCheckinInfo();
    }

    private void OnCheckinBtnClick(object args)
    {
        // Before any info has arrived, info is null and the check-in request goes out unchecked.
        if (info != null && info.CheckedIn)
        {
            TinyTip.ShowTips("今天已经签到");
            return;
        }
        AllianceDataStore.Checkin();
    }

    private void OnPackageClick(object args)
    {
        int index = (int)args;
        // Clicks made before the info arrives, or on packages not ready to pick, are ignored
        // without a message.
        if (info == null || info.GetPackageStatus(index) != AllianceConsts.AlliancePackageStatus.CanPick)
            return;
        AllianceDataStore.PickCheckinReward(index);
    }

    public void UpdateCheckinInfo(AllianceCheckinInfo checkinInfo)
    {
        info = checkinInfo;
        if (countLabel != null)
            countLabel.text = info.Count.ToString();
        if (checkinBtnTr != null)
            checkinBtnTr.GetComponent<BoxCollider>().enabled = !info.CheckedIn;
        for (int i = 0; i < AllianceConsts.PackageRequirements.Count; i++)
        {
            Transform labelTr = transform.Find("Packages/Package" + i + "/Label");
            if (labelTr != null)
                labelTr.GetComponent<UILabel>().text = AllianceConsts.AlliancePackageLabelMap[info.GetPackageStatus(i)];
        }

        // Old rows are destroyed and rebuilt on every update. The check on item skips rows that
        // Unity has already destroyed.
        foreach (Transform item in items)
        {
            if (item) Destroy(item.gameObject);
        }
        items.Clear();
        foreach (string name in info.Names)
        {
            Transform itemTr = UIManager.InstantiateToParent(UIAlliance.ALLIANCE_CHECKITEM_ITEM_PREFABE_PATH,
                UIAlliance.PATH_ALLIANCE_CHECK_IN_LIST_LIST, string.Format("Alliance Checkin Item {0}", items.Count));
            if (itemTr == null)
                continue;
            // Rows are placed by the count of rows kept so far, 65 units apart, so the third row
            // sits at y = -130. Rows that failed to build leave no gap.
            itemTr.localPosition = new Vector3(0, -65 * items.Count, 0);
            Transform nameTr = itemTr.Find("Name");
            if (nameTr != null)
                nameTr.GetComponent<UILabel>().text = name;
            items.Add(itemTr);
        }
    }
}
