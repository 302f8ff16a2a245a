/*
 * Checks the game's start through GameSession: the start chain ending at the login view, a login
 * landing on the city HUD with the server's starting resources, and an empty password being
 * refused on the client. The last test points the verify URL at a local listener that never
 * answers and checks that no connection reached it.
 */
using System.Net;
using System.Net.Sockets;
using GameServerStandIn;
using Xunit;

// The start chain, the login and the way into the main city, driven as host/ drives them.
[Collection("Engine")]
public class StartTests
{
    /// <summary>
    /// HUD resource labels, each read through its Num child.
    /// </summary>
    const string UserRes = GameSession.InfoPanel + "/UserRes/";

    [Fact]
    public void TheStartChainReachesTheLoginView()
    {
        using (GameSession game = new GameSession())
        {
            // The loading screen closes when the chain's last task is done.
            string screen = game.RunUntil(s => s.Contains("LoginBt") && !s.Contains("LoadingPanel"));
            Assert.DoesNotContain("LoadingPanel", screen);
            // The trailing newline matches the node name exactly, not as the start of a longer
            // name.
            Assert.Contains("LoginControl\n", screen);
            Assert.Contains("Name\n", screen);
            Assert.Contains("Password\n", screen);
        }
    }

    [Fact]
    public void LoggingInReachesTheHudWithTheServersResources()
    {
        using (GameSession game = new GameSession())
        {
            game.LoginToCity("alice");
            Account fresh = new Account();
            // The HUD names differ from the resource keys: Gas shows "mine" and Mineral shows
            // "cash".
            Assert.Equal(fresh.Resources["mine"].ToString(), game.Label(UserRes + "Gas/Num"));
            Assert.Equal(fresh.Resources["cash"].ToString(), game.Label(UserRes + "Mineral/Num"));
            Assert.Equal(fresh.Resources["dark"].ToString(), game.Label(UserRes + "DarkMatter/Num"));
            Assert.Equal(fresh.Resources["gold"].ToString(), game.Label(UserRes + "Gold/Num"));
        }
    }

    [Fact]
    public void AnEmptyPasswordShowsTheGamesMessageAndSendsNothing()
    {
        using (GameSession game = new GameSession())
        {
            // Port 0 makes the system pick a free port, and the listener never accepts, so any
            // login attempt would only show up as a pending connection.
            TcpListener verify = new TcpListener(IPAddress.Loopback, 0);
            verify.Start();
            game.SetConfig("umsURL", "http://127.0.0.1:" + ((IPEndPoint)verify.LocalEndpoint).Port + "/ums/verify");
            game.RunUntil(s => s.Contains("LoginBt"));
            game.Type(GameSession.LoginControl + "/Name", "alice");
            game.Type(GameSession.LoginControl + "/Password", "");
            game.Click(GameSession.LoginControl + "/LoginBt");

            string screen = game.RunUntil(s => s.Contains("AlertDialog"));
            Assert.Contains("Msg \"请输入密码！\"", screen);
            // A predicate that is never true makes the session run to its limit, giving a wrongly
            // sent request time to reach the listener before Pending is checked.
            game.RunUntil(s => false, 30);
            Assert.False(verify.Pending());
            verify.Stop();
        }
    }
}
