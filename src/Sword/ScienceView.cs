/*
 * A science screen with one ScienceStarComp per child of star_root plus a general skill summary.
 * Opening hides the old main info view and closing reopens it; Refresh updates the summary and
 * every star.
 */
using UnityEngine;

namespace Sword
{
	public class ScienceView : ViewWithUniqueRefresh
	{
		enum Node
		{
			btn_close,
		}

		#region Actual Node

		ScienceGenSkillComp			CompGenSkill;
		GameObject					StarRoot;

		#endregion

		protected override void Init()
		{
			loader.RegisterButtonEvent(Node.btn_close, delegate() {
				Singleton<ViewMgr>.Instance.Close<SciencePanel>();
				Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo);
			});

			StarRoot = GetChild("star_root");
			for(int i = 0, max = StarRoot.transform.childCount; i < max; i++)
			{
				// Indexes follow child order from 1, so the first child is chapter 1 and the
				// second is chapter 2.
				GameObjectUtil.GetChild(StarRoot, i).gameObject.AddComponent<ScienceStarComp>().Index = i + 1;
			}

			CompGenSkill = GetChild("desc").AddComponent<ScienceGenSkillComp>();
		}
		
		protected override void Enable ()
		{
			Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo);
		}

		protected override void Disable ()
		{
		}

		protected override void LoadNames ()
		{
			AddNames<Node>();
		}
		
		protected override void Refresh (object param)
		{
			CompGenSkill.Refresh();

			foreach(ScienceStarComp comp in StarRoot.GetComponentsInChildren<ScienceStarComp>(true))
			{
				comp.Refresh();
			}
		}

		protected override int GetRefreshKey ()
		{
			return GalaxyModel.Const.Notify.REFRESH_SCIENCE_VIEW;
		}
	}
}
