/*
 * Typed getters over the Build table, each reading one column through the helpers inherited from
 * TableRowInfo<BuildData>. The overloads that take type and level build the row id with
 * UtilString.GetIdFromTypeLevel and pass it to the id overload. Vector columns are parsed by
 * GetVector3List.
 */
using System.Collections.Generic;
using UnityEngine;
using Sword;

/// <summary>
/// 建筑战斗数据, 与城建数据同在 Build 表(行 id 为 类型_等级)
/// </summary>
public class FightBuildingDataInfo : TableRowInfo<BuildData>
{
    static List<Vector3> GetVector3List(string id, string column)
    {
        List<Vector3> list = new List<Vector3>();
        // The column must hold an array of arrays, and each inner array needs at least three
        // numbers, with extras ignored; [[0, 1.5, 2]] gives one Vector3(0, 1.5, 2). Other shapes
        // throw on the cast.
        foreach (object o in (object[])Get(id, column))
        {
            object[] v = (object[])o;
            list.Add(new Vector3(Util.ToFloat(v[0]), Util.ToFloat(v[1]), Util.ToFloat(v[2])));
        }
        return list;
    }

    public static int GetHp(string type, int level)
    {
        // FBManager.NewFightBuilding checks this value: 0 or less makes the building non-fighting.
        return GetInt(UtilString.GetIdFromTypeLevel(type, level), "HP");
    }

    public static int GetAirAttack(string type, int level)
    {
        return GetAirAttack(UtilString.GetIdFromTypeLevel(type, level));
    }

    public static int GetAirAttack(string id)
    {
        return GetInt(id, "AirAttack");
    }

    public static int GetGroundAttack(string type, int level)
    {
        return GetGroundAttack(UtilString.GetIdFromTypeLevel(type, level));
    }

    public static int GetGroundAttack(string id)
    {
        return GetInt(id, "GroundAttack");
    }

    public static Vector3 GetHpBarPos(string type, int level)
    {
        return GetVector3(UtilString.GetIdFromTypeLevel(type, level), "HpBarPos");
    }

    public static float GetAttackInterval(string id)
    {
        return GetFloat(id, "AttackInterval");
    }

    public static string GetBullet(string id)
    {
        return GetString(id, "Bullet");
    }

    public static string GetShotEffectId(string id)
    {
        return GetString(id, "ShotEffect");
    }

    public static string GetHitAudio(string id)
    {
        return GetString(id, "HitAudio");
    }

    public static string GetDestroyEffect(string id)
    {
        return GetString(id, "DestroyEffect");
    }

    public static string GetRotatePartPath(string id)
    {
        return GetString(id, "RotatePart");
    }

    public static List<Vector3> GetHitEffectPosList(string id)
    {
        return GetVector3List(id, "HitEffectPos");
    }

    public static List<Vector3> GetShotPosList(string id)
    {
        return GetVector3List(id, "ShotPos");
    }

    public static int GetDamageTargetType(string id)
    {
        return GetInt(id, "DamageType");
    }

    public static float GetAffectedRange(string id)
    {
        return GetFloat(id, "AffectedRange");
    }

    /// <summary>
    /// 百分数, 如 25 即 25%
    /// </summary>
    public static float GetAoePercent(string id)
    {
        return GetFloat(id, "AoePercent");
    }

    public static int GetIsShowAoeEffect(string id)
    {
        // Returned as the raw int from the column.
        return GetInt(id, "ShowAoeEffect");
    }

    public static float GetBindAreaValue(string id)
    {
        return GetFloat(id, "BindArea");
    }
}
