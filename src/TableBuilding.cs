/// <summary>
/// Building 表: 与 Build 表同一份数据(StageEditor 读取 ResourceId、Size)
/// </summary>
public class TableBuilding : NewTableBase
{
    public TableBuilding()
        : base(BuildData.GetData())
    {
    }
}
