/*
 * Sends building requests over TcpRpc and turns building replies from the server into
 * IBuildingData entries in BuildingModel. Each reply entry is a list holding a uid and a field
 * dictionary; jsonToBuilding looks up or creates the building, copies the fields, and keeps the
 * raw dictionary. When a building has a tech research in progress, a timer is scheduled that sends
 * a rebuild request for it shortly after the research should end. The timer ids are stored per uid
 * in scheduleDic, so the next parse of the same building cancels the old timer before any new one
 * is set.
 */
using System;
using System.Collections.Generic;

using System.Collections.Generic;

namespace Sword
{
    /// <summary>
    /// 建筑控制器
    /// </summary>
    public class BuildingController
    {

        /// <summary>
        /// Maps a building uid to the id of its pending timer from TimeManager.RunAfterTime, which
        /// jsonToBuilding cancels before re-parsing that uid.
        /// </summary>
        public static Dictionary<string, int> scheduleDic = new Dictionary<string, int>();
        /// <summary>
        /// 请求建筑列表
        /// </summary>
        public static void ReqBuildingList()
        {
            TcpRpc.Call(RpcDispatch.RPC_SERVER_BUILDING_LIST, null);
        }

        /// <summary>
        /// 请求升级建筑
        /// </summary>
        /// <param name="uid">Uid.</param>
        public static void ReqUpGadeBuilding(string uid)
        {
            // The second element is always 0 here, while ReqFinishUpGadeBuilding sends a gold
            // amount in the same position of a different RPC.
            List<object> data = new List<object>() { uid, 0 };

            TcpRpc.Call(RpcDispatch.RPC_SERVER_UPGRADE_BUILDING, data);
        }

        /// <summary>
        /// 请求钚金加速升级
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="gold"></param>
        public static void ReqFinishUpGadeBuilding(string uid, int gold)
        {
            List<object> data = new List<object>() { uid, gold };

            TcpRpc.Call(RpcDispatch.RPC_SERVER_FINISH_UPGRADE, data);
        }

        /// <summary>
        /// 建筑重建
        /// </summary>
        /// <param name="uid"></param>
        public static void ReqUpdateBuilding(string uid)
        {
            List<object> data = new List<object>() { uid };

            TcpRpc.Call(RpcDispatch.RPC_SERVER_UPDATE_BUILDING, data);
        }
        
        /// <summary>
        /// 请求免费完成升级
        /// </summary>
        /// <param name="uid"></param>
        public static void ReqFreeUpgradeBilding(string uid)
        {
            List<object> data = new List<object>() { uid };

            TcpRpc.Call(1101, data);
        }
        /// <summary>
        /// 装修
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public static void ReqMoveBuilding(string uid, int x, int y)
        {
            List<object> data = new List<object>() { uid, x, y };

            TcpRpc.Call(RpcDispatch.RPC_SERVER_MOVE_BUILDING, data);
        }

        /// <summary>
        /// 回复建筑列表
        /// </summary>
        /// <param name="json"></param>
        public static void ResBuildingList(object json)
        {
            // The reply must be a list of building entries; each one is merged into the model in
            // order.
            List<object> temp = json as List<object>;

            foreach (object x in temp)
            {
                jsonToBuilding(x);
            }          
        }

        /// <summary>
        /// 更新建筑
        /// </summary>
        /// <param name="json"></param>
        public static void UpdateOrAddBuilding(object json)
        {
            // After the merge, ARMY_UP_GRADE is sent with no payload and REFLESE_BUIDING is sent
            // with the updated building.
            IBuildingData building = jsonToBuilding(json);
            GlobalDispatcher.Instance.Dispatch(ArmyConst.ARMY_UP_GRADE, null);
            GlobalDispatcher.Instance.Dispatch(BuildingConsts.REFLESE_BUIDING, building);
        }

        /// <summary>
        /// 返回一个建筑数据
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static IBuildingData jsonToBuilding(object json)
        {
            // The entry is expected as [uid, fieldDictionary]; element 1 is cast straight to a
            // dictionary.
            List<object> temp = (List<object>)json;
            string uid = UtilList.ToString(temp, 0);
            // Any earlier research timer for this uid is cancelled first, so a building never has
            // two pending rebuild requests.
            if (scheduleDic.ContainsKey(uid))
            {
                TimeManager.RemoveSchedule(scheduleDic[uid]);
            }

            IBuildingData building = Singleton<BuildingModel>.Instance.GetBuildingByUid(uid);

            if (building == null)
            {
                building = new IBuildingData();
                building.UID = uid;
                Singleton<BuildingModel>.Instance.AddBuilding(building);
            }

            Dictionary<string, object> dic = (Dictionary<string, object>)temp[1];

            // bldtype and bldlvl are read without a key check, so they must be present. Type is
            // assigned before Level so that the config reload in the Level setter uses the new
            // type.
            string type = dic["bldtype"] as string;
            int level = Convert.ToInt32(dic["bldlvl"]);
            building.Type = type;
            building.Level = level;

            // Collect time, coordinates, creation time and upgrade start time keep their previous
            // values when the key is missing.
            if (dic.ContainsKey("bld_last_collect_tm"))
            {
                building.LastCollectTime = UtilDictionary.ToInt(dic, "bld_last_collect_tm");
            }
            if (dic.ContainsKey("bldcoor"))
            {
                // bldcoor is read as a two-element list [x, y].
                building.Pox = UtilList.ToInt(UtilDictionary.ToJsonList(dic, "bldcoor"), 0);
                building.Poy = UtilList.ToInt(UtilDictionary.ToJsonList(dic, "bldcoor"), 1);
            }

            if (dic.ContainsKey("bld_upgd_need_tm"))
            {
                building.UpGradeRequireTime = UtilDictionary.ToInt(dic, "bld_upgd_need_tm");
            }
            else
            {
                // Without a server value, the required time comes from the config row for the next
                // level, so level 3 reads the cost time of level 4.
                building.UpGradeRequireTime = BuildingInfo.GetCostTime(UtilString.GetIdFromTypeLevel(type, level + 1));
            }
            if (dic.ContainsKey("bld_cr_tm"))
            {
                building.GreateStartTime = UtilDictionary.ToInt(dic, "bld_cr_tm");
            }

            if (dic.ContainsKey("bld_upgd_start_tm"))
            {
                building.UpGradeStartTime = UtilDictionary.ToInt(dic, "bld_upgd_start_tm");
            }

            // Boost start and total fall back to 0 when missing, which clears any boost from an
            // earlier parse.
            if (dic.ContainsKey("bld_boost_start_tm"))
            {
                building.StartBoostTime = UtilDictionary.ToInt(dic, "bld_boost_start_tm");
            }
            else
            {
                building.StartBoostTime = 0;
            }

            if (dic.ContainsKey("bld_boost_total_tm"))
            {
                building.TotalBoostTime = UtilDictionary.ToInt(dic, "bld_boost_total_tm");
            }
            else
            {
                building.TotalBoostTime = 0;
            }

            //处理科技
            if (dic.ContainsKey("bld_tech_research_info"))
            {
                Dictionary<string, object> techResearch = dic[ "bld_tech_research_info" ] as Dictionary<string, object>;
                building.ResearchTarget = UtilDictionary.ToJsonString(techResearch, "research_target");
                building.ResearchStartTime = UtilDictionary.ToInt(techResearch, "research_start_tm");
                building.ResearchRequireTime = UtilDictionary.ToInt(techResearch, "research_need_tm");
                // The timer is set only when a target is present and both times are positive.
                if (!string.IsNullOrEmpty(building.ResearchTarget) && building.ResearchStartTime > 0 && building.ResearchRequireTime > 0)
                {
                    delayReqUpdate(building.ResearchStartTime, building.ResearchRequireTime, building.UID);
                }
            }
            else
            {
                building.ResearchTarget = null;
                building.ResearchStartTime = 0;
                building.ResearchRequireTime = 0;
            }
            // The full field dictionary is kept so other code can read fields not copied above.
            building.SetData(dic);
            return building;
        }
        private static void delayReqUpdate(int startTime, int totalTime, string uid)
        {
            // The remaining seconds are start + total − server now. For example, a start of 1000,
            // a total of 600 and a now of 1500 leave 100, so the request fires after 101 seconds.
            // The uid goes in as state and comes back as o.
            int needTime = totalTime + startTime - TimeManager.GetServerTime() ;
            int time = TimeManager.RunAfterTime(needTime + 1, delegate(object o)
            {
                ReqUpdateBuilding(o.ToString());
            }, uid);
            scheduleDic[uid] = time;
        }
    }
}
