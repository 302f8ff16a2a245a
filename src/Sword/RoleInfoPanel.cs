/*
 * Builds the player info panel from its prefab and wires its buttons: account info, recharge, VIP
 * and three resource tips. Enable sets the static CanClick flag from the first open parameter.
 * That flag gates every handler except the one that hides a tip, so a panel opened without true
 * shows data but ignores those taps. Because CanClick is static, opening any instance changes it
 * for all of them.
 */
using UnityEngine;

namespace Sword
{
	/// <summary>
	/// 玩家信息界面
	/// </summary>
	public class RoleInfoPanel : GamePanel
	{
		public static bool CanClick = false;

		protected override void OnStart()
		{
			var obj = AssetManager.GetAsset("UI/Panels/Role/RoleInfoPanel");
			var instance = AssetManager.Clone(obj);
			GameObjectUtil.AddChildToParent(gameObject, instance, eView);

			UIButton uiButton;
			// 打开账号管理界面
			uiButton = GameObjectUtil.GetChild<UIButton>(instance, "UserInfo/Bg1/Sprite");
			EventDelegate.Add(uiButton.onClick, openAccountInformation);

			// 充值
			uiButton = GameObjectUtil.GetChild<UIButton>(instance, "UserInfo/junfei_zengjia");
			EventDelegate.Add(uiButton.onClick, openRecharge);

			// VIP界面
			uiButton = GameObjectUtil.GetChild<UIButton>(instance, "UserInfo/VipBtn");
			EventDelegate.Add(uiButton.onClick, onVipBtnClick);

			// 气tips控制 Res/userRes/Gas/气按钮对象
			uiButton = GameObjectUtil.GetChild<UIButton>(instance, "UserRes/Gas/GasTip");
			// One handler serves all three resource tips and finds which one was tapped through
			// UIButton.current.
			EventDelegate.Add(uiButton.onClick,onResClick);

			// 矿tips控制
			uiButton = GameObjectUtil.GetChild<UIButton>(instance, "UserRes/Mineral/MineralTip");
			EventDelegate.Add(uiButton.onClick, onResClick);

			// 暗物质tips控制
			uiButton = GameObjectUtil.GetChild<UIButton>(instance, "UserRes/DarkMatter/DarkMatterTip");
			EventDelegate.Add(uiButton.onClick, onResClick);

			uiButton = GameObjectUtil.GetChild<UIButton>(instance, "UserRes/Gas/GasTip/Tips");
			EventDelegate.Add(uiButton.onClick,onClickTip);

			uiButton = GameObjectUtil.GetChild<UIButton>(instance, "UserRes/Mineral/MineralTip/Tips");
			EventDelegate.Add(uiButton.onClick, onClickTip);

			uiButton = GameObjectUtil.GetChild<UIButton>(instance, "UserRes/DarkMatter/DarkMatterTip/Tips");
			EventDelegate.Add(uiButton.onClick, onClickTip);
		}

		public void Close()
		{
            Singleton<ViewMgr>.Instance.Close(eView);
		}

		protected override void Enable(params object[] openParam)
		{
			if (openParam != null && openParam.Length > 0)
			{
				// The first parameter must be a bool, or the cast throws.
				CanClick = (bool)openParam[0];
			}
			else
			{
				CanClick = false;
			}
		}

		protected override void Disable()
		{
		}

		private void openAccountInformation()
		{
			if (!CanClick)
				return;
			AudioManager.PlayFirstLevelBtnAudio();	//播放一级按钮点击音效
			AccountInformation.Instance().SetVisible(true);
		}

		private void onVipBtnClick()
		{
			if (!CanClick)
				return;
			AudioManager.PlayFirstLevelBtnAudio();	//播放一级按钮点击音效
			Singleton<ViewMgr>.Instance.Open<VipMainPanel>();
		}

		private void openRecharge()
		{
			if (!CanClick)
				return;
			AudioManager.PlayFirstLevelBtnAudio();	//播放一级按钮点击音效
			Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.VipCtrl);
		}

		private void onResClick()
		{
			if (!CanClick)
				return;
			// UIButton.current is the button being clicked, so this shows the Tips child of
			// whichever resource tip was tapped.
			GameObjectUtil.GetChild(UIButton.current.gameObject, "Tips").SetActive(true);
		}

		private void onClickTip()
		{
			// Each Tips object is itself a button, and tapping it hides it whether or not CanClick
			// is set.
			UIButton.current.gameObject.SetActive(false);
		}
	}
}
