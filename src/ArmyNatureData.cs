/*
 * Holds unit stats for each type and level, one row per id of the form type_level from s001_01 to
 * s012_03, built on the first GetData call and then cached in data. Each R(...) row is positional
 * against the column array, so inserting or dropping one value shifts every later column.
 * ArmyNatureInfo reads these rows through typed getters, and GetValueByKey returns one raw cell.
 * Stats grow with level: marine hp goes 60, 72, 84, trainCost mineral goes 50, 100, 150 and
 * trainTime goes 20, 40, 60. Cost and time are the level 1 values times the level.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// ArmyNature 表: 兵种各等级数据, 行 id 为 兵种_等级
/// </summary>
public class ArmyNatureData
{
    /// <summary>
    /// Null until the first GetData call; afterwards every caller gets this same dictionary
    /// instance.
    /// </summary>
    static Dictionary<object, object> data;

    /// <summary>
    /// Some values are nested R(...) arrays inside a row: trainCost holds four numbers in the order
    /// read by ArmyNatureInfo.GetTrainCost, and hitpos and hpBarPos hold three-value positions.
    /// </summary>
    public static Dictionary<object, object> GetData()
    {
        // This null check is the only guard, so the rows are created on demand rather than when
        // the class loads.
        if (data == null)
        {
            // The 44 names here match the 44 values in every row. Every type has levels 01 to 03
            // with maxlevel 3, and LevelLimit and defense equal the level. Only the medic (s003)
            // rows have isDoctor 1, and they have zero ground and air damage. Firebat rows have no
            // air damage and the shortest range, 1.5, and tank rows have the longest, 7. Only s011
            // and s012 use moveWay 2. Only bomber rows have damageType 2, affectRange 1.5,
            // aoePercent 50 and damage_target_range 1.5. ShotAudio m201, HitAudio m204 and
            // DieAudio m205 are Audio table ids shared by all rows.
            data = Table(new[] { "id", "name", "icon", "Des", "grams", "LevelLimit", "maxlevel", "population", "hp", "ground_damage", "air_damage", "defense", "speed", "range", "attackInterval", "SoldierSize", "NavRadius", "scale", "attackType", "moveWay", "damageType", "affectRange", "aoePercent", "Bullet", "BulletMoveWay", "CannonSpeed", "waitAttackAniTime", "waitAttackAniEndTime", "ShotEffect", "ShotAudio", "HitAudio", "DieAudio", "DieEffect", "hitpos", "hpBarPos", "ani_run", "ani_attack1", "ani_attack2", "ani_stand", "select_hierarchy", "trainCost", "trainTime", "isDoctor", "damage_target_range" },
                R("s001_01", "陆战队员", "marine", "陆战队员，由兵营训练。", "克制战机", 1, 3, 1, 60, 8, 6, 1, 3f, 4f, 1f, 1f, 0.5f, 1f, 2, 1, 1, 0f, 0, "Bullet/marine", 1, 20f, 0.2f, 0.3f, "e001", "m201", "m204", "m205", "e003", R(0, 1, 0), R(0, 2, 0), "run", "attack1", "attack2", "stand", "Select", R(50, 0, 0, 0), 20, 0, 0f),
                R("s001_02", "陆战队员", "marine", "陆战队员，由兵营训练。", "克制战机", 2, 3, 1, 72, 9, 7, 2, 3f, 4f, 1f, 1f, 0.5f, 1f, 2, 1, 1, 0f, 0, "Bullet/marine", 1, 20f, 0.2f, 0.3f, "e001", "m201", "m204", "m205", "e003", R(0, 1, 0), R(0, 2, 0), "run", "attack1", "attack2", "stand", "Select", R(100, 0, 0, 0), 40, 0, 0f),
                R("s001_03", "陆战队员", "marine", "陆战队员，由兵营训练。", "克制战机", 3, 3, 1, 84, 11, 8, 3, 3f, 4f, 1f, 1f, 0.5f, 1f, 2, 1, 1, 0f, 0, "Bullet/marine", 1, 20f, 0.2f, 0.3f, "e001", "m201", "m204", "m205", "e003", R(0, 1, 0), R(0, 2, 0), "run", "attack1", "attack2", "stand", "Select", R(150, 0, 0, 0), 60, 0, 0f),
                R("s002_01", "喷火兵", "firebat", "喷火兵，由兵营训练。", "克制战机", 1, 3, 2, 90, 14, 0, 1, 2.5f, 1.5f, 1.2f, 1f, 0.5f, 1f, 1, 1, 1, 0f, 0, "", 1, 20f, 0.2f, 0.3f, "e001", "m201", "m204", "m205", "e003", R(0, 1, 0), R(0, 2, 0), "run", "attack1", "attack2", "stand", "Select", R(80, 20, 0, 0), 30, 0, 0f),
                R("s002_02", "喷火兵", "firebat", "喷火兵，由兵营训练。", "克制战机", 2, 3, 2, 108, 16, 0, 2, 2.5f, 1.5f, 1.2f, 1f, 0.5f, 1f, 1, 1, 1, 0f, 0, "", 1, 20f, 0.2f, 0.3f, "e001", "m201", "m204", "m205", "e003", R(0, 1, 0), R(0, 2, 0), "run", "attack1", "attack2", "stand", "Select", R(160, 40, 0, 0), 60, 0, 0f),
                R("s002_03", "喷火兵", "firebat", "喷火兵，由兵营训练。", "克制战机", 3, 3, 2, 125, 19, 0, 3, 2.5f, 1.5f, 1.2f, 1f, 0.5f, 1f, 1, 1, 1, 0f, 0, "", 1, 20f, 0.2f, 0.3f, "e001", "m201", "m204", "m205", "e003", R(0, 1, 0), R(0, 2, 0), "run", "attack1", "attack2", "stand", "Select", R(240, 60, 0, 0), 90, 0, 0f),
                R("s003_01", "医疗兵", "medic", "医疗兵，由兵营训练。", "克制战机", 1, 3, 1, 70, 0, 0, 1, 3f, 3f, 1f, 1f, 0.5f, 1f, 2, 1, 1, 0f, 0, "", 1, 20f, 0.2f, 0.3f, "e001", "m201", "m204", "m205", "e003", R(0, 1, 0), R(0, 2, 0), "run", "attack1", "attack2", "stand", "Select", R(60, 40, 0, 0), 30, 1, 0f),
                R("s003_02", "医疗兵", "medic", "医疗兵，由兵营训练。", "克制战机", 2, 3, 1, 84, 0, 0, 2, 3f, 3f, 1f, 1f, 0.5f, 1f, 2, 1, 1, 0f, 0, "", 1, 20f, 0.2f, 0.3f, "e001", "m201", "m204", "m205", "e003", R(0, 1, 0), R(0, 2, 0), "run", "attack1", "attack2", "stand", "Select", R(120, 80, 0, 0), 60, 1, 0f),
                R("s003_03", "医疗兵", "medic", "医疗兵，由兵营训练。", "克制战机", 3, 3, 1, 98, 0, 0, 3, 3f, 3f, 1f, 1f, 0.5f, 1f, 2, 1, 1, 0f, 0, "", 1, 20f, 0.2f, 0.3f, "e001", "m201", "m204", "m205", "e003", R(0, 1, 0), R(0, 2, 0), "run", "attack1", "attack2", "stand", "Select", R(180, 120, 0, 0), 90, 1, 0f),
                R("s006_01", "坦克", "tank", "坦克，由战车工厂训练。", "克制步兵", 1, 3, 4, 300, 30, 0, 1, 2f, 7f, 2f, 1f, 0.5f, 1f, 2, 1, 1, 0f, 0, "Bullet/tank", 1, 20f, 0.2f, 0.3f, "e001", "m201", "m204", "m205", "e003", R(0, 1, 0), R(0, 2, 0), "run", "attack1", "attack2", "stand", "Select", R(200, 100, 0, 0), 60, 0, 0f),
                R("s006_02", "坦克", "tank", "坦克，由战车工厂训练。", "克制步兵", 2, 3, 4, 360, 36, 0, 2, 2f, 7f, 2f, 1f, 0.5f, 1f, 2, 1, 1, 0f, 0, "Bullet/tank", 1, 20f, 0.2f, 0.3f, "e001", "m201", "m204", "m205", "e003", R(0, 1, 0), R(0, 2, 0), "run", "attack1", "attack2", "stand", "Select", R(400, 200, 0, 0), 120, 0, 0f),
                R("s006_03", "坦克", "tank", "坦克，由战车工厂训练。", "克制步兵", 3, 3, 4, 420, 42, 0, 3, 2f, 7f, 2f, 1f, 0.5f, 1f, 2, 1, 1, 0f, 0, "Bullet/tank", 1, 20f, 0.2f, 0.3f, "e001", "m201", "m204", "m205", "e003", R(0, 1, 0), R(0, 2, 0), "run", "attack1", "attack2", "stand", "Select", R(600, 300, 0, 0), 180, 0, 0f),
                R("s007_01", "机甲", "mecha", "机甲，由战车工厂训练。", "克制步兵", 1, 3, 5, 400, 25, 15, 1, 2f, 5f, 1.5f, 1f, 0.5f, 1f, 2, 1, 1, 0f, 0, "Bullet/mecha", 1, 20f, 0.2f, 0.3f, "e001", "m201", "m204", "m205", "e003", R(0, 1, 0), R(0, 2, 0), "run", "attack1", "attack2", "stand", "Select", R(250, 150, 0, 0), 80, 0, 0f),
                R("s007_02", "机甲", "mecha", "机甲，由战车工厂训练。", "克制步兵", 2, 3, 5, 480, 30, 18, 2, 2f, 5f, 1.5f, 1f, 0.5f, 1f, 2, 1, 1, 0f, 0, "Bullet/mecha", 1, 20f, 0.2f, 0.3f, "e001", "m201", "m204", "m205", "e003", R(0, 1, 0), R(0, 2, 0), "run", "attack1", "attack2", "stand", "Select", R(500, 300, 0, 0), 160, 0, 0f),
                R("s007_03", "机甲", "mecha", "机甲，由战车工厂训练。", "克制步兵", 3, 3, 5, 560, 35, 21, 3, 2f, 5f, 1.5f, 1f, 0.5f, 1f, 2, 1, 1, 0f, 0, "Bullet/mecha", 1, 20f, 0.2f, 0.3f, "e001", "m201", "m204", "m205", "e003", R(0, 1, 0), R(0, 2, 0), "run", "attack1", "attack2", "stand", "Select", R(750, 450, 0, 0), 240, 0, 0f),
                R("s011_01", "战机", "fighter", "战机，由空军基地训练。", "克制战车", 1, 3, 3, 150, 12, 18, 1, 4f, 5f, 1f, 1f, 0.5f, 1f, 2, 2, 1, 0f, 0, "Bullet/fighter", 1, 20f, 0.2f, 0.3f, "e001", "m201", "m204", "m205", "e003", R(0, 1, 0), R(0, 2, 0), "run", "attack1", "attack2", "stand", "Select", R(150, 100, 0, 0), 50, 0, 0f),
                R("s011_02", "战机", "fighter", "战机，由空军基地训练。", "克制战车", 2, 3, 3, 180, 14, 21, 2, 4f, 5f, 1f, 1f, 0.5f, 1f, 2, 2, 1, 0f, 0, "Bullet/fighter", 1, 20f, 0.2f, 0.3f, "e001", "m201", "m204", "m205", "e003", R(0, 1, 0), R(0, 2, 0), "run", "attack1", "attack2", "stand", "Select", R(300, 200, 0, 0), 100, 0, 0f),
                R("s011_03", "战机", "fighter", "战机，由空军基地训练。", "克制战车", 3, 3, 3, 210, 16, 25, 3, 4f, 5f, 1f, 1f, 0.5f, 1f, 2, 2, 1, 0f, 0, "Bullet/fighter", 1, 20f, 0.2f, 0.3f, "e001", "m201", "m204", "m205", "e003", R(0, 1, 0), R(0, 2, 0), "run", "attack1", "attack2", "stand", "Select", R(450, 300, 0, 0), 150, 0, 0f),
                R("s012_01", "轰炸机", "bomber", "轰炸机，由空军基地训练。", "克制战车", 1, 3, 5, 250, 35, 0, 1, 3f, 3f, 2.5f, 1f, 0.5f, 1f, 2, 2, 2, 1.5f, 50, "Bullet/bomber", 1, 20f, 0.2f, 0.3f, "e001", "m201", "m204", "m205", "e003", R(0, 1, 0), R(0, 2, 0), "run", "attack1", "attack2", "stand", "Select", R(250, 200, 0, 0), 90, 0, 1.5f),
                R("s012_02", "轰炸机", "bomber", "轰炸机，由空军基地训练。", "克制战车", 2, 3, 5, 300, 42, 0, 2, 3f, 3f, 2.5f, 1f, 0.5f, 1f, 2, 2, 2, 1.5f, 50, "Bullet/bomber", 1, 20f, 0.2f, 0.3f, "e001", "m201", "m204", "m205", "e003", R(0, 1, 0), R(0, 2, 0), "run", "attack1", "attack2", "stand", "Select", R(500, 400, 0, 0), 180, 0, 1.5f),
                R("s012_03", "轰炸机", "bomber", "轰炸机，由空军基地训练。", "克制战车", 3, 3, 5, 350, 49, 0, 3, 3f, 3f, 2.5f, 1f, 0.5f, 1f, 2, 2, 2, 1.5f, 50, "Bullet/bomber", 1, 20f, 0.2f, 0.3f, "e001", "m201", "m204", "m205", "e003", R(0, 1, 0), R(0, 2, 0), "run", "attack1", "attack2", "stand", "Select", R(750, 600, 0, 0), 270, 0, 1.5f));
        }
        // Every caller receives this same reference, so a change made through it is seen by all
        // readers.
        return data;
    }

    /// <summary>
    /// Takes a full level id such as "s006_02" and a column name such as "hp".
    /// </summary>
    public static object GetValueByKey(object id, string key)
    {
        // GetData runs first, so this call also triggers the one-time build; the cell is returned
        // without conversion.
        return GetCell(GetData(), id, key);
    }
}
