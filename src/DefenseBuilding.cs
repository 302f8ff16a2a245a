using Sword;

/// <summary>
/// 防御建筑.
/// </summary>
public class DefenseBuilding : BuildingBase
{
    public DefenseBuilding() { }
}
