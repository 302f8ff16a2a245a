/*
 * Represents one chapter of dungeons. Name and description are looked up in FubenChapterInfo by
 * Id. The dungeon list is fetched from FubenMapInfo on first use and then kept. Whether the
 * chapter is open and its star rating are both worked out from that list, so each depends on
 * DungeonModel's progress data through the items' own properties.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
    public class DungeonChapterInfo
    {
        public int Id;
        private List<DungeonItemInfo> dungeonItems;

        public int Max;
        public int Cur;

        //每个章节的 名称，描述
        public string Name
        {
            get { return FubenChapterInfo.GetChapterName(Id); }
        }

        public string Desc
        {
            get { return FubenChapterInfo.GetChapterDesc(Id); }
        }

        /// <summary>
        /// 当前章节中的副本列表
        /// </summary>
        public List<DungeonItemInfo> Dungeons
        {
            get
            {
                // The list is fetched once and reused, so changing Id afterwards leaves the old
                // chapter's dungeons in place.
                if (dungeonItems == null)
                {
                    dungeonItems = FubenMapInfo.GetDungeonIdsByChapter(Id);
                }
                return dungeonItems;
            }
        }

        //当前章节是否开启
        public bool IsOpen
        {
            get
            {
                // A chapter counts as open as soon as any one of its dungeons is open.
                foreach (var item in Dungeons)
                {
                    if (item.IsOpen)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        //章节星级为章节内副本的最低星级
        public byte Star
        {
            get
            {
                // With no dungeons, the star rating is 0 rather than the starting value of 4
                // below.
                if (Dungeons.Count == 0)
                {
                    return 0;
                }
                
                // Starts above any expected rating and keeps the smallest. For dungeon stars 3, 1,
                // 2 the result is 1, and any dungeon never recorded in DungeonModel pulls the
                // chapter down to 0.
                byte min = 4;
                foreach (DungeonItemInfo item in Dungeons)
                {
                    if (item.Star < min)
                    {
                        min = item.Star;
                    }
                }
                return min;
            }
        }
    }
}
