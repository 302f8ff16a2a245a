/*
 * Static controller for the fight-selection screen. It holds PVE dungeon progress received from
 * the server (current and maximum dungeon, star and chapter data, first-entry flags) and the
 * latest random-PVP opponent reply, and it routes the screen's button events. RefleshPVEFubenData
 * fills this shared state, and Open passes it to FightChoose.InitUI and then asks for a fresh
 * random opponent. DealRandomPlayer stores that reply so CheckIntoRandomSearch can use it. Dungeon
 * buttons map the current page and slot to an id; the first click selects it and a second click on
 * the same id starts the fight. GetPveReward merges a chapter reward reply into ChapterMap, shows
 * a tip listing what was gained and refreshes the reward button.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Sword;

public class FightChooseCtrl
{
	/// <summary>
	/// Reply from the last random-opponent request. It stays null until DealRandomPlayer stores a
	/// reply, and RefleshRandomPlayerData sets it back to null, so a random search is refused until
	/// the new reply arrives.
	/// </summary>
	private static List<object> pvprandomplayerdata = null;

	/// <summary>
	/// key f_id value bool
	/// </summary>
	private static Dictionary<int,bool> FubenFirstEnterMap = new Dictionary<int, bool>();

	/// <summary>
	/// Star data from the server's "star" entry. RefleshPVEFubenData replaces it whole and Open
	/// hands it to FightChoose.InitUI.
	/// </summary>
	private static Dictionary<string,object> StarMap = new Dictionary<string,object>();

	/// <summary>
	/// Chapter data keyed "1" to "6". Each value is a dictionary with "cur", "max" and a "reward"
	/// list of three per-gift states that GetPveReward reads and rewrites.
	/// </summary>
	private static Dictionary<string,object> ChapterMap = new Dictionary<string,object>();

	/// <summary>
	/// Highest dungeon id the player may click. OnFubenClicked ignores ids above it, and
	/// RefleshPVEFubenData clamps it to maxfuben.
	/// </summary>
	private static int curfuben = 1;
	/// <summary>
	/// Defaults of 1 and 60 are restored by ClearPVEFubenData.
	/// </summary>
	private static int maxfuben = 60;

	/// <summary>
	/// Set to true only once RefleshPVEFubenData has run, and set back to false by
	/// ClearPVEFubenData.
	/// </summary>
	private static bool hasdatainit = false;

	/// <summary>
	/// Passed to InitUI on each Open. It is changed only through SetLeftYuanBingTimes, and
	/// ClearPVEFubenData does not reset it.
	/// </summary>
	private static int leftfight = 0;

	public static void Open ()
	{
		// Instance() must run before GetInstance() so the view exists before it is activated and
		// filled.
		FightChoose.Instance();
		FightChoose.GetInstance().gameObject.SetActive(true);
		FightChoose.InitUI(Singleton<UserData>.Instance.Jungong,RankInfo.GetNameByJungong(Singleton<UserData>.Instance.Jungong),curfuben,maxfuben,StarMap,ChapterMap,leftfight);
		Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
		Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.BuildingMenu);

		// Requests a new random opponent each time the screen opens, so the random search button
		// stays refused until that reply comes back.
		RefleshRandomPlayerData();
	}

	public static void Close ()
	{
		FightChoose.Clear();
		Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
	}

	public static void Hide()
	{
		if (FightChoose.GetInstance())
		{
			FightChoose.GetInstance().gameObject.SetActive(false);
		}
	}

	public static void OnCloseBtnClicked(UIEventSender evtSender)
	{
		Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.FightChooseCtrl);
	}

	public static void OnLeftBtnClicked(UIEventSender evtSender)
	{
		AudioManager.PlayOnce("m152");
		
		// Pages run from 1 to 6 and each page holds ten dungeons. Clicks at either end only play
		// the sound.
		if (FightChoose.GetInstance().curye == 1)
		{
			return;
		}

		FightChoose.GetInstance().curye--;
		FightChoose.GetInstance().IntoYe();
	}

	public static void OnRightBtnClicked(UIEventSender evtSender)
	{
		AudioManager.PlayOnce("m152");
		
		if (FightChoose.GetInstance().curye == 6)
		{
			return;
		}

		FightChoose.GetInstance().curye++;
		FightChoose.GetInstance().IntoYe();
	}

	public static void OnGift10Clicked(UIEventSender evtSender)
	{
		AudioManager.PlayOnce("m152");
		
		// curgift (0 to 2) picks one of the chapter's three reward entries. Stopping the ShowGift
		// coroutine before starting it makes repeated clicks restart the display rather than run
		// it twice.
		FightChoose.GetInstance().curgift = 0;
		FightChoose.GetInstance().StopCoroutine("ShowGift");
		FightChoose.GetInstance().StartCoroutine("ShowGift");
	}

	public static void OnGift20Clicked(UIEventSender evtSender)
	{
		AudioManager.PlayOnce("m152");
		
		FightChoose.GetInstance().curgift = 1;
		FightChoose.GetInstance().StopCoroutine("ShowGift");
		FightChoose.GetInstance().StartCoroutine("ShowGift");
	}

	public static void OnGift30Clicked(UIEventSender evtSender)
	{
		AudioManager.PlayOnce("m152");
		
		FightChoose.GetInstance().curgift = 2;
		FightChoose.GetInstance().StopCoroutine("ShowGift");
		FightChoose.GetInstance().StartCoroutine("ShowGift");
	}
	
	public static void OnRankSearchBtnClicked(UIEventSender evtSender)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		
		CheckIntoRankSearch();
	}

	public static void OnRandomSearchBtnClicked(UIEventSender evtSender)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		
		CheckIntoRandomSearch();
	}

	public static void OnFuben0Clicked(UIEventSender evtSender)
	{
		// Dungeon id is (page - 1) * 10 + slot. For example, page 3 with the Fuben4 button gives 2
		// * 10 + 5 = 25.
		OnFubenClicked((FightChoose.GetInstance().curye - 1) * 10 + 1);
	}

	public static void OnFuben1Clicked(UIEventSender evtSender)
	{
		OnFubenClicked((FightChoose.GetInstance().curye - 1) * 10 + 2);
	}

	public static void OnFuben2Clicked(UIEventSender evtSender)
	{
		OnFubenClicked((FightChoose.GetInstance().curye - 1) * 10 + 3);
	}

	public static void OnFuben3Clicked(UIEventSender evtSender)
	{
		OnFubenClicked((FightChoose.GetInstance().curye - 1) * 10 + 4);
	}

	public static void OnFuben4Clicked(UIEventSender evtSender)
	{
		OnFubenClicked((FightChoose.GetInstance().curye - 1) * 10 + 5);
	}

	public static void OnFuben5Clicked(UIEventSender evtSender)
	{
		OnFubenClicked((FightChoose.GetInstance().curye - 1) * 10 + 6);
	}

	public static void OnFuben6Clicked(UIEventSender evtSender)
	{
		OnFubenClicked((FightChoose.GetInstance().curye - 1) * 10 + 7);
	}

	public static void OnFuben7Clicked(UIEventSender evtSender)
	{
		OnFubenClicked((FightChoose.GetInstance().curye - 1) * 10 + 8);
	}

	public static void OnFuben8Clicked(UIEventSender evtSender)
	{
		OnFubenClicked((FightChoose.GetInstance().curye - 1) * 10 + 9);
	}

	public static void OnFuben9Clicked(UIEventSender evtSender)
	{
		OnFubenClicked((FightChoose.GetInstance().curye - 1) * 10 + 10);
	}

	public static void OnRewardCloseClicked(UIEventSender evtSender)
	{
		AudioManager.PlayOnce("m152");
		
		FightChoose.HideReward();
	}

	public static void OnRewardGetClicked(UIEventSender evtSender)
	{
		AudioManager.PlayOnce("m152");
		
		// The payload order is current page, then gift index.
		List<object> poolList = new List<object>();
		poolList.Add(FightChoose.GetInstance().curye);
		poolList.Add(FightChoose.GetInstance().curgift);

		TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_PVEFUBEN_REWARD, poolList);
	}

	public static void SetLeftYuanBingTimes(int times)
	{
		leftfight = times;
	}

	public static void RefleshRandomPlayerData()
	{
		// While a fight controller exists, the stored reply is left untouched and no request is
		// sent.
		if (FightCtrl.instance)
		{
			return;
		}

		if (pvprandomplayerdata != null)
		{
			pvprandomplayerdata = null;
		}

		// The true argument is used when refreshing; IntoRandomChoose sends false when actually
		// starting the search.
		TcpRpc.ReqStartPVPNext(true);
	}


	public static void DealRandomPlayer(object rpcData)
	{
		List<object> outerdic = (List<object>)rpcData;
		List<object> innerdic = (List<object>)outerdic[0];

		// Inside a PVP fight the reply goes to PVPFightLogic.RefleshNext. If a fight controller
		// exists without PVP logic, the reply is dropped. If neither the fight controller nor the
		// screen exists, nothing is stored.
		if (FightCtrl.instance)
		{
			if (FightCtrl.InFightScene())
			{
				if(FightCtrl.instance.fightLogic is PVPFightLogic)
				{
					PVPFightLogic pvp = (PVPFightLogic)FightCtrl.instance.fightLogic;
					pvp.RefleshNext(rpcData);
				}
			}
		}
		else if (FightChoose.GetInstance() != null)
		{
			List<object> PVPRandomPlayerData = (List<object>)rpcData;

			pvprandomplayerdata = PVPRandomPlayerData;

			FightChoose.RefleshRandomPlayer(PVPRandomPlayerData);
		}
	}

	/// <summary>
	/// 刷新PVE副本数据
	/// </summary>
	/// <param name="json">Json.</param>
	public static void RefleshPVEFubenData(object json)
	{
		// The dungeon controller receives the raw reply before this class reads its "max", "cur",
		// "chapter", "star" and "first" entries.
		DungeonController.ResDungeonData(json);

		hasdatainit = true;

		Dictionary<string,object> jsonMap = (Dictionary<string,object>)json;
		
		maxfuben = Convert.ToInt32(jsonMap["max"]);
		curfuben = Convert.ToInt32(jsonMap["cur"]);
		
		// Keeps the current dungeon within range. For example, cur 65 with max 60 becomes 60.
		if (curfuben > maxfuben)
		{
			curfuben = maxfuben;
		}
		
		ChapterMap = (Dictionary<string,object>)jsonMap["chapter"];
		StarMap = (Dictionary<string,object>)jsonMap["star"];
		
		// Cleared first because Dictionary.Add throws on a duplicate key. Each "first" value equal
		// to 1 becomes true.
		FubenFirstEnterMap.Clear();
		
		Dictionary<string,object> first = (Dictionary<string,object>)jsonMap["first"];
		
		foreach(KeyValuePair<string,object> pair in first)
		{
			FubenFirstEnterMap.Add(Convert.ToInt32(pair.Key), Convert.ToInt32(pair.Value) == 1);
		}
	}

	/// <summary>
	/// 清除PVE副本数据
	/// </summary>
	public static void ClearPVEFubenData()
	{
		FubenFirstEnterMap.Clear();
		
		curfuben = 1;
		maxfuben = 60;
		
		hasdatainit = false;
	}

	public static void CheckIntoRankSearch()
	{
		// Any text other than the no-shield string means a shield is up. The dialog warns that PVP
		// cancels it, and OnIntoRankChoose proceeds only on confirm.
		if (MainInfo.GetDefendCdTime() != "没有护盾")
		{
			AlertDialog.ShowDialog(OnIntoRankChoose,null,
			                       "提示","基地现在处于能量盾保护中，如果要参与PVP战斗，能量盾将被[FF0000]取消[-]。请问指挥官是否继续参与PVP战斗？",
			                       new string[]{"确定","返回"},AlertDialog.Style.UnEnough);
		}
		else
		{
			IntoRankChoose();
		}
	}

	/// <summary>
	/// Returns true only for an id present in the map and flagged true. Unknown ids give false.
	/// </summary>
	public static bool FirstFight(int id)
	{
		if (FubenFirstEnterMap == null)
		{
			return false;
		}
		if (!FubenFirstEnterMap.ContainsKey(id))
		{
			return false;
		}
		if (FubenFirstEnterMap[id])
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// PVP 界面
	/// </summary>
	/// <param name="isSure">If set to <c>true</c> is sure.</param>
	/// <param name="args">Arguments.</param>
	static void OnIntoRankChoose(bool isSure,object args)
	{
		if (isSure == true)
		{
			IntoRankChoose();
		}
	}

	static void IntoRankChoose()
	{
		PvpFightChoose.Instance().SetDynamicVisible(true);
		PvpFightChoose.Instance().SetCloseOpenFightChoose(true);
	}

	static void CheckIntoRandomSearch()
	{
		// Refuses with a tip until DealRandomPlayer has stored a reply.
		if (pvprandomplayerdata == null)
		{
			TinyTip.Instance().SetTip("随机搜索数据未刷新!");
			return;
		}

		if (MainInfo.GetDefendCdTime() != "没有护盾")
		{
			AlertDialog.ShowDialog(OnIntoRandomChoose,null,
			                       "提示","基地现在处于能量盾保护中，如果要参与PVP战斗，能量盾将被[FF0000]取消[-]。请问指挥官是否继续参与PVP战斗？",
			                       new string[]{"确定","返回"},AlertDialog.Style.UnEnough);
		}
		else
		{
			IntoRandomChoose();
		}
	}

	static void OnIntoRandomChoose(bool isSure,object args)
	{
		if (isSure == true)
		{
			IntoRandomChoose();
		}
	}

	static void IntoRandomChoose()
	{
		// The stored reply's first element is a list: [0] is a dictionary of shortfalls "cash",
		// "mine", "gold" and "dark", and [1] is a flag. Only a flag of 1 sends the search request;
		// otherwise a single message is shown for the first positive shortfall, checked in that
		// order, and a "gold" shortfall offers the recharge view instead of a tip.
		List<object> PVPRandomPlayerData = pvprandomplayerdata;

		List<object> outerlst = (List<object>)PVPRandomPlayerData[0];
		int candouble = Convert.ToInt32(outerlst[1]);
		Dictionary<string,object> innerlst = (Dictionary<string,object>)outerlst[0];

		int needcash = Convert.ToInt32(innerlst["cash"]);
		int needmine = Convert.ToInt32(innerlst["mine"]);
		int needgold = Convert.ToInt32(innerlst["gold"]);
		int needdark = Convert.ToInt32(innerlst["dark"]);

		if (candouble != 1)
		{
			if (needcash > 0)
			{
				TinyTip.Instance().SetTip("水晶不足" + needcash.ToString());
			}
			else if (needmine > 0)
			{
				TinyTip.Instance().SetTip("天然气不足" + needmine.ToString());
			}
			else if (needgold > 0)
			{
				AlertDialog.ShowDialog(GoToCashShop, null,
				                       "军费不足!", string.Empty,
				                       new string[]{"去充值","返回"},AlertDialog.Style.Welcome);
			}
			else if (needdark > 0)
			{
				TinyTip.Instance().SetTip("暗物质不足" + needdark.ToString());
			}
			return;
		}

		TcpRpc.ReqStartPVPNext(false);
	}

	static void GoToCashShop(bool isSure,object args)
	{
		// On confirm, closes this screen and opens the VIP view.
		if (isSure)
		{
			AudioManager.PlaySecondLevelBtnAudio();

			Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.FightChooseCtrl);
			Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.VipCtrl);
		}
	}

	static void OnFubenClicked(int fbid)
	{
		AudioManager.PlayOnce("m151");
		
		// Ids above curfuben are locked and ignored apart from the click sound.
		if (fbid > curfuben)
		{
			return;
		}
		
		// The first click on an id only selects it; clicking the already selected id starts the
		// fight.
		if (FightChoose.GetInstance().curselectedindex == fbid)
		{
			FightPveFuben();
		}
		else
		{
			FightChoose.GetInstance().SelectIcon(fbid);
		}
	}

	static void FightPveFuben()
	{
		AudioManager.PlayOnce("m152");
		
		int curfb = FightChoose.GetInstance().curselectedindex;
		FightCtrl.IntoPve(curfb);

		// Only a dungeon flagged as a first entry passes its id to FightGuide, after the fight has
		// been requested.
		if (FubenFirstEnterMap.ContainsKey(curfb) && FubenFirstEnterMap[curfb])
		{
			FightGuide.SetFubenId(FightChoose.GetInstance().curselectedindex);
		}
	}

	/// <summary>
	/// 是否已经初始化副本数据
	/// </summary>
	/// <returns><c>true</c>, if fuben data was inited, <c>false</c> otherwise.</returns>
	public static bool HasInitFubenData()
	{
		return hasdatainit;
	}

	public static void GetPVEFubenData()
	{
		TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_PVEFUBEN,null);
	}

	public static void GetPveReward(object json)
	{
		if (FightChoose.GetInstance() == null)
		{
			return;
		}

		if (ChapterMap == null)
		{
			return;
		}

		Dictionary<string,object> result = (Dictionary<string,object>)json;
		
		// Only the first chapter key from 1 to 6 found in the reply is merged, because of the
		// break. The gift icons are updated only when that chapter is the page on screen: the
		// first three flags are state < 2 and the last three are state == 1.
		for(int i = 1; i <= 6; i++)
		{
			if (result.ContainsKey(i.ToString()))
			{
				Dictionary<string,object> d = (Dictionary<string,object>)ChapterMap[i.ToString()];
				d["reward"] = result[i.ToString()];
				ChapterMap[i.ToString()] = d;
				
				d = (Dictionary<string,object>)ChapterMap[i.ToString()];

				List<object> pveReward = (List<object>)d["reward"];
				int cur = Convert.ToInt32(d["cur"]);
				int max = Convert.ToInt32(d["max"]);
				
				if (FightChoose.GetInstance().curye == Convert.ToInt32(i.ToString()))
				{
					bool locked1 = Convert.ToInt32(pveReward[0]) < 2;
					bool locked2 = Convert.ToInt32(pveReward[1]) < 2;
					bool locked3 = Convert.ToInt32(pveReward[2]) < 2;
					
					FightChoose.GetInstance().SetGiftLocked(locked1,locked2,locked3,cur,max,
					                                        Convert.ToInt32(pveReward[0]) == 1,
					                                        Convert.ToInt32(pveReward[1]) == 1,
					                                        Convert.ToInt32(pveReward[2]) == 1);
				}
				
				break;
			}
		}
		
		// The reply's "reward" value is looked up as a string key in LoginRewardData to find what
		// was granted.
		int pveIndex = Convert.ToInt32(result["reward"]);
		
		Dictionary<object,object> rewardData = (Dictionary<object,object>)LoginRewardData.GetData()[pveIndex.ToString()];
		
		// rewardnum counts every reward, but only the first five add a line to the tip. Resources
		// are read as [0] cash, [1] gas, [2] medal and [3] darkmetal, yet are appended in the
		// order cash, gas, darkmetal, medal.
		int rewardnum = 0;
		string tip = "获得";
		
		if (rewardData["resource"] != null)
		{
			object[] loginRwdRes = (object[])rewardData["resource"];
			
			if (loginRwdRes.Length > 0)
			{
				int cash = Convert.ToInt32(loginRwdRes[0]);
				int gas = Convert.ToInt32(loginRwdRes[1]);
				int medal = Convert.ToInt32(loginRwdRes[2]);
				int darkmetal = Convert.ToInt32(loginRwdRes[3]);
				
				if (cash > 0)
				{
					if (rewardnum < 5)
					{
						tip += "水晶" + cash.ToString() + "\n";						
					}
					
					rewardnum ++;
				}
				if (gas > 0)
				{
					if (rewardnum < 5)
					{
						tip += "天然气" + gas.ToString() + "\n";						
					}
					
					rewardnum ++;
				}
				if (darkmetal > 0)
				{
					if (rewardnum < 5)
					{
						tip += "暗物质" + darkmetal.ToString() + "\n";						
					}
					
					rewardnum ++;
				}
				if (medal > 0)
				{
					if (rewardnum < 5)
					{
						tip += "军费" + medal.ToString() + "\n";						
					}
					
					rewardnum ++;
				}
			}
		}
		
		if (rewardData["picture"] != null)
		{
			object[] loginRwdPic = (object[])rewardData["picture"];
			
			if (loginRwdPic.Length > 0)
			{
				// Each picture entry is [id string, count]. Ids "1" to "4" add a colour-named
				// blueprint line, and an entry with any other id still counts toward the limit of
				// five.
				for(int i = 0; i < loginRwdPic.Length; i++)
				{
					object[] item = (object[])loginRwdPic[i];
					
					string pictureid = (string)item[0];
					int piccnt = Convert.ToInt32(item[1]);
					
					if (rewardnum < 5)
					{
						if (pictureid == "1")
						{
							tip += "白色图纸x" + piccnt.ToString() + "\n";	
						}
						else if (pictureid == "2")
						{
							tip += "绿色图纸x" + piccnt.ToString() + "\n";	
						}
						else if (pictureid == "3")
						{
							tip += "蓝色图纸x" + piccnt.ToString() + "\n";	
						}
						else if (pictureid == "4")
						{
							tip += "紫色图纸x" + piccnt.ToString() + "\n";	
						}
						else if (pictureid == "4")
						{
							tip += "橙色图纸x" + piccnt.ToString() + "\n";	
						}
					}
					
					rewardnum++;
				}
			}
		}
		
		// The tip starts with a two-character prefix, so a longer tip means at least one line was
		// added. Substring then drops the trailing newline.
		if (tip.Length > 2)
		{
			tip = tip.Substring(0,tip.Length - 1);
			TinyTip.Instance().SetTip(tip);
		}


		// Only when the reward panel is open is GetBtn refreshed from the current page's state for
		// curgift. A state of 0 or below shows not-claimable and disables the button, 1 shows
		// claim and enables it, and higher shows claimed and disables it.
		if (UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/reward").gameObject.activeSelf)
		{
			Dictionary<string,object> d = (Dictionary<string,object>)ChapterMap[FightChoose.GetInstance().curye.ToString()];
			List<object> pveReward = (List<object>)d["reward"];
			
			int getnum = Convert.ToInt32(pveReward[FightChoose.GetInstance().curgift]);
			
			if (getnum <= 0)
			{
				UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/reward/GetBtn").Find("Label").gameObject.GetComponent<UILabel>().text = "不可领取";	
				UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/reward/GetBtn").Find("Bg_Choosed").gameObject.GetComponent<UISprite>().spriteName = "button_04";
				
				UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/reward/GetBtn").gameObject.GetComponent<BoxCollider>().enabled = false;
			}
			else if (getnum == 1)
			{
				UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/reward/GetBtn").Find("Label").gameObject.GetComponent<UILabel>().text = "领取";
				UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/reward/GetBtn").Find("Bg_Choosed").gameObject.GetComponent<UISprite>().spriteName = "button_01";
				
				UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/reward/GetBtn").gameObject.GetComponent<BoxCollider>().enabled = true;
			}
			else
			{
				UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/reward/GetBtn").Find("Label").gameObject.GetComponent<UILabel>().text = "已领取";
				UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/reward/GetBtn").Find("Bg_Choosed").gameObject.GetComponent<UISprite>().spriteName = "button_04";
				
				UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/reward/GetBtn").gameObject.GetComponent<BoxCollider>().enabled = false;
			}
		}
	}
}
