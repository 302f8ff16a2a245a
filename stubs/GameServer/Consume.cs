// Stand-in of the game server's single-day consume activity (24): the gold the player uses in a day opens
// rounds of the card flip at each level of gold used; a round (2111) gives the three rewards drawn for it
// (rows of the game's LoginReward table) and the activity's new state goes back as activity data (1025).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
    public partial class Account
    {
        /// <summary>Day and gold used that day, rounds played that day, rewards of the next round.</summary>
        public DateTime GoldUsedDay;
        public int GoldUsed;
        public int ConsumeRounds;
        public List<int> ConsumeChoices = new List<int>();
    }

    public partial class GameServer
    {
        // Gold used in a day that opens each round
        static readonly int[] ConsumeLevels = { 100, 1000, 5000, 30000 };
        // The nine cards: LoginReward rows -> resource and amount
        static readonly int[] ConsumeCards = { 1, 2, 3, 11, 12, 13, 21, 22, 23 };
        static readonly Dictionary<int, (string key, int amount)> ConsumeRewards = new Dictionary<int, (string, int)>
        {
            { 1, ("cash", 500) }, { 2, ("cash", 1000) }, { 3, ("cash", 1500) }, { 11, ("mine", 3300) }, { 12, ("mine", 3600) },
            { 13, ("mine", 3900) }, { 21, ("gold", 210) }, { 22, ("gold", 220) }, { 23, ("gold", 230) },
        };
        static readonly Random consumeDeck = new Random();

        void RegisterConsume()
        {
            handlers[2111] = (account, data, replies) =>
            {
                ConsumeToday(account);
                if (ConsumeLevels.Count(l => account.GoldUsed >= l) <= account.ConsumeRounds)
                {
                    replies.Add(new object[] { 2107, new object[] { 0, new object[0] } });
                    return;
                }
                List<int> won = ConsumeChoices(account);
                foreach (int id in won)
                    GainResource(account, ConsumeRewards[id].key, ConsumeRewards[id].amount);
                account.ConsumeRounds++;
                account.ConsumeChoices = new List<int>();
                replies.Add(new object[] { 2007, ResourceData(account) });
                replies.Add(new object[] { 2107, new object[] { 1, won } });
                replies.Add(new object[] { 1025, new object[] { 24, ConsumeData(account) } });
            };
        }

        /// <summary>After a request: the gold it used counts for the day, and the activity's new state is sent.</summary>
        static void CountGoldUsed(Account account, long goldBefore, List<object[]> replies)
        {
            ConsumeToday(account);
            if (account.Resources["gold"] >= goldBefore)
                return;
            account.GoldUsed += (int)(goldBefore - account.Resources["gold"]);
            replies.Add(new object[] { 1025, new object[] { 24, ConsumeData(account) } });
        }

        static void ConsumeToday(Account account)
        {
            if (account.GoldUsedDay == DateTime.Today)
                return;
            account.GoldUsedDay = DateTime.Today;
            account.GoldUsed = 0;
            account.ConsumeRounds = 0;
        }

        static List<int> ConsumeChoices(Account account)
        {
            if (account.ConsumeChoices.Count == 0)
                account.ConsumeChoices = Enumerable.Range(0, 3).Select(i => ConsumeCards[consumeDeck.Next(ConsumeCards.Length)]).ToList();
            return account.ConsumeChoices;
        }

        /// <summary>The activity's data as SingledayConsume reads it.</summary>
        static Dictionary<string, object> ConsumeData(Account account)
        {
            ConsumeToday(account);
            int left = ConsumeLevels.Count(l => account.GoldUsed >= l) - account.ConsumeRounds;
            int next = ConsumeLevels.FirstOrDefault(l => account.GoldUsed < l);
            return new Dictionary<string, object>
            {
                { "gold", account.GoldUsed }, { "curLevel", next == 0 ? ConsumeLevels.Last() : next }, { "canPick", left },
                { "rewards", ConsumeCards }, { "choices", ConsumeChoices(account) }, { "levelGold", ConsumeLevels }, { "canPlayLevel", left },
            };
        }
    }
}
