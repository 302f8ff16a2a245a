/*
 * Tracks how much resource is plundered as damage is dealt. AddHp sums the hit points of items
 * whose type is in the list, SubHp adds damage taken by them, and the plundered amount is the same
 * share of resourceAmount. IsShow and Show limit display updates to steps of at least a twentieth
 * of the total.
 */
using System.Collections.Generic;

public class RobManager
{
    public RobManager(int amount, List<string> typeList)
    {
        if (typeList != null)
        {
            // A null list keeps the empty default, so no type is valid and nothing is counted.
            this.typeList = typeList;
        }

        this.InitResource(amount);
    }
    public void InitResource(int amount)
    {
        resourceAmount = amount;
    }

    private int resourceAmount;         // 掠夺资源总量 

    private int totalHp;                // 总血量
    private int gotHp;                  // 造成的总血量损失
    private int lastShowRobAmount;      // 上次显示掠夺的量

    private int totalRobAmount;         // 掠夺到的数量
    private List<string> typeList = new List<string>();

    public void SubHp(int hp)
    {
        gotHp += hp;
        // Computed in double and truncated: a resource of 1000, total HP of 500 and 125 damage
        // give 250.
        totalRobAmount = (int)((double)resourceAmount * gotHp / totalHp);
    }

    public void SubHp(int hp, string type)
    {
        if (this.IsValidType(type))
        {
            this.SubHp(hp);
        }
    }

    public bool IsValidType(string type)
    {
        foreach (string t in typeList)
        {
            if (type.Equals(t))
            {
                return true;
            }
        }
        return false;
    }

    public void AddHp(int hp, string type)
    {
        if (this.IsValidType(type))
        {
            totalHp += hp;
        }
    }

    public int GetRobAmount()
    {
        return this.totalRobAmount;
    }

    public int GetLastShowAmount()
    {
        return this.lastShowRobAmount;
    }

    public bool IsShow()
    {
        int deltaAmount = this.totalRobAmount - lastShowRobAmount;
        return deltaAmount > 0 && deltaAmount >= resourceAmount/20;
    }

    public void Show()
    {
        lastShowRobAmount = this.totalRobAmount;
    }
}
