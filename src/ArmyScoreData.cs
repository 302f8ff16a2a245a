/*
 * Maps each type_level id to a power score, built on the first GetData call and then cached;
 * GetValueByKey returns the raw score cell.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// ArmyScore 表: 每个 兵种_等级 的战力分
/// </summary>
public class ArmyScoreData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            // Each score is the level 1 score times the level, so s006 gives 40, 80, 120. The
            // level 1 scores are 10 for s001 and s003, 20 for s002, 30 for s011, 40 for s006, and
            // 50 for s007 and s012.
            data = Table(new[] { "id", "score" },
                R("s001_01", 10),
                R("s001_02", 20),
                R("s001_03", 30),
                R("s002_01", 20),
                R("s002_02", 40),
                R("s002_03", 60),
                R("s003_01", 10),
                R("s003_02", 20),
                R("s003_03", 30),
                R("s006_01", 40),
                R("s006_02", 80),
                R("s006_03", 120),
                R("s007_01", 50),
                R("s007_02", 100),
                R("s007_03", 150),
                R("s011_01", 30),
                R("s011_02", 60),
                R("s011_03", 90),
                R("s012_01", 50),
                R("s012_02", 100),
                R("s012_03", 150));
        }
        return data;
    }

    public static object GetValueByKey(object id, string key)
    {
        return GetCell(GetData(), id, key);
    }
}
