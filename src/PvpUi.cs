using UnityEngine;
/// <summary>
/// 战斗UI层设置
/// </summary>
public class PvpUi : FightUi
{
}
