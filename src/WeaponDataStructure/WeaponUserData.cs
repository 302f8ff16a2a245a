/*
 * Holds the player's weapon inventory as parsed from server data and keeps it current as add,
 * equip, unequip, strengthen and break-down replies arrive. Unequipped weapons sit in a library
 * keyed by serverID, and equipped ones sit in per-UseType groups that are also keyed by serverID.
 * The move methods take an entry out of one table when they put it into the other. UpdateData
 * rebuilds both tables from a full snapshot, while the UpdateWeaponOn methods change single
 * entries, most of them only when the reply's status equals 1. Weapon is a struct, so each change
 * to a stored weapon must be written back into its dictionary.
 */
using System;
using System.Collections.Generic;




namespace WeaponDataStructure
{
    //数据存储的基本结构
    public struct Weapon
    {
        /// <summary>
        /// serverID identifies one player copy and is the dictionary key everywhere; id is the
        /// config id built from a type and the level, and is what TableWeapon lookups use.
        /// </summary>
        public string serverID;
        public string id;
        public int level;
        public int exp;
        /// <summary>
        /// Slot within a UseType group, matched by FindWeaponByPos.
        /// </summary>
        public int pos;

        /// <summary>
        /// Emptiness is judged by serverID alone, so default(Weapon) and Weapon.Null both count as
        /// null even when id is set.
        /// </summary>
        static public bool IsNull(Weapon weapon)
        {
            return string.IsNullOrEmpty(weapon.serverID);
        }

        /// <summary>
        /// Returns a fresh value on each call; its serverID is empty, which IsNull treats the same
        /// as a null serverID.
        /// </summary>
        static public Weapon Null
        {
            get
            {
                return new Weapon
                {
                    serverID = string.Empty
                };
            }
        }
    }

    //商店用武器结构
    public struct ShopWeapon
    {
        public string id;
        public int status;
        public int price;

        /// <summary>
        /// Shop entries carry no serverID, so emptiness is judged by id.
        /// </summary>
        static public bool IsNull(ShopWeapon weapon)
        {
            return string.IsNullOrEmpty(weapon.id);
        }

        static public ShopWeapon Null
        {
            get
            {
                return new ShopWeapon
                {
                    id = string.Empty
                };
            }
        }
    }

    public class WeaponUserData
    {
        /// <summary>
        /// money changes only in UpdateMoneyData; maxLibSize comes from UpdateData, and the two exp
        /// totals from UpdateData and the strengthen and break-down replies.
        /// </summary>
        int money;
        int maxLibSize;
        int armsStrengthExp;
        int buildStrengthExp;
        /// <summary>
        /// Unequipped weapons keyed by serverID.
        /// </summary>
        private Dictionary<string, Weapon> libWeaponTable;
        /// <summary>
        /// Equipped weapons grouped by UseType, each group keyed by serverID; a group can exist and
        /// be empty.
        /// </summary>
        private Dictionary<UseType, Dictionary<string, Weapon>> armedWeaponTable;


        public WeaponUserData()
        {
            this.money = 0;
            this.maxLibSize = 0;
            libWeaponTable = new Dictionary<string, Weapon>();
            armedWeaponTable = new Dictionary<UseType, Dictionary<string, Weapon>>();
        }

        public int GetMoney()
        {
            return money;
        }

        public int GetMaxLibSize()
        {
            return maxLibSize;
        }

        /// <summary>
        /// Free library slots, e.g. a max of 50 with 48 stored gives 2; nothing clamps the result,
        /// so it turns negative when the count exceeds the max.
        /// </summary>
        public int GetRestLibSize()
        {
            return GetMaxLibSize() - GetLibWeaponCount();
        }

        public int GetArmsStrengthExp()
        {
            return armsStrengthExp;
        }

        public int GetBuildStrengthExp()
        {
            return buildStrengthExp;
        }

        /// <summary>
        /// Returns the live dictionary, not a copy; UpdateData clears and refills this same
        /// instance, so a held reference sees later refreshes.
        /// </summary>
        public Dictionary<string, Weapon> GetLibWeaponTable()
        {
            return libWeaponTable;
        }

        public Dictionary<UseType, Dictionary<string, Weapon>> GetArmedWeaponTable()
        {
            return armedWeaponTable;
        }

        public int GetLibWeaponCount()
        {
            return libWeaponTable.Count;
        }

        /// <summary>
        /// Counts UseType groups, not weapons, and an empty group still counts.
        /// </summary>
        public int GetArmedWeaponCount()
        {
            return armedWeaponTable.Count;
        }

        /// <summary>
        /// A missing group yields a new empty dictionary that is not stored, so adding to it does
        /// not change this data.
        /// </summary>
        public Dictionary<string, Weapon> GetArmedWeapons(UseType useType)
        {
            if (!armedWeaponTable.ContainsKey(useType))
            {
                return new Dictionary<string, Weapon>();
            }
 
            return armedWeaponTable[useType];
        }

        public Weapon FindWeaponByPos(UseType useType,int pos)
        {
            // GetValueOrDefault gives null for a missing group. The first weapon in enumeration
            // order whose pos matches is returned, or Weapon.Null when none does.
            var armedTable = armedWeaponTable.GetValueOrDefault(useType);
            if (armedTable == null)
                return Weapon.Null;

            
            foreach (var item in armedTable)
            {
                var weapon = item.Value;
                if (weapon.pos==pos)
                    return item.Value;
            }
            return Weapon.Null;
        }

        public Weapon FindWeaponByServerId(string serverId)
        {
            Weapon weapon = Weapon.Null;
            // On a miss TryGetValue leaves default(Weapon), which IsNull treats as empty, so the
            // armed groups are searched next and the first group holding the key wins. A full miss
            // returns default(Weapon) rather than Weapon.Null, and IsNull treats the two alike.
            libWeaponTable.TryGetValue(serverId, out weapon);

            if (Weapon.IsNull(weapon))
            {
                foreach (var iter in armedWeaponTable)
                {
                    iter.Value.TryGetValue(serverId, out weapon);
                    if (!Weapon.IsNull(weapon))
                        break;
                }
            }

            return weapon;
        }

        /// <summary>
        /// Missing keys leave fields at their defaults. level is read before id because the id is
        /// built from the type in data["id"] and that level, so without a level entry the id is
        /// built with level 0.
        /// </summary>
        Weapon ParseOneWeapon(string serverID,Dictionary<string, object> data)
        {
            Weapon weapon;
            weapon = new Weapon();
            weapon.serverID = serverID;

            if (data.ContainsKey("exp"))
            {
                weapon.exp = Convert.ToInt32(data["exp"]);
            }

            if(data.ContainsKey("level"))
            {
                weapon.level = Convert.ToInt32(data["level"]);
            }

            if(data.ContainsKey("id"))
            {
                weapon.id = UtilString.GetIdFromTypeLevel((string)data["id"],weapon.level);
            }

            if (data.ContainsKey("pos"))
                weapon.pos = Convert.ToInt32(data["pos"]);

            return weapon;
        }

        /// <summary>
        /// Scalar fields change only when their key is present; the weapon tables are always
        /// rebuilt.
        /// </summary>
        public void UpdateData(Dictionary<string, object> allData)
        {
            //解析arms相关的所有数据,存放在libWeaponTable和armWeaponTable中，如果为装配在兵时，
            //放入libWeaponTable中，如果装备在兵种上时，放入armWeaponTable中,每次重新赋值
            if (allData.ContainsKey("max_unused_weapon"))
            {
                maxLibSize = Convert.ToInt32(allData["max_unused_weapon"]);
            }

            if (allData.ContainsKey("arms_exp"))
            {
                armsStrengthExp = Convert.ToInt32(allData["arms_exp"]);
            }

            if (allData.ContainsKey("build_exp"))
            {
                buildStrengthExp = Convert.ToInt32(allData["build_exp"]);
            }

            //到解析未佩戴的装备
            Dictionary<string, object> unUsedTable = new Dictionary<string, object>();

            // An absent unused or used section becomes an empty table, so the clear below empties
            // the matching store.
            if (allData.ContainsKey("unused"))
            {
                 unUsedTable = (Dictionary<string, object>)allData["unused"];
            }

            Dictionary<string, object> usedTable = new Dictionary<string, object>();
            if (allData.ContainsKey("used"))
            {
                usedTable = (Dictionary<string, object>)allData["used"];
            }

            // Clear rather than a new dictionary keeps the instances that the getters have handed
            // out.
            libWeaponTable.Clear();
            foreach (var item in unUsedTable)
            {
                Dictionary<string, object> temp = (Dictionary<string, object>)item.Value;
                libWeaponTable[item.Key] = ParseOneWeapon(item.Key, temp);
            }

            //解析已佩戴的装备
            armedWeaponTable.Clear();

            foreach (var value in usedTable)
            {
                // used is keyed by the UseType number as text, e.g. "2" becomes (UseType)2; each
                // value maps serverID to weapon data.
                UseType useType = (UseType)Convert.ToInt32(value.Key);
                Dictionary<string, object> tempValue = (Dictionary<string, object>)value.Value;
                Dictionary<string, Weapon> weaponTable;

                if (!armedWeaponTable.ContainsKey(useType))
                {
                    weaponTable = new Dictionary<string, Weapon>();
                    armedWeaponTable[useType] = weaponTable;
                }
                else
                {
                    weaponTable = armedWeaponTable[useType];
                }

                foreach (var equip in tempValue)
                {
                    Dictionary<string, object> tempEquip = (Dictionary<string, object>)equip.Value;
                    weaponTable[equip.Key] = ParseOneWeapon(equip.Key, tempEquip);
                }
            }
        }

        public void UpdateMoneyData(List<object> allData)
        {
            // Only the first element is read, and an empty list leaves money unchanged.
            if (allData.Count > 0)
                money = Convert.ToInt32(allData[0]);
        }

        public void UpdateWeaponOnAdd(Dictionary<string, object> allData)
        {
            if(allData.ContainsKey("add_unused")==true)
            {
                Dictionary<string, object> added = (Dictionary<string, object>)allData["add_unused"];
                foreach (var item in added)
                {
                    Weapon weaponTemp = ParseOneWeapon(item.Key, (Dictionary<string, object>)item.Value);

                    // Dictionary.Add throws ArgumentException when the serverID is already in the
                    // library.
                    libWeaponTable.Add(item.Key, weaponTemp);
                }
            }

        }

        public void UpdateWeaponOnPutOn(Dictionary<string, object> allData)
        {
            // status must be present, or the indexer throws KeyNotFoundException; only 1 applies
            // the change, and anything else only logs.
            int status = Convert.ToInt32(allData["status"]);

            if (status == 1)
            {
                if (allData.ContainsKey("add_used") == true)
                {
                    // add_used is [useType, serverID, pos] of the weapon being put on; its group
                    // is created when missing.
                    List<object> addUsed = (List<object>)allData["add_used"];

                    int tempInt = Convert.ToInt32(addUsed[0]);
                    UseType tempUseType = (UseType)(tempInt);

                    Dictionary<string, Weapon> dicWeapon;

                    if (armedWeaponTable.ContainsKey(tempUseType))
                    {
                        dicWeapon = armedWeaponTable[tempUseType];
                    }
                    else
                    {
                        dicWeapon = new Dictionary<string, Weapon>();
                        armedWeaponTable[tempUseType] = dicWeapon;

                    }

                    if (allData.ContainsKey("sub_used") == true)
                    {
                        // Here sub_used[0] is the serverID of the weapon displaced from that
                        // group, whereas the take-off reply starts sub_used with the use type. The
                        // displaced weapon returns to the library, keeping its old pos, before the
                        // new weapon moves in.
                        List<object> subUsed = (List<object>)allData["sub_used"];
                        string tempIDSub = Convert.ToString(subUsed[0]); 
                        if (dicWeapon.ContainsKey(tempIDSub))
                        {
                            libWeaponTable.Add(tempIDSub, dicWeapon[tempIDSub]);
                            dicWeapon.Remove(tempIDSub);
                        }
                    }

                    string tempID = Convert.ToString(addUsed[1]);
                    int tempPos = Convert.ToInt32(addUsed[2]);

                    // The new weapon moves only if it is in the library; pos is set on the local
                    // copy before Add because Weapon is a struct, and Add throws if the group
                    // already holds that serverID.
                    if (libWeaponTable.ContainsKey(tempID))
                    {
                        Weapon tempWeapon = libWeaponTable[tempID];
                        tempWeapon.pos = tempPos;
                        dicWeapon.Add(tempID, tempWeapon);
                        libWeaponTable.Remove(tempID);
                    }
                }


            }
            else
            {
                UtilLog.LogError("Put on Weapon Fail");
            }
        }

        public void UpdateWeaponOnTakeOff(Dictionary<string, object> allData)
        {
            int status = Convert.ToInt32(allData["status"]);

            if (status == 1)
            {

                if (allData.ContainsKey("sub_used") == true)
                {
                    List<object> tempData = (List<object>)allData["sub_used"];
                    // sub_used here is [useType, serverID, pos].
                    int tempType = Convert.ToInt32(tempData[0]);
                    string id = Convert.ToString(tempData[1]);
                    int pos = Convert.ToInt32(tempData[2]);
                    UseType tempUseType = (UseType)tempType;
                    Dictionary<string, Weapon> dicWeapon;

                    if (armedWeaponTable.ContainsKey(tempUseType))
                    {
                        dicWeapon = armedWeaponTable[tempUseType];
                    }
                    else
                    {
                        dicWeapon = new Dictionary<string, Weapon>();
                        armedWeaponTable[tempUseType] = dicWeapon;
                    }

                    // A weapon not in that group leaves both tables unchanged, though a missing
                    // group is still created empty.
                    if (dicWeapon.ContainsKey(id))
                    {
                        libWeaponTable.Add(id, dicWeapon[id]);
                        dicWeapon.Remove(id);
                    }
                }
            }
            else
            {
                UtilLog.LogError("Take off Weapon Fail");
            }
        }

        public void UpdateWeaponOnStrengthen(Dictionary<string, object> allData)
        {
            int status = Convert.ToInt32(allData["status"]);

            if (status == 1)
            {
                // A successful reply without a strength key changes nothing and logs nothing.
                if(allData.ContainsKey("strength") == true)
                {
                    string strengthID = Convert.ToString(allData["strength"]);
                    Weapon weapon = Weapon.Null;
                    UseType useType = UseType.None;
                    // Search the library first, then each armed group; useType stays None for a
                    // library weapon and selects below which table gets the updated copy.
                    libWeaponTable.TryGetValue(strengthID, out weapon);

                    if (Weapon.IsNull(weapon))
                    {
                        foreach (var iter in armedWeaponTable)
                        {
                            iter.Value.TryGetValue(strengthID, out weapon);
                            if (!Weapon.IsNull(weapon))
                            {
                                useType = iter.Key;
                                break;
                            }
                        }
                    }

                    if (!Weapon.IsNull(weapon))
                    {
                        // Weapon is a struct, so the raised level and rebuilt id reach storage
                        // only through the assignment below. The id is rebuilt from the text
                        // before the first underscore, e.g. an id "A_3" at level 3 passes "A" and
                        // 4 to GetIdFromTypeLevel.
                        weapon.level += 1;
                        weapon.id = UtilString.GetIdFromTypeLevel(weapon.id.Split('_')[0], weapon.level);

                        if (useType == UseType.None)
                        {
                            libWeaponTable[strengthID] = weapon;
                        }
                        else
                        {
                            armedWeaponTable[useType][strengthID] = weapon;
                        }

                        // A successful reply must carry arms_exp and build_exp, or the indexer
                        // throws.
                        armsStrengthExp = Convert.ToInt32(allData["arms_exp"]);
                        buildStrengthExp = Convert.ToInt32(allData["build_exp"]);
                    }
                    else
                    {
                        UtilLog.LogError("Strength Weapon Fail");
                    }


                }
               
            }
            else
            {
                UtilLog.LogError("Strength Weapon Fail");
            }
        }

        public void UpdateWeaponOnBreakDown(Dictionary<string, object> allData)
        {
            int status = Convert.ToInt32(allData["status"]);

            if (status == 1)
            {

                 // The exp totals are updated before removal, from keys that must be present.
                 armsStrengthExp = Convert.ToInt32(allData["arms_exp"]);

                 buildStrengthExp = Convert.ToInt32(allData["build_exp"]);


                 //判定那些需要销毁，有的必要查找两个表
                 List<object> unUsedIDS = (List<object>)allData["sub_unused"];

                 // foreach casts each object to string, so a non-string entry throws
                 // InvalidCastException. Each serverID is removed from the library if it is there,
                 // otherwise from every armed group holding it, and unknown ids are ignored.
                 foreach (string unituserID in unUsedIDS)
                 {
                     if (libWeaponTable.ContainsKey(unituserID))
                     {
                         libWeaponTable.Remove(unituserID);
                     }
                     else
                     {
                         foreach (var iter in armedWeaponTable)
                         {
                             if (iter.Value.ContainsKey(unituserID))
                             {
                                 iter.Value.Remove(unituserID);
                             }
                         }
                     }
                 }
            }
            else
            {
                UtilLog.LogError("BreakDown Weapon Fail");
            }
        }
    }
}
