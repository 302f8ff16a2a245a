/*
 * Keeps the soldiers a player can still deploy, with one queue per type for own troops and one per
 * type for reinforcements. It also tracks how much population has gone out in the current round
 * against a cap. Popping the last soldier of a type removes its queue, so an empty map means that
 * pool is used up; HasNoMoreSoldier relies on this together with the round counters. NewRound
 * resets the counters, and MaxRoundPopulation follows MaxPopulation each time that setter runs.
 */
using System.Collections.Generic;

public class SoldierDeployManager
{
    public int MaxRoundPopulation { get;set;}// 每回合最大开兵人口
    private int maxPopulation;             // 能开到战场上去的人口
    public int roundDeployedPopulation; // 本回合已开人口
    public int leftRoundDeployedPopulation; // 本回合已开人口
    public bool currRoundReachedMax = false; // 此回合是否已经到达最大允许开兵人数
    private void CalMaxRoundPopulation()
    {
        MaxRoundPopulation = this.maxPopulation;
    }

    public int MaxPopulation
    {
        get { return this.maxPopulation; }
        set { this.maxPopulation = value;CalMaxRoundPopulation(); }
    }

    public void AddRoundPopulation(int population)
    {
        roundDeployedPopulation += population;
        leftRoundDeployedPopulation += population;
        // The flag is set only when the running total equals the cap exactly; e.g. a cap of 20
        // reached by 15 then 5 sets it.
        if (MaxRoundPopulation == leftRoundDeployedPopulation)
        {
            currRoundReachedMax = true;
        }
    }
    public void RemoveRoundPopulation(int population)
    {
        roundDeployedPopulation -= population;
        leftRoundDeployedPopulation -= population;
        // Any change away from the cap clears the flag again.
        if (MaxRoundPopulation != leftRoundDeployedPopulation)
        {
            currRoundReachedMax = false;
        }
    }

    public Dictionary<string, DeploySoldierQueue> typeQueueMap = new Dictionary<string, DeploySoldierQueue>();              // 玩家可用部队
    public Dictionary<string, DeploySoldierQueue> helpTypeQueueMap = new Dictionary<string, DeploySoldierQueue>();          // 玩家增援部队

    public void AddHelpSoldier(string id, string type, int level, int hp)
    {
        DeploySoldierData soldierData = new DeploySoldierData(id, type, level, hp);

        DeploySoldierQueue queue = null;
        // TryGetValue leaves queue null for a new type, so a queue is created and stored before
        // the first soldier is added.
        helpTypeQueueMap.TryGetValue(type, out queue);
        if (queue == null)
        {
            queue = new DeploySoldierQueue();
            helpTypeQueueMap[type] = queue;
        }

        queue.Add(soldierData);
    }

    public void AddSoldier(string id, string type, int level, int hp)
    {
        DeploySoldierData soldierData = new DeploySoldierData(id, type, level, hp);

        DeploySoldierQueue queue = null;
        typeQueueMap.TryGetValue(type, out queue);
        if (queue == null)
        {
            queue = new DeploySoldierQueue();
            typeQueueMap[type] = queue;
        }

        queue.Add(soldierData);
    }

    public int GetAmountByType(string type)
    {
        DeploySoldierQueue queue = null;
        typeQueueMap.TryGetValue(type, out queue);
        if (queue == null)
        {
            return 0;
        }

        return queue.Count();
    }

    public int GetHelpAmountByType(string type)
    {
        DeploySoldierQueue queue = null;
        helpTypeQueueMap.TryGetValue(type, out queue);
        if (queue == null)
        {
            return 0;
        }

        return queue.Count();
    }

    public int GetCurRoundLeftPop() //当前回合还剩下的可用人口
    {
        if (currRoundReachedMax)
        {
            return 0;
        }
        // A cap of 20 with 17 already deployed leaves 3; once the flag is set, this gives 0.
        return MaxRoundPopulation - leftRoundDeployedPopulation;
    }

    public int GetMinDeployPop() //兵焦列表中最小人口
    {
        // Starts at 9999, which is what is returned when there are no own-troop queues;
        // reinforcement queues are not considered.
        int population = 9999;
        foreach (KeyValuePair<string, DeploySoldierQueue> kv in typeQueueMap)
        {
            if (kv.Value.population < population)
            {
                population = kv.Value.population;
            }
        }
        return population;
    }

    public void NewRound()
    {
        roundDeployedPopulation = 0;
        currRoundReachedMax = false;
        leftRoundDeployedPopulation = 0;
    }

    /// <summary>
    /// Builds a fresh type-to-count snapshot; changing it does not affect the queues.
    /// </summary>
    public Dictionary<string, int> GetTypeAmountDict()
    {
        Dictionary<string, int> typeAmount = new Dictionary<string, int>();
        foreach (KeyValuePair<string, DeploySoldierQueue> kv in typeQueueMap)
        {
            var type = kv.Key;
            var queue = kv.Value;
            typeAmount[type] = queue.Count();
        }

        return typeAmount;
    }

    public Dictionary<string, int> GetHelpTypeAmountDict()
    {
        Dictionary<string, int> typeAmount = new Dictionary<string, int>();
        foreach (KeyValuePair<string, DeploySoldierQueue> kv in helpTypeQueueMap)
        {
            var type = kv.Key;
            var queue = kv.Value;
            typeAmount[type] = queue.Count();
        }

        return typeAmount;
    }

    public void PushSoldier(string type, DeploySoldierData soldierData)
    {
        DeploySoldierQueue queue = null;
        typeQueueMap.TryGetValue(type, out queue);
        if (queue == null)
        {
            // A queue removed by PopSoldier is created again here, so a soldier put back after the
            // last pop is not lost.
            queue = new DeploySoldierQueue();
        }

        queue.Push(soldierData);
        typeQueueMap[type] = queue;
    }

    public DeploySoldierData PopSoldier(string type)
    {
        DeploySoldierQueue queue = null;
        typeQueueMap.TryGetValue(type, out queue);
        if (queue == null || queue.Count() == 0)
        {
            return null;
        }

        DeploySoldierData data = queue.Pop();
        if (queue.Count() == 0)
        {
            // Dropping the emptied queue keeps typeQueueMap.Count equal to the number of types
            // with soldiers left.
            typeQueueMap.Remove(type);
        }

        return data;
    }

    public DeploySoldierData PopHelpSoldier(string type)
    {
        DeploySoldierQueue queue = null;
        helpTypeQueueMap.TryGetValue(type, out queue);
        if (queue == null || queue.Count() == 0)
        {
            return null;
        }

        DeploySoldierData data = queue.Pop();
        if (queue.Count() == 0)
        {
            helpTypeQueueMap.Remove(type);
        }

        return data;
    }

    public bool HasNoMoreHelpSoldier()
    {
        return helpTypeQueueMap.Count == 0;
    }

    public bool HasNoMoreSoldier()
    {
        // True when both pools are empty, or when own troops remain but the round has less
        // population left than the cheapest type needs, e.g. 3 left against a minimum of 5. With
        // only reinforcements left, it is false.
        return (typeQueueMap.Count == 0 && helpTypeQueueMap.Count == 0) || (typeQueueMap.Count > 0 && GetCurRoundLeftPop() < GetMinDeployPop());
    }
}
