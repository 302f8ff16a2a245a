/*
 * Coordinates player data after login. InitLoginGameData sends the startup requests to many
 * subsystems. The response handlers write server values into the shared RoleInfo held by
 * RoleModel, then broadcast USER_DATA so bound views redraw. Init must run before the server
 * replies, because it registers the handlers for bundled user data and for the nickname. The
 * bundled handler unpacks each entry and passes it to both the RPC dispatcher and the net
 * dispatcher, so one reply can drive any handler registered on either.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Sword
{
    /// <summary>
    /// 玩家控制器
    /// </summary>
    internal class RoleController : Singleton<RoleController>, IController
    {
        /// <summary>
        /// 登录游戏，初始化玩家数据
        /// </summary>
        public static void InitLoginGameData()
        {
            // 初始化各个界面的数据

            UtilLog.LogNormal("InitLoginGameData");

            // 获取新邮件状态
            NewMessageCount.GetS2CNewAmount();
            // Cached goods data is emptied before it is requested again, so a repeated login
            // starts from an empty collection.
            CashShopInfo.goodsServerInfo.Clear();
            CashShop.GetGoodServerInfo();
            // 获取公告和活动信息
            LoginActivity.setNewCount();
            FirstCharge.GetStatus();
            MonthCard.GetStatus();
            ChargeRewards.GetStatus();
            // Notices and activity data are fetched here only while a newbie guide is reported as
            // running.
            if (NewbieGuide.NewbieGuideCtrl.IsRunningGuide())
                GetNoticeAndActivityData();

            // 获取成就任务信息
            Singleton<TaskController>.Instance.GetAchieveData();
            TaskController.ReqGetTaskInfo();

            // 获取星球数据
            GalaxyController.ReqAll();

            //获取背包信息
            BagController.ReqBagData();
            TcpRpc.Call(RpcDispatch.RPC_SERVER_REFRESH_TRAIN_INFO, null);
        }

        /// <summary>
        /// 获取登录后的公告和活动数据
        /// </summary>
        public static void GetNoticeAndActivityData()
        {
            LoginActivity.GetLoginInfoData();
            Notice.RequestNoticeData();
        }

        /// <summary>
        /// 请求玩家信息
        /// </summary>
        public static void ReqRoleInfo()
        {
        }

        public static void RecordFirstLessRes()
        {
            TcpRpc.Call(RpcDispatch.RPC_SERVER_FIRST_LESS_RES_STATUS, null);
        }

        /// <summary>
        /// 返回玩家基本信息
        /// </summary>
        public static void ResRoleInfo(object json)
        {
            Dictionary<string, object> info = (Dictionary<string, object>)json;
            RoleInfo roleInfo = Singleton<RoleModel>.Instance.RoleInfo;

            // Each field is updated only when its key is present, so a partial reply leaves the
            // other values untouched. Convert.ToInt32 throws on values that do not convert or that
            // exceed the int range. Writing Mineral, Gas and Dark sets only the base amount; their
            // getters add the matching extra amount.
            if (info.ContainsKey("cash"))
            {
                roleInfo.Mineral = Convert.ToInt32(info["cash"]);
            }
            if (info.ContainsKey("mine"))
            {
                roleInfo.Gas = Convert.ToInt32(info["mine"]);
            }
            if (info.ContainsKey("dark"))
            {
                roleInfo.Dark = Convert.ToInt32(info["dark"]);
            }
            if (info.ContainsKey("extra_cash"))
            {
                roleInfo.ExtraMineral = Convert.ToInt32(info["extra_cash"]);
            }
            if (info.ContainsKey("extra_mine"))
            {
                roleInfo.ExtraGas = Convert.ToInt32(info["extra_mine"]);
            }
            if (info.ContainsKey("extra_dark"))
            {
                roleInfo.ExtraDark = Convert.ToInt32(info["extra_dark"]);
            }
            if (info.ContainsKey("gold"))
            {
                roleInfo.Gold = Convert.ToInt32(info["gold"]);
            }
            if (info.ContainsKey("exp"))
            {
                roleInfo.Exp = Convert.ToInt32(info["exp"]);
            }

            if (info.ContainsKey("jungong"))
            {
                roleInfo.Jungong = Convert.ToInt32(info["jungong"]);
            }
            if (info.ContainsKey("is_first_loss"))
                roleInfo.IsFirstLessRes = Util.ToInt(info["is_first_loss"]) > 0;
            // Sent after all fields are written, so listeners such as RoleInfoC and RoleResC read
            // a consistent state.
            GlobalDispatcher.Instance.Dispatch(UserDataConsts.USER_DATA);
        }

        private void RspRoleName(int n, object json)
        {
            List<object> roleData = (List<object>)json;
            // Only the first element is read; an empty list throws.
            var info = (Dictionary<string, object>)roleData[0];
            string name = (string)info["nickname"];
            Singleton<RoleModel>.Instance.RoleInfo.NickName = name;
            GlobalDispatcher.Instance.Dispatch(UserDataConsts.USER_DATA);
        }

        public void Init()
        {
            NetDispatcher.Instance.AddListener(100001, RspAllUserData);
            NetDispatcher.Instance.AddListener(1008, RspRoleName);
        }

        private void RspAllUserData(int key, object obj)
        {
            List<object> msg = (List<object>)obj;
            int cnt = msg.Count;
            StringBuilder strLog = new StringBuilder();
            strLog.AppendLine("RspAllUserData " + cnt);
            for (int i = 0; i < cnt; i++)
            {
                // Each entry is a pair: element 0 is the RPC id and element 1 is its payload.
                // Entries are dispatched in list order.
                List<object> info = (List<object>)msg[i];
                int rpcId = UtilList.ToInt(info, 0);
                object detail = info[1];
                RpcDispatch.Dispatch(rpcId, detail);
                NetDispatcher.Instance.Dispatch(rpcId, detail);
                strLog.AppendLine("rpcId " + rpcId);
            }

            ThirdPlatformLogin.UnityCallSubmitExtendData();
        }
    }
}
