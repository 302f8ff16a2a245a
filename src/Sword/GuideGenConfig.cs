/*
 * Turns one "GuideGen" row into a list of guide nodes (path, direction, type) and passes it to
 * SwordGuideCtrl as its path list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sword
{
	public class GuideGenConfig : SingletonConfig<GuideGenConfig>
	{
		public GuideGenConfig() : base("GuideGen")
		{
		}

		public void AddGuide(string id)
		{
			List<string> uiList = GetList<string>(id, "uiList");
			object[] uiDirectionList = GetCfg(id)["uiDirection"] as object[];
			object[] nodeTypeList = GetCfg(id)["nodeType"] as object[];

			List<GuideNodeEntity> cloneList = new List<GuideNodeEntity>();
			// uiList, uiDirection and nodeType are parallel arrays read at the same index, so the
			// last two need at least as many entries as uiList.
			for(int i = 0, max = uiList.Count; i < max; i++)
			{
				cloneList.Add(new GuideNodeEntity
				              {
					Path = uiList[i],
					Direction = (NodeDirection)Util.ToInt(uiDirectionList[i]),
					Type = (NodeType)Util.ToInt(nodeTypeList[i])
				});
			}

			SingletonMonoBehaviour<SwordGuideCtrl>.Instance.SetPathList(cloneList, false);
		}
	}
}
