using UnityEngine;

/// <summary>
/// Alliance info view: name, level, experience, announcement, members and join settings. In the
/// main panel its edit button opens the update form and its apply button the apply-president view;
/// in the ranking panel its frame returns to the ranking list.
/// </summary>
public class AllianceInfo : MonoBehaviour
{
    private Transform memberListTr;
    private Transform updateAllianceTr;
    private Transform rankListTr;
    public Transform rankScrollCamTr;
    private AllianceDetail detail;
    private Transform editBtnTr;
    private Transform applyPresidentBtnTr;

    private void Awake()
    {
        editBtnTr = transform.Find("EditBtn");
        if (editBtnTr != null)
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(editBtnTr), OnEditBtnClick);
        applyPresidentBtnTr = transform.Find("ApplyPresidentBtn");
        if (applyPresidentBtnTr != null)
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(applyPresidentBtnTr), OnApplyPresidentBtnClick);
    }

    /// <summary>
    /// The views this one hands over to; each may be null where the screen has no such view.
    /// </summary>
    public void ApplyTransforms(Transform memberList, Transform updateAlliance, Transform rankList)
    {
        memberListTr = memberList;
        updateAllianceTr = updateAlliance;
        rankListTr = rankList;
    }

    private void SetText(string childPath, string text)
    {
        Transform tr = transform.Find(childPath);
        if (tr != null && tr.GetComponent<UILabel>() != null)
            tr.GetComponent<UILabel>().text = text;
    }

    public void UpdateView(AllianceDetail allianceDetail)
    {
        detail = allianceDetail;
        SetText("Name", detail.Name);
        SetText("Level", detail.Level.ToString());
        SetText("Exp", string.Format("{0}/{1}", detail.Exp, detail.NextExp));
        SetText("Announcement", detail.Announcement);
        SetText("Members", string.Format("{0}/{1}", detail.Members.Count, detail.MaxMember));
        SetText("Limitation", AllianceConsts.LimitationList[detail.Limitation]);
        SetText("JungongLimit", detail.JungongLimit.ToString());
        SetText("QQ", detail.QQ);
        SetText("Rank", detail.Rank.ToString());
    }

    /// <summary>
    /// Only the president and vice president may edit the alliance.
    /// </summary>
    public void ApplyPermission()
    {
        if (editBtnTr == null)
            return;
        AllianceConsts.AllianceTitle title = UserData.Instance.Title;
        editBtnTr.gameObject.SetActive(title == AllianceConsts.AllianceTitle.President
            || title == AllianceConsts.AllianceTitle.VicePresident);
    }

    public void UpdateApplyPresidentStatus()
    {
        if (applyPresidentBtnTr != null)
            applyPresidentBtnTr.gameObject.SetActive(AllianceDataStore.Alliance.CanApplyPresident);
    }

    private void OnEditBtnClick(object args)
    {
        if (updateAllianceTr == null || detail == null)
            return;
        gameObject.SetActive(false);
        if (memberListTr != null)
            memberListTr.gameObject.SetActive(false);
        updateAllianceTr.gameObject.SetActive(true);
        updateAllianceTr.GetComponent<AllianceCreation>().UpdateDefaultValue(detail, transform);
    }

    private void OnApplyPresidentBtnClick(object args)
    {
        if (AllianceMainPanel.applayPresidentTr == null)
            return;
        AllianceMainPanel.memberListTr.gameObject.SetActive(false);
        AllianceMainPanel.applayPresidentTr.gameObject.SetActive(true);
    }

    public void OnRankingBtnClick(object args)
    {
        gameObject.SetActive(false);
        if (rankListTr != null)
            rankListTr.gameObject.SetActive(true);
        if (rankScrollCamTr != null)
            rankScrollCamTr.gameObject.SetActive(true);
    }
}
