/*
 * Bridges the game to Java methods on the running Android activity. Every public method follows
 * one pattern. It records a label in funcName, then calls InitAndroidPlugins, which fetches and
 * caches the activity in jo on first use. It then invokes a named Java method with a boxed
 * argument array. Because jo is shared by every method, InitAndroidPlugins must run before any
 * jo.Call, or jo would still be null. Many wrappers for different channels send the very same Java
 * method name, so the activity built into the package decides which handler answers.
 */
using System;
using UnityEngine;

/// <summary>
/// Every member is static, so callers use the class directly and never need an instance of this
/// component in a scene.
/// </summary>
public class AndroidPlugin : MonoBehaviour
{
    /// <summary>
    /// Label of the request in progress. InitAndroidPlugins only reads it for its log line, so it
    /// changes logging and nothing that reaches Java.
    /// </summary>
    static string funcName;
    /// <summary>
    /// Cached reference to the current Android activity. It is null until the first
    /// InitAndroidPlugins call, then reused by every wrapper for the rest of the process.
    /// </summary>
    static AndroidJavaObject jo = null;
    /// <summary>
    /// Lazy initialiser called at the top of every wrapper. The first call reads the activity
    /// through JNI and stores it. Later calls only log funcName, which the caller set just before,
    /// so the log names the request about to be sent.
    /// </summary>
    public static void InitAndroidPlugins()
    {
        if (jo == null)
        {
            Log("jo ins null!");
            // UnityPlayer is the activity host class of Unity Android builds; its static
            // currentActivity field holds the activity that receives every jo.Call below.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        else
        {
            // Only reached once jo exists, so the label of the very first request in a run is
            // never logged here.
            Log("funcName is :\t" + funcName);
        }
    }


    /// <summary>
    /// Sends the text and the image bytes as a Java String and byte[] to the activity method of the
    /// same name; the argument order must match the Java signature.
    /// </summary>
    public static void OpenSinaWeibo(string str, byte[] imgData)
    {
        funcName = "OpenSinaWeibo";
        InitAndroidPlugins();
        Log("The device is : \t" + Application.platform);
        // AndroidJavaObject.Call matches the Java method by name and by a signature built from
        // these argument types, so changing a C# type here changes which Java overload is looked
        // up.
        jo.Call("OpenSinaWeibo", new System.Object[] { str, imgData });
    }

    public static void OpenCmgeSys()
    {
        funcName = "OpenCmgeSys";
        InitAndroidPlugins();
        Log("The device is : \t" + Application.platform);
        // An empty array means the Java method takes no parameters.
        jo.Call("OpenCmgeSys", new System.Object[] { });
    }

    public static void OpenTecentWeibo(string str, byte[] imgData)
    {
        funcName = "OpenTecentWeibo";
        InitAndroidPlugins();
        Log("The device is : \t" + Application.platform);
        jo.Call("OpenTecentWeibo", new System.Object[] { str, imgData });
    }

    /// <summary>
    /// The third argument is a fixed id string, the same one both cancel wrappers send, so
    /// scheduling and cancelling use matching ids. timeSpan travels as a string here, whereas
    /// CallSendNotice sends an int.
    /// </summary>
    public static void SendNotification(string timeSpan, string noticeText)
    {
        // The label equals the Java method name rather than the wrapper name.
        funcName = "SendNotice";
        InitAndroidPlugins();
        jo.Call("SendNotice", new System.Object[] { timeSpan, noticeText, "88888" });
    }

    public static void CancelNotification()
    {
        funcName = "CancelNotice";
        InitAndroidPlugins();
        jo.Call("CancelNotice", new System.Object[] { "88888" });
    }

    /// <summary>
    /// Identical to CancelNotification in label, Java method and id; the two differ only in name.
    /// </summary>
    public static void CancelNotificationInBackground()
    {
        funcName = "CancelNotice";
        InitAndroidPlugins();
        jo.Call("CancelNotice", new System.Object[] { "88888" });
    }

    /// <summary>
    /// amount is boxed as an int, so the Java method must take an int in fourth place after three
    /// strings.
    /// </summary>
    public static void GoToYouAiPayWnd(string serverId, string roleName, string callback, int amount)
    {
        funcName = "GotoPay";
        InitAndroidPlugins();
        jo.Call("GotoPay", new System.Object[] { serverId, roleName, callback, amount });
    }

    public static void LoginToNineone()
    {
 
    }

    public static void LoginToAnzhi()
    {

    }

    public static void LoginToMuzhiwan()
    {

    }

    /// <summary>
    /// This login goes through the Java method openLoginDiag, not the CallLogin used by most
    /// channel wrappers further down.
    /// </summary>
    public static void LoginToDangle()
    {
        funcName = "openLoginDiag";
        InitAndroidPlugins();
        jo.Call("openLoginDiag", new System.Object[] { });
    }

    /// <summary>
    /// The label is the wrapper name while the Java method is GoToLogin, so logs show the C# side
    /// of the mapping.
    /// </summary>
    public static void LoginToYouai()
    {
        funcName = "LoginToYouai";
        InitAndroidPlugins();
        jo.Call("GoToLogin", new System.Object[] { });
    }

    public static void LoginToCMGE()
    {
        funcName = "LoginToCMGE";
        InitAndroidPlugins();
        jo.Call("OpenLoginWnd", new System.Object[] { });
    }

    /// <summary>
    /// Passes two fixed int arguments to ShowFloatView; their meaning is defined only on the Java
    /// side.
    /// </summary>
    public static void ShowCMGEFloatView()
    {
        funcName = "ShowCMGEFloatView";
        InitAndroidPlugins();
        jo.Call("ShowFloatView", new System.Object[] { 10, 200 });
    }

    public static void OpenYouaiUserCenter()
    {
        funcName = "GotoUserCenter";
        InitAndroidPlugins();
        Log("The device is : \t" + Application.platform);
        jo.Call("GotoUserCenter", new System.Object[] { });
    }
    /// <summary>
    /// Single logging point for this class; every message goes to UtilLog at normal level.
    /// </summary>
    public static void Log(string msg)
    {
        UtilLog.LogNormal(msg);
    }
    //发送推送通知
    public static void CallSendNotice(int timeSpan, string noticeText, string titleText, int noticeId, string other)
    {
        // Both push wrappers return before touching the activity when the game setting disables
        // push. With push off nothing is logged or sent, and a cancel request is dropped as well.
        if (Sword.Singleton<Sword.GameStarterSetting>.Instance.IsPushNotication == false)
            return;

        UtilLog.LogNormal("call sendNotice " + noticeText + " " + titleText);
        funcName = "CallSendNotice";
        InitAndroidPlugins();
        // Five arguments in the order int, String, String, int, String. The Java overload is
        // resolved from exactly this order and these types.
        jo.Call("CallSendNotice", new System.Object[] { timeSpan, noticeText, titleText, noticeId, other });
    }
    //取消推送通知
    public static void CallCancelNotice(string noticeId)
    {
        // Same push gate as CallSendNotice, so a cancel is only sent while push is enabled.
        if (Sword.Singleton<Sword.GameStarterSetting>.Instance.IsPushNotication == false)
            return;

        UtilLog.LogNormal("call CallCancelNotice " + noticeId); 
        funcName = "CallCancelNotice";
        InitAndroidPlugins();
        jo.Call("CallCancelNotice", new System.Object[] { noticeId});
    }
    /// <summary>
    /// Non-generic Call discards any Java return value, so the result of the check cannot come back
    /// through this method.
    /// </summary>
    public static void CallCheckConnect()
    {
        funcName = "CallCheckConnect";
        InitAndroidPlugins();
        jo.Call("CallCheckConnect", new System.Object[] { });
    }
    //安卓下载更新包
    public static void CallInstallApp(string appPath)
    {
        // CheckVersion.InstallAndroid calls this with the full path of the downloaded package
        // under persistentDataPath.
        funcName = "CallInstallApp";
        InitAndroidPlugins();
        jo.Call("CallInstallApp", new System.Object[] { appPath });
    }
    //小米登陆
    public static void CallXiaoMiLogin()
    {
        // The channel wrappers from here on come in sets of login, logout, user centre and pay.
        // This set uses its own Java names for login, logout and user centre, and the shared
        // CallPay for pay.
        funcName = "CallXiaoMiLogin";
        InitAndroidPlugins();
        jo.Call("CallXMLogin", new System.Object[] { });
    }
    //小米登出
    public static void CallXiaoMiLogout()
    {
        funcName = "CallXiaoMiLogout";
        InitAndroidPlugins();
        jo.Call("CallXMLogout", new System.Object[]{ });
    }
    //小米个人中心
    public static void CallXiaoMiUserCenter()
    {
        funcName = "CallXiaoMiUserCenter";
        InitAndroidPlugins();
        jo.Call("CallOpenUserCenter", new System.Object[] { });
    }
    //小米充值中心
    public static void CallXiaoMiPay(string data)
    {
        funcName = "CallXiaoMiPay";
        InitAndroidPlugins();
        // data is a single string handed to Java untouched; it is not built or checked here, so
        // its format is whatever the Java pay method expects.
        jo.Call("CallPay", new System.Object[] { data });
    }
    //玩豆家登陆
    public static void CallWanDouJiaLogin()
    {
        // From this set on, channels send the same four Java names: CallLogin, CallLogout,
        // CallUserCenter and CallPay. Picking one wrapper over another changes only the funcName
        // label, not the call itself.
        funcName = "CallWanDouJiaLogin";
        InitAndroidPlugins();
        jo.Call("CallLogin", new System.Object[] { });
    }
    //玩豆家登出
    public static void CallWanDouJiaLogout()
    {
        funcName = "CallWanDouJiaLogout";
        InitAndroidPlugins();
        jo.Call("CallLogout", new System.Object[] { });
    }
    //玩豆家个人中心
    public static void CallWanDouJiaUserCenter()
    {
        funcName = "CallWanDouJiaUserCenter";
        InitAndroidPlugins();
        jo.Call("CallUserCenter", new System.Object[] { });
    }
    //玩豆家充值中心
    public static void CallWanDouJiaPay(string data)
    {
        funcName = "CallWanDouJiaPay";
        InitAndroidPlugins();
        jo.Call("CallPay", new System.Object[] { data });
    }

    //机锋登陆
    public static void JiFengLogin()
    {
        // The label OpenJiFengLogin differs from the wrapper name; labels are only log text and
        // need not match anything.
        funcName = "OpenJiFengLogin";
        InitAndroidPlugins();
        jo.Call("CallLogin", new System.Object[] { });
    }

    //机锋登出
    public static void JiFengLogout()
    {
        funcName = "JiFengLogout";
        InitAndroidPlugins();
        jo.Call("CallLogout", new System.Object[] { });
    }

    //机锋个人中心
    public static void JiFengUserCenter()
    {
        funcName = "JiFengUserCenter";
        InitAndroidPlugins();
        jo.Call("CallUserCenter", new System.Object[] { });
    }

    //机锋捷游充值中心
    public static void CallJiFengPay(string data)
    {
        funcName = "CallJiFengPay";
        InitAndroidPlugins();
        jo.Call("CallPay", new System.Object[] { data });
    }

    //多酷登陆
    public static void CallDuoKuLogin()
    {
        funcName = "CallDuoKuLogin";
        InitAndroidPlugins();
        jo.Call("CallLogin", new System.Object[] { });
    }

    //多酷登出
    public static void CallDuoKuLogout()
    {
        funcName = "CallDuoKuLogout";
        InitAndroidPlugins();
        jo.Call("CallLogout", new System.Object[] { });
    }

    //多酷个人中心
    public static void CallDuoKuUserCenter()
    {
        funcName = "CallDuoKuUserCenter";
        InitAndroidPlugins();
        jo.Call("CallUserCenter", new System.Object[] { });
    }

    //多酷充值中心
    public static void CallDuoKuPay(string data)
    {
        funcName = "CallDuoKuPay";
        InitAndroidPlugins();
        jo.Call("CallPay", new System.Object[] { data });
    }

    //奇虎360登陆
    public static void CallQiHooLogin()
    {
        // The label here is the Java name CallLogin, so in logs this request looks the same as
        // CallCommomLogin.
        funcName = "CallLogin";
        InitAndroidPlugins();
        jo.Call("CallLogin", new System.Object[] { });
    }

    //奇虎360登出
    public static void CallQiHooLogout()
    {
        funcName = "CallQiHooLogout";
        InitAndroidPlugins();
        jo.Call("CallLogout", new System.Object[] { });
    }

    //奇虎360个人中心
    public static void CallQiHooUserCenter()
    {
        funcName = "CallQiHooUserCenter";
        InitAndroidPlugins();
        jo.Call("CallUserCenter", new System.Object[] { });
    }

    //奇虎360充值中心
    public static void CallQiHooPay(string data)
    {
        funcName = "CallQiHooPay";
        InitAndroidPlugins();
        jo.Call("CallPay", new System.Object[] { data });
    }

    /// <summary>
    /// Same shape as the sets above, with no user-centre wrapper in this set.
    /// </summary>
    public static void CallMuzhiwanLogin()
    {
        funcName = "CallMuzhiwanLogin";
        InitAndroidPlugins();
        jo.Call("CallLogin", new System.Object[] { });
    }

    public static void CallMuzhiwanLogout()
    {
        funcName = "CallMuzhiwanLogout";
        InitAndroidPlugins();
        jo.Call("CallLogout", new System.Object[] { });
    }

    public static void CallMuZhiWanPay(string data)
    {
        funcName = "CallMuZhiWanPay";
        InitAndroidPlugins();
        jo.Call("CallPay", new System.Object[] { data });
    }

    /// <summary>
    /// Login, logout and pay reach Java; the user-centre wrapper below sends nothing.
    /// </summary>
    public static void CallAiBeiLogin()
    {
        funcName = "CallAiBeiLogin";
        InitAndroidPlugins();
        jo.Call("CallLogin", new System.Object[] { });
    }

    public static void CallAiBeiLogout()
    {
        funcName = "CallAiBeiLogout";
        InitAndroidPlugins();
        jo.Call("CallLogout", new System.Object[] { });
    }

    public static void CallAiBeiUserCenter()
    {
    }

    public static void CallAiBeiPay(string data)
    {
        funcName = "CallAiBeiPay";
        InitAndroidPlugins();
        jo.Call("CallPay", new System.Object[] { data });
    }

    /// <summary>
    /// Only login and pay reach Java for this set; logout and user centre are empty and send
    /// nothing.
    /// </summary>
    public static void CallJinLiLogin()
    {
        funcName = "CallJinLiLogin";
        InitAndroidPlugins();
        jo.Call("CallLogin", new System.Object[] { });
    }

    public static void CallJinLiLogout()
    {
    }

    public static void CallJinLiUserCenter()
    {
    }

    public static void CallJinLiPay(string data)
    {
        funcName = "CallJinLiPay";
        InitAndroidPlugins();
        jo.Call("CallPay", new System.Object[] { data });
    } 


    public static void CallYingYongHuiLogin()
    { 
        funcName = "CallJinLiLogin";
        InitAndroidPlugins();
        jo.Call("CallLogin", new System.Object[] { }); 
    }

    public static void CallYingYongHuiLogout()
    {
    }

    public static void CallYingYongHuiUserCenter()
    {
        funcName = "CallJinLiUserCenter";
        InitAndroidPlugins();
        jo.Call("CallUserCenter", new System.Object[] { });
    }

    public static void CallYingYongHuiPay(string data)
    {
        funcName = "CallYingYongHuiPay";
        InitAndroidPlugins();
        jo.Call("CallPay", new System.Object[] { data });
    } 

    /// <summary>
    /// Another full set; each wrapper maps to the shared Java names with its own label.
    /// </summary>
    public static void CallAnZhiLogin()
    {
        funcName = "CallAnZhiLogin";
        InitAndroidPlugins();
        jo.Call("CallLogin", new System.Object[] { });
    }

    //安智登出
    public static void CallAnZhiLogout()
    {
        funcName = "CallAnZhiLogout";
        InitAndroidPlugins();
        jo.Call("CallLogout", new System.Object[] { });
    }

    //安智个人中心
    public static void CallAnZhiUserCenter()
    {
        funcName = "CallAnZhiUserCenter";
        InitAndroidPlugins();
        jo.Call("CallUserCenter", new System.Object[] { });
    }

    //安智充值中心
    public static void CallAnZhiPay(string data)
    {
        funcName = "CallAnZhiPay";
        InitAndroidPlugins();
        jo.Call("CallPay", new System.Object[] { data });
    }

    //91登陆
    public static void CallNineOneAndroidLogin()
    {
        // This set adds an exit wrapper below, which calls CallExit rather than the CallQuit used
        // by CallCommomQuit.
        funcName = "CallNineOneAndroidLogin";
        InitAndroidPlugins();
        jo.Call("CallLogin", new System.Object[] { });
    }

    //91登出
    public static void CallNineOneAndroidLogout()
    {
        funcName = "CallNineOneAndroidLogout";
        InitAndroidPlugins();
        jo.Call("CallLogout", new System.Object[] { });
    }

    //91个人中心
    public static void CallNineOneAndroidUserCenter()
    {
        funcName = "CallNineOneAndroidUserCenter";
        InitAndroidPlugins();
        jo.Call("CallUserCenter", new System.Object[] { });
    }

    //91充值中心
    public static void CallNineOneAndroidPay(string data)
    {
        funcName = "CallNineOneAndroidPay";
        InitAndroidPlugins();
        jo.Call("CallPay", new System.Object[] { data });
    }

    //91退出
    public static void CallNineOneAndroidExit()
    {
        // Exit request for this set; the Java name CallExit is used nowhere else in the class.
        funcName = "CallNineOneAndroidExit";
        InitAndroidPlugins();
        jo.Call("CallExit", new System.Object[] { });
    }




    /// <summary>
    /// Only login and pay reach Java for this set; logout and user centre send nothing.
    /// </summary>
    public static void CallKooHooLogin()
    {
        funcName = "CallKooHooLogin";
        InitAndroidPlugins();
        jo.Call("CallLogin", new System.Object[] { });
    } 
    public static void CallKooHooLogout()
    {
    }

    public static void CallKooHooUserCenter()
    {
    }

    public static void CallKooHooPay(string data)
    {
        funcName = "CallKooHooPay";
        InitAndroidPlugins();
        jo.Call("CallPay", new System.Object[] { data });
    }
     
    /// <summary>
    /// Login, user centre and pay reach Java; logout sends nothing.
    /// </summary>
    public static void CallLenovoLogin()
    {
        funcName = "CallLenovoLogin";
        InitAndroidPlugins();
        jo.Call("CallLogin", new System.Object[] { });
    }

    public static void CallLenovoLogout()
    {
    }

    public static void CallLenovoUserCenter()
    {
        funcName = "CallLenovoUserCenter";
        InitAndroidPlugins();
        jo.Call("CallUserCenter", new System.Object[] { });
    }

    public static void CallLenovoPay(string data)
    {
        funcName = "CallLenovoPay";
        InitAndroidPlugins();
        jo.Call("CallPay", new System.Object[] { data });
    }

    /// <summary>
    /// Full set; every wrapper sends one of the shared Java names.
    /// </summary>
    public static void CallHuaWeiLogin()
    {
        funcName = "CallHuaWeiLogin";
        InitAndroidPlugins();
        jo.Call("CallLogin", new System.Object[] { });
    }

    public static void CallHuaWeiLogout()
    {
        funcName = "CallHuaWeiLogout";
        InitAndroidPlugins();
        jo.Call("CallLogout", new System.Object[] { });
    }

    public static void CallHuaWeiUserCenter()
    {
        funcName = "CallHuaWeiUserCenter";
        InitAndroidPlugins();
        jo.Call("CallUserCenter", new System.Object[] { });
    }

    public static void CallHuaWeiPay(string data)
    {
        funcName = "CallHuaWeiPay";
        InitAndroidPlugins();
        jo.Call("CallPay", new System.Object[] { data });
    }
  
    /// <summary>
    /// Login, logout and pay reach Java; user centre sends nothing.
    /// </summary>
    public static void CallYouKuLogin()
    {
        funcName = "CallYouKuLogin";
        InitAndroidPlugins();
        jo.Call("CallLogin", new System.Object[] { });
    }

    public static void CallYouKuLogout()
    {
        funcName = "CallYouKuLogout";
        InitAndroidPlugins();
        jo.Call("CallLogout", new System.Object[] { });
    }

    public static void CallYouKuUserCenter()
    {
    }

    public static void CallYouKuPay(string data)
    {
        funcName = "CallYouKuPay";
        InitAndroidPlugins();
        jo.Call("CallPay", new System.Object[] { data });
    }

    /// <summary>
    /// Full set mapped to the four shared Java names.
    /// </summary>
    public static void CallVivoLogin()
    {
        funcName = "CallVivoLogin";
        InitAndroidPlugins();
        jo.Call("CallLogin", new System.Object[] { });
    }

    public static void CallVivoLogout()
    {
        funcName = "CallVivoLogout";
        InitAndroidPlugins();
        jo.Call("CallLogout", new System.Object[] { });
    }

    public static void CallVivoUserCenter()
    {
        funcName = "CallVivoUserCenter";
        InitAndroidPlugins();
        jo.Call("CallUserCenter", new System.Object[] { });
    }

    public static void CallVivoPay(string data)
    {
        funcName = "CallVivoPay";
        InitAndroidPlugins();
        jo.Call("CallPay", new System.Object[] { data });
    }

    /// <summary>
    /// Full set mapped to the four shared Java names.
    /// </summary>
    public static void CallHaoDongLogin()
    {
        funcName = "CallHaoDongLogin";
        InitAndroidPlugins();
        jo.Call("CallLogin", new System.Object[] { });
    }

    public static void CallHaoDongLogout()
    {
        funcName = "CallHaoDongLogout";
        InitAndroidPlugins();
        jo.Call("CallLogout", new System.Object[] { });
    }

    public static void CallHaoDongUserCenter()
    {
        funcName = "CallHaoDongUserCenter";
        InitAndroidPlugins();
        jo.Call("CallUserCenter", new System.Object[] { });
    }

    public static void CallHaoDongPay(string data)
    {
        funcName = "CallHaoDongPay";
        InitAndroidPlugins();
        jo.Call("CallPay", new System.Object[] { data });
    }

    /// <summary>
    /// Full set. Unlike LoginToDangle above, which calls openLoginDiag, this login uses the shared
    /// CallLogin.
    /// </summary>
    public static void CallDangLeLogin()
    {
        funcName = "CallDangLeLogin";
        InitAndroidPlugins();
        jo.Call("CallLogin", new System.Object[] { });
    }

    public static void CallDangLeLogout()
    {
        funcName = "CallDangLeLogout";
        InitAndroidPlugins();
        jo.Call("CallLogout", new System.Object[] { });
    }

    public static void CallDangLeUserCenter()
    {
        funcName = "CallDangLeUserCenter";
        InitAndroidPlugins();
        jo.Call("CallUserCenter", new System.Object[] { });
    }

    public static void CallDangLePay(string data)
    {
        funcName = "CallDangLePay";
        InitAndroidPlugins();
        jo.Call("CallPay", new System.Object[] { data });
    }

    /// <summary>
    /// Full set mapped to the four shared Java names.
    /// </summary>
    public static void CallCoolPadLogin()
    {
        funcName = "CallCoolPadLogin";
        InitAndroidPlugins();
        jo.Call("CallLogin", new System.Object[] { });
    }

    public static void CallCoolPadLogout()
    {
        funcName = "CallCoolPadLogout";
        InitAndroidPlugins();
        jo.Call("CallLogout", new System.Object[] { });
    }

    public static void CallCoolPadUserCenter()
    {
        funcName = "CallCoolPadUserCenter";
        InitAndroidPlugins();
        jo.Call("CallUserCenter", new System.Object[] { });
    }

    public static void CallCoolPadPay(string data)
    {
        funcName = "CallCoolPadPay";
        InitAndroidPlugins();
        jo.Call("CallPay", new System.Object[] { data });
    }

    /// <summary>
    /// The Commom wrappers set funcName to the Java name itself. A channel wrapper's pay and
    /// CallCommomPay therefore make an identical Java call and differ only in the logged label.
    /// </summary>
    public static void CallCommomPay(string data)
    {
        funcName = "CallPay";
        InitAndroidPlugins();
        jo.Call("CallPay", new System.Object[] { data });
    }

    public static void CallCommomLogin()
    {
        funcName = "CallLogin";
        InitAndroidPlugins();
        jo.Call("CallLogin", new System.Object[] { });
    }

    /// <summary>
    /// Sends CallQuit with no arguments; this is the only wrapper that uses that Java name.
    /// </summary>
    public static void CallCommomQuit()
    {
        funcName = "CallQuit";
        InitAndroidPlugins();
        jo.Call("CallQuit", new System.Object[] { });
    }

    public static void CallCommomLogout()
    {
        funcName = "CallLogout";
        InitAndroidPlugins();
        jo.Call("CallLogout", new System.Object[] { });
    }

    public static void CallCommomUserCenter()
    {
        funcName = "CallUserCenter";
        InitAndroidPlugins();
        jo.Call("CallUserCenter", new System.Object[] { });
    }

    /// <summary>
    /// Forwards one string to CallSubmitExtendData; no channel-specific variant of this call exists
    /// here.
    /// </summary>
    public static void CallCommomSubmitExtendData(string data)
    {
        funcName = "CallSubmitExtendData";
        InitAndroidPlugins();
        jo.Call("CallSubmitExtendData", new System.Object[] { data });
    }

}
