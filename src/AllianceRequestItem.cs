/*
 * Shows one join request as a row with name, level and jungong, and sends an approval or rejection
 * for it. InitComponents must run before ApplyData, because it caches the labels that ApplyData
 * writes.
 */
using UnityEngine;

public class AllianceRequestItem : MonoBehaviour
{
    private UILabel nameLabel;
    private UILabel levelLabel;
    private UILabel jungongLabel;
    private Transform approveBtnTr;
    private Transform rejectBtnTr;
    public AllianceRequest Request;

    public void InitComponents()
    {
        nameLabel = transform.Find("Name").GetComponent<UILabel>();
        levelLabel = transform.Find("Level").GetComponent<UILabel>();
        jungongLabel = transform.Find("Jungong").GetComponent<UILabel>();
        approveBtnTr = transform.Find("ApproveBtn");
        rejectBtnTr = transform.Find("RejectBtn");
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(approveBtnTr), ApproveRequest);
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(rejectBtnTr), RejectRequest);
    }

    private void RejectRequest(object args)
    {
        // RPC 2018 carries only the request id. The request is removed from the data store at
        // once, without waiting for a reply.
        int functionId = 2018;
        var args2 = new System.Collections.Generic.List<object>();
        args2.Add(Request.Id);
        TcpRpc.Call(functionId, args2);

        AllianceDataStore.DeleteRequest(Request.Id);
    }

    private void ApproveRequest(object args)
    {
        // Works like rejection but sends RPC 2017.
        int functionId = 2017;
        var args2 = new System.Collections.Generic.List<object>();
        args2.Add(Request.Id);
        TcpRpc.Call(functionId, args2);

        AllianceDataStore.DeleteRequest(Request.Id);
    }

    public void ApplyData(AllianceRequest am)
    {
        Request = am;

        nameLabel.text = Request.Name;
        levelLabel.text = Request.Level.ToString();
        jungongLabel.text = Request.Jungong.ToString();
    }
}
