using System;
using System.Collections.Generic;
using GameServerStandIn;
using Xunit;

// The player's own jobs from the city: tasks and achievements, activities (sign-in, codes, month card), notices,
// cash shop, first charge, profile and military rank. Real-money orders never complete.
[Collection("Engine")]
public class JobsPlayerTests
{
    const string Panel = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/";
    [Fact]
    public void JobsPlayerBagItemsAreUsedAndBought()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("bagplayer", "secret");
            account.Buildings.Add(new Building { Uid = account.Uid + "_2", Type = "b1010", Level = 1, X = 30, Y = 20 });
            game.LoginToCity("bagplayer");
            Assert.True(game.Click("/ScriptContainer/CityBuildingCtrl/" + account.Uid + "_2"));
            game.RunUntil(s => s.Contains("btn32"));
            Assert.True(game.Click(Panel + "BuildingMenu/Container/btn32/Main"));
            string item = Panel + "BagPanel/BagMain(Clone)/ClipPanel/BagTable(Clone)/BagTableItem(Clone)";
            game.RunUntil(s => s.Contains("BagTableItem"));
            Assert.Equal("2", game.Label(item + "/Num"));

            Assert.True(game.Click(item));
            game.RunUntil(s => s.Contains("UseBtn"));
            string extra = Panel + "BagPanel/BagMain(Clone)/ClipPanel/BagTable(Clone)/BagTableExtra(Clone)/";
            Assert.True(game.Click(extra + "UseBtn"));
            string screen = game.RunUntil(s => s.Contains("获得1000晶矿"));
            Assert.Contains("获得1000晶矿", screen);
            Assert.Equal(1, account.Items["1001"]);
            Assert.Equal(6000, account.Resources["cash"]);
            Assert.Equal("1", game.Label(item + "/Num"));

            Assert.True(game.Click(extra + "BuyBtn"));
            game.RunUntil(s => s.Contains("AlertDialog"));
            Assert.True(game.Click("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/BtSure"));
            game.RunUntil(s => s.Contains("购买[ff0000]晶矿箱[-]成功"));
            Assert.Equal(2, account.Items["1001"]);
            Assert.Equal(490, account.Resources["gold"]);
        }
    }

    [Fact]
    public void JobsPlayerTaskRewardIsTakenFromTheTaskPanel()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("taskplayer", "secret");
            account.TaskId = 2;
            account.Buildings[0].Level = 2;
            game.LoginToCity("taskplayer");
            Assert.True(game.Click(GameSession.InfoPanel + "/Btn7"));
            string screen = game.RunUntil(s => s.Contains("lbl_name \"升级主基地\""));
            Assert.Contains("lbl_name \"升级主基地\"", screen);
            Assert.True(game.Click(Panel + "TaskPanel/MidPart/MainTask/btn_get"));
            screen = game.RunUntil(s => s.Contains("lbl_name \"训练士兵\""));
            Assert.Equal(3, account.TaskId);
            Assert.Equal(520, account.Resources["gold"]);

            // achievement 1 (main base at level 2) is ready to take on the other tab
            Assert.True(game.Click(Panel + "TaskPanel/LeftPart/AchievementBtn"));
            screen = game.RunUntil(s => s.Contains("PickBtn"));
            Assert.True(game.Click(Panel + "TaskPanel/MidPart/Achievement/ScrollParent/1/PickBtn"));
            game.RunUntil(s => !s.Contains("PickBtn"));
            Assert.Contains("1", account.AchievementsClaimed);
            Assert.Equal(6500, account.Resources["cash"]);

            Assert.True(game.Click(Panel + "TaskPanel/RightPart/CloseBtn"));
            game.RunUntil(s => s.Contains("InfoPanel") && !s.Contains("TaskPanel\n"));
            game.Settle();
            Assert.Equal("520", game.Label(GameSession.InfoPanel + "/UserRes/Gold/Num"));
        }
    }

    [Fact]
    public void JobsPlayerActivityCodeIsRedeemedFromTheActivityHub()
    {
        using (GameSession game = new GameSession())
        {
            game.Server.ActivationCodes["WELCOME2026"] = 100;
            game.LoginToCity("hubplayer");
            Assert.True(game.Click(GameSession.InfoPanel + "/Btn4"));
            string screen = game.RunUntil(s => s.Contains("激活礼包"));
            Assert.Contains("每日签到", screen);
            Assert.True(game.Click(Panel + "LoginActivityPanel/Normal/Activity/19"));
            game.RunUntil(s => s.Contains("CdkInput"));
            Assert.True(game.Type(Panel + "LoginCDKReward/CdkInput", "WELCOME2026"));
            Assert.True(game.Click(Panel + "LoginCDKReward/RewardBt"));
            screen = game.RunUntil(s => s.Contains("领取成功"));
            Assert.Contains("领取成功，获得军费x100", screen);
            Assert.Equal(600, game.Server.FindAccount("hubplayer").Resources["gold"]);
        }
    }

    [Fact]
    public void JobsPlayerDailySignInGivesTodaysItem()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("signplayer");
            Assert.True(game.Click(GameSession.InfoPanel + "/Btn4"));
            game.RunUntil(s => s.Contains("每日签到"));
            Assert.True(game.Click(Panel + "LoginActivityPanel/Normal/Activity/2"));
            string screen = game.RunUntil(s => s.Contains("CountLabel"));
            Assert.Contains("本月已累计签到[-][00ff00]0[-]", screen);
            Assert.True(game.Click(Panel + "LoginSignedReward/Grid/1"));
            screen = game.RunUntil(s => s.Contains("[00ff00]1[-]"));
            Assert.Contains("本月已累计签到[-][00ff00]1[-]", screen);
            Account account = game.Server.FindAccount("signplayer");
            Assert.Contains(DateTime.Today, account.SignedDates);
        }
    }

    [Fact]
    public void JobsPlayerMonthCardOrderStaysUnpaid()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("carduser", "secret");
            account.Resources["gold"] = 3000;
            game.LoginToCity("carduser");
            Assert.True(game.Click(GameSession.InfoPanel + "/Btn4"));
            game.RunUntil(s => s.Contains("月卡"));
            Assert.True(game.Click(Panel + "LoginActivityPanel/Normal/Activity/14"));
            string screen = game.RunUntil(s => s.Contains("ChargeBtn") && s.Contains("EndTime"));
            Assert.True(game.Click(Panel + "MonthCardPanel/MonthCardPanel/ChargeBtn"));
            game.RunUntil(s => s.Contains("quding"));
            Assert.True(game.Click(Panel + "MonthCardPanel/MonthCardPanel/Confirm/quding/yes"));
            game.RunUntil(s => false, 60);
            Assert.Equal(new[] { "a007" }, account.UnpaidOrders);
            Assert.Equal(3000, account.Resources["gold"]);
            Assert.Contains("ChargeBtn", game.Screen());
        }
    }

    [Fact]
    public void JobsPlayerNoticesShowAfterLogin()
    {
        using (GameSession game = new GameSession())
        {
            game.Server.Notices.Add(new KeyValuePair<string, string>("维护公告", "今晚22点维护。"));
            game.LoginToCity("newsuser");
            string screen = game.RunUntil(s => s.Contains("NoticePanel"));
            Assert.Equal("维护公告", game.Label("/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel/NoticePanel/Title"));
            Assert.Equal("今晚22点维护。", game.Label("/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel/NoticePanel/Content"));
        }
    }

    [Fact]
    public void JobsPlayerCashShopSellsResourcesForGold()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("shopplayer");
            Assert.True(game.Click(GameSession.InfoPanel + "/Btn4"));
            game.RunUntil(s => s.Contains("ResourceSupplyBtn"));
            Assert.True(game.Click(Panel + "LoginActivityPanel/WelfareCenter/ResourceSupplyBtn"));
            string screen = game.RunUntil(s => s.Contains("c201"));
            Assert.True(game.Click(Panel + "CashShopPanel/MidPart/ContentLists/ScrollParent/c201/Front/GetBtn"));
            screen = game.RunUntil(s => s.Contains("AlertDialog"));
            Assert.True(game.Click("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/BtSure"));
            screen = game.RunUntil(s => s.Contains("购买成功"));
            Account account = game.Server.FindAccount("shopplayer");
            Assert.Equal(490, account.Resources["gold"]);
            Assert.Equal(6000, account.Resources["cash"]);
            Assert.Equal("490", game.Label(Panel + "CashShopPanel/MidPart/UserRes/Gold/Num"));
        }
    }

    [Fact]
    public void JobsPlayerProfileShowsAndRenamesThePlayer()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("nameplayer");
            Assert.True(game.Click(GameSession.InfoPanel + "/PlayerInfoBtn"));
            string screen = game.RunUntil(s => s.Contains("AccountInformation"));
            Assert.True(game.Click(Panel + "AccountInformation/changename"));
            game.RunUntil(s => s.Contains("nicknameinput"));
            // a random name is offered in the input before confirming
            Assert.True(game.Click(Panel + "NickName/changenamerandon"));
            game.RunUntil(s => s.Contains("Label \"指挥官"));
            Assert.True(game.Type(Panel + "NickName/nicknameinput", "StarAdmiral"));
            Assert.True(game.Click(Panel + "NickName/yes"));
            screen = game.RunUntil(s => s.Contains("nickname \"StarAdmiral\""));
            Assert.Contains("nickname \"StarAdmiral\"", screen);
            Assert.Equal("StarAdmiral", game.Server.FindAccount("nameplayer").Nickname);
            // the next military rank and the dark matter exchange open from the profile
            Assert.True(game.Click(Panel + "AccountInformation/nextlevel"));
            game.RunUntil(s => s.Contains("nextrank"));
            Assert.Equal("下士", game.Label(Panel + "Rank/bg2/nextrank"));
            Assert.True(game.Click(Panel + "AccountInformation/changedark"));
            Assert.DoesNotContain("nextrank", game.RunUntil(s => s.Contains("ChangeDark")));

            // the military rank opens from the profile's rank mark
            Assert.True(game.Click(Panel + "AccountInformation/MarkInfo"));
            screen = game.RunUntil(s => s.Contains("RankList"));
            Assert.Equal("列兵", game.Label(Panel + "RankList/curRank"));
        }
    }

    [Fact]
    public void JobsPlayerFirstChargeShowsItsRewardAndNeverCompletesAPayment()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("payplayer");
            game.RunUntil(s => s.Contains("Label \"首充\""));
            Assert.Equal("首充", game.Label(GameSession.InfoPanel + "/ChargeBtn/Label"));
            Assert.True(game.Click(GameSession.InfoPanel + "/ChargeBtn"));
            string screen = game.RunUntil(s => s.Contains("FirstChargePanel"));
            Assert.Equal("x 2500", game.Label(Panel + "FirstChargePanel/Charge/PrizeList/Prize2/Num"));
            Assert.Equal("立即充值", game.Label(Panel + "FirstChargePanel/Charge/FunctionBtn/Label"));
            Assert.True(game.Click(Panel + "FirstChargePanel/Charge/FunctionBtn"));
            game.RunUntil(s => false, 60);
            Account account = game.Server.FindAccount("payplayer");
            Assert.Equal(500, account.Resources["gold"]);
            Assert.Empty(account.UnpaidOrders);
        }
    }
}
