/*
 * Turns the alliance dictionary of the view reply into a full record with its member list.
 * Experience arrives as two parts in a nested dictionary, and Exp is their sum. ReadLimitation
 * folds two booleans into one limitation value and is also used by AllianceBrief.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The full alliance record of the alliance main page (2023), in the key layout Ranking reads for
/// 2030, plus the group number and rank.
/// </summary>
public class AllianceDetail
{
    public int Id;
    public int Rank;
    public string Name = string.Empty;
    public int Level;
    public int Exp;
    public int NextExp;
    public int BattleExp;
    public int DonateExp;
    public int MaxMember;
    public string Announcement = string.Empty;
    // Index into AllianceConsts.LimitationList.
    public int Limitation;
    public int JungongLimit;
    public string QQ = string.Empty;
    public bool CanApplyPresident;
    public List<AllianceMember> Members = new List<AllianceMember>();

    public static int ReadLimitation(Dictionary<string, object> data)
    {
        // Two flags map to three values. Without AcceptJoin the result is REJECT_ALL whatever
        // NeedApprove says. Only when AcceptJoin is true is NeedApprove read: true gives
        // NEED_APPROVAL and false gives FREE.
        if (!Convert.ToBoolean(data[AllianceConsts.AcceptJoin]))
            return (int)AllianceConsts.AllianceLimitation.REJECT_ALL;
        return Convert.ToBoolean(data[AllianceConsts.NeedApprove])
            ? (int)AllianceConsts.AllianceLimitation.NEED_APPROVAL
            : (int)AllianceConsts.AllianceLimitation.FREE;
    }

    public static AllianceDetail FromJson(Dictionary<string, object> data)
    {
        AllianceDetail detail = new AllianceDetail();
        detail.Id = Convert.ToInt32(data[AllianceConsts.Id]);
        detail.Name = data[AllianceConsts.Name].ToString();
        detail.Level = Convert.ToInt32(data[AllianceConsts.Level]);
        detail.Rank = data.ContainsKey(AllianceConsts.Rank) ? Convert.ToInt32(data[AllianceConsts.Rank]) : 0;
        detail.MaxMember = Convert.ToInt32(data[AllianceConsts.MaxMembers]);
        detail.JungongLimit = Convert.ToInt32(data[AllianceConsts.JungongLimit]);
        // Unlike in AllianceBrief, Announcement is required here and a missing key throws; Rank
        // and QQ may be missing.
        detail.Announcement = data[AllianceConsts.Announcement].ToString();
        detail.QQ = data.ContainsKey(AllianceConsts.QQ) ? data[AllianceConsts.QQ].ToString() : string.Empty;
        Dictionary<string, object> quarks = (Dictionary<string, object>)data[AllianceConsts.Exp];
        detail.BattleExp = Convert.ToInt32(quarks[AllianceConsts.BattleExp]);
        detail.DonateExp = Convert.ToInt32(quarks[AllianceConsts.DonateExp]);
        // For example, 1200 battle and 300 donate experience give an Exp of 1500.
        detail.Exp = detail.BattleExp + detail.DonateExp;
        detail.NextExp = Convert.ToInt32(data[AllianceConsts.NextExp]);
        detail.Limitation = ReadLimitation(data);
        // Each member arrives as a list, not a dictionary, and is passed to
        // AllianceMember.FromJson in reply order.
        foreach (object member in (List<object>)data[AllianceConsts.Members])
        {
            detail.Members.Add(AllianceMember.FromJson((List<object>)member));
        }
        return detail;
    }
}
