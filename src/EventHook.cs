/*
 * Collects static hook points called from gameplay and UI code. Most have empty bodies, and the
 * rest forward the event to the guide, audio or panel handlers.
 */
using UnityEngine;
using Sword;

public class EventHook : MonoBehaviour {
	public static void OnPayOk(string goodsId, int amount) {
	}

	//进入战斗
	public static void OnEnterFight() {
	}

	//显示商店
	public static void OnOpenShop() {
	}

	//关闭商店
	public static void OnCloseShop() {
	}

	#region 显示商店分类
	//显示商品列表
	public static void OnClickBuyGoods(string goodsId) {
	}

	//点击查看类型(小贩,道具,VIP,钻石,福利)
	public static void OnShowShopGoodsByType(int type) {
	}

	//从商品显示回退
	public static void OnShopBackToTypes() {
	}
	#endregion
	//战斗结束
	public static void OnFightEnd() {
	}

	//完成新手引导
	public static void OnFinishNewbieGuide() {
	}

	//军营升级到指定等级
	public static void OnJunyingUpgraded() {
	}

	//校场升级到指定等级
	public static void OnJiaochangUpgraded() {
	}
	//旗帜墩升级到指定等级
	public static void OnQimentongdingUpgraded() {
	}

	//任务，成就，每日签到有可领的变亮，没有领的变暗
	public static void OnAchieveBtnLightChange() {
	}

	//回到城市图
	public static void OnReturnHomeFromFight(int fightType) {
	}

	//盾牌状态改变 0 未开盾状态 1 已开盾状态
	public static void OnShieldStatusChanged() {
	}

	public static void OnCreateBuilding() {
	}

	/// <summary>
	/// Null senders are ignored. Otherwise the click is passed in turn to the mission guide when
	/// one exists, then to the training tip, army selection, army menu and sundries handlers. Each
	/// handler decides for itself whether the click concerns it.
	/// </summary>
	public static void OnUIButtonClicked(UIEventSender evtSender) {
		if (evtSender == null) {
			return ;
		}
		if (BaseMissionGuide.Instance != null) {
			BaseMissionGuide.Instance.OnUiButtonClicked(evtSender.transform); 
		}
		TrainSoldierTip.OnUiButtonClicked(evtSender.transform);
        SelectArmy.OnUIButtonClicked(evtSender);
		ArmyMenu.OnUIButtonClicked(evtSender);
        //点击杂货铺领取全部奖励后恢复道具箱的使用
        SundriesUI.OnUIButtonClicked(evtSender);
	}

	//战斗结束后打开战斗结果窗口
	public static void OnOpenFightEndWnd(Transform wndTransform) {		
	}
	
	//开始建造
	public static void OnBeginBuild() {
	}
	
	//点击立即完成
	public static void OnShowFinishBuildImmediate() {
	}
	
	//点击升级
	public static void OnUpgradeBuilding() {
	}
	
	//点击’训‘训练兵种
	public static void OnClientClickAddTrain(string trainType) {
	}

	//服务器返回通知训练一个兵种成功
	public static void OnServerAddTrain() {
	}

	/// <summary>
	/// Requests the newbie guide state from GuideController as soon as login succeeds.
	/// </summary>
	public static void OnLoginSuccess() {
		GuideController.Instance.ReqGetNewbieGuideCG();
	}

	/// <summary>
	/// Plays the finish sound for the soldier type just trained.
	/// </summary>
	public static void OnOneSoldierTainFinished(string soldierType) {
		AudioManager.PlaySoldierTrainFinishAudio(soldierType);
	}

	/// <summary>
	/// Forwards a stopped soldier to the newbie guide controller.
	/// </summary>
	public static void OnSoldierStop(Soldier soldier) {
		NewbieGuide.NewbieGuideCtrl.OnSoldierStop(soldier);	
	}
}
