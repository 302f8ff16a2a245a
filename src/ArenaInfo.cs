/// <summary>
/// Arena reward table "ArenaReward": one row per rank bracket (top), with a column reward_{level}
/// per home level holding the four item counts.
/// </summary>
public class ArenaInfo
{
    public static object[] GetInfo(int top, int level)
    {
        object[] info = ConfigMgr.GetValue("ArenaReward", top.ToString(), string.Format("reward_{0}", level)) as object[];
        return info ?? new object[] { 0, 0, 0, 0 };
    }
}
