/*
 * Name-change view. Opening it and pressing the random button both request a nickname from the
 * server, and Refresh shows the name held in GuideModel. Confirm marks the change as begun and
 * submits the label's current text. Disabling the view clears the newbie-fight flag.
 */
using UnityEngine;

namespace Sword
{
    public class ChangeNameView : ComUIView
    {
        enum Node
        {
            lbl_name,
            btn_random,
            btn_confirm,
        }
        protected override void Init()
        {
            loader.RegisterButtonEvent(Node.btn_random, delegate
            {
                TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_NICKNAME);
            });
            loader.RegisterButtonEvent(Node.btn_confirm, delegate
            {
                GuideModel.Instance.State = GuideModel.ChangeNameState.BeginChange;
                // Submits whatever the label shows, which Refresh fills from
                // GuideModel.Instance.Name.
                GuideController.ReqSetNickName(loader.GetComp<UILabel>(Node.lbl_name).text);
            });
        }
        protected override void Enable()
        {
            TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_NICKNAME);
        }
        protected override void Disable()
        {
            GuideModel.Instance.IsInNewbieFight = false;
        }
        protected override void LoadNames()
        {
            AddNames<Node>();
        }
        protected override void Refresh(object param)
        {
            loader.SetLabelText(Node.lbl_name, GuideModel.Instance.Name);
        }
    }
}
