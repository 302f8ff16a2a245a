/*
 * Sends galaxy requests (PvP and PVE lists, fight logs, gift boxes, science upgrades) through
 * TcpRpc and Util.Req, and turns the server's replies into GalaxyModel state. Each Res handler
 * parses its payload with the to* helpers, which reuse existing PvP and PVE objects from the model
 * by id. The handler stores the result and then dispatches a GalaxyConst notification, so views
 * read the updated model. ReqAll issues the login-time requests. Science data reaches the model
 * both from PVE list replies and from upgrade replies.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sword
{
    public class GalaxyController : Singleton<GalaxyController>,IController
    {

        public void Init()
        {
        }
        
        public static void ReqPVPList()
        {
            TcpRpc.Call((int)CALL.CALL_SOLAXY_GET_PVP_LIST,null);
        }

        public static void ReqOpenNewPVPList() 
        {
            TcpRpc.Call((int)CALL.CALL_SOLAXY_OPEN_NEW_PVP_LIST, null);
        }

        /// <summary>
        /// 刷新pvp比赛列表
        /// </summary>
        /// <param name="starId">b10110101_2|b10211601_3|b10212701_7</param>
        public static void ReqReflesePVP(string starId)
        {
            // The star id is sent as the single element of an argument list, the same way
            // ReqPvpFight sends it.
            TcpRpc.Call((int)CALL.CALL_GALAXY_REFLASH_PVP, new List<object>() { starId });
        }

        public static void ReqFightLogList()
        {
            TcpRpc.Call((int)CALL.CALL_GALAXY_GET_FIGHT_LOG_LIST, null);
        }

        public static void ReqPvpFight(string starId)
        {
            TcpRpc.Call((int)CALL.CALL_GALAXY_PVP_FIGHT, new List<object>() { starId });
        }

        public static void ReqPVEList()
        {
            TcpRpc.Call((int)CALL.CALL_GALAXY_GET_PVE_LIST, null);
        }

        public static void ReqFightPirate(string starId)
        {
            // Unlike ReqPvpFight, the star id is passed as the bare string rather than wrapped in
            // a list; ReqGiftBox does the same with the box id.
            TcpRpc.Call((int)CALL.CALL_GALAXY_FIGHT_PIRATE, starId);
        }

        //查看战斗日志
        public static void ReqLookLogFight(string logId)
        {

        }

        //复仇
        public static void ReqRevenge(string logId)
        {

        }
        public static void ReqGiftBoxList()
        {
             TcpRpc.Call((int)CALL.CALL_GALAXY_GET_GIFT_BOX_LIST, null);
        }

        public static void ReqGiftBox(string boxId)
        {
           
                TcpRpc.Call((int)CALL.CALL_GALAXY_ACQUIRE_GIFT_BOX, boxId); 
        }
        /// <summary>
        /// 请求升级星际科技
        /// </summary>
        /// <param name="info"></param>
        public static void ReqUpgradeScience(ScienceInfo info, int isImmeadiately = 0)
        {
            // Any upgrade is refused with a tip while GalaxyModel reports the galaxy center
            // upgrading, whatever the value of isImmeadiately.
            if (GalaxyModel.Instance.IsGalaxyCenterUpgrading)
            {
                TinyTip.ShowTips("星际卫星站正在升级中不能升级科技");
                return;
            }


            if (isImmeadiately == 0)
            {
                // With isImmeadiately 0 and a different science already upgrading, the player is
                // asked whether to finish that one at once. If the same science is requested, or
                // nothing is upgrading, a normal request goes out directly.
                if (GalaxyModel.Instance.IsScienceUpgrading && info != GalaxyModel.Instance.UpgradingInfo)
                {
                    AlertDialog.ShowConfirm(() =>
                    {
                        ScienceInfo upgradeInfo = GalaxyModel.Instance.UpgradingInfo;
                        // This is read when the player confirms, so the gold check uses the
                        // running upgrade's cost at that moment. If gold covers it, the running
                        // upgrade is finished with flag 1 (when it is still upgrading), and then
                        // the requested science starts with flag 0.
                        if (upgradeInfo.CostGold <= RoleModel.Instance.RoleInfo.Gold)
                        {
                            if (upgradeInfo.IsUpgrading)
                            {
                                Util.Req((int)CALL.CALL_GALAXY_UPGRADE_SCIENCE, upgradeInfo.NextCfgID, 1);
                            }
                            Util.Req((int)CALL.CALL_GALAXY_UPGRADE_SCIENCE, info.NextCfgID, 0);
                        }
                        else
                        {
                            AlertDialog.ShowLessGold(upgradeInfo.CostGold);
                        }
                    }, string.Format("[00ff00]{0}[-]已在升级中，是否立即完成?", GalaxyModel.Instance.UpgradingInfo.Name));
                }
                else
                {
                    Util.Req((int)CALL.CALL_GALAXY_UPGRADE_SCIENCE, info.NextCfgID, 0);
                }
            }
            else
            {
                // Any nonzero isImmeadiately sends one request with flag 1 for this science and
                // skips the running-upgrade check.
                Util.Req((int)CALL.CALL_GALAXY_UPGRADE_SCIENCE, info.NextCfgID, 1);
            }
        }

        public static void Res(object json)
        {

        }

        /// <summary>
        /// 登陆时
        /// </summary>
        public static void ReqAll()
        {
            //new 登陆时pve
            ReqPVEList();
            //new 登陆时一起请求
            ReqGiftBoxList();
            // The requests go out in this order: PVE list, gift boxes, fight log, PvP list, then
            // dungeon data.
            ReqFightLogList();
            ReqPVPList();
            DungeonController.ReqGetDungeonData();
        }


        #region Res
        public static void ResPVPList(object json)
        {
            // The payload is a list whose first element is the PvP fight time and whose second is
            // the list of star entries; a payload of another type leaves mylist null and throws.
            var mylist = json as List<object>;
            Singleton<GalaxyModel>.Instance.PvpFightTime = System.Convert.ToInt32(mylist[0]);
            var starlist = mylist[1] as List<object>;
            List<PvpInfo> infoList = new List<PvpInfo>();
            foreach (var o in starlist)
            {
                infoList.Add(toPvpInfo(o));
            }
            // This replaces the model's list, while ResAddPVPList appends through AddPvpList and
            // ResUpdatePVP updates one entry; all three dispatch PVP_LIST.
            Singleton<GalaxyModel>.Instance.SetPvpList(infoList);
            GlobalDispatcher.Instance.Dispatch(GalaxyConst.PVP_LIST, null);
        }

        public static void ResAddPVPList(object json)
        {
            var mylist = json as List<object>;
            List<PvpInfo> infoList = new List<PvpInfo>();
            foreach (var o in mylist)
            {
                infoList.Add(toPvpInfo(o));
            }
            Singleton<GalaxyModel>.Instance.AddPvpList(infoList);

            GlobalDispatcher.Instance.Dispatch(GalaxyConst.PVP_LIST, null);
        }
        public static void ResUpdatePVP(object json)
        {
            Singleton<GalaxyModel>.Instance.UpdatePvp(toPvpInfo(json));
            GlobalDispatcher.Instance.Dispatch(GalaxyConst.PVP_LIST, null);

        }
        public static void ResPVEList(object json)
        {
            var mylist = json as List<object>;
          
            List<PveInfo> infoList = new List<PveInfo>();
            foreach (var o in mylist)
            {
                infoList.Add(toPveInfo(o));
            }
            Singleton<GalaxyModel>.Instance.SetPveList(infoList);
            GlobalDispatcher.Instance.Dispatch(GalaxyConst.PVE_LIST, null);

        }

        public static void ResFightLogList(object json)
        {
            var mylist = json as List<object>;
            List<FightLogInfo> infoList = new List<FightLogInfo>();
            foreach (var o in mylist)
            {
                infoList.Add(toLogInfo(o));
            }
            Singleton<GalaxyModel>.Instance.SetLogList(infoList);
            GlobalDispatcher.Instance.Dispatch(GalaxyConst.GALAXY_FIGHT_LOG_LIST, null);
        }

        public static void ResPvpFight(object json)
        {

        }


        public static void ResGiftBoxList(object json)
        {
            // The raw reply list is stored unparsed, for views to read.
            Singleton<GalaxyModel>.Instance.GiftBoxList = json as List<object>;
            GlobalDispatcher.Instance.Dispatch(GalaxyConst.GIFT_BOX_LIST, null);
        }

        public static void ResGiftBox(object json)
        {
            string[] resourceName = { "水晶", "天然气", "暗物质", "军费", "经验" };
            List<object> itemObj = json as List<object>;
            foreach (object o in itemObj)
            {
                int resourceId = Util.ToInt(ConfigMgr.GetValue("galaxy_gift_box", o.ToString(), "resourceId"));
                int num = Util.ToInt(ConfigMgr.GetValue("galaxy_gift_box", o.ToString(), "num"));
                string name = string.Empty;
                // A resourceId from 1 to 5 picks a name by position (for example, 3 gives
                // resourceName[2]); higher ids use the generic item label.
                if (resourceId <= resourceName.Length)
                {
                    name = resourceName[resourceId - 1];
                }
                else
                {
                    name = "道具";
                    ConfigMgr.GetValue("Item", resourceId.ToString(), "name");
                }
                // One tip is shown for each item in the reply, naming the resource and the count
                // taken from galaxy_gift_box.
                string tips = string.Format("获得{0}x{1}", name, num);
                TinyTip.ShowTips(tips);
            }
        }
        #endregion

        #region prase
        static PvpInfo toPvpInfo(object json)
        {
        
            Dictionary<string, object> dic = json as Dictionary<string, object>;
            string id = dic["pvpStarId"].ToString();
      
            // Entries are matched by pvpStarId, so an existing PvpInfo is updated in place and
            // references already held by views stay valid.
            PvpInfo pvpInfo = Singleton<GalaxyModel>.Instance.GetPvpInfo(id);
        
            if (pvpInfo == null)
            {
                pvpInfo = new PvpInfo {Id = id};
            }
       
            pvpInfo.DefenseId = dic["defenserId"].ToString();
            pvpInfo.DefenseName = dic["defenserName"].ToString();
            pvpInfo.DefenseLevel = dic.ToInt("defenserLevel");
            pvpInfo.lastRefreshTime = dic.ToInt("beginTimestamp");
            pvpInfo.ProtectEndTime = dic.ToInt("protectEndTimestamp");
            
            return pvpInfo;
        }

        static PveInfo toPveInfo(object json)
        {
            Dictionary<string, object> dic = json as Dictionary<string, object>;
            string id = dic[GalaxyConst.RES_VAR_PVE_ID].ToString();
            PveInfo pveInfo = Singleton<GalaxyModel>.Instance.GetPveInfo(id);
           
            if (pveInfo == null)
            {
                pveInfo = new PveInfo { Id = id };
            }
            // Any positive value marks the PVE star as in science.
            pveInfo.IsInScience = dic.ToInt(GalaxyConst.RES_VAR_ISINSCIENCE) > 0;
            pveInfo.lastBeAttackedTime = dic.ToInt(GalaxyConst.RES_VAR_LASTBEATTACKEDTIME);
            pveInfo.PirateId = dic.ToInt(GalaxyConst.RES_VAR_PIRATE_ID);
            pveInfo.PirateLevel = dic.ToInt(GalaxyConst.RES_VAR_PIRATE_LEVEL);
            pveInfo.PirateName = dic.ToJsonString(GalaxyConst.RES_VAR_PIRATE_NAME);
            // Science data comes with PVE entries. When it is present, it refreshes science state
            // and fires three refresh notifications, once for each entry that carries a list.
            if (dic.ContainsKey(GalaxyConst.RES_VAR_SCIENCE_LIST))
            {

                // An upgrade whose countdown has gone negative is cleared first, so only a science
                // that is still counting down can become UpgradingInfo.
                if (GalaxyModel.Instance.UpgradingInfo != null && GalaxyModel.Instance.UpgradingInfo.CDCountDown < 0)
                {
                    GalaxyModel.Instance.UpgradingInfo = null;
                }
               
               var scienceList = dic.ToJsonList(GalaxyConst.RES_VAR_SCIENCE_LIST);
               string id2 = null;
               ScienceInfo scienceInfo = null;
                foreach (Dictionary<string, object> scinceDic in scienceList)
                {
                    id2 = scinceDic[GalaxyConst.RES_VAR_SCIENCEID].ToString();
                    scienceInfo = GalaxyModel.Instance.GetScienceInfo(id2);
                    // The level is parsed from characters 9 and 10 of the science id by
                    // ScienceConfig.GetLevel rather than read from the reply. GetScienceInfo's
                    // result is used directly, so every id in the reply must be known to the
                    // model.
                    scienceInfo.Level = ScienceConfig.Instance.GetLevel(id2);
                    // The sign of the finish timestamp is dropped before conversion, so a negative
                    // value is read as its absolute value.
                    scienceInfo.CDTimeStamp = UtilTime.GetTime(Mathf.Abs(Util.ToInt(scinceDic[GalaxyConst.RES_VAR_FINISHTIMESTAMP])));
                    scienceInfo.IsLock = false;
                    if (scienceInfo.CDCountDown > 0)
                    {
                        // If several sciences are still counting down, the last one in the list
                        // wins.
                        GalaxyModel.Instance.UpgradingInfo = scienceInfo;
                    }
                }

                GlobalDispatcher.Instance.Dispatch(GalaxyModel.Const.Notify.REFRESH_SCIENCE_DETAIL_VIEW, null);
                GlobalDispatcher.Instance.Dispatch(GalaxyModel.Const.Notify.REFRESH_SCIENCE_SKILL_VIEW, null);
                GlobalDispatcher.Instance.Dispatch(GalaxyModel.Const.Notify.REFRESH_SCIENCE_VIEW, null);
            }
            return pveInfo;
        }



        static FightLogInfo toLogInfo(object json)
        {
            Dictionary<string, object> dic = json as Dictionary<string, object>;
            // A new FightLogInfo is built each time, unlike in the PvP and PVE parsers, so the
            // stored log list holds fresh objects.
            FightLogInfo info = new FightLogInfo();
            info.Id = dic.ToJsonString(GalaxyConst.RES_VAR_LOG_ID);
            info.StarId =  dic[GalaxyConst.RES_VAR_STARID].ToString();
            info.Time = dic.ToInt(GalaxyConst.RES_VAR_TIMESTAMP);
            // The numeric type is narrowed to a byte before the enum cast.
            info.Type = (FightLogInfo.LogType)(byte)dic.ToInt(GalaxyConst.RES_VAR_FIGHTLOG_TYPE);
            // Enemy name, level, id and the two loss lists are optional and keep their defaults
            // when absent.
            if (dic.ContainsKey(GalaxyConst.RES_VAR_ENEMEY_NAME))
                info.DefenserName = dic[GalaxyConst.RES_VAR_ENEMEY_NAME].ToString();
            if (dic.ContainsKey(GalaxyConst.RES_VAR_ENEMEY_LEVEL))
                info.DefenserLevel = dic.ToInt(GalaxyConst.RES_VAR_ENEMEY_LEVEL);

            if (dic.ContainsKey(GalaxyConst.RES_VAR_ENEMEY_ID))
                info.DefenserId = dic[GalaxyConst.RES_VAR_ENEMEY_ID].ToString();

            if(dic.ContainsKey(GalaxyConst.RES_VAR_ENEMEY_LOST))
            {
                info.EnemyLost.Clear();
                List<object> listObj = dic.ToJsonList(GalaxyConst.RES_VAR_ENEMEY_LOST);
                foreach (object o in listObj)
                {
                    // Each enemy loss entry is kept as its raw list, whereas own resource losses
                    // below are converted to ints.
                    info.EnemyLost.Add(o as List<object>);
                }
            }

            if (dic.ContainsKey(GalaxyConst.RES_VAR_MY_RESOURCE_LOST))
            {
                info.MyLostResource.Clear();
                List<object> listObj = dic.ToJsonList(GalaxyConst.RES_VAR_MY_RESOURCE_LOST);
                foreach (object o in listObj)
                {
                    info.MyLostResource.Add(System.Convert.ToInt32(o));
                }
            }     
            return info;
        }

        public static void ResUpgradeScience(object data)
        {
            // The callback receives the reply as a list of science dictionaries, keyed by the
            // literals "scienceId" and "showTimestamp" rather than GalaxyConst names.
            Util.Res((list) =>
            {
                string id = null;
                ScienceInfo scienceInfo = null;
                foreach (Dictionary<string, object> scinceDic in list)
                {
                    id = scinceDic["scienceId"].ToString();
                    scienceInfo = GalaxyModel.Instance.GetScienceInfo(id);
                    // Level and timestamp handling match toPveInfo, but this path neither updates
                    // UpgradingInfo nor dispatches refresh notifications.
                    scienceInfo.Level = ScienceConfig.Instance.GetLevel(id);
                    scienceInfo.CDTimeStamp = UtilTime.GetTime(Mathf.Abs(Util.ToInt(scinceDic["showTimestamp"])));
                    scienceInfo.IsLock = false;
                    UtilObject.LogProperties(scienceInfo);
                }
            }, data);


        }
        #endregion

    }
}
