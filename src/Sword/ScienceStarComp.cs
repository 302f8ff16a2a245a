/*
 * A star button on the science screen for chapter number Index, which ScienceView sets. Refresh
 * reads the chapter from DungeonModel. It shows the lock sprite when the chapter has no stars and
 * the effect when its plan is upgrading. Touch relies on the chapter loaded by Refresh.
 */
using UnityEngine;

namespace Sword
{
	public class ScienceStarComp : MonoBehaviour
	{
		#region Event

		UIButton 		BtnTouch;
		UISprite		SprtLock;
		GameObject GOUpgradingEffect;
		UILabel LblName;

		#endregion

		bool IsLock;

		DungeonChapterInfo Info;

		public int Index;

		public void Awake()
		{
			BtnTouch = GetComponent<UIButton>();
			SprtLock = GameObjectUtil.GetChild<UISprite>(gameObject, "spr_lock");
			LblName = GameObjectUtil.GetChild<UILabel>(gameObject, "lbl_name");

			EventDelegate.Add(BtnTouch.onClick, Touch);

			GameObject go = GameObjectUtil.GetChild(gameObject, "spr_icon");
			GOUpgradingEffect = GameObjectUtil.AddPrefabChildTo(go, "Effect/UI/ui_keji_effect1.prefab");
		}

		void Touch()
		{
			// A locked, unopened chapter only shows a tip. A chapter short of three stars opens
			// its PvE panel. A plan with pirates moves to the galaxy scene with this star
			// preselected. Otherwise the skill panel opens with the from-galaxy flag false.
			if(IsLock && false == Singleton<DungeonModel>.Instance.IsChapterOpen(Index))
			{
				TinyTip.ShowTips(string.Format("章节[ffffff]{0}[-]还未开启", LblName.text));
			}
			else if(Info.Star != 3)
			{
				TinyTip.ShowTips(string.Format("章节[ffffff]{0}[-]全部三星通关开启", LblName.text));
				
				Singleton<ViewMgr>.Instance.Open<PvePanel>(Info, "SciencePanel");
				Singleton<ViewMgr>.Instance.Close<SciencePanel>();
			}
			//判断打了起义军时，跳转到太空
			else if (Singleton<GalaxyModel>.Instance.IsPlanHavePirate(Index))
			{
				TinyTip.ShowTips("星球被星际海盗袭击了。");

				//跳转太空时自动选择该星球
				Singleton<SceneGalaxy>.Instance.DefaultStarId = Index.ToString();

				Singleton<ViewMgr>.Instance.Close<SciencePanel>();
				Singleton<SceneManager>.Instance.GoToScene(SceneType.Galaxy);

			}
			else
			{
				Singleton<ViewMgr>.Instance.Close<SciencePanel>();
				Singleton<ViewMgr>.Instance.Open<ScienceSkillPanel>(Index, false);
			}
		}

		public void Refresh()
		{
			Info = Singleton<DungeonModel>.Instance.GetChapterById(Index);

			IsLock = Info.Star == 0;
			LblName.text = SingletonConfig<StarConfig>.Instance.GetName(Index);
			SprtLock.gameObject.SetActive(IsLock);

			bool isUpgrading = Singleton<GalaxyModel>.Instance.IsPlanUpgrading(Index);
			GOUpgradingEffect.SetActive(isUpgrading);
		}
	}
}
