using System;
using GameServerStandIn;
using Xunit;
using Xunit.Abstractions;

// The player's own jobs (tasks, bag, rewards, shop, VIP, ranking, weapons, profile, settings) from the city.
[Collection("Engine")]
public class JobsPlayerTests
{
    const string Panel = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/";
    readonly ITestOutputHelper output;

    public JobsPlayerTests(ITestOutputHelper output)
    {
        this.output = output;
    }

    [Fact]
    public void JobsPlayerTaskRewardIsTakenFromTheTaskPanel()
    {
        Capture(() =>
        {
            using (GameSession game = new GameSession())
            {
                Account account = game.Server.CreateAccount("taskplayer", "secret");
                account.TaskId = 2;
                account.Buildings[0].Level = 2;
                game.LoginToCity("taskplayer");
                Assert.True(game.Click(GameSession.InfoPanel + "/Btn7"));
                string screen = game.RunUntil(s => s.Contains("lbl_name \"升级主基地\""));
                output.WriteLine(screen);
                Assert.Contains("lbl_name \"升级主基地\"", screen);
                Assert.True(game.Click(Panel + "TaskPanel/MidPart/MainTask/btn_get"));
                screen = game.RunUntil(s => s.Contains("lbl_name \"训练士兵\""));
                output.WriteLine(screen);
                Assert.Equal(3, account.TaskId);
                Assert.Equal(520, account.Resources["gold"]);

                // achievement 1 (main base at level 2) is ready to take on the other tab
                Assert.True(game.Click(Panel + "TaskPanel/LeftPart/AchievementBtn"));
                screen = game.RunUntil(s => s.Contains("PickBtn"));
                output.WriteLine(screen);
                Assert.True(game.Click(Panel + "TaskPanel/MidPart/Achievement/ScrollParent/1/PickBtn"));
                game.RunUntil(s => !s.Contains("PickBtn"));
                Assert.Contains("1", account.AchievementsClaimed);
                Assert.Equal(6500, account.Resources["cash"]);

                Assert.True(game.Click(Panel + "TaskPanel/RightPart/CloseBtn"));
                game.RunUntil(s => s.Contains("InfoPanel") && !s.Contains("TaskPanel\n"));
                output.WriteLine(game.Settle());
                Assert.Equal("520", game.Label(GameSession.InfoPanel + "/UserRes/Gold/Num"));
            }
        });
    }

    [Fact]
    public void JobsPlayerActivityCodeIsRedeemedFromTheActivityHub()
    {
        Capture(() =>
        {
            using (GameSession game = new GameSession())
            {
                game.Server.ActivationCodes["WELCOME2026"] = 100;
                game.LoginToCity("hubplayer");
                Assert.True(game.Click(GameSession.InfoPanel + "/Btn4"));
                string screen = game.RunUntil(s => s.Contains("激活礼包"));
                output.WriteLine(screen);
                Assert.Contains("每日签到", screen);
                Assert.True(game.Click(Panel + "LoginActivityPanel/Normal/Activity/19"));
                game.RunUntil(s => s.Contains("CdkInput"));
                Assert.True(game.Type(Panel + "LoginCDKReward/CdkInput", "WELCOME2026"));
                Assert.True(game.Click(Panel + "LoginCDKReward/RewardBt"));
                screen = game.RunUntil(s => s.Contains("领取成功"));
                output.WriteLine(screen);
                Assert.Contains("领取成功，获得军费x100", screen);
                Assert.Equal(600, game.Server.FindAccount("hubplayer").Resources["gold"]);
            }
        });
    }

    [Fact]
    public void JobsPlayerDailySignInGivesTodaysItem()
    {
        Capture(() =>
        {
            using (GameSession game = new GameSession())
            {
                game.LoginToCity("signplayer");
                Assert.True(game.Click(GameSession.InfoPanel + "/Btn4"));
                game.RunUntil(s => s.Contains("每日签到"));
                Assert.True(game.Click(Panel + "LoginActivityPanel/Normal/Activity/2"));
                string screen = game.RunUntil(s => s.Contains("CountLabel"));
                output.WriteLine(screen);
                Assert.Contains("本月已累计签到[-][00ff00]0[-]", screen);
                Assert.True(game.Click(Panel + "LoginSignedReward/Grid/1"));
                screen = game.RunUntil(s => s.Contains("[00ff00]1[-]"));
                output.WriteLine(screen);
                Assert.Contains("本月已累计签到[-][00ff00]1[-]", screen);
                Account account = game.Server.FindAccount("signplayer");
                Assert.Contains(DateTime.Today, account.SignedDates);
            }
        });
    }

    [Fact]
    public void JobsPlayerNoticesShowAfterLogin()
    {
        Capture(() =>
        {
            using (GameSession game = new GameSession())
            {
                game.Server.Notices.Add(new System.Collections.Generic.KeyValuePair<string, string>("维护公告", "今晚22点维护。"));
                game.LoginToCity("noticeplayer");
                string screen = game.RunUntil(s => s.Contains("NoticePanel"));
                output.WriteLine(screen);
                Assert.Equal("维护公告", game.Label("/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel/NoticePanel/Title"));
                Assert.Equal("今晚22点维护。", game.Label("/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel/NoticePanel/Content"));
            }
        });
    }

    [Fact]
    public void JobsPlayerCashShopSellsResourcesForGold()
    {
        Capture(() =>
        {
            using (GameSession game = new GameSession())
            {
                game.LoginToCity("shopplayer");
                Assert.True(game.Click(GameSession.InfoPanel + "/Btn4"));
                game.RunUntil(s => s.Contains("ResourceSupplyBtn"));
                Assert.True(game.Click(Panel + "LoginActivityPanel/WelfareCenter/ResourceSupplyBtn"));
                string screen = game.RunUntil(s => s.Contains("c201"));
                output.WriteLine(screen);
                Assert.True(game.Click(Panel + "CashShopPanel/MidPart/ContentLists/ScrollParent/c201/Front/GetBtn"));
                screen = game.RunUntil(s => s.Contains("AlertDialog"));
                output.WriteLine(screen);
                Assert.True(game.Click("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/BtSure"));
                screen = game.RunUntil(s => s.Contains("购买成功"));
                output.WriteLine(screen);
                Account account = game.Server.FindAccount("shopplayer");
                Assert.Equal(490, account.Resources["gold"]);
                Assert.Equal(6000, account.Resources["cash"]);
                Assert.Equal("490", game.Label(Panel + "CashShopPanel/MidPart/UserRes/Gold/Num"));
            }
        });
    }

    [Fact]
    public void JobsPlayerProfileShowsAndRenamesThePlayer()
    {
        Capture(() =>
        {
            using (GameSession game = new GameSession())
            {
                game.LoginToCity("nameplayer");
                Assert.True(game.Click(GameSession.InfoPanel + "/PlayerInfoBtn"));
                string screen = game.RunUntil(s => s.Contains("AccountInformation"));
                output.WriteLine(screen);
                Assert.True(game.Click(Panel + "AccountInformation/changename"));
                game.RunUntil(s => s.Contains("nicknameinput"));
                Assert.True(game.Type(Panel + "NickName/nicknameinput", "StarAdmiral"));
                Assert.True(game.Click(Panel + "NickName/yes"));
                screen = game.RunUntil(s => s.Contains("nickname \"StarAdmiral\""));
                output.WriteLine(screen);
                Assert.Contains("nickname \"StarAdmiral\"", screen);
                Assert.Equal("StarAdmiral", game.Server.FindAccount("nameplayer").Nickname);
            }
        });
    }

    [Fact]
    public void JobsPlayerFirstChargeShowsItsRewardAndNeverCompletesAPayment()
    {
        Capture(() =>
        {
            using (GameSession game = new GameSession())
            {
                game.LoginToCity("payplayer");
                Assert.Equal("首充", game.Label(GameSession.InfoPanel + "/ChargeBtn/Label"));
                Assert.True(game.Click(GameSession.InfoPanel + "/ChargeBtn"));
                string screen = game.RunUntil(s => s.Contains("FirstChargePanel"));
                output.WriteLine(screen);
                Assert.Equal("x 2500", game.Label(Panel + "FirstChargePanel/Charge/PrizeList/Prize2/Num"));
                Assert.Equal("立即充值", game.Label(Panel + "FirstChargePanel/Charge/FunctionBtn/Label"));
                Assert.True(game.Click(Panel + "FirstChargePanel/Charge/FunctionBtn"));
                game.RunUntil(s => false, 60);
                Account account = game.Server.FindAccount("payplayer");
                Assert.Equal(500, account.Resources["gold"]);
                Assert.Empty(account.UnpaidOrders);
            }
        });
    }

    void Capture(Action run)
    {
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.IO.TextWriter old = Console.Out;
        System.IO.TextWriter oldError = Console.Error;
        Console.SetOut(log);
        Console.SetError(log);
        try { run(); }
        finally
        {
            Console.SetOut(old);
            Console.SetError(oldError);
            System.IO.File.WriteAllText("/tmp/jplayer-log.txt", log.ToString());
        }
    }
}
