using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Upgrading, building and researching check the player's stock with UserData.IsSufficientResources
// against the table cost (BuildingBase: BuildingInfo.GetCost of the next level). The shortfall
// branches open the exchange dialog, which needs the UI scene, so only the deciding rules are here.
[Collection("Engine")]
public class ResourceTests
{
    [Fact]
    public void BaseAndExtraStockTogetherPayACostAndAGoldCostIsDecidedByGoldAlone()
    {
        EngineLoop.Reset();
        UserData user = UserData.Instance;
        user.Mineral = user.ExtraMineral = user.DarkMatter = user.ExtraDarkMatter = 0;
        user.Gas = 150;
        user.ExtraGas = 50;
        Assert.True(user.IsSufficientResources(BuildingInfo.GetCost("b1022_02"), null, null)); // 200 gas

        user.Gold = 10;
        Assert.True(user.IsSufficientResources(new List<int> { 999, 0, 10, 0 }, null, null));
        user.Gold = 9;
        Assert.False(user.IsSufficientResources(new List<int> { 0, 0, 10, 0 }, null, null));
    }
}
