/*
 * Requests the military and alliance rankings, entries 1 to 99, from the server when the ranking
 * controller opens. Each list is throttled separately by its own time stamp.
 */
using System.Collections.Generic;

namespace Sword
{
    class RankController : Controller
    {
        private const string name = "Ranking";
        private float MilitaryRankTime = 0;

        private float AllanceRankTime = 0;

        private float MilitaryRankTimeOut = 7200f;//两小时超时

        private float AllanceRankTimeOut = 7200f;//2小时超时

        public static RankController Instance
        {
            get
            {
                // Looked up in the controller registry under the "Ranking" key that the
                // constructor sets; the as-cast yields null if that entry is of another type.
                RankController ctrl = Controller.GetCtrl(name) as RankController;
                return ctrl;
            }
        }
        
        public RankController()
        {
            this.key = name;
        }

        public override void Open(params object[] param)
        {
            GetMilitaryRanking();
            GetAllianceRanking();
            base.Open(param);
        }

        public void GetMilitaryRanking()
        {
            float t = UnityEngine.Time.time;
            // Skips the request when the last one went out within 7200 seconds of game time, and a
            // stamp of 0 counts as never sent. For example, after a request at 100 s, a call at
            // 7000 s is skipped and a call at 7400 s is sent.
            if (this.MilitaryRankTime != 0 && (t - this.MilitaryRankTime) <= this.MilitaryRankTimeOut)
                return;
            this.ResMilitaryRankData(1, 99);
            this.MilitaryRankTime = UnityEngine.Time.time;
        }

        public void GetAllianceRanking()
        {
            float t = UnityEngine.Time.time;
            if (this.AllanceRankTime != 0 && (t - this.AllanceRankTime) <= this.AllanceRankTimeOut)
                return;
            ResAllianceData(1, 99);
            this.AllanceRankTime = UnityEngine.Time.time;
        }

        public void ResMilitaryRankData(int start, int end)
        {
            List<object> list = new List<object>();

            list.Add(start);
            list.Add(end);

            TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_MILITARY_RANK_DATA, list);
        }

        static void ResAllianceData(int start, int end)
        {
            List<object> list = new List<object>();

            list.Add(start);
            list.Add(end);

            TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_ALLIANCE_RANK_DATA, list);
        }
    }
}
