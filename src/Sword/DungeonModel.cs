/*
 * Singleton holding dungeon progress. It keeps the chapter list handed in from outside, a star
 * rating per dungeon id, and counters such as LastOpenDungeon, which DungeonItemInfo.IsOpen
 * compares against. Chapter lookups scan the list linearly. Chapter-level answers (star, open
 * state, last open chapter) are built from each chapter's dungeons, which in turn call back into
 * this model for their stars.
 */
using System.Collections.Generic;

namespace Sword
{
    public class DungeonModel : Singleton<DungeonModel>
    {
        public int LastOpenDungeon = 0;
        public int TotalDungeon = 0;
        public int LeftYuanBingTimes = 0;
        public DungeonItemInfo CurDungeon;

        /// <summary>
        /// 保存已经进行过的副本，副本id = key
        /// </summary>
        private Dictionary<int, byte> DungeonStarMap = new Dictionary<int, byte>();
        //本次副本战斗中所有的章节
        private List<DungeonChapterInfo> chapters = new List<DungeonChapterInfo>();

        /// <summary>
        /// 设置副本章节列表
        /// </summary>
        /// <param name="_chapters"></param>
        public void SetDungeonChapers(List<DungeonChapterInfo> _chapters)
        {
            // Keeps the caller's list object itself, so later changes to that list show up here.
            chapters = _chapters;
        }

        public List<DungeonChapterInfo> GetChaptesList()
        {
            return chapters;
        }

        /// <summary>
        /// 根据章节id 获得章节
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DungeonChapterInfo GetChapterById(int id)
        {
            foreach (DungeonChapterInfo info in chapters)
            {
                if (info.Id == id)
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// 设置副本星级
        /// </summary>
        /// <param name="dungeonId"></param>
        /// <param name="star"></param>
        public void setDungeonStar(int dungeonId, byte star)
        {
            // Overwrites any earlier rating for the same dungeon.
            DungeonStarMap[dungeonId] = star;
        }
        /// <summary>
        /// 获得副本星级
        /// </summary>
        /// <param name="dungeonId"></param>
        public byte GetDungeonStarById(int dungeonId)
        {
            if (DungeonStarMap.ContainsKey(dungeonId))
            {
                return DungeonStarMap[dungeonId];
            }
            // Dungeons never recorded report 0 stars.
            return 0;
        }


        public byte GetChapterStar(int chapterId)
        {
            // Unlike DungeonChapterInfo.Star, a chapter with no dungeons yields 4 here, because
            // the loop never runs.
            byte min = 4;
            DungeonChapterInfo chapter = GetChapterById(chapterId);
            if (chapter != null)
            {
                foreach (DungeonItemInfo item in chapter.Dungeons)
                {
                    if (item.Star < min)
                    {
                        min = item.Star;
                    }
                }
                return min;
            }
            // An unknown chapter id gives 0.
            return 0;
        }

        /// <summary>
        /// 判断当前章节是否开启
        /// </summary>
        /// <param name="chapterId"></param>
        /// <returns></returns>
        public bool IsChapterOpen(int chapterId)
        {
            DungeonChapterInfo chapter = GetChapterById(chapterId);
            if (chapter != null)
            {
                return chapter.IsOpen;
            }
            return false;
        }

        /// <summary>
        /// 获得最后一个开启的章节
        /// </summary>
        /// <returns></returns>
        public DungeonChapterInfo LastOpenChapter()
        {
            DungeonChapterInfo chapter = null;
            foreach (var item in chapters)
            {
                if (item.IsOpen)
                {
                    // Picks the open chapter with the highest Id, whatever the list order. The
                    // result is null when no chapter is open.
                    if (chapter == null || chapter.Id < item.Id)
                    {
                        chapter = item;
                    }
                }
            }
            return chapter;
        }
    }
}
