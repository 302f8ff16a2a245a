/*
 * Static handlers for the arena screen. Most UI handlers play the click sound "m152", then either
 * forward to the Arena view or send a TcpRpc request. Server replies come back through
 * ClientGetArenaMessage and ClientBuyArenaFight. ClientGetArenaMessage stores the win and loss
 * totals that the ranking and report handlers later pass to the view. The handlers also share the
 * page counters, the purchase count buytime, and visitlist, which RefreshTenRanking fills and the
 * Visit handlers index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sword;

public class ArenaCtrl
{
	/// <summary>
	/// Holds the user ids from the top-ten list in display order. Arena_Paihangbang_Visit0 to
	/// Visit5 index it directly, so it needs at least that many entries.
	/// </summary>
	static List<string> visitlist = new List<string>();
	
	public static void Open()
	{
        ArenaController.Instance.Open();

	}

	public static void OpenWithoutCheck()
	{
		// The arena view is created before the main info panel is closed.
		Arena.Instance();
        ViewMgr.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
	}

	public static void Clear()
	{
		Arena.Clear();
	}

	public static void ClientGetArenaMessage(object json)
	{
        // If the arena view is not open, the message is dropped.
        if (Arena.GetInstance() == null)
        {
            return;
        }
		
		// The payload is a list whose first element is a dictionary. A status of 1 tears the arena
		// view down, and any other status refreshes the data and the UI.
		List<object> arrOutside = (List<object>)json;
		
		Dictionary<string,object> ht = (Dictionary<string,object>) arrOutside[0];
		
		int status = Convert.ToInt32(ht["status"]);
		
		if(status == 1)
        {
			Clear();
		}
        else
		{
            ArenaModel.Instance.FightCDTime = UtilDictionary.ToInt(ht, "fightCDTime");
            // These totals are kept here so the ranking and report handlers can pass them to the
            // view later.
            totalAttackWon = Convert.ToInt32(ht["totalAttackWon"]);
            totalDefenseWon = Convert.ToInt32(ht["totalDefenseWon"]);
            totalAttackLose = Convert.ToInt32(ht["totalAttackLose"]);
            totalDefenseLose = Convert.ToInt32(ht["totalDefenseLose"]);
			ArenaModel.Instance.FightCDCost = UtilDictionary.ToInt(ht, "fightCDCost");
			Arena.InitUI(ht);
		}
	}

	#region 竞技场事件
	public static void Arena_Close(object args)
	{
        ViewMgr.Instance.Close(ViewMgr.Old.ArenaCtrl);
	}

	public static void Close()
	{
        AudioManager.PlayOnce("m152");
		// Main.onRunAfterInit is cleared before the view is torn down and the main info panel
		// reopens.
		Main.onRunAfterInit = null;
		Clear();
        ViewMgr.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
	}

	public static void Arena_MyFight(object args)
	{
        AudioManager.PlayOnce("m152");
		Arena.OpenMyfightChannel();
	}
	
	public static void Arena_Reward(object args)
	{
        AudioManager.PlayOnce("m152");
		Arena.OpenRewardChannel();
	}
	
	public static void Arena_Paihangbang(object args)
	{
        AudioManager.PlayOnce("m152");
		Arena.OpenPaihangbangChannel(totalAttackWon, totalDefenseWon);
		// The channel is opened first, then page 1 is requested. GoToPaihangbangPage only sends
		// the request if the loading state could be shown.
		GoToPaihangbangPage(1);
	}
	
	public static void Arena_Zhanbao(object args)
	{
        AudioManager.PlayOnce("m152");
		Arena.OpenZhanbaoChannel(totalAttackWon, totalDefenseWon, totalAttackLose, totalDefenseLose);
		GoToZhanBaoPage(1);
	}
	#endregion
	
	#region 我的竞技场
	public static void Arena_MyRank_Add(object args)
	{
        AudioManager.PlayOnce("m152");
		Arena.ShowBuyTime(true);
		
		// Each time the purchase panel opens, the count resets to 1 and the cost shown is
		// recomputed from it.
		buytime = 1;
		Arena.SetBuyTime(buytime, ConverTImeToJunFei(buytime));
	}

    public static void Arena_MyRank_SaveBuShu(object args)
    {
        AudioManager.PlayOnce("m152");
        OnClickSaveDefBtn(null);
    }

    public static void Arena_MyRank_VisitMyBuShu(object args)
    {
        AudioManager.PlayOnce("m152");
        OnClickCheckMyDef(null);
    }

	/// <summary>
	/// Kept between 1 and 9 by the Add and Sub handlers, and sent as the purchase count by
	/// ServerBuyArenaFight.
	/// </summary>
	private static int buytime = 1;
	
	/// <summary>
	/// Offsets the pricing in ConverTImeToJunFei, so later purchases cost more.
	/// </summary>
	public static int hasbuytime = 0;
	#endregion
	
	#region 奖励
	public static void Arena_Reward_GetReward(object args)
	{
        AudioManager.PlayOnce("m152");
		// The reward is marked as collected in the view right after the request is sent, without
		// waiting for a reply.
		ServerGetArenaReward();
		Arena.SetHasGetReward();
	}
	#endregion
	
	#region 奖励展示
	public static void Arena_Reward_Reward1(object args)
	{
        AudioManager.PlayOnce("m152");
		Arena.ShowReward(1);
	}
	
	public static void Arena_Reward_Reward2(object args)
	{
        AudioManager.PlayOnce("m152");
		Arena.ShowReward(2);
	}
	
	public static void Arena_Reward_Reward3(object args)
	{
        AudioManager.PlayOnce("m152");
		Arena.ShowReward(3);
	}
	
	public static void Arena_Reward_Reward4(object args)
	{
        AudioManager.PlayOnce("m152");
		Arena.ShowReward(4);
	}
	
	public static void Arena_Reward_Reward5(object args)
	{
        AudioManager.PlayOnce("m152");
		Arena.ShowReward(5);
	}
	
	public static void Arena_Reward_Reward6(object args)
	{
        AudioManager.PlayOnce("m152");
		Arena.ShowReward(6);
	}
	
	public static void Arena_Reward_Reward7(object args)
	{
        AudioManager.PlayOnce("m152");
		Arena.ShowReward(7);
	}
	
	public static void Arena_Reward_Reward8(object args)
	{
        AudioManager.PlayOnce("m152");
		Arena.ShowReward(8);
	}
	
	public static void Arena_Reward_ShowReward_Close(object args)
    {
        AudioManager.PlayOnce("m152");
		Arena.HideReward();		
	}
	#endregion
	
	#region 排行榜
	public static void Arena_Paihangbang_SY(object args)
	{
        AudioManager.PlayOnce("m152");
		if(curpaihangbangpage == 1)
			return;
		
		GoToPaihangbangPage(curpaihangbangpage-1);
	}
	
	public static void Arena_Paihangbang_HY(object args)
	{
        AudioManager.PlayOnce("m152");
		// Stops paging forward once the current page equals the stored maximum.
		if(curpaihangbangpage == maxpaihangbangpage)
			return;
		
		GoToPaihangbangPage(curpaihangbangpage+1);
	}
	
	public static int curpaihangbangpage = 1;
	
	public static int maxpaihangbangpage = 1;
	
	
	public static void Arena_Paihangbang_Visit0(object args)
	{
		// Visit plays the click sound itself, so these handlers do not.
		Visit(visitlist[0]);
	}
	
	public static void Arena_Paihangbang_Visit1(object args)
    {
		Visit(visitlist[1]);
	}
	
	public static void Arena_Paihangbang_Visit2(object args)
    {
		Visit(visitlist[2]);
	}
	
	public static void Arena_Paihangbang_Visit3(object args)
	{
		Visit(visitlist[3]);
	}
	
	public static void Arena_Paihangbang_Visit4(object args)
    {
		Visit(visitlist[4]);
	}
	
    public static void Arena_Paihangbang_Visit5(object args)
    {
        Visit(visitlist[5]);
    }
	#endregion
	
	#region 战报
	public static void Arena_Zhanbao_SY(object args)
	{
        AudioManager.PlayOnce("m152");
		if(curzhanbaopage == 1)
			return;
		
		GoToZhanBaoPage(curzhanbaopage-1);
	}
	
	
	public static void Arena_Zhanbao_HY(object args)
    {
        AudioManager.PlayOnce("m152");
		if(curzhanbaopage == maxzhanbaopage)
			return;
		
		GoToZhanBaoPage(curzhanbaopage+1);
	}
	
	public static int curzhanbaopage = 1;
	
	public static int maxzhanbaopage = 1;
	#endregion
	
	#region 购买进入次数
	public static void Arena_MyRank_BuyTime_Add(object args)
    {
        AudioManager.PlayOnce("m152");
		// Caps the purchase count at 9.
		if(buytime == 9)
			return;
		buytime += 1;
		
		Arena.SetBuyTime(buytime, ConverTImeToJunFei(buytime));
	}
	
	public  static void Arena_MyRank_BuyTime_Sub(object args)
    {
        AudioManager.PlayOnce("m152");
		if(buytime == 1)
			return;
		
		buytime -= 1;
		Arena.SetBuyTime(buytime, ConverTImeToJunFei(buytime));
	}
	
	public  static void Arena_MyRank_BuyTime_Close(object args)
    {
        AudioManager.PlayOnce("m152");
		Arena.ShowBuyTime(false);
	}
	
	public  static void Arena_MyRank_BuyTime_Buy(object args)
    {
        AudioManager.PlayOnce("m152");
		int junfei = ConverTImeToJunFei(buytime);
        // The cost is checked against the role's gold before anything is sent. If it falls short,
        // the dialog can lead to the shop through GoToCashShop.
        if (RoleModel.Instance.RoleInfo.Gold < junfei)
        {
            AlertDialog.ShowDialog(GoToCashShop, null, "军费不足!", string.Empty, new string[] { "去充值", "返回" }, AlertDialog.Style.Welcome);
            return;
        }
		
		ServerBuyArenaFight();
		
		Arena.ShowBuyTime(false);
	}
	#endregion
		
	/// <summary>
	/// Each purchase i uses k = i + hasbuytime - 1 and costs (k/2 + 1) * 5 with integer division,
	/// capped at 30. For example, with hasbuytime 0 and time 3, k runs 0, 1, 2, giving 5 + 5 + 10 =
	/// 20. The cap of 30 is reached from k = 10.
	/// </summary>
	private static int ConverTImeToJunFei(int time)
	{
		int junfei = 0;
		for(int i=1;i<=time;++i)
		{
			junfei += (((i+ hasbuytime -1)/2 +1)*5 > 30 ? 30 : ((i+ hasbuytime -1)/2 +1)*5);
		}
		return junfei;
	}
	
	#region 提升驻守军力
	static void OnClickSaveDefBtn(object args)
	{
        // A defense reset time still in the future means a cooldown is active, so the user is
        // asked to pay to clear it. Otherwise the save request is sent and the view flag is set.
        if (Arena.GetInstance().defResetTime > UtilTime.GetTimeStamp())
        {
            AlertDialog.ShowDialog(CashSaveDef, null, string.Empty, "花费1军费清除CD ?", new string[] { "确定", "返回" }, AlertDialog.Style.Welcome);
        }
        else
        {
            TcpRpc.Call(RpcDispatch.RPC_SERVER_ARENA_DEF_SAVE, null);
            Arena.GetInstance().isGetMsgShowDefDone = true;
        }
	}
	
	static void CashSaveDef(bool isSure, object args)
    {
        // The clear-cooldown request is only sent when the user confirms.
        if (isSure)
        {
            TcpRpc.Call(RpcDispatch.RPC_SERVER_ARENA_DEF_CLEAR_CD, null);
		}
	}
	
	static void OnClickCheckMyDef(object args)
	{

		// Checks the defense of the current user by passing that user's own id.
		OnClickCheckDef(ClientStore.GetUserId());
	}
	
	static void OnClickCheckDef(object args)
	{
        VisitCtrl.SendVisitArenaDef((string)args);
		
	}
	#endregion
	
	#region 访问玩家
	public static void Visit(string uid)
	{
        AudioManager.PlayOnce("m152");
		VisitCtrl.ServerVisitHome(uid);
	}
	#endregion
	
	#region 请求
	public static void ServerGetArenaReward()
	{
		List<object> obj = new List<object>();

        TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_ARENA_REWARD, obj);
	}
	
	private static void ServerBuyArenaFight()
	{	
		List<object> obj = new List<object>();
		// The only argument is the purchase count chosen in the panel.
		obj.Add(buytime);
        TcpRpc.Call(RpcDispatch.RPC_SERVER_BUY_ARENA_FIGHT, obj);
	}
	
	static void GoToCashShop(bool isSure, System.Object args)
	{
        if (!isSure)
        {
            return;
        }
        AudioManager.PlaySecondLevelBtnAudio();
        // The arena view is cleared before VipCtrl is opened.
        Clear();
        ViewMgr.Instance.Open(ViewMgr.Old.VipCtrl);
	}

	public static void ClientBuyArenaFight(object json)
	{
        List<object> arrOutside = (List<object>)json;
		
		int status = Convert.ToInt32(arrOutside[0]);
        // Status 1 means the purchase succeeded. Any other status is treated as a shortfall of
        // funds.
        if (status == 1)
        {
            TinyTip.Instance().SetTip("购买成功!");
        }
		else
        {
            AlertDialog.ShowDialog(GoToCashShop, null, "军费不足!", string.Empty, new string[] { "去充值", "返回" }, AlertDialog.Style.Welcome);
		}
	}
	
	public static void ServerGetArenaRanking(int currankingIndex)
	{
		List<object> obj = new List<object>();
		obj.Add(currankingIndex);
        TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_ARENA_RANKING, obj);
	}
	
	public static void ServerGetArenaReport(int curzhanbaoIndex)
	{
		List<object> obj = new List<object>();
		obj.Add(curzhanbaoIndex);
        TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_ARENA_REPORT, obj);
	}
	
	private static int totalAttackWon = 0;
	private static int totalAttackLose = 0;
	private static int totalDefenseWon = 0;
	private static int totalDefenseLose = 0;
	#endregion
	
	private static void GoToPaihangbangPage(int page)
	{
		if( Arena.ShowPaihangbangLoading())
		{
			curpaihangbangpage = page;
			// Turns a page into a starting index, six entries per page. For example, page 3 gives
			// (3 - 1) * 6 + 1 = 13. If the loading state cannot be shown, both the page and the
			// request are skipped.
			ServerGetArenaRanking((curpaihangbangpage-1)*6+1);
		}
	}
	
	private static void GoToZhanBaoPage(int page)
	{
		if(Arena.ShowZhanbaoLoading())
		{
			curzhanbaopage = page;
			// Same as the ranking, with seven reports per page. For example, page 2 gives index 8.
			ServerGetArenaReport((curzhanbaopage-1)*7+1);
		}
	}

    #region 查看前十
    public static void RefreshTenRanking()
    {
        List<System.Object> paihangbanginfosTen = new List<System.Object>();
        // Collects every value whose key is 10 or less, in the dictionary's enumeration order.
        // Each value is a list holding a user id at index 0.
        foreach (var item in ArenaModel.Instance.DataArena)
        {
            if (item.Key <= 10)
            {
                paihangbanginfosTen.Add(item.Value);
            }
        }

        if (Arena.IsArenaFirstTenOpen())
        {
            Arena.ShowFirstTenPaihangbang(paihangbanginfosTen);

            // visitlist is only rebuilt while the first-ten view is open. Otherwise it keeps its
            // earlier contents.
            visitlist.Clear();
            for (int i = 0; i < paihangbanginfosTen.Count; i++)
            {
                List<object> infor = (List<object>)paihangbanginfosTen[i];
                visitlist.Add((string)infor[0]);
            }
        }


        // Index 3 of the first collected entry is passed to ShowTheFirst. This step runs whether
        // or not the first-ten view is open.
        if (paihangbanginfosTen.Count > 0)
        {
            List<object> infor = (List<object>)paihangbanginfosTen[0];
            Arena.ShowTheFirst((string)infor[3]);
        }
    }
    #endregion
}
