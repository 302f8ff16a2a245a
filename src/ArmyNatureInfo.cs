/*
 * Gives typed read access to the ArmyNature rows, using the data field and the GetString, GetInt,
 * GetFloat, GetVector3 and Get helpers inherited from TableRowInfo<ArmyNatureData>. Each getter
 * passes a full level id and one column name. Several getter names differ from their column:
 * GetAttackRadius reads range, GetDamageTargetType reads damageType and GetSoldierHp reads hp.
 * Only GetName and GetIcon check that the id exists before reading.
 */
using System.Collections.Generic;
using UnityEngine;
using Sword;

/// <summary>
/// 兵种静态数据(ArmyNature 表, 行 id 为 兵种_等级, 如 s001_01)
/// </summary>
public class ArmyNatureInfo : TableRowInfo<ArmyNatureData>
{
    /// <summary>
    /// 不是兵种(如建筑类型)时返回空串
    /// </summary>
    public static string GetName(string id)
    {
        // The ContainsKey check lets callers pass any id, such as a building type, and get an
        // empty string instead of a lookup on a row that is not there.
        return data.ContainsKey(id) ? GetString(id, "name") : string.Empty;
    }

    public static string GetIcon(string id)
    {
        return data.ContainsKey(id) ? GetString(id, "icon") : string.Empty;
    }

    public static string GetDes(string id)
    {
        return GetString(id, "Des");
    }

    /// <summary>
    /// 克制说明
    /// </summary>
    public static string GetGrams(string id)
    {
        return GetString(id, "grams");
    }

    public static int GetMaxLevel(string id)
    {
        return GetInt(id, "maxlevel");
    }

    public static int GetPopulation(string id)
    {
        return GetInt(id, "population");
    }

    public static int GetHp(string id)
    {
        return GetInt(id, "hp");
    }

    public static int GetSoldierHp(string id)
    {
        // Returns exactly the GetHp value, read from the same hp column.
        return GetHp(id);
    }

    public static int GetGroundAttack(string id)
    {
        return GetInt(id, "ground_damage");
    }

    public static int GetAirAttack(string id)
    {
        return GetInt(id, "air_damage");
    }

    public static int GetDefense(string id)
    {
        return GetInt(id, "defense");
    }

    public static float GetSpeed(string id)
    {
        return GetFloat(id, "speed");
    }

    public static float GetAttackInterval(string id)
    {
        return GetFloat(id, "attackInterval");
    }

    /// <summary>
    /// Reads the range column, for example 7 for tank rows and 1.5 for firebat rows.
    /// </summary>
    public static float GetAttackRadius(string id)
    {
        return GetFloat(id, "range");
    }

    public static float GetSoldierSize(string id)
    {
        return GetFloat(id, "SoldierSize");
    }

    public static float GetNavRadius(string id)
    {
        return GetFloat(id, "NavRadius");
    }

    public static float GetScale(string id)
    {
        return GetFloat(id, "scale");
    }

    public static int GetAttackType(string id)
    {
        return GetInt(id, "attackType");
    }

    public static int GetMoveWay(string id)
    {
        return GetInt(id, "moveWay");
    }

    public static int GetDamageTargetType(string id)
    {
        return GetInt(id, "damageType");
    }

    public static float GetAffectedRange(string id)
    {
        return GetFloat(id, "affectRange");
    }

    /// <summary>
    /// 百分数, 如 25 即 25%
    /// </summary>
    public static float GetAoePercent(string id)
    {
        return GetFloat(id, "aoePercent");
    }

    public static string GetShotEffectId(string id)
    {
        return GetString(id, "ShotEffect");
    }

    public static string GetShotAudioId(string id)
    {
        return GetString(id, "ShotAudio");
    }

    public static string GetHitAudioId(string id)
    {
        return GetString(id, "HitAudio");
    }

    /// <summary>
    /// Reads hpBarPos, which is (0, 2, 0) in every current row.
    /// </summary>
    public static Vector3 GetHpBarPos(string id)
    {
        return GetVector3(id, "hpBarPos");
    }

    /// <summary>
    /// [晶矿, 气矿, 金币, 暗物质]
    /// </summary>
    public static int[] GetTrainCost(string id)
    {
        // The cell is cast to object[], so it must be an array.
        object[] cost = (object[])Get(id, "trainCost");
        int[] result = new int[cost.Length];
        for (int i = 0; i < cost.Length; i++)
        {
            // Each element goes through Util.ToInt, so "s006_02" yields [400, 200, 0, 0].
            result[i] = Util.ToInt(cost[i]);
        }
        return result;
    }

    /// <summary>
    /// 单个兵的训练秒数
    /// </summary>
    public static int GetTrainTime(string id)
    {
        return GetInt(id, "trainTime");
    }

    public static bool IsDoctor(string id)
    {
        // Only the value 1 counts as true; the medic rows hold 1 and all other rows hold 0.
        return GetInt(id, "isDoctor") == 1;
    }
}
