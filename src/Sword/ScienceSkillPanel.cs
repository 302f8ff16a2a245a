/*
 * Opens the skill view for one plan. The open parameters are a plan int and a from-galaxy bool,
 * which are stored in GalaxyModel before the view is enabled with them.
 */
using UnityEngine;

namespace Sword
{
	public class ScienceSkillPanel : GamePanelAndLoader
	{
		protected override void OnStart ()
		{
			AddView<ScienceSkillView>("UI/Panels/Galaxy/Science/ScienceSkillView");
		}

		protected override void Enable (params object[] openParam)
		{
			Singleton<GalaxyModel>.Instance.CurPlan = (int)openParam[0];
			Singleton<GalaxyModel>.Instance.IsFromGalaxy = (bool)openParam[1];
			SetViewEnable("UI/Panels/Galaxy/Science/ScienceSkillView", openParam);
		}

		protected override void Disable ()
		{
		}
	}

}
