// Stand-in of the game server's army jobs: train soldiers, research unit types, troops, garrison and
// defence layout. Replies are built from the account's unit levels, soldiers and training queues; costs
// and times follow the game's ArmyNature/ArmyResearch tables in their plainest form (see Units).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
    public class Soldier
    {
        public string Id;
        public string Type;
        public int Level;
        public int Hp;
        public int State = 2;
        /// <summary>The star it guards (null: at home), its rally slot there (0 = not placed) and the cell it
        /// takes in that slot (given when first reported).</summary>
        public string Star;
        public int Slot;
        public int[] Pos = new int[0];
    }

    /// <summary>A building's training queue: lots of [type, count], the head unit started at Start.</summary>
    public class TrainQueue
    {
        public long Start;
        public List<object[]> Lots = new List<object[]>();
    }

    public partial class Account
    {
        /// <summary>Unit type -> level (0 = not unlocked). A new player commands marines.</summary>
        public Dictionary<string, int> UnitLevels = new Dictionary<string, int>
        {
            { "s001", 1 }, { "s002", 0 }, { "s003", 0 }, { "s006", 0 }, { "s007", 0 }, { "s011", 0 }, { "s012", 0 },
        };
        public List<Soldier> Soldiers = new List<Soldier>();
        public Dictionary<string, TrainQueue> Training = new Dictionary<string, TrainQueue>();
        /// <summary>Building uid -> the unit type it researches, since when, for how many seconds.</summary>
        public Dictionary<string, (string type, long start, long seconds)> Research = new Dictionary<string, (string, long, long)>();
        public int SoldierNo;
    }

    public partial class GameServer
    {
        /// <summary>Level-1 figures of each unit: train cost [cash, mine, gold, dark], seconds, hp, research cost.
        /// Level L costs and takes L times as much; research to level L takes 60 x L seconds.</summary>
        static readonly Dictionary<string, (int[] cost, int seconds, int hp, int[] research)> Units = new Dictionary<string, (int[], int, int, int[])>
        {
            { "s001", (new[] { 50, 0, 0, 0 }, 20, 60, new[] { 100, 0, 0, 0 }) },
            { "s002", (new[] { 80, 20, 0, 0 }, 30, 90, new[] { 160, 40, 0, 0 }) },
            { "s003", (new[] { 60, 40, 0, 0 }, 30, 70, new[] { 120, 80, 0, 0 }) },
            { "s006", (new[] { 200, 100, 0, 0 }, 60, 300, new[] { 400, 200, 0, 0 }) },
            { "s007", (new[] { 250, 150, 0, 0 }, 80, 400, new[] { 500, 300, 0, 0 }) },
            { "s011", (new[] { 150, 100, 0, 0 }, 50, 150, new[] { 300, 200, 0, 0 }) },
            { "s012", (new[] { 250, 200, 0, 0 }, 90, 250, new[] { 500, 400, 0, 0 }) },
        };

        static readonly string[] UnitCostKeys = { "cash", "mine", "gold", "dark" };

        /// <summary>Takes the cost; gold paid covers any missing resources (the client's offer). Refused: 9999.</summary>
        static bool Charge(Account account, int[] cost, int gold, List<object[]> replies)
        {
            bool enough = account.Resources["gold"] >= cost[2] + gold;
            for (int i = 0; i < cost.Length; i++)
                enough &= i == 2 || gold > 0 || account.Resources[UnitCostKeys[i]] >= cost[i];
            if (!enough)
            {
                replies.Add(new object[] { 9999, new object[] { 1, "资源不足" } });
                return false;
            }
            for (int i = 0; i < cost.Length; i++)
                account.Resources[UnitCostKeys[i]] = Math.Max(0, account.Resources[UnitCostKeys[i]] - cost[i]);
            account.Resources["gold"] -= gold;
            return true;
        }

        /// <summary>Gold that buys the resources a cost lacks (the client's price, UtilMath.GetGoldByRes): what it
        /// offers when the player takes the exchange.</summary>
        static int ResGold(Account account, int[] cost)
        {
            double[] rate = { 0.9, 1.125, 0, 1.5 };
            int gold = 0;
            for (int i = 0; i < cost.Length; i++)
            {
                long lack = Math.Max(0, cost[i] - account.Resources[UnitCostKeys[i]]);
                if (lack > 0)
                    gold += (int)Math.Ceiling(rate[i] * Math.Pow(cost[i], 0.75) * lack / cost[i]);
            }
            return gold;
        }

        static void Refund(Account account, int[] cost)
        {
            for (int i = 0; i < cost.Length; i++)
                account.Resources[UnitCostKeys[i]] += cost[i];
        }

        static int[] Times(int[] cost, int n)
        {
            return Array.ConvertAll(cost, c => c * n);
        }

        int UnitSeconds(Account account, string type)
        {
            return Units[type].seconds * Math.Max(1, account.UnitLevels[type]);
        }

        /// <summary>Units whose time has come leave the queues and join the army.</summary>
        void Advance(Account account)
        {
            foreach (TrainQueue queue in account.Training.Values)
                Advance(account, queue, false);
        }

        void Advance(Account account, TrainQueue queue, bool all)
        {
            while (queue.Lots.Count > 0)
            {
                string type = (string)queue.Lots[0][0];
                if (!all && Now() < queue.Start + UnitSeconds(account, type))
                    break;
                queue.Start += UnitSeconds(account, type);
                int level = account.UnitLevels[type], hp = Units[type].hp, cell = FreeCell(account, null, 1);
                // a new unit takes its place at the home rally point (slot 1) while it has a free cell
                account.Soldiers.Add(new Soldier { Id = account.Uid + "_s" + ++account.SoldierNo, Type = type, Level = level, Hp = hp + hp * (level - 1) / 5,
                    Slot = cell <= 16 ? 1 : 0, Pos = cell <= 16 ? new[] { cell } : new int[0] });
                CountTrained(account);
                queue.Lots[0][1] = (int)queue.Lots[0][1] - 1;
                if ((int)queue.Lots[0][1] <= 0)
                    queue.Lots.RemoveAt(0);
            }
            if (queue.Lots.Count == 0)
                queue.Start = 0;
        }

        /// <summary>The first cell no soldier takes in a slot (a rally slot has 16; the unplaced ones are just counted on).</summary>
        static int FreeCell(Account account, string star, int slot)
        {
            int cell = 1;
            while (account.Soldiers.Any(s => s.Star == star && s.Slot == slot && s.Pos.Contains(cell)))
                cell++;
            return cell;
        }

        /// <summary>Each soldier of a place (home, or a star) and those not placed: type, level, hp, rally slot and cell.</summary>
        static Dictionary<string, object> Garrison(Account account, string star)
        {
            Dictionary<string, object> soldiers = new Dictionary<string, object>();
            foreach (Soldier s in account.Soldiers.Where(s => s.Star == star || s.Star == null && s.Slot == 0))
            {
                if (s.Pos.Length == 0)
                    s.Pos = new[] { FreeCell(account, s.Star, s.Slot) };
                soldiers[s.Id] = new Dictionary<string, object>
                {
                    { "type", s.Type }, { "level", s.Level }, { "hp", s.Hp }, { "state", s.State }, { "coordinate", new int[0] },
                    { "RallyPoint", new object[] { s.Slot, s.Pos } },
                };
            }
            return soldiers;
        }

        /// <summary>1004: unit levels, soldiers by type, each soldier and the training queues.</summary>
        object[] ArmyReply(Account account)
        {
            Advance(account);
            Dictionary<string, object> queues = new Dictionary<string, object>();
            foreach (KeyValuePair<string, TrainQueue> q in account.Training)
            {
                if (q.Value.Lots.Count > 0)
                    queues[q.Key] = new Dictionary<string, object> { { "train_start_tm", q.Value.Start }, { "train_list", q.Value.Lots } };
            }
            Dictionary<string, object> army = new Dictionary<string, object>
            {
                { "soldier_level_map", account.UnitLevels },
                { "soldier_amount_map", account.Soldiers.GroupBy(s => s.Type).ToDictionary(g => g.Key, g => g.Count()) },
                { "soldier_fight_info", Garrison(account, null) },
                { "queue", queues },
            };
            return new object[] { 1004, new object[] { army, "all" } };
        }

        void RegisterArmy()
        {
            handlers[1015] = (account, data, replies) => replies.Add(ArmyReply(account));
            // train: [building uid, type, count]
            handlers[1012] = (account, data, replies) =>
            {
                string uid = data[0].GetString(), type = data[1].GetString();
                int count = data[2].GetInt32();
                int[] cost = Units.ContainsKey(type) ? Times(Units[type].cost, count * account.UnitLevels[type]) : null;
                if (account.FindBuilding(uid) != null && cost != null && account.UnitLevels[type] > 0 && count > 0
                    && Charge(account, cost, ResGold(account, cost), replies))
                {
                    Advance(account);
                    if (!account.Training.TryGetValue(uid, out TrainQueue queue))
                        account.Training[uid] = queue = new TrainQueue();
                    if (queue.Lots.Count == 0)
                        queue.Start = Now();
                    object[] last = queue.Lots.Count > 0 ? queue.Lots[queue.Lots.Count - 1] : null;
                    if (last != null && (string)last[0] == type)
                        last[1] = (int)last[1] + count;
                    else
                        queue.Lots.Add(new object[] { type, count });
                    replies.Add(new object[] { 1001, UserData(account) });
                }
                replies.Add(ArmyReply(account));
            };
            // cancel: [building uid, type, count]; the cost of the units not yet trained comes back
            handlers[1013] = (account, data, replies) =>
            {
                Advance(account);
                string type = data[1].GetString();
                int count = data[2].GetInt32();
                if (account.Training.TryGetValue(data[0].GetString(), out TrainQueue queue))
                {
                    for (int i = queue.Lots.Count - 1; i >= 0 && count > 0; i--)
                    {
                        if ((string)queue.Lots[i][0] != type)
                            continue;
                        int n = Math.Min(count, (int)queue.Lots[i][1]);
                        queue.Lots[i][1] = (int)queue.Lots[i][1] - n;
                        count -= n;
                        Refund(account, Times(Units[type].cost, n * account.UnitLevels[type]));
                        if ((int)queue.Lots[i][1] == 0)
                        {
                            queue.Lots.RemoveAt(i);
                            if (i == 0)
                                queue.Start = Now();
                        }
                    }
                    replies.Add(new object[] { 1001, UserData(account) });
                }
                replies.Add(ArmyReply(account));
            };
            // finish now for gold: [building uid]
            handlers[1014] = (account, data, replies) =>
            {
                Advance(account);
                if (account.Training.TryGetValue(data[0].GetString(), out TrainQueue queue) && queue.Lots.Count > 0)
                {
                    long total = queue.Lots.Sum(l => (long)UnitSeconds(account, (string)l[0]) * (int)l[1]);
                    if (Charge(account, new[] { 0, 0, GoldFor(queue.Start + total - Now(), total), 0 }, 0, replies))
                    {
                        Advance(account, queue, true);
                        replies.Add(new object[] { 1001, UserData(account) });
                    }
                }
                replies.Add(ArmyReply(account));
            };

            // research (unlock or upgrade) a unit type: [building uid, type, gold paid for missing resources]
            handlers[1009] = (account, data, replies) =>
            {
                string uid = data[0].GetString(), type = data[1].GetString();
                int level = account.UnitLevels[type] + 1;
                if (account.FindBuilding(uid) != null && !account.Research.ContainsKey(uid) && level <= 3
                    && Charge(account, Times(Units[type].research, level), data[2].GetInt32(), replies))
                    account.Research[uid] = (type, Now(), 60 * level);
                ResearchReplies(account, uid, replies);
            };
            // cancel: [building uid, type]; half the cost comes back
            handlers[1010] = (account, data, replies) =>
            {
                string uid = data[0].GetString();
                if (account.Research.Remove(uid, out var research))
                    Refund(account, Array.ConvertAll(Times(Units[research.type].research, account.UnitLevels[research.type] + 1), c => c / 2));
                ResearchReplies(account, uid, replies);
            };
            // finish now for gold: [building uid, type]; the countdown ran out: [building uid]
            handlers[1011] = (account, data, replies) => EndResearch(account, data[0].GetString(), true, replies);
            handlers[1016] = (account, data, replies) => EndResearch(account, data[0].GetString(), false, replies);

            // garrison, at home (4001-4003) and at a star (4020-4023, the star id last): rally slots 1-16, 0 = not placed
            handlers[4020] = (account, data, replies) => replies.Add(new object[] { 4020, new object[] { Garrison(account, data[0].GetString()) } });
            foreach (int id in new[] { 4001, 4021 })
            {
                // move a soldier: [soldier id, from, to]
                handlers[id] = (account, data, replies) =>
                {
                    string star = id == 4021 ? data[3].GetString() : null;
                    Soldier soldier = account.Soldiers.Find(s => s.Id == data[0].GetString());
                    int to = data[2].GetInt32();
                    string place = to > 0 ? star : null;
                    int cell = FreeCell(account, place, to);
                    int status = soldier == null ? 1 : to > 0 && cell > 16 ? 3 : 0;
                    if (status == 0)
                    {
                        soldier.Star = place;
                        soldier.Slot = to;
                        soldier.Pos = new[] { cell };
                    }
                    replies.Add(new object[] { id, new object[] { status, data[0].GetString(), data[1].GetInt32(), to, new object[] { to, soldier?.Pos ?? new int[0] }, new int[0] } });
                };
            }
            foreach (int id in new[] { 4002, 4022 })
            {
                // swap two slots' troops: [a, b]
                handlers[id] = (account, data, replies) =>
                {
                    string star = id == 4022 ? data[2].GetString() : null;
                    int a = data[0].GetInt32(), b = data[1].GetInt32();
                    foreach (Soldier s in account.Soldiers.Where(s => s.Star == star && s.Slot > 0))
                        s.Slot = s.Slot == a ? b : s.Slot == b ? a : s.Slot;
                    replies.Add(new object[] { id, new object[] { 0, a, b } });
                };
            }
            foreach (int id in new[] { 4003, 4023 })
            {
                // empty a slot: [a]; its troops are no longer placed
                handlers[id] = (account, data, replies) =>
                {
                    string star = id == 4023 ? data[1].GetString() : null;
                    int a = data[0].GetInt32();
                    foreach (Soldier s in account.Soldiers.FindAll(s => s.Star == star && s.Slot == a))
                    {
                        s.Star = null;
                        s.Slot = 0;
                        s.Pos = new[] { FreeCell(account, null, 0) };
                    }
                    replies.Add(new object[] { id, new object[] { 0, a } });
                };
            }
        }

        void EndResearch(Account account, string uid, bool buy, List<object[]> replies)
        {
            if (account.Research.TryGetValue(uid, out var research))
            {
                long left = research.start + research.seconds - Now();
                if (buy ? Charge(account, new[] { 0, 0, GoldFor(left, research.seconds), 0 }, 0, replies) : left <= 0)
                {
                    account.Research.Remove(uid);
                    int level = ++account.UnitLevels[research.type];
                    account.Soldiers.FindAll(s => s.Type == research.type).ForEach(s => s.Level = level);
                }
            }
            ResearchReplies(account, uid, replies);
        }

        /// <summary>The researching building (1003, with its research), resources and the army.</summary>
        void ResearchReplies(Account account, string uid, List<object[]> replies)
        {
            Building b = account.FindBuilding(uid);
            if (b != null)
                replies.Add(new object[] { 1003, BuildingReply(account, b) });
            replies.Add(new object[] { 1001, UserData(account) });
            replies.Add(ArmyReply(account));
        }

        /// <summary>A building's research under way, with the building's fields (in every building reply).</summary>
        static void ResearchInfo(Account account, Building b, Dictionary<string, object> fields)
        {
            if (account.Research.TryGetValue(b.Uid, out var r))
                fields["bld_tech_research_info"] = new Dictionary<string, object>
                {
                    { "research_target", r.type }, { "research_start_tm", r.start }, { "research_need_tm", r.seconds },
                };
        }

        /// <summary>Gold that buys off the seconds left of a task that takes total seconds (the client's price).</summary>
        static int GoldFor(long left, long total)
        {
            return left <= 0 ? 0 : (int)Math.Ceiling(0.15 * Math.Pow(total, 0.95) * left / total);
        }
    }
}
