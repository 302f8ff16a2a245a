// Stand-in of the game server's fights: PvE stages (start, stars, next stage), a galaxy PvP star's
// raid on its holder's base, and the fight itself (start, synced events, end with a result built
// from the events; the soldiers deployed are spent).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServerStandIn
{
    public partial class Account
    {
        public Battle Fight;
        public List<Battle> Battles = new List<Battle>();
        /// <summary>Help soldiers asked on HelpDay.</summary>
        public DateTime HelpDay;
        public int HelpUsed;
    }

    /// <summary>A fight while it runs and, once ended, its report.</summary>
    public class Battle
    {
        public string Id;
        public string Kind;
        public int Fuben;
        public string Attacker;
        public string Defender;
        public string Star;
        public long Time;
        /// <summary>Defending building id → [hp, hp taken], from the client's synced events.</summary>
        public Dictionary<string, long[]> Buildings = new Dictionary<string, long[]>();
        public Dictionary<string, string> Types = new Dictionary<string, string>();
        /// <summary>A player's building id → its cell [x, y]: the inner city at y 0..69, the outer at y -50..-11 (the client's Map).</summary>
        public Dictionary<string, int[]> Cells = new Dictionary<string, int[]>();
        public HashSet<string> Deployed = new HashSet<string>();
        public Dictionary<string, string> SoldierTypes = new Dictionary<string, string>();
        public bool Win;
        public int Stars;
        public int Percent;
        /// <summary>Crystal and mineral taken from the defender.</summary>
        public long[] Loot = new long[2];
    }

    public partial class GameServer
    {
        const int FubenCount = 60;
        /// <summary>Each building type's hp by level (the client's Build table, HP; level 0, being built, has no row).</summary>
        static readonly Dictionary<string, long[]> BuildingHp = new Dictionary<string, long[]>
        {
            { "b1001", new long[] { 0, 2000, 3000, 4000 } }, { "b1022", new long[] { 0, 400, 600, 800 } },
            { "b1002", new long[] { 0, 400, 600, 800 } }, { "b1023", new long[] { 0, 400, 600, 800 } }, { "b1003", new long[] { 0, 400, 600, 800 } },
            { "b1004", new long[] { 0, 500, 700, 900 } }, { "b1005", new long[] { 0, 500, 700, 900 } }, { "b1006", new long[] { 0, 500, 700, 900 } },
            { "b1007", new long[] { 0, 600, 800, 1000 } }, { "b1013", new long[] { 0, 600, 800, 1000 } },
            { "b1012", new long[] { 0, 600, 800, 1000 } }, { "b1010", new long[] { 0, 500, 700, 900 } },
            { "b1011", new long[] { 0, 500, 700, 900 } }, { "b1014", new long[] { 0, 500, 700, 900 } }, { "b1020", new long[] { 0, 500, 700, 900 } },
            { "b1008", new long[] { 0, 500, 700, 900 } }, { "b1009", new long[] { 0, 800, 1000, 1200 } },
            { "b1016", new long[] { 0, 500, 650, 800 } }, { "b1017", new long[] { 0, 450, 600, 750 } }, { "b1018", new long[] { 0, 550, 700, 850 } },
            { "b1019", new long[] { 0, 600, 750, 900 } }, { "b1021", new long[] { 0, 600, 750, 900 } }, { "b3004", new long[] { 0, 300, 300, 300 } },
            { "b3005", new long[] { 0, 300, 300, 300 } }, { "b3006", new long[] { 0, 300, 300, 300 } },
        };
        /// <summary>Each stage's reward items (the client's FubenMap rewardId; science rewards come from the chapter's planet).</summary>
        static readonly string[] StageReward = Enumerable.Range(0, FubenCount + 1).Select(n => n % 10 == 0 ? "" : "1001").ToArray();
        static readonly int[] StageRewardNum = Enumerable.Range(0, FubenCount + 1).Select(n => n % 10 == 0 ? 0 : 200 * n).ToArray();
        /// <summary>The role level each stage asks (the client's FubenMap player_lv_limit) and the exp to reach each level (its Exp table).</summary>
        static readonly int[] StageLevel = Enumerable.Range(0, FubenCount + 1).Select(n => Math.Min((n + 1) / 2, 20)).ToArray();
        static readonly int[] LevelExp = Enumerable.Range(0, 22).Select(l => l < 1 ? 0 : 50 * l * (l - 1)).ToArray();
        int nextBattle = 1;

        void RegisterFight()
        {
            // help soldiers: the times left today. Asked as the city opens, after the vanguard event's manager
            // is made: the event's state (1051) goes with it.
            handlers[2040] = (account, data, replies) =>
            {
                replies.Add(new object[] { 1038, HelpTimesLeft(account) });
                replies.Add(VanguardInfo(account));
            };
            // in a fight: the soldiers at home of the player's alliance members, one time of the day's (no fee)
            handlers[11] = (account, data, replies) =>
            {
                Alliance alliance = AllianceOf(account);
                List<object> soldiers = new List<object>();
                if (account.Fight != null && alliance != null && HelpTimesLeft(account) > 0)
                    foreach (Soldier s in MembersOf(alliance).Where(m => m != account).SelectMany(m => m.Soldiers).Where(s => s.Star == null))
                    {
                        account.Fight.SoldierTypes[s.Id] = s.Type;
                        soldiers.Add(new Dictionary<string, object> { { "id", s.Id }, { "type", s.Type }, { "hp", s.Hp }, { "level", s.Level } });
                    }
                if (soldiers.Count > 0)
                    account.HelpUsed++;
                int left = HelpTimesLeft(account);
                replies.Add(new object[] { 1037, new object[] { soldiers, 0, left, left } });
            };
            handlers[20] = (account, data, replies) => { };
            handlers[4] = (account, data, replies) =>
            {
                int fuben = data.ValueKind == JsonValueKind.Number ? data.GetInt32() : int.Parse(data.GetString());
                if (fuben < 1 || fuben > account.PveCur)
                    return;
                Battle battle = NewBattle(account, "pve", "pve" + fuben);
                battle.Fuben = fuben;
                replies.Add(new object[] { 3, new object[] { fuben, AttackData(account, battle), PveDefense(battle) } });
            };
            // a PvP star of the galaxy: the base of the player who holds it
            handlers[2209] = (account, data, replies) =>
            {
                PvpStar star;
                Account defender = account.PvpStars.TryGetValue(data[0].GetString(), out star) ? accounts.Values.FirstOrDefault(a => a.Uid == star.DefenderUid) : null;
                if (defender == null)
                    return;
                Battle battle = NewBattle(account, "pvp", defender.Name);
                battle.Star = data[0].GetString();
                replies.Add(new object[] { 4, new object[] { 0, AttackData(account, battle), BaseDefense(defender, battle), battle.Id, 0, 0 } });
            };
            handlers[6] = (account, data, replies) =>
            {
                if (account.Fight == null)
                    return;
                foreach (JsonElement e in data.EnumerateArray())
                    FightEvent(account.Fight, e);
                // the live destroy rate and stars (18), and the loot so far (19)
                Score(account.Fight);
                replies.Add(new object[] { 18, new object[] { account.Fight.Percent, account.Fight.Stars } });
                long[] loot = Loot(account.Fight);
                replies.Add(new object[] { 19, new object[] { loot[0], loot[1], 0 } });
            };
            handlers[7] = (account, data, replies) =>
            {
                Battle battle = account.Fight;
                if (battle == null)
                    return;
                account.Fight = null;
                EndBattle(account, battle);
                if (battle.Kind == "pve")
                {
                    replies.Add(new object[] { 7, PveResult(account, battle) });
                    replies.Add(new object[] { 2001, DungeonData(account) });
                    replies.Add(new object[] { 1001, UserData(account) });
                }
                else
                {
                    replies.Add(new object[] { 6, PvpResult(account, battle) });
                    DefenceReport(account, battle);
                    if (battle.Kind == "shilian")
                        replies.Add(EndVanguardTrial(account, battle));
                }
            };
        }

        const int HelpTimesPerDay = 3;

        static int HelpTimesLeft(Account account)
        {
            if (account.HelpDay != DateTime.Today)
            {
                account.HelpDay = DateTime.Today;
                account.HelpUsed = 0;
            }
            return HelpTimesPerDay - account.HelpUsed;
        }

        Battle NewBattle(Account account, string kind, string defender)
        {
            Battle battle = new Battle { Id = account.Uid + "_" + nextBattle++, Kind = kind, Attacker = account.Name, Defender = defender, Time = Now() };
            account.Fight = battle;
            return battle;
        }

        /// <summary>The attacker's side: the account's soldiers and its stock.</summary>
        static Dictionary<string, object> AttackData(Account account, Battle battle)
        {
            List<object> soldiers = new List<object>();
            foreach (Soldier soldier in account.Soldiers)
            {
                battle.SoldierTypes[soldier.Id] = soldier.Type;
                soldiers.Add(new Dictionary<string, object> { { "id", soldier.Id }, { "type", soldier.Type }, { "hp", soldier.Hp }, { "level", soldier.Level } });
            }
            return new Dictionary<string, object>
            {
                { "soldierList", soldiers }, { "cash", account.Resources["cash"] }, { "maxCash", 100000 },
                { "mine", account.Resources["mine"] }, { "maxMine", 100000 }, { "dark", account.Resources["dark"] }, { "name", ShownName(account) },
                { "population", 20 * HomeLevel(account) }, { "level", HomeLevel(account) },
            };
        }

        /// <summary>A stage's base: one mine per stage of its chapter in a row before the landing edge, and from its stage 3 an HQ behind them.</summary>
        static Dictionary<string, object> PveDefense(Battle battle)
        {
            List<object> buildings = new List<object>();
            int stage = (battle.Fuben - 1) % 10 + 1;
            for (int i = stage < 3 ? 1 : 0; i <= stage; i++)
            {
                string id = "d" + i;
                string type = i == 0 ? "b1001" : "b1022";
                battle.Types[id] = type;
                battle.Buildings[id] = new long[] { BuildingHp[type][1], 0 };
                buildings.Add(new Dictionary<string, object> { { "id", id }, { "type", type }, { "level", 1 }, { "pos", i == 0 ? new[] { 32, 24 } : new[] { 30 + 4 * i, 14 } } });
            }
            return new Dictionary<string, object>
            {
                { "soldierList", new List<object>() }, { "buildingList", buildings },
                { "cash", 0 }, { "maxCash", 0 }, { "mine", 0 }, { "maxMine", 0 }, { "name", "pve" + battle.Fuben }, { "level", 1 },
            };
        }

        /// <summary>A player's base as its defender left it: buildings, stock, and (for the rally) its population.</summary>
        static Dictionary<string, object> BaseDefense(Account defender, Battle battle)
        {
            List<object> buildings = new List<object>();
            foreach (Building b in defender.Buildings)
            {
                battle.Types[b.Uid] = b.Type;
                battle.Buildings[b.Uid] = new long[] { BuildingHp[b.Type][b.Level], 0 };
                battle.Cells[b.Uid] = new[] { b.X, b.Y };
                buildings.Add(new Dictionary<string, object> { { "id", b.Uid }, { "type", b.Type }, { "level", b.Level }, { "pos", new[] { b.X, b.Y } } });
            }
            // the troops placed at the home rally point defend, in rows of four beside it (before the HQ without one)
            List<object> soldiers = new List<object>();
            Building rally = defender.Buildings.FirstOrDefault(b => b.Type == "b3004");
            Building hq = defender.Buildings[0];
            foreach (Soldier s in defender.Soldiers.Where(s => s.Star == null && s.Slot > 0))
            {
                int n = soldiers.Count;
                soldiers.Add(new Dictionary<string, object> { { "id", s.Id }, { "type", s.Type }, { "hp", s.Hp }, { "level", s.Level }, { "pos", rally != null ? new[] { rally.X - 2 + n % 4, rally.Y + 5 + n / 4 } : new[] { hq.X - 2 + n % 4, hq.Y - 3 - n / 4 } } });
            }
            return new Dictionary<string, object>
            {
                { "soldierList", soldiers }, { "buildingList", buildings },
                { "cash", defender.Resources["cash"] }, { "maxCash", 100000 }, { "mine", defender.Resources["mine"] }, { "maxMine", 100000 },
                { "dark", defender.Resources["dark"] }, { "name", ShownName(defender) }, { "level", HomeLevel(defender) }, { "population", 0 },
            };
        }

        /// <summary>
        /// 6 (PVPFightLogic.EndFight): soldiers spent, loot cash/mine/gold, win, merit (ten a star), destroyed %, 3 unused, destroyed share,
        /// fights done/left, can fight on, prizes, back home. The loot is a fifth of the defender's stock per share destroyed.
        /// </summary>
        object[] PvpResult(Account account, Battle battle)
        {
            Account defender = accounts.Values.FirstOrDefault(a => a.Name == battle.Defender);
            long[] loot = Loot(battle);
            long cash = loot[0], mine = loot[1];
            if (defender != null)
            {
                defender.Resources["cash"] -= cash;
                defender.Resources["mine"] -= mine;
            }
            account.Resources["cash"] += cash;
            account.Resources["mine"] += mine;
            battle.Loot = new[] { cash, mine };
            int merit = battle.Stars * 10;
            account.Resources["jungong"] = Jungong(account) + merit;
            return new object[] { Used(battle), cash, mine, 0, battle.Win ? 1 : 0, merit, battle.Percent, 0, 0, 0, battle.Percent / 100.0, 1, 0, false, new object[0], 0 };
        }

        /// <summary>A raid takes a fifth of the defender's crystal and gas per share destroyed.</summary>
        long[] Loot(Battle battle)
        {
            Account defender = battle.Kind != "pvp" ? null : accounts.Values.FirstOrDefault(a => a.Name == battle.Defender);
            return defender == null ? new long[2] : new[] { defender.Resources["cash"] * battle.Percent / 500, defender.Resources["mine"] * battle.Percent / 500 };
        }

        static Dictionary<string, object> Used(Battle battle)
        {
            Dictionary<string, object> used = new Dictionary<string, object>();
            foreach (string id in battle.Deployed)
            {
                string type = battle.SoldierTypes[id];
                used[type] = (used.TryGetValue(type, out object n) ? (int)n : 0) + 1;
            }
            return used;
        }

        /// <summary>
        /// The client's events (FightSync): 1 deploy [id], 5 undo deploy [id], 3 building hp taken [id, hp], 4 the side landed on
        /// [0 inner, 1 outer, 2 all]: the client leaves out the other side's buildings, and so does the score.
        /// </summary>
        static void FightEvent(Battle battle, JsonElement e)
        {
            int code = e[0].GetInt32();
            string id = e[1].ToString();
            long[] hp;
            if (code == 1 && battle.SoldierTypes.ContainsKey(id))
                battle.Deployed.Add(id);
            else if (code == 5)
                battle.Deployed.Remove(id);

            else if (code == 3 && battle.Buildings.TryGetValue(id, out hp))
                hp[1] += e[2].GetInt64();
            else if (code == 4 && e[1].GetInt32() < 2)
                foreach (string other in battle.Cells.Where(c => c.Value[1] >= 0 != (e[1].GetInt32() == 0)).Select(c => c.Key))
                {
                    battle.Buildings.Remove(other);
                    battle.Types.Remove(other);
                }
        }

        /// <summary>Stars as the client shows them for the share destroyed (PvpBattleResult.Star); a win takes one.</summary>
        void EndBattle(Account account, Battle battle)
        {
            Score(battle);
            battle.Win = battle.Stars > 0;
            account.Battles.Add(battle);
            // the soldiers deployed are spent (the result lists them as consumed)
            account.Soldiers.RemoveAll(x => battle.Deployed.Contains(x.Id));
        }

        static void Score(Battle battle)
        {
            int down = battle.Buildings.Count(b => b.Value[1] >= b.Value[0]);
            battle.Percent = battle.Types.Count == 0 ? 0 : down * 100 / battle.Types.Count;
            battle.Stars = battle.Percent < 50 ? 0 : battle.Percent < 80 ? 1 : battle.Percent < 100 ? 2 : 3;
        }

        /// <summary>The defender's report (mail reports tab) and galaxy log entry (its replay), both under the battle id.</summary>
        void DefenceReport(Account attacker, Battle battle)
        {
            Account defender = accounts.Values.FirstOrDefault(a => a.Name == battle.Defender);
            if (defender == null)
                return;
            Dictionary<string, object> used = Used(battle);
            defender.Reports.Add(new Dictionary<string, object>
            {
                { "id", battle.Id }, { "uid", attacker.Uid.ToString() }, { "name", ShownName(attacker) }, { "time", battle.Time }, { "win", !battle.Win },
                { "jungong", -battle.Stars * 10 }, { "soldiers", used.Select(u => new object[] { u.Key, u.Value }).ToList() }, { "read", false },
            });
            if (battle.Star != null)
                defender.GalaxyLogs.Add(new Dictionary<string, object>
                {
                    { "logId", battle.Id }, { "starId", battle.Star }, { "timestamp", battle.Time }, { "logType", battle.Win ? 1 : 2 },
                    { "enemyId", attacker.Uid.ToString() }, { "enemyName", ShownName(attacker) }, { "enemyLevel", HomeLevel(attacker) },
                    { "enemyLost", used.Select(u => new object[] { u.Key, u.Value, u.Value }).ToList() }, { "myResourceLost", battle.Loot },
                });
        }

        object[] PveResult(Account account, Battle battle)
        {
            int old;
            account.PveStars.TryGetValue(battle.Fuben, out old);
            int gold = 0, exp = 0;
            if (battle.Win && old == 0)
            {
                // a stage's first win gives one level's exp at the level the stage asks
                int level = StageLevel[battle.Fuben];
                exp = LevelExp[level + 1] - LevelExp[level];
                account.Resources["exp"] += exp;
            }
            if (battle.Win && battle.Stars > old)
            {
                account.PveStars[battle.Fuben] = battle.Stars;
                account.PveCur = Math.Max(account.PveCur, Math.Min(battle.Fuben + 1, FubenCount));
                gold = 10 * (battle.Stars - old);
                account.Resources["gold"] += gold;
                // the result lists the stage's items once it is three-starred
                if (battle.Stars == 3 && StageReward[battle.Fuben] != "")
                    AddItem(account, StageReward[battle.Fuben], StageRewardNum[battle.Fuben]);
            }
            // PVEFightLogic.EndFight: used, crystal, gas, win, stars, destroyed %, this stage, next stage, soldiers left, prize
            return new object[] { Used(battle), 0, 0, battle.Win ? 1 : 0, battle.Stars, battle.Percent, battle.Fuben, Math.Min(battle.Fuben + 1, FubenCount), account.Soldiers.Count > 0 ? 1 : 0, "" };
        }
    }
}
