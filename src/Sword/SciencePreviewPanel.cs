/*
 * Panel shell that registers the science preview view in OnStart. On each Enable it passes the
 * open parameters to that view through the same prefab path.
 */
namespace Sword
{
    public class SciencePreviewPanel : GamePanelAndLoader
    {
        public SciencePreviewPanel()
        {
        }

        protected override void OnStart()
        {
            AddView<SciencePreviewView>("UI/Panels/Galaxy/Science/SciencePreviewView");
        }

        protected override void Enable(params object[] openParam)
        {
            SetViewEnable("UI/Panels/Galaxy/Science/SciencePreviewView", openParam);
        }

        protected override void Disable()
        {
        }
    }
}
