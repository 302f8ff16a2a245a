/*
 * Turns the flush and the deploy, HP-change and unit-info calls of FightSync into empty methods,
 * so those calls queue nothing and never reach TcpRpc. AddChangeType, RemoveDeployEvent and
 * AddQuitType are not overridden and still queue through the base class.
 */
using UnityEngine;

using Seldenor.Pathfinding;

using Sword;

public class DumbSync : FightSync
{
    public DumbSync()
    {
    }

    /// <summary>
    /// Left empty, so events queued by the base-class Add methods are never sent from this class
    /// either.
    /// </summary>
    public override void SyncAllEvent() { }

    public override void AddDeployEvent(string serverId) { }

    public override void AddSubBuildHpEvent(string serverId, int subbedHp) { }

    public override void AddSoldierHpChangeEvent(string serverId, int newHp) { }

    public override void AddSoldierInfoEvent(string serverId, int hp, int groundAttack, int airAttack, float attackInterval) { }

    public override void AddBuildingInfoEvent(string serverId, int hp, int groundAattack, int airAttack, float attackInterval) { }
}
