/*
 * Runs the mail panel. Open shows it on the inbox or report tab, and the tab handlers switch which
 * list node is visible and request data. OnReceiveMessage merges the server's mails into
 * EmailsSystem, recounts the unread ones and redraws the inbox when it is showing. emailType
 * records the current tab and decides whether a redraw may happen. Closing goes through
 * disableEmail, which restores the inbox node and reopens the main info view. Clear destroys the
 * panel, and ReLoginClear also drops the stored mails and counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sword;

/// <summary>
/// The mail screen (UIEmail paths): inbox, battle reports and contact tabs, and the mails the server
/// sends (1005: a list of mail dictionaries, keyed by "mailKey"). ViewMgr opens it by reflection
/// through Open(EmailType) and closes it through Close().
/// </summary>
public class Email
{
    public enum EmailType
    {
        Email,
        ReadEmail,
        Report,
        Feedback
    }

    public const string EMAIL_UI_PATH = "UI/Panels/Email";
    public const string EMAIL_ITEM_UI_DIR = "UI/Panels/Email/";
    public const string PATH_EMAIL_NO_ITEM = UIEmail.PATH_EMAIL_CENTER_PANEL + "/NoItemInfo";
    public const string PATH_EMAIL_LOADING = UIEmail.PATH_EMAIL_CENTER_PANEL + "/Loading";

    public static EmailType emailType = EmailType.Email;
    public static int totalEmailCount;
    /// <summary>
    /// Keyed by mailKey, so a mail sent again replaces its earlier copy.
    /// </summary>
    public static Dictionary<string, Dictionary<string, object>> EmailsSystem = new Dictionary<string, Dictionary<string, object>>();
    /// <summary>
    /// Recounted from EmailsSystem on every 1005 and lowered by one for each mail read.
    /// </summary>
    private static int unreadCount;

    public static void Open(EmailType type)
    {
        Transform panel = UIManager.GetOrCreateUI(UIEmail.ROOT_EMAIL_PATH, UIEmail.NAME_EMAIL_PANEL, EMAIL_UI_PATH);
        if (panel == null)
            return;
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.BuildingMenu);
        panel.gameObject.SetActive(true);
        // Only Report opens the report tab; every other type, ReadEmail and Feedback included,
        // opens the inbox.
        if (type == EmailType.Report)
            OnClickReportBt(null);
        else
            OnClickInboxBt(null);
    }

    public static void Close()
    {
        disableEmail();
    }

    private static void ShowCenter(string nodeName)
    {
        if (EmailRead.GetInstance() != null)
            EmailRead.GetInstance().DisableEmailRead();
        // Only the named node stays active, so an unknown name hides all three.
        string[] nodes = { UIEmail.NAME_EMAILINBOX_LIST_NODE, UIEmail.NAME_EMAILREPORT_LIST_NODE, UIEmail.NAME_EMAIL_FEEDBACK };
        foreach (string node in nodes)
        {
            Transform tr = UIManager.GetUITransform(UIEmail.PATH_EMAIL_CENTER_PANEL + "/" + node);
            if (tr != null)
                tr.gameObject.SetActive(node == nodeName);
        }
        SetNoItemInfo(string.Empty, false);
    }

    public static void OnClickInboxBt(UIEventSender sender)
    {
        ShowCenter(UIEmail.NAME_EMAILINBOX_LIST_NODE);
        emailType = EmailType.Email;
        // The loading mark is shown and EmailsSystem is emptied before the requests, so mails
        // absent from the new reply do not linger.
        SetShowLoading(true);
        // The server answers 1019 with the whole mailbox (1005) and 1023 with the counts (1007).
        EmailsSystem.Clear();
        EmailInbox.CallServerInfo();
        EmailInbox.CallEmailUnreadInfo();
    }

    public static void OnClickReportBt(UIEventSender sender)
    {
        ShowCenter(UIEmail.NAME_EMAILREPORT_LIST_NODE);
        emailType = EmailType.Report;
        EmailBattleReport.ShowReportList();
        EmailBattleReport.CallServerRevangeList();
    }

    public static void OnClickContactBt(UIEventSender sender)
    {
        ShowCenter(UIEmail.NAME_EMAIL_FEEDBACK);
        emailType = EmailType.Feedback;
    }

    public static void OnCloseBtOnClick(UIEventSender sender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        Transform panel = UIManager.GetUITransform(UIEmail.PATH_EMAIL_PANEL);
        SCOnTweenEnd closeAnim = panel == null ? null : panel.GetComponent<SCOnTweenEnd>();
        // The panel's close animation calls disableEmail when it ends.
        if (closeAnim != null)
            closeAnim.CloseEmail();
        else
            disableEmail();
    }

    public static void disableEmail()
    {
        Transform panel = UIManager.GetUITransform(UIEmail.PATH_EMAIL_PANEL);
        // Returns when the panel is absent or already hidden. A second call, such as one from the
        // close animation after a direct call, therefore does nothing.
        if (panel == null || !panel.gameObject.activeSelf)
            return;
        if (EmailRead.GetInstance() != null)
            EmailRead.GetInstance().DisableEmailRead();
        // Re-activates the inbox node before the panel is hidden, and the next line resets the tab
        // to inbox.
        SetEmailPanelStatus(true);
        emailType = EmailType.Email;
        panel.gameObject.SetActive(false);
        // Brings back the main info view that Open closed.
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
    }

    public static void Hide()
    {
        // Only hides the panel; unlike disableEmail, it leaves the tab, the reading view and the
        // main info view as they are.
        Transform panel = UIManager.GetUITransform(UIEmail.PATH_EMAIL_PANEL);
        if (panel != null)
            panel.gameObject.SetActive(false);
    }

    public static void Clear()
    {
        // Destroys the panel but keeps the stored mails and counts.
        UIManager.DestroyUITransform(UIEmail.PATH_EMAIL_PANEL);
        emailType = EmailType.Email;
    }

    public static void ReLoginClear()
    {
        Clear();
        EmailsSystem.Clear();
        totalEmailCount = 0;
        unreadCount = 0;
        EmailBattleReport.Clear();
    }

    // 1005: [mail, ...]
    public static void OnReceiveMessage(object json)
    {
        foreach (object item in (List<object>)json)
        {
            Dictionary<string, object> mail = (Dictionary<string, object>)item;
            // Mails are only added or replaced here, never removed.
            EmailsSystem[(string)mail["mailKey"]] = mail;
        }
        unreadCount = 0;
        // Counts mails with status 0 as unread, across all stored mails: statuses 0, 1 and 0 give
        // 2.
        foreach (Dictionary<string, object> mail in EmailsSystem.Values)
        {
            if (Convert.ToInt32(mail["status"]) == 0)
                unreadCount++;
        }
        NewMessageCount.SetCount(unreadCount, NewMessageCount.NewsCountType.Email);
        // Redraws the list only while the inbox tab is current and on screen; otherwise only the
        // count is updated.
        if (IsCanUpdateEmailUI())
            EmailInbox.InitInbox();
    }

    public static void OnReadEmail()
    {
        // Never goes below zero.
        if (unreadCount > 0)
            unreadCount--;
        NewMessageCount.SetCount(unreadCount, NewMessageCount.NewsCountType.Email);
    }

    public static bool IsCanUpdateEmailUI()
    {
        Transform inbox = UIManager.GetUITransform(UIEmail.PATH_EMAILINBOX_LIST_NODE);
        return emailType == EmailType.Email && inbox != null && inbox.gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Newest first, by create_time.
    /// </summary>
    public static List<Dictionary<string, object>> GetSortMailList(Dictionary<string, Dictionary<string, object>> mails)
    {
        List<Dictionary<string, object>> list = new List<Dictionary<string, object>>(mails.Values);
        // Comparing b to a gives descending order, so create_time 200 sorts before 100. Mails with
        // equal times may come in any order, because List.Sort is not stable.
        list.Sort((a, b) => Convert.ToInt32(b["create_time"]).CompareTo(Convert.ToInt32(a["create_time"])));
        return list;
    }

    public static string getTitle(int type)
    {
        // Type 1 is a customer-service answer to a question sent from the contact tab.
        return type == 1 ? "客服回复" : "系统邮件";
    }

    public static string GetEmailPrefabPath(string name)
    {
        return EMAIL_ITEM_UI_DIR + name;
    }

    public static Transform getContentNode(string path)
    {
        return UIManager.GetUITransform(path);
    }

    public static Transform getScrollParent(string path)
    {
        return UIManager.GetUITransform(path);
    }

    public static void ClearGridHelperChildren(Transform contentNode)
    {
        if (contentNode == null)
            return;
        // Takes the first GridHelper on the node itself or below it.
        GridHelper gridHelper = contentNode.GetComponentInChildren<GridHelper>();
        if (gridHelper != null)
            gridHelper.DelAllChild();
    }

    public static Camera getUICamera()
    {
        return UIManager.GetUITransform("/ALL_UI/UIRoot/Camera").GetComponent<Camera>();
    }

    public static void SetEmailPanelStatus(bool show)
    {
        Transform inbox = UIManager.GetUITransform(UIEmail.PATH_EMAILINBOX_LIST_NODE);
        if (inbox != null)
            inbox.gameObject.SetActive(show);
    }

    public static void SetNoItemInfo(string info, bool show)
    {
        Transform tr = UIManager.GetUITransform(PATH_EMAIL_NO_ITEM);
        if (tr == null)
            return;
        tr.gameObject.SetActive(show);
        // The text is set even when hiding, so hiding with an empty string also clears the label.
        UILabel label = tr.GetComponent<UILabel>();
        if (label != null)
            label.text = info;
    }

    public static void SetShowLoading(bool show)
    {
        Transform tr = UIManager.GetUITransform(PATH_EMAIL_LOADING);
        if (tr != null)
            tr.gameObject.SetActive(show);
    }
}
