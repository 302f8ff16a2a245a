/*
 * Wraps the guide's server calls over TcpRpc: requesting progress, setting step data, sending a
 * finish with a server timestamp and submitting log entries. UpdateNewbieGuide is the receiving
 * side; it unpacks a reply into a step and a data map and hands them to
 * NewbieGuideCtrl.UpdateGuide.
 */
using UnityEngine;
using System.Collections.Generic;
using NewbieGuide;

namespace NewbieGuide
{
    public class NewbieGuideRpc
    {

        public static void UpdateNewbieGuide(object param)
        {
            // A null reply is treated as step 0 with empty data, so the controller then starts
            // step 1.
            int step = 0;
            Dictionary<string, System.Object> dataMap = null;
            if (param != null)
            {
                // The expected shape is a list whose first element is [step as long, data
                // dictionary]; for example, [[2, {...}]] gives step 2.
                List<System.Object> serverData = (List<System.Object>)param;
                List<System.Object> headerData = (List<System.Object>)serverData[0];
                step = (int)(long)headerData[0];
                dataMap = (Dictionary<string, System.Object>)headerData[1];
            }

            // 发送的时候，这个没必要有，但是接收的时候不能没有，不然会出现异常
            if(dataMap == null)
            {
                dataMap = new Dictionary<string, System.Object>();
            }

            NewbieGuideCtrl.UpdateGuide(step, dataMap);
        }

        public static void RefreshNewbieGuide()
        {
            // The reply to this request arrives through UpdateNewbieGuide.
            TcpRpc.Call((int)CommandId.CLIENT_REQUEST_NEWBIE_GUIDE, string.Empty);
        }

        public static void SetNewbieGuideInfo(int step, Dictionary<string, System.Object> data)
        {
            // 发送的时候，这个没必要有，但是接收的时候不能没有，不然会出现异常
            if (data == null)
            {
                data = new Dictionary<string, object>();
            }

            List<System.Object> args = new List<object>();
            // The server receives the step and the data map as a two-element argument list, in
            // that order.
            args.Add(step);
            args.Add(data);
            TcpRpc.Call((int)CommandId.CLIENT_NEWBIE_GUIDE_SET_DATA, args);
        }

        public static void SendFinish(int step)
        {
            Dictionary<string, System.Object> data = new Dictionary<string, System.Object>();
            // The finishTime set here is what makes OnUpdateGuide treat the guide as finished on
            // the next reply.
            data["finishTime"] = TimeManager.GetServerTime();
            SetNewbieGuideInfo(step, data);
            EventHook.OnFinishNewbieGuide();
        }

        public static void SendGuideLog(string logKey, string logContent)
        {
            // The key and content are sent as a two-element list, in that order.
            List<System.Object> args = new List<object>();
            args.Add(logKey);
            args.Add(logContent);
            TcpRpc.Call((int)CommandId.CLIENT_SUBMIT_NEWBIE_DATA, args);
        }
    }
}
