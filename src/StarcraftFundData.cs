/*
 * Holds the fund's texts, purchase state and reward items taken from the server reply.
 */
using System.Collections.Generic;

/// <summary>
/// StarcraftFundData.cs
///玩家科技激活活动信息
/// </summary>
public class StarcraftFundData {
    public string Desc;
    public string Limitation;
    public StarcraftFundState State;
    public List<StarcraftFundItemData> Items;
}
