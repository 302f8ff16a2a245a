// Stand-in of the game server's space map (mine war): the stars every player shares, the transmit points an
// attack spends, the mine-war fight that occupies a star, and the hourly collection of an occupied star.
// Replies are built from the server's and the account's state and the request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServerStandIn
{
    public partial class Account
    {
        /// <summary>Transmit points (at most 10) and when the last one came back; one comes back an hour.</summary>
        public int TransmitPoints = 10;
        public long TransmitTime;
    }

    /// <summary>A star of the space map: its resource (the client's Space table), holder and last collection.</summary>
    public class SpaceStar
    {
        public string Type;
        public int Productivity;
        public int Owner;
        public string OwnerName = "";
        public long CollectTime;
    }

    public partial class GameServer
    {
        const int MaxTransmitPoints = 10;
        const int CollectInterval = 3600;
        /// <summary>Where the attacker lands (the client's landing areas, as its first PvE stage has them).</summary>
        static readonly object[] SpaceLanding =
        {
            new Dictionary<string, object> { { "x", 40 }, { "z", 40 }, { "w", 70 }, { "h", 8 }, { "type", 2 } },
            new Dictionary<string, object> { { "x", 40 }, { "z", 48 }, { "w", 8 }, { "h", 62 }, { "type", 2 } },
        };
        /// <summary>Where the attacker lands on a player's base (a PvP fight's, as the client's Login table has them).</summary>
        static readonly object[] BaseLanding =
        {
            new Dictionary<string, object> { { "x", 2 }, { "z", 40 }, { "w", 4 }, { "h", 70 }, { "type", 0 } },
            new Dictionary<string, object> { { "x", 40 }, { "z", 2 }, { "w", 70 }, { "h", 4 }, { "type", 2 } },
        };
        /// <summary>Star id → star, as the client's Space table lists them (productivity × 36 an hour).</summary>
        public readonly Dictionary<int, SpaceStar> SpaceStars = new[] { "cash", "mine", "dark", "cash", "mine", "dark" }
            .Select((type, i) => new { Id = i + 1, Star = new SpaceStar { Type = type, Productivity = type == "dark" ? 5 : 50 } })
            .ToDictionary(s => s.Id, s => s.Star);

        static Dictionary<string, object> SpaceStarData(SpaceStar star)
        {
            return new Dictionary<string, object>
            {
                { "owner", star.Owner }, { "name", star.OwnerName }, { "type", star.Type }, { "productivity", star.Productivity }, { "startT", star.CollectTime },
            };
        }

        /// <summary>The account's resource a star yields: the client shows a cash star as gas ("mine") and a mine star as crystal ("cash").</summary>
        static string StarResource(SpaceStar star)
        {
            return star.Type == "cash" ? "mine" : star.Type == "mine" ? "cash" : star.Type;
        }

        static int StarArg(JsonElement data)
        {
            if (data.ValueKind == JsonValueKind.Array)
                data = data[0];
            return data.ValueKind == JsonValueKind.Number ? data.GetInt32() : int.Parse(data.GetString());
        }

        /// <summary>[points, seconds until the next one comes back], the points that came back counted in first.</summary>
        static object[] TransmitPoints(Account account)
        {
            long now = Now();
            if (account.TransmitPoints >= MaxTransmitPoints)
                account.TransmitTime = now;
            long back = (now - account.TransmitTime) / 3600;
            account.TransmitPoints = (int)Math.Min(MaxTransmitPoints, account.TransmitPoints + back);
            account.TransmitTime += back * 3600;
            return new object[] { account.TransmitPoints, account.TransmitPoints >= MaxTransmitPoints ? 0 : account.TransmitTime + 3600 - now };
        }

        void RegisterSpace()
        {
            handlers[2090] = (account, data, replies) =>
                replies.Add(new object[] { 2090, SpaceStars.ToDictionary(s => s.Key.ToString(), s => (object)SpaceStarData(s.Value)) });
            handlers[2091] = (account, data, replies) => replies.Add(new object[] { 2091, TransmitPoints(account) });
            // give up a held star → 2092 [star id, star]
            handlers[2092] = (account, data, replies) =>
            {
                int id = StarArg(data);
                SpaceStar star;
                if (!SpaceStars.TryGetValue(id, out star) || star.Owner != account.Uid)
                    return;
                star.Owner = 0;
                star.OwnerName = "";
                replies.Add(new object[] { 2092, new object[] { id, SpaceStarData(star) } });
            };
            // collect a held star an hour after the last time: its output since then, six hours at most
            handlers[2093] = (account, data, replies) =>
            {
                int id = StarArg(data);
                SpaceStar star;
                long now = Now();
                if (!SpaceStars.TryGetValue(id, out star) || star.Owner != account.Uid || now - star.CollectTime < CollectInterval)
                    return;
                string resource = StarResource(star);
                account.Resources[resource] += star.Productivity * 36 * Math.Min(now - star.CollectTime, 6 * 3600) / 3600;
                star.CollectTime = now;
                replies.Add(new object[] { 1001, UserData(account) });
                replies.Add(new object[] { 2092, new object[] { id, SpaceStarData(star) } });
            };
            // buy transmit points for gold, ten a point, up to the most
            handlers[2094] = (account, data, replies) =>
            {
                int count = StarArg(data);
                TransmitPoints(account);
                if (count <= 0 || account.TransmitPoints + count > MaxTransmitPoints || account.Resources["gold"] < count * 10)
                    return;
                account.Resources["gold"] -= count * 10;
                account.TransmitPoints += count;
                replies.Add(new object[] { 1001, UserData(account) });
            };
            // 21 [star id]: the mine war for a point → 16 [star id, attack, defence (, battle id, powers)]: a free star's guard, or its holder's base
            handlers[21] = (account, data, replies) =>
            {
                int id = StarArg(data);
                SpaceStar star;
                Account holder = null;
                TransmitPoints(account);
                if (!SpaceStars.TryGetValue(id, out star) || star.Owner == account.Uid || account.TransmitPoints <= 0
                    || (star.Owner > 0 && (holder = accounts.Values.FirstOrDefault(a => a.Uid == star.Owner)) == null))
                    return;
                account.TransmitPoints--;
                Battle battle = NewBattle(account, "mine", holder == null ? "star" + id : holder.Name);
                battle.Star = id.ToString();
                battle.Fuben = 1;
                Dictionary<string, object> defence = holder != null ? BaseDefense(holder, battle) : PveDefense(battle);
                if (holder == null)
                    defence["name"] = battle.Defender;
                defence["login"] = holder != null ? BaseLanding : SpaceLanding;
                replies.Add(new object[] { 16, holder != null ? new object[] { id, AttackData(account, battle), defence, battle.Id, 0, 0 } : new object[] { id, AttackData(account, battle), defence } });
            };
            // the fight's end (7) of a mine war → 17 [soldiers used, win, crystal, gas, dark matter, destroyed %]: a win takes the star
            // and, from a holder, the output he has not collected (his star's card shows it as plunder)
            Handler endFight = handlers[7];
            handlers[7] = (account, data, replies) =>
            {
                Battle battle = account.Fight;
                if (battle == null || battle.Kind != "mine")
                {
                    endFight(account, data, replies);
                    return;
                }
                account.Fight = null;
                EndBattle(account, battle);
                SpaceStar star = SpaceStars[int.Parse(battle.Star)];
                string resource = StarResource(star);
                long plunder = battle.Win && star.Owner > 0 ? star.Productivity * 36 * (Now() - star.CollectTime) / 3600 : 0;
                account.Resources[resource] += plunder;
                if (battle.Win)
                {
                    star.Owner = account.Uid;
                    star.OwnerName = ShownName(account);
                    star.CollectTime = Now();
                }
                // no star update (2092) here: the space panel is closed in a fight and asks for every star (2090) as it opens
                replies.Add(new object[] { 17, new object[] { Used(battle), battle.Win ? 1 : 0, resource == "cash" ? plunder : 0, resource == "mine" ? plunder : 0,
                    resource == "dark" ? plunder : 0, battle.Percent } });
                replies.Add(new object[] { 1001, UserData(account) });
            };
        }
    }
}
