/*
 * Plain data holders for daily tasks: the entity keeps the finished count, refresh timer,
 * manual-refresh flag and task list, and each item holds one mission's text, rewards, star level
 * and progress.
 */
using System.Collections.Generic;

public class DailyTaskEntity
{
    /// <summary>
    /// 已完成任务数
    /// </summary>
    public int Finished { get; set; }
    /// <summary>
    /// 刷新计时，0为开始计时，小于0为冷却中，大于0等待刷新
    /// </summary>
    public int RefreshTime { get; set; }
    /// <summary>
    /// 是否是手动刷新
    /// </summary>
    public bool IsManuallyRefreshed { get; set; }
    public List<DailyTaskEntityItem> Tasks { get; set; }
}

public class DailyTaskEntityItem
{
    /// <summary>
    /// Starts as an empty string, so MissionId reads null only if null is assigned.
    /// </summary>
    private string missionId = string.Empty;

    public string MissionId
    {
        get { return missionId; }
        set { missionId = value; }
    }
    public string Name { get; set; }
    public string Desc { get; set; }
    public int Mineral { get; set; }
    public int Gas { get; set; }
    public int Gold { get; set; }
    public int Exp { get; set; }
    public int Star { get; set; }
    public int CurrentAmount { get; set; }
    public int TotalAmount { get; set; }
}
