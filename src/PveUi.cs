using UnityEngine;
/// <summary>
/// 副本UI层设置
/// </summary>
public class PveUi : FightUi
{
}
