/*
 * Holds a login alert notification id and two checks that compare Config.chanelId with fixed
 * channel values.
 */
using UnityEngine;

namespace Sword
{
    class LoginConfig
    {
        public static int LOGIN_VIEW_ALERT = "LOGIN_VIEW_ALERT".GetHashCode();

        /// <summary>
        /// 是不是统人渠道
        /// </summary>
        public static bool IsTongrenLogin()
        {
            return Config.chanelId == ConfigDef.ChanelId.TongRen;
        }

        public static bool IsSolsavoLogin()
        {
            return Config.chanelId == ConfigDef.ChanelId.SolsaVo;
        }
    }
}
