using System.Linq;
using GameServerStandIn;
using Xunit;

// The arena and the wave-defence event (EVP) from the city.
[Collection("Engine")]
public class JobsArenaTests
{
    const string Panels = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/";

    // HUD fight square → the arena lists the player ranked above → a fight against him → the result
    // with the rank gained; the server's ladder swaps the two.
    [Fact]
    public void AnArenaFightAgainstTheRankAboveTakesHisRank()
    {
        using (GameSession game = new GameSession())
        {
            Account defender = game.Server.CreateAccount("champion", "secret");
            defender.Buildings.RemoveAll(b => b.Type != "b1001");
            Account player = game.Server.CreateAccount("climber", "secret");
            player.Buildings.Add(new Building { Uid = player.Uid + "_2", Type = "b1010", Level = 1, X = 30, Y = 20 });
            JobsFightTests.Troops(player, 20);
            game.LoginToCity("climber");
            game.RunUntil(s => s.Contains("\"20/20\""));

            game.Click(GameSession.InfoPanel + "/MainCtrlBtn");
            game.RunUntil(s => game.Click(GameSession.InfoPanel + "/Horizontal/Btn6"), 100);
            string screen = game.RunUntil(s => s.Contains("arena_myrank") && !s.Contains("loading"));
            Assert.Equal("2", game.Label(Panels + "Arena/arena_myrank/userdata/rank"));
            string opponent = Panels + "Arena/arena_myrank/table2/ScrollParent/0/";
            Assert.Equal("champion", game.Label(opponent + "content/name"));

            game.Click(opponent + "search");
            screen = game.RunUntil(s => s.Contains("FightCommonUI") && s.Contains("[b]20"));
            Assert.Contains("username \"champion\"", screen);
            JobsFightTests.DeployAndAttack(game, 20);
            screen = game.RunUntil(s => s.Contains("ArenaResult") && s.Contains("return"), 1500);
            Assert.Equal("从第[00FF00]2[-]上升到第[00FF00]1[-]名", game.Label(Panels + "ArenaResult/wintip/tip"));
            Assert.Equal(new[] { player, defender }, new[] { game.Server.ArenaRank(0), game.Server.ArenaRank(1) });
            Assert.Equal(4, player.ArenaFightsLeft);

            // back home, the arena opens again with the new rank
            game.Click(Panels + "ArenaResult/return");
            game.RunUntil(s => s.Contains("arena_myrank") && !s.Contains("FightCommonUI") && !s.Contains("loading"), 1500);
            Assert.Equal("1", game.Label(Panels + "Arena/arena_myrank/userdata/rank"));
            Assert.Equal("4", game.Label(Panels + "Arena/arena_myrank/userdata/lefttime"));

            // the reward tab: the reward settled for rank 1 at HQ level 1 (the ArenaReward table), taken once
            const string Reward = Panels + "Arena/arena_reward/content/";
            game.Click(Panels + "Arena/bg/Btn/reward");
            game.RunUntil(s => s.Contains("getreward"));
            Assert.Equal(new[] { "1", "3", "2", "1", "0", "领取奖励" }, new[] { "myrank", "jing", "gas", "gold", "dark", "getreward/label" }.Select(l => game.Label(Reward + l)));
            long cash = player.Resources["cash"], gold = player.Resources["gold"];
            game.Click(Reward + "getreward");
            game.RunUntil(s => s.Contains("领取成功"));
            Assert.Equal("已领取", game.Label(Reward + "getreward/label"));
            Assert.Equal(new[] { cash + 3, gold + 1 }, new[] { player.Resources["cash"], player.Resources["gold"] });
            // tapped again: the claim switched its collider off, a finger reaches nothing
            Assert.False(game.Click(Reward + "getreward"));
            Assert.DoesNotContain("领取失败", game.Settle());

            // the ranking tab lists each player once; the battle-report tab tells of the fight
            game.Click(Panels + "Arena/bg/Btn/paihangbang");
            screen = game.RunUntil(s => s.Contains("name \"champion\""));
            Assert.Equal(new[] { player.Nickname, "champion" }, System.Text.RegularExpressions.Regex.Matches(screen, "\\sname \"(\\w+)\"").Select(m => m.Groups[1].Value));
            game.Click(Panels + "Arena/bg/Btn/zhanbao");
            Assert.Contains("挑战成功", game.RunUntil(s => s.Contains("挑战成功")));
        }
    }

    // HUD EVP button → the event window (stage 1) → its fight (the wave's defence on the player's base) →
    // the player breaks it off from the fighting window → home; the server closes the fight.
    [Fact]
    public void AnEvpStageIsStartedFromItsWindowAndBrokenOff()
    {
        using (GameSession game = new GameSession())
        {
            Account player = game.Server.CreateAccount("defender", "secret");
            JobsFightTests.Troops(player, 5);
            game.LoginToCity("defender");
            game.RunUntil(s => s.Contains("EvpBtn"));

            game.Click(GameSession.InfoPanel + "/EvpBtn");
            game.RunUntil(s => s.Contains("EvpPanel") && s.Contains("StartBtn"));
            Assert.Equal("第1关", game.Label(Panels + "EvpPanel/Stage"));

            game.Click(Panels + "EvpPanel/StartBtn");
            string screen = game.RunUntil(s => s.Contains("EvpWait") && s.Contains("PlayBtn"));
            Assert.Equal("evp", player.Fight.Kind);
            game.Click(Panels + "EvpWait/PlayBtn");
            game.RunUntil(s => s.Contains("EvpFighting"));
            game.Click(Panels + "EvpFighting/HomeBtn");
            Assert.Contains("指挥官是否决定暂停本关防守？", game.RunUntil(s => s.Contains("AlertDialog")));
            game.Click("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/BtSure");
            screen = game.RunUntil(s => s.Contains("EvpBtn") && !s.Contains("EvpFighting") && !s.Contains("LoadingPanel"));
            Assert.Contains("InfoPanel", screen);
            Assert.Null(player.Fight);
            Assert.Equal(1, player.EvpStage);
        }
    }
}
