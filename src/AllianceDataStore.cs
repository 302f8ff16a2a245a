/*
 * Keeps the player's alliance state in static fields and talks to the server through TcpRpc. The
 * request methods only send calls. The reply handlers parse the answer, update Alliance, Requests
 * or CheckinInfo, and push the change to AllianceCtrl or to its main panel when one exists. Reply
 * is the common gate: a nonzero result is logged, and the handler stops with the state unchanged.
 * Joining and leaving go through EnterAlliance and LeaveAlliance, which set the player's title and
 * LeagueId on UserData.
 */
using System;
using System.Collections.Generic;
using Sword;

/// <summary>
/// The player's alliance data and the alliance requests and replies. Every reply is
/// [result, data...], result 0 meaning success; the open alliance screens are refreshed through
/// AllianceCtrl.
/// </summary>
public class AllianceDataStore
{
    /// <summary>
    /// Starts as an empty record rather than null, so OfficerAmount and the handlers can read
    /// Members before the first reply.
    /// </summary>
    public static AllianceDetail Alliance = new AllianceDetail();
    public static List<AllianceRequest> Requests = new List<AllianceRequest>();
    public static AllianceCheckinInfo CheckinInfo;

    public static void GetAllianceInfo()
    {
        // A LeagueId of -1 means no alliance, and then nothing is requested.
        if (Singleton<UserData>.Instance.LeagueId == -1)
            return;
        TcpRpc.Call(RpcDispatch.RPC_SERVER_ALLIANCE_VIEW, new List<object>());
        // Only officers see and treat join requests.
        if (Singleton<UserData>.Instance.Title != AllianceConsts.AllianceTitle.Member)
            TcpRpc.Call(RpcDispatch.RPC_SERVER_ALLIANCE_GET_JOIN_REQ_LIST, new List<object>());
    }

    public static void GetRandomNAlliance()
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_ALLIANCE_GET_RANDOM_N, new List<object> { AllianceConsts.RandomNAlliance });
    }

    public static void SearchAlliance(string name)
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_ALLIANCE_SEARCH, new List<object> { name });
    }

    public static void JoinAlliance(int allianceId)
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_ALLIANCE_JOIN, new List<object> { allianceId });
    }

    public static void GetApplyPresidentStatus()
    {
        if (Singleton<UserData>.Instance.LeagueId == -1)
            return;
        TcpRpc.Call(RpcDispatch.RPC_SERVER_ALLIANCE_APPLY_PRESIDENT_STATUS, new List<object>());
    }

    public static void GetCheckinInfo()
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_ALLIANCE_GET_DAILY_SIGN_INFO, new List<object>());
    }

    public static void Checkin()
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_ALLIANCE_DAILY_SIGN, new List<object>());
    }

    public static void PickCheckinReward(int index)
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_ALLIANCE_PICK_DAILY_SIGN_REWARD, new List<object> { index });
    }

    public static int OfficerAmount(AllianceConsts.AllianceTitle title)
    {
        // Counts from the last loaded member list, so the result is 0 before the first alliance
        // reply.
        return Alliance.Members.FindAll(m => m.Title == title).Count;
    }

    public static void DeleteRequest(int id)
    {
        // Removes every request with that id and tells the open main panel to drop its row; an
        // unknown id changes nothing.
        Requests.RemoveAll(r => r.Id == id);
        if (AllianceCtrl.MainPanel != null)
            AllianceCtrl.MainPanel.DeleteRequest(id);
    }

    static List<object> Reply(object json)
    {
        List<object> list = (List<object>)json;
        // Element 0 is the result code. Any nonzero value logs the whole reply and returns null,
        // which every caller treats as a signal to stop.
        if (Convert.ToInt32(list[0]) != 0)
        {
            UtilLog.LogWarning("alliance request failed: " + MiniJSON.Json.Serialize(list));
            return null;
        }
        return list;
    }

    // 2023: [0, alliance]
    public static void UpdateAllianceInfo(object json)
    {
        List<object> list = Reply(json);
        if (list == null)
            return;
        // CanApplyPresident comes from a separate reply, so it is saved and put back on the newly
        // parsed record, where it would otherwise be false.
        bool canApply = Alliance.CanApplyPresident;
        Alliance = AllianceDetail.FromJson((Dictionary<string, object>)list[1]);
        Alliance.CanApplyPresident = canApply;
        AllianceCtrl.UpdateAllianceInfo(Alliance);
        if (AllianceCtrl.MainPanel != null)
            AllianceCtrl.MainPanel.InitAllianceMember(Alliance.Members);
    }

    // 2105: [0, can apply]
    public static void UpdateApplyPresidentStatus(object json)
    {
        List<object> list = Reply(json);
        if (list == null)
            return;
        // Only this flag changes; UpdateAllianceInfo carries it over when the alliance record is
        // later reloaded.
        Alliance.CanApplyPresident = Convert.ToBoolean(list[1]);
        if (AllianceCtrl.MainPanel != null)
            AllianceCtrl.MainPanel.UpdateApplyPresidentStatus();
    }

    // 2022: [0]
    public static void OnModifyAllianceReturn(object json)
    {
        if (Reply(json) != null && AllianceCtrl.MainPanel != null)
            AllianceCtrl.MainPanel.OnModifyAllianceSuccess();
    }

    // 2021 and 2020: [0, [alliance brief, ...]]
    public static void OnGetRandomAllianceReturn(object json)
    {
        List<object> list = Reply(json);
        if (list == null)
            return;
        List<AllianceBrief> alliances = new List<AllianceBrief>();
        // Each element is one brief dictionary. An empty list still reaches AllianceCtrl, so the
        // open lists are emptied.
        foreach (object item in (List<object>)list[1])
            alliances.Add(AllianceBrief.FromJson((Dictionary<string, object>)item));
        AllianceCtrl.OnGetRandomAllianceReturn(alliances);
    }

    public static void OnSearchAllianceReturn(object json)
    {
        // Search replies use the same format as the random list, so the same parser fills the same
        // lists.
        OnGetRandomAllianceReturn(json);
    }

    // 2011: [0, alliance id]; the creator is the president.
    public static void OnCreateAllianceReturn(object json)
    {
        List<object> list = Reply(json);
        if (list == null)
        {
            // Every failure shows one general message; the server's result code is only logged, by
            // Reply.
            TinyTip.ShowTips("[FF0000]创建联盟失败[-]");
            return;
        }
        EnterAlliance(Convert.ToInt32(list[1]), AllianceConsts.AllianceTitle.President);
    }

    // 2012: [0, alliance id] joined; [1] request sent and waiting for approval.
    public static void OnAllianceJoinReturn(object json)
    {
        // This reply skips Reply because result 1 is not a failure here: 0 means joined, 1 means
        // the request waits for approval, and any other value means failure.
        List<object> list = (List<object>)json;
        int result = Convert.ToInt32(list[0]);
        if (result == 0)
            EnterAlliance(Convert.ToInt32(list[1]), AllianceConsts.AllianceTitle.Member);
        else if (result == 1)
            TinyTip.ShowTips("申请已发送,请等待审批");
        else
            TinyTip.ShowTips("[FF0000]加入联盟失败[-]");
    }

    static void EnterAlliance(int allianceId, AllianceConsts.AllianceTitle title)
    {
        // The title is set before GetAllianceInfo because it decides whether the join request list
        // is fetched as well; ApplyPermission then shows the controls for the new title.
        Singleton<UserData>.Instance.Title = title;
        Singleton<UserData>.Instance.LeagueId = allianceId;
        GetAllianceInfo();
        GetApplyPresidentStatus();
        AllianceCtrl.ApplyPermission();
    }

    static void LeaveAlliance()
    {
        // Resets everything tied to the old alliance and fetches a new random list for a player
        // who now has no alliance.
        Singleton<UserData>.Instance.Title = AllianceConsts.AllianceTitle.Member;
        Singleton<UserData>.Instance.LeagueId = -1;
        Alliance = new AllianceDetail();
        Requests.Clear();
        CheckinInfo = null;
        GetRandomNAlliance();
        AllianceCtrl.ApplyPermission();
    }

    // 2019: [0, [request, ...]]
    public static void OnRequestListReturn(object json)
    {
        List<object> list = Reply(json);
        if (list == null)
            return;
        // The whole list is replaced by the reply, not merged with the old one.
        Requests = new List<AllianceRequest>();
        foreach (object item in (List<object>)list[1])
            Requests.Add(AllianceRequest.FromJson((List<object>)item));
        if (AllianceCtrl.MainPanel != null)
            AllianceCtrl.MainPanel.InitAllianceRequest(Requests);
    }

    // 2013: [0]
    public static void OnAllianceDismiss(object json)
    {
        if (Reply(json) != null)
            LeaveAlliance();
    }

    // 2014 and 2015: [0, member id]
    public static void OnAllianceMemberLeave(object json)
    {
        List<object> list = Reply(json);
        if (list == null)
            return;
        int id = Convert.ToInt32(list[1]);
        // Member ids are compared as strings with the stored user id. If the member leaving is
        // this player, the whole alliance state is reset instead of one row being removed.
        if (id.ToString() == ClientStore.GetUserId())
        {
            LeaveAlliance();
            return;
        }
        Alliance.Members.RemoveAll(m => m.Id == id);
        AllianceCtrl.UpdateAllianceInfo(Alliance);
        if (AllianceCtrl.MainPanel != null)
            AllianceCtrl.MainPanel.DeleteMember(id);
    }

    public static void OnAllianceMemberKicked(object json)
    {
        OnAllianceMemberLeave(json);
    }

    // 2016: [0, member id, title]
    public static void OnAllianceMemberAppointed(object json)
    {
        List<object> list = Reply(json);
        if (list == null)
            return;
        int id = Convert.ToInt32(list[1]);
        // The title arrives as a number and is cast to the enum through a byte, so a value above
        // 255 makes Convert.ToByte throw OverflowException.
        AllianceConsts.AllianceTitle title = (AllianceConsts.AllianceTitle)Convert.ToByte(list[2]);
        AllianceMember member = Alliance.Members.Find(m => m.Id == id);
        // A member missing from the loaded list is skipped, but the player's own title is still
        // updated when the id matches.
        if (member != null)
            member.Title = title;
        if (id.ToString() == ClientStore.GetUserId())
        {
            Singleton<UserData>.Instance.Title = title;
            AllianceCtrl.ApplyPermission();
        }
        if (AllianceCtrl.MainPanel != null)
            AllianceCtrl.MainPanel.RefreshMembers();
    }

    // 2017: [0, new member]
    public static void OnAllianceRequestApprove(object json)
    {
        List<object> list = Reply(json);
        if (list == null)
            return;
        AllianceMember member = AllianceMember.FromJson((List<object>)list[1]);
        // The new member is added to the local list instead of the alliance being reloaded, and
        // the member count is refreshed through UpdateAllianceInfo.
        Alliance.Members.Add(member);
        AllianceCtrl.UpdateAllianceInfo(Alliance);
        if (AllianceCtrl.MainPanel != null)
            AllianceCtrl.MainPanel.AddMember(member);
    }

    // 2018: [0]; the request row went when the button was pressed.
    public static void OnAllianceRequestReject(object json)
    {
        // Called only so that a failed result gets logged.
        Reply(json);
    }

    // 2024: [0, request]
    public static void OnAllianceNewRequest(object json)
    {
        List<object> list = Reply(json);
        if (list == null)
            return;
        AllianceRequest request = AllianceRequest.FromJson((List<object>)list[1]);
        // Added without checking for an existing id, so a repeated notice adds a second entry.
        Requests.Add(request);
        if (AllianceCtrl.MainPanel != null)
            AllianceCtrl.MainPanel.AddRequest(request);
    }

    // 2029: [0, request id] another officer treated this request.
    public static void OnRequestProcessedOfficer(object json)
    {
        List<object> list = Reply(json);
        if (list != null)
            DeleteRequest(Convert.ToInt32(list[1]));
    }

    // 2027, 2025 and 2026: [0, check-in info]
    public static void OnCheckinInfoReturn(object json)
    {
        List<object> list = Reply(json);
        if (list == null)
            return;
        // All three check-in replies carry the full info, so each one replaces CheckinInfo
        // entirely and redraws the tab through the main panel.
        CheckinInfo = AllianceCheckinInfo.FromJson((Dictionary<string, object>)list[1]);
        if (AllianceCtrl.MainPanel != null)
            AllianceCtrl.MainPanel.UpdateCheckinInfo(CheckinInfo);
    }

    public static void OnCheckinReturn(object json)
    {
        OnCheckinInfoReturn(json);
    }

    public static void OnRewardPickReturn(object json)
    {
        OnCheckinInfoReturn(json);
    }
}
