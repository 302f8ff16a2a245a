/*
 * Reads weapon and buff configuration through DataManager tables and turns it into lookups and
 * display strings for the equipment system. Most getters take a config weapon id and return a
 * neutral value (empty string, 0, -1, None or null) when the id is empty. Otherwise they read one
 * column of TableWeapon, and follow the row's buffId into TableBuff when the value belongs to the
 * buff. The two description builders combine these reads with quality colouring from
 * FormatByQuality and with property names from ArmyNatureInfo or FightBuildingDataInfo.
 * GetWeaponInfoFromSoldierTypeOrBuildingType walks the armed weapons held by WeaponSystem's user
 * data, so its text reflects whatever WeaponUserData last parsed.
 */
using System;
using System.Text;
using System.Collections.Generic;

using WeaponDataStructure;

//装备系统涉及到的一些配置数据
public class WeaponConfig
{
    /// <summary>
    /// A weapon id counts as present when its desc cell is non-empty, so a row with a blank desc is
    /// treated like a missing one; GetWeaponName reads the same column.
    /// </summary>
    static public bool HasWeapon(string weaponId)
    {
        string desc = DataManager.GetTable<TableWeapon>().GetCell<string>(weaponId, "desc");
        return !string.IsNullOrEmpty(desc);
    }

    /// <summary>
    /// Quality None returns an empty string at once; any other quality is looked up in TablePicture
    /// with its integer value as the row key, e.g. a quality whose enum value is 3 reads row "3".
    /// </summary>
    static public string GetQualitySpriteName(Quality quality)
    {
        if (quality == Quality.None)
        {
            return string.Empty;
        }

        string iconName = DataManager.GetTable<TablePicture>().GetCell<string>("" + (int)quality, "iconName");

        return iconName;
    }

    /// <summary>
    /// Fixed mapping from the five ranked qualities to frame sprite names; None and any unlisted
    /// value fall back to the White frame.
    /// </summary>
    static public string GetQualityFrameSptiteName(Quality quality)
    {
        switch (quality)
        {
            case Quality.White:
                return "p0006";
            case Quality.Green:
                return "p0007";
            case Quality.Blue:
                return "p0008";
            case Quality.Purple:
                return "p0009";
            case Quality.Orange:
                return "p0010";
            default:
                return "p0006";
        }

    }

    /// <summary>
    /// Wraps s in a bracketed hex colour tag for the quality and closes it with [-], so the result
    /// can be concatenated into longer markup; None and unknown qualities get the White colour,
    /// e.g. Green with "Axe" gives "[00FF00]Axe[-]".
    /// </summary>
    static public string FormatByQuality(Quality quality, string s)
    {
        string color;

        switch (quality)
        {
            case WeaponDataStructure.Quality.White:
                color = "[FFFFFF]";
                break;
            case WeaponDataStructure.Quality.Green:
                color = "[00FF00]";
                break;
            case WeaponDataStructure.Quality.Blue:
                color = "[00FFFF]";
                break;
            case WeaponDataStructure.Quality.Purple:
                color = "[FF00FF]";
                break;
            case WeaponDataStructure.Quality.Orange:
                color = "[FF6100]";
                break;
            default:
                color = "[FFFFFF]";
                break;
        }

        return string.Format("{0}{1}[-]", color, s);
    }

    //获取装备描述信息,装备ID,并不需要针对每个玩家存储动态数据，所以不需要放到数据类实例中去
    static public string GetWeaponDesc(string weaponID,bool withName)
    {

            // Builds a temporary Weapon from config alone: exp comes from the table's exp column
            // and level from the numeric suffix of the id, while serverID stays unset. That is
            // enough because the Weapon overload reads only id, level and exp, and checks only id
            // for emptiness.
            return GetWeaponDesc(
                new Weapon{
                    id = weaponID, 
                    exp = GetWeaponExp(weaponID), 
                    level=GetWeaponLevel(weaponID)
                }, withName);
    }

    /// <summary>
    /// Describes one weapon's buff as text by going from the weapon row through buffId to the buff
    /// row: buff_effect picks the stat label, formula picks percentValue (formula 1) or fixedValue
    /// (any other value), and the first affect entry names the type that gets the bonus. withName
    /// prepends the coloured name, score, level and exp. A funcType outside the seven handled ones
    /// adds no stat label or value after the property name.
    /// </summary>
    static public string GetWeaponDesc(Weapon weapon , bool withName)
    {
        string weaponID = weapon.id;

        if (string.IsNullOrEmpty(weaponID))
        {
            // An empty id yields a fixed label instead of a description, so an empty slot can be
            // shown with the same call.
            return "取消" ;
        }

        string desc = DataManager.GetTable<TableWeapon>().GetCell<string>(weaponID, "desc");
        int temp = DataManager.GetTable<TableWeapon>().GetCell<int>(weaponID, "quanlity");
        Quality quality = (Quality)temp;

        int buffID = DataManager.GetTable<TableWeapon>().GetCell<int>(weaponID, "buffId");
        FuncType funcType = (FuncType)DataManager.GetTable<TableBuff>().GetCell<int>(buffID, "buff_effect");
        int formula = DataManager.GetTable<TableBuff>().GetCell<int>(buffID, "formula");
        object tempObject = DataManager.GetTable<TableBuff>().GetCell<object>(buffID, "affect");
        // affect must hold at least one entry: only data[0] is used, and it must be a string
        // because it is cast directly.
        List<object> data = NewTableBase.ParseValue<List<object>>(tempObject);
        string propertyType = (string)data[0];
        // The affected type is turned into an id at level 1 so the name lookups can find a row; a
        // name missing from ArmyNatureInfo falls back to the building data's Name field.
        string propertyID = UtilString.GetIdFromTypeLevel(propertyType, 1);
        string propertyName = ArmyNatureInfo.GetName(propertyID);

        if (string.IsNullOrEmpty(propertyName))
        {
            propertyName = FightBuildingDataInfo.GetString(propertyID, "Name");
        }

        string openDesc = string.Empty;
        if (withName)
        {
            string strFormatByQuality = FormatByQuality(quality, desc);
            string level = string.Empty + weapon.level;
            string exp = string.Empty + weapon.exp;
            // The score comes from WeaponScoreData under the key from FamouseMan.GetWeaponScoreID,
            // and Convert.ToInt32 turns the stored value into an int.
            int score = Convert.ToInt32(WeaponScoreData.GetValueByKey(FamouseMan.GetWeaponScoreID(weaponID), "score"));
            // The coloured name and score go on the first line and level and exp on an indented
            // second line; the trailing spaces separate them from the bonus text appended next.
            openDesc = string.Format("{0}    战斗力+{1}\n    等级:{2}    经验:{3}    ", strFormatByQuality, score, level, exp);
            openDesc = openDesc + "增加" + propertyName + string.Empty;
            if (formula == 1)
            {
                float value = DataManager.GetTable<TableWeapon>().GetCell<float>(weaponID, "percentValue");
                // percentValue is already a percent and is printed as stored. For example 12.5
                // gives "12.5%", as in GetWeaponInfoFromSoldierTypeOrBuildingType.
                string strValue = string.Format("{0:F1}%", value);

                if (funcType == FuncType.AttackRance)
                {
                    openDesc = openDesc + "射程" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.Attack)
                {
                    openDesc = openDesc + "攻击力" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.Defense)
                {
                    openDesc = openDesc + "防御" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.Life)
                {
                    openDesc = openDesc + "生命值" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.AttackSpeed)
                {
                    openDesc = openDesc + "攻击速度" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.MoveSpeed)
                {
                    openDesc = openDesc + "移动速度" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.AOEAttack)
                {
                    openDesc = openDesc + "AOE伤害" + strValue + string.Empty;
                }
            }
            else
            {
                float value = DataManager.GetTable<TableWeapon>().GetCell<float>(weaponID, "fixedValue");
                // Fixed values keep three decimals and no percent sign, e.g. 2.5 becomes "2.500".
                string strValue = string.Format("{0:F3}", value);

                if (funcType == WeaponDataStructure.FuncType.AttackRance)
                {
                    openDesc = openDesc + "射程" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.Attack)
                {
                    openDesc = openDesc + "攻击力" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.Defense)
                {
                    openDesc = openDesc + "防御" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.Life)
                {
                    openDesc = openDesc + "生命值" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.AttackSpeed)
                {
                    openDesc = openDesc + "攻击速度" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.MoveSpeed)
                {
                    openDesc = openDesc + "移动速度" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.AOEAttack)
                {
                    openDesc = openDesc + "AOE伤害" + strValue + string.Empty;
                }
            }
            
        }
        else
        {
            // Without a name the text starts straight at the bonus; the formatting below repeats
            // the withName branch label for label, so a label change has to be made in both
            // branches.
            openDesc = openDesc + "增加" + propertyName + string.Empty;
            if (formula == 1)
            {
                float value = DataManager.GetTable<TableWeapon>().GetCell<float>(weaponID, "percentValue");
                string strValue = string.Format("{0:F1}%", value);

                if (funcType == WeaponDataStructure.FuncType.AttackRance)
                {
                    openDesc = openDesc + "射程" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.Attack)
                {
                    openDesc = openDesc + "攻击力" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.Defense)
                {
                    openDesc = openDesc + "防御" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.Life)
                {
                    openDesc = openDesc + "生命值" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.AttackSpeed)
                {
                    openDesc = openDesc + "攻击速度" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.MoveSpeed)
                {
                    openDesc = openDesc + "移动速度" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.AOEAttack)
                {
                    openDesc = openDesc + "AOE伤害" + strValue + string.Empty;
                }
            }
            else
            {
                float value = DataManager.GetTable<TableWeapon>().GetCell<float>(weaponID, "fixedValue");
                string strValue = string.Format("{0:F3}", value);

                if (funcType == WeaponDataStructure.FuncType.AttackRance)
                {
                    openDesc = openDesc + "射程" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.Attack)
                {
                    openDesc = openDesc + "攻击力" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.Defense)
                {
                    openDesc = openDesc + "防御" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.Life)
                {
                    openDesc = openDesc + "生命值" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.AttackSpeed)
                {
                    openDesc = openDesc + "攻击速度" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.MoveSpeed)
                {
                    openDesc = openDesc + "移动速度" + strValue + string.Empty;
                }
                else if (funcType == WeaponDataStructure.FuncType.AOEAttack)
                {
                    openDesc = openDesc + "AOE伤害" + strValue + string.Empty;
                }
            }
        }


        return openDesc;
    }

    //获取装备名称信息
    static public string GetWeaponName(string weaponID)
    {
        // Returns the desc column, the same text GetWeaponDesc colours as the name; an empty id
        // gives an empty string.
        if (string.IsNullOrEmpty(weaponID))
        {
            return string.Empty;
        }
        string name = DataManager.GetTable<TableWeapon>().GetCell<string>(weaponID, "desc");

        return name;
    }

    //获取装备当前经验
    static public int GetWeaponExp(string weaponID)
    {
        if (string.IsNullOrEmpty(weaponID))
        {
            return 0;
        }
        // Reads exp from the config row, not from any player's weapon; GetWeaponDesc(string, bool)
        // uses this to fill its temporary Weapon.
        int exp = DataManager.GetTable<TableWeapon>().GetCell<int>(weaponID, "exp");

        return exp;
    }

    //获取装备升级所需经验
    static public int GetWeaponNeedExp(string weaponID)
    {
        if (string.IsNullOrEmpty(weaponID))
        {
            return 0;
        }
        int needExp = DataManager.GetTable<TableWeapon>().GetCell<int>(weaponID, "needExp");

        return needExp;
    }

    //获取装备buff的计算方式
    static public int GetWeaponBuffFormula(string weaponID)
    {
        if (string.IsNullOrEmpty(weaponID))
        {
            return 0;
        }
        // Two-step lookup: the weapon row supplies buffId and the buff row supplies formula; the
        // description builders treat 1 as percentValue and any other value as fixedValue.
        int buffID = DataManager.GetTable<TableWeapon>().GetCell<int>(weaponID, "buffId");
        int formula = DataManager.GetTable<TableBuff>().GetCell<int>(buffID, "formula");

        return formula;
    }

    //获取装备buff的固定值
    static public float GetWeaponFixedValue(string weaponID)
    {

        if (string.IsNullOrEmpty(weaponID))
        {
            return 0.0f;
        }
        // Read straight from the weapon row without checking the buff's formula; the description
        // builders use this column when formula is not 1.
        float fixedValue = DataManager.GetTable<TableWeapon>().GetCell<float>(weaponID, "fixedValue");

        return fixedValue;
    }

    //获取装备buff的百分比
    static public float GetWeaponPercentValue(string weaponID)
    {
        if (string.IsNullOrEmpty(weaponID))
        {
            return 0.0f;
        }
        // Stored already as a percent, e.g. 12.5 for 12.5%, and returned unscaled.
        float percentValue = DataManager.GetTable<TableWeapon>().GetCell<float>(weaponID, "percentValue");

        return percentValue;
    }

    //获取装备功能类型
    static public FuncType GetWeaponFuncType(string weaponID)
    {
        if (string.IsNullOrEmpty(weaponID))
        {
            return FuncType.None;
        }
        // The stat type belongs to the buff, not the weapon row, so it is reached through buffId;
        // the int is cast without a range check, so an unknown number becomes an unnamed FuncType
        // value.
        int buffID = DataManager.GetTable<TableWeapon>().GetCell<int>(weaponID, "buffId");
        int tempType = DataManager.GetTable<TableBuff>().GetCell<int>(buffID, "buff_effect");

        return (FuncType)tempType;
    }

    //获取装备所作用对象的类型
    static public List<string> GetWeaponFuncTargets(string weaponID)
    {
        // Unlike GetWeaponAffectSoldiers, an empty id returns null rather than an empty list, so
        // callers have to check for null.
        if (string.IsNullOrEmpty(weaponID))
        {
            return null;
        }

        int buffID = DataManager.GetTable<TableWeapon>().GetCell<int>(weaponID, "buffId");
        object tempObject = DataManager.GetTable<TableBuff>().GetCell<object>(buffID, "affect");
        List<object> data = NewTableBase.ParseValue<List<object>>(tempObject);
        List<string> targets = new List<string>();
        foreach (var temp in  data )
        {
            // Every affect entry must be a string; the cast throws InvalidCastException otherwise.
            targets.Add((string)temp);
        }

        return targets;
    }

    //获取装备功能类型说明，如作用于骑兵等
    static public UseType GetWeaponUseType(string weaponID)
    {
        if (string.IsNullOrEmpty(weaponID))
        {
            return UseType.None;
        }
        // The type column is cast to UseType, the same enum WeaponUserData uses as the key of its
        // armed groups.
        int tempType = DataManager.GetTable<TableWeapon>().GetCell<int>(weaponID, "type");

        return (UseType)tempType;
    }

    //获取装备品质
    static public Quality GetWeaponQuality(string weaponID)
    {
        if (string.IsNullOrEmpty(weaponID))
        {
            return Quality.None;
        }
        // quanlity is read as a string here and parsed with Convert.ToInt32, while the description
        // code reads the same column as an int.
        string tempStringQuality = DataManager.GetTable<TableWeapon>().GetCell<string>(weaponID, "quanlity");

        return (Quality)Convert.ToInt32(tempStringQuality);
    }

    //获取装备等级
    static public int GetWeaponLevel(string weaponID)
    {
        if (string.IsNullOrEmpty(weaponID))
        {
            return -1;
        }
        // Level is the text after the last underscore, e.g. "x_12" gives 12; with no underscore
        // LastIndexOf returns -1 and the whole id is parsed.
        int temp = weaponID.LastIndexOf('_');
        string strLevel = weaponID.Substring(temp + 1);

        return Convert.ToInt32(strLevel);
    }

    //获取装备图标名称
    static public string GetWeaponIconName(string weaponID)
    {
        if (string.IsNullOrEmpty(weaponID))
        {
            // An empty id gets a fixed icon name so an empty slot still shows an image.
            return "xiexiapeijian";
        }

        return DataManager.GetTable<TableWeapon>().GetCell<string>(weaponID, "iconName");
    }

    //获取装备GameObject名称
    static public string GetWeaponGoName(Weapon weapon)
    {
        // GameObject names come from serverID, so two copies of the same config weapon get
        // different names; every weapon with an empty serverID shares
        // WeaponConst.NULL_WEAPON_NAME.
        return Weapon.IsNull(weapon) ? WeaponConst.NULL_WEAPON_NAME : weapon.serverID;
    }
    //获取装备所对应的兵种列表
    static public List<string> GetWeaponAffectSoldiers(Weapon weapon)
    {
        // Returns every entry of the buff's affect list as strings in a list built on each call; a
        // weapon whose serverID is empty yields an empty list, not null.
        List<string> types = new List<string>();
        if (Weapon.IsNull(weapon))
            return types;
        string weaponID = weapon.id;
        string desc = DataManager.GetTable<TableWeapon>().GetCell<string>(weaponID, "desc");
        int temp = DataManager.GetTable<TableWeapon>().GetCell<int>(weaponID, "quanlity");
        Quality quality = (Quality)temp;

        int buffID = DataManager.GetTable<TableWeapon>().GetCell<int>(weaponID, "buffId");
        FuncType funcType = (FuncType)DataManager.GetTable<TableBuff>().GetCell<int>(buffID, "buff_effect");
        int formula = DataManager.GetTable<TableBuff>().GetCell<int>(buffID, "formula");
        object tempObject = DataManager.GetTable<TableBuff>().GetCell<object>(buffID, "affect");
        List<object> data = NewTableBase.ParseValue<List<object>>(tempObject);

        foreach (var typeTemp in data)
        {
            types.Add((string)typeTemp);
        }

        return types;
    }

    //根据兵种类型或者建筑类型获取装备提供的buff描述信息,和一个具体兵种或者建筑相关的score
    static public string GetWeaponInfoFromSoldierTypeOrBuildingType(string type, ref int score)
    {
        string openDesc = string.Empty;

        // Only armed weapons are read, across every UseType group, so library weapons never add
        // text or score.
        var usedTable = WeaponSystem.GetWeaponUserData().GetArmedWeaponTable();

        foreach (var armed in usedTable.Values)
        {
            foreach (var weapon in armed.Values)
            {
                string weaponID = weapon.id;

                if(string.IsNullOrEmpty(weaponID))
                {
                    continue;
                }
                // The level comes from the id through UtilString.GetLevelFromId, not from
                // weapon.level.
                int level = UtilString.GetLevelFromId(weaponID);
                string desc = DataManager.GetTable<TableWeapon>().GetCell<string>(weaponID, "desc");
                int temp = DataManager.GetTable<TableWeapon>().GetCell<int>(weaponID, "quanlity");
                Quality quality = (Quality)temp;

                int buffID = DataManager.GetTable<TableWeapon>().GetCell<int>(weaponID, "buffId");
                FuncType funcType = (FuncType)DataManager.GetTable<TableBuff>().GetCell<int>(buffID, "buff_effect");
                int formula = DataManager.GetTable<TableBuff>().GetCell<int>(buffID, "formula");
                object tempObject = DataManager.GetTable<TableBuff>().GetCell<object>(buffID, "affect");
                List<object> data = NewTableBase.ParseValue<List<object>>(tempObject);

                // Only the first affect entry is compared with type, so a weapon that lists type
                // later in affect is skipped.
                string affectType = (string)data[0];

                if (type != affectType)
                {
                    continue;
                }
                string propertyID = UtilString.GetIdFromTypeLevel(affectType, 1);
                string propertyName = ArmyNatureInfo.GetName(propertyID);

                if (string.IsNullOrEmpty(propertyName))
                {
                    propertyName = FightBuildingDataInfo.GetString(propertyID, "Name");
                }

                // The score key is built from the quality number and the id's level. score is
                // added to through ref and never reset here, so the caller sets the start, e.g. 0
                // plus two matching weapons scoring 40 and 60 leaves 100.
                string tempWeaponID = UtilString.GetIdFromTypeLevel(Convert.ToString((int)quality), level);
                score += Convert.ToInt32(WeaponScoreData.GetValueByKey(tempWeaponID, "score"));


                if (formula == 1)
                {
                    float value = DataManager.GetTable<TableWeapon>().GetCell<float>(weaponID, "percentValue");

                    UtilLog.LogDebug("persent value:" + weapon.id + "," + value);

                    // percentValue is already a percent, as WeaponModel applies it (x 0.01). For
                    // example 12.5 becomes "12.5%".
                    string strValue = string.Format("{0:F1}%", value);


                    if (funcType == FuncType.AttackRance)
                    {
                        // Each bonus is a coloured label followed by the value in a white tag; a
                        // funcType outside the seven handled adds only the trailing newline.
                        openDesc = openDesc +"[00f6ff]增加射程：[-]" +"[FFFFFF]" + strValue + "[-]";
                    }
                    else if (funcType == WeaponDataStructure.FuncType.Attack)
                    {
                        openDesc = openDesc + "[00f6ff]增加攻击力：[-]" + "[FFFFFF]" + strValue + "[-]";
                    }
                    else if (funcType == WeaponDataStructure.FuncType.Defense)
                    {
                        openDesc = openDesc + "[00f6ff]增加防御：[-]" + "[FFFFFF]" + strValue + "[-]";
                    }
                    else if (funcType == WeaponDataStructure.FuncType.Life)
                    {
                        openDesc = openDesc + "[00f6ff]增加生命值：[-]" + "[FFFFFF]" + strValue + "[-]";
                    }
                    else if (funcType == WeaponDataStructure.FuncType.AttackSpeed)
                    {
                        openDesc = openDesc + "[00f6ff]增加攻击速度：[-]" + "[FFFFFF]" + strValue + "[-]";
                    }
                    else if (funcType == WeaponDataStructure.FuncType.MoveSpeed)
                    {
                        openDesc = openDesc + "[00f6ff]增加移动速度：[-]" + "[FFFFFF]" + strValue + "[-]";
                    }
                    else if (funcType == WeaponDataStructure.FuncType.AOEAttack)
                    {
                        openDesc = openDesc + "[00f6ff]增加AOE伤害：[-]" + "[FFFFFF]" + strValue + "[-]";
                    }
                }
                else
                {
                    float value = DataManager.GetTable<TableWeapon>().GetCell<float>(weaponID, "fixedValue");

                    UtilLog.LogDebug("FIXED VALUE:" + weapon.id + "," + value);

                    // Fixed values keep three decimals with no percent sign, e.g. 2.5 becomes
                    // "2.500".
                    string strValue = string.Format("{0:F3}", value);

                    if (funcType == WeaponDataStructure.FuncType.AttackRance)
                    {
                        openDesc = openDesc + "[00f6ff]增加射程：[-]" + "[FFFFFF]" + strValue + "[-]";
                    }
                    else if (funcType == WeaponDataStructure.FuncType.Attack)
                    {
                        openDesc = openDesc + "[00f6ff]增加攻击力：[-]" + "[FFFFFF]" + strValue + "[-]";
                    }
                    else if (funcType == WeaponDataStructure.FuncType.Defense)
                    {
                        openDesc = openDesc + "[00f6ff]增加防御：[-]" + "[FFFFFF]" + strValue + "[-]";
                    }
                    else if (funcType == WeaponDataStructure.FuncType.Life)
                    {
                        openDesc = openDesc + "[00f6ff]增加生命值：[-]" + "[FFFFFF]" + strValue + "[-]";
                    }
                    else if (funcType == WeaponDataStructure.FuncType.AttackSpeed)
                    {
                        openDesc = openDesc + "[00f6ff]增加攻击速度：[-]" + "[FFFFFF]" + strValue + "[-]";
                    }
                    else if (funcType == WeaponDataStructure.FuncType.MoveSpeed)
                    {
                        openDesc = openDesc + "[00f6ff]增加移动速度：[-]" + "[FFFFFF]" + strValue + "[-]";
                    }
                    else if (funcType == WeaponDataStructure.FuncType.AOEAttack)
                    {
                        openDesc = openDesc + "[00f6ff]增加AOE伤害：[-]" + "[FFFFFF]" + strValue + "[-]";
                    }
                }

                // Every matching weapon ends with a newline, the last one included; with no match
                // the result is an empty string.
                openDesc += "\n";
            }
        }


        return openDesc;
    }

}

public class WeaponConst
{
    /// <summary>
    /// Name that GetWeaponGoName returns for any weapon whose serverID is empty.
    /// </summary>
    public const string NULL_WEAPON_NAME = "_NULL_WEAPON";
}
