using System;
using System.IO;
using GameServerStandIn;
using Xunit;

// The device's back key and the account switch: quitting and changing account reach their end.
[Collection("Engine")]
public class JobsDeviceTests
{
    const string Top = "/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/";

    // Back key → "退出游戏?" → OK: the game's quit steps run without a fault and the engine is told to end.
    [Fact]
    public void TheBackKeyQuitsTheGame()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("leaver");
            bool quit = false;
            Type application = game.Call("UnityEngine", "UnityEngine.Camera", "get_main").GetType().Assembly.GetType("UnityEngine.Application");
            application.GetEvent("quitting").AddEventHandler(null, new Action(() => quit = true));
            game.Call("Host", "Host.Device", "Key", "Escape");
            Assert.Contains("退出游戏?", game.RunUntil(s => s.Contains("AlertDialog")));
            TextWriter error = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            game.Click(Top + "AlertDialog/Main/Content/BtSure");
            game.RunUntil(s => quit, 20);
            Console.SetError(error);
            Assert.True(quit);
            Assert.DoesNotContain("Exception", log.ToString());
        }
    }

    // Settings → change account: the SDK's logout answer brings back the login view, where another player logs in.
    [Fact]
    public void ChangingAccountLeadsToTheLoginViewForAnotherPlayer()
    {
        using (GameSession game = new GameSession())
        {
            game.Server.CreateAccount("second", "secret").Resources["gold"] = 77;
            game.LoginToCity("first");
            game.Click(GameSession.InfoPanel + "/MainCtrlBtn");
            game.RunUntil(s => game.Click(GameSession.InfoPanel + "/Horizontal/Btn1"), 100);
            game.Settle();
            game.Click("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SettingsPanel/ChangeAccount");
            Assert.DoesNotContain("InfoPanel", game.RunUntil(s => s.Contains("LoginBt")));
            game.LoginToCity("second");
            Assert.Equal("77", game.Label(GameSession.InfoPanel + "/UserRes/Gold/Num"));
        }
    }
}
