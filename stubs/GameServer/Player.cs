// Stand-in of the game server's player jobs: main tasks and achievements, bag (get, use, buy), cash shop
// (gold only; real-money orders are recorded and stay unpaid), VIP, first charge / month card / charge rewards
// status, starcraft fund, activities (login lottery, daily sign-in and its streak, activation codes), notices.
// Replies are built from the account's state and the server's own catalogue below.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServerStandIn
{
    public partial class Account
    {
        /// <summary>Main task the player is on (0 = all done) and its counter for counted tasks.</summary>
        public int TaskId = 1;
        public int TaskCount;
        /// <summary>Soldiers trained in all (achievement 2).</summary>
        public int SoldiersTrained;
        /// <summary>Achievement id -> claimed.</summary>
        public HashSet<string> AchievementsClaimed = new HashSet<string>();
        /// <summary>Bag: item id -> number held.</summary>
        public SortedDictionary<string, int> Items = new SortedDictionary<string, int> { { "1001", 2 } };
        public int BagGrids = 50;
        public long ProtectUntil;
        public int VipPoints;
        /// <summary>VIP active from VipStart for VipSeconds (time cards); gift levels bought; day the daily VIP items were taken.</summary>
        public long VipStart;
        public long VipSeconds;
        public HashSet<int> VipGiftsBought = new HashSet<int>();
        public DateTime VipItemsTaken;
        /// <summary>Gold charged with real money (never: no order is paid), month card end and day picked.</summary>
        public int Charged;
        public HashSet<int> ChargeTiersTaken = new HashSet<int>();
        /// <summary>Starcraft fund bought (with gold), fund tiers taken.</summary>
        public bool FundBought;
        public HashSet<int> FundTaken = new HashSet<int>();
        public long MonthCardUntil;
        public DateTime MonthCardPicked;
        /// <summary>Login lottery: day drawn, reward drawn, day taken.</summary>
        public DateTime LotteryDrawn;
        public string LotteryReward = "0";
        public DateTime LotteryTaken;
        /// <summary>Real-money orders made: good id each; none is ever paid here.</summary>
        public List<string> UnpaidOrders = new List<string>();
        /// <summary>Dates signed in on, and activation codes already used.</summary>
        public HashSet<DateTime> SignedDates = new HashSet<DateTime>();
        public HashSet<string> CodesUsed = new HashSet<string>();
        /// <summary>First day of the sign-in streak whose gift was taken.</summary>
        public DateTime StreakClaimed;
    }

    public partial class GameServer
    {
        /// <summary>Notices every player gets after login (title, content).</summary>
        public readonly List<KeyValuePair<string, string>> Notices = new List<KeyValuePair<string, string>>();
        /// <summary>Activation (CDK) codes the server accepts (ActivationCodes.txt), each worth that much gold once per player.</summary>
        public readonly Dictionary<string, int> ActivationCodes = new Dictionary<string, int>();

        // Main tasks: id -> type (1 build, 2 upgrade, other counted), building type, need, reward cash, mine, gold.
        static readonly Dictionary<int, object[]> TaskList = new Dictionary<int, object[]>
        {
            { 1, new object[] { 1, "b1022", 1, 500, 0, 10 } },
            { 2, new object[] { 2, "b1001", 2, 1000, 500, 20 } },
            { 3, new object[] { 6, "", 10, 500, 500, 10 } },
        };

        // Achievements: id -> building type whose level counts ("train" soldiers trained, "win" fights won), need, reward cash, mine, gold.
        static readonly Dictionary<string, object[]> AchievementList = new Dictionary<string, object[]>
        {
            { "1", new object[] { "b1001", 2, 500, 0, 0 } },
            { "2", new object[] { "train", 100, 0, 3300, 0 } },
            { "3", new object[] { "win", 10, 0, 0, 210 } },
        };

        // Bag items: id -> gold price, resource given on use, amount, shield seconds, seconds taken off a building's work.
        static readonly Dictionary<string, object[]> ItemList = new Dictionary<string, object[]>
        {
            { "1001", new object[] { 10, "cash", 1000, 0, 0 } },
            { "1002", new object[] { 10, "mine", 1000, 0, 0 } },
            { "1003", new object[] { 5, "", 0, 0, 300 } },
            { "1004", new object[] { 5, "", 0, 0, 0 } },
            { "1005", new object[] { 50, "", 0, 28800, 0 } },
            { "1006", new object[] { 30, "", 0, 0, 0 } },
            { "10601001", new object[] { 5, "", 0, 0, 300 } },
            { "10602001", new object[] { 50, "", 0, 0, 3600 } },
            { "10603001", new object[] { 300, "", 0, 0, 28800 } },
        };

        // Time far ahead: the shop's goods are on sale and shown until then.
        const long Forever = 2000000000;
        // Reward (LoginReward row) of the first charge.
        const int FirstChargeReward = 5;

        // Cash shop goods bought with gold: id -> price, resource given, amount, shield seconds, item given.
        static readonly Dictionary<string, object[]> ShopGoods = new Dictionary<string, object[]>
        {
            { "c201", new object[] { 10, "cash", 1000, 0, "" } },
            { "c202", new object[] { 10, "mine", 3300, 0, "" } },
            { "c301", new object[] { 50, "", 0, 28800, "" } },
            { "c401", new object[] { 5, "", 0, 0, "1003" } },
            { "c501", new object[] { 30, "vip", 100, 0, "" } },
        };

        // VIP levels: points needed, gift price in gold, gift items, daily items (level 0 has none)
        static readonly int[] VipScores = { 0, 100, 500, 1500 };
        static readonly int[] VipGiftPrices = { 0, 30, 60, 120 };
        static readonly string[][] VipGiftItems = { new string[0], new[] { "1001x5", "1005x1" }, new[] { "1001x10", "1005x1" }, new[] { "1001x15", "1005x1" } };
        static readonly string[] VipDailyItems = { "", "1003x1", "1003x2", "1003x3" };
        // gift packs the client's gift view lists (vipGift_1 ... vipGift_12)
        const int VipGiftCount = 12;
        const string VipTimeCard = "1006";

        void RegisterPlayer()
        {
            // activation codes, one "CODE=gold" a line, from ActivationCodes.txt beside the program
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ActivationCodes.txt")))
            {
                string[] code = line.Split('=');
                if (code.Length == 2)
                    ActivationCodes[code[0].Trim()] = int.Parse(code[1]);
            }
            // main task: [notice task, shown task, rewards to take]
            handlers[3001] = (account, data, replies) => replies.Add(new object[] { 3001, TaskInfoData(account) });
            handlers[3002] = (account, data, replies) =>
            {
                int id = account.TaskId;
                if (id == 0 || TaskStatus(account, id) != 2)
                {
                    replies.Add(new object[] { 3002, new object[] { 0 } });
                    return;
                }
                object[] task = TaskList[id];
                GainResource(account, "cash", (int)task[3]);
                GainResource(account, "mine", (int)task[4]);
                GainResource(account, "gold", (int)task[5]);
                account.TaskId = TaskList.ContainsKey(id + 1) ? id + 1 : 0;
                account.TaskCount = 0;
                replies.Add(new object[] { 3002, new object[] { id } });
                replies.Add(new object[] { 2007, ResourceData(account) });
                replies.Add(new object[] { 3001, TaskInfoData(account) });
            };

            // achievements: {id: [status 0 doing / 1 to take / 2 taken, progress, need]}
            handlers[2100] = (account, data, replies) => replies.Add(new object[] { 1062, AchievementData(account) });
            handlers[2101] = (account, data, replies) =>
            {
                string id = PlayerArg(data, 0);
                Dictionary<string, object> all = AchievementData(account);
                if (!all.ContainsKey(id) || (int)((object[])all[id])[0] != 1)
                    return;
                object[] a = AchievementList[id];
                account.AchievementsClaimed.Add(id);
                GainResource(account, "cash", (int)a[2]);
                GainResource(account, "mine", (int)a[3]);
                GainResource(account, "gold", (int)a[4]);
                replies.Add(new object[] { 1060, new Dictionary<string, object> { { id, AchievementData(account)[id] } } });
                replies.Add(new object[] { 2007, ResourceData(account) });
            };

            // bag: [{max_grid, bag: {slot: {id, num, is_new}}}]
            handlers[2311] = (account, data, replies) => replies.Add(new object[] { 2311, new object[] { BagData(account) } });
            handlers[2312] = handlers[2311];
            handlers[2313] = (account, data, replies) =>
            {
                string id = PlayerArg(data, 0);
                int num = Math.Max(1, PlayerArgInt(data, 1));
                int held;
                if (!account.Items.TryGetValue(id, out held) || held < num || !ItemList.ContainsKey(id))
                {
                    replies.Add(new object[] { 2313, new object[] { 0, id, num } });
                    return;
                }
                object[] item = ItemList[id];
                TakeItem(account, id, num);
                GainResource(account, (string)item[1], (int)item[2] * num);
                AddShield(account, (int)item[3] * num, replies);
                // a speed-up item is used on the building named in its parameters: [id, num, [building uid]]
                string uid = data.GetArrayLength() > 2 && data[2].ValueKind == JsonValueKind.Array && data[2].GetArrayLength() > 0 ? data[2][0].ToString() : "";
                long[] work;
                if ((int)item[4] > 0 && account.Works.TryGetValue(uid, out work))
                {
                    work[1] -= (long)(int)item[4] * num;
                    replies.Add(new object[] { 1066, new object[] { uid, Math.Max(0, work[0] + work[1] - Now()) } });
                    replies.Add(new object[] { 1003, SpedUp(account, uid) });
                }
                replies.Add(new object[] { 2311, new object[] { BagData(account) } });
                replies.Add(new object[] { 2313, new object[] { 1, id, num } });
                replies.Add(new object[] { 2007, ResourceData(account) });
            };
            handlers[2315] = (account, data, replies) =>
            {
                string id = PlayerArg(data, 0);
                int num = Math.Max(1, PlayerArgInt(data, 1));
                bool ok = ItemList.ContainsKey(id) && PayGold(account, (int)ItemList[id][0] * num);
                if (ok)
                {
                    AddItem(account, id, num);
                    replies.Add(new object[] { 2311, new object[] { BagData(account) } });
                    replies.Add(new object[] { 2007, ResourceData(account) });
                }
                replies.Add(new object[] { 2315, new object[] { ok ? 1 : 0, id } });
            };

            // cash shop: [{good id: [cdTime, userLimit, maxUserLimit, serverLimit, maxServerLimit, startTime,
            // endTime, limitType, showStartTime, showEndTime, saleOffshowStartTime, saleOffshowEndTime]}]
            handlers[1029] = (account, data, replies) =>
            {
                Dictionary<string, object> goods = new Dictionary<string, object>();
                foreach (string id in ShopGoods.Keys)
                    goods[id] = new object[] { 0, 0, 0, 0, 0, 0, Forever, 0, 0, Forever, 0, 0 };
                replies.Add(new object[] { 1014, new object[] { goods } });
            };
            handlers[1028] = (account, data, replies) =>
            {
                string id = PlayerArg(data, 0);
                int num = Math.Max(1, PlayerArgInt(data, 1));
                object[] good;
                if (!ShopGoods.TryGetValue(id, out good) || !PayGold(account, (int)good[0] * num))
                {
                    replies.Add(new object[] { 1013, new object[] { 0L } });
                    return;
                }
                if ((string)good[1] == "vip")
                {
                    account.VipPoints += (int)good[2] * num;
                    replies.Add(new object[] { 2401, VipInfo(account) });
                }
                else
                    GainResource(account, (string)good[1], (int)good[2] * num);
                AddShield(account, (int)good[3] * num, replies);
                if ((string)good[4] != "")
                {
                    AddItem(account, (string)good[4], num);
                    replies.Add(new object[] { 2311, new object[] { BagData(account) } });
                }
                replies.Add(new object[] { 2007, ResourceData(account) });
                replies.Add(new object[] { 1013, new object[] { 1L } });
            };
            // real-money order: the order is made and kept unpaid; payment happens in the platform's SDK only
            handlers[1055] = (account, data, replies) =>
            {
                string id = PlayerArg(data, 1);
                account.UnpaidOrders.Add(id);
                replies.Add(new object[] { 1049, new object[] { 1, account.Uid + "_" + account.UnpaidOrders.Count, id, new Dictionary<string, object>() } });
            };

            // first charge (1 = not charged yet), month card [status, seconds left, days left], charge rewards
            // [seconds left, gold charged, {reward id: status}]: from what the account has paid (nothing is ever paid)
            handlers[2060] = (account, data, replies) => replies.Add(new object[] { 2050, account.Charged == 0 ? 1 : 0 });
            handlers[2061] = (account, data, replies) => replies.Add(new object[] { 2051, FirstChargeReward });
            handlers[2070] = (account, data, replies) =>
            {
                replies.Add(new object[] { 2060, 1 });
                replies.Add(new object[] { 2061, MonthCardData(account) });
            };
            handlers[2071] = (account, data, replies) =>
            {
                if ((int)MonthCardData(account)[0] == 1)
                {
                    account.MonthCardPicked = DateTime.Today;
                    GainResource(account, "gold", MonthCardGold);
                    replies.Add(new object[] { 2007, ResourceData(account) });
                }
                replies.Add(new object[] { 2061, MonthCardData(account) });
            };
            handlers[2080] = (account, data, replies) =>
            {
                replies.Add(new object[] { 2070, 1 });
                replies.Add(new object[] { 2071, new object[0] });
                Dictionary<string, object> tiers = new Dictionary<string, object>();
                for (int tier = 1; tier <= ChargeTiers.Length; tier++)
                    tiers[tier.ToString()] = account.ChargeTiersTaken.Contains(tier) ? 2 : account.Charged >= ChargeTiers[tier - 1] ? 1 : 0;
                replies.Add(new object[] { 2072, new object[] { -1, account.Charged, tiers } });
            };

            // starcraft fund: info {buy 0 VIP too low / 1 can buy / 2 bought, vip, status {id: [0 / 1 to take / 2 taken, gold, base level]}},
            // buy it with gold, take a tier
            handlers[2106] = (account, data, replies) => replies.Add(new object[] { 2100, FundData(account) });
            handlers[2105] = (account, data, replies) =>
            {
                if (!account.FundBought && VipLevel(account) >= FundVip && PayGold(account, FundPrice))
                {
                    account.FundBought = true;
                    replies.Add(new object[] { 2007, ResourceData(account) });
                }
                replies.Add(new object[] { 2100, FundData(account) });
            };
            handlers[2107] = (account, data, replies) =>
            {
                int id = PlayerArgInt(data, 0);
                if (id >= 1 && id <= FundTiers.Length && FundStatus(account, id) == 1)
                {
                    account.FundTaken.Add(id);
                    GainResource(account, "gold", FundTiers[id - 1][1]);
                    replies.Add(new object[] { 2007, ResourceData(account) });
                }
                replies.Add(new object[] { 2100, FundData(account) });
            };

            RegisterSevenDays();
            RegisterDiscountSale();
            RegisterConsume();
            RegisterSuperSoldier();
            // login lottery: draw today's reward (1042), then take it (1043): the activity's new state [1, data]
            handlers[1042] = (account, data, replies) =>
            {
                if (account.LotteryDrawn == DateTime.Today)
                    return;
                account.LotteryDrawn = DateTime.Today;
                account.LotteryReward = LotteryRewards.Keys.ElementAt(random.Next(LotteryRewards.Count));
                replies.Add(new object[] { 1025, new object[] { 1, LotteryData(account) } });
            };
            handlers[1043] = (account, data, replies) =>
            {
                if (account.LotteryDrawn != DateTime.Today || account.LotteryTaken == DateTime.Today)
                    return;
                account.LotteryTaken = DateTime.Today;
                GainResource(account, LotteryRewards[account.LotteryReward].Key, LotteryRewards[account.LotteryReward].Value);
                replies.Add(new object[] { 2007, ResourceData(account) });
                replies.Add(new object[] { 2055, new object[] { int.Parse(account.LotteryReward) } });
                replies.Add(new object[] { 1025, new object[] { 1, LotteryData(account) } });
            };
            handlers[1045] = (account, data, replies) => replies.Add(new object[] { 1026, ActivityList(account) });
            // daily sign-in: the next item of the month's calendar (one per day signed) into the bag, then the activities again
            handlers[1039] = (account, data, replies) =>
            {
                if (!account.SignedDates.Add(DateTime.Today))
                    return;
                string[] item = SignCalendar[account.SignedDates.Count(d => d.Year == DateTime.Today.Year && d.Month == DateTime.Today.Month) - 1].Split('x');
                AddItem(account, item[0], int.Parse(item[1]));
                replies.Add(new object[] { 2311, new object[] { BagData(account) } });
                replies.Add(new object[] { 1026, ActivityList(account) });
            };
            // sign-in streak gift (3 days running, once a streak): one of the rewards drawn, shown with the others
            // [[reward id], [other id, other id]]
            handlers[1056] = (account, data, replies) =>
            {
                DateTime first;
                if (StreakStatus(account, out first) != 1)
                    return;
                account.StreakClaimed = first;
                List<string> ids = StreakRewards.Keys.OrderBy(k => random.Next()).ToList();
                GainResource(account, StreakRewards[ids[0]].Key, StreakRewards[ids[0]].Value);
                replies.Add(new object[] { 1050, new object[] { new object[] { int.Parse(ids[0]) }, new object[] { int.Parse(ids[1]), int.Parse(ids[2]) } } });
                replies.Add(new object[] { 2007, ResourceData(account) });
                replies.Add(new object[] { 1026, ActivityList(account) });
            };
            // VIP: use a time card [item id], gift packs [{vipGift_n: 1 bought}], buy a pack [id, gold], daily items
            handlers[2402] = (account, data, replies) =>
            {
                string id = PlayerArg(data, 0);
                int held;
                bool ok = id == VipTimeCard && VipLevel(account) > 0 && account.Items.TryGetValue(id, out held);
                if (ok)
                {
                    TakeItem(account, id, 1);
                    if (account.VipStart + account.VipSeconds < Now())
                    {
                        account.VipStart = Now();
                        account.VipSeconds = 0;
                    }
                    account.VipSeconds += 86400;
                    replies.Add(new object[] { 2311, new object[] { BagData(account) } });
                    replies.Add(new object[] { 2401, VipInfo(account) });
                }
                replies.Add(new object[] { 2402, new object[] { ok ? 1 : 0 } });
            };
            handlers[2403] = (account, data, replies) => replies.Add(new object[] { 2403, VipGifts(account) });
            handlers[2404] = (account, data, replies) =>
            {
                string id = PlayerArg(data, 0);
                int level;
                bool ok = id.StartsWith("vipGift_") && int.TryParse(id.Substring(8), out level) && level < VipScores.Length && level <= VipLevel(account)
                    && !account.VipGiftsBought.Contains(level) && PayGold(account, VipGiftPrices[level]);
                if (ok)
                {
                    level = int.Parse(id.Substring(8));
                    account.VipGiftsBought.Add(level);
                    foreach (string item in VipGiftItems[level])
                        AddItem(account, item.Split('x')[0], int.Parse(item.Split('x')[1]));
                    replies.Add(new object[] { 2311, new object[] { BagData(account) } });
                    replies.Add(new object[] { 2007, ResourceData(account) });
                }
                replies.Add(new object[] { 2404, new object[] { ok ? 1 : 0, id } });
            };
            handlers[2405] = (account, data, replies) =>
            {
                int level = VipLevel(account);
                bool ok = level > 0 && account.VipStart + account.VipSeconds > Now() && account.VipItemsTaken != DateTime.Today;
                if (ok)
                {
                    account.VipItemsTaken = DateTime.Today;
                    AddItem(account, VipDailyItems[level].Split('x')[0], int.Parse(VipDailyItems[level].Split('x')[1]));
                    replies.Add(new object[] { 2311, new object[] { BagData(account) } });
                    replies.Add(new object[] { 2401, VipInfo(account) });
                }
                replies.Add(new object[] { 2405, new object[] { ok ? 1 : 0 } });
            };

            // activation code: [{msg}]
            handlers[1048] = (account, data, replies) =>
            {
                string code = PlayerArg(data, 0).Trim();
                int gold;
                string msg;
                if (!ActivationCodes.TryGetValue(code, out gold))
                    msg = "激活码无效";
                else if (!account.CodesUsed.Add(code))
                    msg = "激活码已使用";
                else
                {
                    GainResource(account, "gold", gold);
                    replies.Add(new object[] { 2007, ResourceData(account) });
                    msg = "领取成功，获得军费x" + gold;
                }
                replies.Add(new object[] { 1039, new object[] { new Dictionary<string, object> { { "msg", msg } } } });
            };

            handlers[1047] = (account, data, replies) => replies.Add(new object[] { 1011, new object[]
                { Notices.ConvertAll(n => (object)new Dictionary<string, object> { { "title", n.Key }, { "content", n.Value } }) } });
        }

        /// <summary>Test fixture: an account made before its first login, so its state can be set up.</summary>
        public Account CreateAccount(string name, string password)
        {
            lock (gate)
            {
                Account account = NewAccount(name, password);
                accounts[name] = account;
                return account;
            }
        }

        // item x number given for signing in on each day of the month
        static readonly string[] SignCalendar = ("1001x1 1002x1 1003x1 1004x1 1005x1 1006x1 1001x2 1002x2 1003x2 1004x2 1005x2 1006x2 1001x2 1002x3 1003x3 "
            + "1004x3 1005x3 1006x3 1001x3 1002x3 1003x4 1004x4 1005x4 1006x4 1001x4 1002x4 1003x4 1004x5 1005x5 1006x5 1001x5").Split(' ');

        /// <summary>[{activity id: fields}]: every activity the client has a view for, each with the state its view reads.</summary>
        static object[] ActivityList(Account account)
        {
            return new object[] { new Dictionary<string, object>
            {
                { "1", ActivityFields(1, LotteryData(account)) },
                { "2", ActivityFields(2, SignData(account)) },
                { "4", TopActivity(3, CompassData(account)) },
                { "5", ActivityFields(11, SaleData(account, 0)) },
                { "6", TopActivity(4, new Dictionary<string, object>()) },
                { "7", TopActivity(1, SuperData(account)) },
                { "10", TopActivity(2, new Dictionary<string, object>()) },
                { "24", TopActivity(12, ConsumeData(account)) },
                { "13", ActivityFields(9, new Dictionary<string, object>()) },
                { "12", ActivityFields(10, new Dictionary<string, object>()) },
                { "14", ActivityFields(5, new Dictionary<string, object>()) },
                { "17", ActivityFields(6, new Dictionary<string, object>()) },
                { "18", ActivityFields(7, new Dictionary<string, object>()) },
                { "19", ActivityFields(8, new Dictionary<string, object> { { "status", 0 } }) },
            } };
        }

        /// <summary>Daily sign-in: this month's signed days and the streak.</summary>
        static Dictionary<string, object> SignData(Account account)
        {
            DateTime today = DateTime.Today;
            Dictionary<string, object> days = new Dictionary<string, object>();
            for (int day = 1; day <= 31; day++)
                days[day.ToString()] = day <= DateTime.DaysInMonth(today.Year, today.Month) && account.SignedDates.Contains(new DateTime(today.Year, today.Month, day)) ? 1 : 0;
            DateTime first;
            int status = StreakStatus(account, out first);
            int run = (int)(today - first).TotalDays + (account.SignedDates.Contains(today) ? 1 : 0);
            return new Dictionary<string, object> { { "sign_day", days }, { "continue_sign_cnt", run }, { "continue_sign_reward_status", status } };
        }

        /// <summary>Login lottery: status 0 draw left (cnt 1), 1 drawn, 2 taken; the reward drawn.</summary>
        static Dictionary<string, object> LotteryData(Account account)
        {
            int status = account.LotteryTaken == DateTime.Today ? 2 : account.LotteryDrawn == DateTime.Today ? 1 : 0;
            return new Dictionary<string, object> { { "status", status }, { "cnt", status == 0 ? 1 : 0 }, { "reward_id", account.LotteryReward } };
        }

        /// <summary>A fund tier: 0 main base too low (or fund not bought), 1 to take, 2 taken.</summary>
        static int FundStatus(Account account, int id)
        {
            return account.FundTaken.Contains(id) ? 2 : account.FundBought && HighestLevel(account, "b1001") >= FundTiers[id - 1][0] ? 1 : 0;
        }

        static Dictionary<string, object> FundData(Account account)
        {
            Dictionary<string, object> status = new Dictionary<string, object>();
            for (int id = 1; id <= FundTiers.Length; id++)
                status[id.ToString()] = new object[] { FundStatus(account, id), FundTiers[id - 1][1], FundTiers[id - 1][0] };
            int buy = account.FundBought ? 2 : VipLevel(account) >= FundVip ? 1 : 0;
            return new Dictionary<string, object> { { "buy", buy }, { "vip", FundVip }, { "status", status } };
        }

        /// <summary>Month card [status 0 to buy / 1 to pick / 2 picked, seconds left, days left].</summary>
        static object[] MonthCardData(Account account)
        {
            long left = account.MonthCardUntil - Now();
            if (left <= 0)
                return new object[] { 0, 0, 0 };
            return new object[] { account.MonthCardPicked == DateTime.Today ? 2 : 1, left, (int)((left + 86399) / 86400) };
        }

        // LoginReward rows the login lottery draws from (those of LoginDailyLottery): resource and amount
        static readonly Dictionary<string, KeyValuePair<string, int>> LotteryRewards = new Dictionary<string, KeyValuePair<string, int>>
        {
            { "1", new KeyValuePair<string, int>("cash", 500) }, { "2", new KeyValuePair<string, int>("cash", 1000) },
            { "3", new KeyValuePair<string, int>("cash", 1500) }, { "4", new KeyValuePair<string, int>("cash", 2000) },
            { "11", new KeyValuePair<string, int>("mine", 3300) }, { "12", new KeyValuePair<string, int>("mine", 3600) },
            { "21", new KeyValuePair<string, int>("gold", 210) }, { "22", new KeyValuePair<string, int>("gold", 220) },
        };
        // Gold a month card gives each day
        const int MonthCardGold = 100;
        // Starcraft fund: VIP level and gold to buy it; tiers of main base level -> gold given back
        const int FundVip = 2;
        const int FundPrice = 500;
        static readonly int[][] FundTiers = { new[] { 2, 200 }, new[] { 3, 300 }, new[] { 4, 500 } };
        // Charge reward tiers: gold charged needed (TotalPayReward)
        static readonly int[] ChargeTiers = { 60, 300 };

        // LoginReward rows the streak gift is drawn from: resource and amount
        static readonly Dictionary<string, KeyValuePair<string, int>> StreakRewards = new Dictionary<string, KeyValuePair<string, int>>
        {
            { "3", new KeyValuePair<string, int>("cash", 1500) },
            { "13", new KeyValuePair<string, int>("mine", 3900) },
            { "23", new KeyValuePair<string, int>("gold", 230) },
        };

        /// <summary>The sign-in streak up to today (or yesterday) and its first day: 0 under 3 days, 1 gift to take, 2 taken.</summary>
        static int StreakStatus(Account account, out DateTime first)
        {
            first = account.SignedDates.Contains(DateTime.Today) ? DateTime.Today : DateTime.Today.AddDays(-1);
            int run = 0;
            while (account.SignedDates.Contains(first))
            {
                run++;
                first = first.AddDays(-1);
            }
            first = first.AddDays(1);
            return run < 3 ? 0 : account.StreakClaimed == first ? 2 : 1;
        }

        static Dictionary<string, object> ActivityFields(int sort, Dictionary<string, object> data)
        {
            long end = Now() + 10 * 365 * 86400L;
            return new Dictionary<string, object>
            {
                { "sort", sort }, { "status", 0 }, { "destroy_time", end }, { "channel_type", new object[0] },
                { "start_time", 0 }, { "create_time", 0 }, { "end_time", end }, { "member", new object[0] },
                { "new", 0 }, { "data", data }, { "top", 0 },
            };
        }

        static string PlayerArg(JsonElement data, int index)
        {
            if (data.ValueKind != JsonValueKind.Array || data.GetArrayLength() <= index)
                return "";
            JsonElement e = data[index];
            return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ToString();
        }

        static int PlayerArgInt(JsonElement data, int index)
        {
            int value;
            return int.TryParse(PlayerArg(data, index), out value) ? value : 0;
        }

        static void GainResource(Account account, string resource, int amount)
        {
            if (resource != "" && amount != 0)
                account.Resources[resource] += amount;
        }

        static bool PayGold(Account account, int gold)
        {
            if (account.Resources["gold"] < gold)
                return false;
            account.Resources["gold"] -= gold;
            return true;
        }

        static void AddItem(Account account, string id, int num)
        {
            int held;
            account.Items.TryGetValue(id, out held);
            account.Items[id] = held + num;
        }

        static void TakeItem(Account account, string id, int num)
        {
            account.Items[id] -= num;
            if (account.Items[id] <= 0)
                account.Items.Remove(id);
        }

        static void AddShield(Account account, int seconds, List<object[]> replies)
        {
            if (seconds <= 0)
                return;
            account.ProtectUntil = Math.Max(account.ProtectUntil, Now()) + seconds;
            replies.Add(new object[] { 1006, new object[] { account.ProtectUntil } });
        }

        static Dictionary<string, object> ResourceData(Account account)
        {
            Dictionary<string, object> res = new Dictionary<string, object>();
            foreach (KeyValuePair<string, long> r in account.Resources)
                res[r.Key] = r.Value;
            return res;
        }

        static int HighestLevel(Account account, string type)
        {
            int level = 0;
            foreach (Building b in account.Buildings)
            {
                if (b.Type == type)
                    level = Math.Max(level, b.Level);
            }
            return level;
        }

        /// <summary>Progress of a task: buildings of the type (build), the building's level (upgrade), else the counter.</summary>
        static int TaskProgress(Account account, int id)
        {
            object[] task = TaskList[id];
            if ((int)task[0] == 1)
                return account.Buildings.Count(b => b.Type == (string)task[1]);
            if ((int)task[0] == 2)
                return HighestLevel(account, (string)task[1]);
            return account.TaskCount;
        }

        /// <summary>TaskModel.TaskStatus: 0 not started, 1 doing, 2 finished (reward to take).</summary>
        static int TaskStatus(Account account, int id)
        {
            int progress = TaskProgress(account, id);
            return progress >= (int)TaskList[id][2] ? 2 : progress > 0 ? 1 : 0;
        }

        static object[] TaskInfoData(Account account)
        {
            int id = account.TaskId;
            Dictionary<string, object> task = id == 0
                ? new Dictionary<string, object> { { "taskId", 0 }, { "curNum", 0 }, { "needNum", 0 }, { "status", 0 } }
                : new Dictionary<string, object>
                {
                    { "taskId", id }, { "curNum", Math.Min(TaskProgress(account, id), (int)TaskList[id][2]) },
                    { "needNum", TaskList[id][2] }, { "status", TaskStatus(account, id) },
                };
            return new object[] { task, task, id != 0 && TaskStatus(account, id) == 2 ? 1 : 0 };
        }

        static Dictionary<string, object> AchievementData(Account account)
        {
            Dictionary<string, object> all = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object[]> a in AchievementList)
            {
                int need = (int)a.Value[1];
                string kind = (string)a.Value[0];
                int progress = Math.Min(kind == "train" ? account.SoldiersTrained : kind == "win" ? account.Battles.Count(b => b.Win) : HighestLevel(account, kind), need);
                int status = account.AchievementsClaimed.Contains(a.Key) ? 2 : progress >= need ? 1 : 0;
                all[a.Key] = new object[] { status, progress, need };
            }
            return all;
        }

        /// <summary>The VIP level the points reach.</summary>
        static int VipLevel(Account account)
        {
            int level = 0;
            while (level + 1 < VipScores.Length && account.VipPoints >= VipScores[level + 1])
                level++;
            return level;
        }

        /// <summary>VIP info (2401): [{vip_score, level, activated_info [[start, seconds, level]], is_props_gained}].</summary>
        static object[] VipInfo(Account account)
        {
            object[] active = account.VipSeconds > 0 ? new object[] { new object[] { account.VipStart, account.VipSeconds, VipLevel(account) } } : new object[0];
            return new object[] { new Dictionary<string, object>
            {
                { "vip_score", account.VipPoints }, { "level", VipLevel(account) }, { "activated_info", active },
                { "is_props_gained", account.VipItemsTaken == DateTime.Today ? 1 : 0 },
            } };
        }

        static object[] VipGifts(Account account)
        {
            Dictionary<string, object> gifts = new Dictionary<string, object>();
            for (int level = 1; level <= VipGiftCount; level++)
                gifts["vipGift_" + level] = account.VipGiftsBought.Contains(level) ? 1 : 0;
            return new object[] { gifts };
        }

        /// <summary>A soldier trained counts for the training task (type 6) and achievement 2.</summary>
        static void CountTrained(Account account)
        {
            account.SoldiersTrained++;
            if (account.TaskId != 0 && (int)TaskList[account.TaskId][0] == 6)
                account.TaskCount++;
        }

        /// <summary>After a request: the task (3001) and the achievements (1060) it changed are sent along.</summary>
        static void SendTaskChanges(Account account, string task, Dictionary<string, object> achievements, List<object[]> replies)
        {
            if (JsonSerializer.Serialize(TaskInfoData(account)) != task && !replies.Any(r => (int)r[0] == 3001))
                replies.Add(new object[] { 3001, TaskInfoData(account) });
            Dictionary<string, object> changed = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> a in AchievementData(account))
            {
                if (JsonSerializer.Serialize(a.Value) != JsonSerializer.Serialize(achievements[a.Key]))
                    changed[a.Key] = a.Value;
            }
            if (changed.Count > 0 && !replies.Any(r => (int)r[0] == 1060))
                replies.Add(new object[] { 1060, changed });
        }

        static Dictionary<string, object> BagData(Account account)
        {
            Dictionary<string, object> bag = new Dictionary<string, object>();
            int slot = 1;
            foreach (KeyValuePair<string, int> item in account.Items)
                bag[(slot++).ToString()] = new Dictionary<string, object> { { "id", item.Key }, { "num", item.Value }, { "is_new", 0 } };
            return new Dictionary<string, object> { { "max_grid", account.BagGrids }, { "bag", bag } };
        }
    }
}
