// Stand-in of the game server's arena (a ladder of players: beating one ranked above takes his rank)
// and of the wave-defence event (EVP: stages fought in turn while the event runs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServerStandIn
{
    public partial class Account
    {
        public int ArenaFightsLeft = 5;
        public int ArenaWonCnt;
        public int ArenaAttackWon;
        public int ArenaAttackLose;
        /// <summary>The day the arena reward was last taken.</summary>
        public DateTime ArenaRewardTaken;
        /// <summary>The arena fights he fought or was challenged in, newest first (the battle-report tab's rows).</summary>
        public readonly List<object[]> ArenaReports = new List<object[]>();
        /// <summary>Next EVP stage to fight, repairs bought, best stage cleared.</summary>
        public int EvpStage = 1;
        public int EvpBuyFix;
    }

    public partial class GameServer
    {
        /// <summary>The arena ladder: rank = index + 1; every player joins it at the bottom.</summary>
        readonly List<Account> ladder = new List<Account>();

        List<Account> arenaLadder
        {
            get
            {
                ladder.AddRange(accounts.Values.Except(ladder).OrderBy(a => a.Uid).ToList());
                return ladder;
            }
        }
        /// <summary>The EVP event: it started an hour before the server, runs a day, then shows its ranking a day.</summary>
        readonly long evpStart = Now() - 3600;

        /// <summary>The player at the given place (0 = first) of the arena ladder.</summary>
        public Account ArenaRank(int index)
        {
            lock (gate)
                return arenaLadder[index];
        }

        void RegisterArena()
        {
            // 1030 → 1016 the player's arena page; 1031 [start] → 1017 eight ladder rows from start
            handlers[1030] = (account, data, replies) => replies.Add(new object[] { 1016, new object[] { ArenaPage(account) } });
            handlers[1031] = (account, data, replies) =>
            {
                int start = Math.Max(1, data[0].GetInt32());
                replies.Add(new object[] { 1017, new object[] { new object[] { arenaLadder.Skip(start - 1).Take(8).Select(ArenaRow).ToList() }, start } });
            };
            // 1032 [start] → 1020 eight battle reports from start; 2063 → 2063 the arena runs, the reward settled for the rank held
            handlers[1032] = (account, data, replies) =>
            {
                int start = Math.Max(1, data[0].GetInt32());
                replies.Add(new object[] { 1020, new object[] { new object[] { account.ArenaReports.Skip(start - 1).Take(8).ToList() }, start } });
            };
            handlers[2063] = (account, data, replies) => replies.Add(new object[] { 2063, new object[] { new Dictionary<string, object> { { "duringEvent", 1 }, { "reward", ArenaReward(account) } } } });
            // 2064 takes that reward, once a day → 2064 [1] and the resources (1001), or [0]
            handlers[2064] = (account, data, replies) =>
            {
                int[] reward = SettledReward(account);
                if (reward == null || account.ArenaRewardTaken == DateTime.Today)
                {
                    replies.Add(new object[] { 2064, new object[] { 0 } });
                    return;
                }
                account.ArenaRewardTaken = DateTime.Today;
                string[] resources = { "cash", "mine", "gold", "dark" };
                for (int i = 0; i < resources.Length; i++)
                    account.Resources[resources[i]] += reward[i];
                replies.Add(new object[] { 2064, new object[] { 1 } });
                replies.Add(new object[] { 1001, UserData(account) });
            };
            // 8 [opponent uid] → 8 [battle id, attacker, defender base, type, attack power, defence power]
            handlers[8] = (account, data, replies) =>
            {
                Account defender = arenaLadder.FirstOrDefault(a => a.Uid.ToString() == data.ToString());
                if (defender == null || defender == account || account.ArenaFightsLeft <= 0)
                    return;
                account.ArenaFightsLeft--;
                Battle battle = NewBattle(account, "arena", defender.Name);
                replies.Add(new object[] { 8, new object[] { battle.Id, AttackData(account, battle), BaseDefense(defender, battle), "arena", AttackPower(account), DefencePower(defender) } });
            };
            // 7 ends an arena fight with 9; other fights end as before
            Handler end = handlers[7];
            handlers[7] = (account, data, replies) =>
            {
                Battle battle = account.Fight;
                if (battle != null && battle.Kind == "evp")
                {
                    account.Fight = null;
                    replies.Add(new object[] { 13, EvpResult(account, battle) });
                    return;
                }
                if (battle != null && battle.Kind == "challenge")
                {
                    account.Fight = null;
                    EndBattle(account, battle);
                    replies.Add(new object[] { 11, new object[] { Used(battle), battle.Win ? 1 : 0, battle.Stars } });
                    return;
                }
                if (battle == null || battle.Kind != "arena")
                {
                    end(account, data, replies);
                    return;
                }
                account.Fight = null;
                EndBattle(account, battle);
                replies.Add(new object[] { 9, ArenaResult(account, battle) });
            };

            // challenge: 1061 puts the invite on the world channel (2036, type 2) for 10 gold; 13 [uid] fights that
            // player's base → 10 [battle id, attacker, defender base, type]; its end (7) → 11 [soldiers used, win, stars]
            handlers[1061] = (account, data, replies) =>
            {
                if (!PayGold(account, ChatPrice, replies))
                    return;
                Dictionary<string, object> line = ChatLine(account);
                line["type"] = 2;
                line["data"] = new object[] { account.Uid.ToString() };
                PushTo(ChatListeners(account, 0), new object[] { 2036, new object[] { 0, line } });
            };
            handlers[13] = (account, data, replies) =>
            {
                Account defender = accounts.Values.FirstOrDefault(a => a.Uid.ToString() == data.GetString());
                if (defender == null || defender == account)
                    return;
                Battle battle = NewBattle(account, "challenge", defender.Name);
                // the landing areas come with the base (the client adds its own only to PvP and arena fights), as the client's Login table has them
                Dictionary<string, object> defence = BaseDefense(defender, battle);
                defence["login"] = BaseLanding;
                replies.Add(new object[] { 10, new object[] { battle.Id, AttackData(account, battle), defence, "challenge" } });
            };

            // 1052 → 1065 the event's times, 1043 [next stage, repairs bought]; 1053 → 1044 ranking; 1054 resets
            handlers[1052] = (account, data, replies) =>
            {
                replies.Add(new object[] { 1065, new object[] { new object[] { evpStart, evpStart + 86400, evpStart + 2 * 86400 } } });
                replies.Add(new object[] { 1043, new object[] { account.EvpStage, account.EvpBuyFix } });
            };
            handlers[1053] = (account, data, replies) => replies.Add(new object[] { 1044, new object[] {
                accounts.Values.Where(a => a.EvpStage > 1).OrderByDescending(a => a.EvpStage).Take(10).Select(a => new object[] { ShownName(a), a.EvpStage - 1 }).ToList() } });
            handlers[1054] = (account, data, replies) =>
            {
                account.EvpStage = 1;
                replies.Add(new object[] { 1043, new object[] { account.EvpStage, account.EvpBuyFix } });
            };
            // 14 [stage] → 12 [stage, the wave (the client fills in the rest), the player's base as the defence]
            handlers[14] = (account, data, replies) =>
            {
                int stage = data.GetInt32();
                if (stage < 1 || stage > account.EvpStage)
                    return;
                Battle battle = NewBattle(account, "evp", account.Name);
                battle.Fuben = stage;
                replies.Add(new object[] { 12, new object[] { stage, EvpWave(stage), BaseDefense(account, battle) } });
            };
            // 15 repairs the base in an event fight for (repairs bought + 1) * 100 gold → 14 ["success"] (or "fail"), 1001
            handlers[15] = (account, data, replies) =>
            {
                long cost = (account.EvpBuyFix + 1) * 100;
                if (account.Fight == null || account.Fight.Kind != "evp" || account.Resources["gold"] < cost)
                {
                    replies.Add(new object[] { 14, new object[] { "fail" } });
                    return;
                }
                account.Resources["gold"] -= cost;
                account.EvpBuyFix++;
                foreach (long[] hp in account.Fight.Buildings.Values)
                    hp[1] = 0;
                replies.Add(new object[] { 14, new object[] { "success" } });
                replies.Add(new object[] { 1001, UserData(account) });
            };
            // 16 the player leaves the event fight: lost
            handlers[16] = (account, data, replies) => account.Fight = null;
        }

        Dictionary<string, object> ArenaPage(Account account)
        {
            int rank = arenaLadder.IndexOf(account) + 1;
            // the opponents: the five ranked just above (or, at the top, the five below)
            List<object> opponents = arenaLadder.Skip(Math.Max(0, rank - 6)).Take(Math.Min(5, rank - 1)).Select(ArenaRow).ToList();
            if (opponents.Count == 0)
                opponents = arenaLadder.Skip(rank).Take(5).Select(ArenaRow).ToList();
            return new Dictionary<string, object>
            {
                { "status", 0 }, { "fightCDTime", 0 }, { "fightCDCost", 30 }, { "buyCnt", 0 },
                { "totalAttackWon", account.ArenaAttackWon }, { "totalAttackLose", account.ArenaAttackLose }, { "totalDefenseWon", 0 }, { "totalDefenseLose", 0 },
                { "nowRank", arenaLadder.Take(3).Select(ArenaRow).ToList() }, { "fightRank", opponents },
                { "wonCnt", account.ArenaWonCnt }, { "myRank", rank }, { "leftFightCnt", account.ArenaFightsLeft },
                { "fightDataSaveStatus", 1 }, { "fightDataSaveTime", 0 },
            };
        }

        /// <summary>The rewards of ranks 1-3 at HQ levels 1-3: cash, mine, gold, dark (the client's ArenaReward table).</summary>
        static readonly int[][][] ArenaRewards =
        {
            new[] { new[] { 3, 2, 1, 0 }, new[] { 6, 4, 2, 1 }, new[] { 9, 6, 3, 1 } },
            new[] { new[] { 2, 2, 1, 0 }, new[] { 4, 4, 2, 1 }, new[] { 6, 6, 3, 1 } },
            new[] { new[] { 1, 2, 1, 0 }, new[] { 2, 4, 2, 1 }, new[] { 3, 6, 3, 1 } },
        };

        /// <summary>The reward for the rank held at the HQ's level, or null where the table has none.</summary>
        int[] SettledReward(Account account)
        {
            int rank = arenaLadder.IndexOf(account) + 1, level = HomeLevel(account);
            return rank <= ArenaRewards.Length && level <= ArenaRewards[0].Length ? ArenaRewards[rank - 1][level - 1] : null;
        }

        /// <summary>2063's reward: status (0 to take, 1 taken today), settled rank, deadline (today's end), cash/mine/gold/dark; empty when none.</summary>
        Dictionary<string, object> ArenaReward(Account account)
        {
            int[] reward = SettledReward(account);
            if (reward == null)
                return new Dictionary<string, object>();
            return new Dictionary<string, object>
            {
                { "status", account.ArenaRewardTaken == DateTime.Today ? 1 : 0 }, { "settleRank", arenaLadder.IndexOf(account) + 1 },
                { "deadline", new DateTimeOffset(DateTime.Today.AddDays(1)).ToUnixTimeSeconds() },
                { "reward", new Dictionary<string, object> { { "cash", reward[0] }, { "mine", reward[1] }, { "gold", reward[2] }, { "dark", reward[3] } } },
            };
        }

        /// <summary>A ladder row: uid, 2 unused, name, win streak, attack power, defence power, rank.</summary>
        object ArenaRow(Account a)
        {
            return new object[] { a.Uid.ToString(), 0, 0, ShownName(a), a.ArenaWonCnt, AttackPower(a), DefencePower(a), arenaLadder.IndexOf(a) + 1 };
        }

        static int AttackPower(Account a)
        {
            return a.Soldiers.Sum(s => s.Level * 10);
        }

        static int DefencePower(Account a)
        {
            return a.Buildings.Sum(b => b.Level * 10);
        }

        /// <summary>Stage n's wave: n marines (s001) and n of s002, at level n.</summary>
        static Dictionary<string, object> EvpWave(int stage)
        {
            List<object> soldiers = new List<object>();
            foreach (string type in new[] { "s001", "s002" })
                for (int i = 0; i < stage; i++)
                    soldiers.Add(new Dictionary<string, object> { { "id", "w" + type + "_" + i }, { "type", type }, { "hp", 60 * stage }, { "level", stage } });
            return new Dictionary<string, object> { { "soldierList", soldiers } };
        }

        /// <summary>13: [held (the HQ stands), buildings standing]; a held stage opens the next.</summary>
        static object[] EvpResult(Account account, Battle battle)
        {
            int standing = battle.Buildings.Count(b => b.Value[1] < b.Value[0]);
            bool held = battle.Buildings.Any(b => b.Value[1] < b.Value[0] && battle.Types[b.Key] == "b1001");
            if (held && battle.Fuben == account.EvpStage)
                account.EvpStage++;
            return new object[] { held ? 1 : 0, standing };
        }

        /// <summary>9: win, destroyed share, my rank, enemy name, my old rank (the result shows it as the rank risen from), type, rank gained, stars, star gold.</summary>
        object[] ArenaResult(Account account, Battle battle)
        {
            Account defender = accounts.Values.First(a => a.Name == battle.Defender);
            int mine = arenaLadder.IndexOf(account), his = arenaLadder.IndexOf(defender);
            int gained = 0;
            if (battle.Win)
            {
                account.ArenaAttackWon++;
                account.ArenaWonCnt++;
                if (his < mine)
                {
                    ladder[his] = account;
                    ladder[mine] = defender;
                    gained = mine - his;
                }
            }
            else
            {
                account.ArenaAttackLose++;
                account.ArenaWonCnt = 0;
            }
            // a report row: attacker uid, the viewer's rank now, attacker name, defender uid, rank challenged, defender name, win, battle, ranks moved
            foreach (Account viewer in new[] { account, defender })
                viewer.ArenaReports.Insert(0, new object[] { account.Uid.ToString(), arenaLadder.IndexOf(viewer) + 1, ShownName(account), defender.Uid.ToString(), his + 1, ShownName(defender), battle.Win ? 1 : 0, battle.Id, gained });
            return new object[] { battle.Win ? 1 : 0, battle.Percent, arenaLadder.IndexOf(account) + 1, ShownName(defender), mine + 1, "arena", gained, battle.Stars, 0 };
        }
    }
}
