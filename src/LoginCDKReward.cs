/*
 * Drives a code-redemption panel. Active finds or builds the panel under a fixed UI path and
 * caches its transform in a static field. GetCDKReward reads the typed code from the panel's input
 * child and sends it to the server over TcpRpc, and AnalyzeServerCtrCDKData shows any message the
 * server returns. IsCanOpen reports the panel as available only when the login activity entry
 * stored under key 3 exists, passes its own isCanOpen check and has status 0. Closing destroys the
 * panel and reopens the login activity view; all members are static, so the panel state is shared
 * by every caller.
 */
using System;
using System.Collections.Generic;
using Sword;
using UnityEngine;
public class LoginCDKReward : MonoBehaviour
{
    #region                                          Event

    /// <summary>
    /// Cached panel transform; null until Active first finds or creates it.
    /// </summary>
    public static Transform ckdRewardTr = null;
    static int _newCount;
    public static int NewCount
    {
        get { return _newCount; }
        set
        {
            _newCount = 0;
        }
    }

    public static void Open()
    {
        Active(true);
    }

    public static void Active(bool active)
    {
        if (ckdRewardTr != null)
        {
            ckdRewardTr.gameObject.SetActive(active);
        }
        else
        {
            // An existing instance at the full path is reused; only when none exists is the prefab
            // created under the parent path, with the last path segment "LoginCDKReward" as its
            // object name.
            ckdRewardTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginCDKReward");
            if (ckdRewardTr == null)
            {
                string ckdRewardName = UtilString.GetChildName("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginCDKReward");
                ckdRewardTr = UIManager.GetOrCreateUI(UtilString.GetParentPath("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginCDKReward"), ckdRewardName, LoginReward.GetLoginRewardPrefabPath(ckdRewardName));
            }

            if (ckdRewardTr != null)
            {
                // Scale is reset to 1 so a found or freshly created panel shows at its native
                // size.
                ckdRewardTr.localScale = new Vector3(1f, 1f, 1f);
                ckdRewardTr.gameObject.SetActive(active);
            }
            else
            {
                UtilLog.LogError("can't find LoginReward panel!");
            }

        }
    }

    public static void GetCDKReward()
    {

        // This is null when the panel has never been opened, and the empty check below treats that
        // like an empty code.
        string inputCdkStr = GetInputCDKValue();
        if (string.IsNullOrEmpty(inputCdkStr))
        {
            // An empty code stops here with an error dialog saying the activation code cannot be
            // empty, and nothing is sent.
            AlertDialog.ShowDialog(null, null, "提示", "[ff0000]激活码不能为空[-]", new string[] { "确定" }, AlertDialog.Style.Error);

            return;
        }

        // The server call takes its arguments as a list; the single element is the code string
        // exactly as typed.
        List<object> cdkrewardArgs = new List<object> (){inputCdkStr};

        TcpRpc.Call(RpcDispatch.RPC_SERVER_LOGIN_CDK_GET, cdkrewardArgs);
    }

    /// <summary>
    /// 从服务器返回的数据中检测是否错误
    /// </summary>
    /// <param name="json"></param>
    public static void AnalyzeServerCtrCDKData(System.Object json)
    {
        // The payload must be a list whose first element is a dictionary holding a "msg" string;
        // any other shape throws a cast or missing-key exception.
        var l = (List<object>)json;
        var msgData = (Dictionary<string, object>)l[0];
        var msgStr = (string)msgData["msg"];
        if (!string.IsNullOrEmpty(msgStr))
        {
            AlertDialog.ShowDialog(null, null, "提示", msgStr, new string[] { "确定" }, AlertDialog.Style.Welcome);
        }
    }

    public static void AnalyzeCdkRewardS2CData(Dictionary<string, object> rwData)
    {
    }

    public static void OnCdkSuccessSure(bool isOk, System.Object obj)
    {
        Clear();
    }

    public static bool IsCanOpen()
    {
        if (GetCdkRewardBean() == null)
        {
            return false;
        }

        // Convert.ToInt32 accepts the boxed status whether it arrived as long or int.
        var status = Convert.ToInt32(GetCdkRewardBean().data["status"]);
        if (GetCdkRewardBean().isCanOpen() && status == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    static LoginActivityBean GetCdkRewardBean()
    {
        // activityBeans is keyed by strings, so the numeric key is joined to an empty string,
        // giving "3".
        if (LoginActivity.activityBeans.ContainsKey(string.Empty + getCdkRewardKey()))
        {
            return LoginActivity.activityBeans[string.Empty + getCdkRewardKey()];
        }
        else
        {
            return null;
        }
    }

    public static int getCdkRewardKey()
    {
        return 3;
    }

    public static void OnRewardClick(UIEventSender sender)
    {
        UtilLog.LogNormal("OnRewardClick");
        GetCDKReward();
    }

    public static void OnCloseClick(UIEventSender sender)
    {
        UtilLog.LogNormal("OnCloseClick");
        Clear();
        Singleton<ViewMgr>.Instance.Open (ViewMgr.Old.LoginActivity);
    }



    #endregion

    public static string GetInputCDKValue()
    {
        if (ckdRewardTr == null)
        {
            return null;
        }

        // The input is found again by absolute path rather than through ckdRewardTr, so the panel
        // must still sit at that path.
        var input =
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginCDKReward/CdkInput")
                .GetComponent<UIInput>();
        return input.value;
    }

    public static void Clear()
    {
        // Unity treats a destroyed object as equal to null, so after this the field, though not
        // reset, fails Active's null check and the panel is found or rebuilt on the next open.
        if (ckdRewardTr)
        {
            GameObjectUtil.DestroySelf(ckdRewardTr.gameObject);
        }
    }
}
