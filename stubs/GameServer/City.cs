// Stand-in of the game server's city jobs: build, upgrade (cancel, finish with gold, free finish,
// speed-up panel), move, collect and debris removal. Replies are built from the account's buildings and resources; costs,
// times and production follow the game's Build table in its plainest form (see CostOf/Produce).
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace GameServerStandIn
{
    public partial class Account
    {
        /// <summary>Building uid -> [start, seconds] of the construction or upgrade under way.</summary>
        public Dictionary<string, long[]> Works = new Dictionary<string, long[]>();
        /// <summary>Building uid -> when its resources were last collected.</summary>
        public Dictionary<string, long> LastCollect = new Dictionary<string, long>();
        public int BuildingNo = 1;
        /// <summary>Debris piles of a new city: id -> [type, x, z, removal start (0 = idle)].</summary>
        public Dictionary<string, long[]> Debris = new Dictionary<string, long[]>
        {
            { "d1", new long[] { 1, 40, 5, 0 } }, { "d2", new long[] { 2, 48, 28, 0 } }, { "d3", new long[] { 3, 2, 30, 0 } },
        };

        public Building FindBuilding(string uid)
        {
            return Buildings.Find(b => b.Uid == uid);
        }
    }

    public partial class GameServer
    {
        /// <summary>Level-1 cost [cash, mine, gold, dark] of a type; level L costs L times as much.</summary>
        static readonly Dictionary<string, int[]> BaseCost = new Dictionary<string, int[]>
        {
            { "b1022", new[] { 0, 100, 0, 0 } }, { "b1002", new[] { 100, 0, 0, 0 } }, { "b1023", new[] { 200, 200, 0, 0 } },
            { "b1003", new[] { 150, 50, 0, 0 } }, { "b1004", new[] { 0, 150, 0, 0 } }, { "b1005", new[] { 150, 0, 0, 0 } },
            { "b1006", new[] { 300, 300, 0, 0 } }, { "b1007", new[] { 200, 0, 0, 0 } }, { "b1013", new[] { 300, 100, 0, 0 } },
            { "b1012", new[] { 300, 200, 0, 0 } }, { "b1010", new[] { 300, 300, 0, 0 } }, { "b1011", new[] { 400, 400, 0, 0 } },
            { "b1014", new[] { 400, 200, 0, 0 } }, { "b1020", new[] { 300, 300, 0, 0 } }, { "b1008", new[] { 300, 300, 0, 0 } },
            { "b1009", new[] { 200, 100, 0, 0 } }, { "b1016", new[] { 150, 0, 0, 0 } }, { "b1017", new[] { 200, 50, 0, 0 } },
            { "b1018", new[] { 250, 100, 0, 0 } }, { "b1019", new[] { 300, 150, 0, 0 } }, { "b1021", new[] { 350, 200, 0, 0 } },
        };
        static readonly int[][] HomeCost = { new[] { 0, 0, 0, 0 }, new[] { 1000, 1000, 0, 0 }, new[] { 3000, 3000, 0, 100 } };
        static readonly int[] BuildSeconds = { 0, 10, 60, 300 };
        const int MaxLevel = 3;
        static readonly string[] CostKeys = { "cash", "mine", "gold", "dark" };

        static int[] CostOf(string type, int level)
        {
            if (type == "b1001")
                return HomeCost[level - 1];
            int[] cost = BaseCost.TryGetValue(type, out int[] basic) ? basic : new int[4];
            return Array.ConvertAll(cost, c => c * level);
        }

        /// <summary>Resource buildings: resource, amount per minute and storage at level 1 (amount x L, storage x 2^(L-1)).</summary>
        static readonly Dictionary<string, (string key, int amount, int capacity)> Produce = new Dictionary<string, (string, int, int)>
        {
            { "b1022", ("cash", 10, 500) }, { "b1002", ("mine", 10, 500) }, { "b1023", ("dark", 1, 50) },
        };
        const int ProduceInterval = 60;

        /// <summary>Debris of type T (the client's Sundries table) costs 100T gas ("mine"), takes 10T seconds to remove and gives 5T gold.</summary>
        static long[] DebrisCost(long[] pile)
        {
            return new[] { 100 * pile[0], 10 * pile[0], 5 * pile[0] };
        }

        void RegisterCity()
        {
            RegisterCompass();
            // the city's data: user data, every building with its timings and the home army (a star's garrison may have been shown last)
            handlers[1001] = (account, data, replies) =>
            {
                replies.Add(new object[] { 1001, UserData(account) });
                replies.Add(new object[] { 1067, account.Buildings.ConvertAll(b => (object)BuildingReply(account, b)) });
                replies.Add(new object[] { 1008, new object[] { new Dictionary<string, object> { { "nickname", account.Nickname } } } });
                replies.Add(new object[] { 2401, VipInfo(account) });
                replies.Add(new object[] { 2403, VipGifts(account) });
                Dictionary<string, object> debris = new Dictionary<string, object>();
                foreach (KeyValuePair<string, long[]> pile in account.Debris)
                    debris[pile.Key] = DebrisReply(pile.Value);
                replies.Add(new object[] { 1057, new object[] { debris } });
                replies.Add(ArmyReply(account));
            };
            // debris: start removing [id] (pays its cost), stop [id], done [id] once its time is up (removed, reward given)
            handlers[1072] = (account, data, replies) =>
            {
                if (!account.Debris.TryGetValue(data[0].GetString(), out long[] pile) || pile[3] > 0 || account.Resources["mine"] < DebrisCost(pile)[0])
                    return;
                account.Resources["mine"] -= DebrisCost(pile)[0];
                pile[3] = Now();
                replies.Add(new object[] { 1001, UserData(account) });
                replies.Add(new object[] { 1058, new object[] { data[0].GetString(), DebrisReply(pile) } });
            };
            handlers[1073] = (account, data, replies) =>
            {
                if (!account.Debris.TryGetValue(data[0].GetString(), out long[] pile))
                    return;
                pile[3] = 0;
                replies.Add(new object[] { 1058, new object[] { data[0].GetString(), DebrisReply(pile) } });
            };
            handlers[1074] = (account, data, replies) =>
            {
                string id = data[0].GetString();
                if (!account.Debris.TryGetValue(id, out long[] pile) || pile[3] == 0 || Now() < pile[3] + DebrisCost(pile)[1])
                    return;
                account.Debris.Remove(id);
                account.Resources["gold"] += DebrisCost(pile)[2];
                replies.Add(new object[] { 1001, UserData(account) });
                replies.Add(new object[] { 1059, new object[] { id } });
            };
            // create: [[type, x, y, gold], ...]; paying gold covers the missing resources
            handlers[1004] = (account, data, replies) =>
            {
                foreach (JsonElement call in data.EnumerateArray())
                {
                    string type = call[0].GetString();
                    if (!PayBuild(account, CostOf(type, 1), call[3].GetInt32(), replies))
                        return;
                    while (account.FindBuilding(account.Uid + "_" + account.BuildingNo) != null)
                        account.BuildingNo++;
                    Building b = new Building { Uid = account.Uid + "_" + account.BuildingNo, Type = type, Level = 0, X = call[1].GetInt32(), Y = call[2].GetInt32() };
                    account.Buildings.Add(b);
                    account.Works[b.Uid] = new[] { Now(), (long)BuildSeconds[1] };
                    replies.Add(new object[] { 1003, BuildingReply(account, b) });
                }
                replies.Add(new object[] { 1001, UserData(account) });
            };
            // upgrade: [uid, gold]
            handlers[1005] = (account, data, replies) =>
            {
                Building b = account.FindBuilding(data[0].GetString());
                if (b == null || b.Level >= MaxLevel || account.Works.ContainsKey(b.Uid) || !PayBuild(account, CostOf(b.Type, b.Level + 1), data[1].GetInt32(), replies))
                    return;
                account.Works[b.Uid] = new[] { Now(), (long)BuildSeconds[b.Level + 1] };
                replies.Add(new object[] { 1001, UserData(account) });
                replies.Add(new object[] { 1003, BuildingReply(account, b) });
            };
            // upgrade at once: [uid, gold for the missing resources]; the upgrade's time is paid in gold too
            handlers[2320] = (account, data, replies) =>
            {
                Building b = account.FindBuilding(data[0].GetString());
                bool ok = b != null && b.Level > 0 && b.Level < MaxLevel && !account.Works.ContainsKey(b.Uid)
                    && PayBuild(account, CostOf(b.Type, b.Level + 1), data[1].GetInt32(), replies, FinishGold(new[] { Now(), (long)BuildSeconds[b.Level + 1] }));
                if (ok)
                {
                    b.Level++;
                    replies.Add(new object[] { 1001, UserData(account) });
                    replies.Add(new object[] { 1003, BuildingReply(account, b) });
                }
                replies.Add(new object[] { 2320, new object[] { ok ? 1 : 0 } });
            };
            // the client's countdown ran out: [uid]
            handlers[1003] = (account, data, replies) =>
            {
                Building b = account.FindBuilding(data[0].GetString());
                if (b == null)
                    return;
                if (account.Works.TryGetValue(b.Uid, out long[] work) && Now() >= work[0] + work[1])
                    FinishWork(account, b);
                replies.Add(new object[] { 1003, BuildingReply(account, b) });
            };
            // cancel: [uid]; half the cost comes back (the client says so), a building never finished goes
            handlers[1006] = (account, data, replies) =>
            {
                Building b = account.FindBuilding(data[0].GetString());
                if (b == null || !account.Works.Remove(b.Uid))
                    return;
                int[] cost = CostOf(b.Type, b.Level + 1);
                for (int i = 0; i < CostKeys.Length; i++)
                    account.Resources[CostKeys[i]] += cost[i] / 2;
                if (b.Level == 0)
                    account.Buildings.Remove(b);
                replies.Add(new object[] { 1001, UserData(account) });
                if (b.Level > 0)
                    replies.Add(new object[] { 1003, BuildingReply(account, b) });
            };
            // finish now for gold: [uid] or [uid, gold]; free finish: [uid]
            handlers[1007] = (account, data, replies) =>
            {
                string uid = data[0].GetString();
                int gold = data.GetArrayLength() > 1 ? data[1].GetInt32() : account.Works.TryGetValue(uid, out long[] work) ? FinishGold(work) : 0;
                FinishNow(account, uid, gold, replies);
            };
            handlers[1101] = (account, data, replies) => FinishNow(account, data[0].GetString(), 0, replies);
            // move: [uid, x, y]
            handlers[1002] = (account, data, replies) =>
            {
                Building b = account.FindBuilding(data[0].GetString());
                if (b == null)
                    return;
                b.X = data[1].GetInt32();
                b.Y = data[2].GetInt32();
                replies.Add(new object[] { 1002, new object[] { b.Uid, b.X, b.Y } });
            };
            // speed-up panel: [uid] -> [uid, seconds left]
            handlers[1089] = (account, data, replies) =>
            {
                string uid = data[0].GetString();
                long left = account.Works.TryGetValue(uid, out long[] work) ? Math.Max(0, work[0] + work[1] - Now()) : 0;
                replies.Add(new object[] { 1066, new object[] { uid, left } });
            };
            // collect: [uid]
            handlers[1008] = (account, data, replies) =>
            {
                Building b = account.FindBuilding(data[0].GetString());
                if (b == null || b.Level == 0 || account.Works.ContainsKey(b.Uid) || !Produce.TryGetValue(b.Type, out var produce))
                    return;
                long intervals = Math.Max(1, (Now() - CollectedAt(account, b)) / ProduceInterval);
                account.Resources[produce.key] += Math.Min(produce.capacity << (b.Level - 1), intervals * produce.amount * b.Level);
                account.LastCollect[b.Uid] = Now();
                replies.Add(new object[] { 1001, UserData(account) });
                replies.Add(new object[] { 1003, BuildingReply(account, b) });
            };
        }

        /// <summary>
        /// Takes a cost; gold for the resources (resGold) pays what they lack, gold for the time (timeGold)
        /// is taken besides. False (and a tip) when short.
        /// </summary>
        static bool PayBuild(Account account, int[] cost, int resGold, List<object[]> replies, int timeGold = 0)
        {
            int gold = resGold + timeGold;
            bool enough = account.Resources["gold"] >= cost[2] + gold;
            for (int i = 0; i < CostKeys.Length; i++)
                enough &= i == 2 || resGold > 0 || account.Resources[CostKeys[i]] >= cost[i];
            if (!enough)
            {
                replies.Add(new object[] { 9999, new object[] { 1, "资源不足" } });
                return false;
            }
            for (int i = 0; i < CostKeys.Length; i++)
                account.Resources[CostKeys[i]] = Math.Max(0, account.Resources[CostKeys[i]] - cost[i]);
            account.Resources["gold"] -= gold;
            return true;
        }

        /// <summary>The game's price of the time left (UtilMath.ConvertBuildTimeToGold, no VIP).</summary>
        static int FinishGold(long[] work)
        {
            long left = work[0] + work[1] - Now();
            return left <= 0 ? 0 : (int)Math.Ceiling(0.15 * Math.Pow(work[1], 0.95) * left / work[1]);
        }

        static void FinishNow(Account account, string uid, int gold, List<object[]> replies)
        {
            Building b = account.FindBuilding(uid);
            if (b == null || !account.Works.ContainsKey(b.Uid) || account.Resources["gold"] < gold)
                return;
            account.Resources["gold"] -= gold;
            FinishWork(account, b);
            replies.Add(new object[] { 1001, UserData(account) });
            replies.Add(new object[] { 1003, BuildingReply(account, b) });
        }

        /// <summary>A work that speed-up items have shortened to its end is finished; [uid, fields] for 1003.</summary>
        static object[] SpedUp(Account account, string uid)
        {
            Building b = account.FindBuilding(uid);
            long[] work = account.Works[uid];
            if (Now() >= work[0] + work[1])
                FinishWork(account, b);
            return BuildingReply(account, b);
        }

        static void FinishWork(Account account, Building b)
        {
            account.Works.Remove(b.Uid);
            b.Level++;
            if (b.Level == 1)
                account.LastCollect[b.Uid] = Now();
        }

        /// <summary>When the building's resources were last collected; a building never collected produces from now on.</summary>
        static long CollectedAt(Account account, Building b)
        {
            if (!account.LastCollect.TryGetValue(b.Uid, out long at))
                account.LastCollect[b.Uid] = at = Now();
            return at;
        }

        /// <summary>A pile's fields as SundriesManager reads them.</summary>
        static Dictionary<string, object> DebrisReply(long[] pile)
        {
            long[] cost = DebrisCost(pile);
            return new Dictionary<string, object>
            {
                { "type", pile[0].ToString() }, { "status", pile[3] }, { "cost_time", cost[1] },
                { "cost_resource", new Dictionary<string, object> { { "mine", cost[0] } } }, { "coordinate", new[] { pile[1], pile[2] } },
            };
        }

        /// <summary>[uid, fields] as the client's 1003/1067 handlers read them.</summary>
        static object[] BuildingReply(Account account, Building b)
        {
            Dictionary<string, object> fields = new Dictionary<string, object>
            {
                { "bldtype", b.Type }, { "bldlvl", b.Level }, { "bldcoor", new[] { b.X, b.Y } },
                { "bld_upgd_start_tm", 0 }, { "bld_last_collect_tm", CollectedAt(account, b) },
            };
            if (account.Works.TryGetValue(b.Uid, out long[] work))
            {
                fields["bld_upgd_start_tm"] = work[0];
                fields["bld_upgd_need_tm"] = work[1];
            }
            ResearchInfo(account, b, fields);
            return new object[] { b.Uid, fields };
        }
    }
}
