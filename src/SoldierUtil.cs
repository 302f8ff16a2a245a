/*
 * Creates, registers, looks up and removes soldiers through static registries shared by the whole
 * program. NewSoldier builds the GameObject from a prefab, adds the soldier component, assigns the
 * next numeric id and names the object after it. It then records the soldier in the all-soldier
 * map, the per-type counter and the list. The side-specific factories go on to set hp, side,
 * layer, sensor and buffs and add the soldier to the attack or defense map. Colliders are mapped
 * back to soldiers by parsing the object name, and DestroySoldier or DeleteSoldier take a soldier
 * out of the registries again.
 */
using UnityEngine;
using System.Collections.Generic;
using Sword;
using System;

public class SoldierUtil
{
    /// <summary>
    /// Next id to hand out; NewSoldier uses it and then increments it, and Clear does not reset it,
    /// so later ids continue from the last one issued.
    /// </summary>
    public static int IdBase = 10000;
    /// <summary>
    /// True for ids 10000 through 19999, a range that begins at IdBase's initial value.
    /// </summary>
    public static bool IsSoldierId(int id)
    {
        return id >= 10000 && id < 20000;
    }
    public static UnityEngine.Object LoadSoldierPrefab(string path)
    {
        UnityEngine.Object o = AssetManager.GetAsset(path, true, null);
        return o;
    }
    /// <summary>
    /// Every registered soldier by numeric id; the attack and defense maps below hold soldiers
    /// split by side.
    /// </summary>
    public static Dictionary<int, Soldier> soldierMap = new Dictionary<int, Soldier>();
    public static Dictionary<int, Soldier> defenseSoldierMap = new Dictionary<int, Soldier>(); 
    public static Dictionary<int, Soldier> attackSoldierMap = new Dictionary<int, Soldier>(); 
    /// <summary>
    /// Per-type count of soldiers created; NewSoldier increments it, only Clear empties it, and
    /// DeleteSoldier leaves it unchanged.
    /// </summary>
    public static Dictionary<string, int> soldierTypeAmountMap = new Dictionary<string, int>();
    public static BetterList<Soldier> soldierList = new BetterList<Soldier>(); 

    /// <summary>
    /// Picks a soldier from the caller's own side by passing that side's map to
    /// FightUtil.SelectTargetInDoctor; any side other than attack uses the defense map.
    /// </summary>
    public static Soldier GetMinDistanceInSide(Soldier soldier)
    {
        Side side = soldier.side;
        if (side == Side.attackSide)
        {
            return FightUtil.SelectTargetInDoctor(soldier, attackSoldierMap);
        }
        return FightUtil.SelectTargetInDoctor(soldier, defenseSoldierMap);
    }

    public static Soldier GetSoldier(int id)
    {
        Soldier soldier = null;
        // TryGetValue leaves soldier null when the id is not registered, so unknown ids return
        // null instead of throwing.
        soldierMap.TryGetValue(id, out soldier);
        return soldier;
    }

    private static Transform soldierParent = null;
    public static Transform SoldierParent
    {
        get {
            // Unity's null check is also true for a destroyed object, so the parent is looked up
            // again by name once the cached one has been destroyed.
            if (soldierParent == null)
            {
                GameObject go = GameObject.Find("SoldierParent");
                soldierParent = go.transform;
            }
            return soldierParent;
        }
    }   

    private static Vector3 GetSoldierPutPos(Vector3 pos)
    {
        // Scatters the point by up to 0.99 on x and z and keeps y; for example (5, 0, 5) lands
        // between 4.01 and 5.99 on each of those axes.
        return new Vector3(pos.x + UnityEngine.Random.Range(-0.99f, 0.99f), pos.y,
            pos.z + UnityEngine.Random.Range(-0.99f, 0.99f));
    }

    public static Dictionary<string, int> GetSoldierTypeAmountMap()
    {
        return soldierTypeAmountMap;
    }

    public static void Clear()
    {
        // Empties every registry but leaves IdBase untouched.
        soldierList.Clear();


        soldierMap.Clear();
        attackSoldierMap.Clear();
        defenseSoldierMap.Clear();
        soldierTypeAmountMap.Clear();
    }

    //删除对当前对象的所有引用
    public static void DeleteSoldier(Soldier soldier)
    {
        int id = soldier.Id;
        // Any side other than attack is removed from the defense map; the GameObject itself is not
        // destroyed here, DestroySoldier does that.
        if (soldier.side == Side.attackSide)
        {
            attackSoldierMap.Remove(id);
        }
        else
        {
            defenseSoldierMap.Remove(id);
        }
        soldierMap.Remove(id);
        soldierList.Remove(soldier);
        FightRadar.DeleteSoldier(soldier);
        if (FightCtrl.instance != null && FightCtrl.instance.fightLogic != null)
        {
            // The fight logic keys its soldiers by ReplayId, not by the numeric Id used by the
            // maps above; this step is skipped when there is no fight controller or no fight
            // logic.
            FightCtrl.instance.fightLogic.AllSoldiers.Remove(soldier.ReplayId);
        }
    }

    public static int GetAttackSoldierAmount()
    {
        return attackSoldierMap.Count;
    }

    public static string MakeSoldierName(int id)
    {
        // The object name is just the decimal id, so 10042 becomes "10042"; GetSoldierIdByName
        // reverses this.
        return String.Format("{0}",id);
    }

    public static Soldier GetSoldierFromCol(Collider col)
    {
        if(col == null)
        {
            return null;
        }

        // Only colliders tagged Soldier reach the name-to-id conversion below.
        if(!col.CompareTag("Soldier"))
        {
            return null;
        }
        
        // The collider's own object name is used, so the lookup succeeds only when the collider
        // sits on the object that NewSoldier named.
        int id = GetSoldierIdByName(col.name);
        Soldier soldier = null;
        soldierMap.TryGetValue(id,out soldier);
        return soldier;
    }

    public static int GetSoldierIdByName(string name)
    {
        // Convert.ToInt32 throws FormatException for a name that is not a plain integer, and
        // returns 0 for null.
        return Convert.ToInt32(name);
    }
    
    public static GameObject NewSoldierGObj(string type)
    {
        // The prefab is chosen from the level-1 entry of the type, so every level of a type loads
        // the same model; level is applied afterwards through scale and Init in NewSoldier.
        string pre_type = ArmyNatureInfo.GetIcon(UtilString.GetIdFromTypeLevel(type, 1));     
        UnityEngine.Object prefab = LoadSoldierPrefab(string.Format("Role/{0}.prefab", pre_type));
        GameObject soldierGo = FightManager.ClonePrefab(prefab);
        return soldierGo;
    }

    //添加组件
    public static Soldier AddSoldierComp(GameObject soldierGo, SceneType type = SceneType.Fight) 
    {
        Soldier soldier = null;
        // City scenes get the SoldierCity subclass, which disables its colliders on start; every
        // other scene type gets the plain Soldier.
        switch (type)
        {
            case SceneType.MainCity:
            case SceneType.OtherCity:
                soldier = soldierGo.AddComponent<SoldierCity>();
                break;
            default:
                soldier = soldierGo.AddComponent<Soldier>();
                break;
        }
        // The FightUnitComponent and the soldier hold references to each other, so either one can
        // be reached from the other.
        FightUnitComponent fightUnitComp = soldierGo.AddComponent<FightUnitComponent>();
        fightUnitComp.fightUnit = soldier;
        soldier.fightUnitComp = fightUnitComp;
        return soldier;    
    }

    public static Soldier NewSoldier(string Id, Vector3 pos,bool isOffset = true,SceneType scenetype = SceneType.Fight)
    {
        // Id packs type and level together; GetSoldierTypeFromId and GetSoldierLevelFromId split
        // it.
        string type = GetSoldierTypeFromId(Id);
        int level = GetSoldierLevelFromId(Id);

        if(isOffset)
        { 
            pos = GetSoldierPutPos(pos); 
        }

        GameObject soldierGo = NewSoldierGObj(type);     
        float scale = ArmyNatureInfo.GetScale(UtilString.GetIdFromTypeLevel(type, level));
        soldierGo.transform.localScale = new Vector3(scale, scale, scale);

        Soldier soldier = AddSoldierComp(soldierGo,scenetype);

        // The id has to be set before the object is named, because the name, and every collider
        // lookup through it, is built from this id.
        soldier.Id = IdBase++;
        soldier.transform.position = pos;
        soldier.tag = "Soldier";
        soldier.gameObject.name = MakeSoldierName(soldier.Id);

        soldier.createTime = Time.realtimeSinceStartup;

        soldier.Init(type, level);
        soldier.InitHpBar();
        // Layer defaults to DefSoldier here; NewAttackSoldier changes it to AtkSoldier afterwards.
        soldier.gameObject.layer = LayerMask.NameToLayer("DefSoldier");
        soldier.transform.parent = SoldierParent;

        // Registering in soldierMap is what lets GetSoldier and GetSoldierFromCol find this
        // soldier.
        soldierMap[soldier.Id] = soldier;
        // A type seen for the first time starts at 0, so the increment below gives 1.
        if (!soldierTypeAmountMap.ContainsKey(soldier.Type))
        {
            soldierTypeAmountMap[soldier.Type] = 0;
        }
        soldierTypeAmountMap[soldier.Type]++;
        soldierList.Add(soldier);

        // Hands the object and its SetOcclusionVisible callback to the occlusion manager.
        Sword.OcclusionManager.Instance.AddItem(soldier.gameObject, soldier.SetOcclusionVisible);
        return soldier;
    }

    public static Soldier NewSoldierByCity(string Id, Vector3 pos,bool isOffset = true)
    {
        // The MainCity scene type makes AddSoldierComp attach SoldierCity; this soldier is added
        // to neither side map.
        Soldier soldier = NewSoldier(Id,  pos, isOffset,SceneType.MainCity);
        soldier.state = UnitState.StateIdle;
        return soldier;
    }

    public static Soldier NewDefenseSoldier(string serverId, string type, int level, int hp, Vector2 pos, int aiState = (int)SoldierCommandState.Defend)
    {
        string id = UtilString.GetIdFromTypeLevel(type, level);

        // The 2D position maps to x and z with y at 0, and isOffset false keeps defenders exactly
        // where they were given.
        Soldier soldier = NewSoldier(id, new Vector3(pos.x, 0, pos.y),false);

        // hp comes from the caller, and the bar is refreshed to show it.
        soldier.hp = hp;
        soldier.RefreshHpBar();
        soldier.ServerId = serverId;
        soldier.side = Side.defenseSide;
        soldier.SetCommandState((SoldierCommandState)aiState);
        soldier.ShowCommandStateIcon(true);
        soldier.gameObject.layer = LayerMask.NameToLayer("DefSoldier");
        // The sensor is set up only after side and layer have been assigned.
        soldier.InitSensor();
        soldier.InitHpBar();

        // Only the defense map is updated here; soldierMap already holds this soldier from
        // NewSoldier.
        defenseSoldierMap[soldier.Id] = soldier;
      
        // Buffs for this soldier's type are applied only when a BuffManager instance exists.
        if (BuffManager.Instance() != null)
        {
            List<Buff> buffArr = BuffManager.Instance().defenseSoldierBuffContainer.GetBuffList(soldier.Type);
            soldier.HandleBuffList(buffArr);  
        }
     
        // The starting unit state is copied from the shared fight model.
        soldier.state = FightModel.Instance.unitState;

        return soldier;
    }

    public static Soldier NewAttackSoldier(string serverId, string type, int level, int hp, Vector2 pos,bool isHelp = false)
    {
        string id = UtilString.GetIdFromTypeLevel(type, level);
        // Unlike defenders, attackers keep the default isOffset, so each one lands at a random
        // point within 0.99 of pos on x and z.
        Soldier soldier = NewSoldier(id, new Vector3(pos.x, 0, pos.y));
        soldier.hp = hp;
        soldier.RefreshHpBar();
        soldier.ServerId = serverId;
        soldier.side = Side.attackSide;
        soldier.isHelpSoldier = isHelp;
        soldier.gameObject.layer = LayerMask.NameToLayer("AtkSoldier");
        soldier.InitSensor();
        soldier.InitHpBar();
        soldier.PlayStandAni();
        // Entering the attack map is what GetAttackSoldierAmount counts.
        attackSoldierMap[soldier.Id] = soldier;

        if (BuffManager.Instance() != null)
        {
            List<Buff> buffArr = BuffManager.Instance().attackSoldierBuffContainer.GetBuffList(soldier.Type);
            soldier.HandleBuffList(buffArr);
        }

        soldier.state = FightModel.Instance.unitState;

        return soldier;
    }

    public static string GetSoldierTypeFromId(string id)
    {
        // Drops the last three characters: for a 7-character id the type is the first 4, and the
        // character just before the 2-character level is discarded.
        return id.Substring(0, id.Length - 3);
    }

    public static int GetSoldierLevelFromId(string id)
    {
        // The level is read from the last two characters, so it is limited to two digits; an id
        // shorter than two characters makes Substring throw.
        return UtilMath.ToInt(id.Substring(id.Length - 2, 2));
    }

    public static void DestroySoldier(Soldier soldier)
    {
        if(soldier == null)
        {
            return;
        }
        int id = soldier.Id;
        // The GameObject is destroyed first, and the soldier is then removed from the registries.
        GameObjectUtil.DestroySelf(soldier.gameObject); 
        DeleteSoldier(soldier);
    }

    public static Dictionary<int, Soldier> GetSoldierMap()
    {
        return soldierMap;
    }

    public static List<Soldier> GetSoldiersByTypeAndSide(string type,Side side)
    {
        Dictionary<int, Soldier> soldierMap = GetSoldierMap();
        List<Soldier> arr = new List<Soldier>();
        if (soldierMap == null)
        {
            return arr;
        }
        // Linear scan of every registered soldier, keeping those that match both side and type.
        foreach (Soldier soldier in soldierMap.Values)
        {
            if (soldier.side == side && soldier.Type == type)
            {
                arr.Add(soldier);
            }
        }
        return arr;
    }

    public static List<Soldier> GetSoldiersByType(string type)
    {
        List<Soldier> arr = new List<Soldier>();
        if (soldierMap == null)
        {
            return arr;
        }
        foreach (Soldier soldier in soldierMap.Values)
        {
            if (soldier == null)
            {
                continue;
            }
            if (soldier.Type == type)
            {
                arr.Add(soldier);
            }
        }
        return arr;
    }

    public static void RpcNewDonateSoldier(object paras)
    {
        UtilLog.LogDebug("RpcNewDonateSoldier~~~~~~~~~~~~~~~~~~~~~");
        // paras is a list of entries shaped [serverId, type, level, [x, z]] with the numbers
        // arriving as long; any other shape makes the casts throw InvalidCastException.
        List<object> list = (List<object>)paras;
        foreach (object p in list)
        {
            List<object> para = (List<object>)p;
            string serverId = (string)para[0];
            string type = (string)para[1];
            int level = (int)(long)para[2];
            List<object> pos = (List<object>)para[3];
            // Coordinates arrive in tenths: [125, 40] becomes (12.5, 4.0).
            Vector2 bornPos = new Vector2((int)(long)pos[0] / 10f, (int)(long)pos[1] / 10f);
            string id = UtilString.GetIdFromTypeLevel(type, level);
            // Donated soldiers start with the full hp configured for their type and level.
            int hp = ArmyNatureInfo.GetSoldierHp(id);
            // The soldier is spawned near the origin in the Expel state and then ordered to walk
            // to bornPos, rather than being placed there.
            Soldier soldier = SoldierUtil.NewDonateSoldier(serverId, type, level, hp, new Vector2(0, 0), (int)SoldierCommandState.Expel);
            soldier.GiveMoveOrder(bornPos, false);
        }
    }

    public static Soldier NewDonateSoldier(string serverId, string type, int level, int hp, Vector2 pos, int aiState = 0)
    {
        // Built as an attack-side soldier, so it joins the attack map and is scattered around pos.
        Soldier soldier = NewAttackSoldier(serverId, type, level, hp, pos);
        soldier.SetCommandState((SoldierCommandState)aiState);
        soldier.ShowCommandStateIcon(true);
        return soldier;
    }

    public static List<Soldier> GetSoldiersBySide(Side side)
    {
        List<Soldier> arr = new List<Soldier>();
        if (soldierMap == null)
        {
            return arr;
        }
        foreach (Soldier soldier in soldierMap.Values)
        {
            if (soldier == null)
            {
                continue;
            }
            if (soldier.side == side)
            {
                arr.Add(soldier);
            }
        }
        return arr;
    }

    public static void HideAllDefendSoldierCommandIcon()
    {
        foreach (Soldier defSoldier in SoldierUtil.defenseSoldierMap.Values)
        {
            defSoldier.ShowCommandStateIcon(false);
        }
    }
}
