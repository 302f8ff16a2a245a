/*
 * Collects shared constants for the galaxy screens: a storage key, a PvP interval, the reward type
 * enum used by DungeonItemInfo, integer event ids, and the field names read from server replies
 * for PvE stars and fight logs.
 */
namespace Sword
{
    public class GalaxyConst
    {
        public const string GRAY_BOX_NAME = "openPvpList";     //记录领取寻宝大厅的key值

        public const int PVP_CD_TIME = 12600;                  //玩家pvp的状态间隔时间

        public enum RewardType
        {
            /// <summary>
            /// Starts at 1, so Prop is 2 and Science is 3.
            /// </summary>
            Weapon = 1,
            Prop,
            Science
        }
        /// <summary>
        /// Event ids are the hash codes of fixed strings. String.GetHashCode is not guaranteed to
        /// be the same across runtimes or processes, so these work only as keys within one running
        /// game and should not be stored or sent.
        /// </summary>
        public static int GO_MAIN_SCENE = "go_main_scene".GetHashCode();  //返回主场景事件
        public static int OPEN_CHAPTER = "onpen_chapter".GetHashCode();   //打开副本章节事件
        public static int DUNGEON_DATA = "dungeon_data".GetHashCode();
        public static int PVP_LIST = "pvp_list".GetHashCode();
        public static int PVE_LIST = "pve_list".GetHashCode();
        public static int GIFT_BOX_LIST = "gift_box_list".GetHashCode();
        public static int GALAXY_STAR_CLICK = "galaxy_star_click".GetHashCode();
        public static int GALAXY_SCENE_CLICK = "galaxy_scene_click".GetHashCode();
        public static int GALAXY_FIGHT_LOG_CLICK = "galaxy_fight_log_click".GetHashCode();
        public static int GALAXY_FIGHT_LOG_LIST = "galaxy_fight_log_list".GetHashCode();
        public static int GALAXY_PVE_DATA = "galaxy_pve_data".GetHashCode();
        public static int PVE_REWARD = "pve_reward".GetHashCode();

        // Keys of the PvE and fight log replies.
        public const string RES_VAR_PVE_ID = "pveStarId";
        public const string RES_VAR_ISINSCIENCE = "isInScience";
        public const string RES_VAR_LASTBEATTACKEDTIME = "lastBeAttackedTime";
        public const string RES_VAR_PIRATE_ID = "pirateId";
        public const string RES_VAR_PIRATE_LEVEL = "pirateLevel";
        public const string RES_VAR_PIRATE_NAME = "pirateName";
        public const string RES_VAR_SCIENCE_LIST = "scienceList";
        public const string RES_VAR_SCIENCEID = "scienceId";
        public const string RES_VAR_FINISHTIMESTAMP = "finishTimestamp";
        public const string RES_VAR_LOG_ID = "logId";
        public const string RES_VAR_STARID = "starId";
        public const string RES_VAR_TIMESTAMP = "timestamp";
        public const string RES_VAR_FIGHTLOG_TYPE = "logType";
        public const string RES_VAR_ENEMEY_ID = "enemyId";
        public const string RES_VAR_ENEMEY_NAME = "enemyName";
        public const string RES_VAR_ENEMEY_LEVEL = "enemyLevel";
        public const string RES_VAR_ENEMEY_LOST = "enemyLost";
        public const string RES_VAR_MY_RESOURCE_LOST = "myResourceLost";
    }
}
