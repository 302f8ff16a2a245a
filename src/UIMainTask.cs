/// <summary>
/// 注释：主线任务路径
/// </summary>
public class UIMainTask
{
}
