/*
 * Daily-sign activity whose new count stays 1 until today's entry in its sign_day data is
 * positive.
 */
using System.Collections.Generic;
namespace Sword
{
    public class DailysignActivityInfo : ActivityInfo
    {
        public DailysignActivityInfo(string id)
            : base(id)
        {
        }

        public override int GetNewCount()
        {
            if (base.Data.ContainsKey("sign_day"))
            {
                // Keys are day-of-month strings, so on the 7th the key is "7". A missing key, or a
                // value of 0 or less, gives 1.
                int day = UtilMath.GetNowDateTime().Day;
                Dictionary<string, object> dictionary = (Dictionary<string, object>)base.Data["sign_day"];
                if (dictionary.ContainsKey(day.ToString()))
                {
                    return (Util.ToInt(dictionary[day.ToString()]) > 0) ? 0 : 1;
                }
                return 1;
            }
            return base.GetNewCount();
        }
    }
}
