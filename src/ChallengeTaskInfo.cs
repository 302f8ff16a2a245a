/// <summary>
/// ChallengeTask 表: 任务引导所需的目标(类型、建筑、兵种、副本、界面路径), with the Mission columns
/// </summary>
public class ChallengeTaskInfo : MissionTargetInfo<ChallengeTaskData>
{
}
