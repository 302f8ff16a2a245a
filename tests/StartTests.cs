using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using System.Threading;
using GameServerStandIn;
using Xunit;

// The start chain, the login and the way into the main city, driven as host/ drives them: the boot
// scene, frames, and taps and text on the login screen, against the server stand-in on free loopback
// ports. The game keeps its state in statics (current scene, views, models) that only a fresh load
// clears, as a new start of the player does, so each test loads the game and host/ on their own.
[Collection("Engine")]
public class StartTests : IDisposable
{
    const string LoginControl = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Login/LoginPanel/LoginControl";
    const string BeginGame = "/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/ServerListPanel/Default/BeginGameBtn";
    const string UserRes = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/UserRes/";

    readonly GameServer server;
    readonly AssemblyLoadContext game = new GameLoad();
    readonly string persistent = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));

    public StartTests()
    {
        server = new GameServer(new ServerSettings { HttpPort = FreePort(), TcpPort = FreePort() });
        server.Start();
        Call("UnityEngine", "UnityEngine.Application", "SetPaths", null, persistent);
        PointConfigAt(server.HttpPort);
        Call("Host", "Host.BootScene", "Build");
    }

    public void Dispose()
    {
        server.Stop();
        if (Directory.Exists(persistent))
            Directory.Delete(persistent, true);
    }

    [Fact]
    public void TheStartChainReachesTheLoginView()
    {
        // The loading screen closes when the chain's last task is done.
        string screen = RunUntil(s => s.Contains("LoginBt") && !s.Contains("LoadingPanel"));
        Assert.DoesNotContain("LoadingPanel", screen);
        Assert.Contains("LoginControl\n", screen);
        Assert.Contains("Name\n", screen);
        Assert.Contains("Password\n", screen);
    }

    [Fact]
    public void LoggingInReachesTheHudWithTheServersResources()
    {
        RunUntil(s => s.Contains("LoginBt"));
        Call("Host", "Host.Device", "Type", LoginControl + "/Name", "alice");
        Call("Host", "Host.Device", "Type", LoginControl + "/Password", "secret");
        Call("Host", "Host.Device", "Click", LoginControl + "/LoginBt");
        RunUntil(s => s.Contains("BeginGameBtn"));
        Call("Host", "Host.Device", "Click", BeginGame);

        Account fresh = new Account();
        RunUntil(s => s.Contains("InfoPanel") && Label(UserRes + "Gas/Num") == fresh.Resources["mine"].ToString());
        Assert.Equal(fresh.Resources["cash"].ToString(), Label(UserRes + "Mineral/Num"));
        Assert.Equal(fresh.Resources["dark"].ToString(), Label(UserRes + "DarkMatter/Num"));
        Assert.Equal(fresh.Resources["gold"].ToString(), Label(UserRes + "Gold/Num"));
    }

    [Fact]
    public void AnEmptyPasswordShowsTheGamesMessageAndSendsNothing()
    {
        TcpListener verify = new TcpListener(IPAddress.Loopback, 0);
        verify.Start();
        SetConfig("umsURL", "http://127.0.0.1:" + ((IPEndPoint)verify.LocalEndpoint).Port + "/ums/verify");
        RunUntil(s => s.Contains("LoginBt"));
        Call("Host", "Host.Device", "Type", LoginControl + "/Name", "alice");
        Call("Host", "Host.Device", "Type", LoginControl + "/Password", "");
        Call("Host", "Host.Device", "Click", LoginControl + "/LoginBt");

        string screen = RunUntil(s => s.Contains("AlertDialog"));
        Assert.Contains("Msg \"请输入密码！\"", screen);
        RunUntil(s => false, 30);
        Assert.False(verify.Pending());
        verify.Stop();
    }

    object Call(string assembly, string type, string method, params object[] args)
    {
        Type t = game.LoadFromAssemblyName(new AssemblyName(assembly)).GetType(type, true);
        return t.GetMethod(method, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
    }

    void SetConfig(string field, string value)
    {
        Type config = game.LoadFromAssemblyName(new AssemblyName("Game")).GetType("Config", true);
        config.GetField(field).SetValue(null, value);
    }

    /// <summary>Every URL setting of the game's Config names the stand-in's HTTP port instead of Config.txt's.</summary>
    void PointConfigAt(int port)
    {
        Type config = game.LoadFromAssemblyName(new AssemblyName("Game")).GetType("Config", true);
        foreach (FieldInfo field in config.GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            if (field.FieldType == typeof(string) && field.Name.Contains("URL"))
                field.SetValue(null, Regex.Replace((string)field.GetValue(null), @"127\.0\.0\.1:\d+", "127.0.0.1:" + port));
        }
    }

    string Label(string path)
    {
        object go = Call("UnityEngine", "UnityEngine.GameObject", "Find", path);
        if (go == null)
            return null;
        Type label = game.LoadFromAssemblyName(new AssemblyName("Plugins")).GetType("UILabel", true);
        object component = go.GetType().GetMethod("GetComponent", new[] { typeof(Type) }).Invoke(go, new object[] { label });
        return (string)label.GetProperty("text").GetValue(component);
    }

    /// <summary>Runs frames at the device's pace until the screen passes the check (or the frames run out).</summary>
    string RunUntil(Func<string, bool> check, int maxFrames = 900)
    {
        string screen = "";
        for (int frame = 1; frame <= maxFrames; frame++)
        {
            Call("UnityEngine", "UnityEngine.EngineLoop", "RunFrame");
            Thread.Sleep(10);
            if (frame % 10 != 0)
                continue;
            screen = (string)Call("Host", "Host.Device", "Screen");
            if (check(screen))
                return screen;
        }
        return screen;
    }

    /// <summary>Loads the game, host/ and the stand-ins (with the packages they use) from the test's folder.</summary>
    sealed class GameLoad : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return name.Name.StartsWith("System.") || !File.Exists(path) ? null : LoadFromAssemblyPath(path);
        }
    }

    static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
