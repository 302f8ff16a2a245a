/*
 * Each test logs a fresh player into the city, opens one HUD button and reads the resulting panel
 * back through labels in the rendered UI tree. Where the panel changes state, the test also checks
 * the server account or the client store. OpenBar is the shared path for buttons on the foldable
 * bar: it unfolds the bar, retries the click until the button exists, and returns the settled
 * screen.
 */
using GameServerStandIn;
using Xunit;

// The HUD's button bar: ranking, troop overview and settings.
[Collection("Engine")]
public class JobsHudTests
{
    const string Panels = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/";

    static string OpenBar(GameSession game, string button)
    {
        game.Click(GameSession.InfoPanel + "/MainCtrlBtn");
        // The click inside the predicate returns false until the bar has unfolded far enough for
        // the button to exist. It is therefore retried on each step, for at most 100 steps.
        game.RunUntil(s => game.Click(GameSession.InfoPanel + "/Horizontal/" + button), 100);
        // Settle lets the opened panel finish drawing before the caller reads labels from it.
        return game.Settle();
    }

    // HUD rank → the ranking screen lists every account by military merit, the player's own rank below.
    [Fact]
    public void TheRankButtonListsAllAccountsByMerit()
    {
        using (GameSession game = new GameSession())
        {
            Account general = game.Server.CreateAccount("general", "secret");
            // Only the general has merit, 500, so he heads the list. The player who logs in next
            // has none and lands in row 1.
            general.Resources["jungong"] = 500;
            general.Nickname = "Patton";
            game.LoginToCity("private");
            OpenBar(game, "Btn5");
            string list = Panels + "RankingPanel/MidPart/MilitaryList/";
            Assert.Equal("Patton", game.Label(list + "ScrollParent/0/Label1"));
            Assert.Equal("500", game.Label(list + "ScrollParent/0/Label3"));
            Assert.Equal(game.Server.FindAccount("private").Nickname, game.Label(list + "ScrollParent/1/Label1")); // the name the guide gave him
            // Two accounts exist, and the general's 500 merit outranks the player's, so the
            // player's own rank reads 2.
            Assert.Equal("2", game.Label(list + "SelfInfo/Labels/Rank"));
        }
    }

    // HUD strategy button → the strategy panel; its close button closes it.
    [Fact]
    public void TheStrategyButtonOpensTheStrategyPanel()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("reader");
            game.Click(GameSession.InfoPanel + "/StrategyBtn");
            // The panel's content, not its name, shows that it opened. After closing, the panel's
            // name must be gone from the whole screen.
            Assert.Contains("ScrollCamera", game.Settle());
            game.Click(Panels + "StrategyPanel/CloseBtn");
            Assert.DoesNotContain("StrategyPanel", game.Settle());
        }
    }

    // HUD troop overview → the panel counts the player's soldiers by type.
    [Fact]
    public void TheReviewButtonShowsTheTroops()
    {
        using (GameSession game = new GameSession())
        {
            Account player = game.Server.CreateAccount("captain", "secret");
            // The building is placed as Uid plus "_2", so tests can tap it by a known path.
            player.Buildings.Add(new Building { Uid = player.Uid + "_2", Type = "b1010", Level = 1, X = 30, Y = 20 });
            // Three s001 soldiers in slot 1 give the overview something to count.
            for (int i = 0; i < 3; i++)
                player.Soldiers.Add(new GameServerStandIn.Soldier { Id = "m" + i, Type = "s001", Level = 1, Hp = 60, Slot = 1 });
            game.LoginToCity("captain");
            // Waiting for the 3/20 count makes sure the three soldiers have reached the client
            // before the overview opens.
            game.RunUntil(s => s.Contains("\"3/20\""));
            OpenBar(game, "Btn8");
            string item = Panels + "TroopReviewPanel/SoldierList/ScrollParent/TroopItem0/Item0/";
            Assert.Equal("陆战队员", game.Label(item + "Title/Name"));
            Assert.Equal("3", game.Label(item + "Got/Num"));
        }
    }

    // HUD settings → music switched off → closing the panel stores it.
    [Fact]
    public void MusicSwitchedOffInSettingsIsStored()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("listener");
            OpenBar(game, "Btn1");
            // The account label shows the numeric Uid as text, not the nickname.
            Assert.Equal(game.Server.FindAccount("listener").Uid.ToString(), game.Label(Panels + "SettingsPanel/Account/Name"));
            game.Click(Panels + "SettingsPanel/BgAudio/Btn");
            game.Click(Panels + "SettingsPanel/CloseBtn");
            Assert.DoesNotContain("SettingsPanel", game.Settle());
            // The volume is read back from the client's own store as a float; 0 means the switch
            // took effect when the panel closed.
            Assert.Equal(0f, game.Call("Game", "ClientStore", "GetBgAudioVolume"));
        }
    }
}
