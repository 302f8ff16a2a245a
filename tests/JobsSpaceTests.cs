using System;
using GameServerStandIn;
using Xunit;

// The space map from the city's gate: a mine-war fight occupies a star, and its hourly collection pays.
[Collection("Engine")]
public class JobsSpaceTests
{
    const string Panels = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/";
    const string Space = Panels + "SpacePanel/";

    static string OpenStar(GameSession game, int star)
    {
        game.Click("/StaticShow/SpaceEntry");
        game.RunUntil(s => s.Contains("star_" + star + "\n"));
        game.Click(Space + "Stars/star_" + star + "/StarBtn");
        return game.RunUntil(s => s.Contains("StarInfo"));
    }

    // Gate → star 3 (free, dark matter) → attack → the fight won → the star is held → an hour on, its collection pays.
    [Fact]
    public void AStarIsTakenInTheMineWarAndItsCollectionPays()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("miner", "secret");
            JobsFightTests.Troops(account, 3);
            game.LoginToCity("miner");
            game.RunUntil(s => s.Contains("\"3/20\""));
            Assert.Contains("虚空星(未被占领)", OpenStar(game, 3));
            System.IO.StringWriter log = game.GameLog();
            game.Click(Space + "StarInfo/Attack");
            game.RunUntil(s => s.Contains("FightCommonUI") && s.Contains("[b]3"));
            JobsFightTests.DeployAndAttack(game, 3);
            Assert.Contains("PvpBattleResult", game.RunUntil(s => s.Contains("Home"), 1500));
            Assert.Equal(account.Uid, game.Server.SpaceStars[3].Owner);
            Assert.Equal(9, account.TransmitPoints);

            game.Server.SpaceStars[3].CollectTime -= 3600; // an hour passes
            game.Click(Panels + "PvpBattleResult/Button/Win/Home");
            game.RunUntil(s => s.Contains("BackBtn"));
            game.Click(Panels + "GalaxyPanel/GalaxyPanel/BackBtn");
            game.RunUntil(s => s.Contains("InfoPanel") && !s.Contains("LoadingPanel"));
            Assert.Contains("资源可以收集", OpenStar(game, 3));
            // the fight's end and the way back (galaxy, city) answer nothing the closed space panel or the absent city can't take
            Assert.DoesNotContain("Exception", log.ToString());
            long dark = account.Resources["dark"];
            game.Click(Space + "StarInfo/Collect");
            game.RunUntil(s => s.Contains("正在生产资源"));
            Assert.Equal(dark + 180, account.Resources["dark"]);
        }
    }

    // Gate → star 3, held by another player → attack → his base: all 20 marines land on a player's base's strips → the star is taken.
    [Fact]
    public void AStarHeldByAnotherPlayerIsFoughtOnHisBase()
    {
        using (GameSession game = new GameSession())
        {
            Account holder = game.Server.CreateAccount("holder", "secret");
            holder.Buildings.RemoveAll(b => b.Type != "b1001");
            game.Server.SpaceStars[3].Owner = holder.Uid;
            Account account = game.Server.CreateAccount("miner", "secret");
            JobsFightTests.Troops(account, 20);
            game.LoginToCity("miner");
            game.RunUntil(s => s.Contains("\"20/20\""));
            OpenStar(game, 3);
            game.Click(Space + "StarInfo/Attack");
            Assert.Contains("username \"holder\"", game.RunUntil(s => s.Contains("FightCommonUI") && s.Contains("[b]20")));
            JobsFightTests.DeployAndAttack(game, 20);
            Assert.Contains("Count \"x20\"", game.RunUntil(s => s.Contains("Home"), 1500));
            Assert.Equal(account.Uid, game.Server.SpaceStars[3].Owner);
        }
    }

    // Gate → star 1 (gas), held by another player for an hour → the mine war won: the result lists his uncollected output
    // (its card's plunder) as gas, and the gas is paid.
    [Fact]
    public void AHeldStarsUncollectedOutputIsPlunderedAndPaid()
    {
        using (GameSession game = new GameSession())
        {
            Account holder = game.Server.CreateAccount("holder", "secret");
            holder.Buildings.RemoveAll(b => b.Type != "b1001");
            game.Server.SpaceStars[1].Owner = holder.Uid;
            game.Server.SpaceStars[1].CollectTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 3600;
            Account account = game.Server.CreateAccount("miner", "secret");
            JobsFightTests.Troops(account, 20);
            long gas = account.Resources["mine"];
            game.LoginToCity("miner");
            game.RunUntil(s => s.Contains("\"20/20\""));
            OpenStar(game, 1);
            game.Click(Space + "StarInfo/Attack");
            game.RunUntil(s => s.Contains("FightCommonUI") && s.Contains("[b]20"));
            JobsFightTests.DeployAndAttack(game, 20);
            Assert.Contains("Star3", game.RunUntil(s => s.Contains("Home"), 1500));
            long plunder = long.Parse(game.Label(Panels + "PvpBattleResult/Detail/Res/PropsList/_1Gas/Gas/Num"));
            Assert.InRange(plunder, 1800, 1900);
            Assert.Equal(gas + plunder, account.Resources["mine"]);
            Assert.Equal("0", game.Label(Panels + "PvpBattleResult/Detail/Res/PropsList/_0Crystal/Crystal/Num"));
        }
    }

    // Gate with no transmit points left → the buy button: two cost 20 gold and are refused for want of it; one is bought for 10.
    [Fact]
    public void TransmitPointsAreBoughtForGold()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("buyer", "secret");
            account.TransmitPoints = 0;
            account.TransmitTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            account.Resources["gold"] = 15;
            game.LoginToCity("buyer");
            game.Click("/StaticShow/SpaceEntry");
            game.RunUntil(s => s.Contains("BuyPoint"));
            game.Click(Space + "BuyPoint");
            game.RunUntil(s => s.Contains("BuyPanel"));
            game.Click(Panels + "BuyPanel/Add");
            Assert.Equal("需要 [00FF00]20[-] 军费", game.Label(Panels + "BuyPanel/Cost"));
            game.Click(Panels + "BuyPanel/Confirm");
            Assert.Contains("您的军费不足", game.RunUntil(s => s.Contains("您的军费不足")));
            game.Click(Space + "BuyPoint");
            game.RunUntil(s => s.Contains("BuyPanel"));
            game.Click(Panels + "BuyPanel/Confirm");
            game.RunUntil(s => account.TransmitPoints == 1);
            Assert.Equal(5, account.Resources["gold"]);
        }
    }
}
