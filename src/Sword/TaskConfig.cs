/*
 * Reads per-task fields from the configuration table named Task, keyed by task id. Most getters
 * index the row returned by GetCfg and convert the field; a few read through GetValue with the id
 * as a string. The list getters expect the field to hold an object array, copy it into a typed
 * list and convert each element.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
    public class TaskConfig : SingletonConfig<TaskConfig>
    {
        public TaskConfig()
            : base("Task")
        {
        }

        /// <summary>
        /// 获取任务提示
        /// </summary>
        public string GetTitle(int id)
        {
            // The tips field is returned as the title.
            return GetCfg(id)["tips"].ToString();
        }

        /// <summary>
        /// 获取任务描述
        /// </summary>
        public string GetDesc(int id)
        {
            return GetCfg(id)["desc"].ToString();
        }

        /// <summary>
        /// 获取任务名
        /// </summary>
        public string GetName(int id)
        {
            return GetCfg(id)["name"].ToString();
        }

        /// <summary>
        /// 获取任务类型
        /// </summary>
        public TaskModel.TaskType GetType(int id)
        {
            // The stored number is converted to int and cast to TaskType without checking that it
            // matches a member.
            return (TaskModel.TaskType) Util.ToInt(GetCfg(id)["type"]);
        }

        /// <summary>
        /// 获取UI名
        /// </summary>
        public string GetUIName(int id)
        {
            return GetCfg(id)["uiName"].ToString();
        }

        /// <summary>
        /// 获取完成任务描述
        /// </summary>
        public string GetFinishDesc(int id)
        {
            return GetValue<string>(id.ToString(), "finishDesc");
        }

        /// <summary>
        /// 获取任务需求气
        /// </summary>
        public string GetGas(int id)
        {
            // Gas cost is read from the food field, as named in the table.
            return GetCfg(id)["food"].ToString();
        }

        /// <summary>
        /// 获取任务需求矿
        /// </summary>
        public string GetMineral(int id)
        {
            // Mineral cost comes from the cash field.
            return GetCfg(id)["cash"].ToString();
        }

        /// <summary>
        /// 获取任务需求钻
        /// </summary>
        public string GetGold(int id)
        {
            return GetCfg(id)["gold"].ToString();
        }

        /// <summary>
        /// 获取任务要求建筑类型
        /// </summary>
        public string GetBuildingType(int id)
        {
            return GetValue<string>(id.ToString(), "buildType");
        }

        /// <summary>
        /// 获取任务要求建筑等级
        /// </summary>
        public int GetLevel(int id)
        {
            return Util.ToInt(GetCfg(id)["buildLevel"]);
        }

        /// <summary>
        /// 获取提示图片名
        /// </summary>
        public string GetSpriteName(int id)
        {
            return GetValue<string>(id.ToString(), "icon");
        }

        /// <summary>
        /// 获取节点偏移
        /// </summary>
        public List<Vector2> GetNodeOffset(int id)
        {
            // Each entry must be a two-element array of x and y, converted through Util.ToInt; for
            // example, [[10,-20],[0,5]] gives (10,-20) and (0,5). If the field is not an object
            // array, obj is null and the foreach throws. An element that is not an object array
            // throws an invalid cast.
            object[] obj = GetCfg(id)["uiOffsetPos"] as object[];
            List<Vector2> list = new List<Vector2>();
            foreach (object[] o in obj)
            {
                Vector2 v = Vector2.zero;
                v.x = Util.ToInt(o[0]);
                v.y = Util.ToInt(o[1]);
                list.Add(v);
            }
            return list;
        }

        /// <summary>
        /// 获取引导步骤
        /// </summary>
        public List<string> GetGuidePaths(int id)
        {
            object[] obj = GetCfg(id)["uiList"] as object[];
            List<string> list = new List<string>();

            foreach (object o in obj)
            {
                // Entries that are not strings become null entries instead of raising errors.
                list.Add(o as string);
            }
            return list;
        }

        /// <summary>
        /// 获取引导方向
        /// </summary>
        public List<NodeDirection> GetGuideDirections(int id)
        {
            object[] obj = GetCfg(id)["uiDirection"] as object[];
            List<NodeDirection> list = new List<NodeDirection>();

            foreach (object o in obj)
            {
                // Each number is cast to NodeDirection by value, with no range check.
                list.Add((NodeDirection)Util.ToInt(o));
            }
            return list;
        }

        /// <summary>
        /// 获取节点类型列表
        /// </summary>
        public List<NodeType> GetGuideType(int id)
        {
            object[] obj = GetCfg(id)["nodeType"] as object[];
            List<NodeType> list = new List<NodeType>();

            foreach (object o in obj)
            {
                list.Add((NodeType)Util.ToInt(o));
            }
            return list;
        }

        /// <summary>
        /// 获取剧情列表
        /// </summary>
        public List<string> GetDramaList(int id)
        {
            object[] obj = GetCfg(id)["dialogIds"] as object[];
            List<string> list = new List<string>();

            foreach (object o in obj)
            {
                // Unlike GetGuidePaths, this uses ToString, so numeric dialog ids become strings;
                // a null entry throws.
                list.Add(o.ToString());
            }
            return list;
        }

        public bool IsNeedAddition(int id)
        {
            // Id 0 returns false without a table lookup. Any other id returns true only when the
            // isAdditon field equals 1.
            if (id == 0)
            {
                return false;
            }
            return Util.ToInt(GetCfg(id)["isAdditon"]) == 1;
        }
    }
}
