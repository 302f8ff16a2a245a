// Stand-in of the game server's universe super soldier activity (7): research (1083 [times]) costs gold and
// gives one of the soldier's nine fragment cards a time; with every card held, training (1084 [type]) spends one of
// each and adds the soldier to the army. The activity's new state goes back as activity data (1025).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
    public partial class Account
    {
        /// <summary>Super soldier fragment cards held (UniversSuperSoldier table rows 3 to 11).</summary>
        public int[] SuperCards = new int[9];
    }

    public partial class GameServer
    {
        // The super soldier: unit type and attraction shown; gold a research costs
        const string SuperType = "s007";
        const int SuperAttraction = 100;
        const int SuperResearchGold = 20;
        static readonly Random superDeck = new Random();

        void RegisterSuperSoldier()
        {
            handlers[1083] = (account, data, replies) =>
            {
                int times = PlayerArgInt(data, 0);
                if (times < 1 || times > 10 || !PayGold(account, SuperResearchGold * times))
                    return;
                for (int i = 0; i < times; i++)
                    account.SuperCards[superDeck.Next(account.SuperCards.Length)]++;
                replies.Add(new object[] { 2007, ResourceData(account) });
                replies.Add(new object[] { 1025, new object[] { 7, SuperData(account) } });
            };
            handlers[1084] = (account, data, replies) =>
            {
                if (PlayerArg(data, 0) != SuperType || account.SuperCards.Any(n => n <= 0))
                    return;
                for (int i = 0; i < account.SuperCards.Length; i++)
                    account.SuperCards[i]--;
                int level = Math.Max(1, account.UnitLevels[SuperType]), hp = Units[SuperType].hp;
                account.Soldiers.Add(new Soldier { Id = account.Uid + "_s" + ++account.SoldierNo, Type = SuperType, Level = level, Hp = hp + hp * (level - 1) / 5 });
                replies.Add(ArmyReply(account));
                replies.Add(new object[] { 1025, new object[] { 7, SuperData(account) } });
            };
        }

        /// <summary>The activity's data as UniversSuperSoldier reads it: cost, nine fragments [card id, held] per soldier, soldiers [type, attraction].</summary>
        static Dictionary<string, object> SuperData(Account account)
        {
            return new Dictionary<string, object>
            {
                { "cost", new Dictionary<string, object> { { "gold", SuperResearchGold } } },
                { "fragment", account.SuperCards.Select((n, i) => (object)new object[] { (i + 3).ToString(), n }).ToList() },
                { "soldier", new object[] { new object[] { SuperType, SuperAttraction } } },
            };
        }
    }
}
