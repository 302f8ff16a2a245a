// Stand-in of the game server's golden compass activity (4; 6 is its extra-reward activity): one draw
// (1069, free once a day, else gold) or ten draws (1082) give rewards of the game's LoginReward table;
// the activity's state and the last draw's rewards go back as activity data (1025).
using System;
using System.Collections.Generic;

namespace GameServerStandIn
{
    public partial class Account
    {
        public DateTime CompassFreeDay;
        public List<object> CompassLast = new List<object>();
    }

    public partial class GameServer
    {
        const int CompassCost = 20;
        const int CompassTenCost = 180;
        /// <summary>The compass's rewards: LoginReward row -> resource and amount (the row's resource column).</summary>
        static readonly Dictionary<int, (string key, int amount)> CompassRewards = new Dictionary<int, (string, int)>
        {
            { 1, ("cash", 500) }, { 2, ("cash", 1000) }, { 11, ("mine", 3300) }, { 12, ("mine", 3600) }, { 21, ("gold", 210) },
        };
        static readonly Random compassWheel = new Random();

        void RegisterCompass()
        {
            handlers[1069] = (account, data, replies) =>
            {
                bool free = account.CompassFreeDay != DateTime.Today;
                if (free)
                    account.CompassFreeDay = DateTime.Today;
                else if (!PayGold(account, CompassCost))
                    return;
                DrawCompass(account, 1, replies);
            };
            handlers[1082] = (account, data, replies) =>
            {
                if (PayGold(account, CompassTenCost))
                    DrawCompass(account, 10, replies);
            };
        }

        static void DrawCompass(Account account, int times, List<object[]> replies)
        {
            List<int> ids = new List<int>(CompassRewards.Keys);
            account.CompassLast = new List<object>();
            for (int i = 0; i < times; i++)
            {
                int id = ids[compassWheel.Next(ids.Count)];
                account.CompassLast.Add(id);
                GainResource(account, CompassRewards[id].key, CompassRewards[id].amount);
            }
            replies.Add(new object[] { 1001, UserData(account) });
            replies.Add(new object[] { 1025, new object[] { 4, CompassData(account) } });
        }

        /// <summary>An activity of the activity panel's top row (the compass's two).</summary>
        static Dictionary<string, object> TopActivity(int sort, Dictionary<string, object> data)
        {
            Dictionary<string, object> fields = ActivityFields(sort, data);
            fields["top"] = 1;
            return fields;
        }

        /// <summary>The activity's data as GoldenCompass reads it.</summary>
        static Dictionary<string, object> CompassData(Account account)
        {
            return new Dictionary<string, object>
            {
                { "cost", CompassCost }, { "ten_cost", CompassTenCost }, { "free_cnt", account.CompassFreeDay == DateTime.Today ? 0 : 1 },
                { "rewards", account.CompassLast },
            };
        }
    }
}
