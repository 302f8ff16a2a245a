using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using System.Threading;
using GameServerStandIn;

/// <summary>
/// The game as a player starts it: the server stand-in on free loopback ports, the game and host/ loaded
/// on their own (the game keeps its state in statics that only a fresh load clears, as a new start of the
/// player does), the boot scene built by host/, and taps, text and frames passed as host/ passes them.
/// </summary>
public sealed class GameSession : IDisposable
{
    public const string LoginControl = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Login/LoginPanel/LoginControl";
    public const string BeginGame = "/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/ServerListPanel/Default/BeginGameBtn";
    public const string InfoPanel = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel";
    public const string NameConfirm = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ChangeNamePanel/ChangeNamePanel(Clone)/btn_confirm";
    public const string DialogTouch = "/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/DialogPanel(Clone)/BtnTouch";

    public readonly GameServer Server;
    readonly AssemblyLoadContext game = new GameLoad();
    readonly string persistent = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    readonly bool ownsServer;

    public GameSession() : this(null)
    {
    }

    /// <summary>Another player's device on the given server stand-in (a new one when null).</summary>
    public GameSession(GameServer server)
    {
        ownsServer = server == null;
        Server = server ?? new GameServer(new ServerSettings { HttpPort = FreePort(), TcpPort = FreePort() });
        if (ownsServer)
            Server.Start();
        Call("UnityEngine", "UnityEngine.Application", "SetPaths", Assets(), persistent);
        PointConfigAt(Server.HttpPort);
        Call("Host", "Host.BootScene", "Build");
    }

    public void Dispose()
    {
        if (error != null)
            Console.SetError(error);
        if (ownsServer)
            Server.Stop();
        if (Directory.Exists(persistent))
            Directory.Delete(persistent, true);
    }

    /// <summary>Logs in (a new account sees the story first) and runs until the city's HUD shows (the login lottery left for later).</summary>
    public string Login(string name, string password = "secret")
    {
        RunUntil(s => s.Contains("LoginBt"));
        Type(LoginControl + "/Name", name);
        Type(LoginControl + "/Password", password);
        Click(LoginControl + "/LoginBt");
        RunUntil(s => s.Contains("BeginGameBtn"));
        Click(BeginGame);
        RunUntil(s => s.Contains("InfoPanel") && !s.Contains("LoadingPanel"));
        if (!Settle().Contains("欢迎回来"))
            return Screen();
        // the day's welcome opens the login lottery; the player leaves it for later
        Click("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/BtSure");
        RunUntil(s => s.Contains("RewardBt"));
        Click("/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel/LoginReward/CloseBt");
        return Settle();
    }

    /// <summary>Logs in; a new account takes the offered name and taps what each newbie guide step points at, then closes the shop it ends in and taps the ground.</summary>
    public string LoginToCity(string name, string password = "secret")
    {
        if (!Login(name, password).Contains("btn_confirm"))
            return Settle();
        Click(NameConfirm);
        RunUntil(s => s.Contains("点击主基地"));
        Click(DialogTouch);
        RunUntil(s => !s.Contains("BtnTouch"));
        Click("/ScriptContainer/CityBuildingCtrl/" + Server.FindAccount(name).Buildings.Find(b => b.Type == "b1001").Uid);
        RunUntil(s => s.Contains("点击建造按钮"));
        Click(DialogTouch);
        RunUntil(s => !s.Contains("BtnTouch"));
        Click(InfoPanel + "/CreateBtn");
        RunUntil(s => s.Contains("BuildingShopPanel"));
        Click("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/BuildingShopPanel/RightPart/CloseBtn");
        Settle();
        Click("/StaticShow/MainScene");
        return Settle();
    }

    TextWriter error;

    /// <summary>Turns on the game's own log (as host's --log does) and gathers what goes to the error stream (errors, caught exceptions) until the session ends.</summary>
    public StringWriter GameLog()
    {
        Assembly assembly = game.LoadFromAssemblyName(new AssemblyName("Game"));
        Type setting = assembly.GetType("Sword.GameStarterSetting", true);
        object instance = assembly.GetType("Sword.Singleton`1", true).MakeGenericType(setting).GetProperty("Instance").GetValue(null);
        setting.GetField("IsShowLog").SetValue(instance, true);
        StringWriter log = new StringWriter();
        error = error ?? Console.Error;
        Console.SetError(log);
        return log;
    }

    /// <summary>The player closes the app (as a phone ends it): its connection to the server closes; the session is used no more.</summary>
    public void CloseApp()
    {
        Assembly assembly = game.LoadFromAssemblyName(new AssemblyName("Game"));
        object net = assembly.GetType("Sword.SingletonComUpdate`1", true).MakeGenericType(assembly.GetType("Net", true)).GetProperty("Instance").GetValue(null);
        object client = net.GetType().GetField("net", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(net);
        ((Socket)client.GetType().GetField("sock", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(client)).Close();
    }

    /// <summary>Runs frames until the screen stops changing for 30 frames (replies and numbers that count up have arrived).</summary>
    public string Settle()
    {
        string last = null;
        int same = 0;
        return RunUntil(s =>
        {
            same = s == last ? same + 1 : 0;
            last = s;
            return same == 3;
        });
    }

    public bool Click(string path)
    {
        return (bool)Call("Host", "Host.Device", "Click", path);
    }

    public bool Type(string path, string text)
    {
        return (bool)Call("Host", "Host.Device", "Type", path, text);
    }

    public string Screen()
    {
        return (string)Call("Host", "Host.Device", "Screen");
    }

    public object Call(string assembly, string type, string method, params object[] args)
    {
        Type t = game.LoadFromAssemblyName(new AssemblyName(assembly)).GetType(type, true);
        return t.GetMethod(method, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
    }

    public void SetConfig(string field, string value)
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

    /// <summary>The text of the UILabel at the path, or null where there is none.</summary>
    public string Label(string path)
    {
        object go = Call("UnityEngine", "UnityEngine.GameObject", "Find", path);
        if (go == null)
            return null;
        Type label = game.LoadFromAssemblyName(new AssemblyName("Plugins")).GetType("UILabel", true);
        object component = go.GetType().GetMethod("GetComponent", new[] { typeof(Type) }).Invoke(go, new object[] { label });
        return component == null ? null : (string)label.GetProperty("text").GetValue(component);
    }

    /// <summary>Runs frames at the device's pace until the screen passes the check (or the frames run out).</summary>
    public string RunUntil(Func<string, bool> check, int maxFrames = 900)
    {
        string screen = "";
        for (int frame = 1; frame <= maxFrames; frame++)
        {
            Call("UnityEngine", "UnityEngine.EngineLoop", "RunFrame");
            Thread.Sleep(10);
            if (frame % 10 != 0)
                continue;
            screen = Screen();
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

    /// <summary>The repository's Assets folder, wherever the tests are built.</summary>
    static string Assets([CallerFilePath] string source = "")
    {
        return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", "Assets"));
    }

    public static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
