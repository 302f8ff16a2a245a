using System;
using System.IO;
using GameServerStandIn;
using Xunit;

// The exercise, challenge and replay jobs from the city.
[Collection("Engine")]
public class JobsFightMoreTests
{
    const string Panels = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/";

    // HQ → Exercise: the player's own base and army (read before the city is cleared) → troops land
    // on the raid's landing area and raze the base (its inner buildings) → the city.
    [Fact]
    public void AnExerciseIsFoughtOnTheOwnBaseToItsEndAndBackToTheCity()
    {
        using (GameSession game = new GameSession())
        {
            Account player = game.Server.CreateAccount("trainee", "secret");
            player.Buildings.RemoveAll(b => b.Type == "b1007" || b.Type == "b1014");
            JobsFightTests.Troops(player, 5);
            game.LoginToCity("trainee");
            game.RunUntil(s => s.Contains("\"5/20\""));
            Assert.True(game.Click("/ScriptContainer/CityBuildingCtrl/" + player.Buildings.Find(b => b.Type == "b1001").Uid));
            game.RunUntil(s => s.Contains("btn23\n"));
            game.Click(Panels + "BuildingMenu/Container/btn23/Main");
            string screen = game.RunUntil(s => s.Contains("FightCommonUI") && s.Contains("[b]5") && !s.Contains("LoadingPanel"));
            Assert.Contains("退出战斗", screen);
            TextWriter error = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            JobsFightTests.DeployAndAttack(game, 5);
            screen = game.RunUntil(s => s.Contains("InfoPanel") && !s.Contains("LoadingPanel"), 3000);
            Console.SetError(error);
            Assert.DoesNotContain("FightCommonUI", screen);
            Assert.DoesNotContain("Exception", log.ToString()); // the fight ended by itself (its heartbeat's check)
        }
    }

    // HUD EVP → stage 1 → play: the wave moves on the base; a repair is bought for 100 gold; the stage
    // ends with its result; its Next opens the next stage's window.
    [Fact]
    public void AnEvpWaveAttacksAndTheStageEndsWithItsResult()
    {
        using (GameSession game = new GameSession())
        {
            Account player = game.Server.CreateAccount("holdout", "secret");
            long gold = player.Resources["gold"];
            game.LoginToCity("holdout");
            game.RunUntil(s => s.Contains("EvpBtn"));
            game.Click(GameSession.InfoPanel + "/EvpBtn");
            game.RunUntil(s => s.Contains("StartBtn"));
            game.Click(Panels + "EvpPanel/StartBtn");
            game.RunUntil(s => s.Contains("PlayBtn"));
            game.Click(Panels + "EvpWait/PlayBtn");
            game.RunUntil(s => s.Contains("RepairBtn"));
            game.Click(Panels + "EvpFighting/RepairBtn");
            game.RunUntil(s => s.Contains("BtSure"));
            game.Click("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/BtSure");
            game.RunUntil(s => player.EvpBuyFix == 1);
            Assert.Equal(gold - 100, player.Resources["gold"]);

            Assert.Contains("第1关 防守成功", game.RunUntil(s => s.Contains("EvpEndWin"), 3000));
            Assert.Equal(2, player.EvpStage);
            game.Click(Panels + "EvpEndWin/NextBtn");
            Assert.Contains("Title \"第2关\"", game.RunUntil(s => s.Contains("EvpWait") && !s.Contains("LoadingPanel")));
        }
    }

    // Chat → more → FightBtn → OK: the invite reaches another player's world chat; his 挑战 fights the
    // inviter's base to its result.
    [Fact]
    public void AChallengeFromChatIsFoughtOnTheInvitersBase()
    {
        const string Chat = Panels + "Chat/Middle/";
        using (GameSession inviter = new GameSession())
        using (GameSession rival = new GameSession(inviter.Server))
        {
            inviter.Server.CreateAccount("inviter", "secret").Buildings.RemoveAll(b => b.Type != "b1001");
            Account challenger = inviter.Server.CreateAccount("rival", "secret");
            JobsFightTests.Troops(challenger, 10);
            inviter.LoginToCity("inviter");
            rival.LoginToCity("rival");
            rival.RunUntil(s => s.Contains("\"10/20\""));
            rival.Click(GameSession.InfoPanel + "/ChatBtn");
            rival.Settle();
            inviter.Click(GameSession.InfoPanel + "/ChatBtn");
            inviter.Settle();
            inviter.Click(Chat + "inputkuang/more");
            inviter.Click(Chat + "inputkuang/more/SubMenu/Btn/FightBtn");
            inviter.RunUntil(s => s.Contains("BtSure"));
            inviter.Click("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/BtSure");
            inviter.Settle();

            rival.RunUntil(s => s.Contains("RichtextBtnTwo0"));
            rival.Click(Chat + "ContentLists/WorldScrollParent/Content/RichTextItem0/RichtextBtnTwo0");
            Assert.Contains("username \"" + inviter.Server.FindAccount("inviter").Nickname + "\"", rival.RunUntil(s => s.Contains("FightCommonUI") && s.Contains("[b]10")));
            JobsFightTests.DeployAndAttack(rival, 10);
            string screen = rival.RunUntil(s => s.Contains("PvpBattleResult") && s.Contains("Home"), 1500);
            Assert.Contains("Count \"x10\"", screen);
            Assert.Equal("challenge", challenger.Battles[0].Kind);
        }
    }
}

