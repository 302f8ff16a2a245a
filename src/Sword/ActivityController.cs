/*
 * Turns server messages about login activities into ActivityInfo objects and tells listeners when
 * the month card changes. Init registers the handlers with NetDispatcher by message number, and
 * the static Req methods send RPC requests to the server. The handlers get their objects from
 * GetActivityInfo, which returns the one ActivityModel holds or builds a new one of the subtype
 * that matches the ID. ResActivityList passes the whole list to ActivityModel, while the month
 * card handlers write fields and then dispatch ActivityConst.MONTH_CARD_DATA.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
    class ActivityController : Singleton<ActivityController>, IController
    {
        public void Init()
        {
            //月卡
            NetDispatcher.Instance.AddListener(2061, ResMonthCardData);
            //七天
            NetDispatcher.Instance.AddListener(1026, ResActivityList);
            NetDispatcher.Instance.AddListener(2060, ResMonthCardStatus);
            // This is a second listener on 2061, and it reads the same [status, left time, left
            // days] layout as ResMonthCardData.
            NetDispatcher.Instance.AddListener(2061, ResMonthCardReward);
            NetDispatcher.Instance.AddListener(2037, ResSevenDaySatus);
        }

        //-------------------------月卡------------------------------
        public static void ReqPickMonthCard()
        {
            // Sends null as the arguments, while the seven-day requests send an empty list.
            TcpRpc.Call(RpcDispatch.RPC_SERVER_YUKA_PICK_REWARD, null);
        }

        //-------------------------七天------------------------------
        public static void ReqSevenDayStatus()
        {
            TcpRpc.Call(RpcDispatch.RPC_SERVER_7DAY_EVENT_STATUS, new List<object>());
        }

        public static void ReqSevenDayEvent() 
        {
            TcpRpc.Call(RpcDispatch.RPC_SERVER_7DAY_EVENT, new List<object>());
        }

        /// <summary>
        /// Expects a list whose first element is a dictionary keyed by activity ID text. Each value
        /// must hold every key read below, because a missing key makes the Dictionary indexer
        /// throw. An empty list returns before ActivityModel is touched.
        /// </summary>
        private void ResActivityList(int n, object json)
        {
            //ACTIVIY MGR
            List<object> data = (List<object>)json;
            if (data.Count == 0)
            {
                return;
            }
            Dictionary<string, object> info = (Dictionary<string, object>)data[0];
            List<ActivityInfo> list = new List<ActivityInfo>();

            foreach (var item in info)
            {
                Dictionary<string, object> info2 = (Dictionary<string, object>)item.Value;
                // The key is parsed and cast to ActivityID, so "12" becomes ID 12. An existing
                // model entry is updated in place; otherwise a new object of the matching subtype
                // is filled.
                ActivityInfo act = GetActivityInfo((LoginActivity.ActivityID)Util.ToInt(item.Key));
                act.Sort = Util.ToInt(info2["sort"]);
                act.Status = Util.ToInt(info2["status"]);
                act.DestroyTime = Util.ToInt(info2["destroy_time"]);
                act.ChannelType = (List<object>)info2["channel_type"];
                act.StartTime = Util.ToInt(info2["start_time"]);
                act.CreateTime = Util.ToInt(info2["create_time"]);
                act.EndTime = Util.ToInt(info2["end_time"]);
                act.Member = (List<object>)info2["member"];
                act.IsNew = Util.ToInt(info2["new"]) > 0;
                act.Top = Util.ToInt(info2["top"]);
                act.SetData((Dictionary<string, object>)info2["data"]);
                list.Add(act);
            }

            // Passes the model every activity from this message, including the newly created
            // objects.
            ActivityModel.Instance.SetActivityList(list);
        }

        /// <summary>
        /// The payload is [status, left time, left days]. The status integer is cast straight to
        /// ShowStatus, so it must match that enum.
        /// </summary>
        private void ResMonthCardData(int n, object data)
        {
            List<object> args = (List<object>)data;
            MonthCardActivityInfo info =
                (MonthCardActivityInfo)GetActivityInfo(LoginActivity.ActivityID.MonthCard);
            info.Status = (MonthCardActivityInfo.ShowStatus)Util.ToInt(args[0]);
            info.LeftTime = Util.ToInt(args[1]);
            info.LeftDay = Util.ToInt(args[2]);
            GlobalDispatcher.Instance.Dispatch(ActivityConst.MONTH_CARD_DATA);
        }

        private void ResMonthCardStatus(int n, object json)
        {
            MonthCardActivityInfo info =
                (MonthCardActivityInfo)GetActivityInfo(LoginActivity.ActivityID.MonthCard);
            // Only the value 1 shows the card; any other value hides it.
            info.CanShow = Util.ToInt(json) == 1;
            GlobalDispatcher.Instance.Dispatch(ActivityConst.MONTH_CARD_DATA);
        }

        private void ResMonthCardReward(int n, object json)
        {
            MonthCardActivityInfo info =
                (MonthCardActivityInfo)GetActivityInfo(LoginActivity.ActivityID.MonthCard);
            List<object> args = (List<object>)json;
            info.Status = (MonthCardActivityInfo.ShowStatus)Util.ToInt(args[0]);
            info.LeftTime = Util.ToInt(args[1]);
            info.LeftDay = Util.ToInt(args[2]);
            GlobalDispatcher.Instance.Dispatch(ActivityConst.MONTH_CARD_DATA);
        }

        //七天乐 开启  7-12
        private void ResSevenDaySatus(int n, object json)
        {
            // The payload is [enabled flag, unfinished count], and only 1 enables. No event is
            // dispatched here, unlike the month card handlers.
            SevenDayActivityInfo info =
                (SevenDayActivityInfo)GetActivityInfo(LoginActivity.ActivityID.SevenDays);
            List<object> args = (List<object>)json;
            int t = System.Convert.ToInt32(args[0]);
            info.IsEnable = t == 1;
            info.UnFinish = System.Convert.ToInt32(args[1]);
        }

        private void ResSevenDayEvent(int n, object json)
        {
        }

        /// <summary>
        /// Asks ActivityModel first and builds a new object only when the model has none; this
        /// method does not store it. The config row ID is the enum's integer as text, so an ID of 5
        /// gives "5".
        /// </summary>
        public static ActivityInfo GetActivityInfo(LoginActivity.ActivityID id)
        {
            ActivityInfo info = ActivityModel.Instance.GetActivity(id);
            if (info != null)
            {
                return info;
            }

            switch (id)
            {
                case LoginActivity.ActivityID.MonthCard:
                    return new MonthCardActivityInfo(((int)id).ToString());
                case LoginActivity.ActivityID.SevenDays:
                    return new SevenDayActivityInfo(((int)id).ToString());
                default:
                    return new ActivityInfo(((int)id).ToString());
            }
        }
    }
}
