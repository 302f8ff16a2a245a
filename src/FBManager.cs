/*
 * Singleton that owns this fight's building objects. NewFightBuilding clones the prefab for the
 * type and level, attaches either a fighting or a non-fighting building component, links it to a
 * FightUnitComponent so colliders lead back to it, and stores it in the maps. The lookups scan
 * fightBuildingMap. Remove keeps both maps and the selection consistent before it destroys the
 * object.
 */
using System.Collections.Generic;
using Sword;
using UnityEngine;

/// <summary>
/// 战斗建筑管理: 创建、查找和移除本场战斗的建筑。建筑id从20000开始(见FightUtil.IsFightBuildingId)。
/// </summary>
public class FBManager
{
	private static FBManager instance = null;
	/// <summary>
	/// Static and never reset by Clear, so ids keep rising across fights: the first building gets
	/// 20000 and the next gets 20001.
	/// </summary>
	private static int idBase = 20000;

	public Dictionary<int, FightBuilding> fightBuildingMap = new Dictionary<int, FightBuilding>();
	/// <summary>
	/// 有攻击力的防御塔
	/// </summary>
	public Dictionary<int, FightBuilding> towerMap = new Dictionary<int, FightBuilding>();
	public FightBuilding CurSelectedBuilding;

	public static FBManager Instance()
	{
		if (instance == null)
		{
			instance = new FBManager();
		}
		return instance;
	}

	public static void Clear()
	{
		// Only drops the singleton; the buildings' GameObjects are not destroyed here.
		instance = null;
	}

	/// <summary>
	/// 按建筑类型和等级克隆模型并初始化; 没有血量的建筑不能被攻击(UnFightBuilding)
	/// </summary>
	public FightBuilding NewFightBuilding(string serverId, string type, int level, int x, int y)
	{
		string strId = UtilString.GetIdFromTypeLevel(type, level);
		Object prefab = AssetManager.GetAsset(BuildingUtil.GetBuildingPrefabPath(BuildingInfo.GetResourceId(strId)));
		GameObject go = FightManager.ClonePrefab(prefab);
		go.tag = "Building";

		FightBuilding fb;
		// A building with 0 or less HP gets UnFightBuilding instead.
		if (FightBuildingDataInfo.GetHp(type, level) > 0)
		{
			fb = go.AddComponent<FightBuilding>();
		}
		else
		{
			fb = go.AddComponent<UnFightBuilding>();
		}
		FightUnitComponent com = go.AddComponent<FightUnitComponent>();
		// The two-way link lets FightUnit.GetGObjFightUnit go from a collider to this building.
		com.fightUnit = fb;
		fb.fightUnitComp = com;
		// The id is assigned before the name and Init, because the name includes it.
		fb.Id = idBase++;
		fb.ServerId = serverId;
		go.name = string.Format("{0}_{1}", strId, fb.Id);
		fb.Init(type, level, x, y);
		// The state is copied from FightModel after Init, so it overrides anything Init set.
		fb.state = FightModel.Instance.unitState;

		fightBuildingMap[fb.Id] = fb;
		if (fb.IsTower())
		{
			towerMap[fb.Id] = fb;
		}
		return fb;
	}

	/// <summary>
	/// 占地包含该格的建筑
	/// </summary>
	public FightBuilding GetBuildingByCoor(int x, int y)
	{
		foreach (FightBuilding fb in fightBuildingMap.Values)
		{
			if (fb == null)
			{
				continue;
			}
			Int2 c = fb.WorldCoor;
			// The footprint is Size by Size from WorldCoor. At (4,6) with Size 3, x runs 4 to 6
			// and y runs 6 to 8, so (7,6) misses. The first match in map order wins.
			if (x >= c.x && x < c.x + fb.Size && y >= c.y && y < c.y + fb.Size)
			{
				return fb;
			}
		}
		return null;
	}

	public List<FightBuilding> GetBuildingListByType(string type)
	{
		List<FightBuilding> list = new List<FightBuilding>();
		foreach (FightBuilding fb in fightBuildingMap.Values)
		{
			if (fb != null && fb.BldType == type)
			{
				list.Add(fb);
			}
		}
		return list;
	}

	/// <summary>
	/// 移除并销毁建筑
	/// </summary>
	public void Remove(int id)
	{
		FightBuilding fb;
		if (!fightBuildingMap.TryGetValue(id, out fb))
		{
			return;
		}
		fightBuildingMap.Remove(id);
		// Removing an id that is not a tower does nothing.
		towerMap.Remove(id);
		// Clears the selection so that it does not point at a destroyed building.
		if (CurSelectedBuilding == fb)
		{
			CurSelectedBuilding = null;
		}
		if (fb != null)
		{
			Object.Destroy(fb.gameObject);
		}
	}
}
