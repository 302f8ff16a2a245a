/*
 * Opens a single VIP card view: its prefab is registered as the panel's view on start, and that
 * same view is enabled each time the panel opens.
 */
namespace Sword
{
    using UnityEngine;

    public class VipCardPanel : GamePanelAndLoader
    {
        public VipCardPanel()
        {
        }

        protected override void OnStart()
        {
            AddView<VipCardView>("UI/Panels/Vip/VipItemUsageView.prefab");
        }

        protected override void Enable(params object[] openParam)
        {
            this.SetViewEnable("UI/Panels/Vip/VipItemUsageView.prefab");
        }

        protected override void Disable()
        {
        }
    }
}
