/*
 * Queues fight events on the client and sends them to the server in batches through
 * TcpRpc.SyncFightEvent. Each event is a small list whose first element is an event code and whose
 * remaining elements are its arguments; for example, [2, serverId, newHp] records a soldier HP
 * change. Every Add method appends one event and calls Send, which flushes once ten or more are
 * queued. Callers can also flush at any time with SyncAllEvent, which also stamps LastSyncTime.
 * Subclasses override the virtual methods to change or drop the sync.
 */
using System.Collections.Generic;
using UnityEngine;

using Seldenor.Pathfinding;

using Sword;

public class FightSync
{
    /// <summary>
    /// Seconds of real time since startup, captured when the object is constructed.
    /// </summary>
    protected float _startTime;
    public FightSync()
    {
        LastSyncTime = 0;
        _startTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Pending events. On a flush this list is replaced rather than cleared, so the list handed to
    /// TcpRpc is not emptied afterwards by this class.
    /// </summary>
    private List<object> eventList = new List<object>();

    /// <summary>
    /// Codes 1 to 6 mark player and fight actions, and 101 and 102 mark unit-stat snapshots; each
    /// code is the first element of its event list.
    /// </summary>
    private static readonly int DEPLOY_EVENT = 1;
    private static readonly int SOLDIER_HP_CHANGE_EVENT = 2;
    private static readonly int SUB_BUILD_HP_EVENT = 3;
    private static readonly int CHANGE_FIGHT_TYPE = 4;
    private static readonly int UNDO_DEPLOY_EVENT = 5;
    private static readonly int QUIT_EVENT = 6;

    private static readonly int SOLDIER_INFO_EVENT = 101;
    private static readonly int BUILD_INFO_EVENT = 102;

    /// <summary>
    /// Real time of the last SyncAllEvent call, set even when the queue was empty; it stays 0 until
    /// the first call.
    /// </summary>
    public float LastSyncTime { get; set; }

    /// <summary>
    /// 将event打包同步出去，和逻辑耦合了～。。。
    /// </summary>
    public virtual void SyncAllEvent()
    {
        // The time is stamped before the empty check, so an empty flush still counts as a sync.
        LastSyncTime = Time.realtimeSinceStartup;
        if (eventList.Count > 0)
        {
            TcpRpc.SyncFightEvent(eventList);
            eventList = new List<object>();
        }
    }

    private void Send()
    {
        // With a threshold of 10, nine queued events wait; the next Add makes ten and sends all of
        // them in one call.
        if (eventList.Count >= 10)
        {
            SyncAllEvent();
        }
    }

    public virtual void AddChangeType(LoginType type)
    {
        List<object> data = new List<object>();
        data.Add(CHANGE_FIGHT_TYPE);
        data.Add((int)type);
        eventList.Add(data);
        Send();
    }

    public virtual void AddDeployEvent(string serverId)
    {
        List<object> data = new List<object>();
        data.Add(DEPLOY_EVENT);
        data.Add(serverId);
        eventList.Add(data);
        Send();
    }

    public virtual void RemoveDeployEvent(string serverId)
    {
        List<object> data = new List<object>();
        data.Add(UNDO_DEPLOY_EVENT);
        data.Add(serverId);
        eventList.Add(data);
        Send();
    }

    public virtual void AddSoldierHpChangeEvent(string serverId, int newHp)
    {
        UtilLog.LogNormal("AddSoldierHpChangeEvent " + serverId + " " + newHp);
        List<object> data = new List<object>();
        data.Add(SOLDIER_HP_CHANGE_EVENT);
        data.Add(serverId);
        data.Add(newHp);
        eventList.Add(data);
        Send();
    }

    public virtual void AddSubBuildHpEvent(string serverId, int subbedHp)
    {
        UtilLog.LogNormal("AddSubBuildHpEvent " + serverId + " " + subbedHp);
        List<object> data = new List<object>();
        data.Add(SUB_BUILD_HP_EVENT);
        data.Add(serverId);
        data.Add(subbedHp);
        eventList.Add(data);
        Send();
    }

    /// <summary>
    /// Event layout: [101, serverId, hp, groundAttack, airAttack, attackInterval]; buildings use
    /// the same layout with code 102.
    /// </summary>
    public virtual void AddSoldierInfoEvent(string serverId, int hp, int groundAttack, int airAttack, float attackInterval)
    {
        List<object> data = new List<object>();
        data.Add(SOLDIER_INFO_EVENT);
        data.Add(serverId);
        data.Add(hp);
        data.Add(groundAttack);
        data.Add(airAttack);
        data.Add(attackInterval);
        eventList.Add(data);

        Send();
    }

    public virtual void AddBuildingInfoEvent(string serverId, int hp, int groundAttack, int airAttack, float attackInterval)
    {
        List<object> data = new List<object>();
        data.Add(BUILD_INFO_EVENT);
        data.Add(serverId);
        data.Add(hp);
        data.Add(groundAttack);
        data.Add(airAttack);
        data.Add(attackInterval);
        eventList.Add(data);
        Send();
    }

    /// <summary>
    /// Carries only the code, [6], with no arguments.
    /// </summary>
    public virtual void AddQuitType()
    {
        List<object> data = new List<object>();
        data.Add(QUIT_EVENT);
        eventList.Add(data);
        Send();
    }
}
