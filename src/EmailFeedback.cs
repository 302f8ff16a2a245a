using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mail screen's contact tab: sends the typed question to customer service (1021); the answer
/// comes back later as a mail of type 1.
/// </summary>
public class EmailFeedback
{
    public static void OnReply(UIEventSender sender)
    {
        Transform contentTr = UIManager.GetUITransform(UIEmail.PATH_EMAIL_FEEDBACK_CONTENT);
        if (contentTr == null)
            return;
        UIInput input = contentTr.GetComponent<UIInput>();
        string content = input.value.Trim();
        if (content == string.Empty)
        {
            TinyTip.Instance().SetTip("[FF0000]内容不能为空[-]");
            return;
        }
        string mailType = string.Empty;
        Transform typeTr = UIManager.GetUITransform(UIEmail.PATH_EMAIL_FEEDBACK_TYPE);
        if (typeTr != null && typeTr.GetComponent<UIPopupList>() != null)
            mailType = typeTr.GetComponent<UIPopupList>().value;
        TcpRpc.Call(RpcDispatch.RPC_SERVER_EMAIL_GM_ASK, new List<object> { mailType, content });
        input.value = string.Empty;
        TinyTip.Instance().SetTip("发送成功");
    }

    public static void OnBack(UIEventSender sender)
    {
        Email.OnClickInboxBt(sender);
    }
}
