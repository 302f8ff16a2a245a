/*
 * Holds one battle report: the star involved, the time, the outcome type, the defender, and the
 * resources lost on each side. Title turns Type into a display heading, filling the placeholder
 * with a chapter name for science-star reports and with the defender's name for PvP reports.
 */
using System.Collections.Generic;

namespace Sword
{
    public class FightLogInfo
    {
        public enum LogType : byte
        {
            /// <summary>
            /// Values start at 1, so the following members are 2 to 6.
            /// </summary>
            Home_defense_fail = 1,//主基地防守失败
            Home_defense_succed,//主基地防守成功
            Sience_defense_fail,//科技星球防守失败
            Sience_defense_succed,//科技星球防守成功
            Pvp_attak_fail,//pvp攻击失败
            Pvp_attak_succed //pvp攻击成功
        }

        public string Id;

        public string StarId;       //星球id

        public int Time;            //时间

        public LogType Type;       //战报类型

        public string DefenserName; //防守者的名字

        public int DefenserLevel;   //防守者的等级

        public string DefenserId;  //防守者的id

        public List<List<object>> EnemyLost = new List<List<object>>();   //敌方资源消失
        public List<object> MyLostResource = new List<object>();      //己方资源消失

        public string Title
        {
            get
            {
                // The table is rebuilt on every read of Title.
                Dictionary<LogType, string> dic = new Dictionary<LogType, string>()
                {
                    {LogType.Home_defense_fail ,"主基地被攻陷"},//主基地防守失败
                    {LogType.Home_defense_succed ,"主基地防守成功"},//主基地防守成功
                    {LogType.Sience_defense_fail ,"{0}星球防守失败"},//科技星球防守失败
                    {LogType.Sience_defense_succed ,"{0}星球防守成功"},//科技星球防守成功
                    {LogType.Pvp_attak_fail ,"攻击{0}失败"},//pvp攻击失败
                    {LogType.Pvp_attak_succed ,"摧毁{0}的基地"}//pvp攻击成功
                };
                switch (Type)
                {
                    case LogType.Home_defense_fail:
                    case LogType.Home_defense_succed:
                        return dic[Type];
                    case LogType.Sience_defense_fail:
                    case LogType.Sience_defense_succed:
                        // StarId is parsed as an integer and used as a chapter id. Text that is
                        // not a number makes Convert.ToInt32 throw FormatException.
                        return string.Format(dic[Type], FubenChapterInfo.GetChapterName(System.Convert.ToInt32(StarId)));

                    // Covers both PvP types. A Type value outside the enum is missing from the
                    // table, so the lookup throws KeyNotFoundException.
                    default: return string.Format(dic[Type], DefenserName);
                }
            }
        }

    }
}
