/*
 * Plain data holders for a fight: soldiers waiting to deploy, defending soldiers with a world
 * position and AI state, and defending buildings on a grid coordinate. DeploySoldierQueue keeps
 * the waiting soldiers of one type in order. Pop takes from the front, and Push returns a soldier
 * to the front so it comes out next.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeploySoldierData
{
    public DeploySoldierData(string id, string type, int level, int hp)
    {
        this.id = id;
        this.type = type;
        this.level = level;
        this.hp = hp;
    }

    public string id;
    public string type;
    public int    level;
    public int    hp;
}

public class DefenseSoldierData
{
    public DefenseSoldierData(string id, string type, int level, int hp, Vector2 worldPos, int aiState)
    {
        this.id          = id;
        this.type        = type;
        this.level       = level;
        this.hp          = hp;
        this.worldPos    = worldPos;
        this.aiState     = aiState;
    }

    public string  id;
    public string  type;
    public int     level;
    public int     hp;
    public Vector2 worldPos;
    /// <summary>
    /// The field initializer runs before the constructor body, so the aiState argument always
    /// replaces this 1.
    /// </summary>
    public int     aiState         = 1;            // 兽族及各种怪物自动配置初始状态

}

public class DefenseBuildingData
{
    public DefenseBuildingData(string id, string type, int level, Int2 coor)
    {
        this.id   = id;
        this.type = type;
        this.level = level;
        this.coor = coor;
    }

    public string id;
    public string type;
    public int    level;
    public Int2   coor;
}

public class DeploySoldierQueue
{
    public int population = 0;  //队列兵种人口,用于计算血量,兵种相同这个值也相同
    private LinkedList<DeploySoldierData> queue = new LinkedList<DeploySoldierData>();

    public int Count()
    {
        return queue.Count;
    }

    public void Add(DeploySoldierData soldierData)
    {
        queue.AddLast(soldierData);

        // Population is looked up once, on the first Add, from the level-1 config entry of the
        // soldier's type; later adds keep that value.
        if (population == 0)
        {
            population = ArmyNatureInfo.GetInt(UtilString.GetIdFromTypeLevel(soldierData.type, 1), "population");
        }
    }

    public DeploySoldierData Pop()
    {
        // An empty queue gives null instead of throwing, so callers must check the result.
        if (queue.Count == 0)
        {
            return null;
        }

        DeploySoldierData data = queue.First.Value;
        queue.RemoveFirst();
        return data;
    }

    public bool Push(DeploySoldierData data)
    {
        if (queue == null)
        {
            return false;
        }

        // Adding at the front makes this soldier the next one Pop returns.
        queue.AddFirst(data);
        return true;
    }
}
