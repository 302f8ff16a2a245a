using System.Linq;
using GameServerStandIn;
using Xunit;

// The fight jobs (PvE campaign, battle runtime, PvP raid, replays, arena, EVP, exercise) from the city.
[Collection("Engine")]
public class JobsFightTests
{
    const string Panels = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/";
    const string FightUI = Panels + "FightCommonUI/";

    // Deploys every soldier of the first slot on the landing area and starts the attack.
    internal static void DeployAndAttack(GameSession game, int soldiers)
    {
        game.Click(FightUI + "soldierlist/soldier/scrollbar/soldier1");
        for (int i = 0; i < soldiers; i++)
        {
            game.Click("/Scene/LandingArea");
            game.RunUntil(s => false, 10);
        }
        game.Click(FightUI + "soldierlist/autoai");
    }

    // City → the science station's Science button → chapter 1's planet (not three-starred) → PvePanel →
    // its second stage (the first, cleared, has story dialogs) → deploy and attack → the result screen; its exp lifts the
    // role to level 2, which stage 3 asks: Next → stage 3 → its result with stars and items → home; the server keeps the stars and opens the next stage.
    [Fact]
    public void APveStageIsFoughtFromTheScienceStationToItsResultAndBack()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("pvefighter", "secret");
            account.TaskId = 2; // the stages open once task 1 is done
            account.PveStars[1] = 3;
            account.PveCur = 2;
            account.Buildings.Add(new Building { Uid = account.Uid + "_2", Type = "b1011", Level = 1, X = 30, Y = 20 });
            for (int i = 0; i < 20; i++)
                account.Soldiers.Add(new GameServerStandIn.Soldier { Id = "m" + i, Type = "s001", Level = 1, Hp = 60, Slot = 1 });
            long gold = account.Resources["gold"];
            game.LoginToCity("pvefighter");
            game.RunUntil(s => s.Contains("\"20/20\"")); // the troops have arrived

            Assert.True(game.Click("/ScriptContainer/CityBuildingCtrl/" + account.Uid + "_2"));
            game.RunUntil(s => s.Contains("btn31\n"));
            game.Click(Panels + "BuildingMenu/Container/btn31/Main");
            game.RunUntil(s => s.Contains("star_root"));
            game.Click(Panels + "SciencePanel/ScienceView(Clone)/star_root/star1");
            string stage = Panels + "PvePanel/PvePanel/content/1";
            string screen = game.RunUntil(s => s.Contains("PvePanel"));
            Assert.Contains("关卡2", screen);
            game.Click(stage);
            game.RunUntil(s => false, 10);
            game.Click(stage);
            screen = game.RunUntil(s => s.Contains("FightCommonUI") && s.Contains("[b]20"));
            Assert.Contains("username \"" + account.Nickname + "\"", screen); // the name chosen at login
            Assert.Contains("username \"pve2\"", screen);

            DeployAndAttack(game, 5);
            screen = game.RunUntil(s => s.Contains("Home"), 1500);
            Assert.Contains("Count \"x400\"", screen);
            Assert.Contains("PveBattleResult", screen);
            Assert.Contains("Star3", screen);
            Assert.Equal(3, account.PveStars[2]);
            Assert.Equal(3, account.PveCur);
            Assert.Equal(gold + 30, account.Resources["gold"]);
            Assert.Equal(100, account.Resources["exp"]); // stage 2's first win: role level 2
            Assert.Equal(15, account.Soldiers.Count);

            game.Click(Panels + "PveBattleResult/Button/Win/Next");
            game.RunUntil(s => s.Contains("username \"pve3\"") && s.Contains("[b]15"));
            DeployAndAttack(game, 15);
            screen = game.RunUntil(s => s.Contains("Home"), 3000);
            Assert.Contains("Star3", screen);
            Assert.Contains("Count \"x600\"", screen); // stage 3's items, not stage 2's
            Assert.Equal(2 + 400 + 600, account.Items["1001"]); // stage 2's and stage 3's items

            game.Click(Panels + "PveBattleResult/Button/Win/Home");
            // back to the stage list it came from
            screen = game.RunUntil(s => !s.Contains("PveBattleResult") && !s.Contains("FightCommonUI"));
            Assert.Contains("PvePanel", screen);
        }
    }

    // Stage 2 → five marines deployed → the destroy rate shows the first mine down → retreat ("撤退", then again to confirm)
    // ends the fight with its result → fight again starts the stage anew.
    [Fact]
    public void TheDestroyRateRisesAndARetreatEndsTheFight()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("retreater", "secret");
            account.TaskId = 2;
            account.PveStars[1] = 3;
            account.PveCur = 2;
            account.Buildings.Add(new Building { Uid = account.Uid + "_2", Type = "b1011", Level = 1, X = 30, Y = 20 });
            Troops(account, 5);
            game.LoginToCity("retreater");
            game.RunUntil(s => s.Contains("\"5/20\""));
            game.Click("/ScriptContainer/CityBuildingCtrl/" + account.Uid + "_2");
            game.RunUntil(s => s.Contains("btn31\n"));
            game.Click(Panels + "BuildingMenu/Container/btn31/Main");
            game.RunUntil(s => s.Contains("star_root"));
            game.Click(Panels + "SciencePanel/ScienceView(Clone)/star_root/star1");
            game.RunUntil(s => s.Contains("PvePanel"));
            game.Click(Panels + "PvePanel/PvePanel/content/1");
            game.RunUntil(s => false, 10);
            game.Click(Panels + "PvePanel/PvePanel/content/1");
            game.RunUntil(s => s.Contains("FightCommonUI") && s.Contains("[b]5"));

            DeployAndAttack(game, 5);
            game.RunUntil(s => s.Contains("cuihuidu_1 \"50\""), 1500);
            game.Click(FightUI + "returnbutton");
            game.Click(FightUI + "returnbutton");
            string screen = game.RunUntil(s => s.Contains("PveBattleResult") && s.Contains("Home"));
            Assert.Contains("Star1", screen);
            Assert.DoesNotContain("Star2", screen); // half destroyed: one star
            Assert.Equal(50, account.Battles.Single().Percent); // ended by the retreat, one mine standing

            game.Click(Panels + "PveBattleResult/Button/Win/FightAgain");
            Assert.Contains("username \"pve2\"", game.RunUntil(s => s.Contains("username \"pve2\"") && !s.Contains("PveBattleResult"), 1500));
        }
    }

    // Stage 2 retreated at once → the result's FightChoose → the chapter view (10 of its 30 stars) → the 10-star chest → its reward
    // taken once: the crystal given, the button turned "已领取"; a second tap gives nothing more; the right arrow → chapter 2's stages.
    [Fact]
    public void TheChapterRewardIsTakenOnceFromTheChapterView()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("chapter", "secret");
            account.TaskId = 2;
            account.PveStars[1] = account.PveStars[3] = account.PveStars[4] = 3;
            account.PveStars[2] = 1;
            account.PveCur = 5;
            account.Buildings.Add(new Building { Uid = account.Uid + "_2", Type = "b1011", Level = 1, X = 30, Y = 20 });
            game.LoginToCity("chapter");
            game.Click("/ScriptContainer/CityBuildingCtrl/" + account.Uid + "_2");
            game.RunUntil(s => s.Contains("btn31\n"));
            game.Click(Panels + "BuildingMenu/Container/btn31/Main");
            game.RunUntil(s => s.Contains("star_root"));
            game.Click(Panels + "SciencePanel/ScienceView(Clone)/star_root/star1");
            game.RunUntil(s => s.Contains("PvePanel"));
            game.Click(Panels + "PvePanel/PvePanel/content/1");
            game.RunUntil(s => false, 10);
            game.Click(Panels + "PvePanel/PvePanel/content/1");
            game.RunUntil(s => s.Contains("FightCommonUI") && s.Contains("username \"pve2\""));
            game.Click(FightUI + "returnbutton");
            game.Click(FightUI + "returnbutton");
            game.RunUntil(s => s.Contains("PveBattleResult") && s.Contains("Home"));
            // both the won and the lost result offer the chapter view
            Assert.True(game.Click(Panels + "PveBattleResult/Button/Lost/FightChoose") || game.Click(Panels + "PveBattleResult/Button/Win/FightChoose"));
            Assert.Contains("curstar \"10/30\"", game.RunUntil(s => s.Contains("curstar \"10/30\"")));

            long cash = account.Resources["cash"];
            game.Click(Panels + "FightChoose/main/fb/star/gift10star");
            game.RunUntil(s => s.Contains("Label \"领取\""));
            game.Click(Panels + "FightChoose/reward/GetBtn");
            Assert.Contains("获得水晶500", game.RunUntil(s => s.Contains("Label \"已领取\"")));
            game.Click(Panels + "FightChoose/reward/GetBtn");
            game.RunUntil(s => false, 30);
            Assert.Equal(cash + 500, account.Resources["cash"]);

            game.Click(Panels + "FightChoose/reward/close");
            game.Click(Panels + "FightChoose/main/fb/right");
            string screen = game.RunUntil(s => s.Contains("第二章") && s.Contains("curstar \"0/30\""));
            Assert.Contains("curstar \"0/30\"", screen);
            Assert.Contains("fubenname \"关卡11\"", screen);
            Assert.Contains("fubenname \"关卡20\"", screen);
        }
    }

    internal static void Troops(Account account, int marines)
    {
        for (int i = 0; i < marines; i++)
            account.Soldiers.Add(new GameServerStandIn.Soldier { Id = account.Name + i, Type = "s001", Level = 1, Hp = 60, Slot = 1 });
    }

    // Galaxy → a PvP star held by another player → his base (its buildings from his account), both sides under the names
    // they chose → landed inside, the rate counts each inner building fallen (hp from the Build table) → a retreat at two
    // of three destroyed → the PvP result with one star, its merit, and loot taken from his stock → home.
    [Fact]
    public void APvpStarIsRaidedAndTheLootComesFromTheDefendersStock()
    {
        using (GameSession game = new GameSession())
        {
            Account defender = game.Server.CreateAccount("holder", "secret");
            defender.Nickname = "Holdfast"; // his base as new: four buildings (HQ, barracks, b1014, b3004)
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
            Assert.Contains("username \"Holdfast\"", screen);
            Assert.Contains("username \"" + raider.Nickname + "\"", screen);

            DeployAndAttack(game, 10);
            game.RunUntil(s => s.Contains("cuihuidu_1 \"66\""), 1500); // two of his three inner buildings down (b3004 stands outside)
            game.Click(FightUI + "returnbutton");
            game.Click(FightUI + "returnbutton");
            screen = game.RunUntil(s => s.Contains("Home"), 1500);
            Assert.Contains("PvpBattleResult", screen);
            Assert.Contains("Count \"x10\"", screen);
            Assert.Equal(66, raider.Battles.Single().Percent);
            Assert.Contains("Star1", screen); // 50-79% destroyed: one star (PvpBattleResult.Star)
            Assert.DoesNotContain("Star2", screen);
            Assert.Equal("10", game.Label(Panels + "PvpBattleResult/Detail/Res/PropsList/_3Jungong/Jungong/Num")); // merit: ten a star
            Assert.Contains("Num \"660\"", screen); // a fifth of his 5000 crystal per share destroyed
            Assert.Equal(new Account().Resources["cash"] - 660, defender.Resources["cash"]);
            Assert.Equal(cash + 660, raider.Resources["cash"]);
            Assert.Equal(10, raider.Resources["jungong"]);

            game.Click(Panels + "PvpBattleResult/Button/Win/Home");
            Assert.DoesNotContain("PvpBattleResult", game.RunUntil(s => !s.Contains("PvpBattleResult") && !s.Contains("FightCommonUI")));
        }
    }

    // The HQ's "search opponent" → a new player's base → twenty marines land inside, where the client leaves out the outer
    // city with its rally point: the inner city razed, the fight ends at 100% and three stars.
    [Fact]
    public void ARaidLandedInsideRazesTheInnerCityToThreeStars()
    {
        using (GameSession game = new GameSession())
        {
            game.Server.CreateAccount("holder", "secret");
            Account raider = game.Server.CreateAccount("raider", "secret");
            Troops(raider, 20);
            game.LoginToCity("raider");
            game.RunUntil(s => s.Contains("\"20/20\""));
            SearchOpponentAndFightHolder(game, raider);
            game.RunUntil(s => s.Contains("username \"holder\"") && s.Contains("[b]20"));
            DeployAndAttack(game, 20);
            Assert.Contains("Star3", game.RunUntil(s => s.Contains("PvpBattleResult") && s.Contains("Home"), 1500));
            Assert.Equal(100, raider.Battles.Single().Percent);
        }
    }

    // The HQ's "search opponent" → the players' list → a player's fight button → his base; "next" (100 crystal) brings
    // another player, then him again, with the troops of his rally point → the result's stars → on his device the
    // report's revenge button starts the raid back.
    [Fact]
    public void SearchOpponentFindsATargetAndTheRaidedPlayerTakesRevengeFromHisMail()
    {
        using (GameSession game = new GameSession())
        {
            Account defender = game.Server.CreateAccount("holder", "secret");
            defender.Buildings.RemoveAll(b => b.Type != "b1001");
            Troops(defender, 2);
            game.Server.CreateAccount("other", "secret");
            Account raider = game.Server.CreateAccount("raider", "secret");
            Troops(raider, 20);
            long cash = raider.Resources["cash"];
            game.LoginToCity("raider");
            game.RunUntil(s => s.Contains("\"20/20\""));
            SearchOpponentAndFightHolder(game, raider);
            game.RunUntil(s => s.Contains("username \"holder\"") && s.Contains("[b]20"));
            foreach (string next in new[] { "other", "holder" })
            {
                game.Settle(); // the fight's start has run its last step (a finger taps after it, not in the frame the loading screen closes)
                game.Click(FightUI + "changetarget");
                Assert.Contains("username \"" + next + "\"", game.RunUntil(s => s.Contains("username \"" + next + "\"") && s.Contains("[b]20") && !s.Contains("LoadingPanel")));
            }
            Assert.Equal(cash - 200, raider.Resources["cash"]);
            string screen = game.Settle();
            Assert.Equal(2, ((System.Collections.ICollection)game.Call("Game", "SoldierUtil", "GetSoldiersByType", "s001")).Count); // his two defend

            DeployAndAttack(game, 20);
            screen = game.RunUntil(s => s.Contains("PvpBattleResult") && s.Contains("Home"), 1500);
            Assert.Contains("Star3", screen);

            using (GameSession device = new GameSession(game.Server))
            {
                device.LoginToCity("holder");
                device.Click(Panels + "BattleReportInfoPanel/Right/DetailBt");
                device.RunUntil(s => s.Contains("RevengeBtn"));
                device.Click(Panels + "Email/CenterPanel/EmailReport/ScrollParent/1/RevengeBtn");
                Assert.Contains("username \"" + raider.Nickname + "\"", device.RunUntil(s => s.Contains("username \"" + raider.Nickname + "\"")));
            }
        }
    }

    // A raid on a player's base → at his next login the defence report opens (mail reports tab), and
    // the galaxy log's entry plays the raid's clip back in the replay scene.
    [Fact]
    public void TheRaidedPlayerSeesHisReportAndReplaysTheRaid()
    {
        using (GameSession game = new GameSession())
        {
            Account defender = game.Server.CreateAccount("holder", "secret");
            defender.Buildings.RemoveAll(b => b.Type != "b1001");
            Troops(defender, 1);
            Account raider = game.Server.CreateAccount("raider", "secret");
            raider.Buildings.Add(new Building { Uid = raider.Uid + "_2", Type = "b1011", Level = 1, X = 30, Y = 20 });
            Troops(raider, 20);
            game.LoginToCity("raider");
            game.RunUntil(s => s.Contains("\"20/20\""));
            game.Click(GameSession.InfoPanel + "/FightBtn");
            game.RunUntil(s => s.Contains("GalaxyPanel"));
            game.RunUntil(s => game.Click("/Scene/Galaxy/starts/openPvpList"), 300);
            game.RunUntil(s => raider.PvpStars.Count > 0, 300);
            game.RunUntil(s => game.Call("UnityEngine", "UnityEngine.GameObject", "Find", "/Scene/Galaxy/starts/7") != null, 300);
            game.RunUntil(s => false, 60);
            game.Click("/Scene/Galaxy/starts/7");
            game.RunUntil(s => s.Contains("FightCommonUI") && s.Contains("[b]20"));
            DeployAndAttack(game, 20);
            game.RunUntil(s => s.Contains("PvpBattleResult"), 1500);
            string battleId = raider.Battles[0].Id;
            Assert.Equal(battleId, defender.Reports[0]["id"]);

            using (GameSession device = new GameSession(game.Server))
            {
                device.LoginToCity("holder");
                string reportInfo = Panels + "BattleReportInfoPanel/Right/";
                Assert.Equal("-30", device.Label(reportInfo + "JunGong"));
                Assert.Equal("x20", device.Label(reportInfo + "Center/Grid/BattleReportInfoItem/Count"));
                device.Click(reportInfo + "DetailBt");
                string screen = device.Settle();
                Assert.Contains("Name \"" + raider.Nickname + "\"", screen);
                Assert.Contains("Result \"[FF0000]防守失败[-]\"", screen);
                device.Click(Panels + "Email/CloseBtn");
                device.Settle();

                device.Click(GameSession.InfoPanel + "/FightBtn");
                device.RunUntil(s => s.Contains("GalaxyPanel") && !s.Contains("LoadingPanel"));
                device.Click(Panels + "GalaxyPanel/GalaxyPanel/LogBtn");
                Assert.Contains("主基地被攻陷", device.RunUntil(s => s.Contains("主基地被攻陷")));
                device.Click(Panels + "GalaxyPanel/GalaxyPanel/FightLogPanel/Container/Grid/Item");
                Assert.Contains("Num \"20/20\"", device.RunUntil(s => s.Contains("LookBtn")));
                device.Click(Panels + "GalaxyLogPanel/GalaxyLogPanel/Container_1/LookBtn");
                System.Collections.ICollection buildings = null;
                device.RunUntil(s => (buildings = Playback(device, "playbackBuildings")).Count > 0, 300);
                Assert.Equal(defender.Buildings.Count, buildings.Count);
                Assert.Equal(20, Playback(device, "playbackSoldiers").Count);
                // the clip played out, the galaxy it was started from is back
                Assert.Contains("LogBtn", device.RunUntil(s => s.Contains("LogBtn"), 3000));
                Assert.Empty(Playback(device, "playbackBuildings"));
            }
            // the log entry's revenge button raids the raider's base
            using (GameSession device = new GameSession(game.Server))
            {
                device.LoginToCity("holder");
                device.Click(GameSession.InfoPanel + "/FightBtn");
                device.RunUntil(s => s.Contains("GalaxyPanel") && !s.Contains("LoadingPanel"));
                device.Click(Panels + "GalaxyPanel/GalaxyPanel/LogBtn");
                device.RunUntil(s => s.Contains("主基地被攻陷"));
                device.Click(Panels + "GalaxyPanel/GalaxyPanel/FightLogPanel/Container/Grid/Item");
                device.RunUntil(s => s.Contains("RevengeBtn"));
                device.Click(Panels + "GalaxyLogPanel/GalaxyLogPanel/Container_1/RevengeBtn");
                Assert.Contains("username \"" + raider.Nickname + "\"", device.RunUntil(s => s.Contains("username \"" + raider.Nickname + "\"")));
            }
        }
    }

    // Once the raid's clip is uploaded its result offers 分享战况: the share puts it on the world chat, whose 观看录像
    // plays it on the raided player's device, and his city comes back at its end.
    [Fact]
    public void ARaidsSharedReplayPlaysFromTheWorldChatBackToTheCity()
    {
        using (GameSession game = new GameSession())
        using (GameSession device = new GameSession(game.Server))
        {
            game.Server.CreateAccount("holder", "secret").Buildings.RemoveAll(b => b.Type != "b1001");
            Account raider = game.Server.CreateAccount("raider", "secret");
            Troops(raider, 10);
            device.LoginToCity("holder");
            device.Click(GameSession.InfoPanel + "/ChatBtn");
            device.Settle();
            game.LoginToCity("raider");
            game.RunUntil(s => s.Contains("\"10/20\""));
            SearchOpponentAndFightHolder(game, raider);
            game.RunUntil(s => s.Contains("FightCommonUI") && s.Contains("[b]10"));
            DeployAndAttack(game, 10);
            game.RunUntil(s => s.Contains("分享战况"), 1500);
            game.Click(Panels + "PvpBattleResult/Button/Win/Share");

            Assert.Contains("进攻了" + game.Server.FindAccount("holder").Nickname, device.RunUntil(s => s.Contains("观看录像")));
            device.Click(Panels + "Chat/Middle/ContentLists/WorldScrollParent/Content/RichTextItem0/RichtextBtnFour0");
            device.RunUntil(s => Playback(device, "playbackBuildings").Count > 0, 300);
            Assert.DoesNotContain("InfoPanel", device.Settle());
            device.RunUntil(s => s.Contains("InfoPanel"), 3000);
            Assert.Empty(Playback(device, "playbackBuildings"));
        }
    }

    // A raid on a base with a plasma cannon by the landing area: its first shot at the marines in its range takes its
    // full 25 from its target and half of that from the marines beside it; they all fall and the raid ends lost.
    [Fact]
    public void TheRaidedBasesCannonFiresOnTheRaidersInItsRangeWithSplash()
    {
        using (GameSession game = new GameSession())
        {
            Account defender = game.Server.CreateAccount("holder", "secret");
            defender.Buildings.RemoveAll(b => b.Type != "b1001");
            defender.Buildings.Add(new Building { Uid = defender.Uid + "_5", Type = "b1018", Level = 1, X = 14, Y = 28 });
            Account raider = game.Server.CreateAccount("raider", "secret");
            Troops(raider, 5);
            game.LoginToCity("raider");
            game.RunUntil(s => s.Contains("\"5/20\""));
            SearchOpponentAndFightHolder(game, raider);
            game.RunUntil(s => s.Contains("FightCommonUI") && s.Contains("[b]5"));
            DeployAndAttack(game, 5);
            int[] hp = null;
            game.RunUntil(s => (hp = ((System.Collections.IEnumerable)game.Call("Game", "SoldierUtil", "GetSoldiersByType", "s001")).Cast<object>()
                .Select(m => (int)m.GetType().GetProperty("Hp").GetValue(m)).ToArray()).Any(h => h < 60), 600);
            Assert.Equal(1, hp.Count(h => h == 35));
            Assert.Contains(48, hp);
            Assert.Contains("Lost", game.RunUntil(s => s.Contains("PvpBattleResult") && s.Contains("Home"), 1500));
        }
    }

    // A raid on a base of an HQ and a crystal store: the marines' direct hits bring both down (100%); the merit
    // won crosses a rank (下士 at 100): back in the city its tip shows the new rank, and OK closes it.
    [Fact]
    public void ARaidsHitsRazeTheHqAndAStoreAndTheMeritWonShowsTheRankTip()
    {
        using (GameSession game = new GameSession())
        {
            Account defender = game.Server.CreateAccount("holder", "secret");
            defender.Buildings.RemoveAll(b => b.Type != "b1001");
            defender.Buildings.Add(new Building { Uid = defender.Uid + "_5", Type = "b1004", Level = 1, X = 15, Y = 33 });
            Account raider = game.Server.CreateAccount("raider", "secret");
            raider.Resources["jungong"] = 90;
            Troops(raider, 20);
            game.LoginToCity("raider");
            game.RunUntil(s => s.Contains("\"20/20\""));
            SearchOpponentAndFightHolder(game, raider);
            game.RunUntil(s => s.Contains("FightCommonUI") && s.Contains("[b]20"));
            System.IO.StringWriter log = game.GameLog();
            DeployAndAttack(game, 20);
            game.RunUntil(s => s.Contains("PvpBattleResult") && s.Contains("Home"), 1500);
            Assert.Equal(100, raider.Battles.Single().Percent);
            Assert.DoesNotContain("Exception", log.ToString()); // each hit's resource drop shows (its effects' pools fill)
            game.Click(Panels + "PvpBattleResult/Button/Win/Home");
            game.RunUntil(s => s.Contains("BackBtn"));
            game.Click(Panels + "GalaxyPanel/GalaxyPanel/BackBtn");
            game.RunUntil(s => s.Contains("RankTip"));
            Assert.Equal("[00FF00]下士", game.Label(Panels + "RankTip/level"));
            game.Click(Panels + "RankTip/CertainBtn");
            Assert.DoesNotContain("RankTip", game.Settle());
        }
    }

    // A raid landed on the barracks by the lower strip (the whole base, not only the inner city): the raiders walk on to the
    // rally point, whose four marines see them come on the radar, run out to meet them and fight them until they fall.
    [Fact]
    public void TheRallyPointsTroopsRunOutToTheRaidersOnTheRadarAndFightThem()
    {
        using (GameSession game = new GameSession())
        {
            Account defender = game.Server.CreateAccount("holder", "secret");
            defender.Buildings.RemoveAll(b => b.Type == "b1001" || b.Type == "b1014");
            defender.Buildings[0].Y = 0;
            Troops(defender, 4);
            Account raider = game.Server.CreateAccount("raider", "secret");
            Troops(raider, 5);
            game.LoginToCity("raider");
            game.RunUntil(s => s.Contains("\"5/20\""));
            SearchOpponentAndFightHolder(game, raider);
            game.RunUntil(s => s.Contains("FightCommonUI") && s.Contains("[b]5"));
            game.Click(FightUI + "soldierlist/soldier/scrollbar/soldier1");
            for (int i = 0; i < 5; i++)
            {
                game.Click("/Scene/Fight/b1007_01_20000");
                game.RunUntil(s => false, 10);
            }
            game.Click(FightUI + "soldierlist/autoai");
            var start = new System.Collections.Generic.Dictionary<int, (float, float)>();
            float moved = 0f;
            int raidersHp = 300;
            game.RunUntil(s =>
            {
                dynamic[] all = ((System.Collections.IEnumerable)game.Call("Game", "SoldierUtil", "GetSoldiersByType", "s001")).Cast<dynamic>().ToArray();
                foreach (dynamic d in all.Where(m => m.side.ToString() == "defenseSide"))
                {
                    (float x, float z) = ((float)d.transform.position.x, (float)d.transform.position.z);
                    (float, float) first = start.TryAdd((int)d.Id, (x, z)) ? (x, z) : start[(int)d.Id];
                    moved = System.Math.Max(moved, System.Math.Abs(x - first.Item1) + System.Math.Abs(z - first.Item2));
                }
                raidersHp = all.Where(m => m.side.ToString() == "attackSide").Sum(m => (int)m.Hp);
                return all.All(m => m.side.ToString() == "attackSide");
            }, 1500);
            Assert.True(moved > 5f);
            Assert.InRange(raidersHp, 1, 299);
        }
    }

    /// <summary>The raider's HQ → 搜索对手 (btn24) → the 随机搜索 tab shows the search fee → the list's found player "holder" → his FightBtn.</summary>
    static void SearchOpponentAndFightHolder(GameSession game, Account raider)
    {
        const string Choose = Panels + "PvpFightChoose/Middle/";
        game.Click("/ScriptContainer/CityBuildingCtrl/" + raider.Buildings[0].Uid);
        game.RunUntil(s => s.Contains("btn24\n"));
        game.Click(Panels + "BuildingMenu/Container/btn24/Main");
        game.RunUntil(s => s.Contains("Name \"holder\""));
        game.Click(Choose + "RandomPlayerBtn");
        game.RunUntil(s => game.Label(Choose + "Random/FightBtn/Num") == "100");
        Assert.Equal("100", game.Label(Choose + "Random/FightBtn/Num"));
        game.Click(Choose + "AllPlayerBtn");
        game.RunUntil(s => s.Contains("Name \"holder\""));
        game.Click(Choose + "Main/Content2/player1/FightBtn");
    }

    /// <summary>The replay's units (ReplayManager's static tables, on its module object).</summary>
    static System.Collections.ICollection Playback(GameSession game, string table)
    {
        object go = game.Call("UnityEngine", "UnityEngine.GameObject", "Find", "/ScriptContainer/Replay Manager");
        System.Type component = go.GetType().Assembly.GetType("UnityEngine.Component");
        foreach (object c in (System.Array)go.GetType().GetMethod("GetComponents", System.Type.EmptyTypes).MakeGenericMethod(component).Invoke(go, null))
            if (c.GetType().Name == "ReplayManager")
                return (System.Collections.ICollection)c.GetType().GetField(table).GetValue(null);
        return null;
    }
}
