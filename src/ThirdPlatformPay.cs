/*
 * Runs the in-game purchase flow for third-party store channels. CallPay stores the good id on the
 * singleton and asks the server for an order code over TCP RPC. OnRpcGetOrderCode unpacks the
 * reply and then either shows the server's text in an error dialog or passes the order to
 * OnCallPay. OnCallPay builds a field dictionary from GoodsInfo and user data, and a per-channel
 * builder chosen by Config.chanelId adds channel fields and serializes it with MiniJSON. The
 * resulting string goes to ThirdPlatformLogin.UnityCallPay, and the remaining public methods take
 * one string and log, quit or call into Login.
 */
using UnityEngine;
using Sword;
using EventType = Sword.EventType;
using System.Collections.Generic;
using System;
using MiniJSON;

public class ThirdPlatformPay : Singleton<ThirdPlatformPay>
{
    /// <summary>
    /// Set by CallPay and read by OnCallPay when the server reply arrives; if it is still null or
    /// empty at that point, OnCallPay returns without doing anything.
    /// </summary>
    string goodId;
    public static string notifyUrl;

    private delegate string OpenPayFunc(Dictionary<string, object> json);
    /// <summary>
    /// Maps each channel to the function that finishes its pay JSON, and several channels share
    /// GetIOSPayData or GetAiBeiPayData. A channel with no entry here, such as Dev or Apple, gets
    /// no pay call, because GetUnityCallPayData returns null for it.
    /// </summary>
    static Dictionary<ConfigDef.ChanelId, OpenPayFunc> getPayDataFuncs = new Dictionary<ConfigDef.ChanelId, OpenPayFunc>()
    {
        {ConfigDef.ChanelId.WanDouJia, GetWanDouJiaPayData},
        {ConfigDef.ChanelId.QiHoo, GetQiHooPayData},
        {ConfigDef.ChanelId.XiaoMi,GetXiaoMiPayData},
        {ConfigDef.ChanelId.KuaiYong,GetIOSPayData},
        {ConfigDef.ChanelId.DuoKu,GetDuoKuPayData},
        {ConfigDef.ChanelId.PP,GetIOSPayData},
        {ConfigDef.ChanelId.NineOneIOS,GetIOSPayData},
        { ConfigDef.ChanelId.Itools, GetIOSPayData },
        { ConfigDef.ChanelId.Tongbutui, GetIOSPayData },
        { ConfigDef.ChanelId.Haima, GetIOSPayData },
        {ConfigDef.ChanelId.Lenovo,GetLenovoPayData},
        {ConfigDef.ChanelId.UC,GetUCPayData},
        {ConfigDef.ChanelId.HuaWei,GetHuaWeiPayData},
        {ConfigDef.ChanelId.AnZhi,GetAnZhiPayData},
        {ConfigDef.ChanelId.YouKu,GetYouKuPayData},
        { ConfigDef.ChanelId.AiBei, GetAiBeiPayData },
        { ConfigDef.ChanelId.YouYi, GetAiBeiPayData },
        { ConfigDef.ChanelId.Mt17173, GetAiBeiPayData },
        {ConfigDef.ChanelId.JiYouWang ,GetAiBeiPayData},
        { ConfigDef.ChanelId.MoJiChina, GetAiBeiPayData },
        { ConfigDef.ChanelId.NDuo, GetAiBeiPayData },
        { ConfigDef.ChanelId.Muzhiwan, GetMuZhiWanPayData },
        { ConfigDef.ChanelId.JinLi, GetJinLiPayData },
        {ConfigDef.ChanelId.NineOneAndroid,GetNineOneAndroidPayData},
        {ConfigDef.ChanelId.Vivo,GetVivoPayData},
        {ConfigDef.ChanelId.JiFeng,GetJiFengPayData},
        { ConfigDef.ChanelId.YingYongHui, GetYingYongHuiPayData },
        { ConfigDef.ChanelId.KooHoo, GetKooHooPayData },
        { ConfigDef.ChanelId.HaoDong, GetHaoDongPayData },
        { ConfigDef.ChanelId.DangLe, GetDangLePayData },
        { ConfigDef.ChanelId.CoolPad, GetCoolPadPayData },
		{ConfigDef.ChanelId.AiSi,GetIOSPayData},
        { ConfigDef.ChanelId.GuoMei, GetAiBeiPayData },
        { ConfigDef.ChanelId.YouLeYuan, GetAiBeiPayData },
    };

    /// <summary>
    /// Looks up the builder for Config.chanelId at call time and returns its JSON, or null when the
    /// channel has no entry; OnCallPay takes null as a reason to skip the native call.
    /// </summary>
    private static string GetUnityCallPayData(Dictionary<string, object> data)
    {
        if (data == null)
        {
            Debug.LogWarning("Warning pay data is null!");
            // A null input is replaced by an empty dictionary so builders can still Add to it,
            // though builders that read json["goodId"] would then throw KeyNotFoundException.
            data = new Dictionary<string, object>();
        }
        OpenPayFunc func = null;
        getPayDataFuncs.TryGetValue(Config.chanelId, out func);
        if (func == null)
        {
            UtilLog.LogNormal("no open pay function func found for channel id :\t" + Config.chanelId+" data="+data);
            return null;
        }
        return func(data); 
    }
    static string GetWanDouJiaPayData(Dictionary<string, object> json)
    {
        return Json.Serialize(json);
    }
    static string GetQiHooPayData(Dictionary<string, object> json)
    {
        // Adds the SDK login token and uid kept by LoginModel; Dictionary.Add throws if either key
        // is already present, so the input must not carry them.
        json.Add("token", LoginModel.login_SDK_token);
        json.Add("qihooUid", LoginModel.login_SDK_uid);
        return Json.Serialize(json);
    }
    static string GetXiaoMiPayData(Dictionary<string, object> json)
    {
        // Adds player display data as strings: current gold, VIP level, level derived from
        // experience, alliance name and chosen server name.
        json.Add("nowJunFei", Singleton<RoleModel>.Instance.RoleInfo.Gold.ToString());
        json.Add("vipLevel", Singleton<VipModel>.Instance.Level + string.Empty);
        json.Add("level", ExpInfo.GetLevelByExp(Singleton<UserData>.Instance.Exp).ToString());
        json.Add("alliance", AllianceDataStore.Alliance.Name);
        json.Add("serverName", LoginModel.chosedServerName);
        return Json.Serialize(json);
    }
    static string GetIOSPayData(Dictionary<string, object> json)
    { 
        return Json.Serialize(json);
    }
    static string GetDuoKuPayData(Dictionary<string, object> json)
    {
        return Json.Serialize(json);
    }
    static string GetLenovoPayData(Dictionary<string, object> json)
    {
        // Needs the goodId entry, which OnCallPay always supplies; waresid is the GoodsInfo ware
        // id looked up from it.
        json.Add("waresid", GoodsInfo.GetWareId(json["goodId"] as string));
        return Json.Serialize(json);
    }
    static string GetUCPayData(Dictionary<string, object> json)
    {
        // allowContinuousPay is stored as a boolean and serverId keeps its own type, while grade
        // is the experience-derived level as a string.
        json.Add("allowContinuousPay", false);
        json.Add("serverId",LoginedServerInfo.serverId);
        json.Add("grade", ExpInfo.GetLevelByExp(Singleton<UserData>.Instance.Exp).ToString());
        return Json.Serialize(json);
    }
    static string GetAnZhiPayData(Dictionary<string, object> json)
    {
        return Json.Serialize(json);
    }
    static string GetAiBeiPayData(Dictionary<string, object> json)
    {
        json.Add("waresid", GoodsInfo.GetWareId(json["goodId"] as string));
        return Json.Serialize(json);
    }
    static string GetYingYongHuiPayData(Dictionary<string, object> json)
    {
        //waresid（游戏计费点规则），必传参数
        json.Add("waresid", GoodsInfo.GetWareId(json["goodId"] as string));
        return Json.Serialize(json);
    }
    private static string GetMuZhiWanPayData(Dictionary<string, object> json)
    {
        return Json.Serialize(json);
    }
    private static string GetJinLiPayData(Dictionary<string, object> json)
    {
        return Json.Serialize(json);
    }
    private static string GetNineOneAndroidPayData(Dictionary<string, object> json)
    {
        return Json.Serialize(json);
    }
    private static string GetYouKuPayData(Dictionary<string, object> json)
    {
        return Json.Serialize(json);
    }
    private static string GetHuaWeiPayData(Dictionary<string, object> json)
    {
        return Json.Serialize(json);
    }
    private static string GetVivoPayData(Dictionary<string, object> json)
    {
        return Json.Serialize(json);
    }
    private static string GetJiFengPayData(Dictionary<string, object> json)
    {
        return Json.Serialize(json);
    }
    private static string GetKooHooPayData(Dictionary<string, object> json)
    {
        // serverId is the only field this channel adds.
        json.Add("serverId", LoginedServerInfo.serverId);
        return Json.Serialize(json);
    }
    private static string GetHaoDongPayData(Dictionary<string, object> json)
    {
        return Json.Serialize(json);
    }
    private static string GetDangLePayData(Dictionary<string, object> json)
    {
        return Json.Serialize(json);
    }
    static string GetCoolPadPayData(Dictionary<string, object> json)
    {
        // Same shape as the AiBei builder, but waresid comes from GoodsInfo.GetCoolPadGoodId
        // instead of GetWareId.
        json.Add("waresid", GoodsInfo.GetCoolPadGoodId(json["goodId"] as string));
        return Json.Serialize(json);
    }


    /// <summary>
    /// Starts a purchase; the good id is kept on the singleton because OnRpcGetOrderCode reads no
    /// good id from the reply, and msg is not used.
    /// </summary>
    public static void CallPay(string goodId, string msg)
    {
        Singleton<ThirdPlatformPay>.Instance.goodId = goodId;
        Singleton<ThirdPlatformPay>.Instance.RpcGetOrderCode(goodId);
    }

    public static bool IsCanOpenJunFeiList()
    {
        switch (Config.chanelId)
        {
            case ConfigDef.ChanelId.Dev:
            case ConfigDef.ChanelId.Windows:
            case ConfigDef.ChanelId.Apple:
            case ConfigDef.ChanelId.iOSKY:
            case ConfigDef.ChanelId.NineOneIOS:
            case ConfigDef.ChanelId.NDuoIOS:
            case ConfigDef.ChanelId.AppStore:
            case ConfigDef.ChanelId.DuoKu:
            case ConfigDef.ChanelId.Itools:
            case ConfigDef.ChanelId.Tongbutui:
            case ConfigDef.ChanelId.Haima:
                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// Second half of the flow, run after a nonzero-status order-code reply; orderId, notifyUrl and
    /// the platform fields come from that reply, and everything else comes from local models.
    /// </summary>
    private void OnCallPay(string orderId, string notifyUrl, string platformOrderId, string platformSign,string submitTime)
    {
        Debug.Log("orderId is :\t " + orderId);
        if (string.IsNullOrEmpty(goodId))
        {
            return;
        }
        int price = GoodsInfo.GetPrice(goodId);
        // For these three channels the price is divided by 100 using integer division, so 600
        // becomes 6 and 650 also becomes 6; other channels get GoodsInfo.GetPrice unchanged.
        if (Config.chanelId == ConfigDef.ChanelId.JiFeng || Config.chanelId == ConfigDef.ChanelId.HuaWei
            || Config.chanelId == ConfigDef.ChanelId.Vivo)
            price = price / 100;
        string subject = GoodsInfo.GetSubject(goodId);
        string desc = GoodsInfo.GetDesc(goodId);
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("money", price);
        dict.Add("subject", subject);
        dict.Add("desc", subject);
        dict.Add("orderId", orderId);
        dict.Add("platformOrderId", platformOrderId);
        dict.Add("platformSign", platformSign);
        dict.Add("notifyUrl",notifyUrl);
        dict.Add("goodId",goodId);
        dict.Add("uid",ClientStore.GetUserId());//服控使用
        dict.Add("nickName",Singleton<UserData>.Instance.Nickname);//服控使用
        dict.Add("submitTime", submitTime); //服控使用
        // Channel builders append to this same dictionary before serializing it, so a builder must
        // not Add any key already set here.
        string json = GetUnityCallPayData(dict);
        if (json != null)
            ThirdPlatformLogin.UnityCallPay(json);
    }

    public void RpcGetOrderCode(string goodId)
    {
        // The request arguments are the channel id as an int, the good id, and the constant 1.
        List<object> errRpcArgs = new List<object>() { (int)Config.chanelId, goodId, 1};
        TcpRpc.Call(RpcDispatch.RPC_SERVER_REQ_ORDER_CODE, errRpcArgs);
    }
    /// <summary>
    /// Expects a list of at least four items: a status, the order code or error text, a string
    /// passed on as notifyUrl, and a string-keyed extra map. A wrong element type makes a cast
    /// throw InvalidCastException.
    /// </summary>
    public static void OnRpcGetOrderCode(object data)
    {
        List<object> datas = (List<object>)data;
        int status = Convert.ToInt32(datas[0]);
        string orderCode = (string)datas[1];
        string ordersn = (string)datas[2];
        string platformOrderId = string.Empty;
        string platformSign = string.Empty;
        string submitTime = string.Empty;
        Dictionary<string, object> extraMap = (Dictionary<string, object>)datas[3];
        // Channels other than JinLi read platform_orderid and sign only when the map has two or
        // more entries; with fewer entries, both stay empty strings.
        if ((Config.chanelId != ConfigDef.ChanelId.JinLi)&&(extraMap.Count >=2))
        {
            platformOrderId = (string)extraMap["platform_orderid"];
            platformSign = (string)extraMap["sign"];
        }
        // JinLi reads only submit_time, which must be in the map, and its platform fields stay
        // empty.
        if (Config.chanelId == ConfigDef.ChanelId.JinLi)
        {
            submitTime = (string)extraMap["submit_time"];
        }
        // On status 0, orderCode holds the text shown in the error dialog, and OnCallPay is not
        // called.
        if (status == 0)
        {
            AlertDialog.ShowDialog(null, null, "提示", orderCode, new string[] { "确定" },AlertDialog.Style.Error);
            CashShop.ShowOrHideLoading(false);
            return;
        }
        Singleton<ThirdPlatformPay>.Instance.OnCallPay(orderCode, ordersn, platformOrderId, platformSign, submitTime);
        // The shop loading indicator is hidden on both the error path and the success path.
        CashShop.ShowOrHideLoading(false);
    }


    public void OnSdkPaySuccess(string msg)
    {
        Debug.Log("OnSdkPaySuccess=" + msg);
    }
    public void OnSdkPayError(string msg)
    {
        Debug.Log("OnSdkPayError=" + msg);
    }
    public void QuitUnityGame(string msg)
    {
        Debug.Log("QuitUnityGame from native call!");
        Application.Quit();
    }
    public void OnBackToGame(string msg)
    {
    }
    public void BeforeKYSDKLogin(string msg)
    {
        // Returns to the login panel before the shared pre-login step; the NineOne variant below
        // skips the panel step.
        Login.BackToLoginPanel();
        Login.BeforeSDKLogin(); 
    }
    public void BeforeNineOneSDKLogin(string msg)
    {
        Login.BeforeSDKLogin();   
    }

    public void AutoHideLoadingByTime(int secends)
    {
        // Schedules HideShopLoading after the given number of seconds and passes an empty string
        // as its argument.
        TimeManager.RunAfterTime(secends, HideShopLoading, string.Empty);
    }
    public void HideShopLoading(object args)
    {
    }
}
