/*
 * Holds numeric, time-formatting and gold-pricing helpers. Times are seconds since 1970-01-01,
 * shown in local time. Countdowns are written with at most two Chinese units. The Convert*ToGold
 * methods price a missing amount or a remaining time as ceil(k * total^p * part / total). Build
 * and train times are first reduced by VIP allowances from VipModel and VipConfig. ResToGold and
 * GetGoldByTime dispatch to these methods by resource index or by TimeType.
 */
using UnityEngine;
using System;
using Sword;

public class UtilMath : UnityEngine.Object
{	
	public enum TimeType
	{
		Build,
		Train,
		Upgrade
	}

	/// <returns>-180.0 .. 180.0</returns>
	public static float V2SignedAngle(Vector2 from, Vector2 to)
	{
		// Vector2.Angle is unsigned. The z of the cross product gives the direction of turn, and a
		// counter-clockwise turn is made negative: (1,0) to (0,1) gives -90.
		float angle = Vector2.Angle(from, to);

		Vector3 cross = Vector3.Cross(from, to);
		if (cross.z > 0.0f)
		{
			angle = -angle;
		}

		return angle;
	}

	public static bool IsRectOverlap(Rect r1, Rect r2)
	{
		return r1.Overlaps(r2, true);
	}

	public static bool IsRectIntersect(Vector2 p1, Vector2 size1, Vector2 p2, Vector2 size2, float precission)
	{
		// p1 and p2 are centres. On each axis, the boxes meet when the distance between centres is
		// at most half the summed sizes minus precission. Centres 0 and 9 with widths 10 and 10
		// meet for precission up to 1.
		bool isIntersectX = Mathf.Abs(p2.x - p1.x) <= (size2.x + size1.x) / 2 - precission;
		bool isIntersectY = Mathf.Abs(p2.y - p1.y) <= (size2.y + size1.y) / 2 - precission;

		return isIntersectX && isIntersectY;
	}

	public static int ToInt(float v)
	{
		return (int)v;
	}

	public static int ToInt(string sv)
	{
		return int.Parse(sv);
	}

	public static float ToFloat(int v)
	{
		return (float)v;
	}

	public static float ToFloat(string sv)
	{
		return float.Parse(sv);
	}

	public static int FloorToInt(float f)
	{
		return (int)Math.Floor(f);
	}

	public static int CeilToInt(float f)
	{
		return (int)Math.Ceiling(f);
	}

	public static float SquareDis(Vector2 p1, Vector2 p2)
	{
		return (p1.x - p2.x) * (p1.x - p2.x) + (p1.y - p2.y) * (p1.y - p2.y);
	}

	public static float SquareDis(Vector3 p1, Vector3 p2)
	{
		return (p1.x - p2.x) * (p1.x - p2.x) + (p1.y - p2.y) * (p1.y - p2.y) + (p1.z - p2.z) * (p1.z - p2.z);
	}

	public static long UnixTimeStempNow()
	{
		// Ticks are 100 ns, so dividing by 10,000,000 gives whole seconds. The epoch is shifted by
		// ToLocalTime so that the difference matches a Unix timestamp.
		return (DateTime.Now.ToLocalTime().Ticks - DateTime.Parse("1970-01-01 00:00:00").ToLocalTime().Ticks) / 10000000;
	}

	public static int GetDaysInMonth()
	{
		DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0).ToLocalTime().AddSeconds(UtilMath.UnixTimeStempNow());
		return DateTime.DaysInMonth(dt.Year, dt.Month);
	}

	public static DateTime GetNowDateTime()
	{
		DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0).ToLocalTime().AddSeconds(UtilMath.UnixTimeStempNow());
		return dt;
	}

	public static string FormatTime(long seconds)
	{
		// Zero means no time is set and returns the "none" text instead of a 1970 date.
		if (seconds == 0)
		{
			return "无";
		}

		DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0).ToLocalTime().AddSeconds(seconds);
		return dt.ToString("yyyy.MM.dd.HH.mm.ss");
	}

	public static string FormatTime(long seconds, string formatStr)
	{
		DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0).ToLocalTime().AddSeconds(seconds);
		return dt.ToString(formatStr);
	}

	public static string FormatCdTime(int t)
	{
		if (t <= 0)
		{
			return "0秒";
		}

		// The entries are days, hours and minutes in seconds. At most two non-zero units are
		// written, and seconds are added only if fewer than two units were written. 3725 gives 1
		// hour 2 minutes, dropping 5 seconds. 3605 gives 1 hour 5 seconds.
		int[] times = { 24 * 60 * 60, 60 * 60, 60 };
		string[] unitNames = { "天", "小时", "分钟" };
		int r = t;
		string content = string.Empty;
		int count = 0;
		for (int i = 0; i < times.Length; ++i)
		{
			if (count >= 2)
			{
				break;
			}
			
			int time = times[i];
			string unitName = unitNames[i];
			int a = r / time;
			r = r % time;
			if (a > 0)
			{
				++count;
				content += string.Format("{0:d}{1:s}", a, unitName);
			}
			// The loop stops once nothing remains, so 7200 gives only 2 hours.
			if (r <= 0)
			{
				break;
			}
		}

		if (r != 0 && count < 2)
		{
			content += string.Format("{0:d}秒", r);
		}
		return content;
	}

	/// <summary>
	/// Units are chosen as in FormatCdTime, but each number comes after the colour string and is
	/// followed by NGUI's [-] closing tag.
	/// </summary>
	public static string FormatColourCdTime(int t, string colour)
	{
		if (t <= 0)
		{
			return colour + "0[-]秒";
		}

		int[] times = { 24 * 60 * 60, 60 * 60, 60 };
		string[] unitNames = { "天", "小时", "分钟" };
		int r = t;
		string content = string.Empty;
		int count = 0;
		for (int i = 0; i < times.Length; ++i)
		{
			if (count >= 2)
			{
				break;
			}
			
			int time = times [i];
			string unitName = unitNames [i];
			int a = r / time;
			r = r % time;
			if (a > 0) {
				++count;
				content += string.Format ("{0}{1:d}[-]{2:s}", colour, a, unitName);
			}
			if (r <= 0)
			{
				break;
			}
		}
		
		if (r != 0 && count < 2)
		{
			content += colour + string.Format("{0:d}", r) + "[-]秒";
		}
		return content;
	}

	/// <summary>
	/// 资源兑换元宝.
	/// </summary>
	/// <returns>The to gold.</returns>
	/// <param name="res">Res.</param>
	/// <param name="totalNeedRes">Total need res.</param>
	public static int ConvertGasToGold(int res, int totalNeedRes)
	{
		if (res < 0)
		{
			UtilLog.LogWarning("bad gas num when calc:" + res);
			return 0;
		}

		if (res == 0)
		{
			return 0;
		}

		// Gold grows with the total cost to the power 0.75 and linearly with the missing share:
		// 100 of 10000 gives 1.125 * 1000 * 0.01 = 11.25, rounded up to 12.
		return Mathf.CeilToInt(1.125f * Mathf.Pow(totalNeedRes, 0.75f) * ((float)res / (float)totalNeedRes));
	}

	/// <summary>
	/// 资源兑换元宝.
	/// </summary>
	/// <param name="res">需要兑换的资源数量</param>
	/// <param name="totalNeedRes">后端配置表中需要的资源数量</param>
	/// <returns>The to gold.</returns>
	public static int ConvertMineralToGold(int res, int totalNeedRes)
	{
		if (res < 0)
		{
			UtilLog.LogWarning("bad mine num when calc:" + res);
			return 0;
		}

		if (res == 0)
		{
			return 0;
		}

		// Uses the same curve with factor 0.9, so minerals cost less gold than the same amount of
		// gas.
		return Mathf.CeilToInt(0.9f * Mathf.Pow(totalNeedRes, 0.75f) * ((float)res / (float)totalNeedRes));
	}

	public static int ConvertDarkMatterToGold(int res, int totalNeedRes)
	{
		if (res < 0)
		{
			UtilLog.LogWarning("bad mine num when calc:" + res);
			return 0;
		}
		
		if (res == 0)
		{
			return 0;
		}
		
		return Mathf.CeilToInt(1.5f * Mathf.Pow(totalNeedRes, 0.75f) * ((float)res / (float)totalNeedRes));
	}

	public static int ConvertTrainArmyTimeToGold(int startTime, int time, int totalTime)
	{
		float freeTrainTime = 0;

		// The VIP state valid at startTime sets the free share; without one, the level 0 value is
		// used.
		VipActivatedInfo info = Singleton<VipModel>.Instance.IsTimespanVipValid(startTime);
		
		if (info != null)
			freeTrainTime = SingletonConfig<VipConfig>.Instance.GetFreeTrainTime(info.TheLevel);
		else
			freeTrainTime = SingletonConfig<VipConfig>.Instance.GetFreeTrainTime(0);

		int bonus = 0;

		// bonus is 0, so totalTime is scaled by 1 - freeTrainTime. A share of 0.1 turns 1000 into
		// 900, and time itself is not reduced.
		totalTime = Mathf.FloorToInt(totalTime * (1 - freeTrainTime + bonus));

		if (time < 0)
		{
			UtilLog.LogWarning("bad time num when calc train army:" + time);
			return 0;
		}
		
		if (time == 0)
		{
			return 0;
		}
		
		// Example: 450 of a total of 900 gives 0.15 * 900^0.95 * 0.5, about 48.04, rounded up to
		// 49.
		return Mathf.CeilToInt(0.15f * Mathf.Pow(totalTime, 0.95f) * ((float) time / (float) totalTime));
	}

	public static int ConvertResearchTimeToGold(int time, int totalTime)
	{
		if (time < 0)
		{
			UtilLog.LogError("bad time when calc research:" + time);
			return 0;
		}
		
		if (time == 0)
		{
			return 0;
		}
		
		return Mathf.CeilToInt(0.15f * Mathf.Pow(totalTime, 0.95f) * ((float) time / (float) totalTime));
	}

	public static int ConvertBuildTimeToGold(int startTime, int time, int totalTime)
	{
		int freeTime = 0;

		VipActivatedInfo info = Singleton<VipModel>.Instance.IsTimespanVipValid(startTime);
		
		// The config value is multiplied by 60, so it is read as minutes and turned into seconds.
		if (info != null)
			freeTime = SingletonConfig<VipConfig>.Instance.GetFreeBuildTime(info.TheLevel) * 60;
		else
			freeTime = SingletonConfig<VipConfig>.Instance.GetFreeBuildTime(0) * 60;

		// Both the remaining and the total time lose the free seconds. With 300 free seconds and
		// 200 remaining, the speed-up costs 0.
		time = time - freeTime;

		float installationSpeedup = Singleton<GalaxyModel>.Instance.ScienceResearchTimeDown;

		totalTime = Mathf.FloorToInt(totalTime - freeTime);

		if (time < 0)
		{
			return 0;
		}
		
		if (time == 0)
		{
			return 0;
		}

		return Mathf.CeilToInt(0.15f * Mathf.Pow(totalTime, 0.95f) * ((float) time / (float) totalTime));
	}
	
	public static int CalcGold(int mineral, int gas, int darkMatter, int buildTime, int trainTime, int researchTime)
	{
		// Minerals divided by 4 and gas divided by 3 are each rounded up, dark matter counts 1:1,
		// and each started minute of every time costs 7. Mineral 10, gas 10 and buildTime 61 give
		// 3 + 4 + 14 = 21.
		return Mathf.CeilToInt(mineral / 4f) + Mathf.CeilToInt(gas / 3f) + darkMatter + Mathf.CeilToInt(buildTime / 60f) * 7 + Mathf.CeilToInt(trainTime / 60f) * 7 + Mathf.CeilToInt(researchTime / 60f) * 7;
	}

	public static string FormatScience(int value)
	{
		string sciceNumber = string.Empty;
		// The thresholds are strict and keep one decimal, so 1000 stays "1000" while 1500 becomes
		// "1.5K".
		if (value > 1000000000)
			sciceNumber = (value / 1000000000f).ToString("0.0") + "B";
		else if (value > 1000000)
			sciceNumber = (value / 1000000f).ToString("0.0") + "M";
		else if (value > 1000)
			sciceNumber = (value / 1000f).ToString("0.0") + "K";
		else
			sciceNumber = value.ToString();

		return sciceNumber;
	}

	public static string FormatDouHao(int value)
	{
		string formattedNumber = string.Empty;
		// N0 groups digits with no decimals and no currency symbol.
		formattedNumber = value.ToString("N0");
		return formattedNumber;
	}

	public static string GetCurrentJungongName()
	{
		int count = RankInfo.GetMax();

		// The first rank whose threshold is above the player's jungong makes i - 1 the current
		// rank. A player below rank 1 gets 0, and a player past every threshold gets GetMax().
		for (int i = 1; i <= count; ++i)
		{
			if (Singleton<UserData>.Instance.Jungong < RankInfo.GetJunGong(i))
			{
				return RankInfo.GetName(i - 1);
			}
		}

		return RankInfo.GetName(count);
	}

	public static int GetCurrentJungongId()
	{
		int count = RankInfo.GetMax();
		
		for (int i = 1; i <= count; ++i)
		{
			if (Singleton<UserData>.Instance.Jungong < RankInfo.GetJunGong(i))
			{
				return i - 1;
			}
		}
		
		return count;
	}

	/// <summary>
	/// 闲置方法。你喜欢就用。
	/// </summary>
	/// <returns>The json string.</returns>
	/// <param name="json">Json.</param>
	public static string GetJsonString(object json)
	{
		if (json == null)
		{
			return string.Empty;
		}

		return json.ToString();
	}

	public static int GetGoldByRes(int[] costs)
	{
		// Each shortfall is the cost minus the role's resource at the same index, clamped at 0.
		// roleRes needs at least as many entries as costs.
		int[] notEnough = new int[costs.Length];
		int[] roleRes = Singleton<RoleModel>.Instance.RoleInfo.Res;

		for (int i = 0; i < costs.Length; ++i)
		{
			notEnough[i] = Mathf.Max(0, costs[i] - roleRes[i]);
		}

		// The full costs are passed as the totals, so the price depends on the shortfall's share
		// of the whole cost.
		return ResToGold(notEnough, costs);
	}

	public static int ResToGold (int[] notEnough, int[] costs)
	{
		int cost = 0;
		
		for (int i = 0, count = notEnough.Length; i < count; ++i)
		{
			// Index 0 is priced as mineral, 1 as gas and 3 as dark matter. Index 2 adds its full
			// cost instead of the shortfall, and higher indices are ignored.
			switch (i)
			{
			case 0:
				cost += UtilMath.ConvertMineralToGold(notEnough[i], costs[i]);
				break;
				
			case 1:
				cost += UtilMath.ConvertGasToGold(notEnough[i], costs[i]);
				break;
				
			case 2:
				cost += costs[i];
				break;

			case 3:
				cost += UtilMath.ConvertDarkMatterToGold(notEnough[i], costs[i]);
				break;
				
			default:
				break;
			}
		}
		
		return cost;
	}

	/// <summary>
	/// 时间加速，TimeType.XXX - 类型.
	/// Up, Down.
	/// </summary>
	/// <returns>The gold by time.</returns>
	/// <param name="remainTime">Remain time.</param>
	/// <param name="totalTime">Total time.</param>
	/// <param name="timeType">Time type.</param>
	public static int GetGoldByTime(int remainTime, int totalTime, TimeType timeType, int startTime = 0)
	{
		// startTime matters only for Build and Train, where it selects the VIP state.
		switch (timeType)
		{
		case TimeType.Build:
			return UtilMath.ConvertBuildTimeToGold(startTime, remainTime, totalTime);
			
		case TimeType.Train:
			return UtilMath.ConvertTrainArmyTimeToGold(startTime, remainTime, totalTime);
			
		case TimeType.Upgrade:
			return UtilMath.ConvertResearchTimeToGold(remainTime, totalTime);
			
		default:
			return 0;
		}
	}

	public static int GetJsonInt(object json)
	{
		return Util.ToInt(json);
	}
	
}
