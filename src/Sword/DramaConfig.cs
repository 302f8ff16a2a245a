/*
 * Reads dialogue rows from the "StoryDrama" config by id, giving a line's text, icon, speaker name
 * and side.
 */
using UnityEngine;

namespace Sword
{
	public class DramaConfig : SingletonConfig<DramaConfig>
	{
		public DramaConfig() : base("StoryDrama")
		{
		}

		public string GetText(string id)
		{
			return GetValue<string>(id, "content");
		}

		public string GetIcon(string id)
		{
			return GetValue<string>(id, "icon");
		}

		public DialogSide GetSide(string id)
		{
			// The side column is read as a plain object and converted to int, so it maps onto
			// DialogSide by numeric value.
			return (DialogSide)Util.ToInt(GetValue<object>(id, "side"));
		}

		public string GetRoleName(string id)
		{
			return GetValue<string>(id, "roleName");
		}
	}
}
