/*
 * Shows a popup tip three seconds after the player's rank or VIP level rises, using ExtraTip to
 * build it and TimeManager to delay it. The rank comes from jungong and the last one seen is kept
 * in a static field for the session. The VIP level is stored through ClientStore as a
 * "userId#level" string, so a rise is detected only for the same user id. Every tip gets a confirm
 * callback that destroys it; closing the home tip also calls AllianceVanguardMgr.OnHomeTipsClosed.
 */
using System;
using System.Collections.Generic;
using Sword;
using UnityEngine;

public class ExtraTipCtrl : MonoBehaviour
{
	private static void ShowRankTipCb (object obj)
	{
		ExtraTip.DestroyRankTip ();
	}

	private static void RankTipByLevel (object obj)
	{
		// The payload is the two-element list built in ShowExpJunGong: the rank level first, then
		// the isMore flag.
		List<object> list = (List<object>) obj;
		int lvl = (int) list [0];
		bool isMore = (bool) list [1];
		ExtraTip.InitRankTipByLevel (ShowRankTipCb, lvl, isMore);
	}

	private static int lastRankLevel = -1;

	/// <summary>
	/// Shows the rank tip 3 seconds after the rank reached by jungong rises; the first call only
	/// records the rank.
	/// </summary>
	public static void ShowExpJunGong(int exp, int jungong)
	{
		int rankLevel = RankInfo.GetLevelByJungong(jungong);
		if (lastRankLevel >= 0 && lastRankLevel < rankLevel)
		{
			TimeManager.RunAfterTime(3f, RankTipByLevel, new List<object> { rankLevel, true });
		}
		lastRankLevel = rankLevel;
	}

	//vip升级
	public static void ShowVipLevelUp(int VipLevel)
	{
		string viplevel = ClientStore.GetVIP();
		// With no stored value the level is only recorded and no tip is shown.
		if (viplevel.Equals(string.Empty))
			ClientStore.SetVIP(ClientStore.GetUserId() + "#" + VipLevel.ToString());
		else
		{
			// The new value is saved before the old one is parsed, so a malformed old value is
			// overwritten even though the method then returns early.
			ClientStore.SetVIP(ClientStore.GetUserId() + "#" + VipLevel.ToString());
			
			string[] vip = viplevel.Split('#');
			string oldUserId = string.Empty;
			int oldVipLevel = 0;
			try {
				oldUserId = vip[0];
				oldVipLevel = Convert.ToInt32(vip[1]);
			} catch (Exception ex) {
				Debug.LogError(ex);
				return;
			}

			// A value stored under another user id gives no tip. The entry has already been
			// replaced with the current user's.
			if (ClientStore.GetUserId().Equals(oldUserId))
			{
				if (oldVipLevel < VipLevel)
				{
					TimeManager.RunAfterTime (3f, ShowTipLevelupTip, VipLevel);
				}
			}
		}
	}

	private static void ShowTipLevelupTip (object obj)
	{
		ExtraTip.InitVipTipByLevel (VipTipCertainCb, (int)obj);

	}
	
	private static void VipTipCertainCb(object obj)
	{
		ExtraTip.DestroyVipTip ();
	}
	
	//主基地升级
	public static void ShowHomeLevelUp ()
	{
	}

	private static void ShowHomeTipLevelupTip (object obj)
	{
		ExtraTip.InitHomeTipByLevel (HomeTipCertainCb, (int)obj);
	}
	
	private static void HomeTipCertainCb(object obj)
	{
		ExtraTip.DestroyHomeTip ();
		AllianceVanguardMgr.OnHomeTipsClosed ();
	}

}
