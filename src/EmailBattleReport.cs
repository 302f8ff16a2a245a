/*
 * Keeps the server's defence battle reports in a static list, newest first, and draws them into
 * the mail screen's report grid. CallServerRevangeList sends the request and S2CRevangeList
 * handles the reply. The reply handler replaces the list, sorts it by time, updates the unread
 * count on EmailInbox and redraws the grid if the report tab is showing. The openOnLoginReply flag
 * links a login-time request to its reply, so only that reply may pop up BattleReportInfo. Clear
 * resets both static fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Defence battle reports ("junqing"): the server's list (2035, [report, ...], each with id, uid,
/// name, time, win, jungong, soldiers [[army id, amount], ...], read), shown in the mail screen's
/// report tab with a revenge button per attacker. After login the newest unread report opens in
/// BattleReportInfo.
/// </summary>
public class EmailBattleReport
{
    /// <summary>
    /// Replaced by a new list on every reply, so a reference kept from an earlier reply keeps the
    /// old contents.
    /// </summary>
    public static List<Dictionary<string, object>> Reports = new List<Dictionary<string, object>>();
    /// <summary>
    /// Set by FirstLoginOpenReport and consumed by the next reply of any origin, including one from
    /// a plain CallServerRevangeList.
    /// </summary>
    private static bool openOnLoginReply;

    public static void CallServerRevangeList()
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_BATTLE_REVANGE_LIST, new List<object>());
    }

    public static void FirstLoginOpenReport()
    {
        // Set before the request goes out, so the reply that answers it already sees the flag.
        openOnLoginReply = true;
        CallServerRevangeList();
    }

    public static void S2CRevangeList(object json)
    {
        Reports = new List<Dictionary<string, object>>();
        // The casts throw InvalidCastException unless the payload is a list whose items are
        // string-keyed dictionaries.
        foreach (object item in (List<object>)json)
            Reports.Add((Dictionary<string, object>)item);
        // Sorts descending because b is compared to a; times 100, 300, 200 come out as 300, 200,
        // 100. Convert.ToInt32 throws on values outside the int range.
        Reports.Sort((a, b) => Convert.ToInt32(b["time"]).CompareTo(Convert.ToInt32(a["time"])));
        // Counts the reports whose read flag is false; read flags false, true, false give 2.
        EmailInbox.junqingnum = Reports.FindAll(r => !Convert.ToBoolean(r["read"])).Count;

        // Redraws only when the report tab is the current mail tab, so other tabs are left alone.
        if (Email.emailType == Email.EmailType.Report)
            ShowReportList();
        if (openOnLoginReply)
        {
            // Cleared before the report opens, so a later reply cannot open it again.
            openOnLoginReply = false;
            // Only the newest report is checked; if it is already read, nothing opens even when
            // older ones are unread.
            if (Reports.Count > 0 && !Convert.ToBoolean(Reports[0]["read"]))
                BattleReportInfo.Open(Reports[0]);
        }
    }

    public static void ShowReportList()
    {
        Transform parent = UIManager.GetUITransform(UIEmail.PATH_EMAILREPORT_LIST_PARENT);
        // The mail screen is not open, so there is nothing to draw.
        if (parent == null)
            return;
        GridHelper gridHelper = parent.GetComponent<GridHelper>();
        // Empties the grid first so that redrawing does not duplicate rows.
        gridHelper.DelAllChild();
        foreach (Dictionary<string, object> report in Reports)
        {
            Transform item = UIManager.InstantiateGirdItem(UIEmail.PATH_EMAILREPORT_LIST_ITEM,
                Email.GetEmailPrefabPath(UIEmail.NAME_EMAILREPORT_LIST_ITEM));
            if (item == null)
                continue;
            bool win = Convert.ToBoolean(report["win"]);
            SetText(item, "Name", report["name"].ToString());
            SetText(item, "Result", win ? "[00FF00]防守成功[-]" : "[FF0000]防守失败[-]");
            // Age is the current Unix time minus the report time; now 1000 and time 400 give 600
            // seconds, passed on for formatting.
            SetText(item, "Time", UtilMath.FormatColourCdTime((int)(UtilMath.UnixTimeStempNow() - Convert.ToInt32(report["time"])), "[00ff00]"));
            SetText(item, "JunGong", report["jungong"].ToString());
            gridHelper.AddItem(item.gameObject);
            Transform revengeBtn = item.Find("RevengeBtn");
            // The attacker's uid is the click argument, and OnRevengeClick passes it to
            // TcpRpc.Revenge.
            if (revengeBtn != null)
                UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(revengeBtn), OnRevengeClick, report["uid"].ToString());
        }
        gridHelper.Reposition();
        // Shows the no-item message only when the list is empty.
        Email.SetNoItemInfo("没有战报", Reports.Count == 0);
    }

    private static void SetText(Transform parent, string child, string text)
    {
        Transform tr = parent.Find(child);
        // A missing child or label is skipped silently.
        if (tr != null && tr.GetComponent<UILabel>() != null)
            tr.GetComponent<UILabel>().text = text;
    }

    private static void OnRevengeClick(object args)
    {
        // The mail screen is hidden before the revenge call starts.
        Email.Hide();
        TcpRpc.Revenge((string)args);
    }

    public static void Clear()
    {
        // Empties the current list in place instead of replacing it.
        Reports.Clear();
        openOnLoginReply = false;
    }
}
