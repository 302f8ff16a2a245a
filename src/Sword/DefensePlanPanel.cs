/*
 * Hosts one DefensePlanView loaded from the rally panel prefab. The open parameters are not
 * forwarded, so the view takes its target from OuterCityCtrl.
 */
using UnityEngine;

namespace Sword
{
    public class DefensePlanPanel : GamePanelAndLoader
    {
        protected override void OnStart()
        { 
           this.AddView<DefensePlanView>("UI/Panels/RallyPanel/RallyPanel.prefab");
        }
        protected override void Enable(params object[] openParam)
        {

            SetViewEnable("UI/Panels/RallyPanel/RallyPanel.prefab");
        }
        protected override void Disable()
        { 
        }
    }
    
}
