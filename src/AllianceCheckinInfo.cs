using System;
using System.Collections.Generic;

/// <summary>
/// Today's alliance check-in: how many members checked in, whether the player did, which reward
/// packages the player picked (AllianceConsts.CheckinReward, one flag per package) and who checked in.
/// </summary>
public class AllianceCheckinInfo
{
    public int Count;
    public bool CheckedIn;
    public List<bool> Picked = new List<bool>();
    public List<string> Names = new List<string>();

    public static AllianceCheckinInfo FromJson(Dictionary<string, object> data)
    {
        AllianceCheckinInfo info = new AllianceCheckinInfo();
        info.Count = Convert.ToInt32(data["count"]);
        info.CheckedIn = Convert.ToBoolean(data["signed"]);
        foreach (object picked in (List<object>)data[AllianceConsts.CheckinReward])
            info.Picked.Add(Convert.ToBoolean(picked));
        foreach (object name in (List<object>)data["members"])
            info.Names.Add(name.ToString());
        return info;
    }

    /// <summary>
    /// A package opens when the count reaches its requirement, e.g. 15 check-ins open the second.
    /// </summary>
    public AllianceConsts.AlliancePackageStatus GetPackageStatus(int index)
    {
        if (index < Picked.Count && Picked[index])
            return AllianceConsts.AlliancePackageStatus.Picked;
        return Count >= AllianceConsts.PackageRequirements[index]
            ? AllianceConsts.AlliancePackageStatus.CanPick
            : AllianceConsts.AlliancePackageStatus.NotEnough;
    }
}
