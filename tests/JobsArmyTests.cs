using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using GameServerStandIn;
using Xunit;

// The army jobs (train, research, troops, garrison) from the city, as a player does them.
[Collection("Engine")]
public class JobsArmyTests
{
    const string Panels = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/";
    const string Menu = Panels + "BuildingMenu/Container/";

    /// <summary>A tap as NGUI's camera passes it: press, release, then click.</summary>
    static void Tap(GameSession game, string path)
    {
        object go = game.Call("UnityEngine", "UnityEngine.GameObject", "Find", path);
        foreach (bool down in new[] { true, false })
            go.GetType().GetMethod("SendMessage", new[] { typeof(string), typeof(object) }).Invoke(go, new object[] { "OnPress", down });
        game.Click(path);
    }

    /// <summary>Taps the account's building of that type in the city and the menu button of that id.</summary>
    static void BuildingMenu(GameSession game, string player, string type, string button)
    {
        Building building = game.Server.FindAccount(player).Buildings.Find(b => b.Type == type);
        Assert.True(game.Click("/ScriptContainer/CityBuildingCtrl/" + building.Uid));
        game.RunUntil(s => s.Contains(button + "\n"));
        Assert.True(game.Click(Menu + button + "/Main"));
    }

    const string Train = Panels + "ArmyTrainPanel/ArmyTrainPanel/";

    /// <summary>From the city: the barracks' Train button, two marines queued.</summary>
    static void QueueTwoMarines(GameSession game, string player)
    {
        BuildingMenu(game, player, "b1007", "btn05");
        game.RunUntil(s => s.Contains("ArmyTrainPanel"));
        Tap(game, Train + "Grid/Item");
        Tap(game, Train + "Grid/Item");
        game.RunUntil(s => game.Label(Train + "CurTrain/TrainList/Item/Num") == "2" && s.Contains("00:00:40"));
    }

    static void FinishWithGold(GameSession game, string finishButton, string until)
    {
        game.Click(finishButton);
        game.RunUntil(s => s.Contains("BtSure"));
        game.Click("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/BtSure");
        game.RunUntil(s => s.Contains(until));
    }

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
            Assert.Equal(2, (int)account.Training.Values.Single().Lots.Single()[1]);

            FinishWithGold(game, Train + "CurTrain/FinishBtn", "请选择训练兵种");
            Assert.Equal("[00ff00]2[-]/20", game.Label(Train + "Population/Num1"));
            Assert.Equal(2, account.Soldiers.Count(x => x.Type == "s001"));
            Assert.Equal(495, account.Resources["gold"]);
        }
    }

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
            game.RunUntil(s => s.Contains("WarehouseBtn"));

            game.Click(Train + "Population/WarehouseBtn");
            const string Store = Panels + "ArmyWarehousePanel/ArmyWarehousePanel/binglichangku/shibing/";
            game.RunUntil(s => s.Contains("ArmyWarehousePanel"));
            Assert.Equal("x2", game.Label(Store + "danwei/Item/Label_shuliang"));
            Assert.Equal("[64da1c]2[-]/20", game.Label(Store + "Sprite/renkou/Label_renkou"));
        }
    }

    [Fact]
    public void UnlockingFirebatsAtTheInstituteAndFinishingWithGold()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("researcher");
            BuildingMenu(game, "researcher", "b1014", "btn08");
            const string Unlock = Panels + "ArmyUnlockPanel/ArmyUnlockPanel/";
            game.RunUntil(s => s.Contains("ArmyUnlockPanel"));
            Assert.Equal("160", game.Label(Unlock + "Scroll View/wrap/Item/Res/Mineral/Price"));
            game.Click(Unlock + "Scroll View/wrap/Item/Btn");
            game.RunUntil(s => s.Contains("CurResearchItem"));
            Assert.Equal("喷火兵", game.Label(Unlock + "CurResearchItem/name"));
            Assert.Equal("1", game.Label(Unlock + "CurResearchItem/nextlevel"));
            Account account = game.Server.FindAccount("researcher");
            Assert.Equal("s002", account.Research.Values.Single().type);
            Assert.Equal(4840, account.Resources["cash"]);

            FinishWithGold(game, Unlock + "CurResearchItem/ActionButton/FinishBtn", "请选择需要解锁兵种");
            Assert.Equal("120", game.Label(Unlock + "Scroll View/wrap/Item/Res/Mineral/Price"));
            Assert.Equal(1, account.UnitLevels["s002"]);
            Assert.Equal(492, account.Resources["gold"]);
        }
    }

    [Fact]
    public void JobsArmyDev()
    {
        if (!File.Exists("/tmp/jarmy/script.txt"))
            return;
        StringWriter log = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(log);
        TextWriter oldErr = Console.Error;
        Console.SetError(log);
        StringWriter outp = new StringWriter();
        try
        {
            using (GameSession game = new GameSession())
            {
                AssemblyLoadContext alc = (AssemblyLoadContext)typeof(GameSession).GetField("game", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
                Assembly asm = alc.LoadFromAssemblyName(new AssemblyName("Game"));
                Type setting = asm.GetType("Sword.GameStarterSetting");
                object inst = asm.GetType("Sword.Singleton`1").MakeGenericType(setting).GetProperty("Instance").GetValue(null);
                setting.GetField("IsShowLog").SetValue(inst, true);
                outp.WriteLine(game.LoginToCity("armydev"));
                foreach (string line in File.ReadAllLines("/tmp/jarmy/script.txt"))
                {
                    string[] p = line.Split(' ', 3);
                    Console.WriteLine("### " + line);
                    outp.WriteLine("### " + line);
                    if (p[0] == "click") outp.WriteLine(game.Click(line.Substring(6)));
                    else if (p[0] == "type") game.Type(p[1], p[2]);
                    else if (p[0] == "frames") game.RunUntil(s => false, int.Parse(p[1]));
                    else if (p[0] == "settle") game.Settle();
                    else if (p[0] == "screen") outp.WriteLine(game.Screen());
                    else if (p[0] == "press") Tap(game, p[1]);
                    else if (p[0] == "where")
                    {
                        System.Collections.IList l = (System.Collections.IList)game.Call("Game", "CityBuildingCtrl", "GetBuildingsByType", p[1]);
                        object tr = l[0].GetType().GetProperty("transform").GetValue(l[0]);
                        outp.WriteLine(game.Call("Game", "UtilUnity", "GetFullPath", tr));
                    }
                    else if (p[0] == "select") game.Call("Game", "CityBuildingCtrl", "RandomSelectOneBuilding", p[1]);
                }
            }
        }
        finally
        {
            Console.SetOut(old);
            Console.SetError(oldErr);
            File.WriteAllText("/tmp/jarmy/log.txt", log.ToString());
            File.WriteAllText("/tmp/jarmy/out.txt", outp.ToString());
        }
    }
}
