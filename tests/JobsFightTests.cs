using GameServerStandIn;
using Xunit;

// The fight jobs (PvE campaign, battle runtime, PvP raid, replays, arena, EVP, exercise) from the city.
[Collection("Engine")]
public class JobsFightTests
{
    const string Panels = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/";
    const string FightUI = Panels + "FightCommonUI/";

    // Deploys every soldier of the first slot on the landing area and starts the attack.
    static void DeployAndAttack(GameSession game, int soldiers)
    {
        game.Click(FightUI + "soldierlist/soldier/scrollbar/soldier1");
        for (int i = 0; i < soldiers; i++)
        {
            game.Click("/Scene/LandingArea");
            game.RunUntil(s => false, 10);
        }
        game.Click(FightUI + "soldierlist/autoai");
    }

    // City → galaxy → chapter 1's star → its first stage → deploy and attack → the result screen →
    // home to the galaxy; the server keeps the stars and opens the next stage.
    [Fact(Skip = "galaxy: a PvE star's tap (PVEC.mClick) opens GalaxyButtonPanel, as StarCtrC gives every chapter a PveInfo; PvePanel never opens from it")]
    public void APveStageIsFoughtFromTheGalaxyToItsResultAndBack()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("pvefighter", "secret");
            account.TaskId = 2; // stage 1 opens once task 1 is done
            for (int i = 0; i < 5; i++)
                account.Soldiers.Add(new GameServerStandIn.Soldier { Id = "m" + i, Type = "s001", Level = 1, Hp = 60, Slot = 1 });
            long gold = account.Resources["gold"];
            game.LoginToCity("pvefighter");
            game.RunUntil(s => s.Contains("\"5/20\"")); // the troops have arrived

            game.Click(GameSession.InfoPanel + "/FightBtn");
            game.RunUntil(s => s.Contains("GalaxyPanel") || s.Contains("PvePanel"));
            game.RunUntil(s => game.Call("UnityEngine", "UnityEngine.GameObject", "Find", "/Scene/Galaxy/starts/1") != null, 300);
            game.RunUntil(s => false, 60); // the camera settles on the star
            game.Click("/Scene/Galaxy/starts/1");
            string stage = Panels + "PvePanel/PvePanel/content/0";
            Assert.Contains("关卡1", game.RunUntil(s => s.Contains("PvePanel")));
            game.Click(stage);
            game.RunUntil(s => false, 10);
            game.Click(stage);
            string screen = game.RunUntil(s => s.Contains("FightCommonUI") && s.Contains("[b]5"));
            Assert.Contains("username \"pvefighter\"", screen);
            Assert.Contains("username \"pve1\"", screen);

            DeployAndAttack(game, 5);
            screen = game.RunUntil(s => s.Contains("Home"), 1500);
            Assert.Contains("PveBattleResult", screen);
            Assert.Contains("Star3", screen);
            Assert.Equal(3, account.PveStars[1]);
            Assert.Equal(2, account.PveCur);
            Assert.Equal(gold + 30, account.Resources["gold"]);
            Assert.Empty(account.Soldiers);

            game.Click(Panels + "PveBattleResult/Button/Win/Home");
            screen = game.RunUntil(s => s.Contains("GalaxyPanel") && !s.Contains("FightCommonUI"));
            Assert.DoesNotContain("PveBattleResult", screen);
        }
    }

    static void Troops(Account account, int marines)
    {
        for (int i = 0; i < marines; i++)
            account.Soldiers.Add(new GameServerStandIn.Soldier { Id = account.Name + i, Type = "s001", Level = 1, Hp = 60, Slot = 1 });
    }

    // Galaxy → a PvP star held by another player → his base (its buildings from his account) →
    // the PvP result with loot taken from his stock → home.
    [Fact]
    public void APvpStarIsRaidedAndTheLootComesFromTheDefendersStock()
    {
        using (GameSession game = new GameSession())
        {
            Account defender = game.Server.CreateAccount("holder", "secret");
            defender.Buildings.RemoveAll(b => b.Type != "b1001"); // a new base: its HQ
            Account raider = game.Server.CreateAccount("raider", "secret");
            raider.Buildings.Add(new Building { Uid = raider.Uid + "_2", Type = "b1011", Level = 1, X = 30, Y = 20 });
            Troops(raider, 20);
            long cash = raider.Resources["cash"];
            game.LoginToCity("raider");
            game.RunUntil(s => s.Contains("\"20/20\""));

            game.Click(GameSession.InfoPanel + "/FightBtn");
            game.RunUntil(s => s.Contains("GalaxyPanel"));
            game.RunUntil(s => game.Click("/Scene/Galaxy/starts/openPvpList"), 300);
            game.RunUntil(s => raider.PvpStars.Count > 0, 300);
            game.RunUntil(s => game.Call("UnityEngine", "UnityEngine.GameObject", "Find", "/Scene/Galaxy/starts/7") != null, 300);
            game.RunUntil(s => false, 60);
            game.Click("/Scene/Galaxy/starts/7");
            string screen = game.RunUntil(s => s.Contains("FightCommonUI") && s.Contains("[b]20"));
            Assert.Contains("username \"holder\"", screen);

            DeployAndAttack(game, 20);
            screen = game.RunUntil(s => s.Contains("Home"), 1500);
            Assert.Contains("PvpBattleResult", screen);
            Assert.Contains("Count \"x20\"", screen);
            Assert.Contains("Num \"1000\"", screen); // a fifth of his 5000 crystal
            Assert.Equal(new Account().Resources["cash"] * 4 / 5, defender.Resources["cash"]);
            Assert.Equal(cash + new Account().Resources["cash"] / 5, raider.Resources["cash"]);

            game.Click(Panels + "PvpBattleResult/Button/Win/Home");
            Assert.DoesNotContain("PvpBattleResult", game.RunUntil(s => !s.Contains("PvpBattleResult") && !s.Contains("FightCommonUI")));
        }
    }
}
