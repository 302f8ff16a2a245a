/*
 * Holds the task feature's shared state. TaskEntity stores the server's per-task numbers and
 * derives name, type, rewards and building type by looking its ID up in TaskConfig. TaskModel
 * keeps the notice and display tasks, the achievement dictionary, the drama queue and the finished
 * list, which TaskController fills and panels read. It also defines the task enums, request
 * opcodes and notification ids used with GlobalDispatcher.
 */
using System.Collections.Generic;

namespace Sword
{
    /// <summary>
    /// This is a value type, so reading TaskNotice or TaskDisplay into a local gives a copy, and
    /// changes must be made on the model's field itself. Only the four fields come from the server;
    /// each property is a config lookup by ID.
    /// </summary>
    public struct TaskEntity
    {
        public int ID;
        public int CurNum;
        public int NeedNum;
        public TaskModel.TaskStatus Status;

        public string Desc
        {
            get { return SingletonConfig<TaskConfig>.Instance.GetDesc(ID); }
        }

        public string Name
        {
            get { return SingletonConfig<TaskConfig>.Instance.GetName(ID); }
        }

        public TaskModel.TaskType Type
        {
            get
            {
                // ID 0 means no task, so None is returned without consulting the config.
                if (ID == 0)
                {
                    return TaskModel.TaskType.None;
                }
                return SingletonConfig<TaskConfig>.Instance.GetType(ID);
            }
        }

        public string UIName
        {
            get { return SingletonConfig<TaskConfig>.Instance.GetUIName(ID); }
        }

        public string Mineral
        {
            get { return SingletonConfig<TaskConfig>.Instance.GetMineral(ID); }
        }

        public string Gas
        {
            get { return SingletonConfig<TaskConfig>.Instance.GetGas(ID); }
        }

        public string Gold
        {
            get { return SingletonConfig<TaskConfig>.Instance.GetGold(ID); }
        }

        public string BuildingType
        {
            get { return SingletonConfig<TaskConfig>.Instance.GetBuildingType(ID); }
        }

        public override string ToString()
        {
            return "status:" + Status;
        }
    }

	public class TaskModel : Singleton<TaskModel>, IModel
    {
        /// <summary>
        /// TaskNotice is the task that the notice line and guide act on. TaskDisplay is the one
        /// shown with rewards, and it falls back to the last configured task when the server sends
        /// ID 0.
        /// </summary>
        public TaskEntity TaskNotice;
        public TaskEntity TaskDisplay;

        /// <summary>
        /// Set by ResGetTaskInfo after both entities are parsed; NotifyOpenUI does nothing until
        /// then.
        /// </summary>
        public bool IsInit;
        public bool IsNeedPlayFinishEffect;
        public int RewardCount;
        /// <summary>
        /// Keyed by achievement id. Each value is a list whose first element is the status, and
        /// TaskPanel counts entries whose status equals 1.
        /// </summary>
        public Dictionary<string, object> AchieveData = new Dictionary<string, object>();
        public Queue<DialogEntity> QueueTaskDrama = new Queue<DialogEntity>();
        public List<string> FinishedList = new List<string>();

        
        public TaskModel()
        {
        }

        #region  IModel implementation

        public void Init()
        {
        } 
        #endregion

        /// <summary>
        /// A task counts as finished when its numeric id is below the current notice ID. For
        /// example, with notice 1005, "1003" is finished and "1005" is not. With no notice task (ID
        /// 0), every id counts as finished.
        /// </summary>
        public bool IsFinished(string id)
        {
            if (this.TaskNotice.ID==0)
            { return true; }
            return Util.ToInt(id) < this.TaskNotice.ID;
        }
        #region 内部枚举
        public enum TaskType
        {
            None ,
            Build,//建造建筑
            UpgradeBuilding,//升级建筑
            OpenUI,//打开UI界面
            WinDungeon,//挑战副本
            PVP,//挑战玩家
            WinPVP,//战胜敌人
            GrabRes,//抢夺资源
            GrabMineral,//抢夺水晶
            GrabGas,//抢夺天然气
            GrabDarkMatter,//抢夺暗物质
            ProduceMineral,//金属生产
            ProduceGas,//天然气生产
            ProduceDarkMatter,//暗物质生产
            ProduceArmy,//生产部队
            UpgradeArmy,//升级部队
            ArenaFight,//战场挑战
            ArenaWin,//战场胜利
            MinBuilding//建筑最低等级
        }



        /// <summary>
        /// Server statuses are cast straight from ints, so the member order fixes the values 0, 1
        /// and 2.
        /// </summary>
        public enum TaskStatus
        {
            Unfinish,
            Doing,//进行中 
            Finish//完成
        }
        public struct Const
        {
            public struct Opcode
            {
                public const int GetInfo = 3001;                 //获得任务和推荐数据
                public const int GetReward = 3002;               //领取奖励
                public const int Finish = 3003;                  //完成某个任务
                public const int OpenUI = 3004;                   //打开UI界面
                public const int FinishedList = 3005;            //已完成任务列表
            }

            public struct Notify
            {
                /// <summary>
                /// Each id is the hash of a fixed string and serves only as a dispatcher key, so
                /// sender and listener must use the same field.
                /// </summary>
                public static readonly int UPDATE_ACHIEVE_DATA = "NOTIFY_UPDATE_ACHIEVE_DATA".GetHashCode(); //更新成就数据
                public static readonly int SET_NOTICE = "NOTIFY_SET_NOTICE".GetHashCode();                 //更新通知
                public static readonly int SET_RECOMMEND_COUNT = "SET_RECOMMEND_COUNT".GetHashCode();
                public static readonly int SET_ACHIEVE_COUNT = "SET_ACHIEVE_COUNT".GetHashCode();
                public static readonly int PLAY_TASK_DRAMA = "PLAY_TASK_DRAMA".GetHashCode();                 //播放任务动画
                public static readonly int TASK_FINISH = "TASK_FINISH".GetHashCode();
                public static readonly int TASK_NOTICE_ENABLE = "TASK_NOTICE_ENABLE".GetHashCode();
                public static readonly int TASK_NOTICE_DISABLE = "TASK_NOTICE_DISABLE".GetHashCode();
            }

        }
        #endregion
    }
}
