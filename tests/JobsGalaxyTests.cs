using System;
using System.Collections.Generic;
using GameServerStandIn;
using Xunit;

// Galaxy jobs as a player does them: the galaxy map (13), science research (15), the newbie name (3).
[Collection("Engine")]
public class JobsGalaxyTests
{
    const string Panels = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/";

    /// <summary>Logs in as the player named; setup gives the account its state before the city asks for it.</summary>
    static Account Login(GameSession game, string name, Action<Account> setup)
    {
        game.RunUntil(s => s.Contains("LoginBt"));
        game.Type(GameSession.LoginControl + "/Name", name);
        game.Type(GameSession.LoginControl + "/Password", "secret");
        game.Click(GameSession.LoginControl + "/LoginBt");
        game.RunUntil(s => s.Contains("BeginGameBtn"));
        Account account = game.Server.FindAccount(name);
        setup(account);
        game.Click(GameSession.BeginGame);
        game.RunUntil(s => s.Contains("InfoPanel") && !s.Contains("LoadingPanel"));
        game.Settle();
        return account;
    }

    /// <summary>Troops to fight with: the galaxy opens only to a player who has some.</summary>
    static void Troops(Account account)
    {
        account.Soldiers.Add(new GameServerStandIn.Soldier { Id = account.Uid + "_s1", Type = "s001", Level = 1, Hp = 60, Pos = new int[0] });
    }

    /// <summary>Taps a star of the galaxy once the camera shows it.</summary>
    static bool Tap(GameSession game, string path)
    {
        game.RunUntil(s => game.Call("UnityEngine", "UnityEngine.GameObject", "Find", path) != null, 300);
        return game.Click(path);
    }

    static void RunUntil(GameSession game, Func<bool> check)
    {
        game.RunUntil(s => check(), 300);
    }

    [Fact]
    public void JobsGalaxyMap()
    {
        using (GameSession game = new GameSession())
        {
            game.Server.CreateAccount("galaxyfoe", "x");
            Account account = Login(game, "galaxymap", a =>
            {
                Troops(a);
                a.Buildings.Add(new Building { Uid = a.Uid + "_2", Type = "b1011", Level = 1, X = 30, Y = 20 });
                a.GalaxyLogs.Add(new Dictionary<string, object> { { "logId", "l1" }, { "starId", "1" }, { "timestamp", DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60 }, { "logType", 4 } });
            });
            game.Click(GameSession.InfoPanel + "/FightBtn");
            Assert.Contains("GalaxyPanel", game.RunUntil(s => s.Contains("GalaxyPanel") && !s.Contains("LoadingPanel")));

            // a gift box: opened, the server gives it
            Assert.True(Tap(game, "/Scene/Galaxy/GiftBox/0"));
            RunUntil(game, () => account.GiftBoxes.Count == 2);
            Assert.Equal(2, account.GiftBoxes.Count);

            // the unexplored PvP stars get defenders (other players); the raid on one is a fight job
            Assert.True(Tap(game, "/Scene/Galaxy/starts/openPvpList"));
            RunUntil(game, () => account.PvpStars.Count == 2);
            Assert.Equal("galaxyfoe", account.PvpStars["7"].DefenderName);

            // the fight log, and one entry's report
            game.Click(Panels + "GalaxyPanel/GalaxyPanel/LogBtn");
            string screen = game.RunUntil(s => s.Contains("星球防守成功"));
            Assert.Contains("Label_title \"新星前哨星球防守成功\"", screen);
            game.Click(Panels + "GalaxyPanel/GalaxyPanel/FightLogPanel/Container/Grid/Item");
            screen = game.RunUntil(s => s.Contains("GalaxyLogPanel"));
            Assert.Contains("驻兵成功击退了星际海盗", screen);

            // a PvE star: its defend / research buttons; research opens the planet's science tree
            Assert.True(Tap(game, "/Scene/Galaxy/starts/1"));
            screen = game.RunUntil(s => s.Contains("yanjiu"));
            Assert.Contains("zhushou", screen);
            game.Click(Panels + "GalaxyButtonPanel/GalaxyButtonPanel/yanjiu");
            Assert.Contains("science_plan_1", game.RunUntil(s => s.Contains("science_plan_1")));
        }
    }

    [Fact]
    public void JobsGalaxyScience()
    {
        using (GameSession game = new GameSession())
        {
            // chapters 1 and 2 cleared with three stars, no science researched
            Account account = Login(game, "galaxysci", a =>
            {
                a.Buildings.Add(new Building { Uid = a.Uid + "_2", Type = "b1011", Level = 1, X = 30, Y = 20 });
                a.PveCur = 21;
                for (int i = 1; i <= 20; i++)
                    a.PveStars[i] = 3;
            });
            // the satellite station's Science button: the planets, then planet 2's tree
            Assert.True(game.Click("/ScriptContainer/CityBuildingCtrl/" + account.Uid + "_2"));
            game.RunUntil(s => s.Contains("btn31\n"));
            game.Click(Panels + "BuildingMenu/Container/btn31/Main");
            string planets = Panels + "SciencePanel/ScienceView(Clone)/star_root/";
            game.RunUntil(s => s.Contains("star_root"));
            Assert.Equal("荒原要塞", game.Label(planets + "star2/lbl_name"));
            game.Click(planets + "star2");
            string tree = Panels + "ScienceSkillPanel/ScienceSkillView(Clone)/science_plan_2(Clone)/";
            game.RunUntil(s => s.Contains("science_plan_2"));
            Assert.Equal("0/3", game.Label(tree + "node1/science_preview_grid(Clone)/lbl_lvl"));

            // its first science is open at level 0: upgraded to 1 for 200 mineral and gas, which opens the second
            game.Click(tree + "node1");
            game.RunUntil(s => s.Contains("btn_get"));
            string detail = Panels + "ScienceDetailPanel/ScienceDetailView(Clone)/";
            Assert.Equal("LV.0", game.Label(detail + "top/lbl_cur_level"));
            Assert.Equal("2%", game.Label(detail + "top/lbl_next_digit"));
            game.Click(detail + "to_hide/btn_get");
            RunUntil(game, () => account.Sciences.ContainsKey("pve02_01"));
            Assert.Equal(1, account.Sciences["pve02_01"][0]);
            Assert.Equal(5000 - 200, account.Resources["cash"]);
            Assert.Equal(5000 - 200, account.Resources["mine"]);
            game.Click(detail + "btn_close");
            game.RunUntil(s => !s.Contains("ScienceDetailPanel"));
            game.Click(tree + "node2");
            game.RunUntil(s => s.Contains("ScienceDetailPanel"));
            Assert.Equal("水晶产量", game.Label(detail + "top/lbl_title"));
        }
    }

    [Fact]
    public void JobsGalaxyStarSystem()
    {
        using (GameSession game = new GameSession())
        {
            Account foe = game.Server.CreateAccount("galaxyfoe", "x");
            Login(game, "galaxystar", a => { });
            game.Click(GameSession.InfoPanel + "/StarSysBtn");
            string map = Panels + "StarSystem/Map/Seacher/";
            string screen = game.RunUntil(s => s.Contains("Name \"galaxyfoe\""));
            Assert.Contains("Name \"galaxystar\"", screen);
            Assert.Contains("Name \"galaxyfoe\"", screen);
            // the first home found is the other player's: its card, with the attack button
            game.Click(map + "StarSystemItem");
            game.RunUntil(s => s.Contains("StarUserInfo"));
            Assert.Equal(foe.Uid.ToString(), game.Label(Panels + "StarSystem/StarUserInfo/Name"));
            Assert.Contains("AttackBt", game.Screen());
        }
    }

    [Fact]
    public void JobsGalaxyName()
    {
        using (GameSession game = new GameSession())
        {
            // a new player: the guide's first step asks for a name
            Account account = Login(game, "galaxyname", a => a.GuideStep = "10001");
            string panel = Panels + "ChangeNamePanel/ChangeNamePanel(Clone)/";
            game.RunUntil(s => s.Contains("lbl_name \"指挥官"));
            string offered = game.Label(panel + "lbl_name");
            game.Click(panel + "btn_random");
            game.RunUntil(s => !s.Contains(offered));
            string name = game.Label(panel + "lbl_name");
            Assert.NotEqual(offered, name);

            game.Click(panel + "btn_confirm");
            string screen = game.RunUntil(s => !s.Contains("ChangeNamePanel"));
            Assert.Equal(name, account.Nickname);
            Assert.Equal(1, account.CgWatched);
            // the guide goes on with its first dialog
            Assert.Contains("DialogPanel", screen);
            // a tap on the dialog ends it; the guide points at the main base
            Assert.True(game.Click("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/DialogPanel(Clone)/BtnTouch"));
            screen = game.RunUntil(s => !s.Contains("BtnTouch"));
            Assert.DoesNotContain("BtnTouch", screen);
            Assert.Contains("点击主基地", screen);
        }
    }
}
