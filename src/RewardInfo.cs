using System;
using System.Collections.Generic;

/// <summary>
/// Turns a reward row of LoginRewardData (the same table LoginReward reads) into the list of
/// rewards it gives: every non-zero resource, each soldier, weapon and picture entry, then the
/// speed-up, arena, free-soldier and builder amounts.
/// </summary>
public class RewardInfo
{
    public const string ATLAS_NAME = "ShopIcon";

    static readonly string[] resourceNames = { "水晶", "气矿", "军费", "暗物质" };

    public static List<RewardUIInfo> GetRewardUIInfo(int rewardId)
    {
        List<RewardUIInfo> list = new List<RewardUIInfo>();
        Dictionary<object, object> row = (Dictionary<object, object>)LoginRewardData.GetData()[rewardId.ToString()];

        object[] resource = (object[])row["resource"];
        for (int i = 0; i < resource.Length && i < resourceNames.Length; i++)
        {
            int value = Convert.ToInt32(resource[i]);
            if (value != 0)
            {
                list.Add(new RewardUIInfo(LoginReward.getIconName(i), value, resourceNames[i]));
            }
        }
        // Soldier entries are [type, level, amount].
        foreach (object[] soldier in (object[])row["soldierList"])
        {
            string id = UtilString.GetIdFromTypeLevel((string)soldier[0], Convert.ToInt32(soldier[1]));
            list.Add(new RewardUIInfo(ArmyNatureInfo.GetIcon(id), Convert.ToInt32(soldier[2]), ArmyNatureInfo.GetName(id)));
        }
        // Weapon entries are [type, amount]; picture entries are [quality, amount].
        foreach (object[] weapon in (object[])row["weapon"])
        {
            string id = UtilString.GetIdFromTypeLevel((string)weapon[0], 1);
            list.Add(new RewardUIInfo(WeaponConfig.GetWeaponIconName(id), Convert.ToInt32(weapon[1]), WeaponConfig.GetWeaponName(id)));
        }
        foreach (object[] picture in (object[])row["picture"])
        {
            var quality = (WeaponDataStructure.Quality)int.Parse((string)picture[0]);
            list.Add(new RewardUIInfo(WeaponConfig.GetQualitySpriteName(quality), Convert.ToInt32(picture[1]), "兵书"));
        }
        AddValue(list, row, "cdTime", "CdTime", "加速(秒)");
        AddValue(list, row, "arenaTimes", "jinjichang", "竞技场次数");
        AddValue(list, row, "yuanbingTimes", "yuanbin", "援兵免费时间");
        AddValue(list, row, "builderAmount", "parade_tubiao", "施工队");
        return list;
    }

    static void AddValue(List<RewardUIInfo> list, Dictionary<object, object> row, string key, string icon, string name)
    {
        object value;
        if (row.TryGetValue(key, out value) && value != null && Convert.ToInt32(value) != 0)
        {
            list.Add(new RewardUIInfo(icon, Convert.ToInt32(value), name));
        }
    }
}
