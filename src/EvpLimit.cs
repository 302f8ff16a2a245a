/*
 * Tracks an event window from three server timestamps. OnGetEvpLimit stores them on the live
 * instance. A coroutine started on enable then compares them with the server time once a second,
 * sets Status and asks EvpFightUI to update its countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sword;
using DG.Tweening;

public class EvpLimit : MonoBehaviour
{
	public int startTime;
	public int endTime;
	public int showRankTime;
	public string StartTime;
	public string EndTime;
	public string ShowRankTime;
	public EvpStatus Status;

	/// <summary>
	/// Set in Awake, so the most recently awakened EvpLimit wins; OnGetEvpLimit drops data while it
	/// is null.
	/// </summary>
	private static EvpLimit instance;

	public static EvpLimit Instance
	{
		get {return instance;}
	}

	void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
		StartCoroutine(CheckTime());
	}

	void OnDisable()
	{
		StopCoroutine("CheckTime");
	}

	IEnumerator CheckTime()
	{
		while(true)
		{
			// Until all three times are nonzero, the loop only waits.
			if(startTime == 0 || endTime == 0 || showRankTime == 0)
			{
				yield return new WaitForSeconds(1);
				continue;
			}

			int ts = TimeManager.GetServerTime();
			// Windows run as follows: up to start is Disabled, (start, end] is Enabled, (end,
			// showRank] is ShowingRank, and later is Disabled. For example, start 100, end 200,
			// showRank 300 and time 250 gives ShowingRank.
			if(ts <= startTime)
			{
				Status = EvpStatus.Disabled;
			}
			else if(ts > startTime && ts <= endTime)
			{
				Status = EvpStatus.Enabled;
			}
			else if(ts > endTime && ts <= showRankTime)
			{
				Status = EvpStatus.ShowingRank;
			}
			else if(ts > showRankTime)
			{
				Status = EvpStatus.Disabled;
			}

			EvpFightUI.UpdateCountdown();

			yield return new WaitForSeconds(1);
		}
	}

	public static void OnGetEvpLimit(object json)
	{
		if(!instance) return;

		// The first element is itself a list of start, end and show-rank times, in that order.
		List<object> mainVariables = (List<object>)(json);
		mainVariables = (List<object>)(mainVariables[0]);
		instance.startTime = Convert.ToInt32(mainVariables[0]);
		instance.endTime = Convert.ToInt32(mainVariables[1]);
		instance.showRankTime = Convert.ToInt32(mainVariables[2]);

		instance.StartTime = UtilMath.FormatTime((long)instance.startTime);
		instance.EndTime = UtilMath.FormatTime((long)instance.endTime);
		instance.ShowRankTime = UtilMath.FormatTime((long)instance.showRankTime);
	}
}
