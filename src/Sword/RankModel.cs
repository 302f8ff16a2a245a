/*
 * Turns ranking rows from the server into record objects, and each constructor reads one row as a
 * positional list by index. The static fields hold the player's own rank, score and alliance for
 * each board and are shared by all instances. RankModel itself declares no members.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sword
{
    class RankModel : Singleton<RankModel>
    {
    }

    //----------------------------------土豪--------------------------------
    internal class ConsumeRank
    {
        /// <summary>
        /// These statics describe the player's own entry on this board, not the row being parsed.
        /// </summary>
        public static string myAllianceId;
        public static string myAllianceName;
        public static int myCostGold;
        public static int myRank;

        public string uid;
        public string nickName;
        public int level;
        public int costGold; //消费元宝数量
        public string allianceId;
        public string allianceName;

        /// <summary>
        /// Row layout: [0] uid, [1] nickname, [2] level, [3] gold spent, [4] alliance id, [5]
        /// alliance name, so a row needs at least six items.
        /// </summary>
        public ConsumeRank(object data)
        {
            List<object> item = (List<object>)data;
            this.uid = UtilMath.GetJsonString(item[0]);
            this.nickName = UtilMath.GetJsonString(item[1]);
            this.level = UtilMath.GetJsonInt(item[2]);
            this.costGold = UtilMath.GetJsonInt(item[3]);
            this.allianceId = UtilMath.GetJsonString(item[4]);
            this.allianceName = UtilMath.GetJsonString(item[5]);

        }
    }

    //----------------------------军功-------------------------
    internal class MilitaryRank
    {
        public static int myJungong;
        public static int myRank;
        public static int militaryRankNum;

        public string uid;
        public string nickName;
        public int jungong;
        public string allianceId;
        public string allianceIcon;
        public object rewardInfo;

        /// <summary>
        /// Row layout: [0] uid, [1] nickname, [2] jungong, [3] alliance id, [4] alliance icon, with
        /// [5] kept as the raw reward object without parsing.
        /// </summary>
        public MilitaryRank(object data)
        {
            List<object> item = (List<object>)data;
            this.uid = UtilMath.GetJsonString(item[0]);
            this.nickName = UtilMath.GetJsonString(item[1]);
            this.jungong = UtilMath.GetJsonInt(item[2]);
            this.allianceId = UtilMath.GetJsonString(item[3]);
            this.allianceIcon = UtilMath.GetJsonString(item[4]);
            this.rewardInfo = item[5];
        }
    }

    internal class AllianceRank
    {
        public static string myAllianceId;
        public static string myAllianceName;
        public static int myAllianceKuake;
        public static int myRank;
        public static int allianceRankNum;

        public string allianceId;
        public string allianceName;
        public int level;
        public int memCount;
        public int totalKuake;

        /// <summary>
        /// Row layout: [0] alliance id, [1] name, [2] level, [3] member count, [4] totalKuake; only
        /// five items are read.
        /// </summary>
        public AllianceRank(object data)
        {
            List<object> item = (List<object>)data;
            this.allianceId = UtilMath.GetJsonString(item[0]);
            this.allianceName = UtilMath.GetJsonString(item[1]);
            this.level = UtilMath.GetJsonInt(item[2]);
            this.memCount = UtilMath.GetJsonInt(item[3]);
            this.totalKuake = UtilMath.GetJsonInt(item[4]);
        }
    }

    internal class ChargeRank
    {
        public static string myAllianceId;
        public static string myAllianceName;
        public static int myChargeNum;
        public static int myRank;
        public static int chargeRankNum;
        public string uid;
        public string nickName;
        public int level;
        public int charge;
        public string allianceId;
        public string allianceName;
        /// <summary>
        /// Uses the same layout as ConsumeRank, with [3] read as the charge amount.
        /// </summary>
        public ChargeRank(object data)
        {
            List<object> item = (List<object>)data;
            this.uid = UtilMath.GetJsonString(item[0]);
            this.nickName = UtilMath.GetJsonString(item[1]);
            this.level = UtilMath.GetJsonInt(item[2]);
            this.charge = UtilMath.GetJsonInt(item[3]);
            this.allianceId = UtilMath.GetJsonString(item[4]);
            this.allianceName = UtilMath.GetJsonString(item[5]);
        }
    }
}
