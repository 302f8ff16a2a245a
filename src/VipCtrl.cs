/*
 * Drives the VIP panel as a static controller with three modes (charge, privilege detail, gift),
 * kept in curUIState. Open builds the panel through Init on first use and only reactivates it
 * afterwards; Clear destroys it and resets the mode and cached lists. Each mode's Update method
 * refreshes the title, the bottom hint and the two left buttons, then fills the right side and
 * re-registers the page buttons. Charge and gift modes reuse the same six slot transforms under
 * PayParent. A gift purchase passes time, gold and limit checks and a confirmation dialog before a
 * TCP RPC is sent.
 */
using Sword;

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class VipCtrl : MonoBehaviour
{
	enum VipUIState
	{
		VIP_CHARGE,  // 货币充值界面
		VIP_VIEW_DETAIL, // 查看详情
		VIP_GIFT, // 尊贵礼包界面
	}
#region 界面相关变量
	private static int usedPrizeDrawCnt;  	//已使用的翻牌次数
	private static int prizeDrawCntUpdateTime;	//更新次数
	private static int usedBuildAmount;		//已使用的建议次数
	private static int rechargeAmount;		//累计充值次数
	private static int usedFightCnt;
	private static int fightCntUpdateTime;
	private static int selectedLevel;
	/// <summary>
	/// Zero-based gift page, with six gifts per page; it is reset to 0 whenever gift mode is
	/// entered.
	/// </summary>
	private static int giftPage;
	/// <summary>
	/// Loaded lazily from VipConfig; in the shown code its count only decides the number of gift
	/// pages.
	/// </summary>
	private static List<int> vipIds = new List<int>();
	private static List<string> goodIds = new List<string>();
	/// <summary>
	/// The six reusable slot transforms; Clear empties the list, so the next Init creates them
	/// again.
	/// </summary>
	private static List<Transform> payItems = new List<Transform>();
	private static List<string> vipData = new List<string>();
	/// <summary>
	/// Clear resets this to charge, so a rebuilt panel always opens in charge mode.
	/// </summary>
	private static VipUIState curUIState = VipUIState.VIP_CHARGE;
#region root
	private static Transform rootTr = null;
#endregion
#region vipLeft
	private static Transform vipLeftTr = null;
	private static Transform vipLogicBtn1 = null;
	private static Transform vipLogicBtn2 = null;
#endregion
#region vipRight
	private static Transform vipRightTr = null;
	private static Transform vipLPageBtn = null;
	private static Transform vipRPageBtn = null;
#endregion
#endregion
	
#region Csharp消息响应
	public static void Open()
	{
		MainInfo.JustOpen();
		
		// rootTr is null after Clear, and Unity's bool test is also false for destroyed objects;
		// in both cases the panel is rebuilt.
		if(!rootTr)
		{
			Init();
		}
		else
		{
			rootTr.gameObject.SetActive(true);
		}
	}
	
	public static void Close()
	{
		Clear();
	}
	
	/// <summary>
	/// vipIds is emptied as well, so InitUIData reloads the config on the next build.
	/// </summary>
	public static void Clear()
	{
		curUIState = VipUIState.VIP_CHARGE;
		UIManager.DestoryUI(rootTr);
		rootTr = null;
		payItems.Clear();
		vipIds.Clear();
		goodIds.Clear();
	}
#endregion
	
#region Lua消息响应
	/// <summary>
	/// Refreshes only while gift mode is showing; entering gift mode later rebuilds the grid
	/// anyway.
	/// </summary>
	public static void OnGiftDataChanged()
	{
		if(curUIState == VipUIState.VIP_GIFT)
		{
			UpdateGiftUI();
		}
	}
#endregion

#region UI
#region 充值界面
	/// <summary>
	/// The panel must exist before GetUITransform can resolve the Left and Right paths.
	/// UpdateChargeUI runs last because it needs the button and page-button references.
	/// </summary>
	private static void Init()
	{
		
		InitUIData();
		
		rootTr = UIManager.InstantiateToParent("UI/Panels/VipPanel/VipPanel", UIPath.PATH_STRETCH_PANEL, "VipPanel");
		
		vipLeftTr = UIManager.GetUITransform(UIVip.PATH_VIP_PANEL_LEFT);
		vipLogicBtn1 = vipLeftTr.Find("LogicBtn01");
		vipLogicBtn2 = vipLeftTr.Find("LogicBtn02");
		
		vipRightTr = UIManager.GetUITransform(UIVip.PATH_VIP_PANEL_RIGHT);
		vipLPageBtn = vipRightTr.Find("LeftPageBtn");
		vipRPageBtn = vipRightTr.Find("RightPageBtn");
		
		UpdateCurVipInfo();
		UpdateChargeUI();
	}
	
	private static void InitUIData()
	{
		// Loads only when the list is empty, so repeated builds keep the list until Clear empties
		// it.
		if(vipIds.Count == 0)
		{
			vipIds = SingletonConfig<VipConfig>.Instance.GetVipIds();
		}
	}
	
	private static void UpdateCurVipInfo()
	{
		if(!vipLeftTr)
		{
			return;
		}
	}
	
	private static string GetVipLevelStr(int level)
	{
		// Pads single digits to two characters: 7 gives "07", 12 gives "12".
		return level < 10 ? string.Format("0{0}", level) : level.ToString();
	}
	
	/// <summary>
	/// Each state's labels match the transitions in DispatchBtnLogic1/2. Both buttons are
	/// re-registered on every refresh.
	/// </summary>
	private static void UpdateBtnsLogic()
	{
		Dictionary<VipUIState, string> btnLogic1 = new Dictionary<VipUIState, string>
		{
			{VipUIState.VIP_CHARGE, "查看特权"},
			{VipUIState.VIP_GIFT, "继续充值"},
			{VipUIState.VIP_VIEW_DETAIL, "继续充值"},
		};
		Dictionary<VipUIState, string> btnLogic2 = new Dictionary<VipUIState, string>
		{
			{ VipUIState.VIP_CHARGE, "尊贵礼包" },
			{ VipUIState.VIP_GIFT, "查看特权" },
			{ VipUIState.VIP_VIEW_DETAIL, "尊贵礼包" },
		};
		
		// The dictionary indexer throws for a missing key, so every VipUIState needs an entry in
		// both tables.
		vipLogicBtn1.Find("Label").GetComponent<UILabel>().text = btnLogic1[curUIState];
		vipLogicBtn2.Find("Label").GetComponent<UILabel>().text = btnLogic2[curUIState];
		
		string btn1Path = UtilUnity.GetFullPath(vipLogicBtn1);
		string btn2Path = UtilUnity.GetFullPath(vipLogicBtn2);
		UIEventManager.RegisterClickEvent(btn1Path, DispatchBtnLogic1);
		UIEventManager.RegisterClickEvent(btn2Path, DispatchBtnLogic2);
	}
	
	/// <summary>
	/// Button 1 goes from charge to detail; from detail or gift it goes back to charge.
	/// </summary>
	private static void DispatchBtnLogic1(object args)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		switch(curUIState)
		{
			case VipUIState.VIP_CHARGE:
				curUIState = VipUIState.VIP_VIEW_DETAIL;
				UpdateViewDetailUI();
				break;
			case VipUIState.VIP_VIEW_DETAIL:
			case VipUIState.VIP_GIFT:
				curUIState = VipUIState.VIP_CHARGE;
				UpdateChargeUI();
				break;
		}
	}
	
	/// <summary>
	/// Button 2 opens gift mode from charge or detail, and opens detail from gift.
	/// </summary>
	private static void DispatchBtnLogic2(object args)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		switch(curUIState)
		{
			case VipUIState.VIP_CHARGE:
			case VipUIState.VIP_VIEW_DETAIL:
				curUIState = VipUIState.VIP_GIFT;
				// Entering gift mode always starts on the first page.
				giftPage = 0;
				UpdateGiftUI();
				break;
			case VipUIState.VIP_GIFT:
				curUIState = VipUIState.VIP_VIEW_DETAIL;
				UpdateViewDetailUI();
				break;
		}
	}
	
	private static void UpdateChargeUI()
	{
		UpdateRightTitle();
		UpdateBottomHint();
		UpdateBtnsLogic();
		
		ShowChargeOrDetail();
		goodIds = GoodsInfo.GetGoodIds();
		// The slots are created only on the first fill; later fills in either mode reuse them.
		bool firstUpdate = payItems.Count <= 0;
		
		// Needs at least six good ids; a shorter list makes goodIds[i] throw.
		for(int i=0; i<6; i++)
		{
			Transform itemTr = null;
			if(firstUpdate)
			{
				itemTr = UIManager.InstantiateToParent("UI/Panels/VipPanel/VipPayItem", 
				                                       UIVip.PATH_VIP_PANEL_PAY_PARENT, goodIds[i]);
				// Three columns at x = 44, 154 and 264, and rows at y = 0 and -140; for example, i
				// = 4 lands at (154, -140).
				itemTr.localPosition = new Vector3(i%3 * 110 + 44, -140 * (i / 3), 0);
				payItems.Add(itemTr);
			}
			else
			{
				itemTr = payItems[i];
			}
			
			// Renaming a reused slot matters because UpdateOnePayItem reads the good id from the
			// name, and the click path includes it.
			itemTr.name = goodIds[i];
			// Gift mode may have hidden slots beyond the end of its list, so each slot is
			// reactivated here.
			itemTr.gameObject.SetActive(true);
			UpdateOnePayItem(itemTr);
		}
		
		UpdateLPageBtnLogic();
	}
	
	private static void UpdateOnePayItem(Transform itemTr)
	{
		// The price is divided by 100 and shown in fixed-point form; 600 becomes 6.00 under the
		// usual two-digit default.
		itemTr.Find("CostNum").GetComponent<UILabel>().text = string.Format("{0:F}", GoodsInfo.GetPrice(itemTr.name) / 100.0f);
		itemTr.Find("FeeIcon").GetComponent<UISprite>().spriteName = GoodsInfo.GetGoodIconName(itemTr.name);
		itemTr.Find("CostIcon").GetComponent<UISprite>().spriteName = "rmb";
		// The slot name is the click argument, and BuyRmbGood casts it back to a string id.
		UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(itemTr), BuyRmbGood, itemTr.name);
	}
	
	private static void BuyRmbGood(object args)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		string goodId = (string) args;
		
		// Only this id goes on to payment, and only when the role has at least 3000 Gold; every
		// other id just shows a tip.
		if(goodId == "a007")
		{
			if(Singleton<RoleModel>.Instance.RoleInfo.Gold < 3000)
			{
				TinyTip.ShowTips("军费不足，购买月卡需3000军费");
				return;
			}
		
			AlertDialog.ShowDialog(OnBuyRmbGood, args, "提示",
			                       "你确定花3000军费购买月卡吗?", new string[]{ "确定", "取消" }, AlertDialog.Style.Pay);
		}
		else
		{
			TinyTip.ShowTips("该功能暂未开放");
		}
		
	}
	
	private static void OnBuyRmbGood(bool isSure, object args)
	{
		string goodId = (string) args;
		
		if(isSure)
		{
			// Hands the confirmed id to ThirdPlatformPay with an empty second argument, then logs
			// the id and the good name.
			ThirdPlatformPay.CallPay(goodId, string.Empty);
			UtilLog.LogNormal("获取支付单号, goodId:\t" + goodId + "\t goodName:\t" + GoodsInfo.GetGoodName(goodId));
		}
	}

	public static void ShowLoading(bool show)
	{
		// Does nothing when the panel is not built.
		if(!rootTr)
			return;
		rootTr.Find ("Base/Center/Loading").gameObject.SetActive (show);
	}
#endregion

#region 礼包界面
	/// <summary>
	/// In charge mode both page buttons are hidden; in the other modes they follow CanLeftPage and
	/// CanRightPage.
	/// </summary>
	private static void UpdateLPageBtnLogic()
	{
		vipLPageBtn.gameObject.SetActive(CanLeftPage());
		vipRPageBtn.gameObject.SetActive(CanRightPage());
		
		string lPath = UtilUnity.GetFullPath(vipLPageBtn);
		string rPath = UtilUnity.GetFullPath(vipRPageBtn);
		UIEventManager.RegisterClickEvent(lPath, PageLeft);
		UIEventManager.RegisterClickEvent(rPath, PageRight);
	}
	
	private static bool CanLeftPage()
	{
		if(curUIState == VipUIState.VIP_CHARGE)
		{
			return false;
		}
		else if(curUIState == VipUIState.VIP_VIEW_DETAIL)
		{
			//如果还可以看左边，则有向左的按钮
			return Mathf.Abs(selectedLevel) > 0;
		}
		else if(curUIState == VipUIState.VIP_GIFT)
		{
			//如果还可以看左边，则有左按钮
			return Mathf.Abs(giftPage) > 0;
		}
		
		return false;
	}
	
	/// <summary>
	/// Right is shown only in gift mode, and not on the last page; 13 ids make 3 pages, so right
	/// shows on pages 0 and 1.
	/// </summary>
	private static bool CanRightPage()
	{
		if(curUIState == VipUIState.VIP_CHARGE)
		{
			return false;
		}
		else if(curUIState == VipUIState.VIP_GIFT)
		{
			//如果还可以看右边，则有右边的按钮
			return Mathf.Abs(giftPage) < GetGiftPageNum() - 1;
		}
		
		return false;
	}
	
	private static int GetGiftPageNum()
	{
		// Ceiling of count/6: 12 gives 2, 13 gives 3, and 0 gives 0.
		return vipIds.Count % 6 == 0 ? vipIds.Count / 6 : vipIds.Count / 6 + 1;
	}
	
	private static void PageLeft(object args)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		switch(curUIState)
		{
			case VipUIState.VIP_CHARGE:
				break;
			case VipUIState.VIP_GIFT:
				// Decrements and then takes the modulo; the left button shows only when the page
				// is above 0, so page 2 of 3 becomes 1.
				giftPage = (--giftPage) % GetGiftPageNum();
				UpdateGiftUI();
				break;
			case VipUIState.VIP_VIEW_DETAIL:
				UpdateViewDetailUI();
				break;
		}
	}
	
	private static void PageRight(object args)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		switch(curUIState)
		{
			case VipUIState.VIP_CHARGE:
				break;
			case VipUIState.VIP_GIFT:
				// Increments and takes the modulo; page 1 of 3 becomes 2. The right button is
				// hidden on the last page.
				giftPage = (++giftPage) % GetGiftPageNum();
				UpdateGiftUI();
				break;
			case VipUIState.VIP_VIEW_DETAIL:
				UpdateViewDetailUI();
				break;
		}
	}

	private static void UpdateBottomHint()
	{
		// Mark01 shows only in charge mode and Mark02 only in gift mode; detail mode hides both.
		rootTr.Find("Base/Center/Mark01").gameObject.SetActive(curUIState == VipUIState.VIP_CHARGE);
		rootTr.Find("Base/Center/Mark02").gameObject.SetActive(curUIState == VipUIState.VIP_GIFT);
	}
	
	private static void UpdateRightTitle()
	{
		if(!vipRightTr)
		{
			return;
		}
		
		string titleText = string.Empty;
		switch(curUIState)
		{
		case VipUIState.VIP_CHARGE:
			titleText = "充值军费";
			break;
		case VipUIState.VIP_GIFT:
			titleText = "尊享礼包";
			break;
		case VipUIState.VIP_VIEW_DETAIL:
			// Detail title: the absolute selected level, then an ideographic space (U+3000) and
			// fixed text.
			titleText = Mathf.Abs(selectedLevel) + "\u3000独享特权";
			break;
		}
		
		vipRightTr.Find("Title/Mark1").GetComponent<UILabel>().text = titleText;
	}
	
	private static void UpdateGiftUI()
	{
		UpdateRightTitle();
		UpdateBottomHint();
		UpdateBtnsLogic();
		
		ShowChargeOrDetail();
		vipData = CashShop.GetVipData();
		bool firstUpdate = payItems.Count <= 0;
		
		for(int i=0; i<6; i++)
		{
			Transform itemTr = null;
			// The page index selects a window of six entries in vipData, starting at pageIdx * 6.
			int pageIdx = Mathf.Abs(giftPage);
			if(firstUpdate)
			{
				itemTr = UIManager.InstantiateToParent("UI/Panels/VipPanel/VipPayItem", 
				                                       UIVip.PATH_VIP_PANEL_PAY_PARENT, vipData[i + pageIdx * 6]);
				itemTr.localPosition = new Vector3(i%3 * 110 + 44, -140 * (i / 3), 0);
				payItems.Add(itemTr);
			}
			else
			{
				itemTr = payItems[i];
			}
			
			// Slots beyond the data are hidden: with 8 gifts, page 1 shows ids 6 and 7 in slots 0
			// and 1 and hides slots 2 to 5.
			if(i + pageIdx * 6 < vipData.Count)
			{
				itemTr.name = vipData[i + pageIdx * 6];
				itemTr.gameObject.SetActive(true);
				UpdateOneGiftItem(itemTr);
			}
			else
			{
				itemTr.gameObject.SetActive(false);
			}
		}
		
		UpdateLPageBtnLogic();
	}
	
	private static void UpdateOneGiftItem(Transform itemTr)
	{
		// Gift prices are shown as stored, without the division by 100 used for pay items.
		itemTr.Find("CostNum").GetComponent<UILabel>().text = 
			string.Format("{0}", CashShopInfo.GetPrice(itemTr.name));
		itemTr.Find("FeeIcon").GetComponent<UISprite>().spriteName = CashShopInfo.GetGoodIcon(itemTr.name);
		itemTr.Find("CostIcon").GetComponent<UISprite>().spriteName = "junfei";
		// Clicking a gift slot opens its detail view, with the slot name as the gift id.
		UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(itemTr), ViewGiftDetail, itemTr.name);
	}
	
	private static void ViewGiftDetail(object args)
	{
		// Maps weapon quality codes "1" to "5" to sprite names; any other code makes the lookup
		// below throw.
		Dictionary<string, string> quality = new Dictionary<string, string>()
		{
			{"1", "p0006"},
			{"2", "p0007"},
			{"3", "p0008"},
			{"4", "p0009"},
			{"5", "p0010"}
		};
		
		// Swaps Base out for GiftDetail.
		ShowGiftDetail(true);
		string id = (string)args;
		rootTr.Find("GiftDetail/Title/Mark1").GetComponent<UILabel>().text = 
			CashShopInfo.GetGoodName(id).Replace("VIP", string.Empty);
		// Only the first reward id is used; it arrives boxed as a long, hence the double cast.
		List<object> rewardIdList = (List<object>)CashShopInfo.GetRewardIdList(id);
		List<object> weaponList = LoginRewardDataInfo.GetRewardWeapons((int)(long)rewardIdList[0]);
		List<object> pictureList = LoginRewardDataInfo.GetRewardPicture((int)(long)rewardIdList[0]);
		// Four fixed slots. The weapon and picture lists are flat [id, count, ...] pairs: weapons
		// fill the first slots, then pictures, and the rest are hidden. With 2 weapon pairs and 1
		// picture pair, slots 0 and 1 show weapons, slot 2 shows a picture and slot 3 is hidden.
		for(int i=0; i<4; i++)
		{
			Transform itemTr = rootTr.Find("GiftDetail/Prize/VipGiftItem" + i);
			itemTr.gameObject.SetActive(true);
			if(i < weaponList.Count / 2)	//物品
			{
				// The weapon table key is the reward id with "_01" appended.
				string weaponId = string.Format("{0}_01", weaponList[2 * i]);
				// The count is unboxed directly as int, unlike the reward id above, so these lists
				// must hold boxed int values.
				int num = (int) weaponList[2 * i + 1];
				itemTr.Find("GiftIcon").GetComponent<UISprite>().spriteName = 
					(string)DataManager.GetTable<TableWeapon>().GetCell<object>(weaponId, "iconName");
				itemTr.Find("Num").GetComponent<UILabel>().text = string.Format("x{0}", num);
				itemTr.Find("Name").GetComponent<UILabel>().text = 
					(string) DataManager.GetTable<TableWeapon>().GetCell<object>(weaponId, "desc");
				
				// Quality
				string q = (string) DataManager.GetTable<TableWeapon>().GetCell<object>(weaponId, "quanlity");
				itemTr.Find("Quality").GetComponent<UISprite>().spriteName = quality[q];
				itemTr.Find("Quality").gameObject.SetActive(true);
			}
			else if(i < (weaponList.Count + pictureList.Count) / 2)	//武将
			{
				// The picture pair index is offset past the weapon slots; with 2 weapon pairs,
				// slot 2 reads picture pair 0.
				int idx = i - weaponList.Count / 2;
				string picId = (string) pictureList[2 * idx];
				int num = (int) pictureList[2 * idx + 1];
				itemTr.Find("GiftIcon").GetComponent<UISprite>().spriteName = 
					(string)DataManager.GetTable<TablePicture>().GetCell<object>(picId, "iconName");
				itemTr.Find("Num").GetComponent<UILabel>().text = string.Format("x{0}", num);
				itemTr.Find("Name").GetComponent<UILabel>().text = 
					(string) DataManager.GetTable<TablePicture>().GetCell<object>(picId, "desc");
				// Pictures show no quality frame.
				itemTr.Find("Quality").gameObject.SetActive(false);
			}
			else
			{
				itemTr.gameObject.SetActive(false);
			}
		}
		
		UpdateBuyGiftBtn(id);
	}
	
	private static void UpdateBuyGiftBtn(string giftId)
	{
		if(!rootTr)
			return;
		
		string p = UtilUnity.GetFullPath(rootTr.Find("GiftDetail/BuyBtn"));
		// Binds the buy button to the gift currently shown, replacing the binding on each view.
		UIEventManager.RegisterClickEvent(p, BuyVipGift, giftId);
	}
	
	private static void BuyVipGift(object args)
	{
		string id = (string)args;
		DateTime serverTime = UtilTime.GetServerDateTime();
		DateTime showStartTime = UtilTime.GetServerDateTime(CashShopInfo.GetShowStartTime(id));
		DateTime showEndTime = UtilTime.GetServerDateTime(CashShopInfo.GetShowEndTime(id));
		
		// The checks run in order: the display window, then the sale window, then Gold, then
		// purchase limits. The first check that fails shows a tip or dialog and stops.
		if(serverTime.CompareTo(showEndTime) > 0)
		{
			TinyTip.Instance().SetTip("活动已结束!");
			return;
		}
		else if(serverTime.CompareTo(showStartTime) < 0)
		{
			TinyTip.Instance().SetTip("活动未开始!");
			return;
		}
		
		//范围限制
		if(serverTime.CompareTo(UtilTime.GetServerDateTime(CashShopInfo.GetStartTime(id))) < 0 
		   || serverTime.CompareTo(UtilTime.GetServerDateTime(CashShopInfo.GetEndTime(id))) > 0)
		{
			TinyTip.Instance().SetTip("当前时间不能购买!");
			return;
		}
		
		//vip限制
		int vipLimit = CashShopInfo.GetVipLevelLimit(id);
		
		int price = CashShopInfo.GetPrice(id);
		
		if(Singleton<RoleModel>.Instance.RoleInfo.Gold < price)
		{
			// With too little Gold, the dialog offers a way to the charge view through
			// GoToCashShop.
			AlertDialog.ShowDialog(GoToCashShop, null, "军费不足!", string.Empty, 
								   new string[]{"去充值", "取消"},
								   AlertDialog.Style.Welcome);
			
			return;
		}
		
		//判断限制购买条件
		int limitType = CashShopInfo.GetLimitType(id);
		int userLimit = CashShopInfo.GetUserLimit(id);
		int maxUserLimit = CashShopInfo.GetMaxUserLimit(id);
		int serverLimit = CashShopInfo.GetServerLimit(id);
		int maxServerLimit = CashShopInfo.GetMaxServerLimit(id);
		// Type 3 checks the user count and then the server count, type 2 only the server count,
		// type 1 only the user count; any other type skips the limit checks.
		if(limitType == 3)
		{
			if(userLimit >= maxUserLimit)
			{
				TinyTip.Instance().SetTip("已达购买上限!");
				return;
			}
			else if(serverLimit >= maxServerLimit)
			{
				TinyTip.Instance().SetTip("已售完!");
				return;
			}
		}
		else if(limitType == 2)
		{
			if(serverLimit >= maxServerLimit)
			{
				TinyTip.Instance().SetTip("已售完!");
				return;
			}
		}
		else if(limitType == 1)
		{
			if(userLimit >= maxUserLimit)
			{
				TinyTip.Instance().SetTip("已达购买上限!");
				return;
			}
		}
		
		string name = CashShopInfo.GetGoodName(id);
		// Packs the id, the price as a string and the name; OnBuyVipGift and OnBuy read them back
		// by index 0 to 2.
		ArrayList info = new ArrayList();
		info.Add(id);
		info.Add(price.ToString());
		info.Add(name);
		
		OnBuyVipGift(info);
	}

	private static void GoToCashShop(bool isSure, object args)
	{
		if(!isSure)
		{
			return;
		}
		
		AudioManager.PlaySecondLevelBtnAudio();
		// Clear resets the mode to charge, so the panel that ViewMgr reopens starts on the charge
		// view.
		Clear();
		Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.VipCtrl);

	}
	
	private static void OnBuyVipGift(object args)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		
		ArrayList aList = (ArrayList)args;
		string id = (string)aList[0];
		string cost = (string)aList[1];
		string name = (string)aList[2];
		
		// Placeholder {1} is the cost and {0} the name; both are coloured red by FormatRed.
		AlertDialog.ShowDialog(OnBuy, args, "提示",  string.Format("确定购买花费{1}军费购买{0}?", 
			UtilString.FormatRed(name), UtilString.FormatRed(cost)), 
			new string[]{ "确定", "取消"}, AlertDialog.Style.Pay);
	}

	private static void OnBuy(bool isSure, object args)
	{
		ArrayList aList = (ArrayList) args;
		string id = (string) aList[0];
		string name = (string) aList[2];
		
		if(isSure)
		{
			BuyGood(id);
		}
	}
	
	private static void BuyGood(string goodId)
	{
		// Always requests a quantity of 1.
		List<object> args = new List<object>{goodId, 1};
		TcpRpc.Call(RpcDispatch.RPC_SERVER_BUY_GOOD, args);
	}

	private static void ShowGiftDetail(bool show)
	{
		// GiftDetail and Base are shown one at a time, never together.
		rootTr.Find("GiftDetail").gameObject.SetActive(show);
		rootTr.Find("Base").gameObject.SetActive(!show);
	}
#endregion
	
#region 尊贵界面
	private static void UpdateViewDetailUI()
	{
		UpdateRightTitle();
		UpdateBottomHint();
		UpdateBtnsLogic();
		
		ShowChargeOrDetail();
		UpdateCurDetail();
		UpdateLPageBtnLogic();
	}
	
	private static void UpdateCurDetail()
	{
		if(!vipRightTr)
		{
			return;
		}
	}
#endregion
	
	private static void ShowChargeOrDetail()
	{
		if(!vipRightTr)
		{
			return;
		}
		// VipDetail shows only in detail mode; PayParent shows in the other two modes.
		vipRightTr.Find("VipDetail").gameObject.SetActive(curUIState == VipUIState.VIP_VIEW_DETAIL);
		vipRightTr.Find("PayParent").gameObject.SetActive(curUIState != VipUIState.VIP_VIEW_DETAIL);
	}

	//当点击了关闭按钮的时候将UI关闭
	public static void OnCloseBtnClicked(UIEventSender evtSender)
	{
		// Registered through UIVip.clickEventTable; it closes through ViewMgr rather than calling
		// Close directly.
		AudioManager.PlaySecondLevelBtnAudio();
		Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.VipCtrl);
	}
	
	public static void OnGiftDetailCloseBtnClicked(UIEventSender evtSender)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		// Only swaps back to Base; the gift grid and current page stay as they were.
		ShowGiftDetail(false);
	}
#endregion
}
