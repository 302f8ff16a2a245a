/*
 * Runs the VIP window frame: closing on the close button or an outside touch, and the tab toggles.
 * When a tab toggle turns on, a view-switch notification is dispatched naming the privilege or
 * gift prefab. Each time the view is enabled, it resets to the privilege tab.
 */
namespace Sword
{
    using System;
    using UnityEngine;

    public class VipMainView : ComUIView
    {
        public VipMainView()
        {
        }

        protected override void Init()
        {
            this.AddBottomCollider();
            this.CallbackTouchBottom = delegate {
                Singleton<ViewMgr>.Instance.Close<VipMainPanel>();
            };
            this.loader.RegisterButtonEvent(Node.btn_close, delegate {
                Singleton<ViewMgr>.Instance.Close<VipMainPanel>();
            });
            this.loader.BindToggleEvents<Tab>(delegate {
                // Toggle callbacks fire for both the toggle turning off and the one turning on;
                // only the one turning on acts, so each switch is dispatched once.
                if (UIToggle.current.value)
                {
                    // The toggle GameObject's name is parsed as a Tab member, case-sensitively, so
                    // toggle names must match the enum names exactly or Enum.Parse throws.
                    switch (((Tab) ((int) Enum.Parse(typeof(Tab), UIToggle.current.name, false))))
                    {
                        case Tab.tab_privalege:
                            GlobalDispatcher.Instance.Dispatch(GlobalNotifyName.VIEW_NOTIFY_SWITCH, new SwitchView(this, "UI/Panels/Vip/VipPrivilegeView.prefab", null));
                            break;

                        case Tab.tab_gift:
                            GlobalDispatcher.Instance.Dispatch(GlobalNotifyName.VIEW_NOTIFY_SWITCH, new SwitchView(this, "UI/Panels/Vip/VipGiftView.prefab", null));
                            break;
                    }
                }
            });
        }

        protected override void Enable()
        {
            loader.SetToggle<Tab>(Tab.tab_privalege);
        }

        protected override void Disable()
        {
        }

        protected override void LoadNames()
        {
            this.AddNames<Node>();
            this.AddNames<Tab>();
        }

        protected override void Refresh(object param)
        {
        }
    

    private enum Node
        {
            btn_close
        }

        private enum Tab
        {
            tab_privalege,
            tab_gift
        }
    }
}
