/*
 * Drives login over HTTP. Account credentials or a third-party platform's auth data are posted for
 * verification, and the JSON reply is checked through its result, message and data fields. On
 * success the login key, tokens and uid are written into LoginModel and its state is advanced.
 * GetServerList then sends the stored login key and version, and its reply opens the server
 * picker. Every request sets a Wait state before sending, every failure is reported through
 * AlertMsg as a dispatched event rather than an exception, and LoginPush forwards registration and
 * login events to an analytics SDK.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;
using Sword;

namespace Sword
{
	/// <summary>
	/// 管理游戏加载流程的controller
	/// </summary>
	class LoginController : Controller
	{
		/// <summary>
		/// The key this controller is registered under; Instance looks the controller up by the
		/// same string.
		/// </summary>
		private const string name = "Login";

		public LoginController() : base()
		{
			key = name;
		}

		/// <summary>
		/// Resets the notice open count, then wraps the platform's raw callback data as auth_data
		/// alongside the channel and sub-channel ids before verification.
		/// </summary>
		public static void OnLoginThirdPlatformSccess(string data)
		{
			Notice.ClearOpenCount();
			UtilLog.LogNormal("ThirdPlatformSccess=" + data);
			WWWForm form = new WWWForm();
			string auth_data = ThirdPlatformLogin.UnityCallGetAuthData(data);
			form.AddField("channel_id", ((int)Config.chanelId));
			form.AddField("sub_channel_id", ((int)Config.subChanelId));
			form.AddField("auth_data", auth_data);
			VerifyThirdPlatForm(form);
		}

		/// <summary>
		/// Posts to the account server URL when LoginConfig.IsSolsavoLogin is true, otherwise to
		/// the third-platform URL; the form is also kept in the shared static
		/// LoginModel.verifyForm.
		/// </summary>
		public static void VerifyThirdPlatForm(WWWForm form)
		{
			Loading.ShowStage("正在进行第三方服务器验证...",2, 6);
			Singleton<LoginModel>.Instance.state = LoginState.WaitVerify;
			string verifyUrl = Config.umsURL;
			if (!LoginConfig.IsSolsavoLogin())
			{
				verifyUrl = Config.thirdPlatformURL;
			}
			LoginModel.verifyForm = form;
			Debug.LogError("verifyUrl " + verifyUrl);
			HttpRpc.HttpRequest(verifyUrl, null, form, new WWWCallback(OnVerifyThirdPlatform));
		}

		public static void OnVerifyThirdPlatform(WWW www)
		{
			Debug.LogError("www " + www.url);
			if (www.error != null)
			{
				AlertMsg("验证登陆失败");
				return;
			}
			UtilLog.LogError("www=" + www.text);
			var result = (Dictionary<string, object>)HttpRpc.GetJsonResult(www);
			if (result == null)
			{
				UtilLog.LogError("verify error");
				AlertMsg("登录失败");
				return;
			}
			// A result of 0 means the server rejected the request and message holds the text to
			// show; any other value falls through to reading data.
			var send_result = System.Convert.ToInt32(result["result"]);
			var message = (string)result["message"];
			if (send_result == 0)
			{
				AlertMsg(message);
				return;
			}
			var data = (Dictionary<string, object>)result["data"];
			var login_key = (string)data["login_key"];
			// oauth is optional, and only when it is present is uid set, so LoginPushKey stays
			// empty on non-SolsaVo channels otherwise; for the QiHoo channel the token is
			// re-serialized to JSON and the uid is also kept as the SDK uid.
			if (data.ContainsKey("oauth"))
			{
				var oauth = (Dictionary<string, object>)data["oauth"];
				if (Config.chanelId == ConfigDef.ChanelId.QiHoo)
				{
					if (oauth.ContainsKey("token"))
					{
						var token = (Dictionary<string, object>)oauth["token"];
						LoginModel.login_SDK_token = Json.Serialize(token);
					}

					if (oauth.ContainsKey("uid"))
					{
						LoginModel.login_SDK_uid = (string)oauth["uid"];
					}
					UtilLog.LogDebug("login_uid=" + LoginModel.login_SDK_uid);
				}
				var uid = UtilDictionary.ToJsonString(oauth, "uid");
				Singleton<LoginModel>.Instance.uid = uid;
			}
			// is_new is read from the top level of the reply here, whereas OnVerify reads it from
			// inside data.
			int is_new = System.Convert.ToInt32(result["is_new"]);
			if (is_new == 1)
			{
				LoginPush.Register(Singleton<LoginModel>.Instance.LoginPushKey);
			}
			
			// If state was reset to None while the request was in flight, the login was abandoned,
			// so the late reply is dropped without storing the key.
			if (Singleton<LoginModel>.Instance.state != LoginState.None)
			{
					LoginModel.loginKey = login_key;
					Singleton<LoginModel>.Instance.state = LoginState.GetServerList;
			}
		}

		public static void Verify(string userName, string password)
		{
			Loading.ShowStage("正在验证用户名和密码...",0.3f, 6);
			WWWForm form = new WWWForm();
			form.AddField("uname", userName);
			form.AddField("passwd", password);
			Singleton<LoginModel>.Instance.state = LoginState.WaitVerify;
			UtilLog.LogNormal("Verify:" + userName + " Config.umsURL " + Config.umsURL);
			HttpRpc.HttpRequest(Config.umsURL, null, form, new WWWCallback(OnVerify));
			// On the SolsaVo channel LoginPushKey returns this stored userName, which OnVerify
			// uses when it registers a new account.
			Singleton<LoginModel>.Instance.userName = userName;
			Singleton<LoginModel>.Instance.password = password;
		}

		public static void OnVerify(WWW www)
		{
			try
			{
				UtilLog.LogNormal("www=" + www.text);
			}
			catch (System.Exception ex)
			{
				Debug.LogError(ex);
			}
			var result = (Dictionary<string, object>)HttpRpc.GetJsonResult(www);
			if (result == null)
			{
				UtilLog.LogError("verify error");
				AlertMsg("登录失败");
				return;
			}
			var send_result = System.Convert.ToInt32(result["result"]);
			var message = (string)result["message"];
			if (send_result == 0)
			{
				AlertMsg(message);
				return;
			}
			var data = (Dictionary<string, object>)result["data"];
			// The token is stored with a trailing "&", so "abc" becomes "abc&".
			var token = (string)data["token"] + "&";
			LoginModel.login_SDK_token = token;

			// Unlike the third-platform path, success here moves to ThirdPlatform rather than
			// GetServerList, and no login key is stored.
			Singleton<LoginModel>.Instance.state = LoginState.ThirdPlatform;

			int is_new = UtilDictionary.ToInt(data, "is_new");
			if (is_new == 1)
			{
				LoginPush.Register(Singleton<LoginModel>.Instance.LoginPushKey);
			}
		}

		public static void GetServerList()
		{
			WWWForm form = new WWWForm();
			form.AddField("game_id", ((int)Config.gameId));
			form.AddField("login_key", LoginModel.loginKey);
			form.AddField("version", Config.version);
			form.AddField("version_code", Config.versionCode);
				Singleton<LoginModel>.Instance.state = LoginState.WaitGetServerList;
				HttpRpc.HttpRequest(Config.serverListURL, null, form, new WWWCallback(OnGetServerList));

		}

		static void OnGetServerList(WWW www)
		{
			UtilLog.LogNormal("OnGetServerList=" + www.text);

			var result = (Dictionary<string, object>)HttpRpc.GetJsonResult(www);
			if (result == null)
			{
				UtilLog.LogError("get server list error");
				AlertMsg("登录失败");
				return;
			}
			var send_result = System.Convert.ToInt32(result["result"]);
			var message = (string)result["message"];
			if (send_result == 0)
			{
				AlertMsg(message);
				return;
			}
			var dataList = (List<object>)result["data"];
			// An empty list ends the flow silently, leaving the state at WaitGetServerList with no
			// alert.
			if (dataList.Count <= 0)
			{
				return;
			}

			// The whole reply, not just dataList, is handed to ServerList.Open.
			if (Singleton<LoginModel>.Instance.state != LoginState.None)
			{
				Singleton<LoginModel>.Instance.state = LoginState.WaitChooseServer;
				Loading.EndShow();
				ServerList.Open(result);

			}
		}

		/// <summary>
		/// 检查用户名和密码是否合法
		/// </summary>
		/// <param name="userName"></param>
		/// <param name="password"></param>
		public static bool CheckNamePWDState(string userName, string password)
		{
			// Each check returns on its first failure, so only one alert is shown; an empty name,
			// for example, never reaches the length rules.
			if (string.IsNullOrEmpty(userName))
			{
				AlertMsg("请输入用户名");
				return false;
			}
			
			if(!UtilString.isManualPwd((userName)))
			{
				AlertMsg("用户名含有特殊字符\n字符范围(0-9, a-z, A-Z)");
				return false;
			}

			if( userName.Length < 4 )
			{
				AlertMsg("用户名最小长度为4个字符\n(0-9, a-z, A-Z)");
				return false;
			}
			
			
			// CheckNickNameLen is read by its sign: negative rejects the name as too short,
			// positive as too long, and zero passes.
			if (UtilString.CheckNickNameLen(userName) < 0)
			{
				AlertMsg("用户名太短！");
				return false;
			}
			if (UtilString.CheckNickNameLen(userName) > 0)
			{
				AlertMsg("用户名太长了！");
				return false;
			}

			if (string.IsNullOrEmpty(password))
			{
				AlertMsg("请输入密码！");
				return false;
			}
			
			if(!UtilString.isManualPwd((password)))
			{
				AlertMsg("密码含有特殊字符\n字符范围(0-9, a-z, A-Z)");
				return false;
			}
			
			if( password.Length < 6 )
			{
				AlertMsg("密码最小长度为6个字符\n(0-9, a-z, A-Z)");
				return false;
			}
			return true;
		}

		/// <summary>
		/// 存储账号信息
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="password">Password.</param>
		public static void StoreUserInfo(string name, string password)
		{
			Singleton<RoleModel>.Instance.RoleInfo.UserName = name;
			Singleton<RoleModel>.Instance.RoleInfo.UserPassword = password;
			ClientStore.SetUserName(name);
			ClientStore.SetPassword(password);
		}

		public static void AlertMsg(string msg)
		{
			// Alerts are broadcast as LOGIN_VIEW_ALERT events, so any listening view can show
			// them.
			GlobalDispatcher.Instance.Dispatch(LoginConfig.LOGIN_VIEW_ALERT, msg);
		}

		public static LoginController Instance
		{
			get
			{
				LoginController instance = Controller.GetCtrl(name) as LoginController;
				return instance;
			}
		}

		public override void Open(params object[] param)
		{
			// Every open view is closed before the login view opens.
			Singleton<ViewMgr>.Instance.CLoseAll();
			base.Open(param);
		}
	}


	class LoginPush
	{

		public LoginPush()
		{

		}

		/// <summary>
		/// Reports a login for the given key together with the current server id.
		/// </summary>
		public static void Login(string key)
		{
			SDKReYun.Game_Login(key, LoginedServerInfo.serverId.ToString(), 0, SDKReYun.Gender.reyun_o, "10");
		}
		public static void Register(string name)
		{
			Debug.LogError("register " + name);
			SDKReYun.Game_Register(name,"default","default",string.Empty, "10");
	
		}

	}


}
