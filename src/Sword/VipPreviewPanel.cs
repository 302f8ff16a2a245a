/*
 * Hosts the gift preview view and passes the open parameters through to it, so the VipGiftInfo
 * handed over by VipGiftItem.Touch reaches the view's Refresh.
 */
namespace Sword
{
    using UnityEngine;

    public class VipPreviewPanel : GamePanelAndLoader
    {
        public VipPreviewPanel()
        {
        }

        protected override void OnStart()
        {
            AddView<VipPreviewView>("UI/Panels/Vip/VipPreviewView.prefab");
        }

        protected override void Enable(params object[] openParam)
        {
            this.SetViewEnable("UI/Panels/Vip/VipPreviewView.prefab", openParam);
        }

        protected override void Disable()
        {
        }
        public override void ReleaseView()
        {
        }
    }
}
