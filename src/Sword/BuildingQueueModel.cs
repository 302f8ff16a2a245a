/*
 * Tracks how many building queues the player has and how many are in use. There is one base queue,
 * a second queue that stays open while its purchased time has not run out, and extra queues
 * unlocked at VIP levels 3 and 8. The controller fills TimeSecondQueue from server data. The
 * counts, the full check and the colored countdown text are all derived from that time,
 * UpgradingBuildings and the VIP model each time they are read.
 */
using System;

namespace Sword
{
    public class BuildingQueueModel : Singleton<BuildingQueueModel>,IModel
    {

        public struct Const
        {
            // 通知
            public struct Notify
            {
                /// <summary>
                /// Notification keys are the hash codes of their own names.
                /// </summary>
                public  static readonly int RefreshItemList = "RefreshItemList".GetHashCode();                       // 刷新建设队列状态
                public static readonly int RefreshBuildingQueueView = "RefreshBuildingQueueView".GetHashCode();      // 刷新建筑队列UI

            }
            // 资源
            public struct Assets
            {
                public const string Main = "UI/Panels/BuildingQueue/BuildingQueueView.prefab";
            }

            //服务器OPcode
            public  struct OPcode
            {
                public  const  int UpdateBuildingQueue = 1045;//内建筑队列
            }
            public const string SECOND_QUEUE_TIME_KEY = "buyBuildQueueEndTimestamp";                // 建设队列过期时间的key
        }


        public DateTime TimeSecondQueue;                           //第二队列时间

        public BuildingQueueModel()
        {

		}

        public void Init()
        {
        }

        public void Clear()
        {
            // Clear resets the second queue's expiry to the current server time.
            TimeSecondQueue = UtilTime.GetServerDateTime();
        }

        public int UpgradingBuildings {get;set;}

        public int ProductTotalList
        {
            get
            {
                // The base queue always counts. Since VIP 8 also passes the VIP 3 check, VIP 8
                // with an active second queue gives 4.
                int count = 1;
                if (IsSecondQueueEnable)
                {
                    ++count;
                }
                if (IsVIP3QueueEnable)
                {
                    ++count;
                }
                if (IsVIP8QueueEnable)
                {
                    ++count;
                }
                return count;
            }
        }

        public int TotalCountBySelectingBuilding(string type, int level)
        {
            int count = 1;
            // Counts only the queues that stay open longer than the build takes: the second queue
            // uses its own remaining time, and both VIP queues use VipModel.CD. For example, a 600
            // s build with 300 s left on the second queue does not count that queue.
            int costTime = BuildingInfo.GetCostTime(UtilString.GetIdFromTypeLevel(type, level));
            if (IsSecondQueueEnable && CDSecondQueue > costTime)
            {
                ++count;
            }
            bool flag = Singleton<VipModel>.Instance.CD > costTime;

            if (IsVIP3QueueEnable && flag)
            {
                ++count;
            }
            if (IsVIP8QueueEnable && flag)
            {
                ++count;
            }
            return count;
        }

        public int ProductUsedList
        {
           get { return UpgradingBuildings;}
        }

        public bool IsFullProduct
        {
            get
            {
                // The queues are full once the number of upgrading buildings reaches the number of
                // queues.
                if(ProductUsedList >= ProductTotalList)
                {
                    return true;
                }
                return false;
            }
        }

        public int CDSecondQueue
        {
            get { return UtilTime.GetCDSeconds(TimeSecondQueue); }
        }

        public string CDStr
        {
            get
            {
                // A negative remaining time means the second queue has expired, so no text is
                // shown.
                if (CDSecondQueue < 0)
                {
                    return string.Empty;
                }
                TimeSpan time = UtilTime.GetCountDown(TimeSecondQueue);
                if (time.Days > 0)
                {
                    // The text uses [rrggbb]…[-] color tags; 1 day 2:03:04 left renders as
                    // "[3fb1ff]1d:[-] [e53114]02:03:04[-]".
                    return
                        string.Format(
                            "[3fb1ff]{0}d:[-] [e53114]{1:D2}:{2:D2}:{3:D2}[-]", time.Days, time.Hours, time.Minutes, time.Seconds);
                }
                return string.Format("[e53114]{0:D2}:{1:D2}:{2:D2}[-]", time.Hours, time.Minutes, time.Seconds);
            }
        }

        public bool IsSecondQueueEnable
        {
            get { return CDSecondQueue >= 0; }
        }

        public bool IsVIP3QueueEnable
        {
            get { return Singleton<VipModel>.Instance.Level >= 3; }
        }

        public bool IsVIP8QueueEnable
        {
            get { return Singleton<VipModel>.Instance.Level >= 8; }
        }
    }
}
