/*
 * Panel that adds the name-change view from its prefab on start and, each time it is opened,
 * enables that same view by its prefab path.
 */
using UnityEngine;

namespace Sword
{
    public class ChangeNamePanel : GamePanelAndLoader
    {
        protected override void OnStart()
        {
            AddView<ChangeNameView>("UI/Panels/ChangeNamePanel.prefab");
        }
        protected override void Enable(params object[] openParam)
        {
            SetViewEnable("UI/Panels/ChangeNamePanel.prefab");
        }
        protected override void Disable()
        {
        }
    }
}
