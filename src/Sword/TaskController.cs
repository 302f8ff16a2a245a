/*
 * Drives the task and achievement features by sending server requests and writing replies into the
 * shared TaskModel singleton, then broadcasting GlobalDispatcher notifications that views such as
 * TaskPanel react to. Achievement data arrives as loosely typed JSON. InitAchieveData replaces the
 * whole dictionary, UpdateAchieveData merges into it and DelAchieveData removes keys, and each
 * ends by dispatching UPDATE_ACHIEVE_DATA. Main-task info from ResGetTaskInfo fills TaskNotice and
 * TaskDisplay, and NotifyOpenUI does nothing until that has happened and IsInit is set.
 * TouchNotice turns the current notice task into a guide path built from TaskConfig lists.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Linq;

namespace Sword
{
    public class TaskController : Singleton<TaskController>, IController
    {
        #region IController implementation

        /// <summary>
        /// Must run before VIEW_OPEN and finished-list events can reach this controller.
        /// ResFinishedList can be registered directly because its (int, object) signature matches
        /// the listener form, the same form NotifyOpenUI uses.
        /// </summary>
        public void  Init ()
        {
            GlobalDispatcher.Instance.AddListener(GlobalNotifyName.VIEW_OPEN, NotifyOpenUI, NotifyEntry.EntryPriority.NORMAL);
            GlobalDispatcher.Instance.AddListener(TaskModel.Const.Opcode.FinishedList, ResFinishedList, NotifyEntry.EntryPriority.NORMAL);
        } 
        #endregion

        #region  Achievement Reqs
        public void GetAchieveData()
        {
            // Called by TaskPanel.OpenAchieveTask only while AchieveData is empty, and sends no
            // arguments.
            TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_ACHIEVE_DATA, null);
        }

        public void PickReward(object args)
        {
            // Passes args to the server RPC unchanged, so the caller builds the payload.
            TcpRpc.Call(RpcDispatch.RPC_SERVER_PICK_ACHIEVE_PRIZE, args);
        }

        public static void InitAchieveData(object jsonData)
        {
            // Stores the received object itself, so later updates change that same dictionary. The
            // cast throws if the payload is not a Dictionary<string, object>.
            Singleton<TaskModel>.Instance.AchieveData = (Dictionary<string, object>)jsonData;
            GlobalDispatcher.Instance.Dispatch(TaskModel.Const.Notify.UPDATE_ACHIEVE_DATA, null);
        }

        public static void UpdateAchieveData(object jsonData)
        {
            // Merges only when some achievement data is already loaded. With an empty dictionary
            // the incoming entries are not added, but the update notification below still fires.
            if (Singleton<TaskModel>.Instance.AchieveData.Count > 0)
            {
                var dic =(Dictionary<string,object>) jsonData;
                foreach (var item in dic)
                {
                    // Existing keys get the new value and unknown keys are added.
                    if (Singleton<TaskModel>.Instance.AchieveData.ContainsKey(item.Key))
                    {
                        Singleton<TaskModel>.Instance.AchieveData[item.Key] = item.Value;
                    }
                    else
                    {
                        Singleton<TaskModel>.Instance.AchieveData.Add(item.Key,item.Value);
                    }
                }
            }
           
            GlobalDispatcher.Instance.Dispatch(TaskModel.Const.Notify.UPDATE_ACHIEVE_DATA, null);
        }

        public static void DelAchieveData(object jsonData)
        {
            // As with UpdateAchieveData, removal happens only when data is loaded, and the
            // notification fires either way.
            if (Singleton<TaskModel>.Instance.AchieveData.Count > 0)
            {
                var ary = (List<object>)jsonData;
                string temp;
                foreach (var i in ary)
                {
                    // Each list element is turned into a string with GetJsonString so it can match
                    // the dictionary's string keys. Ids that are not present are ignored.
                    temp = UtilMath.GetJsonString(i);
                    if (Singleton<TaskModel>.Instance.AchieveData.ContainsKey(temp))
                    {
                        Singleton<TaskModel>.Instance.AchieveData.Remove(temp);
                    }
                }
            }
            GlobalDispatcher.Instance.Dispatch(TaskModel.Const.Notify.UPDATE_ACHIEVE_DATA, null);
        }

        /// <summary>
        /// Returns the key of the first entry, in the dictionary's enumeration order, whose status
        /// equals TaskStatus.Doing. It returns an empty string when no entry matches or when the
        /// dictionary is null.
        /// </summary>
        public string GetFinishedAchievement()
        {
            if (Singleton<TaskModel>.Instance.AchieveData == null)
            {
                return string.Empty;
            }
            foreach (var item in Singleton<TaskModel>.Instance.AchieveData)
            {
                var achieveData = (KeyValuePair<string, object>) item;
                // Each value must be a list whose first element is the status, otherwise this cast
                // throws.
                List<object> ary = (List<object>) achieveData.Value;
                string id = achieveData.Key;
                int status = UtilMath.GetJsonInt(ary[0]);
                if (status == (int)TaskModel.TaskStatus.Doing)
                {
                    return id;
                }
            }
            return string.Empty;
        }
        #endregion

        #region  MainTask Reqs
        public static void ReqGetTaskInfo()
        {
            Util.Req((int)TaskModel.Const.Opcode.GetInfo);
        }

        public static void ReqGetReward()
        {
            Util.Req((int)TaskModel.Const.Opcode.GetReward);
        }

        /// <summary>
        /// Listener for VIEW_OPEN, where param is the name of the opened UI. When the current
        /// notice task is an OpenUI task naming that UI, the server is told the task is complete.
        /// TaskPanel.OpenAchieveTask dispatches VIEW_OPEN with "AchieveTask", so that name can
        /// complete such a task.
        /// </summary>
        public void NotifyOpenUI(int nameHash, object param)
        {
            //UI打开
            var uiname = param as string;
            // Nothing happens until ResGetTaskInfo has set IsInit, or while the notice ID is 0,
            // which TaskEntity.Type treats as no task.
            if (!Singleton<TaskModel>.Instance.IsInit || Singleton<TaskModel>.Instance.TaskNotice.ID == 0)
            {
                return;
            }

            if (Singleton<TaskModel>.Instance.TaskNotice.Type == TaskModel.TaskType.OpenUI && Singleton<TaskModel>.Instance.TaskNotice.UIName == uiname)
            {
                ReqCompleteTask();
            }
        }

 

        public static void ReqCompleteTask()
        {
            // Sends the OpenUI opcode with the ID of whichever task is in TaskNotice when this is
            // called.
            Util.Req((int)TaskModel.Const.Opcode.OpenUI, Singleton<TaskModel>.Instance.TaskNotice.ID);
        }

        public static void ReqFinishedTaskList()
        {
            Util.Req((int)TaskModel.Const.Opcode.FinishedList);
        }
        #endregion

        #region .ctor and static

        public TaskController()
        {
        }

        /// <summary>
        /// Handles the task-info reply: list[0] is the notice task, list[1] the display task and
        /// list[2] the reward count. The order of steps matters. SetTaskNotice reads the freshly
        /// parsed TaskNotice. IsInit is set only afterwards, so NotifyOpenUI stays idle until both
        /// entities are filled. UpdateAchieveAmount then uses the RewardCount just stored.
        /// </summary>
        public static void ResGetTaskInfo(object json)
        {
            Util.Res((list) =>
                     {
                // TaskNotice and TaskDisplay are struct fields, so passing them as out writes
                // straight into the singleton rather than into a copy.
                ParseTaskEntity(list[0], out Singleton<TaskModel>.Instance.TaskNotice);
                ParseTaskEntity(list[1], out Singleton<TaskModel>.Instance.TaskDisplay);
                Singleton<TaskModel>.Instance.RewardCount = Util.ToInt(list[2]);
                if (Singleton<TaskModel>.Instance.TaskDisplay.ID == 0)
                {
                    //如果最后一个任务已做完，显示通知的任务为最后一个
                    var keys = SingletonConfig<TaskConfig>.Instance.GetAllCfg().Keys.ToList();
                    // The config keys are sorted and the last one, converted to an int, becomes
                    // the display ID.
                    keys.Sort();
                    // Assigning TaskDisplay.ID works because TaskDisplay is a field. Through a
                    // property the struct would be a copy and this line would not compile.
                    Singleton<TaskModel>.Instance.TaskDisplay.ID = Util.ToInt(keys.Last());
                    Singleton<TaskModel>.Instance.TaskDisplay.Status = TaskModel.TaskStatus.Unfinish;
                }
                SetTaskNotice();
                Singleton<TaskModel>.Instance.IsInit = true;
                TaskPanel.UpdateAchieveAmount();

                GlobalDispatcher.Instance.Dispatch(GlobalNotifyName.VIEW_NOTIFY_REFRESH, null);
                //初始话完成，就显示了一次主线任务
                GlobalDispatcher.Instance.Dispatch(TaskModel.Const.Notify.TASK_NOTICE_ENABLE, (object)0);
            }, json);
        }

        /// <summary>
        /// Assigns all four stored fields, which the out parameter requires. obj must be a
        /// dictionary holding taskId, curNum, needNum and status, or the lookup throws. Status is
        /// cast from its int, so 0, 1 and 2 map to Unfinish, Doing and Finish.
        /// </summary>
        private static void ParseTaskEntity(object obj, out TaskEntity entity)
        {
            var dict = obj as Dictionary<string, object>;
            entity.ID = Util.ToInt(dict["taskId"]);
            entity.CurNum = Util.ToInt(dict["curNum"]);
            entity.NeedNum = Util.ToInt(dict["needNum"]);
            entity.Status = (TaskModel.TaskStatus)Util.ToInt(dict["status"]);
        }

        public static void ResGetReward(object json)
        {
            // Builds a reward tip from the config amounts of task list[0], where an index of 0
            // shows nothing. Only amounts above 0 get a line.
            Util.Res((list) =>
                     {
                var tip = "任务完成，获得奖励：\n";
                int index = Util.ToInt(list[0]);
                if (index == 0)
                {
                    return;
                }
                int mineral = Util.ToInt(SingletonConfig<TaskConfig>.Instance.GetMineral(index));
                int gas = Util.ToInt(SingletonConfig<TaskConfig>.Instance.GetGas(index));
                int gold = Util.ToInt(SingletonConfig<TaskConfig>.Instance.GetGold(index));
                if (mineral > 0)
                {
                    tip += "水晶:" + mineral + "\n";
                }
                if (gas > 0)
                {
                    tip += "天然气:" + gas + "\n";
                }
                if (gold > 0)
                {
                    tip += "军费:" + gold + "\n";
                }
                // Drops the trailing newline. With only mineral 100, the text ends on the mineral
                // line with no blank line after it. With no positive amounts, the header's own
                // newline is cut.
                tip = tip.Remove(tip.LastIndexOf("\n"));
                TinyTip.ShowTips(tip);
            }, json);
        }


        /// <summary>
        /// Handles a task-finish reply. The finished task's dialog entries from config are queued
        /// before PLAY_TASK_DRAMA fires, so listeners find the queue filled. For the same reason,
        /// IsNeedPlayFinishEffect is set before TASK_FINISH.
        /// </summary>
        public static void ResFinish(object json)
        {
            Util.Res((list) =>
                     {
                var taskId = Util.ToInt(list[0]);
                var dialogList = SingletonConfig<TaskConfig>.Instance.GetDramaList(taskId);
                foreach (var dialog in dialogList)
                {
                    Singleton<TaskModel>.Instance.QueueTaskDrama.Enqueue(Singleton<DialogMgr>.Instance.CreateEntity(dialog));
                }
                GlobalDispatcher.Instance.Dispatch(TaskModel.Const.Notify.PLAY_TASK_DRAMA, null);
                Singleton<TaskModel>.Instance.IsNeedPlayFinishEffect = true;
                GlobalDispatcher.Instance.Dispatch(TaskModel.Const.Notify.TASK_FINISH, null);
            }, json);
        }

        /// <summary>
        /// Replaces the finished list with the ids in json, each stored as its ToString text. json
        /// must be a List&lt;object&gt;, since a null list makes the foreach throw.
        /// </summary>
        public static void ResFinishedList(int n, object json)
        {
            var state = json as List<object>;
            Singleton<TaskModel>.Instance.FinishedList.Clear();
            foreach (var id in state)
            {
                Singleton<TaskModel>.Instance.FinishedList.Add(id.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Builds the notice line from the task title in config, plus "(cur/need)" when the config
        /// asks for progress. For example, CurNum 2 and NeedNum 5 give the title followed by
        /// "(2/5)". When there is no task (ID 0) or the player is still in the guide, an empty
        /// string is sent instead.
        /// </summary>
        public static void SetTaskNotice()
        {
            // taskEntity is a copy of the struct, so it is only read here.
            var taskEntity = Singleton<TaskModel>.Instance.TaskNotice;
            var temp = SingletonConfig<TaskConfig>.Instance.IsNeedAddition(taskEntity.ID)
                        ? string.Format("({0}/{1})", taskEntity.CurNum, taskEntity.NeedNum)
                        : string.Empty;
            var txt = (taskEntity.ID != 0 && Singleton<GuideModel>.Instance.IsNotInGuide)
                        ? SingletonConfig<TaskConfig>.Instance.GetTitle(taskEntity.ID) + temp
                        : string.Empty;
            SetNotice(txt);
        }

        public static void SetNotice(string txt = "")
        {
            GlobalDispatcher.Instance.Dispatch(TaskModel.Const.Notify.SET_NOTICE, txt);
        }

        /// <summary>
        /// Handles a tap on the notice by guiding the player toward the current task. A Build task
        /// in progress gets a single node pointing at its building and returns early. A WinDungeon
        /// task stops without any guide when StarUserInfo.IsCanFight is false. Every other case
        /// falls through to the config-driven path.
        /// </summary>
        public static void TouchNotice()
        {
            var taskEntity = Singleton<TaskModel>.Instance.TaskNotice;
            switch (taskEntity.Type)
            {
                case TaskModel.TaskType.Build:
                    if (taskEntity.Status == TaskModel.TaskStatus.Doing)
                    {

                        SingletonMonoBehaviour<SwordGuideCtrl>.Instance.SetPathList(new List<GuideNodeEntity> { 
                        new GuideNodeEntity
                        {
                            Path = taskEntity.BuildingType,
                            Type = NodeType.Building,
                            IsNeedChangeParent = true
                        } },false);
                        return;
                    }
                    break;
                case TaskModel.TaskType.UpgradeBuilding:
                    break;
                case TaskModel.TaskType.OpenUI:
                    break;
                case TaskModel.TaskType.WinDungeon:
                    if (!StarUserInfo.IsCanFight())
                    {
                        return;
                    }
                    break;
                case TaskModel.TaskType.PVP:
                case TaskModel.TaskType.WinPVP:
                case TaskModel.TaskType.GrabRes:

                case TaskModel.TaskType.GrabMineral:
                case TaskModel.TaskType.GrabGas:
                case TaskModel.TaskType.GrabDarkMatter:

                case TaskModel.TaskType.ProduceMineral:
                case TaskModel.TaskType.ProduceGas:
                case TaskModel.TaskType.ProduceDarkMatter:

                case TaskModel.TaskType.ProduceArmy:
                case TaskModel.TaskType.UpgradeArmy:
                    break;
                default:
                    break;
            }
            // The path list sets the node count. The direction and type lists are indexed the same
            // way and need at least as many entries, while missing offsets default to
            // Vector2.zero.
            var guidePathList = SingletonConfig<TaskConfig>.Instance.GetGuidePaths(taskEntity.ID);
            var guideDirectionList = SingletonConfig<TaskConfig>.Instance.GetGuideDirections(taskEntity.ID);
            var guideTypeList = SingletonConfig<TaskConfig>.Instance.GetGuideType(taskEntity.ID);
            var guideNodeEntityList = new List<GuideNodeEntity>();
            var offsetList = SingletonConfig<TaskConfig>.Instance.GetNodeOffset(taskEntity.ID);
            for (int i = 0, len = guidePathList.Count; i < len; i++)
            {
                guideNodeEntityList.Add(new GuideNodeEntity
                {
                    Path = guidePathList[i],
                    Direction = guideDirectionList[i],
					OffsetPos = offsetList.Count > i ? offsetList[i] : UnityEngine.Vector2.zero,
                    Type = guideTypeList[i],
                    IsNeedChangeParent = true
                });
            }
            foreach (var item in guideNodeEntityList)
            {
                switch (item.Type)
                {
                    case NodeType.BuildingMenu:
                        // Building-menu nodes are raised 100 units. The change sticks because list
                        // entries are modified in place, which the compiler allows only when
                        // GuideNodeEntity is a reference type.
                        item.OffsetPos.y += 100;
						break;
                    case NodeType.UI:
                        break;
                    case NodeType.Building:
                        break;
                    case NodeType.BaseScene:
                        break;
                    case NodeType.HomePlanet:
                        break;
                    default:
                        break;
                }
            }

            switch (Singleton<TaskModel>.Instance.TaskNotice.Type)
            {
                case TaskModel.TaskType.PVP:
                case TaskModel.TaskType.WinPVP:
                    {
                        // PvP tasks make the first open PvP star the galaxy scene's default star.
                        Singleton<SceneGalaxy>.Instance.DefaultStarId = Singleton<GalaxyModel>.Instance.GetOpenPvpIds()[0].ToString();
                    }
                    break;
                case TaskModel.TaskType.WinDungeon:
                    break;
                default:
                    break;
            }
            SingletonMonoBehaviour<SwordGuideCtrl>.Instance.SetPathList(guideNodeEntityList, false);
            Singleton<BuildingManager>.Instance.DoSelectCurrentBuilding();
            //隐藏dialog提示界面
            GlobalDispatcher.Instance.Dispatch(TaskModel.Const.Notify.TASK_NOTICE_DISABLE, null);
            
        }
    }
}
