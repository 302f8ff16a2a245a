/*
 * Panel shell that registers the science detail view in OnStart. On each Enable it passes the open
 * parameters to that view through the same prefab path.
 */
namespace Sword
{
    public class ScienceDetailPanel : GamePanelAndLoader
    {
        public ScienceDetailPanel()
        {
        }

        protected override void OnStart()
        {
            AddView<ScienceDetailView>("UI/Panels/Galaxy/Science/ScienceDetailView");
        }

        protected override void Enable(params object[] openParam)
        {
            SetViewEnable("UI/Panels/Galaxy/Science/ScienceDetailView", openParam);
        }

        protected override void Disable()
        {
        }
    }
}
