/*
 * Converts between commander experience and level using the cumulative thresholds of the Exp
 * table. GetLevelByExp climbs from level 1 while the next row exists and its threshold is met.
 * GetLevelUpProgress places the experience between the thresholds of that level and the next one.
 */
using System.Collections.Generic;
using Sword;

/// <summary>
/// 指挥官等级经验(Exp 表, 行 id 为等级 "1", "2", ..., exp 为到达该等级的累计经验)
/// </summary>
public class ExpInfo
{
    /// <summary>
    /// Loaded once, when the class is first used.
    /// </summary>
    public static Dictionary<object, object> data = ExpData.GetData();

    /// <summary>
    /// 超过最高等级返回 0
    /// </summary>
    public static int GetExpByLevel(int level)
    {
        object row;
        // Levels missing from the table, including 0, negative levels and levels above the
        // highest, all return 0.
        if (!data.TryGetValue(level.ToString(), out row))
        {
            return 0;
        }
        return Util.ToInt(((Dictionary<object, object>)row)["exp"]);
    }

    public static int GetLevelByExp(int exp)
    {
        int level = 1;
        // For exp 350: level 2 needs 100 and level 3 needs 300, both met; level 4 needs 600, which
        // is not met, so the result is 3. Exp below 0 still returns 1.
        while (data.ContainsKey((level + 1).ToString()) && GetExpByLevel(level + 1) <= exp)
        {
            level++;
        }
        return level;
    }

    /// <summary>
    /// 当前等级内的进度 0~1, 最高等级为 1
    /// </summary>
    public static float GetLevelUpProgress(int exp)
    {
        int level = GetLevelByExp(exp);
        int next = GetExpByLevel(level + 1);
        // A next threshold of 0 can only come from a missing row, because the level passed is at
        // least 2, so this branch means the highest level.
        if (next == 0)
        {
            return 1f;
        }
        int cur = GetExpByLevel(level);
        // For exp 350 at level 3: (350 - 300) / (600 - 300) is about 0.167.
        return (float)(exp - cur) / (next - cur);
    }
}
