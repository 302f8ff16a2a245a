// Stand-in of the game server's armoury (WeaponSystem): the weapon shop, the player's weapons, their
// strengthening, arming (slots by use type), taking off and breaking down. Replies are built from the
// account's state and the request.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
    public partial class Account
    {
        /// <summary>Galaxy coins the shop takes, and the development points strengthening spends.</summary>
        public long WeaponMoney = 500;
        public long ArmsExp = 200;
        public long BuildExp = 200;
        /// <summary>Server id → [weapon type ("w1"), level, slot armed in (0: in the warehouse)].</summary>
        public Dictionary<string, object[]> Weapons = new Dictionary<string, object[]>();
        /// <summary>The shop's goods [weapon id, bought (0/1), price] and when its refresh cooldown ends.</summary>
        public List<object[]> WeaponShop;
        public DateTime WeaponShopCd = DateTime.Now;
        public int NextWeapon = 1;
        public int WeaponShopRefresh;
    }

    public partial class GameServer
    {
        /// <summary>The shop's goods: weapon ids of the client's Weapon table, priced by their quality.</summary>
        static readonly string[] WeaponGoods = { "w1_01", "w2_01", "w3_01", "w1_02", "w2_02", "w3_02" };
        static readonly Dictionary<string, int> WeaponType = new Dictionary<string, int> { { "w1", 1 }, { "w2", 2 }, { "w3", 4 } };
        /// <summary>needExp of the Weapon table by level: strengthening to level n costs needExp(n) - needExp(n-1).</summary>
        static readonly int[] WeaponNeedExp = { 0, 100, 200, 300 };

        /// <summary>Five goods, the list turned on by one at each refresh.</summary>
        static List<object[]> NewWeaponGoods(int refresh)
        {
            return WeaponGoods.Skip(refresh % WeaponGoods.Length).Concat(WeaponGoods).Take(5)
                .Select(id => new object[] { id, 0, 50 * int.Parse(id.Substring(1, 1)) * int.Parse(id.Substring(3)) }).ToList();
        }

        static Dictionary<string, object> WeaponUserData(Account account)
        {
            return new Dictionary<string, object>
            {
                { "max_unused_weapon", 20 }, { "arms_exp", account.ArmsExp }, { "build_exp", account.BuildExp },
                { "unused", account.Weapons.Where(w => (int)w.Value[2] == 0).ToDictionary(w => w.Key, w => (object)Weapon(w.Value)) },
                { "used", account.Weapons.Where(w => (int)w.Value[2] != 0).GroupBy(w => WeaponType[(string)w.Value[0]].ToString())
                    .ToDictionary(g => g.Key, g => (object)g.ToDictionary(w => w.Key, w => (object)Weapon(w.Value))) },
            };
        }

        static Dictionary<string, object> Weapon(object[] weapon)
        {
            return new Dictionary<string, object> { { "id", weapon[0] }, { "level", weapon[1] }, { "exp", 0 }, { "pos", weapon[2] } };
        }

        void RegisterWeapons()
        {
            // 2305 → 2305 [weapons and points], 2302 [galaxy coins]
            handlers[2305] = (account, data, replies) =>
            {
                replies.Add(new object[] { 2305, new object[] { WeaponUserData(account) } });
                replies.Add(new object[] { 2302, new object[] { account.WeaponMoney } });
            };
            // 2301 [0 shop / 1 new goods] → 2301 [{weapons [[id, status, price]], freshCDTime}]; new goods add 10 minutes to the cooldown
            handlers[2301] = (account, data, replies) =>
            {
                if (account.WeaponShop == null || data[0].GetInt32() == 1)
                {
                    account.WeaponShop = NewWeaponGoods(account.WeaponShop == null ? 0 : ++account.WeaponShopRefresh);
                    if (data[0].GetInt32() == 1)
                        account.WeaponShopCd = (account.WeaponShopCd > DateTime.Now ? account.WeaponShopCd : DateTime.Now).AddMinutes(10);
                }
                replies.Add(new object[] { 2301, new object[] { new Dictionary<string, object>
                {
                    { "weapons", account.WeaponShop }, { "freshCDTime", Math.Max(0, (int)(account.WeaponShopCd - DateTime.Now).TotalSeconds) },
                } } });
            };
            // 2303 [weapon id] → 2303 [result, weapon id], 2310 [{add_unused}], 2302 [coins]; coins short are paid with gold, ten a coin
            handlers[2303] = (account, data, replies) =>
            {
                string id = data[0].GetString();
                object[] goods = account.WeaponShop == null ? null : account.WeaponShop.FirstOrDefault(g => (string)g[0] == id && (int)g[1] == 0);
                long gold = goods == null ? 0 : Math.Max(0, (int)goods[2] - account.WeaponMoney) * 10;
                if (goods == null || account.Resources["gold"] < gold)
                {
                    replies.Add(new object[] { 2303, new object[] { 0, id } });
                    return;
                }
                account.Resources["gold"] -= gold;
                account.WeaponMoney = Math.Max(0, account.WeaponMoney - (int)goods[2]);
                goods[1] = 1;
                string serverId = account.Uid + "_w" + account.NextWeapon++;
                account.Weapons[serverId] = new object[] { id.Substring(0, 2), int.Parse(id.Substring(3)), 0 };
                replies.Add(new object[] { 2303, new object[] { 1, id } });
                replies.Add(new object[] { 2310, new object[] { new Dictionary<string, object>
                    { { "add_unused", new Dictionary<string, object> { { serverId, Weapon(account.Weapons[serverId]) } } } } } });
                replies.Add(new object[] { 2302, new object[] { account.WeaponMoney } });
            };
            // 2304 [gold] → 2304 [result]: the cooldown cleared for gold
            handlers[2304] = (account, data, replies) =>
            {
                int gold = data[0].GetInt32();
                bool paid = gold >= 0 && account.Resources["gold"] >= gold;
                if (paid)
                {
                    account.Resources["gold"] -= gold;
                    account.WeaponShopCd = DateTime.Now;
                }
                replies.Add(new object[] { 2304, new object[] { paid ? 1 : 0 } });
            };
            // 2306 [server id, slot] → 2306 [{status, add_used [use type, server id, slot], sub_used [the slot's former weapon]}]
            handlers[2306] = (account, data, replies) =>
            {
                string serverId = data[0].GetString();
                int pos = data[1].GetInt32();
                Dictionary<string, object> result = new Dictionary<string, object> { { "status", 0 } };
                object[] weapon;
                if (account.Weapons.TryGetValue(serverId, out weapon) && (int)weapon[2] == 0 && pos > 0)
                {
                    int useType = WeaponType[(string)weapon[0]];
                    KeyValuePair<string, object[]> old = account.Weapons.FirstOrDefault(w => (int)w.Value[2] == pos && WeaponType[(string)w.Value[0]] == useType);
                    if (old.Value != null)
                    {
                        old.Value[2] = 0;
                        result["sub_used"] = new object[] { old.Key };
                    }
                    weapon[2] = pos;
                    result["status"] = 1;
                    result["add_used"] = new object[] { useType, serverId, pos };
                }
                replies.Add(new object[] { 2306, new object[] { result } });
            };
            // 2307 [server id, slot] → 2307 [{status, sub_used [use type, server id, slot]}]: back to the warehouse
            handlers[2307] = (account, data, replies) =>
            {
                string serverId = data[0].GetString();
                object[] weapon;
                bool done = account.Weapons.TryGetValue(serverId, out weapon) && (int)weapon[2] != 0;
                Dictionary<string, object> result = new Dictionary<string, object> { { "status", done ? 1 : 0 } };
                if (done)
                {
                    result["sub_used"] = new object[] { WeaponType[(string)weapon[0]], serverId, weapon[2] };
                    weapon[2] = 0;
                }
                replies.Add(new object[] { 2307, new object[] { result } });
            };
            // 2308 [[server ids]] → 2308 [{status, arms_exp, build_exp, sub_unused [server ids]}]: each weapon gives back the
            // points its level needs (the Weapon table's needExp), building weapons to build_exp
            handlers[2308] = (account, data, replies) =>
            {
                List<string> ids = data[0].EnumerateArray().Select(e => e.GetString()).Where(account.Weapons.ContainsKey).Distinct().ToList();
                foreach (string id in ids)
                {
                    object[] weapon = account.Weapons[id];
                    if (WeaponType[(string)weapon[0]] == 4)
                        account.BuildExp += WeaponNeedExp[(int)weapon[1]];
                    else
                        account.ArmsExp += WeaponNeedExp[(int)weapon[1]];
                    account.Weapons.Remove(id);
                }
                replies.Add(new object[] { 2308, new object[] { new Dictionary<string, object>
                {
                    { "status", ids.Count > 0 ? 1 : 0 }, { "arms_exp", account.ArmsExp }, { "build_exp", account.BuildExp }, { "sub_unused", ids },
                } } });
            };
            // 2309 [server id] → 2309 [{status, strength, arms_exp, build_exp}]: a level up for the points its next level needs
            handlers[2309] = (account, data, replies) =>
            {
                string serverId = data[0].GetString();
                object[] weapon;
                bool done = false;
                if (account.Weapons.TryGetValue(serverId, out weapon) && (int)weapon[1] + 1 < WeaponNeedExp.Length)
                {
                    int cost = WeaponNeedExp[(int)weapon[1] + 1] - WeaponNeedExp[(int)weapon[1]];
                    bool building = WeaponType[(string)weapon[0]] == 4;
                    done = (building ? account.BuildExp : account.ArmsExp) >= cost;
                    if (done && building)
                        account.BuildExp -= cost;
                    else if (done)
                        account.ArmsExp -= cost;
                    if (done)
                        weapon[1] = (int)weapon[1] + 1;
                }
                replies.Add(new object[] { 2309, new object[] { new Dictionary<string, object>
                {
                    { "status", done ? 1 : 0 }, { "strength", serverId }, { "arms_exp", account.ArmsExp }, { "build_exp", account.BuildExp },
                } } });
            };
        }
    }
}
