/*
 * Hosts the single building queue view, loaded from its prefab path, and passes the panel's open
 * parameters on to it when enabled; disabling and releasing do nothing here.
 */
using UnityEngine;

namespace Sword
{
	public class BuildingQueuePanel : GamePanelAndLoader
	{
		protected override void OnStart()
		{
			this.AddView<BuildingQueueView>("UI/Panels/BuildingQueue/BuildingQueueView.prefab");
		}
		
		protected override void Enable(params object[] openParam)
		{
			SetViewEnable("UI/Panels/BuildingQueue/BuildingQueueView.prefab", openParam);
		}
		
		protected override void Disable()
		{

		}
		
		public override void ReleaseView ()
		{

		}
	}
}
