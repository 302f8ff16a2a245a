/*
 * A panel that loads ScienceView on start and enables it each time the panel opens, without
 * passing the open parameters.
 */
using UnityEngine;

namespace Sword
{
	public class SciencePanel : GamePanelAndLoader
	{
		protected override void OnStart ()
		{
			AddView<ScienceView>("UI/Panels/Galaxy/Science/ScienceView");
		}

		protected override void Enable (params object[] openParam)
		{
			SetViewEnable("UI/Panels/Galaxy/Science/ScienceView");
		}

		protected override void Disable ()
		{
		}
	}

}
