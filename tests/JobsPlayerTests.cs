/*
 * Every test drives a client session against the session's server. Accounts are seeded or adjusted
 * on the server's objects, the player logs into the city, and the test taps UI paths and waits on
 * the rendered screen text until a marker string appears. The final checks compare labels with the
 * server-side account, so what the client shows and what the server stored must agree. Resource
 * baselines follow from the numbers shown, such as the 500 gold of an account created at login.
 * OpenSingleDayConsume factors out the shared path to the consume page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
            // The b1010 building is placed as Uid plus "_2" so its tap path is known; btn32 in its
            // menu opens the bag.
            account.Buildings.Add(new Building { Uid = account.Uid + "_2", Type = "b1010", Level = 1, X = 30, Y = 20 });
            game.LoginToCity("bagplayer");
            Assert.True(game.Click("/ScriptContainer/CityBuildingCtrl/" + account.Uid + "_2"));
            game.RunUntil(s => s.Contains("btn32"));
            Assert.True(game.Click(Panel + "BuildingMenu/Container/btn32/Main"));
            string item = Panel + "BagPanel/BagMain(Clone)/ClipPanel/BagTable(Clone)/BagTableItem(Clone)";
            game.RunUntil(s => s.Contains("BagTableItem"));
            // The bag's first item is item 1001, and the account starts with two of it. The count
            // then goes 2, then 1 after use, then 2 after buying.
            Assert.Equal("2", game.Label(item + "/Num"));

            Assert.True(game.Click(item));
            game.RunUntil(s => s.Contains("UseBtn"));
            string extra = Panel + "BagPanel/BagMain(Clone)/ClipPanel/BagTable(Clone)/BagTableExtra(Clone)/";
            Assert.True(game.Click(extra + "UseBtn"));
            string screen = game.RunUntil(s => s.Contains("获得1000晶矿"));
            Assert.Contains("获得1000晶矿", screen);
            Assert.Equal(1, account.Items["1001"]);
            // Using one item adds 1000 cash, so the account held 5000 before.
            Assert.Equal(6000, account.Resources["cash"]);
            Assert.Equal("1", game.Label(item + "/Num"));

            Assert.True(game.Click(extra + "BuyBtn"));
            game.RunUntil(s => s.Contains("AlertDialog"));
            Assert.True(game.Click("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/BtSure"));
            game.RunUntil(s => s.Contains("购买[ff0000]晶矿箱[-]成功"));
            // Buying puts the count back to 2, and the label is not re-read because the server
            // count already proves it.
            Assert.Equal(2, account.Items["1001"]);
            // The purchase costs 10 of the starting 500 gold.
            Assert.Equal(490, account.Resources["gold"]);
        }
    }

    [Fact]
    public void JobsPlayerActivityCodeIsRedeemedFromTheActivityHub()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("hubplayer");
            // Btn4 on the HUD opens the activity hub, which every activity test below starts from.
            Assert.True(game.Click(GameSession.InfoPanel + "/Btn4"));
            string screen = game.RunUntil(s => s.Contains("激活礼包"));
            Assert.Contains("每日签到", screen);
            // Activity 19 is the code redemption page with its input field.
            Assert.True(game.Click(Panel + "LoginActivityPanel/Normal/Activity/19"));
            game.RunUntil(s => s.Contains("CdkInput"));
            Assert.True(game.Type(Panel + "LoginCDKReward/CdkInput", "WELCOME2026"));
            Assert.True(game.Click(Panel + "LoginCDKReward/RewardBt"));
            screen = game.RunUntil(s => s.Contains("领取成功"));
            Assert.Contains("领取成功，获得军费x100", screen);
            // An account created at login holds 500 gold, so 600 means the code paid 100.
            Assert.Equal(600, game.Server.FindAccount("hubplayer").Resources["gold"]);
            // the code (ActivationCodes.txt) counts once per player
            Assert.True(game.Click("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/BtSure"));
            game.RunUntil(s => !s.Contains("领取成功"));
            Assert.True(game.Type(Panel + "LoginCDKReward/CdkInput", "WELCOME2026"));
            Assert.True(game.Click(Panel + "LoginCDKReward/RewardBt"));
            Assert.Contains("激活码已使用", game.RunUntil(s => s.Contains("激活码已使用")));
            // Gold stays at 600 because the second redemption is refused and nothing is paid.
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
            // Activity 2 is the monthly sign-in calendar.
            Assert.True(game.Click(Panel + "LoginActivityPanel/Normal/Activity/2"));
            string screen = game.RunUntil(s => s.Contains("CountLabel"));
            Assert.Contains("本月已累计签到[-][00ff00]0[-]", screen);
            // A fresh account has signed nothing, so cell 1 is the day to sign, and the counter
            // moves from 0 to 1.
            Assert.True(game.Click(Panel + "LoginSignedReward/Grid/1"));
            screen = game.RunUntil(s => s.Contains("[00ff00]1[-]"));
            Assert.Contains("本月已累计签到[-][00ff00]1[-]", screen);
            Account account = game.Server.FindAccount("signplayer");
            // The server stores the signed day as today's date.
            Assert.Contains(DateTime.Today, account.SignedDates);
        }
    }

    [Fact]
    public void JobsPlayerSignInStreakGiftIsTaken()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("streaker", "secret");
            // Two signed days before today make today's sign-in the third day of a running streak.
            account.SignedDates.Add(DateTime.Today.AddDays(-1));
            account.SignedDates.Add(DateTime.Today.AddDays(-2));
            game.LoginToCity("streaker");
            Assert.True(game.Click(GameSession.InfoPanel + "/Btn4"));
            game.RunUntil(s => s.Contains("每日签到"));
            Assert.True(game.Click(Panel + "LoginActivityPanel/Normal/Activity/2"));
            game.RunUntil(s => s.Contains("CountLabel"));
            // the day to sign is the one after this month's signed days (the seeded ones may fall in the last month)
            int next = 1 + account.SignedDates.Count(d => d.Month == DateTime.Today.Month);
            Assert.True(game.Click(Panel + "LoginSignedReward/Grid/" + next));
            game.RunUntil(s => s.Contains("领取礼包"));
            // Signing today makes the streak gift available, and tapping it opens a card draw.
            Assert.True(game.Click(Panel + "LoginSignedReward/lianxuqiandao"));
            game.RunUntil(s => s.Contains("点击卡片获取奖励"));
            Assert.True(game.Click(Panel + "LoginSignedReward/ChouJiang/reward2"));
            string screen = game.RunUntil(s => s.Contains("您获得"));
            Assert.Contains("certain", screen);
            // The claim is stored as the first day of the streak, two days back, not as today.
            Assert.Equal(DateTime.Today.AddDays(-2), account.StreakClaimed);
            // Only the sum of cash, mine and gold is bounded, so the check holds whichever of them
            // the reward went to.
            Assert.True(account.Resources["cash"] + account.Resources["mine"] + account.Resources["gold"] > 10500);
        }
    }

    [Fact]
    public void JobsPlayerTaskAndAchievementDoneInPlayAreTaken()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("quester", "secret");
            // The account is created before login so that its experience is set when the city
            // loads.
            account.Resources["exp"] = 100; // a level 2 commander (a PvE win) may upgrade the main base
            game.LoginToCity("quester");
            // task 1: build a crystal mine
            Assert.True(game.Click(GameSession.InfoPanel + "/CreateBtn"));
            game.RunUntil(s => s.Contains("ResBtn"));
            Assert.True(game.Click(Panel + "BuildingShopPanel/LeftPart/ResBtn"));
            game.RunUntil(s => s.Contains("s1001"));
            Assert.True(game.Click(Panel + "BuildingShopPanel/MidPart/ContentLists/ScrollParent/s1001"));
            game.Settle();
            Assert.True(game.Click(Panel + "BuildingHud/Create"));
            game.Settle();
            // Btn7 opens the task panel, and the name of task 1 must show before the task is
            // claimed.
            Assert.True(game.Click(GameSession.InfoPanel + "/Btn7"));
            game.RunUntil(s => s.Contains("lbl_name \"建造晶矿厂\""));
            Assert.True(game.Click(Panel + "TaskPanel/MidPart/MainTask/btn_get"));
            game.RunUntil(s => s.Contains("lbl_name \"升级主基地\""));
            // Claiming moves the account on to task 2, whose name the wait above looked for.
            Assert.Equal(2, account.TaskId);
            Assert.True(game.Click(Panel + "TaskPanel/RightPart/CloseBtn"));
            game.Settle();

            // the main base upgraded at once for gold: achievement 1 can be taken
            Assert.True(game.Click("/ScriptContainer/CityBuildingCtrl/" + account.Buildings[0].Uid));
            game.Settle();
            Assert.True(game.Click(Panel + "BuildingMenu/Container/btn01/Main"));
            game.Settle();
            // FinishNow pays gold so the upgrade ends at once, after the confirm dialog below.
            Assert.True(game.Click(Panel + "BuildingUpgradePanel/InfoValues/FinishNow/UpgradeBtn"));
            game.RunUntil(s => s.Contains("AlertDialog"));
            Assert.True(game.Click("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/BtSure"));
            game.Settle();
            Assert.True(game.Click(GameSession.InfoPanel + "/Btn7"));
            game.RunUntil(s => s.Contains("AchievementBtn"));
            Assert.True(game.Click(Panel + "TaskPanel/LeftPart/AchievementBtn"));
            game.RunUntil(s => s.Contains("PickBtn"));
            // Achievement 1 sits at index 1 of the achievement list, and the wait below ends when
            // no pick button is left.
            Assert.True(game.Click(Panel + "TaskPanel/MidPart/Achievement/ScrollParent/1/PickBtn"));
            game.RunUntil(s => !s.Contains("PickBtn"));
            // Claimed achievements are kept as string ids.
            Assert.Contains("1", account.AchievementsClaimed);
        }
    }

    // The main base's upgrade ends while the task panel is open on its main-task tab: the task and the achievement it
    // completes are counted on the tabs and, once the task is claimed and the panel closed, the achievement on the HUD's button.
    [Fact]
    public void JobsPlayerTaskBadgesCountWhatWaits()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("badger", "secret");
            // Task 2 is the main base upgrade, so the work below ending completes it.
            account.TaskId = 2;
            // The main base's work started 45 seconds ago and lasts 60, so it ends about 15
            // seconds in, while the task panel is open.
            account.Works[account.Buildings[0].Uid] = new[] { DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 45, 60L };
            game.LoginToCity("badger");
            // The captured log is checked at the end for any exception text raised along the way.
            System.IO.StringWriter log = game.GameLog();
            Assert.True(game.Click(GameSession.InfoPanel + "/Btn7"));
            game.RunUntil(s => s.Contains("lbl_name \"升级主基地\""));
            // Up to 1500 steps are allowed for the work to end and for the achievement tab's badge
            // to read 1.
            game.RunUntil(s => game.Label(Panel + "TaskPanel/LeftPart/AchievementBtn/Count/TipCount(Clone)/Label") == "1", 1500);
            Assert.Equal("1", game.Label(Panel + "TaskPanel/LeftPart/MainTaskBtn/Count/TipCount(Clone)/Label"));
            Assert.True(game.Click(Panel + "TaskPanel/MidPart/MainTask/btn_get"));
            // The wait watches TaskId reaching 3 on the server rather than the screen.
            game.RunUntil(s => account.TaskId == 3);
            Assert.True(game.Click(Panel + "TaskPanel/RightPart/CloseBtn"));
            game.RunUntil(s => s.Contains("Btn7"));
            // Once the task is claimed, only the achievement still waits, so the HUD button's
            // count is 1.
            Assert.Equal("1", game.Label(GameSession.InfoPanel + "/Btn7/NewCount/Label"));
            Assert.DoesNotContain("Exception", log.ToString());
        }
    }

    // The HUD's build queue → its VIP slot lists the VIP card → a tap on the card shows its name and text, kept
    // through another view's refresh; a tap outside closes it.
    [Fact]
    public void JobsPlayerTheQueuesVipSlotShowsItsItemsInfo()
    {
        using (GameSession game = new GameSession())
        {
            // a marine's training ends while the item is shown: the army's update refreshes the other views
            Account account = game.Server.CreateAccount("queuer", "secret");
            // The second building's queue holds one lot of a single s001 that started 5 seconds
            // ago, so it finishes while the item info is open.
            account.Training[account.Buildings[1].Uid] = new TrainQueue { Start = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 5, Lots = { new object[] { "s001", 1 } } };
            game.LoginToCity("queuer");
            System.IO.StringWriter log = game.GameLog();
            string queue = Panel + "BuildingQueuePanel/BuildingQueueView(Clone)/";
            game.Click(GameSession.InfoPanel + "/BuildingQueue");
            // queue_vip3 is the VIP slot; once lbl_use is drawn, item 0 of its grid is the VIP
            // card.
            game.RunUntil(s => s.Contains("queue_vip3"));
            game.Click(queue + "queue_vip3");
            game.RunUntil(s => s.Contains("lbl_use"));
            game.Click(queue + "scroll/grid_queue/0/item");
            game.RunUntil(s => s.Contains("ItemInfoPanel"));
            Assert.Equal("VIP时效卡", game.Label(Panel + "ItemInfoPanel/ItemInfoPanel(Clone)/lbl_name"));
            Assert.Equal("获得1天VIP。", game.Label(Panel + "ItemInfoPanel/ItemInfoPanel(Clone)/lbl_desc"));
            // The 1/20 count means the marine has joined the army and the other views have
            // refreshed. The info panel must still show the card after that.
            game.RunUntil(s => s.Contains("\"1/20\""), 1500);
            game.Settle();
            Assert.Equal("VIP时效卡", game.Label(Panel + "ItemInfoPanel/ItemInfoPanel(Clone)/lbl_name"));
            Assert.DoesNotContain("Exception", log.ToString());
            // a tap outside the item closes it
            Assert.True(game.Click(Panel + "ItemInfoPanel/ItemInfoPanel(Clone)/collider"));
            game.RunUntil(s => !s.Contains("ItemInfoPanel(Clone)"));
        }
    }

    [Fact]
    public void JobsPlayerVipLevelFromPointsAndItsGiftIsBought()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("vipper");
            Account account = game.Server.FindAccount("vipper");
            // VIP points are bought for gold under the cash shop's VIP tab
            Assert.True(game.Click(GameSession.InfoPanel + "/Btn4"));
            game.RunUntil(s => s.Contains("ResourceSupplyBtn"));
            Assert.True(game.Click(Panel + "LoginActivityPanel/WelfareCenter/ResourceSupplyBtn"));
            game.RunUntil(s => s.Contains("VIPBtn"));
            // The VIP tab lists c501, which sells VIP points for gold after a confirm alert.
            Assert.True(game.Click(Panel + "CashShopPanel/MidPart/VIPBtn"));
            game.RunUntil(s => s.Contains("c501"));
            Assert.True(game.Click(Panel + "CashShopPanel/MidPart/ContentLists/ScrollParent/c501/Front/GetBtn"));
            game.RunUntil(s => s.Contains("AlertDialog"));
            Assert.True(game.Click("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/BtSure"));
            game.RunUntil(s => s.Contains("购买成功"));
            // The shop is closed first so that the HUD's VIP button can be tapped.
            Assert.True(game.Click(Panel + "CashShopPanel/MidPart/CloseBtn"));
            game.Settle();
            Assert.True(game.Click(GameSession.InfoPanel + "/UserInfo/VipBtn"));
            string vip = Panel + "VipMainPanel/";
            string screen = game.RunUntil(s => s.Contains("lbl_cur_point"));
            // The points bought reach VIP1, and 400 more points are needed for the next level.
            Assert.Equal("VIP1", game.Label(vip + "VipPrivilegeView(Clone)/lbl_level"));
            Assert.Equal("还需积分:400", game.Label(vip + "VipPrivilegeView(Clone)/lbl_next_point"));
            Assert.True(game.Click(vip + "VipMainView(Clone)/tab_gift"));
            game.RunUntil(s => s.Contains("grid_item"));
            // The first gift in the list opens a preview, and its button asks for confirmation
            // before buying.
            Assert.True(game.Click(vip + "VipGiftView(Clone)/scroll_item/grid_item/0/btn"));
            game.RunUntil(s => s.Contains("btn_touch"));
            Assert.True(game.Click(Panel + "VipPreviewPanel/VipPreviewView(Clone)/btn_touch"));
            game.RunUntil(s => s.Contains("AlertDialog"));
            Assert.True(game.Click("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/BtSure"));
            screen = game.RunUntil(s => s.Contains("购买礼包成功"));
            Assert.Contains("购买礼包成功", screen);
            // From 500 starting gold, the points and the gift together cost 60.
            Assert.Equal(440, account.Resources["gold"]);
            Assert.Equal(7, account.Items["1001"]);
        }
    }

    [Fact]
    public void JobsPlayerActivitiesShowTheAccountsState()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("lucky");
            Assert.True(game.Click(GameSession.InfoPanel + "/Btn4"));
            game.RunUntil(s => s.Contains("登入有礼"));
            // Activity 1 is the login lottery, which is drawn on the notice UI root rather than
            // the main stretch panel.
            Assert.True(game.Click(Panel + "LoginActivityPanel/Normal/Activity/1"));
            string lottery = "/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel/LoginReward/";
            game.RunUntil(s => s.Contains("RewardBt"));
            Assert.True(game.Click(lottery + "RewardBt"));
            game.RunUntil(s => s.Contains("GetItBt"));
            Assert.True(game.Click(lottery + "BaoCang/GetItBt"));
            game.RunUntil(s => !s.Contains("GetItBt"));
            Account account = game.Server.FindAccount("lucky");
            // The lottery records today as the day it was taken.
            Assert.Equal(DateTime.Today, account.LotteryTaken);
            // As in the streak test, only the sum of the three resources is bounded.
            Assert.True(account.Resources["cash"] + account.Resources["mine"] + account.Resources["gold"] > 10500);

            // the charge rewards show what was charged (nothing: no order is ever paid)
            Assert.True(game.Click(GameSession.InfoPanel + "/Btn4"));
            game.RunUntil(s => s.Contains("ChargeRewardsBtn"));
            Assert.True(game.Click(Panel + "LoginActivityPanel/WelfareCenter/ChargeRewardsBtn"));
            game.RunUntil(s => s.Contains("累计充值: "));
            // The total charged reads 0, so picking reward 1 is refused with a message.
            Assert.Equal("累计充值: [FF0000]0[-]军费", game.Label(Panel + "ChargeRewardsPanel/ChargeCount/Count"));
            Assert.True(game.Click(Panel + "ChargeRewardsPanel/ContentLists/ScrollParent/1/PickBtn"));
            Assert.Contains("充值数额不够", game.RunUntil(s => s.Contains("充值数额不够")));
            Assert.True(game.Click(Panel + "ChargeRewardsPanel/CloseBtn"));
            game.Settle();

            // the starcraft fund is bought with gold from VIP 2
            Assert.True(game.Click(GameSession.InfoPanel + "/Btn4"));
            game.RunUntil(s => s.Contains("WelfareCenter"));
            Assert.True(game.Click(Panel + "LoginActivityPanel/WelfareCenter/ChargeBtn"));
            // The fund panel is ready once its 200 price label is drawn.
            game.RunUntil(s => s.Contains("Fund \"200\""));
            Assert.True(game.Click(Panel + "StarcraftFundPanel/Buttons/PurchaseFund"));
            // A fresh account is below VIP 2, so the purchase is refused with this message.
            Assert.Contains("需达到VIP等级2才能购买[-]", game.RunUntil(s => s.Contains("需达到VIP等级2才能购买[-]")));
        }
    }

    [Fact]
    public void JobsPlayerSevenDaysEventGivesTheDaysReward()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("weekly");
            Assert.True(game.Click(GameSession.InfoPanel + "/Btn4"));
            game.RunUntil(s => s.Contains("七日活动"));
            // the top row brings the tapped activity to its middle, a second tap opens it
            Assert.True(game.Click(Panel + "LoginActivityPanel/Top/Activity/10"));
            game.Settle();
            Assert.True(game.Click(Panel + "LoginActivityPanel/Top/Activity/10"));
            game.RunUntil(s => s.Contains("每日签到1次"));
            // The first day's task 1 asks for one sign-in, and it reads 0/1 until the sign-in
            // below.
            Assert.Equal("0/1", game.Label(Panel + "SevenDaysPanel/Tasks/Items/Item 1/Progress/Label"));
            // Go leads straight to the sign-in calendar.
            Assert.True(game.Click(Panel + "SevenDaysPanel/Tasks/Items/Item 1/Go"));
            game.RunUntil(s => s.Contains("CountLabel"));
            Assert.True(game.Click(Panel + "LoginSignedReward/Grid/1"));
            game.RunUntil(s => s.Contains("[00ff00]1[-]"));
            // closing the sign-in goes back to the activity panel
            Assert.True(game.Click(Panel + "LoginSignedReward/CloseBt"));
            game.RunUntil(s => s.Contains("七日活动"));
            // The panel is reopened with the same two taps. The wait needs 1/1 shown and no 0/1
            // left, so a stale list does not pass.
            Assert.True(game.Click(Panel + "LoginActivityPanel/Top/Activity/10"));
            game.Settle();
            Assert.True(game.Click(Panel + "LoginActivityPanel/Top/Activity/10"));
            game.RunUntil(s => s.Contains("\"1/1\"") && !s.Contains("\"0/1\""));
            // Gold is read just before picking, so the check isolates the day's reward of 50.
            long gold = game.Server.FindAccount("weekly").Resources["gold"];
            Assert.True(game.Click(Panel + "SevenDaysPanel/Pick"));
            game.RunUntil(s => s.Contains("已 领"));
            Assert.Equal(gold + 50, game.Server.FindAccount("weekly").Resources["gold"]);
        }
    }

    [Fact]
    public void JobsPlayerDiscountSalePackIsBoughtAtTheDrawnDiscount()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("bargain");
            Assert.True(game.Click(GameSession.InfoPanel + "/Btn4"));
            game.RunUntil(s => s.Contains("DiscountSaleBtn"));
            Assert.True(game.Click(Panel + "LoginActivityPanel/DaliyActivities/DiscountSaleBtn"));
            game.RunUntil(s => s.Contains("DrawBtn"));
            // the first tap starts the roll, the second stops it on the discount drawn
            Assert.True(game.Click(Panel + "DiscountSalePanel/DrawDiscount/DrawBtn"));
            game.Settle();
            Assert.True(game.Click(Panel + "DiscountSalePanel/DrawDiscount/DrawBtn"));
            game.RunUntil(s => s.Contains("NowPrice"));
            Account account = game.Server.FindAccount("bargain");
            // The drawn discount is stored on the account as SaleOff, and the price shown is
            // SaleOff × 10; for example, SaleOff 3 shows 30.
            Assert.Equal((account.SaleOff * 10).ToString(), game.Label(Panel + "DiscountSalePanel/BuyGoods/Marks/NowPrice"));
            long gold = account.Resources["gold"];
            Assert.True(game.Click(Panel + "DiscountSalePanel/BuyGoods/BuyBtn"));
            // The wait ends once the purchase counter reads 1/10.
            game.RunUntil(s => s.Contains("\"1/10\""));
            // Gold drops by exactly the price shown; with SaleOff 3, 500 becomes 470.
            Assert.Equal(gold - account.SaleOff * 10, account.Resources["gold"]);
        }
    }

    /// <summary>A new account that has used the given gold today opens the single-day consume page.</summary>
    static Account OpenSingleDayConsume(GameSession game, string player, int goldUsed)
    {
        Account account = game.Server.CreateAccount(player, "secret");
        // With the gold-used day set to today, the GoldUsed amount is what the page shows as
        // today's spending.
        account.GoldUsedDay = DateTime.Today;
        account.GoldUsed = goldUsed;
        game.LoginToCity(player);
        Assert.True(game.Click(GameSession.InfoPanel + "/Btn4"));
        game.RunUntil(s => s.Contains("单日消耗"));
        // Activity 24 sits on the top row, so it is tapped once to bring it to the middle and
        // again to open it.
        Assert.True(game.Click(Panel + "LoginActivityPanel/Top/Activity/24"));
        game.Settle();
        Assert.True(game.Click(Panel + "LoginActivityPanel/Top/Activity/24"));
        // The page is ready once its text about rounds of card flips is drawn.
        game.RunUntil(s => s.Contains("轮翻牌机会"));
        return account;
    }

    [Fact]
    public void JobsPlayerSingleDayConsumeRoundGivesThreeCards()
    {
        using (GameSession game = new GameSession())
        {
            Account account = OpenSingleDayConsume(game, "spender", 100);
            // Progress shows today's 100 gold against the page's 30000 target.
            Assert.Equal("100/30000", game.Label(Panel + "SingleDayConsume/TotalCount"));
            long before = account.Resources["cash"] + account.Resources["mine"] + account.Resources["gold"];
            // Three picked cards make up one round.
            foreach (string card in new[] { "Card_0", "Card_4", "Card_8" })
                Assert.True(game.Click(Panel + "SingleDayConsume/Cards/" + card));
            // The round ends with the last reward shown and its congratulation text.
            Assert.Contains("恭喜您获得", game.RunUntil(s => s.Contains("LastReward")));
            Assert.Equal(1, account.ConsumeRounds);
            // The round pays into cash, mine or gold, so their sum must rise.
            Assert.True(account.Resources["cash"] + account.Resources["mine"] + account.Resources["gold"] > before);
        }
    }

    [Fact]
    public void JobsPlayerSingleDayConsumeTapWhileTheCardsFlipSpendsNoRound()
    {
        using (GameSession game = new GameSession())
        {
            // gold used for two rounds; a fourth tap lands while the three picked cards turn
            Account account = OpenSingleDayConsume(game, "tapper", 1000);
            foreach (string card in new[] { "Card_0", "Card_4", "Card_8", "Card_2" })
                Assert.True(game.Click(Panel + "SingleDayConsume/Cards/" + card));
            game.RunUntil(s => s.Contains("LastReward"));
            // Settle lets any effect of the fourth tap play out before the round count is read.
            // The count stays 1 even though the gold would pay for two rounds.
            game.Settle();
            Assert.Equal(1, account.ConsumeRounds);
        }
    }

    [Fact]
    public void JobsPlayerSuperSoldierIsTrainedFromItsCards()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("collector", "secret");
            // The account holds one of each of the nine cards before training.
            account.SuperCards = new[] { 1, 1, 1, 1, 1, 1, 1, 1, 1 };
            game.LoginToCity("collector");
            Assert.True(game.Click(GameSession.InfoPanel + "/Btn4"));
            // The hub is ready once the super soldier entry is drawn.
            game.RunUntil(s => s.Contains("超级兵"));
            // two taps bring it to the top row's middle, the third opens it
            for (int i = 0; i < 3; i++)
            {
                Assert.True(game.Click(Panel + "LoginActivityPanel/Top/Activity/7"));
                game.Settle();
            }
            // The new soldier is appended, so it sits at the index of the old count.
            int soldiers = account.Soldiers.Count;
            Assert.True(game.Click(Panel + "UniversSuperSoldier/TrainBtn"));
            game.Settle();
            Assert.Equal(soldiers + 1, account.Soldiers.Count);
            Assert.Equal("s007", account.Soldiers[soldiers].Type);
            // Training spends every card, leaving all nine at 0.
            Assert.All(account.SuperCards, n => Assert.Equal(0, n));
        }
    }

    [Fact]
    public void JobsPlayerMonthCardOrderStaysUnpaid()
    {
        using (GameSession game = new GameSession())
        {
            Account account = game.Server.CreateAccount("carduser", "secret");
            // The balance is set to 3000 so that any gold charged for the card would show.
            account.Resources["gold"] = 3000;
            game.LoginToCity("carduser");
            Assert.True(game.Click(GameSession.InfoPanel + "/Btn4"));
            game.RunUntil(s => s.Contains("月卡"));
            // Activity 14 is the month card page, ready once its charge button and end time are
            // drawn.
            Assert.True(game.Click(Panel + "LoginActivityPanel/Normal/Activity/14"));
            string screen = game.RunUntil(s => s.Contains("ChargeBtn") && s.Contains("EndTime"));
            Assert.True(game.Click(Panel + "MonthCardPanel/MonthCardPanel/ChargeBtn"));
            game.RunUntil(s => s.Contains("quding"));
            // Confirming records order a007 on the server as unpaid.
            Assert.True(game.Click(Panel + "MonthCardPanel/MonthCardPanel/Confirm/quding/yes"));
            // Sixty steps give the order time to change, and it stays unpaid.
            game.RunUntil(s => false, 60);
            Assert.Equal(new[] { "a007" }, account.UnpaidOrders);
            Assert.Equal(3000, account.Resources["gold"]);
            // The charge button is still drawn, so no card became active.
            Assert.Contains("ChargeBtn", game.Screen());
        }
    }

    [Fact]
    public void JobsPlayerNoticesShowAfterLogin()
    {
        using (GameSession game = new GameSession())
        {
            // The notice is registered before login, so it appears on its own after login without
            // any tap.
            game.Server.Notices.Add(new KeyValuePair<string, string>("维护公告", "今晚22点维护。"));
            game.LoginToCity("newsuser");
            string screen = game.RunUntil(s => s.Contains("NoticePanel"));
            // The title and content come from the key and value of the registered pair.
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
            // c201 is the resource entry bought here, confirmed through the alert.
            Assert.True(game.Click(Panel + "CashShopPanel/MidPart/ContentLists/ScrollParent/c201/Front/GetBtn"));
            screen = game.RunUntil(s => s.Contains("AlertDialog"));
            Assert.True(game.Click("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/BtSure"));
            screen = game.RunUntil(s => s.Contains("购买成功"));
            Account account = game.Server.FindAccount("shopplayer");
            // The purchase costs 10 of the 500 gold an account created at login holds.
            Assert.Equal(490, account.Resources["gold"]);
            Assert.Equal(6000, account.Resources["cash"]);
            // The shop's own gold label shows the server's new balance.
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
            // changename opens the nickname panel.
            Assert.True(game.Click(Panel + "AccountInformation/changename"));
            game.RunUntil(s => s.Contains("nicknameinput"));
            // a random name is offered in the input before confirming
            Assert.True(game.Click(Panel + "NickName/changenamerandon"));
            game.RunUntil(s => s.Contains("Label \"指挥官"));
            // Typing replaces the generated name before confirming.
            Assert.True(game.Type(Panel + "NickName/nicknameinput", "StarAdmiral"));
            Assert.True(game.Click(Panel + "NickName/yes"));
            screen = game.RunUntil(s => s.Contains("nickname \"StarAdmiral\""));
            Assert.Contains("nickname \"StarAdmiral\"", screen);
            // The server keeps the new nickname, and the screen shows it in the nickname label.
            Assert.Equal("StarAdmiral", game.Server.FindAccount("nameplayer").Nickname);
            // the next military rank and the dark matter exchange open from the profile
            Assert.True(game.Click(Panel + "AccountInformation/nextlevel"));
            game.RunUntil(s => s.Contains("nextrank"));
            // An account with no merit sees 下士 as its next rank.
            Assert.Equal("下士", game.Label(Panel + "Rank/bg2/nextrank"));
            Assert.True(game.Click(Panel + "AccountInformation/changedark"));
            // Opening the exchange closes the rank panel, so nextrank is gone from the screen.
            Assert.DoesNotContain("nextrank", game.RunUntil(s => s.Contains("ChangeDark")));

            // the military rank opens from the profile's rank mark
            Assert.True(game.Click(Panel + "AccountInformation/MarkInfo"));
            screen = game.RunUntil(s => s.Contains("RankList"));
            // With no merit, the current rank is 列兵, the rank below 下士.
            Assert.Equal("列兵", game.Label(Panel + "RankList/curRank"));
        }
    }

    // At exactly the top rank's merit the rank panel shows that rank, and as the next rank too.
    [Fact]
    public void JobsPlayerRankListAtTheTopRank()
    {
        using (GameSession game = new GameSession())
        {
            // The merit is set on the server before login so the rank panel reads it when first
            // opened.
            game.Server.CreateAccount("topplayer", "secret").Resources["jungong"] = 465600;
            game.LoginToCity("topplayer");
            Assert.True(game.Click(GameSession.InfoPanel + "/PlayerInfoBtn"));
            game.RunUntil(s => s.Contains("AccountInformation"));
            Assert.True(game.Click(Panel + "AccountInformation/MarkInfo"));
            game.RunUntil(s => s.Contains("RankList"));
            Assert.Equal("上将83星", game.Label(Panel + "RankList/curRank"));
            Assert.Equal("上将83星", game.Label(Panel + "RankList/nextRank"));
        }
    }

    [Fact]
    public void JobsPlayerFirstChargeShowsItsRewardAndNeverCompletesAPayment()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("payplayer");
            // The HUD's charge button is labelled 首充 while no charge has been made.
            game.RunUntil(s => s.Contains("Label \"首充\""));
            Assert.Equal("首充", game.Label(GameSession.InfoPanel + "/ChargeBtn/Label"));
            Assert.True(game.Click(GameSession.InfoPanel + "/ChargeBtn"));
            string screen = game.RunUntil(s => s.Contains("FirstChargePanel"));
            // Prize 2 of the first charge shows a quantity of 2500.
            Assert.Equal("x 2500", game.Label(Panel + "FirstChargePanel/Charge/PrizeList/Prize2/Num"));
            Assert.Equal("立即充值", game.Label(Panel + "FirstChargePanel/Charge/FunctionBtn/Label"));
            Assert.True(game.Click(Panel + "FirstChargePanel/Charge/FunctionBtn"));
            // Sixty steps give a payment time to arrive.
            game.RunUntil(s => false, 60);
            Account account = game.Server.FindAccount("payplayer");
            // Gold stays at the starting 500.
            Assert.Equal(500, account.Resources["gold"]);
            // Unlike the month card, this tap records no unpaid order at all.
            Assert.Empty(account.UnpaidOrders);
        }
    }
}
