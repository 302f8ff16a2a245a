/*
 * Drives the login server-selection panel from the server-list response. Open parses the response
 * into a table keyed by server id and picks the server to show. The panel has two views. The
 * "Default" view shows one server with open-list and begin-game buttons. The "Choose" view
 * rebuilds one button per server, and any server button or the close button returns to the
 * "Default" view. Every handler reads the shared static panel transform, and callbacks receive
 * their data as object arrays of {server, table} unpacked by index. Beginning the game on a server
 * whose status is above zero records it as the logged-in server, connects, closes the panel and
 * starts login push.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Sword;

public class ServerList : MonoBehaviour
{
    public const string NAME_SERVER_LIST_PANEL = "ServerListPanel";
    public const string PATH_SERVER_LIST_PANEL = "/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/ServerListPanel";
    /// <summary>
    /// Same node as the panel's "Choose/Other/Servers" child; per-server buttons are instantiated
    /// under it.
    /// </summary>
    public const string PATH_SERVERS_PARENT = "/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/ServerListPanel/Choose/Other/Servers";

    public const string PREFAB_SERVER_LIST_PANEL = "UI/Login/ServerListPanel";
    public const string PREFAB_SERVER_BTN = "UI/Login/ServerBtn";

    /// <summary>
    /// A struct, so each copy stored in the table or packed into a callback array is independent.
    /// </summary>
    public struct ServerInfo
    {
        public int id;
        public string address;
        public int port;
        public string domain;
        public string name;
        public int status;
        public string clientInvokeURL;
        public string replayURL;
    }

    /// <summary>
    /// Null means no panel exists; EnsurePanel sets it and Close clears it, and the handlers
    /// dereference it without checking.
    /// </summary>
    static UnityEngine.Transform panelTr = null;
    static void EnsurePanel()
    {
        if (panelTr == null)
        {
            panelTr = UIManager.GetOrCreateUIForAnyParent("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel", NAME_SERVER_LIST_PANEL, PREFAB_SERVER_LIST_PANEL);
        }
    }

    static int GetLastLoginServer(Dictionary<string, object> allServerData)
    {
        // The value is cast to string, so it must arrive as a string; a missing or empty entry
        // gives -1, otherwise "12" gives 12.
        if (allServerData.ContainsKey("last_sid") && !string.IsNullOrEmpty((string)allServerData["last_sid"]))
        {
            return Convert.ToInt32(allServerData["last_sid"]);
        }
        else
        {
            return -1;
        }
    }

    static int GetDefaultServer(Dictionary<string, object> allServerData)
    {
        // Same rules as GetLastLoginServer, for the "default_sid" key.
        if (allServerData.ContainsKey("default_sid") && !string.IsNullOrEmpty((string)allServerData["default_sid"]))
        {
            return Convert.ToInt32(allServerData["default_sid"]);
        }
        else
        {
            return -1;
        }
    }

    ///////////////////////////////////////////////////////////////////////////////////////
    //读取登录服务器返回的JSon数据,并且解析为该系统需要的数据
    static Dictionary<int, ServerInfo> GetServerTable(Dictionary<string, object> allServerData)
    {
        if (allServerData == null)
        {
            UtilLog.LogError("null server list data");
            return null;
        }
        // "data" must be a list whose items are per-server dictionaries carrying ip, port, domain,
        // id, name and server_status.
        List<object> allServerList = (List<object>)allServerData["data"];
        Dictionary<int, ServerInfo> serverTable = new Dictionary<int, ServerInfo>();
        for (int i = 0; i < allServerList.Count; i++)
        {
            ServerInfo serverInfo;
            // Every field is set up front because a struct local must be fully assigned; the two
            // URLs start empty so servers without those keys keep an empty string.
            serverInfo.id = 0;
            serverInfo.address = null;
            serverInfo.port = 0;
            serverInfo.domain = null;
            serverInfo.name = null;
            serverInfo.status = 0;
            serverInfo.clientInvokeURL = string.Empty;
            serverInfo.replayURL = string.Empty;
            Dictionary<string, object> oneServer = (Dictionary<string, object>)allServerList[i];
            serverInfo.address = (string)oneServer["ip"];
            serverInfo.port = Convert.ToInt32(oneServer["port"]);
            serverInfo.domain = (string)oneServer["domain"];
            serverInfo.id = Convert.ToInt32(oneServer["id"]);
            serverInfo.name = (string)oneServer["name"];
            serverInfo.status = Convert.ToInt32(oneServer["server_status"]);
            if (oneServer.ContainsKey("clientInvokeUrl"))
            {
                serverInfo.clientInvokeURL = (string)oneServer["clientInvokeUrl"];
            }
            if (oneServer.ContainsKey("replayURL"))
            {
                serverInfo.replayURL = (string)oneServer["replayURL"];
            }
            // Keyed by id, so a later entry with a repeated id replaces the earlier one.
            serverTable[serverInfo.id] = serverInfo;
        }
        return serverTable;
    }

    static void ShowDefaultServer(ServerInfo defaultServerInfo, Dictionary<int, ServerInfo> serverTable)
    {
        panelTr.Find("Default").gameObject.SetActive(true);
        panelTr.Find("Choose").gameObject.SetActive(false);

        string labelString = FormatButtonText(defaultServerInfo.name, defaultServerInfo.status);
        panelTr.Find("Default/DefServer/Label").gameObject.GetComponent<UILabel>().text = labelString;

        //绑定展开列表按钮事件
        Transform openListBtn = panelTr.Find("Default/OpenChooseBtn");
        // Packs the shown server and the full table, which OnOpenServerList unpacks by index.
        object[] openBtnParam = { defaultServerInfo, serverTable };
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(openListBtn), OnOpenServerList, openBtnParam);

        //绑定开始游戏按钮事件
        Transform beginGameBtn = panelTr.Find("Default/BeginGameBtn");
        // The begin button receives only the shown server.
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(beginGameBtn), OnBeginGame, defaultServerInfo);
    }

    static void OnOpenServerList(object param)
    {
        LoginStatisticMgr.RecordStep(RecordType.serviceListShow);
        object[] tp = (object[])param;
        ServerInfo defaultServerInfo = (ServerInfo)tp[0];
        Dictionary<int, ServerInfo> serverTable = (Dictionary<int, ServerInfo>)tp[1];

        panelTr.Find("Choose").gameObject.SetActive(true);
        panelTr.Find("Default").gameObject.SetActive(false);

        //先删除其它的服务器按钮
        Transform grid = panelTr.Find("Choose/Other/Servers");
        foreach (Transform btn in grid)
        {
            // Destroy only takes effect at the end of the frame, so the old buttons still exist
            // while the new "Server_<id>" buttons are created; renaming them keeps the full paths
            // used for click registration from clashing.
            btn.name = "__toDel" + btn.name;
            UnityEngine.Object.Destroy(btn.gameObject);
        }
        // Asks the grid to lay out its children again after the button set changes.
        grid.gameObject.GetComponent<UIGrid>().repositionNow = true;

        //生成其它服务器按钮并且绑定事件
        foreach (ServerInfo si in serverTable.Values)
        {
            // This array's first element is the clicked server, so OnChooseServer shows it as the
            // new current server.
            object[] tomp = { si, serverTable };
            UnityEngine.Transform serverBtn = UIManager.InstantiateToAnyParent(PREFAB_SERVER_BTN, PATH_SERVERS_PARENT, "Server_" + si.id);
            serverBtn.Find("Label").gameObject.GetComponent<UILabel>().text = FormatButtonText(si.name, si.status);
            string serverBtnFullPath = UtilUnity.GetFullPath(serverBtn);
            UIEventManager.RegisterClickEvent(serverBtnFullPath, OnChooseServer, tomp);

            // The server currently shown also fills the "Recent" slot, which registers the same
            // callback data as its grid button.
            if (si.id == defaultServerInfo.id)
            {
                serverBtn = panelTr.Find("Choose/Recent/ServerBtn");
                serverBtn.Find("Label").gameObject.GetComponent<UILabel>().text = FormatButtonText(si.name, si.status);
                serverBtnFullPath = UtilUnity.GetFullPath(serverBtn);
                UIEventManager.RegisterClickEvent(serverBtnFullPath, OnChooseServer, tomp);
            }
        }

        //绑定右上角关闭按钮
        Transform closeBtn = panelTr.Find("Choose/CloseBtn");
        object[] closeBtnParam = { defaultServerInfo, serverTable };
        // Passes the server that was shown on entry, so closing the list returns to the "Default"
        // view unchanged.
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(closeBtn), OnChooseServer, closeBtnParam);
    }

    static void OnChooseServer(object param)
    {
        LoginStatisticMgr.RecordStep(RecordType.serviceSelected);
        object[] tp = (object[])param;
        ServerInfo defaultServerInfo = (ServerInfo)tp[0];
        Dictionary<int, ServerInfo> serverTable = (Dictionary<int, ServerInfo>)tp[1];
        // Whatever server is in tp[0] becomes the one displayed and the one the begin button will
        // use.
        ShowDefaultServer(defaultServerInfo, serverTable);
    }

    static void SetLoginedInfo(ServerInfo serverInfo)
    {
        // Copies the selection into global state; OnBeginGame calls this before
        // Login.OnChooseServer.
        HttpRpc.clientInvokeURL = serverInfo.clientInvokeURL;
        LoginedServerInfo.serverId = serverInfo.id;
        LoginedServerInfo.serverName = serverInfo.name;
        LoginedServerInfo.replayURL = serverInfo.replayURL;
    }

    static void OnBeginGame(object param)
    {
        LoginStatisticMgr.RecordStep(RecordType.serviceIn);
        ServerInfo si = (ServerInfo)param;
        // Status 0 or below counts as maintenance: a dialog is shown and the panel stays open for
        // another choice.
        if (si.status <= 0)
        {
            AlertDialog.ShowDialog(null, null, "维护提示", "该服务器正在维护,请选择其它服务器", new string[] { "确定" }, AlertDialog.Style.Welcome);
        }
        else
        {
            SetLoginedInfo(si);
            //开始游戏
            Login.OnChooseServer(si.id, si.address, si.port);
            // The panel is closed only after the connection is requested, and login push starts
            // last.
            ServerList.Close();
            LoginPush.Login(Singleton<LoginModel>.Instance.LoginPushKey);
        }
    }

    public static string GetStatusName(int status)
    {
        // Known codes map to labels: 1 gives "新服". An unknown code such as 5 falls through to
        // "神秘".
        Dictionary<int, string> statusTable = new Dictionary<int, string>() { { 0, "维护" }, { 1, "新服" }, { 2, "火爆" } };
        string res;
        if (!statusTable.TryGetValue(status, out res))
        {
            res = "神秘";
        }
        return res;
    }

    public static string FormatButtonText(string serverName, int status)
    {
        // For example, name "S1" with status 2 gives "S1 火爆".
        return string.Format("{0} {1}", serverName, GetStatusName(status));
    }

    //tempRes是上一步骤的HTTP请求返回的数据
    public static void Open(Dictionary<string, object> tempRes)
    {
        LoginStatisticMgr.RecordStep(RecordType.servicePanel);

        // On this channel an existing panel is destroyed first, and the SDK pre-login step runs
        // before the panel is rebuilt.
        if (Config.chanelId == ConfigDef.ChanelId.NineOneIOS)
        {
            if (panelTr != null)
            {
                Close();
            }
            Login.BeforeSDKLogin();
        }

        // Reuses the existing panel if one is stored, otherwise creates it under the stretch
        // panel.
        EnsurePanel();

        int lastLoginServer = GetLastLoginServer(tempRes);
        int defaultServer = GetDefaultServer(tempRes);
        //优先使用用户上次登录的服务器,然后使用默认服务器
        int useServer = lastLoginServer > 0 ? lastLoginServer : defaultServer;
        Dictionary<int, ServerInfo> serverTable = GetServerTable(tempRes);
        // Example: last_sid "7" and default_sid "3" pick 7 if server 7 is in the table, otherwise
        // 3; with no last_sid (-1) the default is used.
        if (!serverTable.ContainsKey(useServer))
        {
            useServer = defaultServer;
        }
        // Throws KeyNotFoundException when the default id is also absent from the table, including the
        // -1 returned when neither last_sid nor default_sid is set.
        ServerInfo defaultServerInfo = serverTable[useServer];

        //显示默认服务器
        ShowDefaultServer(defaultServerInfo, serverTable);

        if (Singleton<GameStarterSetting>.Instance.IsAutoLogin)
        {
            // The half-second delay lets the panel shown above appear before auto-login connects;
            // this path goes through the same steps as OnBeginGame.
            TimeManager.RunAfterTime(0.5f, (obj) => {
                OnBeginGame(defaultServerInfo);
            }, null);
        }
    }

    public static void Close()
    {
        if (panelTr != null)
        {
            // Immediate destruction removes the object now rather than at frame end, and resetting
            // the field lets a later EnsurePanel build a new panel.
            UnityEngine.Object.DestroyImmediate(panelTr.gameObject);
            panelTr = null;
        }
    }

    public static void Clear()
    {
        // Clearing is the same as closing: the panel is destroyed and the stored transform reset.
        Close();
    }
}
