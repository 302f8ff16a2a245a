// Stand-in of the game server's rankings: players by military merit (jungong) and alliances by level and size.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
    public partial class GameServer
    {
        static long Jungong(Account account)
        {
            long jungong;
            account.Resources.TryGetValue("jungong", out jungong);
            return jungong;
        }

        void RegisterHud()
        {
            // 1036 [start, end] → 1021 [[my jungong, my rank, rows [uid, name, jungong, alliance id, alliance icon, rewards], start, total]]
            handlers[1036] = (account, data, replies) =>
            {
                int start = Math.Max(1, data[0].GetInt32());
                List<Account> ranked = accounts.Values.OrderByDescending(Jungong).ThenBy(a => a.Uid).ToList();
                List<object> rows = ranked.Skip(start - 1).Take(data[1].GetInt32() - start + 1).Select(a => (object)new object[]
                {
                    a.Uid.ToString(), ShownName(a), Jungong(a), a.AllianceId >= 0 ? a.AllianceId.ToString() : "", "", new object[0],
                }).ToList();
                replies.Add(new object[] { 1021, new object[] { new object[] { Jungong(account), ranked.IndexOf(account) + 1, rows, start, ranked.Count } } });
            };
            // 1037 [start, end] → 1022 [[my alliance id, name, quarks, rank, rows [id, name, level, members, quarks], start, total]]
            handlers[1037] = (account, data, replies) =>
            {
                int start = Math.Max(1, data[0].GetInt32());
                List<Alliance> ranked = alliances.Values.OrderByDescending(a => a.Level).ThenByDescending(a => a.Members.Count).ThenBy(a => a.Id).ToList();
                Alliance mine = ranked.FirstOrDefault(a => a.Id == account.AllianceId);
                List<object> rows = ranked.Skip(start - 1).Take(data[1].GetInt32() - start + 1)
                    .Select(a => (object)new object[] { a.Id.ToString(), a.Name, a.Level, a.Members.Count, 0 }).ToList();
                replies.Add(new object[] { 1022, new object[] { new object[]
                {
                    mine == null ? "" : mine.Id.ToString(), mine == null ? "" : mine.Name, 0, ranked.IndexOf(mine) + 1, rows, start, ranked.Count,
                } } });
            };
        }
    }
}
