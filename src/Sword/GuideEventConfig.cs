/*
 * Maps an event id in "GuideEvent" to the EventType that NGEvent.ExecuteEvent dispatches on.
 */
using UnityEngine;

namespace Sword
{
	public class GuideEventConfig : SingletonConfig<GuideEventConfig>
	{
		public GuideEventConfig() : base("GuideEvent")
		{
		}

		public NGEvent.EventType GetEvtType(string id)
		{
			return (NGEvent.EventType)Util.ToInt(GetCfg(id)["eventType"]);
		}
	}
}
