/*
 * Runs callbacks on a frame-based or real-time schedule and keeps an estimate of server time.
 * Entries live in two static dictionaries keyed by a shared increasing id, each value an ArrayList
 * whose six slots are read through the INDEX constants. The Run helpers fill these through
 * ScheduleFrame or ScheduleTime, RemoveSchedule deletes by id, and ComUpdate processes both tables
 * each update. Server time is the last value given to SetServerTime plus the real seconds elapsed
 * since.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Sword;

public class TimeManager : ComMonoUpdate
{
	/// <summary>
	/// Slot positions inside each schedule ArrayList; the time table reuses the same positions for
	/// its float start, interval and last-run time.
	/// </summary>
	private static int INDEX_START_FRAME=0;
	private static int INDEX_INTERVAL_FRAME=1;
	private static int INDEX_RUN_CNT=2;
	private static int INDEX_CALLBACK=3;
	private static int INDEX_ARGS=4;
	private static int INDEX_LAST_DEAL_FRAME=5;
	public static double syncTime = 0;
	public static int serverTime=0;
	private static int scheduleId=0;
	private static Dictionary<int,ArrayList> frameSchedule=new Dictionary<int, ArrayList>();
	private static Dictionary<int,ArrayList> timeSchedule=new Dictionary<int, ArrayList>();

	/// <summary>
	/// The counter is incremented before being returned, so ids start at 1 and 0 can mean nothing
	/// was scheduled.
	/// </summary>
	private static int GetNextScheduleId()
	{
		scheduleId++;
		return scheduleId;
	}

	private static void DealWithFrameSchedule()
	{
		if (frameSchedule.Count <= 0)
		{
			return;
		}
		int currFrame = Time.frameCount;
		ArrayList para;
		int startFrame;
		int interval; //以帧为单位的间隔
		int intervalCnt;
		ScheduleCallback callback;
		object args;
		int lastDealFrame;
		int frames;


		ArrayList removeKeys = new ArrayList ();
		int[] keys=new int[frameSchedule.Count];
		// Keys are copied so callbacks may add or remove schedules mid-loop; new entries wait for
		// the next update, and removed ones are skipped by ContainsKey.
		frameSchedule.Keys.CopyTo (keys, 0);
		foreach (int key in keys)
		{
			if (!frameSchedule.ContainsKey(key))
			{
				continue;
			}
			para = frameSchedule[key];

			if (para == null)
			{
				removeKeys.Add (key);
				continue;
			}
			startFrame = (int)para [INDEX_START_FRAME];
			interval = (int)para [INDEX_INTERVAL_FRAME];
			intervalCnt = (int)para [INDEX_RUN_CNT];
			callback = (ScheduleCallback)para [INDEX_CALLBACK];
			args = para [INDEX_ARGS];
			lastDealFrame = (int)para [INDEX_LAST_DEAL_FRAME];
			if (startFrame > currFrame)
			{
				continue;
			}

			// The last-run frame starts equal to the start frame, so start 100 with interval 5
			// first fires at frame 105, while interval 0 fires at 100.
			frames = currFrame - lastDealFrame;
			if (frames < 0)
			{
				//以防万一
				removeKeys.Add (key);
				continue;
			}
			if (frames >= interval)
			{
				// A count of -1 is never decremented and repeats forever; 1 drops to 0 and the
				// entry goes after this call; 0 stays 0 and acts like 1.
				if (intervalCnt > 0)
				{
					intervalCnt--;
				}

				if (intervalCnt == 0)
				{
					removeKeys.Add (key);
				}
				else
				{
					para [INDEX_RUN_CNT]=intervalCnt;
					para [INDEX_LAST_DEAL_FRAME] = currFrame;
				}
				
				if (callback != null)
				{
					callback (args);
				}
			}
		}
		foreach (int key in removeKeys)
		{
			frameSchedule.Remove (key);
		}
	}

	private static void DealWithTimeSchedule()
	{
		if (timeSchedule.Count <= 0)
		{
			return;
		}

		float currTime = Time.realtimeSinceStartup;
		ArrayList para;
		float startTime;
		float intervalTime; //以秒为单位的间隔
		int runCnt;
		ScheduleCallback callback;
		object args;
		float lastDealTime;
		float passTime;
		ArrayList removeKeys = new ArrayList ();
		int[] keys=new int[timeSchedule.Count];
		timeSchedule.Keys.CopyTo (keys, 0);
		foreach (int key in keys)
		{
			if (!timeSchedule.ContainsKey(key))
			{
				continue;
			}
			para = timeSchedule[key];

			if (para == null)
			{
				removeKeys.Add (key);
				continue;
			}
			startTime = (float)para[INDEX_START_FRAME];
			intervalTime = (float)para[INDEX_INTERVAL_FRAME];
			runCnt = (int)para [INDEX_RUN_CNT];
			callback = (ScheduleCallback)para [INDEX_CALLBACK];
			args = para [INDEX_ARGS];
			lastDealTime = (float)para [INDEX_LAST_DEAL_FRAME];
			if (startTime > currTime)
			{
				continue;
			}
			
			passTime = currTime - lastDealTime;
			if (passTime < 0)
			{
				//以防万一
				removeKeys.Add (key);
				continue;
			}
			if (passTime >= intervalTime)
			{
				if (runCnt > 0)
				{
					runCnt--;
				}
				
				if (runCnt == 0)
				{
					removeKeys.Add (key);
				}
				else
				{
					para [INDEX_RUN_CNT]= runCnt;
					para [INDEX_LAST_DEAL_FRAME] = currTime;
				}
				
				// Unlike the frame table, an entry with a null callback is dropped here.
				if (callback != null)
				{
					callback (args);
				}
				else
				{
					removeKeys.Add (key);
					continue;
				}
			}
		}
		foreach (int key in removeKeys)
		{
			timeSchedule.Remove(key);
		}
	}

	public static int GetServerTime()
    {
        // Elapsed seconds are truncated: after SetServerTime(1000) at realtime 50.0, a call at
        // 53.7 returns 1003.
        double passedSec = Time.realtimeSinceStartup - syncTime;
        return serverTime + (int)passedSec;
    }

    public static int GetServerTime(int time)
    {
        double passedSec = Time.realtimeSinceStartup - syncTime;
        return time + (int)passedSec;
    }

	public static void SetServerTime(int tm)
	{
        serverTime = tm;
		syncTime = Time.realtimeSinceStartup;
	}

	public override void ComUpdate()
	{
        // Both tables are paused until the game is flagged as started; queued entries simply wait.
        if(GameStarterSetting.Instance.IsStarter == false)
        {
            return;
        }

		DealWithFrameSchedule();
		DealWithTimeSchedule();
	}
	
	public override void ComEnable()
	{

	}
	
	public override void ComDisable()
	{
	
	}

	/**
	 * startFrame 开始时间
	 * intervalFrame 间隔帧数
	 * runCnt  运行次数 如果为-1表示 永久运行，必须调用removeSchedule来解除绑定
	 * callback 回调函数
	 */
	public static int ScheduleFrame(int startFrame, int intervalFrame, int runCnt, ScheduleCallback callback, object args)
    {
		// A start frame already past is refused with 0, which is never a valid id.
		if (startFrame < Time.frameCount)
		{
			UtilLog.LogWarning("schedule frame should big than Time.frameCount");
			return 0;
		}
		ArrayList para=new ArrayList{
			startFrame, intervalFrame, runCnt, callback, args, startFrame
		};

		int scheduleId = GetNextScheduleId ();
		frameSchedule [scheduleId] = para;
		return scheduleId;
    }

	public static int ScheduleTime(float startTime, float intervalTime, int runCnt, ScheduleCallback callback, object args,bool fixTime = false)
	{
		if (startTime < Time.realtimeSinceStartup)
		{
			// With fixTime, a past start runs the callback at once and uses one run, then returns
			// 0 if none remain or restarts timing from now, so the next call comes intervalTime
			// seconds later.
			if(!fixTime)
			{
			UtilLog.LogWarning("schedule time should big than Time.realtimeSinceStartup");
			return 0;
			}	
			else
			{
				//fix time 如果 设置时间 小于当前时间 直接执行回调函数,并把时间 设定为 当前时间
				callback.Invoke(args);
				if (runCnt > 0 && --runCnt == 0)
				{
					return 0;
				}
				startTime =  Time.realtimeSinceStartup;
			}		
		}
		ArrayList para=new ArrayList{
			startTime, intervalTime, runCnt, callback, args, startTime
		};
		
		int scheduleId = GetNextScheduleId ();
		timeSchedule [scheduleId] = para;
		return scheduleId;
	}

	public static bool RemoveSchedule(int id)
	{
		if (id <= 0)
		{
			return false;
		}
		if (frameSchedule.ContainsKey (id))
		{
			frameSchedule.Remove (id);
			return true;
		}
		else if (timeSchedule.ContainsKey (id))
		{
			timeSchedule.Remove (id);
			return true;
		}
		return false;
	}
	/**
	 * afterTime  在一段时间后运行,单位为秒
	 */
	public  static int RunAfterTime(float afterTime, ScheduleCallback callback, object args = null)
	{
		// A negative delay runs the callback inside this call and returns 0, since its single run
		// is used at once.
		return ScheduleTime (Time.realtimeSinceStartup + afterTime, 0, 1, callback, args,true);
	}
	/**
	 * afterFrame  在一段时间后运行,单位为帧
	 */
	public static int RunAfterFrame(int afterFrame, ScheduleCallback callback, object args = null)
	{

		return ScheduleFrame (Time.frameCount + afterFrame, 0, 1, callback, args);
	}
	/**
	 * serverTime  在服务器的某个时间运行,单位为秒
	 */
	public static int RunAtServerTime(int serverTime, ScheduleCallback callback, object args)
	{
		UtilLog.LogSpecial ("RunAtServerTime");
		float afterTime = serverTime - GetServerTime ();
		return RunAfterTime (afterTime, callback, args);
	}

	/**
	 * 每 intervalTime 秒运行一次,单位为秒
	 */
	public static int RunTimeEvery(float intervalTime, ScheduleCallback callback, object args = null)
	{
		UtilLog.LogSpecial ("RunTimeEvery");
		// Start time 0 is always past, so with fixTime the callback runs once immediately and then
		// every intervalTime seconds until removed.
		return ScheduleTime (0, intervalTime, -1, callback, args,true);
	}


	/**
	 * 每 interval 帧运行一次,单位为帧
	 */
	public static int RunFrameEvery(int interval, ScheduleCallback callback, object args = null)
	{
		UtilLog.LogSpecial ("RunFrameEvery");
		// The last-run frame is set to the current frame, so the first call comes interval frames
		// later.
		return ScheduleFrame (Time.frameCount, interval, -1, callback, args);
	}

	public static int RunAtNewDay(ScheduleCallback callback, object args = null)
	{
		UtilLog.LogSpecial ("RunAtNewDay");
		int afterTime = UtilTime.GetNextTimeStamp(0,0,0) - UtilTime.GetTimeStamp();
		// Waits the seconds UtilTime reports until the next 0,0,0 timestamp, then repeats every
		// 86400 real seconds until RemoveSchedule.
		return ScheduleTime(Time.realtimeSinceStartup + afterTime,1 * 3600 * 24,-1,callback,args,true);
	}
}
