/*
 * One node in a plan's science tree map, with a ScienceGrid preview, an upgrade effect, and
 * incoming and outgoing lines drawn lit or grey. Awake finds the children and reads the node index
 * from the object name. Refresh, called by ScienceSkillView, loads the ScienceInfo for the current
 * plan and that index. It must run before Touch, which uses that info.
 */
using UnityEngine;

namespace Sword
{
	public class ScienceSkillNodeComp : MonoBehaviour
	{
		public GameObject PreLine;
		public GameObject SurLine;

		#region Event

		UIButton 		BtnTouch;

		#endregion

		ScienceInfo Info;
		int Index;

		ScienceGrid CompGrid;
		public GameObject GOEffect;
		
		public void Awake()
		{
			PreLine = GameObjectUtil.GetChild(gameObject, "PreLine");
			SurLine = GameObjectUtil.GetChild(gameObject, "SurLine");

			BtnTouch = gameObject.GetComponent<UIButton>();

			// The index is the name's last character, so "node3" gives 3 and only single digits
			// work.
			Index = Util.ToInt(gameObject.name.Substring(gameObject.name.Length - 1, 1));

			CompGrid = GameObjectUtil.AddPrefabChildTo<ScienceGrid>(gameObject,
				"UI/Panels/Galaxy/Science/science_preview_grid.prefab");

			EventDelegate.Add(BtnTouch.onClick, Touch);

			GOEffect = GameObjectUtil.AddPrefabChildTo(gameObject, "Effect/UI/ui_keji_effect2.prefab");
			GOEffect.SetActive (false);
		}

		public void Refresh()
		{
			Info = Singleton<GalaxyModel>.Instance.GetScienceInfo(Singleton<GalaxyModel>.Instance.CurPlan, Index);

			CompGrid.Info = Info;

			GOEffect.SetActive(Info.IsUpgrading);

			RefreshPreLine();
			RefreshSurLine();
		}

		void RefreshPreLine()
		{
			if (PreLine.activeSelf)
			{
				bool isGray = IsGrayPreLine();
				foreach (UISprite spr in PreLine.GetComponentsInChildren<UISprite>(true))
				{
					spr.spriteName = isGray ? "xian_off_xx" : "xian_on_xx";
				}
			}
		}

		void RefreshSurLine()
		{
			if (SurLine.activeSelf)
			{
				bool isGray = IsGraySurLine();
				foreach (UISprite spr in SurLine.GetComponentsInChildren<UISprite>(true))
				{
					spr.spriteName = isGray ? "xian_off_xx" : "xian_on_xx";
				}
			}
		}

		/// <summary>
		/// Lit when any prerequisite has reached the level this node requires of it, read from that
		/// prerequisite's DicNextInfo entry for this node.
		/// </summary>
		bool IsGrayPreLine()
		{
			foreach (ScienceInfo info in Info.ListPreInfo)
			{
				if (info.DicNextInfo[Info] <= info.Level)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Lit when this node's level meets some required level in DicNextInfo; entries of 0 are
		/// ignored.
		/// </summary>
		bool IsGraySurLine()
		{
			bool isGray = true;
			foreach (int level in Info.DicNextInfo.Values)
			{
				if(Info.Level >= level && level != 0)
				{
					isGray = false;
				}
			}
			return isGray;
		}

		#region Event Handler

		public void Touch()
		{
			Singleton<GalaxyModel>.Instance.SelectingInfo = Info;
			if (Info.IsLock)
			{
				Singleton<ViewMgr>.Instance.Open<SciencePreviewPanel>();
			}
			else
			{
				Singleton<ViewMgr>.Instance.Open<ScienceDetailPanel>();
			}
		}

		#endregion
	}
}
