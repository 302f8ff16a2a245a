// Stand-in of the game server's seven-day event (activity 10): it runs from the account's first day to its
// eighth; each day has targets counted from the account's state (buildings, soldiers trained, fights won,
// sign-ins), a day's reward is taken once its targets are done (2052) and the final reward on the eighth day (2053).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServerStandIn
{
    public partial class Account
    {
        public DateTime Created = DateTime.Today;
        public HashSet<int> SevenDaysTaken = new HashSet<int>();
        public bool SevenDaysFinalTaken;
    }

    public partial class GameServer
    {
        // Targets of each day: id, text, what counts (a building type, "train", "win", "sign"), need, go action
        static readonly object[][][] SevenDaysTargets =
        {
            new[] { new object[] { 1, "建造主基地", "b1001", 1, new object[] { "UpgradeBuilding", new object[] { "b1001" } } },
                    new object[] { 2, "每日签到1次", "sign", 1, new object[] { "OpenUi", new object[] { "CheckIn" } } } },
            new[] { new object[] { 3, "主基地升到2级", "b1001", 2, new object[] { "UpgradeBuilding", new object[] { "b1001" } } } },
            new[] { new object[] { 4, "训练士兵100名", "train", 100, new object[] { "UpgradeBuilding", new object[] { "b1007" } } } },
            new[] { new object[] { 5, "主基地升到3级", "b1001", 3, new object[] { "UpgradeBuilding", new object[] { "b1001" } } } },
            new[] { new object[] { 6, "战斗胜利3次", "win", 3, new object[] { "OpenUi", new object[] { "Fuben" } } } },
            new[] { new object[] { 7, "主基地升到4级", "b1001", 4, new object[] { "UpgradeBuilding", new object[] { "b1001" } } } },
            new[] { new object[] { 8, "训练士兵500名", "train", 500, new object[] { "UpgradeBuilding", new object[] { "b1007" } } } },
        };
        // Reward of each day: mineral (cash), gas (mine), gold; then the final reward's gold
        static readonly int[][] SevenDaysRewards = { new[] { 1000, 1000, 50 }, new[] { 2000, 2000, 50 }, new[] { 3000, 3000, 100 },
            new[] { 4000, 4000, 100 }, new[] { 5000, 5000, 150 }, new[] { 6000, 6000, 150 }, new[] { 8000, 8000, 200 } };
        const int SevenDaysFinalGold = 500;

        void RegisterSevenDays()
        {
            // status [running, rewards to take]
            handlers[2050] = (account, data, replies) => replies.Add(new object[] { 2037, new object[] { SevenDaysDay(account) <= 8 ? 1 : 0, SevenDaysToTake(account) } });
            // the event [day, instruction, rewards, {day: [[id, text, need, done, go action]]}], then what was taken
            handlers[2051] = (account, data, replies) =>
            {
                if (SevenDaysDay(account) > 8)
                    return;
                Dictionary<string, object> days = new Dictionary<string, object>();
                for (int day = 1; day <= 7; day++)
                    days[day.ToString()] = SevenDaysTargets[day - 1].Select(t => (object)new object[] { t[0], t[1], t[3], SevenDaysDone(account, t), t[4] }).ToList();
                replies.Add(new object[] { 2038, new object[] { SevenDaysDay(account), "七天内每天完成当天的目标即可领取当天奖励，第八天领取最终大奖。", SevenDaysRewards, days } });
                replies.Add(new object[] { 2040, SevenDaysStatus(account) });
                replies.Add(new object[] { 2041, new object[] { account.SevenDaysFinalTaken ? 1 : 0, new Dictionary<string, object> { { "gold", SevenDaysFinalGold } } } });
            };
            handlers[2052] = (account, data, replies) =>
            {
                int day = data.ValueKind == JsonValueKind.Number ? data.GetInt32() : PlayerArgInt(data, 0);
                if (day < 1 || day > 7 || day > SevenDaysDay(account) || !SevenDaysDayDone(account, day) || !account.SevenDaysTaken.Add(day))
                    return;
                GainResource(account, "cash", SevenDaysRewards[day - 1][0]);
                GainResource(account, "mine", SevenDaysRewards[day - 1][1]);
                GainResource(account, "gold", SevenDaysRewards[day - 1][2]);
                replies.Add(new object[] { 2007, ResourceData(account) });
                replies.Add(new object[] { 2040, SevenDaysStatus(account) });
            };
            handlers[2053] = (account, data, replies) =>
            {
                if (SevenDaysDay(account) != 8 || account.SevenDaysFinalTaken)
                    return;
                account.SevenDaysFinalTaken = true;
                GainResource(account, "gold", SevenDaysFinalGold);
                replies.Add(new object[] { 2007, ResourceData(account) });
                replies.Add(new object[] { 2041, new object[] { 1, new Dictionary<string, object> { { "gold", SevenDaysFinalGold } } } });
            };
        }

        /// <summary>The event's day for the account: 1 on the day it was made, 8 the final reward's day.</summary>
        static int SevenDaysDay(Account account)
        {
            return (int)(DateTime.Today - account.Created).TotalDays + 1;
        }

        static int SevenDaysDone(Account account, object[] target)
        {
            string kind = (string)target[2];
            int done = kind == "train" ? account.SoldiersTrained : kind == "win" ? account.Battles.Count(b => b.Win)
                : kind == "sign" ? account.SignedDates.Count : HighestLevel(account, kind);
            return Math.Min(done, (int)target[3]);
        }

        static bool SevenDaysDayDone(Account account, int day)
        {
            return SevenDaysTargets[day - 1].All(t => SevenDaysDone(account, t) >= (int)t[3]);
        }

        static int[] SevenDaysProgress(Account account)
        {
            return SevenDaysTargets.SelectMany(day => day).Select(t => SevenDaysDone(account, t)).ToArray();
        }

        /// <summary>After a request: each target it moved (2039 [id, done]).</summary>
        static void SendSevenDaysChanges(Account account, int[] before, List<object[]> replies)
        {
            object[][] targets = SevenDaysTargets.SelectMany(day => day).ToArray();
            int[] now = SevenDaysProgress(account);
            for (int i = 0; i < now.Length; i++)
            {
                if (now[i] != before[i] && SevenDaysDay(account) <= 8)
                    replies.Add(new object[] { 2039, new object[] { targets[i][0], now[i] } });
            }
        }

        static object[] SevenDaysStatus(Account account)
        {
            return Enumerable.Range(1, 7).Select(day => (object)(account.SevenDaysTaken.Contains(day) ? 1 : 0)).ToArray();
        }

        static int SevenDaysToTake(Account account)
        {
            int day = Math.Min(SevenDaysDay(account), 8);
            int count = Enumerable.Range(1, Math.Min(day, 7)).Count(d => SevenDaysDayDone(account, d) && !account.SevenDaysTaken.Contains(d));
            return count + (day == 8 && !account.SevenDaysFinalTaken ? 1 : 0);
        }
    }
}
