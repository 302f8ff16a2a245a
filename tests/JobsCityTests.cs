/*
 * Plays the city's building jobs through a GameSession: building from the shop, a full build
 * queue, speed-up items, debris removal, a compass draw, upgrading with cancel and finish-now,
 * dragging a building and collecting from a mine. Each step taps a UI path and then calls Settle
 * or RunUntil before the next tap or assert, because the client and the server answer over later
 * frames. Checks read both UI labels and the server Account, whose fields several tests set before
 * login so the city starts in a known state.
 */
using System;
using GameServerStandIn;
using Xunit;

// The city jobs (build, upgrade, move, collect) driven from the city as a player drives them.
[Collection("Engine")]
public class JobsCityTests
{
    const string Stretch = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel";
    const string Shop = Stretch + "/BuildingShopPanel";
    const string Menu = Stretch + "/BuildingMenu/Container";
    const string Upgrade = Stretch + "/BuildingUpgradePanel";
    /// <summary>
    /// The confirm button of the alert dialog, under the top UI root rather than the stretch panel.
    /// </summary>
    const string Sure = "/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/BtSure";
    /// <summary>
    /// Labels floating over city objects, named by building type and index such as b1010_01 rather
    /// than by uid.
    /// </summary>
    const string Hud3D = "/ALL_UI/3dUiRoot/3dUiPanel/";
    /// <summary>
    /// City buildings are addressed by their server Uid under this path.
    /// </summary>
    const string City = "/ScriptContainer/CityBuildingCtrl/";

    [Fact]
    public void JobsCityBuildANewBuilding()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("builder");
            // The costs are checked against a new Account's default resources rather than fixed
            // numbers.
            Account fresh = new Account();
            game.Click(GameSession.InfoPanel + "/CreateBtn");
            game.Click(Shop + "/LeftPart/ArmyBtn");
            game.Settle();
            // The s2003 shop entry, named 武器库, shows 0 of the 1 allowed; building it adds a b1010
            // on the server.
            Assert.Equal("武器库", game.Label(Shop + "/MidPart/ContentLists/ScrollParent/s2003/Name"));
            Assert.Equal("0/1", game.Label(Shop + "/MidPart/ContentLists/ScrollParent/s2003/Count"));

            game.Click(Shop + "/MidPart/ContentLists/ScrollParent/s2003");
            game.Settle();
            // Create on the placement HUD confirms the spot; the click must find the object for
            // the build to start.
            Assert.True(game.Click(Stretch + "/BuildingHud/Create"));
            game.Settle();

            Account account = game.Server.FindAccount("builder");
            Building built = account.Buildings.Find(b => b.Type == "b1010");
            Assert.NotNull(built);
            // A new building stands at level 0 while its countdown, in seconds, runs.
            Assert.Equal(0, built.Level);
            Assert.Equal(fresh.Resources["cash"] - 300, account.Resources["cash"]);
            Assert.Equal(fresh.Resources["mine"] - 300, account.Resources["mine"]);
            Assert.EndsWith("秒", game.Label(Hud3D + "b1010_01/CountDown/Label"));
            // Building costs 300 cash and 300 mine, and the HUD's Mineral label shows the cash
            // value.
            Assert.Equal((fresh.Resources["cash"] - 300).ToString(), game.Label(GameSession.InfoPanel + "/UserRes/Mineral/Num"));
        }
    }

    [Fact]
    public void JobsCityBuildWhileTheQueueIsFull()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("waiter");
            // The first order takes the only build slot, so the second, s1001 (a b1022), finds the
            // queue full and the panel offers to finish the first at once.
            Order(game, "ArmyBtn", "s2003");
            Order(game, "ResBtn", "s1001");
            Assert.Equal("武器库(0级)正在建造，建造队列已满", game.Label(Stretch + "/CompletedImmediately/Name"));

            // Confirming completes the depot at level 1 and starts the b1022 at level 0 with its
            // own countdown.
            game.Click(Stretch + "/CompletedImmediately/SureBtn");
            game.Settle();
            Account account = game.Server.FindAccount("waiter");
            Assert.Equal(1, account.Buildings.Find(b => b.Type == "b1010").Level);
            Assert.Equal(0, account.Buildings.Find(b => b.Type == "b1022").Level);
            Assert.EndsWith("秒", game.Label(Hud3D + "b1022_01/CountDown/Label"));
        }
    }

    [Fact]
    public void JobsCitySpeedUpWithAnItem()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("hasty", "secret");
            // A level-0 depot with a job in Works starting now with a duration of 300, so the city
            // shows it under construction at login.
            Building depot = new Building { Uid = account.Uid + "_8", Type = "b1010", Level = 0, X = 10, Y = 45 };
            account.Buildings.Add(depot);
            account.Works[depot.Uid] = new[] { DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 300L };
            game.LoginToCity("hasty");
            const string Item = Stretch + "/BuildingSpeedUpPanel/Grid/10601001";

            game.Click(City + depot.Uid);
            game.Settle();
            // btn29 opens the speed-up panel, which lists item 10601001.
            game.Click(Menu + "/btn29/Main");
            game.Settle();
            game.Click(Item + "/UseBtn");
            game.Settle();
            // The first use asks for confirmation; afterwards one item is left and the button
            // reads 使用.
            game.Click(Sure);
            game.Settle();
            Assert.Equal("x1", game.Label(Item + "/Num"));
            Assert.Equal("使用", game.Label(Item + "/UseBtn/Label"));

            // This second use goes through without the dialog.
            game.Click(Item + "/UseBtn");
            game.Settle();
            // The two items finish the job: level 1, no countdown label, and the queue back to
            // 0/1.
            Assert.Equal(1, depot.Level);
            Assert.Equal("已完成", game.Label(Stretch + "/BuildingSpeedUpPanel/Info"));
            Assert.Null(game.Label(Hud3D + "b1010_01/CountDown/Label"));
            Assert.Equal("0/1", game.Label(GameSession.InfoPanel + "/BuildingQueue"));
        }
    }

    [Fact]
    public void JobsCityClearDebris()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("sweeper");
            // d1 is a debris pile under the 3D HUD root; tapping it opens its removal menu.
            const string Pile = Hud3D + "SundriesRoot/d1";
            const string Remove = Stretch + "/SundriesMenu/Btn_Remove/Btn_3_Remove";
            game.Click(Pile);
            game.Settle();
            Assert.Equal("陨石", game.Label(Stretch + "/SundriesMenu/Name"));

            game.Click(Remove);
            game.Settle();
            Account account = game.Server.FindAccount("sweeper");
            // Removal is paid in mine up front, leaving 4900, and the button turns into a cancel
            // while the countdown runs.
            Assert.Equal(4900, account.Resources["mine"]);
            Assert.Equal("取消移除", game.Label(Remove + "/Label"));
            Assert.StartsWith("剩余", game.Label(Pile + "/CountDown/Label"));

            // Waits, up to 3000, until no line of the screen text ends in d1, meaning the pile is
            // gone.
            game.RunUntil(s => !s.Contains("d1\n"), 3000);
            game.Settle();
            Assert.False(account.Debris.ContainsKey("d1"));
            // the cleared pile's menu has closed
            Assert.Null(game.Label(Stretch + "/SundriesMenu/Name"));
            Assert.Null(game.Label(Remove + "/Label"));
            // Clearing the pile pays out gold, shown as 505 on the HUD.
            Assert.Equal("505", game.Label(GameSession.InfoPanel + "/UserRes/Gold/Num"));
        }
    }

    [Fact]
    public void JobsCityGoldenCompassDraw()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("lucky");
            const string Compass = Stretch + "/GoldenCompassPanel";
            // Btn4 opens the login activities, and tab 4 of that panel is the compass.
            game.Click(GameSession.InfoPanel + "/Btn4");
            game.Settle();
            game.Click(Stretch + "/LoginActivityPanel/Top/Activity/4");
            game.Settle();
            Assert.Equal("免费", game.Label(Compass + "/BuyCost"));

            game.Click(Compass + "/BuyBt");
            // RunUntil returns the screen text that met the condition, so the reward message can
            // be asserted after the wait.
            string screen = game.RunUntil(s => s.Contains("获得"));
            Account account = game.Server.FindAccount("lucky");
            // The server records exactly one last draw, and the next draw costs 20 instead of
            // being free.
            Assert.Single(account.CompassLast);
            Assert.Contains("获得", screen);
            Assert.Equal("20", game.Label(Compass + "/BuyCost"));
        }
    }

    /// <summary>Orders the shop's item from the tab and puts it where it is offered.</summary>
    static void Order(GameSession game, string tab, string item)
    {
        // The same taps as the build test, without any checks, so callers read the result
        // themselves.
        game.Click(GameSession.InfoPanel + "/CreateBtn");
        game.Click(Shop + "/LeftPart/" + tab);
        game.Settle();
        game.Click(Shop + "/MidPart/ContentLists/ScrollParent/" + item);
        game.Settle();
        game.Click(Stretch + "/BuildingHud/Create");
        game.Settle();
    }

    // exp is earned by winning a PvE stage (the fight tests' path); the commander reaches level 2 and the main base upgrades
    [Fact]
    public void JobsCityUpgradeTheMainBaseAfterAWin()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("climber", "secret");
            // The account is set mid-progress: task 2, stage 1 at three stars and current stage 2,
            // plus a b1011 whose btn31 leads to the PvE stages.
            account.TaskId = 2;
            account.PveStars[1] = 3;
            account.PveCur = 2;
            account.Buildings.Add(new Building { Uid = account.Uid + "_8", Type = "b1011", Level = 1, X = 30, Y = 20 });
            JobsFightTests.Troops(account, 5);
            game.LoginToCity("climber");
            // The quoted "5/20" shows the HUD has counted the five soldiers from
            // JobsFightTests.Troops.
            game.RunUntil(s => s.Contains("\"5/20\""));
            string home = account.Buildings[0].Uid;
            game.Click(City + account.Uid + "_8");
            game.RunUntil(s => s.Contains("btn31\n"));
            game.Click(Menu + "/btn31/Main");
            game.RunUntil(s => s.Contains("star_root"));
            game.Click(Stretch + "/SciencePanel/ScienceView(Clone)/star_root/star1");
            game.RunUntil(s => s.Contains("PvePanel"));
            game.Click(Stretch + "/PvePanel/PvePanel/content/1");
            // The first tap on stage 1 selects it, and after a pause of 10 the second tap starts
            // it; the wait below needs the fight UI to show the 5 troops.
            game.RunUntil(s => false, 10);
            game.Click(Stretch + "/PvePanel/PvePanel/content/1");
            game.RunUntil(s => s.Contains("FightCommonUI") && s.Contains("[b]5"));
            // JobsFightTests.DeployAndAttack deploys all 5 and attacks, and the win screen's Home
            // button appears within 1500.
            JobsFightTests.DeployAndAttack(game, 5);
            game.RunUntil(s => s.Contains("Home"), 1500);
            game.Click(Stretch + "/PveBattleResult/Button/Win/Home");
            game.RunUntil(s => !s.Contains("FightCommonUI") && s.Contains("PvePanel"));
            game.Click(Stretch + "/PvePanel/PvePanel/CloseBtn");
            game.RunUntil(s => s.Contains("btn_close"));
            game.Click(Stretch + "/SciencePanel/ScienceView(Clone)/btn_close");
            game.RunUntil(s => s.Contains("BackBtn"));
            game.Click(Stretch + "/GalaxyPanel/GalaxyPanel/BackBtn");
            game.RunUntil(s => s.Contains("CreateBtn"));
            // The win leaves the account at 100 exp.
            Assert.Equal(100, account.Resources["exp"]);

            game.Click(City + home);
            game.Settle();
            game.Click(Menu + "/btn01/Main");
            game.Settle();
            // The main base's upgrade condition shows in white markup, and the upgrade starts,
            // filling the queue to 1/1.
            Assert.Equal("[FFFFFF]指挥官2级[-]", game.Label(Upgrade + "/Infos/Mode1/UpgradeCondition/Value"));
            game.Click(Upgrade + "/InfoValues/Upgrade/UpgradeBtn");
            game.Settle();
            Assert.True(account.Works.ContainsKey(home));
            Assert.Equal("1/1", game.Label(GameSession.InfoPanel + "/BuildingQueue"));
        }
    }

    [Fact]
    public void JobsCityUpgradeCancelAndFinishNow()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("upgrader", "secret");
            // 100 exp is set directly, the amount the PvE win in the previous test earns, so the
            // main base upgrade is open.
            account.Resources["exp"] = 100;
            string home = account.Buildings[0].Uid;
            Building depot = new Building { Uid = account.Uid + "_8", Type = "b1010", Level = 1, X = 10, Y = 45 };
            account.Buildings.Add(depot);
            game.LoginToCity("upgrader");

            game.Click(City + home);
            game.Settle();
            game.Click(Menu + "/btn01/Main");
            game.Settle();
            Assert.Equal("将主基地升至2级", game.Label(Upgrade + "/InfoValues/Name"));
            game.Click(Upgrade + "/InfoValues/Upgrade/UpgradeBtn");
            game.Settle();
            Assert.True(account.Works.ContainsKey(home));
            // Starting the level-2 upgrade takes cash down to 4000 and fills the single queue
            // slot.
            Assert.Equal(4000, account.Resources["cash"]);
            Assert.Equal("1/1", game.Label(GameSession.InfoPanel + "/BuildingQueue"));

            game.Click(City + home);
            game.Settle();
            // btn03 cancels the running upgrade after confirmation: the job is removed and cash
            // returns to 4500.
            game.Click(Menu + "/btn03/Main");
            game.Settle();
            game.Click(Sure);
            game.Settle();
            Assert.False(account.Works.ContainsKey(home));
            Assert.Equal(4500, account.Resources["cash"]);

            game.Click(City + home);
            game.Settle();
            game.Click(Menu + "/btn01/Main");
            game.Settle();
            game.Click(Upgrade + "/InfoValues/Upgrade/UpgradeBtn");
            game.Settle();
            game.Click(City + home);
            game.Settle();
            // btn04 finishes the second upgrade at once for gold after confirmation; only a drop
            // below 500 gold is checked.
            game.Click(Menu + "/btn04/Main");
            game.Settle();
            game.Click(Sure);
            game.Settle();
            Assert.Equal(2, account.Buildings[0].Level);
            Assert.True(account.Resources["gold"] < 500);
            game.Click(City + home);
            game.Settle();
            // The menu title shows the new level and the queue is free again.
            Assert.Equal("主基地 Lv 2", game.Label(Menu + "/Name"));
            Assert.Equal("0/1", game.Label(GameSession.InfoPanel + "/BuildingQueue"));

            // btn02 opens the building info panel, whose title shows the new level.
            game.Click(Menu + "/btn02/Main");
            game.Settle();
            Assert.Equal("主基地2级", game.Label(Stretch + "/BuildingInfoPanel/InfoValues/Name"));
            game.Click(Stretch + "/BuildingInfoPanel/CloseBtn1");

            // the weapons depot, now allowed level 2, upgraded at once for gold
            long gold = account.Resources["gold"];
            game.Click(City + depot.Uid);
            game.Settle();
            game.Click(Menu + "/btn01/Main");
            game.Settle();
            // FinishNow on the upgrade panel pays gold and completes at once without using the
            // queue.
            game.Click(Upgrade + "/InfoValues/FinishNow/UpgradeBtn");
            game.Settle();
            game.Click(Sure);
            game.Settle();
            Assert.Equal(2, depot.Level);
            // The depot's upgrade to level 2 costs 8 gold.
            Assert.Equal(gold - 8, account.Resources["gold"]);
        }
    }

    [Fact]
    public void JobsCityMoveABuilding()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("mover", "secret");
            Building depot = new Building { Uid = account.Uid + "_8", Type = "b1010", Level = 1, X = 10, Y = 45 };
            account.Buildings.Add(depot);
            game.LoginToCity("mover");

            game.Click(City + depot.Uid);
            game.Settle();
            // Host.Device.Drag moves the selected building by (10, 0); tapping another building
            // commits it, and X goes from 10 to 20 with Y still 45.
            game.Call("Host", "Host.Device", "Drag", City + depot.Uid, 10f, 0f);
            game.Settle();
            // a tap elsewhere puts the building down where it was dragged
            game.Click(City + account.Buildings[0].Uid);
            game.Settle();
            Assert.Equal(20, depot.X);
            Assert.Equal(45, depot.Y);

            // dragged onto the main base, it goes back to its place
            string place = Position(game, City + depot.Uid);
            game.Click(City + depot.Uid);
            game.Settle();
            // The drag of (0, -25) visibly moves the object, but tapping Buildings[2] puts it
            // back: same on-screen position and server X, Y of 20, 45.
            game.Call("Host", "Host.Device", "Drag", City + depot.Uid, 0f, -25f);
            game.Settle();
            Assert.NotEqual(place, Position(game, City + depot.Uid));
            game.Click(City + account.Buildings[2].Uid);
            game.Settle();
            Assert.Equal(place, Position(game, City + depot.Uid));
            Assert.Equal(20, depot.X);
            Assert.Equal(45, depot.Y);
        }
    }

    /// <summary>
    /// Reads the object's world position through reflection on what game.Call returns and compares
    /// it as text; if Find returns null, go.GetType() throws.
    /// </summary>
    static string Position(GameSession game, string path)
    {
        object go = game.Call("UnityEngine", "UnityEngine.GameObject", "Find", path);
        object tr = go.GetType().GetProperty("transform").GetValue(go);
        return tr.GetType().GetProperty("position").GetValue(tr).ToString();
    }

    [Fact]
    public void JobsCityCollectResources()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("collector", "secret");
            string mill = account.Uid + "_9";
            account.Buildings.Add(new Building { Uid = mill, Type = "b1022", Level = 1, X = 35, Y = 35 });
            // A level-1 b1022 last collected an hour ago; tapping it collects +500, raising cash
            // from 1000 to 1500 on the server and on the HUD.
            account.LastCollect[mill] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 3600;
            account.Resources["cash"] = 1000;
            game.LoginToCity("collector");

            game.Click(City + mill);
            string screen = game.Settle();
            Assert.Contains("+500", screen);
            Assert.Equal(1500, account.Resources["cash"]);
            Assert.Equal("1500", game.Label(GameSession.InfoPanel + "/UserRes/Mineral/Num"));

            // with nothing left to collect, a tap selects the mine
            game.Click(City + mill);
            game.Settle();
            // The second tap opens the menu with the building name and level instead of
            // collecting.
            Assert.Equal("晶矿厂 Lv 1", game.Label(Menu + "/Name"));
        }
    }
}
