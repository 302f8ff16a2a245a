/*
 * Bag panel that loads the "UI/Bag/BagMain" view on start and enables that view each time the
 * panel opens. Disable does nothing extra.
 */
using UnityEngine;
namespace Sword
{
    public class BagPanel : GamePanelAndLoader
    {
        protected override void OnStart()
        {
            view = AddView<BagPanelView>("UI/Bag/BagMain", false);
        }

        protected override void Enable(params object[] openParam)
        {
            SetViewEnable("UI/Bag/BagMain");
           
        }

        protected override void Disable()
        {
            
        }

        private BagPanelView view;
    }
}
