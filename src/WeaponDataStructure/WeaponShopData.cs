/*
 * Holds client-side shop state: the refresh cooldown and the offered weapons keyed by their order
 * in the server list. UpdateData rebuilds either part from a server dictionary, while
 * UpdateWeaponStatus and ClearCDTime apply result lists whose first element is a result code, 1
 * meaning success.
 */
using System;
using System.Collections.Generic;

namespace WeaponDataStructure
{
    public class WeaponShopData
    {
        private int cdTime;
        private Dictionary<int, ShopWeapon> weaponData;

        public WeaponShopData()
        {
            cdTime = 0;
            weaponData = new Dictionary<int, ShopWeapon>();
        }

        public int CDTime
        {
            get
            {
                return cdTime;
            }
            set
            {
                cdTime = value;
            }
        }

        public Dictionary<int, ShopWeapon> WeaponData
        {
            get
            {
                return weaponData;
            }
            set
            {
                weaponData = value;
            }
        }

        public void UpdateData(Dictionary<string, object> allData)
        {
            if (allData.ContainsKey("weapons"))
            {
                // A weapons key replaces the whole table; each entry is a list of id, status and
                // price, with numbers arriving as Int64, keyed 0, 1, 2 in list order.
                weaponData = new Dictionary<int, ShopWeapon>();
                List<object> weapons = allData["weapons"] as List<object>;

                for (int i = 0; i < weapons.Count; ++i)
                {
                    // This local shadows the field, which is why the Add goes through
                    // this.weaponData.
                    List<object> weaponData = weapons[i] as List<object>;

                    ShopWeapon data = new ShopWeapon();
                    data.id = (string)weaponData[0];
                    data.status = (int)(Int64)weaponData[1];
                    data.price = (int)(Int64)weaponData[2];

                    this.weaponData.Add(i, data);
                }
            }

            if (allData.ContainsKey("freshCDTime"))
            {
                cdTime = Convert.ToInt32(allData["freshCDTime"]);
            }
        }

        public ShopWeapon UpdateWeaponStatus(List<object> allData)
        {
            int result = Convert.ToInt32(allData[0]);
            if (result == 1)
            {
                string tempServerID = (string)allData[1];
                // The loop reads keys 0 to Count-1, relying on the index keys UpdateData creates;
                // the first offer whose id equals allData[1] gets status 1 and is written back
                // before being returned.
                for (int i = 0; i < weaponData.Count; i++)
                {
                    ShopWeapon weapon = weaponData[i];
                    if (weapon.id == tempServerID)
                    {
                        weapon.status = 1;

                        weaponData[i] = weapon;

                        return weapon;
                    }
                }
            }
            else
            {
                UtilLog.LogError("Update Shop Weapon Fail");
            }
            // ShopWeapon.Null comes back on a failed result or when no offer matches.
            return ShopWeapon.Null;
        }

        public void ClearCDTime(List<object> allData)
        {
            int result = Convert.ToInt32(allData[0]);
            if (result == 1)
            {
                cdTime = 0;
            }
            else
            {
                UtilLog.LogError("ClearCDTime Fail");
            }
        }
    }
}
