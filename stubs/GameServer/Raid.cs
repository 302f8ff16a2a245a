// Stand-in of the game server's raids on players (the HQ's "search opponent"): the list of players to raid,
// a random target for a search fee, the raid on a chosen player (also as revenge and as an alliance trial),
// each started from the accounts kept here.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServerStandIn
{
    public partial class Account
    {
        public int PvpSearches;
    }

    public partial class GameServer
    {
        void RegisterRaid()
        {
            // 1025 (1059 for the trial's list) → 1010 (1052): [{uid: [info, jungong, battle power, name]}], ten at most
            handlers[1025] = (account, data, replies) => replies.Add(new object[] { 1010, new object[] { RaidList(account) } });
            handlers[1059] = (account, data, replies) => replies.Add(new object[] { 1052, new object[] { RaidList(account) } });
            // 5 uid (19: revenge, 18: [trial, uid]) → the raid on that player
            handlers[5] = (account, data, replies) => Raid(account, FindUid(data.GetString()), replies);
            handlers[19] = handlers[5];
            // 1080 battle id: the raid's replay shared on the world channel (2036, type 4: [battle id, text])
            handlers[1080] = (account, data, replies) =>
            {
                Battle battle = account.Battles.FirstOrDefault(b => b.Id == data[0].GetString());
                if (battle == null)
                    return;
                Dictionary<string, object> line = ChatLine(account);
                line["type"] = 4;
                line["data"] = new object[] { battle.Id, "进攻了" + ShownName(accounts.Values.First(a => a.Name == battle.Defender)) + "，" + battle.Stars + "星" };
                PushTo(ChatListeners(account, 0), new object[] { 2036, new object[] { 0, line } });
            };
            handlers[18] = (account, data, replies) =>
            {
                Raid(account, FindUid(data[1].GetString()), replies);
                if (account.Fight != null)
                    StartVanguardTrial(account, account.Fight, data[0].GetInt32());
            };
            // 17 1: the fee of a random search (15); 17 0: pay it and raid the next player (another than the one raided now, if there is one)
            handlers[17] = (account, data, replies) =>
            {
                if (data.GetInt32() == 1)
                {
                    replies.Add(new object[] { 15, SearchFee(account) });
                    return;
                }
                List<Account> others = Targets(account);
                if (account.Fight != null && others.Count > 1)
                    others.RemoveAll(a => a.Name == account.Fight.Defender);
                long fee = 100 * HomeLevel(account);
                if (others.Count == 0 || account.Resources["cash"] < fee)
                    return;
                account.Resources["cash"] -= fee;
                Raid(account, others[account.PvpSearches++ % others.Count], replies);
                replies.Add(new object[] { 2007, ResourceData(account) });
            };
        }

        List<Account> Targets(Account account)
        {
            return accounts.Values.Where(a => a != account && a.Buildings.Count > 0).OrderBy(a => a.Uid).ToList();
        }

        Account FindUid(string uid)
        {
            return accounts.Values.FirstOrDefault(a => a.Uid.ToString() == uid);
        }

        Dictionary<string, object> RaidList(Account account)
        {
            Dictionary<string, object> list = new Dictionary<string, object>();
            foreach (Account a in Targets(account).Take(10))
                list[a.Uid.ToString()] = new object[] { new Dictionary<string, object>(), Jungong(a), DefencePower(a), ShownName(a) };
            return list;
        }

        /// <summary>15: [[fee {cash, mine, dark, gold}, 1 when the player can pay it]].</summary>
        static object[] SearchFee(Account account)
        {
            long fee = 100 * HomeLevel(account);
            Dictionary<string, object> cost = new Dictionary<string, object> { { "cash", fee }, { "mine", 0 }, { "dark", 0 }, { "gold", 0 } };
            return new object[] { new object[] { cost, account.Resources["cash"] >= fee ? 1 : 0 } };
        }

        void Raid(Account account, Account defender, List<object[]> replies)
        {
            if (defender == null || defender == account)
                return;
            Battle battle = NewBattle(account, "pvp", defender.Name);
            replies.Add(new object[] { 4, new object[] { 0, AttackData(account, battle), BaseDefense(defender, battle), battle.Id, AttackPower(account), DefencePower(defender) } });
            replies.Add(new object[] { 15, SearchFee(account) });
        }
    }
}
