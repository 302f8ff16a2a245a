/*
 * Builds the table once and caches it: four farmer target rows keyed "1" to "4". Each row holds a
 * two-float ground position array and a one-float angle array.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// 矿工采矿目标点表(蓝色气泡): 行id从1起，Farmer_Target 为地面坐标 [x, z]，Farmer_Direction 为 [朝向角度]
/// </summary>
public class CrystalFarmerTargets
{
	static Dictionary<object, object> data;

	public static Dictionary<object, object> GetData()
	{
		if (data == null)
		{
			data = Table(new[] { "id", "Farmer_Target", "Farmer_Direction" },
				R("1", new object[] { 20f, 20f }, new object[] { 45f }),
				R("2", new object[] { 50f, 20f }, new object[] { 315f }),
				R("3", new object[] { 20f, 50f }, new object[] { 135f }),
				R("4", new object[] { 50f, 50f }, new object[] { 225f }));
		}
		return data;
	}

	public static object GetValueByKey(int id, string key)
	{
		// The int id is turned into its string, so GetValueByKey(2, "Farmer_Target") returns {50f,
		// 20f}, and an unknown id returns null.
		return GetCell(GetData(), id, key);
	}
}
