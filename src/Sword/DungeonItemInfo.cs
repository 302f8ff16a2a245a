/*
 * Wraps one dungeon id and reads that dungeon's row from the "FubenMap" config table, loading it
 * on first use and keeping it in _config. Most properties read one column of that row. Star and
 * IsOpen ask the DungeonModel singleton for the player's progress. ChapterInfo finds the owning
 * chapter in DungeonModel, which lets PreDungeonPos and IsBoss locate this item within that
 * chapter's Dungeons list. The "rewardId" column holds JSON that is parsed again on every read of
 * RewardData, so RewardId, RewardType and RewardNum each trigger fresh parses.
 */
using MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
    public class DungeonItemInfo
    {
        private int _id;
        private Dictionary<object, object> _config;

        //副本ID
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public Dictionary<object, object> Config
        {
            get
            {
                //打开对应的副本配置
                if (_config == null)
                {
                    // The row is loaded once; setting Id later does not reload it.
                    _config = ConfigMgr.GetRow("FubenMap", Id.ToString());
                }
                return _config;
            }
        }

        public string Name
        {
            get
            {
                return Config["name"].ToString();
            }
        }

        //从DungeonModel里头看
        public byte Star
        {
            get
            {
                return DungeonModel.Instance.GetDungeonStarById(Id);
            }
        }
        
        //获得副本的奖励总类型
        public GalaxyConst.RewardType RewardType
        {
            get
            {
                // The "w" prefix is tested first, then "pve"; any other reward key is treated as a
                // prop.
                if (RewardId.StartsWith("w"))
                {
                    return GalaxyConst.RewardType.Weapon;
                }
                else if (RewardId.StartsWith("pve"))
                {
                    return GalaxyConst.RewardType.Science;
                }
                return GalaxyConst.RewardType.Prop;
            }
        }

        public string RewardId
        {
            get
            {
                // Returns the first key of the parsed reward object. If the object has no keys,
                // the raw column text is returned instead.
                foreach (KeyValuePair<string, object> kv in RewardData)
                {
                    return kv.Key.ToString();
                }
                return Config["rewardId"].ToString();
            }
        }


        //获得副本的奖励，详细配置，如矿物数量
        public int RewardNum
        {
            get
            {
                // Reads the value stored under the first key. For example, a column of {"x":500}
                // gives RewardId "x" and RewardNum 500.
                return Util.ToInt(RewardData[RewardId]);
            }
        }

        //中心星球副本图标生成的名字
        public string CityIcon
        {
            get
            {
                return Config["city_sprite"].ToString();
            }
        }

        //中心星球x的坐标
        public int PosX
        {
            get
            {
                return Util.ToInt(Config["btn_pos_x"]);
            }
        }

        //y坐标
        public int PosY
        {
            get
            {
                return Util.ToInt(Config["btn_pos_y"]);
            }
        }

        //章节Id
        public int ChapterId
        {
            get
            {
                return Util.ToInt(Config["chapter"]);
            }
        }

        public bool IsOpen
        {
            get
            {
                // A dungeon is open when its id is not greater than the last opened id, so dungeon
                // ids are compared as if they unlock in ascending order.
                return Id <= DungeonModel.Instance.LastOpenDungeon;
            }
        }
        



        #region 战斗界面使用的内容
        //副本战斗中作用的内容
        public Vector2 Pos
        {
            get { return new Vector2(PosX, PosY); }
        }

        //当前副本的奖励数据
        private Dictionary<string, object> RewardData
        {
            get
            {
                // The JSON is parsed again on each access, and the result is null when the text is
                // not a JSON object.
                return Json.Deserialize(Config["rewardId"].ToString()) as Dictionary<string, object>;
            }
        }
        //当前副本前一个副本的位置，为连线使用
        public Vector2 PreDungeonPos
        {
            get
            {
                // IndexOf compares references, so this must be the same instance held in the
                // chapter's Dungeons list. The first dungeon returns its own position, giving a
                // connecting line of zero length.
                return ChapterInfo.Dungeons.IndexOf(this) == 0 ? Pos : ChapterInfo.Dungeons[ChapterInfo.Dungeons.IndexOf(this) - 1].Pos;
            }
        }

        //是否是当前章节的最后一个副本
        public bool IsBoss
        {
            get
            {
                // The last dungeon in the chapter's list is the boss, also compared by reference.
                return ChapterInfo.Dungeons.IndexOf(this) == ChapterInfo.Dungeons.Count - 1;
            }
        }

        public int NeedRoleLevel
        {
            get
            {
                return Util.ToInt(Config["player_lv_limit"]);
            }
        }
        public string NeedTaskId
        {
            get
            {
                return Config["unlockTask"].ToString();
            }
        }
        public string NeedTaskName
        {
            get
            {
                // Reads the "tips" column of the Task table row named by this dungeon's unlockTask
                // value.
                return ConfigMgr.GetValue("Task", NeedTaskId, "tips").ToString();
            }
        }

        public int FightBackScene
        {
            get
            {
                return Util.ToInt(Config["sceneType"]);
            }
        }

        public DungeonChapterInfo ChapterInfo
        {
            // Gives null when DungeonModel has no chapter with this dungeon's chapter id.
            get { return DungeonModel.Instance.GetChapterById(ChapterId); }
        }
        #endregion
    }
}
