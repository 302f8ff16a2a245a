/*
 * Fetches arena rankings and battle reports from the server, stores them in ArenaModel and opens
 * the arena view. Server replies arrive through the three network listeners registered in the
 * constructor. The ranking and report handlers write entries under consecutive 1-based keys and
 * then raise a global event. GetHeroRanking and GetArenaReport throttle their requests with
 * timestamps kept in this controller.
 */
namespace Sword
{
    using System.Collections.Generic;
    using UnityEngine;

    internal class ArenaController : Controller
    {
        /// <summary>
        /// Used both as this controller's key and for the lookup in Instance.
        /// </summary>
        private const string name = "Arena";

        /// <summary>
        /// Time.time of the last ranking request; 0 means none has been sent yet.
        /// </summary>
        private float arenaRankTime;

        private float reportSendTime;
        /// <summary>
        /// Seconds before rankings are requested again: 7200 is two hours, and 43200 below is
        /// twelve hours for reports.
        /// </summary>
        private float RankingTimeOut = 7200f;
        private float ReportTimeOut = 43200f;

        public ArenaController()
        {
            key = name;

            NetDispatcher.Instance.AddListener(3007, OnClearCD, NotifyEntry.EntryPriority.NORMAL);
            NetDispatcher.Instance.AddListener(1017, OnGetArenaRanking, NotifyEntry.EntryPriority.NORMAL);
            NetDispatcher.Instance.AddListener(1020, OnGetArenaReport, NotifyEntry.EntryPriority.NORMAL);
        }

        public static ArenaController Instance
        {
            get
            {
                // The as cast yields null if the controller registered under this name is of
                // another type.
                ArenaController controller = GetCtrl(name) as ArenaController;
                return controller;
            }
        }

        /// <summary>
        /// 得到擂台战报的返回报文
        /// </summary>
        /// <param name="key"></param>
        /// <param name="json"></param>
        private void OnGetArenaReport(int key, object json)
        {
            var data = (List<object>)json;

            // data[1] is the first key to write, and 0 is read as 1 so keys start at 1. For
            // example, start 9 with 8 reports fills keys 9 to 16, overwriting any earlier entries
            // there.
            int start = UtilList.ToInt(data, 1);
            if (start == 0)
            {
                start = 1;
            }

            // data[0] holds a list whose first element is the report list. If it is empty nothing
            // is stored, but the ArenaReport event still fires.
            var give = (List<object>)data[0];

            List<object> report = new List<object>();

            // 设置擂台的
            if (give.Count > 0)
            {
                report = (List<object>)give[0];
                for (int i = 0; i < report.Count; i++)
                {
                    Singleton<ArenaModel>.Instance.ArenaReport[start] = report[i];
                    start++;
                }
            }

            // 全局 Event
            GlobalDispatcher.Instance.Dispatch(ArenaConfig.ArenaReport, null);
        }
        /// <summary>
        /// 得到擂台的排行返回
        /// </summary>
        /// <param name="key"></param>
        /// <param name="obj"></param>
        private void OnGetArenaRanking(int key, object obj)
        {
            var data = (List<object>)obj;

            var give = (List<object>)data[0];
            // give must hold at least one element, since there is no empty check here as in the
            // report handler.
            var rankinglist = (List<object>)give[0];
            int indext = UtilList.ToInt(data, 1);
            if (indext == 0)
            {
                indext = 1;
            }
            SetHeroRanking(rankinglist, indext);

            ArenaCtrl.RefreshTenRanking();
        }

        /// <summary>
        /// Writes each entry under consecutive rank keys starting at index, then raises HeroRefresh
        /// once for the whole batch.
        /// </summary>
        public void SetHeroRanking(List<object> datas, int index)
        {
            for (int i = 0; i < datas.Count; i++)
            {
                Singleton<ArenaModel>.Instance.SetArenaData(index, datas[i]);
                index++;
            }

            GlobalDispatcher.Instance.Dispatch(ArenaConfig.HeroRefresh, null);
        }

        /// <summary>
        /// 获取擂台排行
        /// </summary>
        public void GetHeroRanking()
        {
            float nowTime = Time.time;
            // Sends six requests with start ranks 1, 9, 17, 25, 33 and 41, then stamps the time;
            // calls made within the timeout send nothing.
            if (arenaRankTime == 0 || nowTime - arenaRankTime > RankingTimeOut)
            {
                for (int i = 0; i < 6; i++)
                {
                    ArenaCtrl.ServerGetArenaRanking(1 + i * 8);
                }
                arenaRankTime = Time.time;
            }
        }

        /// <summary>
        /// 获取擂台战报
        /// </summary>
        public void GetArenaReport()
        {
            float nowTime = Time.time;
            if (reportSendTime == 0 || nowTime - reportSendTime > ReportTimeOut)
            {
                for (int i = 0; i < 6; i++)
                {
                    ArenaCtrl.ServerGetArenaReport(1 + i * 8);
                }
                reportSendTime = Time.time;
            }
        }

        /// <summary>
        /// 打开擂台界面
        /// </summary>
        /// <param name="param"></param>
        public override void Open(params object[] param)
        {
            // Leaves without a tip when fighting is not allowed; the missing-armory case shows a
            // tip instead.
            if (!StarUserInfo.IsCanFight())
            {
                return;
            }
            if (!Singleton<BuildingModel>.Instance.IsArmory())
            {
                TinyTip.Instance().SetTip("需要创建军械库！");
                return;
            }
                      
            // Requests go out before the view opens; their replies arrive later through the
            // registered listeners.
            GetHeroRanking();
            GetArenaReport();

			Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
            ArenaCtrl.OpenWithoutCheck();
        }

        /// <summary>
        /// 清除CD 返回
        /// </summary>
        /// <param name="key"></param>
        /// <param name="obj"></param>
        public void OnClearCD(int key, object obj)
        {
            var data = (List<object>)obj;
            var give = UtilList.ToList(data, 1);
            // The reply's second element is a list whose first element is the status. 0 zeroes the
            // fight cooldown; any other value leaves it unchanged.
            int state = UtilList.ToInt(give, 0);
            Debug.LogError("state " + state);
            if (state == 0)
            {
                // 成功
                Singleton<ArenaModel>.Instance.FightCDTime = 0;
            }
        }
    }
}
