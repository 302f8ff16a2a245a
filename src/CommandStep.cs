/// <summary>
/// 指令步骤
/// </summary>
public enum CommandStep : byte
{
    /// <summary>
    /// 开始
    /// </summary>
    Start = 0,
    /// <summary>
    /// 移动
    /// </summary>
    Move = 1,
    /// <summary>
    /// 攻击
    /// </summary>
    Attack = 2,
    /// <summary>
    /// 自爆
    /// </summary>
    Explode = 3,
    /// <summary>
    /// 治疗
    /// </summary>
    Heal = 4,
    /// <summary>
    /// 进入建筑
    /// </summary>
    MoveInBuild = 5,
    /// <summary>
    /// 完成
    /// </summary>
    Finished = 99,
}
