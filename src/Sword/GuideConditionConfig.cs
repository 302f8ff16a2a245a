/*
 * Reads guide condition rows from "GuideCondition" by id; the numeric condType column becomes the
 * ConditionType that NGCondition uses to pick its check.
 */
using UnityEngine;

namespace Sword
{
	public class GuideConditionConfig : SingletonConfig<GuideConditionConfig>
	{
		public GuideConditionConfig() : base("GuideCondition")
		{
		}

		public NGCondition.ConditionType GetCondType(string id)
		{
			return (NGCondition.ConditionType)Util.ToInt(GetCfg(id)["condType"]);
		}

		public string GetType(string id)
		{
			return GetCfg(id)["type"].ToString();
		}
	}
}
