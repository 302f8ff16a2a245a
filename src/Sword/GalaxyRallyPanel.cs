/*
 * Shows the garrison population for the current galaxy star in a small panel, with a button that
 * returns to the galaxy scene. GalaxyRallyPanel loads the prefab and enables it, and the view
 * fills its label on each Refresh.
 */
using UnityEngine;

namespace Sword
{
    public class GalaxyRallyPanelView : ComUIView
    {
        private enum Node
        {
            btn_return,
            lbl_pop
        }

        protected override void Init()
        {
            RegisterButtonEvent(Node.btn_return, delegate()
            {
                Singleton<SceneManager>.Instance.GoToScene(SceneType.Galaxy);
            });
        }
        protected override void Enable()
        {
            
        }
        protected override void Disable()
        {
            
        }
        protected override void LoadNames()
        {
            AddNames<Node>();
        }
        /// <summary>
        /// The count covers only soldiers placed on non-zero rally grids, because
        /// GetPopulationSum(1) skips grid 0. The cap comes from the FubenChapter config row keyed
        /// by the current star id, giving a label such as "驻守人口 12/30".
        /// </summary>
        protected override void Refresh(object param)
        {
            int count = Singleton<RallyModel>.Instance.GetPopulationSum(1);
            int max = Util.ToInt(ConfigMgr.GetValue("FubenChapter", Singleton<GalaxyModel>.Instance.curSratId, "pveDefenseMaxPopulation"));
            string str = string.Format("驻守人口 {0}/{1}", count, max);
            SetLabelText(Node.lbl_pop, str);
        }
    }
    public class GalaxyRallyPanel:GamePanelAndLoader
    {

        protected override void OnStart()
        {
            AddView<GalaxyRallyPanelView>("UI/Panels/RallyPanel/GalaxyRallyPanel.prefab", false);
        }

        protected override void Enable(params object[] openParam)
        {
            SetViewEnable("UI/Panels/RallyPanel/GalaxyRallyPanel.prefab");
        }
        protected override void Disable()
        {
        }
        public override void ReleaseView()
        {
            
        }

    }
}
