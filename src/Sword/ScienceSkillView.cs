/*
 * Shows the science tree map of GalaxyModel.CurPlan and that plan's star name. Maps are cloned
 * once per plan and cached in dicIndex2Map, so switching plans hides the old map and reuses or
 * builds the next one. Closing returns to SciencePanel or GalaxyPanel, depending on IsFromGalaxy.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

namespace Sword
{
	public class ScienceSkillView : ViewWithUniqueRefresh
	{
		GameObject _curMap;
		Dictionary<int, GameObject> dicIndex2Map = new Dictionary<int, GameObject>();

		enum Node
		{
			btn_close,
			lbl_star_name
		}

		protected override void Init()
		{
			RegisterButtonEvent(Node.btn_close, delegate() {
				Singleton<ViewMgr>.Instance.Close<ScienceSkillPanel>();
				if(false == Singleton<GalaxyModel>.Instance.IsFromGalaxy)
				{
					Singleton<ViewMgr>.Instance.Open<SciencePanel>();
				}
				else
				{
					Singleton<ViewMgr>.Instance.Open<GalaxyPanel>();
				}
			});
		}

		
		protected override void Enable ()
		{}

		protected override void Disable ()
		{
		}

		protected override void LoadNames ()
		{
			AddNames<Node>();
		}
		
		protected override void Refresh (object param)
		{
			RefreshCurPlanMap();
		}

		public void RefreshCurPlanMap()
		{
			if(_curMap) _curMap.SetActive(false);
			_curMap = null;
			// On a cache miss, the plan's prefab is cloned under this view, and every direct child
			// gets a ScienceSkillNodeComp.
			if(false == dicIndex2Map.TryGetValue(Singleton<GalaxyModel>.Instance.CurPlan, out _curMap))
			{
				string path = GalaxyModel.Const.Assets.GetPlanMapPath(Singleton<GalaxyModel>.Instance.CurPlan);
				_curMap = GameObjectUtil.Clone(AssetManager.GetPrefab(path));
				GameObjectUtil.AddChildToParent(gameObject, _curMap);
				foreach(Transform child in _curMap.transform)
				{
					ScienceSkillNodeComp comp = child.gameObject.AddComponent<ScienceSkillNodeComp>();
				}
				dicIndex2Map[Singleton<GalaxyModel>.Instance.CurPlan] = _curMap;
			}

			// Nodes are refreshed on every call, whether the map is cached or new, so they reflect
			// current model data.
			foreach(ScienceSkillNodeComp comp in _curMap.GetComponentsInChildren<ScienceSkillNodeComp>(true))
			{
				comp.Refresh();
			}

			_curMap.SetActive(true);
			loader.SetLabelText(Node.lbl_star_name, SingletonConfig<StarConfig>.Instance.GetName(Singleton<GalaxyModel>.Instance.CurPlan));
		}

		protected override int GetRefreshKey ()
		{
			return GalaxyModel.Const.Notify.REFRESH_SCIENCE_SKILL_VIEW;
		}

		public UnityEvent testEvent;
	}
}
