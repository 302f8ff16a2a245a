/*
 * Drives the social features end to end through GameSession clients that share one GameServer.
 * Each test seeds accounts directly on the server, logs in, clicks and types along scene paths,
 * and asserts on both screen labels and the server's Account objects. Settle and RunUntil return
 * the screen text that the assertions search, so a click is followed by one of them before its
 * effect is checked. Register and Veteran create accounts through the server's HTTP verify
 * endpoint, and OpenAlliance finds the alliance center by the "_20" uid that Veteran gives it. The
 * "Engine" collection keeps xUnit from running these tests alongside the others in that
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using GameServerStandIn;
using Xunit;

// Jobs 24-26 (alliance, chat, mail) driven from the city as a player drives them.
[Collection("Engine")]
public class JobsSocialTests
{
    /// <summary>
    /// Scene paths of the panels the tests drive; Ground is the build area, which a tap uses to
    /// close an open building menu.
    /// </summary>
    const string Email = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Email";
    const string AlertDialog = "/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog";
    const string Alliance = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel";
    const string ReportInfo = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/BattleReportInfoPanel";
    const string Ground = "/StaticShow/BuildArea";
    const string Chat = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle";
    const string Vanguard = "/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel/AllianceVanguard";

    [Fact]
    public void JobsSocialMailReportAndWelcomeAttachment()
    {
        using (GameSession game = new GameSession())
        {
            // a raid on the player's base while he was away: the report opens at login, its details in the mail's report tab
            Register(game.Server, "alice").Reports.Add(new Dictionary<string, object>
            {
                { "id", 1 }, { "uid", "10099" }, { "name", "raider" }, { "time", DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60 },
                { "win", false }, { "jungong", 12 }, { "soldiers", new object[] { new object[] { "a1001", 3 } } }, { "read", false },
            });
            // The report is put on the account before login, so the report info panel is already
            // up once LoginToCity returns.
            game.LoginToCity("alice");
            // JunGong shows the report's jungong value 12, and the single soldiers entry ("a1001",
            // 3) becomes one grid item whose Count reads "x3".
            Assert.Equal("12", game.Label(ReportInfo + "/Right/JunGong"));
            Assert.Equal("x3", game.Label(ReportInfo + "/Right/Center/Grid/BattleReportInfoItem/Count"));
            game.Click(ReportInfo + "/Right/DetailBt");
            // Settle's returned screen text carries the details page: the raider's name and the
            // defence result that a report with win false produces.
            string reports = game.Settle();
            Assert.Contains("Name \"raider\"", reports);
            Assert.Contains("Result \"[FF0000]防守失败[-]\"", reports);
            // Opening the details flips the stored report's "read" flag on the server, not only on
            // screen.
            Assert.True((bool)game.Server.FindAccount("alice").Reports[0]["read"]);

            // A new Account holds the default starting resources, so it serves as the baseline for
            // what the welcome attachment adds.
            Account fresh = new Account();
            game.Click(Email + "/ClassesBtns/InboxBtn");
            game.Settle();
            // The welcome mail is always inbox item 0 for a new account, which the customer
            // service test also relies on.
            Assert.Equal("欢迎指挥官", game.Label(Email + "/CenterPanel/EmailInbox/ScrollParent/0/Intro"));

            game.Click(Email + "/CenterPanel/EmailInbox/ScrollParent/0");
            string read = game.Settle();
            Assert.Contains("欢迎来到星际战场", game.Label(Email + "/CenterPanel/EmailRead/Content"));
            // The read view lists the attachment, whose count shows as "x1000".
            Assert.Contains("Count \"x1000\"", read);
            game.Click(Email + "/CenterPanel/EmailRead/GetBt");
            game.Settle();
            // Taking the attachment moves the stored welcome mail's status to 2.
            Assert.Equal(2, Convert.ToInt32(game.Server.FindAccount("alice").FindMail("welcome")["status"]));

            game.Click(Email + "/CenterPanel/EmailRead/Back");
            game.Click(Email + "/CloseBtn");
            game.Settle();
            // Expected HUD values: default cash + 1000 on the Mineral label and default gold + 50
            // on the Gold label; the extra 1000 mine is checked on the server account.
            Assert.Equal((fresh.Resources["cash"] + 1000).ToString(), game.Label(GameSession.InfoPanel + "/UserRes/Mineral/Num"));
            Assert.Equal((fresh.Resources["gold"] + 50).ToString(), game.Label(GameSession.InfoPanel + "/UserRes/Gold/Num"));
            Assert.Equal(fresh.Resources["mine"] + 1000, game.Server.FindAccount("alice").Resources["mine"]);
        }
    }

    [Fact]
    public void JobsSocialChatWorldAndLoudspeakerReachAnotherPlayer()
    {
        // Passing alice.Server makes bobby's client talk to the same server, so chat sent by one
        // reaches the other.
        using (GameSession alice = new GameSession())
        using (GameSession bobby = new GameSession(alice.Server))
        {
            alice.LoginToCity("alice");
            bobby.LoginToCity("bobby");
            // Bobby opens chat first so that his world channel list exists when alice's message is
            // pushed to him.
            bobby.Click(GameSession.InfoPanel + "/ChatBtn");
            bobby.Settle();
            alice.Click(GameSession.InfoPanel + "/ChatBtn");
            alice.Settle();
            alice.Type(Chat + "/inputkuang", "hello bobby");
            alice.Click(Chat + "/inputkuang/SubmitBtn");
            alice.Settle();
            // The sender's own line carries the 【您】 tag in place of a nickname.
            Assert.Contains("【您】", alice.Label(Chat + "/ContentLists/WorldScrollParent/Content/RichTextItem0/Label"));
            // Bobby's session has to keep running until the pushed message appears on his screen;
            // his client does not advance while alice's does.
            bobby.RunUntil(s => s.Contains("hello bobby"));
            // The receiver sees nickname, colour tags, a full-width colon and the text, in that
            // order.
            Assert.Contains(alice.Server.FindAccount("alice").Nickname + "[-] [FFD200]：[-][51A3FF]hello bobby", bobby.Label(Chat + "/ContentLists/WorldScrollParent/Content/RichTextItem0/Label"));

            // the loudspeaker costs 10 gold, after the player confirms
            alice.Click(Chat + "/ClassesBtns/LabaBtn");
            alice.Type(Chat + "/inputkuang", "loud news");
            alice.Click(Chat + "/inputkuang/SubmitBtn");
            // The loudspeaker send opens a confirmation dialog, and nothing is charged until
            // BtSure is clicked.
            alice.RunUntil(s => s.Contains("AlertDialog"));
            alice.Click(AlertDialog + "/Main/Content/BtSure");
            alice.Settle();
            // Gold drops from the default by exactly 10 once the loudspeaker is confirmed.
            Assert.Equal(new Account().Resources["gold"] - 10, alice.Server.FindAccount("alice").Resources["gold"]);
            // Loudspeaker lines land in LabaScrollParent, so bobby switches to that tab before
            // waiting.
            bobby.Click(Chat + "/ClassesBtns/LabaBtn");
            bobby.RunUntil(s => s.Contains("loud news"));
            Assert.Contains("loud news", bobby.Label(Chat + "/ContentLists/LabaScrollParent/Content/RichTextItem0/Label"));

            // the sender's HUD shows both lines once chat is closed
            alice.Click(Chat + "/CloseBtn");
            alice.Settle();
            // After closing chat, the HUD's chat button label shows the latest line and the Laba
            // label shows "nickname：text".
            Assert.Contains("loud news", alice.Label(GameSession.InfoPanel + "/ChatBtn/Label"));
            Assert.Equal(alice.Server.FindAccount("alice").Nickname + "：loud news", alice.Label(GameSession.InfoPanel + "/Laba/Label"));
        }
    }

    [Fact]
    public void JobsSocialCustomerServiceQuestionIsAnsweredByMail()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("alice");
            // Btn3 on the info panel opens the mail panel, whose contact tab holds the feedback
            // form.
            game.Click(GameSession.InfoPanel + "/Btn3");
            game.Settle();
            game.Click(Email + "/ClassesBtns/ContactBtn");
            game.Click(Email + "/CenterPanel/Feedback/Reply");
            // Submitting with empty content is refused with a message, and the form stays open.
            Assert.Contains("内容不能为空", game.Settle());
            game.Click(Email + "/CenterPanel/Feedback/MailType");
            // The type drop-down must be opened before its items exist; item 1 is the type checked
            // below.
            Assert.Equal("充值问题", game.Label(Email + "/CenterPanel/Feedback/Drop-down List/1"));
            game.Click(Email + "/CenterPanel/Feedback/Drop-down List/1");
            game.Type(Email + "/CenterPanel/Feedback/Content", "cannot build");
            game.Click(Email + "/CenterPanel/Feedback/Reply");
            game.Settle();
            // The server stores the question with the chosen type as its first field.
            Assert.Equal("充值问题", (string)game.Server.FindAccount("alice").Questions[0][0]);

            game.Click(Email + "/ClassesBtns/InboxBtn");
            game.Settle();
            // The reply mail is inbox item 1, after the welcome mail at item 0.
            game.Click(Email + "/CenterPanel/EmailInbox/ScrollParent/1");
            game.Settle();
            Assert.Equal("客服回复", game.Label(Email + "/CenterPanel/EmailRead/Title"));
            // The reply quotes the player's text wrapped in the [00ff00] colour tag.
            Assert.Contains("[00ff00]cannot build[-]", game.Label(Email + "/CenterPanel/EmailRead/Content"));
        }
    }

    // The activity hub's vanguard event (main base level 2): each trial's list → a player → (the first: the donated squad's
    // dialog) → the trial's fight, won → home; with the three won, the day's supply is taken.
    [Fact]
    public void JobsSocialVanguardTrialsAreFoughtAndTheSupplyTaken()
    {
        using (GameSession game = new GameSession())
        {
            // The target account is stripped to its b1001 building only, so it shows up as
            // "target" in each trial's player list.
            game.Server.CreateAccount("target", "secret").Buildings.RemoveAll(b => b.Type != "b1001");
            Account alice = Veteran(game.Server, "alice");
            // The vanguard event needs main base level 2, and Troops gives alice an army to deploy
            // in each fight.
            alice.Buildings.Find(b => b.Type == "b1001").Level = 2;
            JobsFightTests.Troops(alice, 30);
            // The game log is captured here so the final assertion can check that no exception was
            // logged during the whole run.
            System.IO.StringWriter log = game.GameLog();
            game.LoginToCity("alice");
            // an alliance member: each fight ends in the galaxy, where his alliance info (2028) comes with the login data
            OpenAlliance(game, alice, "btn09");
            game.Click(Alliance + "/MidPart/Alliance List/CreationBtn");
            game.Type(Alliance + "/MidPart/Create Alliance/Inputs/Name", "Starfleet");
            game.Type(Alliance + "/MidPart/Create Alliance/Inputs/QQ", "123456");
            // A military-merit limit of 0 lets the alliance be created without a threshold.
            game.Type(Alliance + "/MidPart/Create Alliance/Inputs/JungongLimit", "0");
            game.Click(Alliance + "/MidPart/Create Alliance/CreateBtn");
            game.Settle();
            game.Click(Alliance + "/RightPart/CloseBtn");
            // The tap on the ground closes the alliance center's building menu before the activity
            // hub is used.
            game.Click(Ground);
            game.Settle();
            // Each pass opens the event, picks trial N, fights the target and returns home;
            // VanguardTrials is indexed from 0, hence trial - 1.
            for (int trial = 1; trial <= 3; trial++)
            {
                OpenVanguard(game);
                game.Click(Vanguard + "/TestPanel/Test" + trial + "/Btn");
                // The trial's list is ready once the target's name appears in it.
                game.RunUntil(s => s.Contains("Name \"target\""));
                game.Click("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/Main/Content2/player1/FightBtn");
                if (trial == 1)
                {
                    // Only the first trial shows the donated squad's dialog, and it gets a larger
                    // RunUntil limit than the default.
                    game.RunUntil(s => s.Contains("战斗精英"), 600);
                    game.Click("/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel/AllianceVanguardGuide/Dialog/Next");
                }
                // The fight scene is up once the target's username shows.
                game.RunUntil(s => s.Contains("username \"target\""));
                JobsFightTests.DeployAndAttack(game, 10);
                // The win screen with its Home button marks the end of the fight.
                game.RunUntil(s => s.Contains("PvpBattleResult") && s.Contains("Home"), 1500);
                // The server records the trial as won (1) before Home is clicked.
                Assert.Equal(1, alice.VanguardTrials[trial - 1]);
                game.Click("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpBattleResult/Button/Win/Home");
                game.RunUntil(s => s.Contains("BackBtn"));
                // Home lands in the galaxy view, and its BackBtn returns to the city.
                game.Click("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/GalaxyPanel/GalaxyPanel/BackBtn");
                // after the first (the donation cleared the list's trial mode) the raid list opens again
                if (trial == 1)
                {
                    game.RunUntil(s => s.Contains("PvpFightChoose"));
                    Assert.True(game.Click("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpFightChoose/Middle/CloseBtn"));
                }
                // Settling here leaves the city idle before the next trial opens the event again.
                game.Settle();
            }

            // Cash is read just before the supply is taken, so the expected value is that snapshot
            // + 1000.
            long cash = alice.Resources["cash"];
            OpenVanguard(game);
            game.Click(Vanguard + "/VanguardPanel/Tabs/Tab2");
            game.Click(Vanguard + "/VanguardPanel/SubPages/SubPage2/BtnToday");
            game.Settle();
            Assert.Equal(cash + 1000, alice.Resources["cash"]);
            // With all three trials won and the supply taken, the event status is 3.
            Assert.Equal(3, alice.VanguardStatus);
            // AllianceId stays -1 for a player outside any alliance (see the kick test), so this
            // confirms the alliance made earlier still holds.
            Assert.NotEqual(-1, alice.AllianceId);
            // the rank tab shows the military rank over the event; closing it brings the event back
            Assert.True(game.Click(Vanguard + "/VanguardPanel/Tabs/Tab3"));
            game.RunUntil(s => s.Contains("RankList"));
            // Click returns whether the node was found, so Assert.True also checks that the rank
            // list's close button exists.
            Assert.True(game.Click("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/RankList/close"));
            game.Settle();
            Assert.NotNull(game.Label(Vanguard + "/VanguardPanel/Values/Jungong"));
            // The log must hold no exception from anything in the run.
            Assert.DoesNotContain("Exception", log.ToString());
        }
    }

    static void OpenVanguard(GameSession game)
    {
        // Btn4 opens the activity hub, whose Activity/18 entry is the vanguard event used by the
        // trials test.
        game.Click(GameSession.InfoPanel + "/Btn4");
        game.RunUntil(s => s.Contains("LoginActivityPanel"));
        game.Click("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginActivityPanel/Normal/Activity/18");
        game.Settle();
    }

    /// <summary>A player who registered earlier (the account verify makes the account).</summary>
    static Account Register(GameServer server, string name)
    {
        // Registering goes through the server's HTTP verify endpoint, which creates the account as
        // a side effect.
        using (HttpClient http = new HttpClient())
        {
            FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> { { "uname", name }, { "passwd", "secret" } });
            // The form carries uname and passwd; .Result blocks until the reply, and
            // EnsureSuccessStatusCode throws on a non-success status, so a failed registration
            // fails the test here instead of as a null account later.
            http.PostAsync("http://127.0.0.1:" + server.HttpPort + "/ums/verify", form).Result.EnsureSuccessStatusCode();
        }
        return server.FindAccount(name);
    }

    /// <summary>A player who registered earlier and has since built an alliance center and gathered minerals.</summary>
    internal static Account Veteran(GameServer server, string name)
    {
        // The b1020 building's uid ends in "_20", the suffix OpenAlliance clicks; 100000 cash
        // covers the 80000 that creating an alliance costs.
        Account account = Register(server, name);
        account.Buildings.Add(new Building { Uid = account.Uid + "_20", Type = "b1020", Level = 1, X = 30, Y = 30 });
        account.Resources["cash"] = 100000;
        return account;
    }

    [Fact]
    public void JobsSocialAllianceCreateRequestApproveCheckinKick()
    {
        // leaving and bobby are both clients of the same account, bobby, used before and after it
        // goes offline.
        using (GameSession alice = new GameSession())
        using (GameSession leaving = new GameSession(alice.Server))
        using (GameSession bobby = new GameSession(alice.Server))
        {
            Account president = Veteran(alice.Server, "alice");
            Account member = Veteran(alice.Server, "bobby");
            alice.LoginToCity("alice");
            OpenAlliance(alice, president, "btn09");
            alice.Click(Alliance + "/MidPart/Alliance List/CreationBtn");
            alice.Type(Alliance + "/MidPart/Create Alliance/Inputs/Name", "Starfleet");
            alice.Type(Alliance + "/MidPart/Create Alliance/Inputs/QQ", "123456");
            alice.Type(Alliance + "/MidPart/Create Alliance/Inputs/JungongLimit", "0");
            alice.Click(Alliance + "/MidPart/Create Alliance/Inputs/Limitation/Right");
            alice.Click(Alliance + "/MidPart/Create Alliance/CreateBtn");
            alice.Settle();
            Assert.Equal("Starfleet", alice.Label(Alliance + "/MidPart/Alliance Info/Name"));
            Assert.Equal("申请加入", alice.Label(Alliance + "/MidPart/Alliance Info/Limitation"));
            // Creating the alliance takes 80000 cash from the 100000 that Veteran set.
            Assert.Equal(100000 - 80000, president.Resources["cash"]);

            // another player finds it in the list and asks to join; the president approves
            leaving.LoginToCity("bobby");
            OpenAlliance(leaving, member, "btn10");
            // A partial name, "fleet", is enough for the search to find "Starfleet".
            leaving.Type(Alliance + "/MidPart/Alliance List/Search/Search Name", "fleet");
            leaving.Click(Alliance + "/MidPart/Alliance List/Search/Search Name/SearchBtn");
            leaving.Settle();
            Assert.Equal("Starfleet", leaving.Label(Alliance + "/MidPart/Alliance List/List/Alliance Item 0/Name"));
            leaving.Click(Alliance + "/MidPart/Alliance List/List/Alliance Item 0");
            leaving.Click(Alliance + "/MidPart/Alliance List Info/Infos/ApplyBtn");
            leaving.Settle();
            // he leaves the game before the answer: the president's member list shows him offline
            leaving.CloseApp();
            // member.Push becomes null once the server sees bobby's connection drop, so the
            // approval below happens while he is offline.
            alice.RunUntil(s => member.Push == null);
            alice.Click(Alliance + "/LeftPart/RequestBtn");
            alice.RunUntil(s => s.Contains("Alliance Request Item 0"));
            Assert.Equal(member.Nickname, alice.Label(Alliance + "/MidPart/Request List/List/Alliance Request Item 0/Name"));
            alice.Click(Alliance + "/MidPart/Request List/List/Alliance Request Item 0/ApproveBtn");
            alice.Click(Alliance + "/LeftPart/InfoBtn");
            // The approve click is only seen to take effect once the member list shows a second
            // item.
            alice.RunUntil(s => s.Contains("Alliance Member Item 1"));
            Assert.Equal(president.AllianceId, member.AllianceId);
            // The offline label is the one shown for a player gone for less than half an hour.
            Assert.Equal("[666666]离线不足半小时[-]", alice.Label(Alliance + "/MidPart/Member List/List/Alliance Member Item 1/Offline"));
            // The member count reads "2/50": the president plus the approved player.
            Assert.Equal("2/50", alice.Label(Alliance + "/MidPart/Alliance Info/Members"));

            // the new member comes back, opens the alliance center, sees his alliance and checks in
            bobby.LoginToCity("bobby");
            // Now that bobby is a member, his menu offers btn11 (his alliance) instead of btn10
            // (the list).
            OpenAlliance(bobby, member, "btn11");
            Assert.Equal("2/50", bobby.Label(Alliance + "/MidPart/Alliance Info/Members"));
            bobby.Click(Alliance + "/LeftPart/EventBtn");
            bobby.Settle();
            bobby.Click(Alliance + "/MidPart/Checkin Panel/CheckinBtn");
            bobby.Settle();
            // After bobby's check-in the count is 1, with him as the only checked-in entry.
            Assert.Equal("1", bobby.Label(Alliance + "/MidPart/Checkin Panel/Count"));
            Assert.Equal(member.Nickname, bobby.Label(Alliance + "/MidPart/Checkin Panel/Checkedin List/List/Alliance Checkin Item 0/Name"));

            // the alliance channel reaches the other member
            // (a tap on the ground closes the alliance center's menu, which hides the chat button)
            bobby.Click(Alliance + "/RightPart/CloseBtn");
            alice.Click(Alliance + "/RightPart/CloseBtn");
            bobby.Click(Ground);
            alice.Click(Ground);
            alice.Settle();
            alice.Click(GameSession.InfoPanel + "/ChatBtn");
            alice.Click(Chat + "/ClassesBtns/LianmengBtn");
            bobby.Click(GameSession.InfoPanel + "/ChatBtn");
            bobby.Click(Chat + "/ClassesBtns/LianmengBtn");
            bobby.Type(Chat + "/inputkuang", "reporting in");
            bobby.Click(Chat + "/inputkuang/SubmitBtn");
            bobby.Settle();
            alice.RunUntil(s => s.Contains("reporting in"));
            // Alliance chat lines show the sender's chosen nickname.
            Assert.Contains(alice.Server.FindAccount("bobby").Nickname, alice.Label(Chat + "/ContentLists/LianmengScrollParent/Content/RichTextItem0/Label")); // the name chosen
            alice.Click(Chat + "/CloseBtn");
            alice.Settle();
            // btn11 reopens alice's own alliance so its member list can be used for the kick.
            OpenAlliance(alice, president, "btn11");

            // the president kicks him out
            alice.Click(Alliance + "/MidPart/Member List/List/Alliance Member Item 1");
            // The kick button belongs to member item 1, which is selected first; the kick then
            // waits for the confirmation dialog.
            alice.Click(Alliance + "/MidPart/Member List/List/Alliance Member Item 1/KickBtn");
            alice.RunUntil(s => s.Contains("AlertDialog"));
            alice.Click(AlertDialog + "/Main/Content/BtSure");
            // The kick is complete once member item 1 is gone from alice's screen.
            alice.RunUntil(s => !s.Contains("Alliance Member Item 1"));
            Assert.Equal(-1, member.AllianceId);
            Assert.Equal("1/50", alice.Label(Alliance + "/MidPart/Alliance Info/Members"));
            // Bobby's chat is still open from the alliance channel step and is closed before the
            // alliance center is tapped.
            bobby.Click(Chat + "/CloseBtn");
            bobby.Settle();
            // Having been kicked, bobby's menu offers btn10 (the list) again.
            OpenAlliance(bobby, member, "btn10");
            bobby.RunUntil(s => s.Contains("Alliance Item 0"));
            // Label returns null for a node that is not on screen, so this checks that no alliance
            // info is shown.
            Assert.Null(bobby.Label(Alliance + "/MidPart/Alliance Info/Name"));
            Assert.Equal("Starfleet", bobby.Label(Alliance + "/MidPart/Alliance List/List/Alliance Item 0/Name"));
        }
    }

    /// <summary>Taps the player's alliance center, then the menu's alliance button (btn09 create, btn10 list, btn11 alliance).</summary>
    internal static void OpenAlliance(GameSession game, Account account, string button)
    {
        // The alliance center is found by the "_20" uid that Veteran adds, so the account passed
        // in must have come from Veteran.
        game.Click("/ScriptContainer/CityBuildingCtrl/" + account.Uid + "_20");
        // The menu appears only after the tap, so the button name is waited for before its Main
        // child is clicked.
        game.RunUntil(s => s.Contains(button));
        game.Click("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/BuildingMenu/Container/" + button + "/Main");
        game.Settle();
    }
}
