/*
 * Reads one alliance list entry from a parsed JSON dictionary into plain fields. FromJson is the
 * only way this code fills one, and it shares the join-limitation reading with AllianceDetail
 * through ReadLimitation.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// An alliance as the random list and the search return it (keys from AllianceConsts).
/// </summary>
public class AllianceBrief
{
    public int Id;
    public string Name;
    public int Level;
    public int Rank;
    public int MemberAmount;
    public int MaxMember;
    public string Announcement;
    public int JungongLimit;
    public int Limitation;

    public static AllianceBrief FromJson(Dictionary<string, object> data)
    {
        AllianceBrief brief = new AllianceBrief();
        brief.Id = Convert.ToInt32(data[AllianceConsts.Id]);
        brief.Name = data[AllianceConsts.Name].ToString();
        brief.Level = Convert.ToInt32(data[AllianceConsts.Level]);
        // Rank and Announcement may be absent and then default to 0 and empty. Every other key
        // must be present, or the dictionary indexer throws KeyNotFoundException.
        brief.Rank = data.ContainsKey(AllianceConsts.Rank) ? Convert.ToInt32(data[AllianceConsts.Rank]) : 0;
        brief.MemberAmount = Convert.ToInt32(data[AllianceConsts.MemberAmount]);
        brief.MaxMember = Convert.ToInt32(data[AllianceConsts.MaxMembers]);
        brief.Announcement = data.ContainsKey(AllianceConsts.Announcement) ? data[AllianceConsts.Announcement].ToString() : string.Empty;
        brief.JungongLimit = Convert.ToInt32(data[AllianceConsts.JungongLimit]);
        brief.Limitation = AllianceDetail.ReadLimitation(data);
        return brief;
    }
}
