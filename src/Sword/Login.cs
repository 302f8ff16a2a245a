/*
 * Drives the login screen and the client side of the login handshake as a per-frame state machine
 * keyed on the shared LoginModel state. A button click takes either the account-and-password path
 * when LoginConfig.IsTongrenLogin() is true, or the third-party SDK path otherwise. Choosing a
 * server or receiving a login key starts an asynchronous DNS lookup, whose callback hands the
 * resolved address over through lock-guarded static fields. Each frame, the handler registered for
 * the current state picks up that address, opens the TCP connection, sends the login RPC and
 * enforces the connect timeout. The server reply in S2CLogin then leads to success, a
 * blocked-account dialog or a countdown dialog, and the error dialogs either return to the login
 * scene or restart the login.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
    public class Login : GamePanel
    {
        #region 界面相关
        /// <summary>
        /// Root of the login panel; it stays null until LoadLoginPanel finds or creates it, and
        /// several methods test it before touching its children.
        /// </summary>
        private Transform loginTr;
        /// <summary>
        /// Account and password fields inside LoginControl; NoSDKLogin falls back to stored
        /// credentials while these are unset.
        /// </summary>
        private UIInput nameIn;
        private UIInput passwordIn;
        #endregion

        #region 界面静态函数
        public Login()
        {
        }

        /// <summary>
        /// Maps each login state to the handler UpdateState runs every frame; it is filled in
        /// OnStart, and states with no entry, such as NotVerify or LoginError, do nothing per
        /// frame.
        /// </summary>
        private Dictionary<LoginState, System.Action> stateDictionary = new Dictionary<LoginState, System.Action>();

        /// <summary>
        /// Guards resolvedIp and resolvedPort, which OnGetHost writes from the DNS callback thread
        /// and CheckHost reads on the main thread.
        /// </summary>
        private static readonly object hostLock = new object();
        /// <summary>
        /// Null means no resolved address is waiting; CheckHost consumes and clears it, so one
        /// lookup leads to one connect attempt.
        /// </summary>
        private static string resolvedIp;
        private static int resolvedPort;
        /// <summary>
        /// Set false when the login RPC goes out and true when S2CLogin accepts the login; while it
        /// is false, the Logined state keeps running the connect timeout.
        /// </summary>
        private static bool loginReplied;

        /// <summary>
        /// Per-frame handler for Logined: once the server reply has arrived it checks nothing more,
        /// and until then the shared timeout keeps running.
        /// </summary>
        private void CheckLoginReply()
        {
            if (loginReplied)
                return;
            CheckNet();
        }

        /// <summary>
        /// Shared timeout: the clock starts on the first call after startConnectTime was reset to
        /// zero or below (Enable sets -1), and after CONNECT_TIMEOUT seconds it raises one error
        /// dialog and resets the clock.
        /// </summary>
        private void CheckNet()
        {
            if (LoginModel.startConnectTime <= 0)
            {
                LoginModel.startConnectTime = Time.realtimeSinceStartup;
            }
            if (Time.realtimeSinceStartup - LoginModel.startConnectTime >= LoginModel.CONNECT_TIMEOUT)
            {
                // Prevents a second dialog for a timeout already reported; OnSocketErrorMsg also
                // sets LoginError, which has no per-frame handler, so polling stops.
                if (Singleton<LoginModel>.Instance.state != LoginState.LoginError)
                {
                    Singleton<LoginModel>.Instance.state = LoginState.LoginError;
                    OnSocketErrorMsg("连接超时！");

                }
                // Reset to zero so a later wait phase starts a fresh timeout.
                LoginModel.startConnectTime = 0;
            }
        }

        /// <summary>
        /// Per-frame handler for WaitGetHost: it takes the address the DNS callback left, switches
        /// to WaitConnect and starts the TCP connection, and with no address waiting it only runs
        /// the timeout.
        /// </summary>
        private void CheckHost()
        {
            string ip;
            int port;
            // Reading and clearing under one lock keeps the callback from writing between the two
            // steps, so each resolved address is used once.
            lock (hostLock)
            {
                ip = resolvedIp;
                port = resolvedPort;
                resolvedIp = null;
            }
            if (ip != null)
            {
                Singleton<LoginModel>.Instance.state = LoginState.WaitConnect;
                Net net = SingletonComUpdate<Net>.Instance;

                Loading.ShowStage("正在建立连接...", 3.5f, 6);
                net.InitTcp(ip, port);
                // Reset so the WaitConnect phase measures its own timeout from the next CheckNet
                // call.
                LoginModel.startConnectTime = 0;
                return;
            }
            //检查域名解析是否超时
            //检查连接是否超时
            CheckNet();
        }

        private void Update()
        {
            UpdateState();
        }
        /// <summary>
        /// Looks up the current state every frame; a handler that changes the state has the new
        /// handler run from the next frame.
        /// </summary>
        private void UpdateState()
        {
            if (stateDictionary.ContainsKey(Singleton<LoginModel>.Instance.state))
            {
                stateDictionary[Singleton<LoginModel>.Instance.state].Invoke();
            }
        }

        /// <summary>
        /// Refreshes the countdown text in the attack dialog. Example: beAttackRestTime 300 with
        /// 120.7 seconds elapsed gives 179.3, truncated to 179; a negative result shows as 0.
        /// </summary>
        private static void UpdateBeAttack()
        {
            if (Singleton<LoginModel>.Instance.state != LoginState.BeAttack)
                return;
            int rest = (int)(LoginModel.beAttackRestTime - (Time.realtimeSinceStartup - LoginModel.beAttackStartTime));
            if (rest < 0)
                rest = 0;
            string restStr = UtilMath.FormatCdTime(rest);
            string str = string.Format("剩余时间：{0}", UtilString.FormatRed(restStr));
            AlertDialog.setMsg(str);
        }

        /// <summary>
        /// Per-frame handler for Connect: once the socket reports connected, it sends loginKey with
        /// the version code and version through the login RPC and moves to Logined; until then the
        /// timeout runs.
        /// </summary>
        private void CheckConnect()
        {
            Net net = SingletonComUpdate<Net>.Instance;
            if (net == null)
                return;
            UtilLog.LogSpecial("startConnectTime " + LoginModel.startConnectTime + " " + net.HaveConnected());
            if (net.HaveConnected())
            {
                object args = new object[] { LoginModel.loginKey, Config.versionCode, Config.version };
                TcpRpc.CallLogin(args);
                // Cleared before the reply can arrive, so CheckLoginReply times out if S2CLogin
                // never accepts the login.
                loginReplied = false;
                Singleton<LoginModel>.Instance.state = LoginState.Logined;
                LoginModel.startConnectTime = 0;
            }
            else
            {
                CheckNet();
            }
        }
        public void OnLoginThirdPlatformSccess(string data)
        {
            LoginController.OnLoginThirdPlatformSccess(data);
        }
        /// <summary>
        /// Per-frame handler for ThirdPlatform, passing the stored SDK token on.
        /// </summary>
        private void LoginThirdPlatformSccess()
        {
            LoginController.OnLoginThirdPlatformSccess(LoginModel.login_SDK_token);
        }
        /// <summary>
        /// Per-frame handler for GetServerList: it hides both login forms and shows progress before
        /// requesting the list, and without the panel it shows an error dialog instead.
        /// </summary>
        private void GetServerList()
        {
            if (loginTr == null)
            {
                AlertMsg("获取服务器列表异常");
                return;
            }
            loginTr.Find("LoginControl").gameObject.SetActive(false);
            loginTr.Find("SDKLoginCtrl").gameObject.SetActive(false);
            Loading.ShowStage("正在获取服务器列表...", 2, 6);
            LoginController.GetServerList();
        }
        #endregion

        #region 界面控制相关函数
        /// <summary>
        /// Coroutine that waits one frame, then finds the panel or builds it from a prefab under
        /// UI/Panels/LoginPanel, shows the version, binds the input fields and fills them from
        /// storage.
        /// </summary>
        public System.Collections.IEnumerator LoadLoginPanel()
        {
            UtilLog.LogDebug("Loading Login Panel");
            yield return 0;
            loginTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Login/LoginPanel");
            if (loginTr == null)
            {
                string childName = UtilString.GetChildName("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Login/LoginPanel");
                loginTr = UIManager.GetOrCreateUI(UtilString.GetParentPath("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Login/LoginPanel"), childName, GetLoginPrefabPath(childName));
            }
            if (loginTr != null)
            {
                loginTr.localScale = new Vector3(1f, 1f, 1f);

                Transform loginCotrolTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Login/LoginPanel/LoginControl");

                UILabel versionLabel = loginTr.FindChild("Version").GetComponent<UILabel>();
                versionLabel.text = "版本 " + Config.version;

                nameIn = loginCotrolTr.FindChild("Name").GetComponent<UIInput>();
                passwordIn = loginCotrolTr.FindChild("Password").GetComponent<UIInput>();
                // LoadAccount writes to nameIn and passwordIn, so it must run after they are
                // bound.
                LoadAccount();
                OnSetLoginType();
            }
            else
            {
                UtilLog.LogError("can't find LoginPanel");
            }
        }
        /// <summary>
        /// Shows one login form: the LoginControl account form when IsTongrenLogin() is true,
        /// otherwise the SDK form.
        /// </summary>
        private void OnSetLoginType()
        {
            Transform loginCtrl = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Login/LoginPanel/LoginControl");
            bool isChgeLogin = LoginConfig.IsTongrenLogin();
            if (loginTr != null)
            {
                Transform sdkLoginForm = loginTr.FindChild("SDKLoginCtrl");
                Transform title        = loginTr.FindChild("Title");
                if(sdkLoginForm!=null)
                {
                    sdkLoginForm.gameObject.SetActive(!isChgeLogin);
                }
            }
            if (loginCtrl != null)
            {
                loginCtrl.gameObject.SetActive(isChgeLogin);
            }
            UtilLog.LogNormal("OnSetLogin Type");
        }
        /// <summary>
        /// Shows or hides both login forms together; it does nothing unless the LoginControl
        /// transform exists and the Login view is open.
        /// </summary>
        public static void ActiveLoginPart(bool active)
        {
            Transform   loginCtrl = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Login/LoginPanel/LoginControl");
            Login       login     = GetLogin();
            if (loginCtrl && login != null)
            {
                Transform sdkLoginForm = login.loginTr.FindChild("SDKLoginCtrl");
                Transform innerLoginTr = login.loginTr.FindChild("LoginControl");
                sdkLoginForm.gameObject.SetActive(active);
                innerLoginTr.gameObject.SetActive(active);
            }
        }
        public static void CallThirdPlatformLogin()
        {
            Loading.BeginShow(Loading.LoadingType.NormalProgress);
            Loading.ShowStage("正在登陆...", 0.5f, 6f);
            ThirdPlatformLogin.UnityCallSDKLogin();
        }
        /// <summary>
        /// Hides both login forms and the loading overlay.
        /// </summary>
        public static void BeforeSDKLogin()
        {
            ActiveLoginPart(false);
            Loading.Active(false);
        }
        public static void LoginBtOnClick(UIEventSender evtSender)
        {
            OnLoginBtClick();
        }
        /// <summary>
        /// Records the step, then runs the account path on the open Login view when
        /// IsTongrenLogin() is true, or the SDK path otherwise; ReLogin also reaches this after its
        /// delay.
        /// </summary>
        public static void OnLoginBtClick()
        {
            LoginStatisticMgr.RecordStep(RecordType.accountIn);
            if (LoginConfig.IsTongrenLogin())
            {
                Login login = GetLogin();
                if (login != null)
                    login.NoSDKLogin();
            }
            else
            {
                CallThirdPlatformLogin();
            }
        }
        /// <summary>
        /// Reads credentials from the fields, or from ClientStore while the fields are not bound;
        /// only credentials that pass CheckNamePWDState are stored and sent for verification.
        /// </summary>
        public void NoSDKLogin()
        {
            string name, password;
            if (nameIn != null && passwordIn != null)
            {
                name = nameIn.value;
                password = passwordIn.value;
            }
            else
            {
                name = ClientStore.GetUserName();
                password = ClientStore.GetPassword();
            }
            if (LoginController.CheckNamePWDState(name, password))
            {
                Loading.BeginShow(Loading.LoadingType.NormalProgress);
                Loading.ShowStage("正在上传用户名和密码...", 0.2f, 6f);

                LoginController.StoreUserInfo(name, password);
                LoginController.Verify(name, password);
            }
        }
        /// <summary>
        /// Missing or empty stored values become empty strings, so the input fields never receive
        /// null.
        /// </summary>
        private void LoadAccount()
        {
            if (loginTr == null)
                return;
            string name = ClientStore.GetUserName();
            string password = ClientStore.GetPassword();
            if (string.IsNullOrEmpty(name))
                name = string.Empty;
            if (string.IsNullOrEmpty(password))
                password = string.Empty;;
            nameIn.value = name;
            passwordIn.value = password;
            UtilLog.LogNormal("name=" + name);
        }
        /// <summary>
        /// Example: "LoginPanel" gives "UI/Panels/LoginPanel/LoginPanel".
        /// </summary>
        private static string GetLoginPrefabPath(string panelName)
        {
            return string.Format("UI/Panels/LoginPanel/{0}", panelName);
        }
        /// <summary>
        /// Chooses the error dialog by login mode: the account path offers return or quit, and the
        /// SDK path offers log in again or quit.
        /// </summary>
        public static void AlertMsg(string msg)
        {
            if (LoginConfig.IsTongrenLogin())
            {
                AlertNoSDKMsg(msg);
            }
            else
            {
                AlertMsgForThirdPlatform(msg);
            }
        }
        public static void AlertNoSDKMsg(string msg)
        {
            AlertDialog.ShowDialog(OnSure, null, "提示", msg, new string[] { "返回", "退出" }, AlertDialog.Style.Error);
        }
        /// <summary>
        /// The first button (isSure true) returns to the login scene and cuts the loading display;
        /// the second quits the application.
        /// </summary>
        static void OnSure(bool isSure, object args)
        {
            if (isSure)
            {
                BackToLoginPanel();
                Loading.CutShow();
            }
            else
            {
                Application.Quit();
            }
        }
        public void Acitve(bool active)
        {
            if (loginTr)
            {
                loginTr.gameObject.SetActive(active);
            }
        }
        static void AlertMsgForThirdPlatform(string msg)
        {
            AlertDialog.ShowDialog(OnSureForThirdPlatform, null, "提示", msg, new string[] { "重新登录", "退出" }, AlertDialog.Style.Error);
        }
        static void OnSureForThirdPlatform(bool isSure, object args)
        {
            if (isSure)
            {
                ReLogin();
            }
            else
            {
                Application.Quit();
            }
        }

        /// <summary>
        /// Starts the DNS lookup only once verification has moved the state past NotVerify, and
        /// otherwise sends the player back to the login scene; the address and port travel to
        /// OnGetHost as the async state.
        /// </summary>
        static public void OnChooseServer(int serverId, string address, int port)
        {
            //连接服务器
            if (Singleton<LoginModel>.Instance.state != LoginState.NotVerify)
            {
                Singleton<LoginModel>.Instance.state = LoginState.WaitGetHost;
                ArrayList arrayList = new ArrayList();
                arrayList.Add(address);
                arrayList.Add(port);
                System.Net.Dns.BeginGetHostAddresses(address, new System.AsyncCallback(OnGetHost), arrayList);
            }
            else
            {
                BackToLoginPanel();
            }
        }
        /// <summary>
        /// Shows the loading bar for user initialization and registers OnProgressStop to finish the
        /// flow when that progress ends.
        /// </summary>
        public static void OnLoginSuccess()
        {
            UtilLog.LogSpecial("login success");

            Loading.BeginShow(Loading.LoadingType.NormalProgress);
            Loading.setOnProgressStop(OnProgressStop);
            Loading.ShowStage("登陆成功，正在初始化用户信息...", 45, 60);
            Loading.SetSlider(0, 100);

            //通知渠道，登录成功
            EventHook.OnLoginSuccess();
            LoginStatisticMgr.RecordStep(RecordType.loginOK);
        }

        /// <summary>
        /// Closes the Login view; while a newbie guide is running it stops there, and otherwise it
        /// starts the task guide, fetches notices and opens the battle report.
        /// </summary>
        public static void OnProgressStop()
        {
            Clear();

            if (NewbieGuide.NewbieGuideCtrl.IsRunningGuide())
            {
                return;
            }
            else
            {
                //任务引导
                StarterLoginSucess.Start();

            }
            RoleController.GetNoticeAndActivityData();
            EmailBattleReport.FirstLoginOpenReport();
        }
        public static void OnWelcomeSure(bool isOK, object obj)
        {
            Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.LoginReward);
        }

        /// <summary>
        /// Advances the loading bar as buildings initialize, e.g. 20 of 40 gives 0.5, shown as 50 +
        /// 9.5*0.5 = 54.75 of 60; at 1.0 or above loading ends and the home-screen guides start. It
        /// does nothing unless the Login view is open.
        /// </summary>
        public static void initBuildingProgress(string buidingKey)
        {
            if (GetLogin() == null)
            {
                return;
            }
            float totalAmount = UserData.GetTotalBuildingAmount();
            float curAmount = CityBuildingCtrl.GetTotalBuildingCount();
            // This is float division: with totalAmount 0, a positive count gives Infinity and
            // finishes, while 0/0 gives NaN, which fails the check and takes the else branch.
            float percentage = curAmount / totalAmount;
            if (percentage >= 1.0f) {
                Loading.ShowStage("初始化建筑成功！",10,10);
                Loading.EndShow();
                BaseMissionGuide.ShowNewbieGuideFrame();
                BuildingShop.UpdateCanBuildCount();
                ExtraTipCtrl.ShowHomeLevelUp();
            } else {
                string name = BuildingInfo.GetName(buidingKey);
                Loading.ShowStage("正在初始化建筑...", 50f + 9.5f*percentage, 60);
            }
        }
        public static void Clear()
        {
            Singleton<ViewMgr>.Instance.Close(ViewMgr.New.Login);
        }
        /// <summary>
        /// Handles the login-key response, read as a JSON list [code, key, [url, port]]; it stores
        /// the key and starts resolving the url, leaving CheckHost to connect.
        /// </summary>
        static void OnGetLoginKey(WWW www)
        {
            Loading.ShowStage("正在获取ip地址...", 3, 6);
            UtilLog.LogNormal("OnGetLoginKey=" + www.text);
            List<object> obj = (List<object>)HttpRpc.GetJsonResult(www);
            string code = (string)obj[0];
            string str = (string)obj[1];
            LoginModel.loginKey = str;
            List<object> urlAndPort = (List<object>)obj[2];
            string url = (string)urlAndPort[0];
            int port = Util.ToInt(urlAndPort[1]);

            ArrayList arrayList = new ArrayList();
            arrayList.Add(url);
            arrayList.Add(port);
            // The state is set before the lookup starts, so CheckHost is already polling when the
            // callback delivers.
            Singleton<LoginModel>.Instance.state = LoginState.WaitGetHost;
            System.Net.Dns.BeginGetHostAddresses(url, new System.AsyncCallback(OnGetHost), arrayList);
        }
        /// <summary>
        /// Runs as the DNS callback off the main thread, so it only hands the first address over
        /// through the locked fields, and CheckHost does the Unity work later. With no addresses it
        /// logs and leaves the state at WaitGetHost, where the timeout eventually fires.
        /// </summary>
        public static void OnGetHost(System.IAsyncResult ar)
        {
            ArrayList arrayList = (ArrayList)ar.AsyncState;
            System.Net.IPAddress[] ipAddress = System.Net.Dns.EndGetHostAddresses(ar);
            if (ipAddress.Length <= 0)
            {
                string url = (string)arrayList[0];
                UtilLog.LogError("no dns addr of:" + url);
                return;
            }
            string ip = ipAddress[0].ToString();
            int port = (int)arrayList[1];
            lock (hostLock)
            {
                resolvedIp = ip;
                resolvedPort = port;
            }
        }
        /// <summary>
        /// Sets LoginError, which has no per-frame handler, and shows a dialog whose first button
        /// restarts the login and whose second returns to the login scene.
        /// </summary>
        public static void OnSocketErrorMsg(string msg)
        {
            Loading.stop = null;
            Singleton<LoginModel>.Instance.state = LoginState.LoginError;
            AlertDialog.ShowDialog(OnConnectError, null, "提示", msg, new string[] { "重新登录", "返回" }, AlertDialog.Style.Error);
        }

        /// <summary>
        /// Returns to the login scene, then after 0.5 seconds replays the login click so the
        /// current login path runs again; a running mission guide is stopped.
        /// </summary>
        public static void ReLogin()
        {
            BackToLoginPanel();
            Loading.CutShow();
            TimeManager.RunAfterTime(0.5f, ReLoginClick, null);

            if (BaseMissionGuide.Instance != null)
            {
                BaseMissionGuide.Instance.Stop();
            }
        }

        private static void ReLoginClick(object param)
        {
            OnLoginBtClick();
        }

        public static void OnConnectError(bool isSure, object args)
        {
            if (isSure)
            {
                ReLogin();
            }
            else
            {
                BackToLoginPanel();
                Loading.CutShow();
            }
        }
        /// <summary>
        /// Tears down the session: it switches to the login scene, leaves any fight, and clears the
        /// scene, replay, network, loading, mail and cached model data.
        /// </summary>
        public static void BackToLoginPanel()
        {
            UtilLog.LogSpecial("BackToLoginPanel");
            Singleton<SceneManager>.Instance.GoToScene(SceneType.Login);
            if (FightCtrl.instance != null)
                FightCtrl.instance.ExitFightSync();
            Main.ClearSceneMain(true);
            ReplayManager.Clear();

            Net.Clear();
            Loading.Close();

            Email.ReLoginClear();
            ClearData();
        }
        static void ClearData()
        {
            if(SingletonMonoBehaviour<NewbieGuideMgr>.Instance)
                SingletonMonoBehaviour<NewbieGuideMgr>.Instance.Clear();

            Singleton<BuildingQueueModel>.Instance.Clear();
            Singleton<VipModel>.Instance.Clear();
        }

        public static void OnBeAttackClicked(bool ok, object args)
        {
            Application.Quit();
        }

        public static void OnErrorAccount(bool ok, object args)
        {
            Application.Quit();
        }
        /// <summary>
        /// Server reply to the login RPC. Positions used: 0 uid (sent with device stats), 2
        /// countdown seconds, 3 token key, 4 exception type, 5 tip text.
        /// </summary>
        public static void S2CLogin(object content)
        {
            List<object> args = (List<object>)content;

            object uid = args[0];
            Login login = GetLogin();
            if (login != null)
                login.SendDevStats(uid);

            int deadline = UtilList.ToInt(args, 2);              //倒计时
            LoginModel.tokenKey = (string)args[3];
            UtilLog.LogDebug(string.Format("tokenKey:{0}~~~~~~~~~~~~~~~~~~~~~~~~~~~", LoginModel.tokenKey));
            // A blocked account is checked first and ends the flow before the countdown or success
            // branch.
            if(CheckLoginException(args[4].ToString(),args[5].ToString()))
            {
                return;
            }
            //被攻击
            if (deadline > 0)
            {
                // A positive countdown enters BeAttack: the start time and length are stored for
                // UpdateBeAttack, and a dialog that only offers quitting is shown and filled at
                // once.
                LoginModel.beAttackStartTime = Time.realtimeSinceStartup;
                LoginModel.beAttackRestTime = deadline;
                            
                Singleton<LoginModel>.Instance.state = LoginState.BeAttack;
                string str = args[5].ToString();
                AlertDialog.ShowDialogNoClose(OnBeAttackClicked, null, str, string.Empty, new string[] { "退出" }, AlertDialog.Style.BeAttack);
                UpdateBeAttack();
            }
            else
            {

                // Marks the reply as received so CheckLoginReply stops the timeout.
                loginReplied = true;
                Singleton<LoginModel>.Instance.state = LoginState.Logined;
                AlertDialog.Close();
                OnLoginSuccess();
            }
        }
        /// <summary>
        /// Returns true and shows the blocked dialog when type equals
        /// LoginModel.LoginType_isBlocked; any other type returns false.
        /// </summary>
        public static bool CheckLoginException(string type,string tip)
        {
            if(type == LoginModel.LoginType_isBlocked)
            {
                LoginModel.BlockTips = tip;
                ShowBlockError();
                return true;
            }
            return false;
        }
        public static void ShowBlockError()
        {
            Singleton<LoginModel>.Instance.state = LoginState.IsBlock;
            AlertDialog.ShowDialogNoClose(OnErrorAccount, null, string.Empty, LoginModel.BlockTips, new string[] { "退出" }, AlertDialog.Style.Error);
        }

        public static void LoadEffectYunShi()
        {
            LoadBuildingAsset(@"Building/yunshi.prefab");
            LoadBuildingAsset(@"Building/yunshi2.prefab");
        }

        /// <summary>
        /// Clones the loaded asset and moves the clone to the scene root.
        /// </summary>
        public static void LoadBuildingAsset(string path)
        {
            GameObject go = (GameObject)AssetManager.GetAsset(path);
            GameObject clone = AssetManager.Clone(go);
            clone.transform.parent = null;
        }
        /// <summary>
        /// Returns without an SDK logout when IsTongrenLogin() is true or the channel is one of
        /// those listed; any other channel calls the SDK logout.
        /// </summary>
        public static void SDKLogOut()
        {
            if (LoginConfig.IsTongrenLogin() || 
                Config.chanelId == ConfigDef.ChanelId.AiBei ||
                Config.chanelId == ConfigDef.ChanelId.Mt17173 ||
                Config.chanelId == ConfigDef.ChanelId.DuoKu ||
                Config.chanelId == ConfigDef.ChanelId.JinLi ||
                Config.chanelId == ConfigDef.ChanelId.Lenovo ||
                Config.chanelId == ConfigDef.ChanelId.Muzhiwan ||
                Config.chanelId == ConfigDef.ChanelId.QiHoo ||
                Config.chanelId == ConfigDef.ChanelId.TongRen ||
                Config.chanelId == ConfigDef.ChanelId.WanDouJia ||
                Config.chanelId == ConfigDef.ChanelId.DangLe ||
                Config.chanelId == ConfigDef.ChanelId.XiaoMi ||
                Config.chanelId == ConfigDef.ChanelId.YingYongHui ||
                Config.chanelId == ConfigDef.ChanelId.JiYouWang ||
                Config.chanelId == ConfigDef.ChanelId.YouKu ||
                Config.chanelId == ConfigDef.ChanelId.MoJiChina ||
                Config.chanelId == ConfigDef.ChanelId.NDuo ||
                Config.chanelId == ConfigDef.ChanelId.AnZhi ||
                Config.chanelId == ConfigDef.ChanelId.NineOneAndroid ||
                Config.chanelId == ConfigDef.ChanelId.KooHoo ||
                Config.chanelId == ConfigDef.ChanelId.HaoDong ||
                Config.chanelId == ConfigDef.ChanelId.YouYi ||
                Config.chanelId == ConfigDef.ChanelId.Tongbutui ||
                Config.chanelId == ConfigDef.ChanelId.UC)
                return;
            else
            {
                ThirdPlatformLogin.UnityCallSDKLogout();
            }

        }
        System.Collections.IEnumerator DoSendDevStats(string url)
        {
            UtilLog.LogNormal("url " + url);
            WWW www = new WWW(url);
            yield return www;		
        }
        /// <summary>
        /// Sends system info for uid as a GET to deviceStatsURL with the query info=&lt;info&gt;;
        /// the response is not read.
        /// </summary>
        void SendDevStats(object uid)
        {
			string info = ApplicationUtil.GetSystemInfoStr(uid);
			string param = "info";
			string url = string.Format("{0}?{1}={2}", Config.deviceStatsURL, param, info);
            StartCoroutine(DoSendDevStats(url));
        }
        /// <summary>
        /// Registers the per-frame handlers; Logined (until the server replies) and WaitConnect
        /// both time out after CONNECT_TIMEOUT.
        /// </summary>
        protected override void OnStart()
        {
            // Alerts posted under LOGIN_VIEW_ALERT are shown through AlertMsg.
            AddNotify(new NotifyEntry { Name = LoginConfig.LOGIN_VIEW_ALERT, Handler = HandlerAlert });

            stateDictionary[LoginState.BeAttack]        = UpdateBeAttack;
            stateDictionary[LoginState.Connect]         = CheckConnect;
            stateDictionary[LoginState.ThirdPlatform]   = LoginThirdPlatformSccess;
            stateDictionary[LoginState.GetServerList]   = GetServerList;
            stateDictionary[LoginState.WaitGetHost]     = CheckHost;
            stateDictionary[LoginState.Logined]         = CheckLoginReply;
            stateDictionary[LoginState.WaitConnect]     = CheckNet;
        }

        /// <summary>
        /// Runs each time the view opens: optional auto-login, a panel load unless relogging, music
        /// and the form choice, then a reset to NotVerify with an empty login key and an unset
        /// timer.
        /// </summary>
        protected override void Enable(params object[] openParam)
        {
            if (Singleton<GameStarterSetting>.Instance.IsAutoLogin)
            {
                // With auto-login on, it verifies after 0.5 seconds using a name from the current
                // millisecond mod 7 (0 to 6) and a fixed password.
                TimeManager.RunAfterTime(0.5f, delegate(object obj) {
                    string str = (System.DateTime.Now.Millisecond % 7 ).ToString();
					string str2 = "123456";
					LoginController.Verify(str, str2);
                }, null);
            }

            // On a relogin the panel is not loaded again; the existing loginTr only gets its form
            // choice refreshed below.
            if (!LoginModel.isRelogin)
            {
                StartCoroutine(LoadLoginPanel());
            }

            AudioManager.PlayLoginBg();
            if (loginTr != null)
            {
                OnSetLoginType();
            }

            LoginModel.isRelogin = false;
            Singleton<LoginModel>.Instance.state = LoginState.NotVerify;
            LoginModel.loginKey = string.Empty;
            // -1 counts as unset, so CheckNet starts the timer on its first call.
            LoginModel.startConnectTime = -1;
            // IsTouch stays false while the Login view is enabled; Disable sets it back to true.
            Singleton<GameStarterSetting>.Instance.IsTouch = false;
        }
        protected override void Disable()
        {
            Singleton<GameStarterSetting>.Instance.IsTouch = true;
        }
        private void HandlerAlert(int key, object obj)
        {
            // The cast uses as, so a payload that is not a string becomes a null message.
            string msg = (obj as string);
            AlertMsg(msg);
        }
        /// <summary>
        /// Returns null when the Login view is not registered or is not a Login.
        /// </summary>
        public static Login GetLogin()
        {
            ViewBase login = Singleton<ViewMgr>.Instance.GetView(ViewMgr.New.Login);
            return login as Login;
        }
        #endregion
    }

}
