/*
 * Builds the VIP main window from three views: a main frame with tabs, the privilege pages and the
 * gift grid. Opening the panel enables the frame and the privilege view. The gift view is shown
 * only when the main view's tab switch dispatches a request for it.
 */
namespace Sword
{
    using UnityEngine;

    public class VipMainPanel : GamePanelAndLoader
    {
        public VipMainPanel()
        {
        }

        protected override void OnStart()
        {
            AddView<VipMainView>("UI/Panels/Vip/VipMainView.prefab", true);
            AddView<VipPrivilegeView>("UI/Panels/Vip/VipPrivilegeView.prefab");
            AddView<VipGiftView>("UI/Panels/Vip/VipGiftView.prefab");
        }

        protected override void Enable(params object[] openParam)
        {
            this.SetViewEnable("UI/Panels/Vip/VipMainView.prefab");
            this.SetViewEnable("UI/Panels/Vip/VipPrivilegeView.prefab");
        }

        protected override void Disable()
        {
        }
    }
}
