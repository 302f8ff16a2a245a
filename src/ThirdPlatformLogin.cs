/*
 * Sends the game's login, logout, payment, user-center, exit and auth-data requests to the SDK of
 * the current distribution channel, chosen by Config.chanelId on every call. Three static
 * dictionaries map channel ids to handler delegates. The public UnityCall* methods look up the
 * current channel and call its handler, or fall back by logging, returning an empty string or
 * opening the game's own quit dialog. Login, logout, quit and pay skip the tables and go straight
 * to AndroidPlugin's common entry points. Auth-data handlers split an '&'-separated string into
 * fields by position and serialize some of them into a JSON object with MiniJSON, so the field
 * order the SDK sends must match the index each handler reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sword;

/// <summary>
/// Everything here is static except OnSdkLogOut, so the dispatch tables are shared by the whole
/// process and are built once, when the type is first used.
/// </summary>
public class ThirdPlatformLogin
{
    private delegate void LoginFunc();
    private delegate void OpenUserFunc();
    /// <summary>
    /// Public because openExitFuncs is a public field, and C# requires a public field's delegate
    /// type to be at least as accessible as the field.
    /// </summary>
    public delegate void OpenExitFunc();
    /// <summary>
    /// Receives the raw '&amp;'-joined string from the SDK and returns a JSON object string built
    /// from its fields.
    /// </summary>
    private delegate string GetAuthDataFunc(string args);

    /// <summary>
    /// The user-center table. Several channel ids (YouYi, Mt17173, JiYouWang, MoJiChina, NDuo,
    /// GuoMei, YouLeYuan) share CallAiBeiUserCenter. Some entries point at methods with empty
    /// bodies, so for those channels the lookup succeeds and nothing happens, with no log. A
    /// channel missing from the table gets only a log line. The collection initializer calls Add
    /// for each pair, so a repeated key would throw while the type initializes and make the whole
    /// class unusable.
    /// </summary>
    static Dictionary<ConfigDef.ChanelId, OpenUserFunc> openUserFuncs = new Dictionary<ConfigDef.ChanelId, OpenUserFunc>
    {
        {ConfigDef.ChanelId.WanDouJia,CallWanDouJiaUserCenter},
        {ConfigDef.ChanelId.JiFeng,CallJiFengUserCenter},
        {ConfigDef.ChanelId.KuaiYong,CallKuaiYongUserCenter},
        {ConfigDef.ChanelId.XiaoMi,CallXiaoMiUserCenter},
        {ConfigDef.ChanelId.PP,CallPPUserCenter},
        {ConfigDef.ChanelId.UC,CallUCUserCenter},
        {ConfigDef.ChanelId.DuoKu,CallDuoKuUserCenter},
        {ConfigDef.ChanelId.QiHoo,CallQiHooUserCenter},
        {ConfigDef.ChanelId.Muzhiwan,CallMuzhiwanUserCenter},
        {ConfigDef.ChanelId.AiBei,CallAiBeiUserCenter},
        {ConfigDef.ChanelId.YouYi,CallAiBeiUserCenter},
        {ConfigDef.ChanelId.Mt17173,CallAiBeiUserCenter},
        {ConfigDef.ChanelId.JiYouWang,CallAiBeiUserCenter},
        {ConfigDef.ChanelId.YouKu,CallYouKuUserCenter},
        {ConfigDef.ChanelId.MoJiChina,CallAiBeiUserCenter},
        {ConfigDef.ChanelId.NDuo,CallAiBeiUserCenter},
        {ConfigDef.ChanelId.JinLi,CallJinLiUserCenter},
        {ConfigDef.ChanelId.YingYongHui,CallYingYongHuiUserCenter},
        {ConfigDef.ChanelId.AnZhi,CallAnZhiUserCenter},
        {ConfigDef.ChanelId.NineOneIOS,CallNineOneIOSUserCenter},
        {ConfigDef.ChanelId.Itools,CallItoolsUserCenter},
        {ConfigDef.ChanelId.NineOneAndroid,CallNineOneAndroidUserCenter},
        {ConfigDef.ChanelId.Tongbutui,CallTongbutuiUserCenter},
        {ConfigDef.ChanelId.KooHoo,CallKooHooUserCenter},
        {ConfigDef.ChanelId.Haima,CallHaimaUserCenter},
        {ConfigDef.ChanelId.Lenovo,CallLenovoUserCenter},
        {ConfigDef.ChanelId.HuaWei,CallHuaWeiUserCenter},
        {ConfigDef.ChanelId.Vivo,CallVivoUserCenter},
        {ConfigDef.ChanelId.HaoDong,CallHaoDongUserCenter},
        {ConfigDef.ChanelId.DangLe,CallDangLeUserCenter},
        {ConfigDef.ChanelId.CoolPad,CallCoolPadUserCenter},
        {ConfigDef.ChanelId.AiSi,CallAiSiUserCenter},
        {ConfigDef.ChanelId.GuoMei,CallAiBeiUserCenter},
        {ConfigDef.ChanelId.YouLeYuan,CallAiBeiUserCenter}

    };

    /// <summary>
    /// The auth-data table. It covers the same channels as the user-center table plus TongRen. The
    /// same group of channel ids falls back to CallAiBeiGetAuthData, so for those channels the JSON
    /// holds only "uid".
    /// </summary>
    static Dictionary<ConfigDef.ChanelId, GetAuthDataFunc> getAuthDataFuncs = new Dictionary<ConfigDef.ChanelId, GetAuthDataFunc>
    {
        {ConfigDef.ChanelId.TongRen,CallTongRenGetAuthData},
        {ConfigDef.ChanelId.Lenovo,CallLenovoGetAuthData},
        {ConfigDef.ChanelId.WanDouJia,CallWanDouJiaGetAuthData},
        {ConfigDef.ChanelId.JiFeng,CallJiFengGetAuthData},
        {ConfigDef.ChanelId.KuaiYong,CallKuaiYongGetAuthData},
        {ConfigDef.ChanelId.XiaoMi,CallXiaoMiGetAuthData},
        {ConfigDef.ChanelId.PP,CallPPGetAuthData},
        {ConfigDef.ChanelId.UC,CallUCGetAuthData},
        {ConfigDef.ChanelId.DuoKu,CallDuoKuGetAuthData},
        {ConfigDef.ChanelId.QiHoo,CallQiHooGetAuthData},
        {ConfigDef.ChanelId.Muzhiwan,CallMuzhiwanGetAuthData},
        {ConfigDef.ChanelId.AiBei,CallAiBeiGetAuthData},
        {ConfigDef.ChanelId.YouYi,CallAiBeiGetAuthData},
        {ConfigDef.ChanelId.Mt17173,CallAiBeiGetAuthData},
        {ConfigDef.ChanelId.JiYouWang,CallAiBeiGetAuthData},
        {ConfigDef.ChanelId.YouKu,CallYouKuGetAuthData},
        {ConfigDef.ChanelId.MoJiChina,CallAiBeiGetAuthData},
        {ConfigDef.ChanelId.NDuo,CallAiBeiGetAuthData},
        {ConfigDef.ChanelId.JinLi,CallJinLiGetAuthData},
        {ConfigDef.ChanelId.YingYongHui,CallYingYongHuiGetAuthData},
        {ConfigDef.ChanelId.AnZhi,CallAnZhiGetAuthData},
        {ConfigDef.ChanelId.NineOneIOS,CallNineOneIOSGetAuthData},
        {ConfigDef.ChanelId.Itools,CallItoolsGetAuthData},
        {ConfigDef.ChanelId.NineOneAndroid,CallNineOneAndroidGetAuthData},
        {ConfigDef.ChanelId.Tongbutui,CallTongbutuiGetAuthData},
        {ConfigDef.ChanelId.KooHoo,CallKooHooGetAuthData},
        {ConfigDef.ChanelId.Haima,CallHaimaGetAuthData},
        {ConfigDef.ChanelId.HuaWei,CallHuaWeiGetAuthData},
        {ConfigDef.ChanelId.Vivo,CallVivoGetAuthData},
        {ConfigDef.ChanelId.HaoDong,CallHaoDongGetAuthData},
        {ConfigDef.ChanelId.DangLe,CallDangLeGetAuthData},
        {ConfigDef.ChanelId.CoolPad,CallCoolPadGetAuthData},
        {ConfigDef.ChanelId.AiSi,CallAiSiGetAuthData},
        {ConfigDef.ChanelId.GuoMei,CallAiBeiGetAuthData},
        {ConfigDef.ChanelId.YouLeYuan,CallAiBeiGetAuthData}
    };

    /// <summary>
    /// Only two channels have their own exit flow. All other channels fall through to the game's
    /// quit dialog in UnityCallSDKExit. The field is public and mutable, so other code can add or
    /// replace entries while the game runs.
    /// </summary>
    public static Dictionary<ConfigDef.ChanelId, OpenExitFunc> openExitFuncs = new Dictionary<ConfigDef.ChanelId, OpenExitFunc>
    {
        {ConfigDef.ChanelId.NineOneAndroid,CallNineOneAndroidExit},
        {ConfigDef.ChanelId.UC,CallUCExit}
    };

    /// <summary>
    /// Builds the JSON auth payload for the current channel. For example, on XiaoMi the input
    /// "123&amp;abc" becomes a JSON object with uid "123" and session "abc". A channel with no
    /// handler gets an empty string and an error log. Exceptions from a handler are not caught: too
    /// few fields raises IndexOutOfRangeException, and a null args throws inside Split.
    /// </summary>
    public static string UnityCallGetAuthData(string args)
    {
        GetAuthDataFunc func_get_auth_data = null;
        // On a miss, TryGetValue sets the out value to null, so the null check below covers
        // unknown channels without testing the return value.
        getAuthDataFuncs.TryGetValue(Config.chanelId, out func_get_auth_data);
        if (func_get_auth_data == null)
        {
            UtilLog.LogError("no getAuthData func found for channel id :\t" + Config.chanelId);
            return string.Empty;
        }

        return func_get_auth_data(args);
    }

    /// <summary>
    /// Channels found in openExitFuncs hand the exit flow to their SDK. Every other channel opens
    /// the game's own quit dialog and returns.
    /// </summary>
    public static void UnityCallSDKExit()
    {
        OpenExitFunc func_open_exit_func = null;
        openExitFuncs.TryGetValue(Config.chanelId, out func_open_exit_func);
        if (func_open_exit_func == null)
        {
            Main.OpenQuitDialog();
            return;
        }

        func_open_exit_func();
    }

    /// <summary>
    /// Login does not depend on the channel tables; the common plugin entry handles every channel.
    /// </summary>
    public static void UnityCallSDKLogin()
    {
        AndroidPlugin.CallCommomLogin();
    }

    /// <summary>
    /// The UC exit handler makes this same plugin call, so on that channel UnityCallSDKExit and
    /// UnityCallQuit lead to the same result.
    /// </summary>
    public static void UnityCallQuit()
    {
        AndroidPlugin.CallCommomQuit();
    }


    public static void UnityCallSDKLogout()
    {
        AndroidPlugin.CallCommomLogout();
    }

    /// <summary>
    /// Unlike auth data, a missing channel here is logged at normal level and ignored, because it
    /// is acceptable for a channel to have no user center.
    /// </summary>
    public static void UnityCallSDKUserCenter() 
    {
        OpenUserFunc func_open_user = null;
        openUserFuncs.TryGetValue(Config.chanelId, out func_open_user);
        if (func_open_user == null)
        {
            UtilLog.LogNormal("no open user center func found for channel id :\t" + Config.chanelId);
            return;
        }

        func_open_user();
    }

    public static void UnityCallPay(string data) 
    {
        // Null or empty payment data stops here with a warning and never reaches the plugin. A
        // string of only whitespace still passes.
        if (string.IsNullOrEmpty(data)) { UnityEngine.Debug.LogWarning("Warning pay data is null!"); return; }

        AndroidPlugin.CallCommomPay(data);
    }

    /// <summary>
    /// Sends role and server data to the SDK only when the current channel is UC. On any other
    /// channel this does nothing.
    /// </summary>
    public static void UnityCallSubmitExtendData() 
    {
        if (Config.chanelId == ConfigDef.ChanelId.UC && Config.chanelId == ConfigDef.ChanelId.UC)
        {
            CallUCSubmitExtendData();
        }
    }

    /// <summary>
    /// String.Split keeps empty entries, so "a&amp;&amp;b" gives three fields with an empty middle
    /// one, and a value that itself contains '&amp;' shifts every later field. Input without
    /// '&amp;' gives a one-element array, so "abc" becomes a token of "abc".
    /// </summary>
    private static string CallTongRenGetAuthData(string data) 
    {
        string[] args = data.Split(new char[] { '&' });
        string token = args[0];

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("token", token);

        return MiniJSON.Json.Serialize(dic);
    }

    /// <summary>
    /// Takes uid from field 0 and token from field 2, so "u1&amp;name&amp;t9" gives uid "u1" and
    /// token "t9". Because field 2 is read, the input must have at least three fields.
    /// </summary>
    private static string CallWanDouJiaGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string uid = args[0];
        string username = args[1];
        string token = args[2];

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("uid", uid);
        dic.Add("token", token);

        return MiniJSON.Json.Serialize(dic);
    }

    /// <summary>
    /// Goes straight to the channel-specific plugin call. The public UnityCallSDKLogin uses the
    /// common plugin login instead.
    /// </summary>
    private static void CallWanDouJiaLogin()
    {
        AndroidPlugin.CallWanDouJiaLogin();
    }

    private static void CallWanDouJiaLogout()
    {
        AndroidPlugin.CallWanDouJiaLogout();
    }

    private static void CallWanDouJiaUserCenter()
    {
        AndroidPlugin.CallWanDouJiaUserCenter();
    }

    private static void CallWanDouJiaPay(string data)
    {
        AndroidPlugin.CallWanDouJiaPay(data);
    }

    /// <summary>
    /// Same shape as the TongRen handler: only field 0 is used, and it goes out as "token".
    /// </summary>
    private static string CallKuaiYongGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string token = args[0];

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("token", token);

        return MiniJSON.Json.Serialize(dic);
    }

    private static void CallKuaiYongLogin()
    {
    }

    private static void CallKuaiYongLogout()
    {
    }

    /// <summary>
    /// Registered in openUserFuncs, so on this channel a user-center request is found and then does
    /// nothing, with no log.
    /// </summary>
    private static void CallKuaiYongUserCenter()
    {
    }

    private static void CallKuaiYongPay(string data)
    {
    }

    /// <summary>
    /// Field 0 goes out as "token". Any fields after it are ignored.
    /// </summary>
    private static string CallPPGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string token = args[0];

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("token", token);

        return MiniJSON.Json.Serialize(dic);
    }

    private static void CallPPLogin()
    {
    } 

    private static void CallPPLogout()
    {
    }

    /// <summary>
    /// Registered as the user-center handler, but its body is empty, so the request ends here
    /// silently.
    /// </summary>
    private static void CallPPUserCenter()
    {
    }

    private static void CallPPPay(string data)
    {
    }

    /// <summary>
    /// Field 0 goes out as "token". Input without '&amp;' is used whole.
    /// </summary>
    private static string CallJiFengGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string token = args[0];

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("token", token);

        return MiniJSON.Json.Serialize(dic);
    }

    private static void CallJiFengLogin()
    {
    AndroidPlugin.JiFengLogin();

}
    private static void CallJiFengLogout()
    {
    AndroidPlugin.JiFengLogout();

    }

    private static void CallJiFengUserCenter()
    {
    AndroidPlugin.JiFengUserCenter();

    }

    private static void CallJiFengPay(string data)
    {
    AndroidPlugin.CallJiFengPay(data);

    }

    /// <summary>
    /// Field 0 is the uid and field 1 the session. For example, "42&amp;s1" gives uid "42" and
    /// session "s1". Fewer than two fields throws IndexOutOfRangeException.
    /// </summary>
    private static string CallXiaoMiGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string uid = args[0];
        string session = args[1];

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("session", session);
        dic.Add("uid", uid);

        return MiniJSON.Json.Serialize(dic);
    }

    private static void CallXiaoMiLogin()
    {
        AndroidPlugin.CallXiaoMiLogin();
    }

    private static void CallXiaoMiLogout()
    {
        AndroidPlugin.CallXiaoMiLogout();
    }

    private static void CallXiaoMiUserCenter()
    {
        AndroidPlugin.CallXiaoMiUserCenter();
    }

    private static void CallXiaoMiPay(string data)
    {
        AndroidPlugin.CallXiaoMiPay(data);
    }

    /// <summary>
    /// Needs at least three fields because field 2 is read. Only uid (field 0) and session (field
    /// 1) go into the JSON.
    /// </summary>
    private static string CallDuoKuGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string uid = args[0];
        string session = args[1];
        string username = args[2];

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("session", session);
        dic.Add("uid", uid);

        return MiniJSON.Json.Serialize(dic);
    }

    private static void CallDuoKuLogin()
    {
        AndroidPlugin.CallDuoKuLogin();
    }

    private static void CallDuoKuLogout()
    {
        AndroidPlugin.CallDuoKuLogout();
    }

    private static void CallDuoKuUserCenter()
    {
        AndroidPlugin.CallDuoKuUserCenter();
    }

    private static void CallDuoKuPay(string data)
    {
        AndroidPlugin.CallDuoKuPay(data);
    }

    /// <summary>
    /// Field 0 goes out under the key "code", not "token".
    /// </summary>
    private static string CallQiHooGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string code = args[0];

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("code", code);

        return MiniJSON.Json.Serialize(dic);
    }

    private static void CallQiHooLogin()
    {
        AndroidPlugin.CallQiHooLogin();
    }

    private static void CallQiHooLogout()
    {
        AndroidPlugin.CallQiHooLogout();
    }

    private static void CallQiHooUserCenter()
    {
        AndroidPlugin.CallQiHooUserCenter();
    }

    private static void CallQiHooPay(string data)
    {
        AndroidPlugin.CallQiHooPay(data);
    }

    /// <summary>
    /// Field 0 goes out as "sid".
    /// </summary>
    private static string CallUCGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string sid = args[0];

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("sid", sid);

        return MiniJSON.Json.Serialize(dic);
    }

    private static void CallUCLogin()
    {
    }

    private static void CallUCLogout()
    {
    }

    /// <summary>
    /// This channel's user center uses the common plugin entry rather than a channel-specific call.
    /// </summary>
    private static void CallUCUserCenter()
    {
        AndroidPlugin.CallCommomUserCenter();
    }

    private static void CallUCPay(string data)
    {
    }

    /// <summary>
    /// Registered in openExitFuncs, so UnityCallSDKExit on this channel ends in the plugin's common
    /// quit instead of the game's quit dialog.
    /// </summary>
    private static void CallUCExit()
    {
        AndroidPlugin.CallCommomQuit();
    }

    /// <summary>
    /// Reads the current role from RoleModel.Instance.RoleInfo and the server from
    /// LoginedServerInfo. It must run only after a role is loaded and a server is chosen, or those
    /// reads have nothing valid to send.
    /// </summary>
    private static void CallUCSubmitExtendData()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("roleId", Sword.RoleModel.Instance.RoleInfo.Id);
        dic.Add("roleName", Sword.RoleModel.Instance.RoleInfo.NickName);
        dic.Add("roleLevel", Sword.RoleModel.Instance.RoleInfo.Level);
        dic.Add("zoneId", LoginedServerInfo.serverId);
        dic.Add("zoneName", LoginedServerInfo.serverName);

        // The role and zone values are serialized in one JSON object, which the plugin receives as
        // a single string.
        string json_string = MiniJSON.Json.Serialize(dic);

        AndroidPlugin.CallCommomSubmitExtendData(json_string);
        
    }

    /// <summary>
    /// Field 0 goes out as "token".
    /// </summary>
    private static string CallMuzhiwanGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string token = args[0];

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("token", token);

        return MiniJSON.Json.Serialize(dic);
    }

    private static void CallMuzhiwanLogin()
    {
        AndroidPlugin.CallMuzhiwanLogin();
    }

    private static void CallMuzhiwanLogout()
    {
        AndroidPlugin.CallMuzhiwanLogout();
    }

    /// <summary>
    /// Registered as the user-center handler with an empty body, so on this channel the request is
    /// found and ignored.
    /// </summary>
    private static void CallMuzhiwanUserCenter()
    {
    }

    private static void CallMuZhiWanPay(string data)
    {
        AndroidPlugin.CallMuZhiWanPay(data);
    }

    /// <summary>
    /// 注销账号
    /// </summary>
    public void OnSdkLogOut(string msg)
    {
        // The message text does not affect the result: any call sends the player back to the login
        // panel.
        Login.BackToLoginPanel();
    }

    #region 爱贝

    /// <summary>
    /// Shared by AiBei and by every other channel id mapped to it in getAuthDataFuncs. Only field 0
    /// is used, sent as "uid".
    /// </summary>
    private static string CallAiBeiGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string uid = args[0];
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("uid", uid);
        return MiniJSON.Json.Serialize(dic);
    }

    /// <summary>
    /// 登陆接口
    /// </summary>
    private static void CallAiBeiLogin()
    {
        // Goes straight to the channel's own plugin login. The channel tables in this class list
        // only user-center and auth-data handlers for this channel.
        AndroidPlugin.CallAiBeiLogin();
    }

    /// <summary>
    /// 注销账号
    /// </summary>
    private static void CallAiBeiLogout()
    {
        AndroidPlugin.CallAiBeiLogout();
    }

    private static void CallAiBeiUserCenter()
    {
        // The user-center handler for AiBei and for all the channel ids that share it.
        AndroidPlugin.CallAiBeiUserCenter();
    }
    /// <summary>
    /// 调用支付接口
    /// </summary>
    private static void CallAiBeiPay(string data)
    {
        AndroidPlugin.CallAiBeiPay(data);

    }
    #endregion

    #region 金立
    /// <summary>
    /// Needs at least five fields, read in order as token, playerId, amigoUserId, amigoTn and
    /// amigoNa. For example, "t&amp;p&amp;u&amp;n&amp;a" maps each letter to one key. Note that
    /// playerId goes out under the lowercase key "playerid".
    /// </summary>
    private static string CallJinLiGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string token = args[0];
        string playerId = args[1];
        string amigoUserId = args[2];
        string amigoTn = args[3];
        string amigoNa = args[4];
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("token", token);
        dic.Add("playerid", playerId);
        dic.Add("amigoUserId", amigoUserId);
        dic.Add("amigoTn", amigoTn);
        dic.Add("amigoNa", amigoNa);
        return MiniJSON.Json.Serialize(dic);
    }
    /// <summary>
    /// 登陆接口
    /// </summary>
    private static void CallJinLiLogin()
    {
        AndroidPlugin.CallJinLiLogin();
    }

    /// <summary>
    /// 注销账号
    /// </summary>
    private static void CallJinLiLogout()
    {

    }

    /// <summary>
    /// Registered as the user-center handler, but its body is empty, so the request is accepted
    /// silently.
    /// </summary>
    private static void CallJinLiUserCenter()
    {

    }
    /// <summary>
    /// 调用支付接口
    /// </summary>
    private static void CallJinLiPay(string data)
    {
        AndroidPlugin.CallJinLiPay(data);

    }
    #endregion


    #region 应用汇

    /// <summary>
    /// Field 0 goes out as "uid".
    /// </summary>
    private static string CallYingYongHuiGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string uid = args[0];
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("uid", uid);
        return MiniJSON.Json.Serialize(dic);
    }

    /// <summary>
    /// 登陆接口
    /// </summary>
    private static void CallYingYongHuiLogin()
    {
        AndroidPlugin.CallYingYongHuiLogin();
    }

    /// <summary>
    /// 注销账号
    /// </summary>
    private static void CallYingYongHuiLogout()
    {
    }

    /// <summary>
    /// One of the channels whose user center really reaches the plugin.
    /// </summary>
    private static void CallYingYongHuiUserCenter()
    {
        AndroidPlugin.CallYingYongHuiUserCenter();
    }
    /// <summary>
    /// 调用支付接口
    /// </summary>
    private static void CallYingYongHuiPay(string data)
    {
        AndroidPlugin.CallYingYongHuiPay(data);

    }

    #endregion

    #region 安智
    /// <summary>
    /// Field 0 goes out as "sid".
    /// </summary>
    private static string CallAnZhiGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string sid = args[0];
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("sid", sid);
        return MiniJSON.Json.Serialize(dic);
    }

    /// <summary>
    /// 登陆接口
    /// </summary>
    private static void CallAnZhiLogin()
    {
        AndroidPlugin.CallAnZhiLogin();
    }

    /// <summary>
    /// 注销账号
    /// </summary>
    private static void CallAnZhiLogout()
    {
        AndroidPlugin.CallAnZhiLogout();
    }

    private static void CallAnZhiUserCenter()
    {
        AndroidPlugin.CallAnZhiUserCenter();
    } 

    /// <summary>
    /// 调用支付接口
    /// </summary>
    private static void CallAnZhiPay(string data)
    {
        AndroidPlugin.CallAnZhiPay(data);
    }

    #endregion

    #region 91IOS
    /// <summary>
    /// Needs two fields: field 0 becomes "uin" and field 1 becomes "sessionid".
    /// </summary>
    private static string CallNineOneIOSGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string uin = args[0];
        string sessionid = args[1];
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("uin", uin);
        dic.Add("sessionid", sessionid);
        return MiniJSON.Json.Serialize(dic);
    }
    
    /// <summary>
    /// 登陆接口
    /// </summary>
    private static void CallNineOneIOSLogin()
    {
    }

    /// <summary>
    /// 注销账号
    /// </summary>
    private static void CallNineOneIOSLogout()
    {

    }

    /// <summary>
    /// Registered in the user-center table with an empty body, so on this channel nothing opens.
    /// </summary>
    private static void CallNineOneIOSUserCenter()
    {

    }
    /// <summary>
    /// 调用支付接口
    /// </summary>
    private static void CallNineOneIOSPay(string data)
    {
    }
    #endregion

    #region iTools
    /// <summary>
    /// The single field 0 is sent as "sessionid".
    /// </summary>
    private static string CallItoolsGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string sessionid = args[0];
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("sessionid", sessionid);
        return MiniJSON.Json.Serialize(dic);
    }

    /// <summary>
    /// 登陆接口
    /// </summary>
    private static void CallItoolsLogin()
    {
    }

    /// <summary>
    /// 注销账号
    /// </summary>
    private static void CallItoolsLogout()
    {

    }

    /// <summary>
    /// Registered in the user-center table with an empty body, so the request is found and ignored.
    /// </summary>
    private static void CallItoolsUserCenter()
    {

    }
    /// <summary>
    /// 调用支付接口
    /// </summary>
    private static void CallItoolsPay(string data)
    {
    }
    #endregion

    #region 91Android

    /// <summary>
    /// Needs three fields, in order token, sessionid and loginUin, and all three go into the JSON.
    /// For example, "t&amp;s&amp;9" gives loginUin "9".
    /// </summary>
    private static string CallNineOneAndroidGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string token = args[0];
        string sessionid = args[1];
        string loginUin = args[2];
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("token", token);
        dic.Add("sessionid", sessionid);
        dic.Add("loginUin", loginUin);
        return MiniJSON.Json.Serialize(dic);
    }

    /// <summary>
    /// 登陆接口
    /// </summary>
    private static void CallNineOneAndroidLogin()
    {
        AndroidPlugin.CallNineOneAndroidLogin();
    }

    /// <summary>
    /// 注销账户
    /// </summary>
    private static void CallNineOneAndroidLogout()
    {
        AndroidPlugin.CallNineOneAndroidLogout();
    }


    /// <summary>
    /// 进入用户中心
    /// </summary>
    private static void CallNineOneAndroidUserCenter()
    {
        AndroidPlugin.CallNineOneAndroidUserCenter();
    }


    /// <summary>
    /// 进行支付
    /// </summary>
    /// <param name="data">支付接口参数</param>
    private static void CallNineOneAndroidPay(string data)
    {
        AndroidPlugin.CallNineOneAndroidPay(data);
    }


    /// <summary>
    /// 退出游戏
    /// </summary>
    private static void CallNineOneAndroidExit()
    {
        // Registered in openExitFuncs, so UnityCallSDKExit on this channel gives the exit flow to
        // the plugin instead of the game's quit dialog.
        AndroidPlugin.CallNineOneAndroidExit();
    }

    #endregion

    #region 同步推
    /// <summary>
    /// Field 0 goes out as "token".
    /// </summary>
    private static string CallTongbutuiGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string token = args[0];
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("token", token);
        return MiniJSON.Json.Serialize(dic);
    }

    private static void CallTongbutuiLogin()
    {
    }

    private static void CallTongbutuiLogout()
    {
    }

    /// <summary>
    /// Registered as the user-center handler with an empty body.
    /// </summary>
    private static void CallTongbutuiUserCenter()
    {
    }

    private static void CallTongbutuiPay(string data)
    {
    }
    #endregion

    #region 酷划
    private static string CallKooHooGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string token = args[0];
        string userName = args[1];
        string userID = args[1];
        string sign = args[1];
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("token", token);
        dic.Add("userID", userID);
        dic.Add("userName", userName);
        dic.Add("sign", sign);
        return MiniJSON.Json.Serialize(dic);
    }

    private static void CallKooHooLogin()
    {
        // Channel-specific plugin login, separate from the common login used by UnityCallSDKLogin.
        AndroidPlugin.CallKooHooLogin();
    }

    private static void CallKooHooLogout()
    {
        AndroidPlugin.CallKooHooLogout();
    }

    private static void CallKooHooUserCenter()
    {
        // The user-center handler that openUserFuncs dispatches to on this channel.
        AndroidPlugin.CallKooHooUserCenter();
    }

    private static void CallKooHooPay(string data)
    {
        AndroidPlugin.CallKooHooPay(data);
    }
    #endregion



    #region 联想
    /// <summary>
    /// Needs two fields: field 0 becomes "lpsust" and field 1 becomes "realm".
    /// </summary>
    private static string CallLenovoGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string lpsust = args[0];
        string realm = args[1];
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("lpsust", lpsust);
        dic.Add("realm", realm);
        return MiniJSON.Json.Serialize(dic);
    }

    private static void CallLenovoLogin()
    {
        AndroidPlugin.CallLenovoLogin();
    }

    private static void CallLenovoLogout()
    {
        AndroidPlugin.CallLenovoLogout();
    }

    private static void CallLenovoUserCenter()
    {
        // Dispatched through openUserFuncs on this channel.
        AndroidPlugin.CallLenovoUserCenter();
    }

    private static void CallLenovoPay(string data)
    {
        AndroidPlugin.CallLenovoPay(data);
    }
    #endregion


    #region 海马
    /// <summary>
    /// Field 0 goes out as "uid".
    /// </summary>
    private static string CallHaimaGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string uid = args[0];
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("uid", uid);
        return MiniJSON.Json.Serialize(dic);
    }

    private static void CallHaimaLogin()
    {
    }

    private static void CallHaimaLogout()
    {
    }

    /// <summary>
    /// Registered as the user-center handler with an empty body.
    /// </summary>
    private static void CallHaimaUserCenter()
    {
    }

    private static void CallHaimaPay(string data)
    {
    }
    #endregion

    #region 爱思
    /// <summary>
    /// Field 0 goes out as "token".
    /// </summary>
    private static string CallAiSiGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string token = args[0];

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("token", token);

        return MiniJSON.Json.Serialize(dic);
    }

    private static void CallAiSiLogin()
    {
    }

    private static void CallAiSiLogout()
    {
    }

    /// <summary>
    /// Registered as the user-center handler with an empty body, so the request does nothing.
    /// </summary>
    private static void CallAiSiUserCenter()
    {
    }

    private static void CallAiSiPay(string data)
    {
    }
    #endregion

    #region 华为
    /// <summary>
    /// Field 0 goes out under the key "access_token".
    /// </summary>
    private static string CallHuaWeiGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string access_token = args[0];

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("access_token", access_token);

        return MiniJSON.Json.Serialize(dic);
    }

    private static void CallHuaWeiLogin()
    {
        AndroidPlugin.CallHuaWeiLogin();
    }

    private static void CallHuaWeiLogout()
    {
        AndroidPlugin.CallHuaWeiLogout();
    }

    private static void CallHuaWeiUserCenter()
    {
        // The user-center handler that openUserFuncs dispatches to on this channel.
        AndroidPlugin.CallHuaWeiUserCenter();
    }

    private static void CallHuaWeiPay(string data)
    {
        AndroidPlugin.CallHuaWeiPay(data);
    }

    #endregion

    #region 优酷
    /// <summary>
    /// Needs two fields: field 0 becomes "session" and field 1 goes out under the key "useName",
    /// spelled exactly like that.
    /// </summary>
    private static string CallYouKuGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string session = args[0];
        string useName = args[1];

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("session", session);
        dic.Add("useName", useName);

        return MiniJSON.Json.Serialize(dic);
    }

    private static void CallYouKuLogin()
    {
        AndroidPlugin.CallYouKuLogin();
    }

    private static void CallYouKuLogout()
    {
        AndroidPlugin.CallYouKuLogout();
    }

    private static void CallYouKuUserCenter()
    {
        // The user-center handler that openUserFuncs dispatches to on this channel.
        AndroidPlugin.CallYouKuUserCenter();
    }

    private static void CallYouKuPay(string data)
    {
        AndroidPlugin.CallYouKuPay(data);
    }
    #endregion

    #region VIVO
    /// <summary>
    /// Field 0 goes out under the key "access_token", like the HuaWei handler.
    /// </summary>
    private static string CallVivoGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string access_token = args[0];

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("access_token", access_token);

        return MiniJSON.Json.Serialize(dic);
    }

    private static void CallVivoLogin()
    {
        AndroidPlugin.CallVivoLogin();
    }

    private static void CallVivoLogout()
    {
        AndroidPlugin.CallVivoLogout();
    }

    private static void CallVivoUserCenter()
    {
        // The user-center handler that openUserFuncs dispatches to on this channel.
        AndroidPlugin.CallVivoUserCenter();
    }

    private static void CallVivoPay(string data)
    {
        AndroidPlugin.CallVivoPay(data);
    }
    #endregion

    #region 昊动
    /// <summary>
    /// Needs five fields, in order token, appid, gameUserId, sessionid and username, and all five
    /// go into the JSON. Fewer than five throws IndexOutOfRangeException before anything is
    /// returned.
    /// </summary>
    private static string CallHaoDongGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string token = args[0];
        string appid = args[1];
        string gameUserId = args[2];
        string sessionid = args[3];
        string username = args[4];

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("token", token);
        dic.Add("appid", appid);
        dic.Add("gameUserId", gameUserId);
        dic.Add("sessionid", sessionid);
        dic.Add("username", username);

        return MiniJSON.Json.Serialize(dic);
    }

    private static void CallHaoDongLogin()
    {
        AndroidPlugin.CallHaoDongLogin();
    }

    private static void CallHaoDongLogout()
    {
        AndroidPlugin.CallHaoDongLogout();
    }

    private static void CallHaoDongUserCenter()
    {
        // The user-center handler that openUserFuncs dispatches to on this channel.
        AndroidPlugin.CallHaoDongUserCenter();
    }

    private static void CallHaoDongPay(string data)
    {
        AndroidPlugin.CallHaoDongPay(data);
    }
    #endregion

    #region 当乐

    /// <summary>
    /// Needs four fields, in order token, nickname, username and mid, and each goes out under the
    /// key of the same name.
    /// </summary>
    private static string CallDangLeGetAuthData(string data)
    {
        string[] args = data.Split(new char[] { '&' });
        string token = args[0];
        string nickname = args[1];
        string username = args[2];
        string mid = args[3];

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("token", token);
        dic.Add("nickname", nickname);
        dic.Add("username", username);
        dic.Add("mid", mid);

        return MiniJSON.Json.Serialize(dic);
    }

    private static void CallDangLeLogin()
    {
        AndroidPlugin.CallDangLeLogin();
    }

    private static void CallDangLeLogout()
    {
        AndroidPlugin.CallDangLeLogout();
    }

    private static void CallDangLeUserCenter()
    {
        // The user-center handler that openUserFuncs dispatches to on this channel.
        AndroidPlugin.CallDangLeUserCenter();
    }

    private static void CallDangLePay(string data)
    {
        AndroidPlugin.CallDangLePay(data);
    }
    #endregion

    #region 酷派

    /// <summary>
    /// Field 0 goes out as "token". Input without '&amp;' is used whole.
    /// </summary>
    private static string CallCoolPadGetAuthData(string data) 
    {
        string[] args = data.Split(new char[] { '&' });
        string token = args[0];
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("token", token);

        return MiniJSON.Json.Serialize(dic);
    }

    private static void CallCoolPadLogin()
    {
        AndroidPlugin.CallCoolPadLogin();
    }

    private static void CallCoolPadLogout()
    {
        AndroidPlugin.CallCoolPadLogout();
    }

    private static void CallCoolPadUserCenter()
    {
        // The user-center handler that openUserFuncs dispatches to on this channel.
        AndroidPlugin.CallCoolPadUserCenter();
    }

    private static void CallCoolPadPay(string data) 
    {
        // Payment data is passed through unchanged. The empty-data check lives only in
        // UnityCallPay, which uses the common pay entry.
        AndroidPlugin.CallCoolPadPay(data);
    }

    #endregion
}
