/*
 * Holds login state shared across the login flow. The singleton instance carries the current
 * LoginState, the credentials and the uid, while static fields hold the login key, the SDK tokens,
 * the chosen server and timing values.
 */
using UnityEngine;
using Sword;

namespace Sword
{
	class LoginModel : Singleton<LoginModel>
	{
		LoginState _state;
		public LoginState state
		{
			get
			{
				return _state;
			}
			set
			{
				_state = value;
				// Every assignment is logged, including repeated writes of the same state.
				UtilLog.LogSpecial("change state " + state.ToString());
			}
		}

		public static string tokenKey;

		/// <summary>
		/// 用户名
		/// </summary>
		public string userName = string.Empty;
		/// <summary>
		/// 密码
		/// </summary>
		public string password = string.Empty;
		

		public string uid = string.Empty;

		/// <summary>
		/// This is the key reported when a new account registers: the user name on the SolsaVo
		/// channel, otherwise the uid set by third-platform verification.
		/// </summary>
		public string LoginPushKey
		{
			get
			{
				if (Config.chanelId == ConfigDef.ChanelId.SolsaVo)
				{
					return userName;
				}
				return uid;
			}
		}

		/// <summary>
		/// 登录授权key
		/// </summary>
		public static string loginKey = string.Empty;

		public static string login_SDK_token = string.Empty;

		public static string login_SDK_uid = string.Empty;

		public static string chosedServerName = string.Empty;

		public static WWWForm verifyForm = null;

		public static string BlockTips = string.Empty;

		public static float startConnectTime = 0f;
		public static float beAttackStartTime = 0f;
		public static float beAttackRestTime = 0f;
		public static bool isRelogin = false;

		public static string LoginType_isBlocked = "isBlock";

		public static readonly float CONNECT_TIMEOUT = 20f;
	}
}
