/*
 * Pops up an action panel pinned over a chosen galaxy star. One button sends the player to the
 * rally scene for that star, and the other opens the science skill panel for it. OnStart must run
 * before Enable, because it clones the prefab, wires the buttons and caches the transform and the
 * parent UI camera that positioning needs. Enable stores the PveInfo and places the panel at once.
 * Unity then calls Update each frame, so the panel tracks the star while the galaxy camera moves,
 * and any galaxy scene click plays the shrink tween and closes the view.
 */
using UnityEngine;

namespace Sword 
{
	public class GalaxyButtonPanel : GamePanel
	{
		PveInfo info;

		TweenScale tweenScale;
		TweenPosition tweenPosition;
		GameObject ui;

		Transform mtran;
		Camera mcamera;
		protected override void OnStart()
		{
			Object prefab = AssetManager.GetAsset("UI/Panels/Galaxy/GalaxyButtonPanel");
			ui = AssetManager.Clone(prefab);
			tweenScale = ui.GetComponent<TweenScale>();
			tweenPosition = ui.GetComponent<TweenPosition>();
			GameObjectUtil.AddChildToParent(gameObject, ui, eView);

			EventDelegate.Add( GameObjectUtil.GetChild<UIButton>(ui, "zhushou").onClick, defend);
			EventDelegate.Add( GameObjectUtil.GetChild<UIButton>(ui, "yanjiu").onClick, sience);

			AddNotify(new NotifyEntry() { Name = GalaxyConst.GALAXY_SCENE_CLICK, Handler = sceneClick });

			mtran = transform;
			mcamera = gameObject.GetComponentInParent<Camera>();
		}
		
		public void Close()
		{
			// The reverse scale tween plays during the 0.3 second delay before close removes the
			// view through ViewMgr.
			tweenScale.PlayReverse();
			Invoke("close", 0.3f);
		}
		
		protected override void Enable(params object[] openParam)
		{
			// openParam[0] must be a PveInfo; anything else leaves info null, and the positioning
			// below then fails on info.Id.
			info = openParam[0] as PveInfo;
			// Called directly so the panel already sits on the star before the first frame is
			// drawn.
			Update ();

			tweenPosition.PlayForward();
		}



		void Update()
		{
			//按照世界位置更新UI位置
			Vector2 screenPos = getStarPosition();
			// getStarPosition gives screen pixels from the main camera, and the UI camera turns
			// them back into a world point in UI space.
			Vector3 uiPos = mcamera.ScreenToWorldPoint(screenPos);
			mtran.position = uiPos;
		}
		
		protected override void Disable()
		{

		}
		
		void close()
		{
			Singleton<ViewMgr>.Instance.Close(eView);
		}

		void defend()
		{
			// Closes at once, without the tween, since the scene is about to change.
			close();
			Singleton<GalaxyModel>.Instance.curSratId = info.Id;
			Singleton<SceneManager>.Instance.GoToScene(SceneType.Rally);
		}

		void sience()
		{
			// Science cannot be changed while the galaxy center is upgrading; the tip shows and
			// the panel stays open.
			if (Singleton<GalaxyModel>.Instance.IsGalaxyCenterUpgrading)
			{
				TinyTip.ShowTips("星际卫星站正在升级中不能升级科技");
				return;
			}

			close();
			Singleton<ViewMgr>.Instance.Close<GalaxyPanel>();
			Singleton<ViewMgr>.Instance.Open<ScienceSkillPanel>(Util.ToInt(info.Id), true);
		}
		
		private Vector2 getStarPosition()
		{
			return MainCamera.Instance.GetScreenPos( GalaxyConfig.GetStarPosition(Util.ToInt(info.Id)) );
		}
		
		private void sceneClick(int n, object data)
		{
			Close();
		}
	}
}
