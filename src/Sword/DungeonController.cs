/*
 * Sends dungeon (PVE chapter) requests over TcpRpc and turns the server's dictionary replies into
 * DungeonModel state. ResDungeonData writes overall progress, then per-chapter counts, then
 * per-stage stars into the DungeonModel singleton, and only then dispatches GALAXY_PVE_DATA, so
 * listeners see a fully updated model. ResPVEReward walks its reply by chapter id and then
 * dispatches PVE_REWARD. All methods are static and keep no state of their own.
 */
using System;
using System.Collections.Generic;
namespace Sword
{
    public class DungeonController
    {
        public static void ReqGetDungeonData()
        {
            TcpRpc.Call((int)CALL.CALL_GALAXY_GET_PVE_DATA, null);
        }

        public static void ReqStartPVE(int dungeonId)
        {
            TcpRpc.ReqStartPVE(dungeonId);
        }

        public static void ReqGetPVEReward(int chapterId, int gridId)
        {
            // The server reads the arguments by position: chapter id first, then grid id.
            List<object> param = new List<object>()
            {
                chapterId,
                gridId
            };
            TcpRpc.Call((int)CALL.CALL_GALAXY_GET_PVE_REWARD, param);
        }
        /// <summary>
        /// 处理副本关卡数据
        /// </summary>
        /// <param name="json"></param>
        public static void ResDungeonData(object json)
        {
            // The reply must be a string-keyed dictionary with "cur", "max", "chapter" and "star"
            // entries; a missing key or a wrong type throws before any notification is sent.
            var myList = (Dictionary<String, object>)json;
            DungeonModel.Instance.LastOpenDungeon = Convert.ToInt32(myList["cur"]);//最后开放的关卡
            DungeonModel.Instance.TotalDungeon = Convert.ToInt32(myList["max"]);//已开放总关卡

            //章节的可打关卡数
            var myChapterList = (Dictionary<string, object>)myList["chapter"];
            List<DungeonChapterInfo> _Chapters = new List<DungeonChapterInfo>();
            foreach (var m in myChapterList)
            {
                var chapterList = m.Value as Dictionary<string, object>;
                // Existing chapter objects are reused and updated in place, so code already
                // holding a chapter from the model sees the new counts; only chapters not yet in
                // the model get a new object.
                DungeonChapterInfo aInfo = DungeonModel.Instance.GetChapterById(Convert.ToInt32(m.Key));
                if (aInfo==null)
                {
                    aInfo=new DungeonChapterInfo();
                }
                aInfo.Id = Convert.ToInt32(m.Key);
                aInfo.Cur = Convert.ToInt32(chapterList["cur"]);
                aInfo.Max = Convert.ToInt32(chapterList["max"]);
                var tredas = chapterList["reward"] as List<Object>;
                _Chapters.Add(aInfo);
            }
            // Only the chapters present in this reply are passed to the model.
            DungeonModel.Instance.SetDungeonChapers(_Chapters);


            //关卡的星数
            var mysublist = (Dictionary<string, object>)myList["star"];
            foreach (var m in mysublist)
            {
                // Keys are stage ids and values are star counts; Convert.ToByte throws
                // OverflowException for a count above 255 or below 0.
                DungeonModel.Instance.setDungeonStar(Convert.ToInt32(m.Key), Convert.ToByte(m.Value));
            }

            GlobalDispatcher.Instance.Dispatch(GalaxyConst.GALAXY_PVE_DATA, null);
        }

        public static void ResPVEReward(object json)
        {
            var mylist = (Dictionary<string, object>)json;
            foreach (var m in mylist)
            {
                // The "reward" entry is skipped first because every other key is parsed as a
                // chapter id, and Convert.ToInt32 would throw on a non-numeric key.
                if ("reward" == m.Key.ToString())
                {
                    continue;
                }
                int chapterId = Convert.ToInt32(m.Key);
                DungeonChapterInfo aInfo = DungeonModel.Instance.GetChapterById(chapterId);
                if (aInfo != null)
                {
                    var sublist = m.Value as List<Object>;
                    
                }
            }
            
            GlobalDispatcher.Instance.Dispatch(GalaxyConst.PVE_REWARD, null);
        }

    }
}
