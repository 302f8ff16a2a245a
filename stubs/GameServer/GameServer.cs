// Stand-in of the game server (the real one is not part of this project). It listens on 127.0.0.1
// only and speaks the client's own protocol: HTTP for the version check, account verify, platform
// verify, server list, device stats and statistics; TCP frames of a 4-byte little-endian length and
// zlib(JSON [id, data]). Each account keeps a small state in memory (resources, buildings, guide
// step); every reply is built from that state and the request.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServerStandIn
{
    public class ServerSettings
    {
        public int HttpPort;
        public int TcpPort;
        public int VersionCode = 1;

        /// <summary>Assets/Resources/Config/Config.txt, found upward from the working directory.</summary>
        public static string FindConfigFile()
        {
            for (DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "Assets", "Resources", "Config", "Config.txt");
                if (File.Exists(path))
                    return path;
            }
            throw new FileNotFoundException("Assets/Resources/Config/Config.txt not found upward from " + Directory.GetCurrentDirectory());
        }

        /// <summary>
        /// The game's settings file (one "name=value" a line) names the HTTP port in its URLs; the TCP
        /// game server, which the server list hands out, listens on the next port.
        /// </summary>
        public static ServerSettings FromConfigFile(string path)
        {
            ServerSettings settings = new ServerSettings();
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                if (line.StartsWith("#") || eq <= 0)
                    continue;
                string name = line.Substring(0, eq).Trim();
                string value = line.Substring(eq + 1).Trim();
                if (name == "umsURL")
                    settings.HttpPort = new Uri(value).Port;
                else if (name == "versionCode")
                    settings.VersionCode = int.Parse(value);
            }
            settings.TcpPort = settings.HttpPort + 1;
            return settings;
        }
    }

    public partial class Account
    {
        public string Name;
        public string Password;
        public int Uid;
        public string Token;
        public string LoginKey;
        public int CgWatched;
        public string GuideStep = "10001";
        public Dictionary<string, long> Resources = new Dictionary<string, long>
        {
            { "cash", 5000 }, { "mine", 5000 }, { "dark", 0 }, { "gold", 500 }, { "exp", 0 },
            { "extra_cash", 0 }, { "extra_mine", 0 }, { "extra_dark", 0 },
        };
        public List<Building> Buildings = new List<Building>();
    }

    public class Building
    {
        public string Uid;
        public string Type;
        public int Level;
        public int X;
        public int Y;
    }

    public partial class GameServer
    {
        readonly ServerSettings settings;
        readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        readonly Dictionary<string, byte[]> replays = new Dictionary<string, byte[]>();
        readonly object gate = new object();
        HttpListener http;
        TcpListener tcp;
        int nextUid = 10001;

        public int HttpPort { get { return settings.HttpPort; } }
        public int TcpPort { get { return settings.TcpPort; } }

        public GameServer(ServerSettings settings)
        {
            this.settings = settings;
            RegisterLogin();
            RegisterPlayer();
            RegisterCity();
            RegisterGalaxy();
            RegisterSocial();
            RegisterArmy();
            RegisterFight();
            RegisterArena();
            RegisterRaid();
            RegisterHud();
            RegisterWeapons();
            RegisterSpace();
        }

        public void Start()
        {
            http = new HttpListener();
            http.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", settings.HttpPort));
            http.Start();
            tcp = new TcpListener(IPAddress.Loopback, settings.TcpPort);
            tcp.Start();
            new Thread(HttpLoop) { IsBackground = true }.Start();
            new Thread(TcpLoop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            http.Stop();
            tcp.Stop();
        }

        static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        // ---------------------------------------------------------------- HTTP

        void HttpLoop()
        {
            while (http.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = http.GetContext(); }
                catch (Exception) { return; }
                try
                {
                    string path = ctx.Request.Url.AbsolutePath;
                    byte[] body = path.StartsWith("/replay/")
                        ? Replay(path.Substring("/replay/".Length), ctx.Request)
                        : Encoding.UTF8.GetBytes(JsonSerializer.Serialize(HandleHttp(path, ReadForm(ctx.Request))));
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                }
                catch (Exception e)
                {
                    Console.WriteLine("http error: " + e.Message);
                    ctx.Response.StatusCode = 500;
                }
                ctx.Response.Close();
            }
        }

        /// <summary>A fight's recorded clip: POST keeps it under its battle id, GET gives it back.</summary>
        byte[] Replay(string battleId, HttpListenerRequest request)
        {
            lock (gate)
            {
                byte[] clip;
                if (request.HttpMethod == "POST")
                {
                    MemoryStream body = new MemoryStream();
                    request.InputStream.CopyTo(body);
                    replays[battleId] = body.ToArray();
                    return new byte[0];
                }
                return replays.TryGetValue(battleId, out clip) ? clip : new byte[0];
            }
        }

        static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            string text = request.Url.Query.TrimStart('?');
            if (request.HasEntityBody)
            {
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    text += "&" + reader.ReadToEnd();
            }
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }

        static string Field(Dictionary<string, string> form, string key)
        {
            string value;
            return form.TryGetValue(key, out value) ? value : "";
        }

        static Dictionary<string, object> Failure(string message)
        {
            return new Dictionary<string, object> { { "result", 0 }, { "message", message } };
        }

        object HandleHttp(string path, Dictionary<string, string> form)
        {
            Console.WriteLine("http {0}", path);
            lock (gate)
            {
                if (path == "/version")
                {
                    return new Dictionary<string, object>
                    {
                        { "version_code", settings.VersionCode }, { "title", "" }, { "msg", "" },
                        { "download", "" }, { "maintenance", "" },
                    };
                }
                if (path == "/ums/verify")
                    return Verify(Field(form, "uname"), Field(form, "passwd"));
                if (path == "/platform/verify")
                    return PlatformVerify(Field(form, "auth_data"));
                if (path == "/server/list")
                    return ServerList(Field(form, "login_key"));
                // device stats and login statistics: accepted and ignored
                return new Dictionary<string, object> { { "result", 1 } };
            }
        }

        object Verify(string name, string password)
        {
            if (name.Length == 0 || password.Length == 0)
                return Failure("账号或密码为空");
            Account account;
            if (!accounts.TryGetValue(name, out account))
            {
                account = NewAccount(name, password);
                accounts[name] = account;
            }
            else if (account.Password != password)
            {
                return Failure("密码错误");
            }
            account.Token = Guid.NewGuid().ToString("N");
            return new Dictionary<string, object>
            {
                { "result", 1 }, { "message", "" },
                { "data", new Dictionary<string, object> { { "token", account.Token }, { "is_new", 0 } } },
            };
        }

        Account NewAccount(string name, string password)
        {
            Account account = new Account { Name = name, Password = password, Uid = nextUid++ };
            account.Buildings.Add(new Building { Uid = account.Uid + "_1", Type = "b1001", Level = 1, X = 20, Y = 20 });
            account.Buildings.Add(new Building { Uid = account.Uid + "_2", Type = "b1007", Level = 1, X = 25, Y = 15 });
            account.Buildings.Add(new Building { Uid = account.Uid + "_3", Type = "b1014", Level = 1, X = 10, Y = 15 });
            account.Buildings.Add(new Building { Uid = account.Uid + "_4", Type = "b3004", Level = 1, X = 4, Y = -46 });
            return account;
        }

        object PlatformVerify(string authData)
        {
            string token = "";
            try { token = JsonDocument.Parse(authData).RootElement.GetProperty("token").GetString(); }
            catch (Exception) { }
            foreach (Account account in accounts.Values)
            {
                if (account.Token != null && account.Token == token)
                {
                    account.LoginKey = Guid.NewGuid().ToString("N");
                    return new Dictionary<string, object>
                    {
                        { "result", 1 }, { "message", "" }, { "is_new", 0 },
                        { "data", new Dictionary<string, object>
                            {
                                { "login_key", account.LoginKey },
                                { "oauth", new Dictionary<string, object> { { "uid", account.Uid.ToString() } } },
                            }
                        },
                    };
                }
            }
            return Failure("token无效");
        }

        object ServerList(string loginKey)
        {
            if (FindByLoginKey(loginKey) == null)
                return Failure("login_key无效");
            return new Dictionary<string, object>
            {
                { "result", 1 }, { "message", "" }, { "last_sid", "" }, { "default_sid", "1" },
                { "data", new List<object>
                    {
                        new Dictionary<string, object>
                        {
                            { "id", 1 }, { "name", "Local" }, { "ip", "127.0.0.1" }, { "port", settings.TcpPort },
                            { "domain", "127.0.0.1" }, { "server_status", 1 }, { "clientInvokeUrl", "" }, { "replayURL", "http://127.0.0.1:" + settings.HttpPort },
                        }
                    }
                },
            };
        }

        Account FindByLoginKey(string loginKey)
        {
            foreach (Account account in accounts.Values)
            {
                if (account.LoginKey != null && account.LoginKey == loginKey)
                    return account;
            }
            return null;
        }

        // ---------------------------------------------------------------- TCP

        void TcpLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = tcp.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => Session(client)) { IsBackground = true }.Start();
            }
        }

        void Session(TcpClient client)
        {
            Account account = null;
            Action<object[]> push = null;
            using (client)
            {
                NetworkStream stream = client.GetStream();
                try
                {
                    byte[] header = new byte[4];
                    while (ReadExactly(stream, header))
                    {
                        byte[] body = new byte[BitConverter.ToInt32(header, 0)];
                        if (!ReadExactly(stream, body))
                            break;
                        JsonElement message = JsonDocument.Parse(Inflate(body)).RootElement;
                        int id = message[0].GetInt32();
                        JsonElement data = message.GetArrayLength() > 1 ? message[1] : default(JsonElement);
                        Console.WriteLine("tcp <- {0}", id);
                        List<object[]> replies;
                        lock (gate)
                        {
                            if (id == 1)
                                account = FindByLoginKey(data[0].GetString());
                            replies = account == null ? new List<object[]>() : Handle(account, id, data);
                            if (id == 1 && account != null)
                                account.Push = push = reply => { lock (stream) Send(stream, reply); };
                        }
                        lock (stream)
                            foreach (object[] reply in replies)
                                Send(stream, reply);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("tcp session ended: " + e.Message);
                }
                // the player is offline once his session ends (unless he has logged in again on another)
                lock (gate)
                    if (account != null && account.Push == push)
                        account.Push = null;
            }
        }

        /// <summary>A request's handler adds the replies it sends back, built from the account's state.</summary>
        delegate void Handler(Account account, JsonElement data, List<object[]> replies);

        readonly Dictionary<int, Handler> handlers = new Dictionary<int, Handler>();

        void RegisterLogin()
        {
            handlers[1] = (account, data, replies) =>
                replies.Add(new object[] { 1, new object[] { account.Uid.ToString(), Now(), 0, account.Token, "normal", "" } });
            handlers[3009] = (account, data, replies) => replies.Add(new object[] { 3009, new object[] { account.CgWatched } });
            handlers[3006] = (account, data, replies) => replies.Add(new object[] { 3006, new object[] { account.GuideStep } });
            handlers[1001] = (account, data, replies) =>
            {
                replies.Add(new object[] { 1001, UserData(account) });
                replies.Add(new object[] { 1067, BuildingList(account) });
            };
            // heartbeat: never answered (id 3 from the server starts a PvE fight)
            handlers[3] = (account, data, replies) => { };
        }

        List<object[]> Handle(Account account, int id, JsonElement data)
        {
            List<object[]> replies = new List<object[]>();
            Handler handler;
            string task = JsonSerializer.Serialize(TaskInfoData(account));
            Dictionary<string, object> achievements = AchievementData(account);
            int[] sevenDays = SevenDaysProgress(account);
            long gold = account.Resources["gold"];
            if (handlers.TryGetValue(id, out handler))
                handler(account, data, replies);
            else
                Console.WriteLine("tcp: request {0} has no handler here", id);
            SendTaskChanges(account, task, achievements, replies);
            SendSevenDaysChanges(account, sevenDays, replies);
            CountGoldUsed(account, gold, replies);
            return replies;
        }

        /// <summary>The state of the account of that name, for a test to read.</summary>
        public Account FindAccount(string name)
        {
            lock (gate)
            {
                Account account;
                return accounts.TryGetValue(name, out account) ? account : null;
            }
        }

        static Dictionary<string, object> UserData(Account account)
        {
            Dictionary<string, object> user = new Dictionary<string, object>();
            foreach (KeyValuePair<string, long> resource in account.Resources)
                user[resource.Key] = resource.Value;
            user["m_city_k"] = account.Buildings[0].Uid;
            user["bldlist"] = account.Buildings.ConvertAll(b => (object)b.Uid);
            return user;
        }

        static List<object> BuildingList(Account account)
        {
            return account.Buildings.ConvertAll(b => (object)new object[]
            {
                b.Uid,
                new Dictionary<string, object> { { "bldtype", b.Type }, { "bldlvl", b.Level }, { "bldcoor", new[] { b.X, b.Y } } },
            });
        }

        // ---------------------------------------------------------------- framing

        static bool ReadExactly(Stream stream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0)
                    return false;
                read += n;
            }
            return true;
        }

        static string Inflate(byte[] body)
        {
            using (ZLibStream z = new ZLibStream(new MemoryStream(body), CompressionMode.Decompress))
            using (StreamReader reader = new StreamReader(z, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        static void Send(Stream stream, object[] message)
        {
            Console.WriteLine("tcp -> {0}", message[0]);
            MemoryStream packed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                byte[] json = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(message));
                z.Write(json, 0, json.Length);
            }
            byte[] body = packed.ToArray();
            stream.Write(BitConverter.GetBytes(body.Length), 0, 4);
            stream.Write(body, 0, body.Length);
        }
    }
}
