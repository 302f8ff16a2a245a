// Stand-in of the game server's discount sale (activity 5): the player draws a discount once (1075), then buys
// one pack a day for gold at that discount (1076, the day's pack of the game's Discount table), and after the
// tenth day's pack takes the final prize (1081); the activity's new state goes back as activity data (1025).
using System;
using System.Collections.Generic;

namespace GameServerStandIn
{
    public partial class Account
    {
        /// <summary>Discount drawn in tenths (0 = not drawn), packs bought, day of the last, final prize taken.</summary>
        public int SaleOff;
        public int SaleDays;
        public DateTime SaleBoughtDay;
        public bool SaleFinalTaken;
    }

    public partial class GameServer
    {
        // Each day's pack (Discount table): full gold price, then LoginReward rows' cash and mine x the pack's count
        static readonly int[] SalePrices = { 100, 120, 140, 160, 180, 200, 220, 240, 260, 300 };
        const int SaleCash = 500;
        const int SaleMine = 3300;
        const int SaleFinalGold = 210;
        static readonly Random saleWheel = new Random();

        void RegisterDiscountSale()
        {
            handlers[1075] = (account, data, replies) =>
            {
                if (account.SaleOff != 0)
                    return;
                account.SaleOff = saleWheel.Next(1, 10);
                replies.Add(new object[] { 1025, new object[] { 5, SaleData(account, 1) } });
            };
            handlers[1076] = (account, data, replies) =>
            {
                if (account.SaleOff == 0 || account.SaleDays >= SalePrices.Length || account.SaleBoughtDay == DateTime.Today
                    || !PayGold(account, SalePrices[account.SaleDays] * account.SaleOff / 10))
                    return;
                account.SaleDays++;
                account.SaleBoughtDay = DateTime.Today;
                GainResource(account, "cash", SaleCash * account.SaleDays);
                GainResource(account, "mine", SaleMine * account.SaleDays);
                replies.Add(new object[] { 2007, ResourceData(account) });
                replies.Add(new object[] { 1025, new object[] { 5, SaleData(account, 2) } });
            };
            handlers[1081] = (account, data, replies) =>
            {
                if (account.SaleDays != SalePrices.Length || account.SaleFinalTaken)
                    return;
                account.SaleFinalTaken = true;
                GainResource(account, "gold", SaleFinalGold);
                replies.Add(new object[] { 2007, ResourceData(account) });
                replies.Add(new object[] { 1025, new object[] { 5, SaleData(account, 3) } });
            };
        }

        /// <summary>The activity's data as DiscountSale reads it: discount, today's state (1 bought, 2 final taken), the pack's day, what the request did (1 draw, 2 buy, 3 final prize).</summary>
        static Dictionary<string, object> SaleData(Account account, int op)
        {
            bool today = account.SaleBoughtDay == DateTime.Today;
            return new Dictionary<string, object>
            {
                { "sale_off", account.SaleOff / 10.0 }, { "buy_status", account.SaleFinalTaken ? 2 : today ? 1 : 0 },
                { "day", today ? account.SaleDays : account.SaleDays + 1 }, { "op_code", op },
            };
        }
    }
}
