/*
 * Drives the army jobs through the client as a player would, by tapping object paths on a
 * GameSession and polling its screen dump with RunUntil, then checks both the shown labels and the
 * server's Account state. The helpers build on one another: BuildingMenu opens a building's menu
 * button, QueueTwoMarines uses it to fill the barracks queue, FinishWithGold confirms a gold
 * finish, and Bar opens a HUD bar button. Each test owns a fresh GameSession in a using block.
 * Accounts that need soldiers, resources or levels are edited on the server before LoginToCity, so
 * the city the client loads already shows them.
 */
using System;
using System.Linq;
using GameServerStandIn;
using Xunit;

// The army jobs (train, research, troops, garrison) from the city, as a player does them.
[Collection("Engine")]
public class JobsArmyTests
{
    /// <summary>
    /// Root of every UIRoot panel path; the other path constants and the helpers build on it.
    /// </summary>
    const string Panels = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/";
    /// <summary>
    /// Parent of the building menu's buttons; each button id has a Main child that takes the tap.
    /// </summary>
    const string Menu = Panels + "BuildingMenu/Container/";

    /// <summary>Taps the account's building of that type in the city and the menu button of that id.</summary>
    static void BuildingMenu(GameSession game, string player, string type, string button)
    {
        // Takes the account's first building of that type, so the account must own one; its Uid is
        // also the name of its object under CityBuildingCtrl.
        Building building = game.Server.FindAccount(player).Buildings.Find(b => b.Type == type);
        // Click reports whether the tap reached an object, so a missing building fails here rather
        // than at a later wait.
        Assert.True(game.Click("/ScriptContainer/CityBuildingCtrl/" + building.Uid));
        // The newline after the id keeps a shorter id from matching a longer one, such as btn0
        // inside btn05.
        game.RunUntil(s => s.Contains(button + "\n"));
        // The menu only exists once the wait above has seen it, so this tap is asserted too.
        Assert.True(game.Click(Menu + button + "/Main"));
    }

    /// <summary>
    /// Root of the barracks train panel, shared by the training tests.
    /// </summary>
    const string Train = Panels + "ArmyTrainPanel/ArmyTrainPanel/";

    /// <summary>From the city: the barracks' Train button, two marines queued.</summary>
    static void QueueTwoMarines(GameSession game, string player)
    {
        // Barracks (b1007) and its Train button (btn05).
        BuildingMenu(game, player, "b1007", "btn05");
        game.RunUntil(s => s.Contains("ArmyTrainPanel"));
        // Each tap on the first grid item queues one marine, so two taps make one lot of two.
        game.Click(Train + "Grid/Item");
        game.Click(Train + "Grid/Item");
        // Waits for both the count and the queue timer to show, so callers start from a settled
        // panel.
        game.RunUntil(s => game.Label(Train + "CurTrain/TrainList/Item/Num") == "2" && s.Contains("00:00:40"));
    }

    /// <summary>
    /// Taps a Finish button, waits for the confirm dialog and accepts it; until is a text that only
    /// the emptied panel shows, so the call returns once the server's finish has reached the
    /// screen. Training and research both use it.
    /// </summary>
    static void FinishWithGold(GameSession game, string finishButton, string until)
    {
        // The dialog itself opens under TopUIRoot, not under Panels.
        game.Click(finishButton);
        game.RunUntil(s => s.Contains("BtSure"));
        game.Click("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/BtSure");
        game.RunUntil(s => s.Contains(until));
    }

    /// <summary>
    /// Two marines dropped 100 cash and taking one back returns 50 (4900 → 4950), so each marine
    /// costs 50 cash.
    /// </summary>
    [Fact]
    public void TrainingMarinesQueuesThemAndGoldFinishesThem()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("trainer");
            QueueTwoMarines(game, "trainer");
            Assert.Equal("兵营", game.Label(Train + "Title/Name"));
            Account account = game.Server.FindAccount("trainer");
            Assert.Equal(4900, account.Resources["cash"]);
            // One training entry holding one lot; the lot's element [1] is its count.
            Assert.Equal(2, (int)account.Training.Values.Single().Lots.Single()[1]);

            // a tap on the queued marines takes one back
            game.Click(Train + "CurTrain/TrainList/Item");
            // Waits on the label, not the server, so the next tap sees the updated queue.
            game.RunUntil(s => game.Label(Train + "CurTrain/TrainList/Item/Num") == "1");
            Assert.Equal(4950, account.Resources["cash"]);

            FinishWithGold(game, Train + "CurTrain/FinishBtn", "请选择训练兵种");
            // Only the one marine left in the queue was finished, so the colour-tagged population
            // reads 1 of 20.
            Assert.Equal("[00ff00]1[-]/20", game.Label(Train + "Population/Num1"));
            Assert.Equal(1, account.Soldiers.Count(x => x.Type == "s001"));
            Assert.Equal(497, account.Resources["gold"]);
        }
    }

    /// <summary>
    /// Finishes both queued marines, then reads the same army from the soldier info and the
    /// warehouse.
    /// </summary>
    [Fact]
    public void TheWarehouseAndTheSoldierInfoShowTheTrainedMarines()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("keeper");
            QueueTwoMarines(game, "keeper");
            FinishWithGold(game, Train + "CurTrain/FinishBtn", "请选择训练兵种");
            game.Click(Train + "Grid/Item/InfoBtn");
            const string Info = Panels + "ArmyInfoPanel/ArmyInfoPanel/";
            game.RunUntil(s => s.Contains("ArmyInfoPanel"));
            Assert.Equal("陆战队员1级", game.Label(Info + "Title/SoldierName"));
            Assert.Equal("60", game.Label(Info + "Scroll View/Grid/1/Label_2"));
            game.Click(Info + "CloseBtn");
            // WarehouseBtn is only shown on the train panel, so this waits for the info panel to
            // have closed.
            game.RunUntil(s => s.Contains("WarehouseBtn"));

            game.Click(Train + "Population/WarehouseBtn");
            const string Store = Panels + "ArmyWarehousePanel/ArmyWarehousePanel/binglichangku/shibing/";
            game.RunUntil(s => s.Contains("ArmyWarehousePanel"));
            Assert.Equal("x2", game.Label(Store + "danwei/Item/Label_shuliang"));
            // Two finished marines count 2 of the 20 population.
            Assert.Equal("[64da1c]2[-]/20", game.Label(Store + "Sprite/renkou/Label_renkou"));
        }
    }

    // Trained marines take their place at the rally point (the city shows them: the troop overview
    // counts them); cleared, they leave it; one is placed again.
    [Fact]
    public void MarinesTakeTheirPlaceAtTheRallyPointAndLeaveItWhenCleared()
    {
        // On the rally panel spr_list1 lists placed soldiers and spr_list2 the unplaced ones; on
        // the server a placed soldier has Slot 1 and an unplaced one Slot 0.
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("marshal");
            QueueTwoMarines(game, "marshal");
            FinishWithGold(game, Train + "CurTrain/FinishBtn", "请选择训练兵种");
            game.Click(Train + "CloseBtn");
            game.RunUntil(s => s.Contains("InfoPanel"));
            Bar(game, "Btn8");
            game.RunUntil(s => s.Contains("TroopItem0"));
            Assert.Equal("2", game.Label(Review + "Item0/Got/Num"));
            game.Click(Panels + "TroopReviewPanel/CloseBtn");
            // Waits for the overview to close so the next tap reaches the city building.
            game.RunUntil(s => !s.Contains("TroopReviewPanel"));
            BuildingMenu(game, "marshal", "b3004", "btn18");
            const string Rally = Panels + "RallyPanel/RallyPanel(Clone)/";
            game.RunUntil(s => s.Contains("RallyPanel"));
            Assert.Equal("2", game.Label(Rally + "spr_list1/0/num"));
            Assert.Equal("0", game.Label(Rally + "spr_list2/0/num"));

            // Clearing moves both marines from spr_list1 (2 → 0) to spr_list2 (0 → 2).
            game.Click(Rally + "btn_clear");
            game.RunUntil(s => game.Label(Rally + "spr_list2/0/num") == "2");
            Account account = game.Server.FindAccount("marshal");
            Assert.All(account.Soldiers, x => Assert.Equal(0, x.Slot));

            // A tap on the unplaced row places one marine, leaving 1 in each list.
            game.Click(Rally + "spr_list2/0");
            game.RunUntil(s => game.Label(Rally + "spr_list1/0/num") == "1");
            Assert.Equal("1", game.Label(Rally + "spr_list2/0/num"));
            Assert.Single(account.Soldiers, x => x.Slot == 1);
        }
    }

    /// <summary>
    /// The two marines are added without a Slot, so both start unplaced.
    /// </summary>
    [Fact]
    public void AMarineGuardsAPveStarFromTheGalaxysDefendButton()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("guard", "secret");
            for (int i = 1; i <= 2; i++)
                account.Soldiers.Add(new GameServerStandIn.Soldier { Id = "m" + i, Type = "s001", Level = 1, Hp = 60 });
            game.LoginToCity("guard");
            game.Click(GameSession.InfoPanel + "/FightBtn");
            // Polls until the star's GameObject exists in the scene, found through the engine's
            // GameObject.Find.
            game.RunUntil(s => game.Call("UnityEngine", "UnityEngine.GameObject", "Find", "/Scene/Galaxy/starts/1") != null);
            // The predicate never holds, so this just runs out its limit of 60.
            game.RunUntil(s => false, 60); // the camera settles on the star
            game.Click("/Scene/Galaxy/starts/1");
            game.RunUntil(s => s.Contains("zhushou"));
            game.Click(Panels + "GalaxyButtonPanel/GalaxyButtonPanel/zhushou");
            game.RunUntil(s => s.Contains("GalaxyRallyPanel") && !s.Contains("LoadingPanel"));
            const string Guard = Panels + "GalaxyRallyPanel/GalaxyRallyPanel(Clone)/lbl_pop";
            // No soldier guards star 1 yet: 0 of 50.
            Assert.Equal("驻守人口 0/50", game.Label(Guard));

            // The rally point is opened by its object name while the star's garrison panel is
            // still open.
            Assert.True(game.Click("/ScriptContainer/CityBuildingCtrl/b3004-0"));
            game.RunUntil(s => s.Contains("btn18\n"));
            game.Click(Menu + "btn18/Main");
            const string Rally = Panels + "RallyPanel/RallyPanel(Clone)/";
            game.RunUntil(s => s.Contains("RallyPanel(Clone)"));
            Assert.Equal("2", game.Label(Rally + "spr_list2/0/num"));
            game.Click(Rally + "spr_list2/0");
            // The marine placed from the rally panel counts toward the open star's garrison, 1 of
            // 50.
            game.RunUntil(s => game.Label(Guard) == "驻守人口 1/50");
            Assert.Equal("1", game.Label(Rally + "spr_list1/0/num"));
            // Exactly one soldier is placed and bound to star 1.
            Assert.Single(account.Soldiers, x => x.Star == "1" && x.Slot == 1);
        }
    }

    // Galaxy → star 1 → 驻守 (its garrison shown) → back to the galaxy → city: the HUD and the troop overview show the home army again.
    [Fact]
    public void TheHomeArmyIsBackInTheCityAfterAStarsGarrison()
    {
        // The HUD's "4/20" shows the four troops before the trip to the galaxy.
        using (GameSession game = new GameSession())
        {
            JobsFightTests.Troops(game.Server.CreateAccount("keeper", "secret"), 4);
            game.LoginToCity("keeper");
            game.RunUntil(s => s.Contains("\"4/20\""));
            game.Click(GameSession.InfoPanel + "/FightBtn");
            game.RunUntil(s => game.Call("UnityEngine", "UnityEngine.GameObject", "Find", "/Scene/Galaxy/starts/1") != null);
            game.RunUntil(s => false, 60); // the camera settles on the star
            game.Click("/Scene/Galaxy/starts/1");
            game.RunUntil(s => s.Contains("zhushou"));
            game.Click(Panels + "GalaxyButtonPanel/GalaxyButtonPanel/zhushou");
            game.RunUntil(s => s.Contains("GalaxyRallyPanel") && !s.Contains("LoadingPanel"));
            // btn_return leaves the garrison panel for the galaxy, where BackBtn returns to the
            // city.
            game.Click(Panels + "GalaxyRallyPanel/GalaxyRallyPanel(Clone)/btn_return");
            game.RunUntil(s => s.Contains("BackBtn"));
            game.Click(Panels + "GalaxyPanel/GalaxyPanel/BackBtn");
            game.RunUntil(s => s.Contains("InfoPanel") && !s.Contains("LoadingPanel"));
            // The HUD count is unchanged after the round trip.
            Assert.Equal("4/20", game.Label(GameSession.InfoPanel + "/new_renkou/Label"));
            Bar(game, "Btn8");
            game.RunUntil(s => s.Contains("TroopItem0"));
            Assert.Equal("4", game.Label(Review + "Item0/Got/Num"));
        }
    }

    /// <summary>
    /// Unlocking the firebat (s002) at the institute (b1014) with its btn08.
    /// </summary>
    [Fact]
    public void UnlockingFirebatsAtTheInstituteAndFinishingWithGold()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("researcher");
            BuildingMenu(game, "researcher", "b1014", "btn08");
            const string Unlock = Panels + "ArmyUnlockPanel/ArmyUnlockPanel/";
            game.RunUntil(s => s.Contains("ArmyUnlockPanel"));
            // 160 is the listed price before the unlock starts.
            Assert.Equal("160", game.Label(Unlock + "Scroll View/wrap/Item/Res/Mineral/Price"));
            game.Click(Unlock + "Scroll View/wrap/Item/Btn");
            game.RunUntil(s => s.Contains("CurResearchItem"));
            Assert.Equal("喷火兵", game.Label(Unlock + "CurResearchItem/name"));
            Assert.Equal("1", game.Label(Unlock + "CurResearchItem/nextlevel"));
            Account account = game.Server.FindAccount("researcher");
            Assert.Equal("s002", account.Research.Values.Single().type);
            // The 160 taken leaves 4840, matching a start of 5000 that the training test's 4900
            // after two 50-cash marines also gives.
            Assert.Equal(4840, account.Resources["cash"]);

            // The unlock panel shows this prompt once nothing is being unlocked.
            FinishWithGold(game, Unlock + "CurResearchItem/ActionButton/FinishBtn", "请选择需要解锁兵种");
            // After the unlock the same row lists a price of 120.
            Assert.Equal("120", game.Label(Unlock + "Scroll View/wrap/Item/Res/Mineral/Price"));
            Assert.Equal(1, account.UnitLevels["s002"]);
            Assert.Equal(492, account.Resources["gold"]);
        }
    }

    /// <summary>The HUD's button bar, then its button of that name.</summary>
    static void Bar(GameSession game, string button)
    {
        game.Click(GameSession.InfoPanel + "/MainCtrlBtn");
        // The bar's button may not take a tap at once, so the click itself is the predicate,
        // retried until it lands or 100 runs pass.
        game.RunUntil(s => game.Click(GameSession.InfoPanel + "/Horizontal/" + button), 100);
    }

    /// <summary>
    /// First row of the troop overview's list; Item0 and Item1 under it are the soldier types.
    /// </summary>
    const string Review = Panels + "TroopReviewPanel/SoldierList/ScrollParent/TroopItem0/";

    [Fact]
    public void TheTroopOverviewTrainsAtTheBarracksAndGoldBuysTheMissingCash()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("drill", "secret");
            // A placed marine gives the overview a row with a TrainBtn.
            account.Soldiers.Add(new GameServerStandIn.Soldier { Id = "m0", Type = "s001", Level = 1, Hp = 60, Slot = 1 });
            account.Resources["cash"] = 120;
            // 10 held against the 20 gas a firebat costs.
            account.Resources["mine"] = 10;
            account.UnitLevels["s002"] = 1;
            game.LoginToCity("drill");
            Bar(game, "Btn8");
            game.RunUntil(s => s.Contains("TroopItem0"));
            game.Click(Review + "Item0/TrainBtn");
            game.RunUntil(s => s.Contains("AddSoldierItem0"));
            Assert.Equal("兵营", game.Label(Panels + "TrainPanel/Title/Name"));
            game.Click(Panels + "TrainPanel/SoldierList/AddSoldierItem0");
            game.Click(Panels + "TrainPanel/SoldierList/AddSoldierItem0");
            // Two marines at 50 each take the 120 cash down to 20.
            game.RunUntil(s => account.Resources["cash"] == 20);
            Assert.Equal(2, (int)account.Training.Values.Single().Lots.Single()[1]);

            // a firebat costs 20 gas, with 10 held
            Assert.Equal("20", game.Label(Panels + "TrainPanel/SoldierList/AddSoldierItem1/Num"));
            game.Click(Panels + "TrainPanel/SoldierList/AddSoldierItem1");
            // The refusal is shown as a dialog, and Cancel below closes it without buying.
            Assert.Contains("你的天然气不足！", game.Settle());
            game.Click("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/BtCancel");
            // The refused firebat adds no lot; only the two-marine lot remains.
            Assert.Single(account.Training.Values.Single().Lots);

            // the barracks' own train panel: 30 cash short of a marine, gold offered for it
            game.Click(Panels + "TrainPanel/CloseBtn");
            BuildingMenu(game, "drill", "b1007", "btn05");
            game.RunUntil(s => s.Contains("ArmyTrainPanel"));
            game.Click(Train + "Grid/Item");
            const string Exchange = Panels + "ArmyResToGoldConfirmPanel/ArmyResToGoldConfirmPanel/";
            game.RunUntil(s => s.Contains("BuyBtn"));
            // A marine costs 50 and 20 is held, which gives the 30 asked for.
            Assert.Contains("水晶:30", game.Label(Exchange + "TitleLabel"));
            game.Click(Exchange + "BuyBtn");
            // The bought marine joins the existing lot, making it 3.
            game.RunUntil(s => game.Label(Train + "CurTrain/TrainList/Item/Num") == "3");
            // Buying in gold takes the 20 cash left as well, down to 0.
            Assert.Equal(0, account.Resources["cash"]);
            Assert.Equal(489, account.Resources["gold"]);
        }
    }

    [Fact]
    public void TheInstituteUnlocksFirebatsAndTheBarracksUpgradesMarines()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("scholar", "secret");
            // Raised on the server before login, so the city loads a level 2 barracks.
            account.Buildings.Find(b => b.Type == "b1007").Level = 2;
            game.LoginToCity("scholar");
            // btn07 opens the research panel, where unlocks are listed by soldier type.
            BuildingMenu(game, "scholar", "b1014", "btn07");
            const string Research = Panels + "ArmyResearchPanel/";
            game.RunUntil(s => s.Contains("ArmyResearchPanel"));
            game.Click(Research + "LeftContent/Content/Lists/s002/ActionButton/ResearchBtn");
            game.RunUntil(s => s.Contains("CurResearchItem"));
            Assert.Equal("喷火兵解锁", game.Label(Research + "CurResearchItem/name"));
            // Once the finish lands, the research panel shows NoCurResearch.
            FinishWithGold(game, Research + "CurResearchItem/ActionButton/FinishBtn", "NoCurResearch");
            Assert.Equal(1, account.UnitLevels["s002"]);

            game.Click(Research + "CloseBtn");
            // The barracks' btn08 opens the upgrade panel, unlike the institute's btn08.
            BuildingMenu(game, "scholar", "b1007", "btn08");
            const string Upgrade = Panels + "ArmyUpGradePanel/ArmyUpGradePanel/";
            game.RunUntil(s => s.Contains("ArmyUpGradePanel"));
            game.Click(Upgrade + "Grid/Item");
            game.RunUntil(s => s.Contains("shengji_Button"));
            const string Confirm = Panels + "ArmyUpGradeConfirmPanel/ArmyUpGradeConfirmPanel/";
            Assert.Equal("[84d8f7]将陆战队员研究至2级", game.Label(Confirm + "Title/SoldierName"));
            game.Click(Confirm + "shengji_Button");
            game.RunUntil(s => s.Contains("CurResearchItem"));
            // The upgrade panel shows this prompt once no research runs.
            FinishWithGold(game, Upgrade + "CurResearchItem/ActionButton/FinishBtn", "请选择研究兵种");
            Assert.Equal("[0ffffd]Lv[-] 2", game.Label(Upgrade + "Grid/Item/dengji/Label"));
            Assert.Equal(2, account.UnitLevels["s001"]);
            // Cash after the unlock and the marine upgrade.
            Assert.Equal(4640, account.Resources["cash"]);
        }
    }

    /// <summary>
    /// Two marines and one firebat, one of each placed at the rally point.
    /// </summary>
    [Fact]
    public void TheTroopOverviewCountsTheArmyAndOpensTheSoldierInfo()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("muster", "secret");
            account.UnitLevels["s002"] = 1;
            account.Soldiers.Add(new GameServerStandIn.Soldier { Id = "m0", Type = "s001", Level = 1, Hp = 60, Slot = 1 });
            account.Soldiers.Add(new GameServerStandIn.Soldier { Id = "m1", Type = "s001", Level = 1, Hp = 60 });
            account.Soldiers.Add(new GameServerStandIn.Soldier { Id = "f0", Type = "s002", Level = 1, Hp = 90, Slot = 1 });
            game.LoginToCity("muster");
            Bar(game, "Btn8");
            game.RunUntil(s => s.Contains("Item1"));
            // A marine counts 1 population, so with two marines at 2 the firebat counts 2, giving
            // 4 of 20.
            Assert.Equal("4/20", game.Label(Panels + "TroopReviewPanel/Population/Num"));
            Assert.Equal("喷火兵", game.Label(Review + "Item1/Title/Name")); // the firebat stands at the rally point

            game.Click(Review + "Item0/Soldier");
            game.RunUntil(s => s.Contains("SoldierInfoPanel"));
            Assert.Equal("陆战队员", game.Label(Panels + "SoldierInfoPanel/Title/SoldierName"));
            game.Click(Panels + "SoldierInfoPanel/CloseBtn");
            // The overview stays open under the info panel; it is closed next so the bar can be
            // reached.
            game.RunUntil(s => s.Contains("TroopReviewPanel") && !s.Contains("SoldierInfoPanel"));
            game.Click(Panels + "TroopReviewPanel/CloseBtn");
            game.RunUntil(s => !s.Contains("TroopReviewPanel"));

            // Btn3 on the HUD bar opens the soldier info directly.
            Bar(game, "Btn3");
            game.RunUntil(s => s.Contains("SoldierInfoPanel"));
            Assert.Equal("1", game.Label(Panels + "SoldierInfoPanel/Title/Level"));
            game.Click(Panels + "SoldierInfoPanel/CloseBtn");
            game.RunUntil(s => !s.Contains("SoldierInfoPanel"));

            // The barracks' btn33 opens the warehouse.
            BuildingMenu(game, "muster", "b1007", "btn33");
            game.RunUntil(s => s.Contains("ArmyWarehousePanel"));
            // Both marines are counted, the placed and the unplaced one.
            Assert.Equal("x2", game.Label(Panels + "ArmyWarehousePanel/ArmyWarehousePanel/binglichangku/shibing/danwei/Item/Label_shuliang"));
        }
    }
}
