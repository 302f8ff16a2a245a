/// <summary>
/// DataManager.GetTable&lt;T&gt;() 缓存的表
/// </summary>
public interface ITableBase
{
}
