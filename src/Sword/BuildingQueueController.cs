/*
 * Listens for the building-queue update opcode and stores the second queue's expiry time from it
 * in BuildingQueueModel. It then refreshes views.
 */
using System.Collections.Generic;

namespace Sword
{
    public class BuildingQueueController : Singleton<BuildingQueueController>, IController
    {               
        public void Init()
        {
            // 1045．更新建筑队列
            NetDispatcher.Instance.AddListener((int)BuildingQueueModel.Const.OPcode.UpdateBuildingQueue, ResUpdateBuildingQueue);
        }

        /// <summary>
        /// 向服务器发送squestList请求
        /// </summary>
        public static void Req()
        {
            Util.Req(0);
        }
        /// <summary>
        /// 更新队列列表的CD时间
        /// </summary>
        /// <param name="json"></param>
        public static void ResUpdateBuildingQueue(int key ,object json)
        {
            List<object> list = (List<object>)json;
            // The payload is a list whose first element is the field dictionary.
            Dictionary<string, object> dic = (Dictionary<string, object>)list[0];

            if (dic.ContainsKey(BuildingQueueModel.Const.SECOND_QUEUE_TIME_KEY))
            {
                // The end timestamp is converted to a DateTime; when the key is missing, the
                // stored time is left as it was. The refresh below runs either way.
                int endTime = Util.ToInt(dic[BuildingQueueModel.Const.SECOND_QUEUE_TIME_KEY]);

                Singleton<BuildingQueueModel>.Instance.TimeSecondQueue = UtilTime.GetTime(endTime);
            }
            ViewMgr.Refresh();
        }
    }
}
