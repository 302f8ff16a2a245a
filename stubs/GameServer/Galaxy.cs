// Stand-in of the game server's galaxy jobs: the galaxy map (PvE chapters, PvP stars, gift boxes,
// fight log), the galaxy science tree, the newbie name, the star system and visits to other players'
// bases. Replies are built from the account's state and the request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServerStandIn
{
    public partial class Account
    {
        /// <summary>The last PvE dungeon opened to the player, and the stars won per dungeon.</summary>
        public int PveCur = 1;
        public Dictionary<int, int> PveStars = new Dictionary<int, int>();
        /// <summary>Chapter rewards taken: "chapter_gift" (gift 0, 1, 2 at 10, 20, 30 stars).</summary>
        public HashSet<string> PveRewards = new HashSet<string>();
        public List<string> GiftBoxes = new List<string> { "1", "2", "3" };
        /// <summary>PvP star id → the player who defends it there.</summary>
        public Dictionary<string, PvpStar> PvpStars = new Dictionary<string, PvpStar>();
        public List<Dictionary<string, object>> GalaxyLogs = new List<Dictionary<string, object>>();
        /// <summary>Science id without its level ("pve01_01") → level reached and when its upgrade ends.</summary>
        public Dictionary<string, long[]> Sciences = new Dictionary<string, long[]>();
        public string Nickname = "";
    }

    public class PvpStar
    {
        public int DefenderUid;
        public string DefenderName;
        public int DefenderLevel;
        public long Begin;
        public long ProtectEnd;
    }

    public partial class GameServer
    {
        /// <summary>PvE chapters and their dungeon ids, as the client's FubenMap table numbers them.</summary>
        static readonly int[][] Chapters = Enumerable.Range(0, 6).Select(c => Enumerable.Range(10 * c + 1, 10).ToArray()).ToArray();
        /// <summary>Each chapter's rewards at 10, 20 and 30 stars: LoginReward rows (the client's FubenChapter rewardIdList).</summary>
        static readonly string[][] ChapterRewards =
        {
            new[] { "1", "2", "3" }, new[] { "3", "4", "12" }, new[] { "2", "11", "21" },
            new[] { "3", "12", "22" }, new[] { "4", "11", "21" }, new[] { "4", "12", "22" },
        };
        /// <summary>The sciences of each chapter's planet (the client's GalaxyScience table: each one's level 1 opens the next).</summary>
        static readonly int[] PlanetSciences = { 4, 4, 4, 3, 5, 4 };
        /// <summary>Galaxy centre (b1011) level n opens the PvP stars of the first n+1 ids here.</summary>
        static readonly string[] PvpStarIds = { "7", "8", "9", "10" };
        const int PvpFightPeriod = 14400;

        void RegisterGalaxy()
        {
            handlers[2001] = (account, data, replies) => replies.Add(new object[] { 2001, DungeonData(account) });
            // a chapter's reward: [chapter, gift], once, when the chapter has its stars
            handlers[2002] = (account, data, replies) =>
            {
                int chapter = data[0].GetInt32(), gift = data[1].GetInt32();
                if (chapter < 1 || chapter > Chapters.Length || gift < 0 || gift > 2 || (int)ChapterRewardState(account, chapter - 1)[gift] != 1)
                    return;
                account.PveRewards.Add(chapter + "_" + gift);
                string row = ChapterRewards[chapter - 1][gift];
                GainResource(account, LotteryRewards[row].Key, LotteryRewards[row].Value);
                replies.Add(new object[] { 2002, new Dictionary<string, object> { { chapter.ToString(), ChapterRewardState(account, chapter - 1) }, { "reward", row } } });
                replies.Add(new object[] { 2007, ResourceData(account) });
            };
            handlers[2210] = (account, data, replies) => replies.Add(new object[] { 2210, PveList(account) });
            handlers[2203] = (account, data, replies) => replies.Add(new object[] { 2203, account.GiftBoxes.ConvertAll(b => (object)b) });
            handlers[2204] = (account, data, replies) =>
            {
                string box = data.ValueKind == JsonValueKind.String ? data.GetString() : data.ToString();
                if (!account.GiftBoxes.Remove(box))
                    return;
                replies.Add(new object[] { 2204, new object[] { box } });
                replies.Add(new object[] { 2203, account.GiftBoxes.ConvertAll(b => (object)b) });
            };
            handlers[2213] = (account, data, replies) => replies.Add(new object[] { 2213, account.GalaxyLogs });
            handlers[2205] = (account, data, replies) => replies.Add(new object[] { 2205, PvpList(account) });
            handlers[2207] = (account, data, replies) =>
            {
                // Each open star still empty gets a defender: another player, in turn.
                List<object> added = new List<object>();
                List<Account> others = new List<Account>();
                foreach (Account other in accounts.Values)
                {
                    if (other != account)
                        others.Add(other);
                }
                foreach (string star in OpenPvpStars(account))
                {
                    if (account.PvpStars.ContainsKey(star) || others.Count == 0)
                        continue;
                    Account defender = others[account.PvpStars.Count % others.Count];
                    account.PvpStars[star] = new PvpStar { DefenderUid = defender.Uid, DefenderName = ShownName(defender), DefenderLevel = HomeLevel(defender), Begin = Now() };
                    added.Add(PvpStarData(star, account.PvpStars[star]));
                }
                replies.Add(new object[] { 2207, added });
            };
            handlers[2208] = (account, data, replies) =>
            {
                string star = data[0].GetString();
                PvpStar current;
                if (!account.PvpStars.TryGetValue(star, out current))
                    return;
                foreach (Account other in accounts.Values)
                {
                    if (other != account && other.Uid != current.DefenderUid)
                    {
                        account.PvpStars[star] = new PvpStar { DefenderUid = other.Uid, DefenderName = ShownName(other), DefenderLevel = HomeLevel(other), Begin = Now() };
                        break;
                    }
                }
                replies.Add(new object[] { 2208, PvpStarData(star, account.PvpStars[star]) });
            };
            // newbie name: a random free name (→ 1056), then set it (→ 1009 result, 1008 the name)
            handlers[1071] = (account, data, replies) =>
            {
                string name;
                do
                    name = "指挥官" + random.Next(10000, 100000);
                while (NameTaken(name, account));
                replies.Add(new object[] { 1056, new object[] { name } });
            };
            handlers[1024] = (account, data, replies) =>
            {
                string name = data[0].GetString().Trim();
                int result = name.Length == 0 ? 1 : NameTaken(name, account) ? 2 : 0;
                replies.Add(new object[] { 1009, new object[] { result } });
                if (result != 0)
                    return;
                account.Nickname = name;
                replies.Add(new object[] { 1008, new object[] { new Dictionary<string, object> { { "nickname", name } } } });
            };
            handlers[3008] = (account, data, replies) => account.CgWatched = data[0].GetInt32();
            handlers[3005] = (account, data, replies) => account.GuideStep = data[0].ToString();
            // the star system: where the player is (→ 10001), who lives in an area (→ 10003); a visit (→ 1027)
            handlers[9] = (account, data, replies) =>
            {
                int[] at = UniversePos(account);
                replies.Add(new object[] { 10001, new object[] { 1, at[0], at[1] } });
            };
            handlers[10] = (account, data, replies) =>
            {
                int x1 = data[0].GetInt32(), y1 = data[1].GetInt32(), x2 = data[2].GetInt32(), y2 = data[3].GetInt32();
                List<object> found = new List<object>();
                foreach (Account other in accounts.Values)
                {
                    int[] at = UniversePos(other);
                    if (at[0] >= x1 && at[0] <= x2 && at[1] >= y1 && at[1] <= y2)
                        found.Add(new object[] { other.Uid, ShownName(other), at[0], at[1] });
                }
                replies.Add(new object[] { 10003, new object[] { new object[] { x1, y1, x2, y2 }, found } });
            };
            handlers[1046] = (account, data, replies) =>
            {
                string uid = data[0].ToString();
                foreach (Account other in accounts.Values)
                {
                    if (other.Uid.ToString() != uid)
                        continue;
                    List<object> buildings = other.Buildings.ConvertAll(b => (object)new Dictionary<string, object>
                        { { "id", b.Uid }, { "type", b.Type }, { "level", b.Level }, { "pos", new[] { b.X, b.Y } } });
                    replies.Add(new object[] { 1027, new object[] { new Dictionary<string, object>
                        { { "buildingList", buildings }, { "soldierList", new List<object>() }, { "name", ShownName(other) }, { "population", 0 } } } });
                }
            };
            handlers[2212] = (account, data, replies) => replies.Add(new object[] { 2212, UpgradeScience(account, data[0].GetString(), data[1].GetInt32()) });
        }

        readonly Random random = new Random();

        bool NameTaken(string name, Account self)
        {
            foreach (Account other in accounts.Values)
            {
                if (other != self && other.Nickname == name)
                    return true;
            }
            return false;
        }

        static string ShownName(Account account)
        {
            return account.Nickname.Length > 0 ? account.Nickname : account.Name;
        }

        /// <summary>Each home has its place in the universe (0-5000 both ways), laid out by uid on a 50 × 50 grid, 40 apart.</summary>
        static int[] UniversePos(Account account)
        {
            return new[] { 100 + account.Uid % 50 * 40, 100 + account.Uid / 50 % 50 * 40 };
        }

        static int HomeLevel(Account account)
        {
            return account.Buildings.Count > 0 ? account.Buildings[0].Level : 1;
        }

        static Dictionary<string, object> DungeonData(Account account)
        {
            Dictionary<string, object> chapters = new Dictionary<string, object>();
            for (int c = 0; c < Chapters.Length; c++)
            {
                int[] dungeons = Chapters[c];
                // the stars won in the chapter of all it holds (FightChoose's star bar), its rewards' states
                chapters[(c + 1).ToString()] = new Dictionary<string, object> { { "cur", ChapterStars(account, c) }, { "max", 3 * dungeons.Length }, { "reward", ChapterRewardState(account, c) } };
            }
            Dictionary<string, object> stars = new Dictionary<string, object>();
            foreach (KeyValuePair<int, int> star in account.PveStars)
                stars[star.Key.ToString()] = star.Value;
            // 1 for each open dungeon not yet fought: its first entry
            Dictionary<string, object> first = new Dictionary<string, object>();
            for (int id = 1; id <= account.PveCur; id++)
                first[id.ToString()] = account.PveStars.ContainsKey(id) ? 0 : 1;
            return new Dictionary<string, object>
            {
                { "cur", account.PveCur }, { "max", Chapters[Chapters.Length - 1][Chapters[Chapters.Length - 1].Length - 1] },
                { "chapter", chapters }, { "star", stars }, { "first", first },
            };
        }

        static int ChapterStars(Account account, int c)
        {
            int stars = 0;
            foreach (int id in Chapters[c])
                stars += account.PveStars.TryGetValue(id, out int star) ? star : 0;
            return stars;
        }

        /// <summary>Each reward of chapter c (0-based): 0 too few stars, 1 to take, 2 taken.</summary>
        static List<object> ChapterRewardState(Account account, int c)
        {
            List<object> state = new List<object>();
            for (int gift = 0; gift < 3; gift++)
                state.Add(account.PveRewards.Contains((c + 1) + "_" + gift) ? 2 : ChapterStars(account, c) >= 10 * (gift + 1) ? 1 : 0);
            return state;
        }

        /// <summary>The PvE stars of the chapters the player has cleared, with the sciences open there (level 0 until researched).</summary>
        static List<object> PveList(Account account)
        {
            List<object> list = new List<object>();
            for (int c = 0; c < Chapters.Length; c++)
            {
                int[] dungeons = Chapters[c];
                if (!account.PveStars.ContainsKey(dungeons[dungeons.Length - 1]))
                    continue;
                List<object> sciences = new List<object>();
                for (int sci = 1; sci <= PlanetSciences[c]; sci++)
                {
                    string id = string.Format("pve{0:D2}_{1:D2}", c + 1, sci);
                    if (ScienceOpen(account, id))
                        sciences.Add(ScienceData(id, account.Sciences.TryGetValue(id, out long[] state) ? state : new long[2]));
                }
                list.Add(new Dictionary<string, object>
                {
                    { "pveStarId", (c + 1).ToString() }, { "isInScience", 1 }, { "lastBeAttackedTime", 0 },
                    { "pirateId", 0 }, { "pirateLevel", 0 }, { "pirateName", "" }, { "scienceList", sciences },
                });
            }
            return list;
        }

        /// <summary>A science ("pve01_02") is open once its chapter is three-starred and, past the first, the one before it has level 1.</summary>
        static bool ScienceOpen(Account account, string id)
        {
            int c = int.Parse(id.Substring(3, 2)) - 1, sci = int.Parse(id.Substring(6, 2));
            return c >= 0 && c < Chapters.Length && sci >= 1 && sci <= PlanetSciences[c] && ChapterStars(account, c) == 3 * Chapters[c].Length
                && (sci == 1 || account.Sciences.TryGetValue(string.Format("pve{0:D2}_{1:D2}", c + 1, sci - 1), out long[] before) && before[0] >= 1);
        }

        static Dictionary<string, object> ScienceData(string id, long[] state)
        {
            return new Dictionary<string, object> { { "scienceId", string.Format("{0}_{1:D2}", id, state[0]) }, { "finishTimestamp", state[1] }, { "showTimestamp", state[1] } };
        }

        /// <summary>
        /// Starts the next level (up to 3) of an open science (cfg id "pveNN_MM_LL"): level n costs 200·n mineral and
        /// gas and takes 300·n s; with the flag 1 it ends at once. Level 1 also lists the science it opens.
        /// </summary>
        List<object> UpgradeScience(Account account, string cfgId, int immediately)
        {
            string id = cfgId.Substring(0, 8);
            int level = int.Parse(cfgId.Substring(9, 2));
            long[] state;
            account.Sciences.TryGetValue(id, out state);
            if (immediately == 1 && state != null && state[0] == level)
                state[1] = Now();
            else if (ScienceOpen(account, id) && level <= 3 && (state == null ? level == 1 : level == state[0] + 1 && state[1] <= Now()))
            {
                if (account.Resources["cash"] < 200 * level || account.Resources["mine"] < 200 * level)
                    return new List<object>();
                account.Resources["cash"] -= 200 * level;
                account.Resources["mine"] -= 200 * level;
                state = new long[] { level, immediately == 1 ? Now() : Now() + 300 * level };
                account.Sciences[id] = state;
            }
            else
                return new List<object>();
            List<object> reply = new List<object> { ScienceData(id, state) };
            string next = string.Format("{0}{1:D2}", id.Substring(0, 6), int.Parse(id.Substring(6, 2)) + 1);
            if (level == 1 && ScienceOpen(account, next) && !account.Sciences.ContainsKey(next))
                reply.Add(ScienceData(next, new long[2]));
            return reply;
        }

        List<object> PvpList(Account account)
        {
            List<object> stars = new List<object>();
            foreach (KeyValuePair<string, PvpStar> star in account.PvpStars)
                stars.Add(PvpStarData(star.Key, star.Value));
            return new List<object> { Now() - Now() % PvpFightPeriod + PvpFightPeriod, stars };
        }

        static Dictionary<string, object> PvpStarData(string id, PvpStar star)
        {
            return new Dictionary<string, object>
            {
                { "pvpStarId", id }, { "defenserId", star.DefenderUid.ToString() }, { "defenserName", star.DefenderName },
                { "defenserLevel", star.DefenderLevel }, { "beginTimestamp", star.Begin }, { "protectEndTimestamp", star.ProtectEnd },
            };
        }

        static List<string> OpenPvpStars(Account account)
        {
            int level = 0;
            foreach (Building b in account.Buildings)
            {
                if (b.Type == "b1011")
                    level = Math.Max(level, b.Level);
            }
            return new List<string>(PvpStarIds).GetRange(0, level == 0 ? 0 : Math.Min(PvpStarIds.Length, level + 1));
        }
    }
}
