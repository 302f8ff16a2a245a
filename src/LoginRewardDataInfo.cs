/*
 * Reads the weapon, picture and tips columns of one LoginReward row, given an int reward id.
 */
using System.Collections.Generic;

/// <summary>
/// LoginReward 表中单个奖励的武器、兵书与提示
/// </summary>
public class LoginRewardDataInfo
{
    static Dictionary<object, object> Row(int rewardId)
    {
        // The id is turned into its string key, so 32 finds row "32"; an id with no row throws.
        return (Dictionary<object, object>)LoginRewardData.GetData()[rewardId.ToString()];
    }

    public static List<object> GetRewardWeapons(int rewardId)
    {
        // Copies the array into a new list, so callers can change the list without touching the
        // table.
        return new List<object>((object[])Row(rewardId)["weapon"]);
    }

    public static List<object> GetRewardPicture(int rewardId)
    {
        return new List<object>((object[])Row(rewardId)["picture"]);
    }

    public static string GetRewardTipsById(int rewardId)
    {
        return Row(rewardId)["tips"].ToString();
    }
}
