/*
 * Static lookups over config tables: the PvP star ids unlocked up to a given level of the "b1011"
 * building, and the position, scale and rotation of stars and boxes read from GalaxyStarPos. Star
 * and box lookups share getPos, and box rows are keyed by "Box" plus their index.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Sword
{
    public class GalaxyConfig : IConfig
    {
        void IConfig.Init()
        {
        }

        public static List<int> GetOpenStarIdsByStatelliteLevel(int level)
        {
            Dictionary<object, object> dic = ConfigMgr.GetData("PvpOpenLimit");
            List<int> list = new List<int>();
            // Levels 1 through level are merged in order, keeping each star id once. For example,
            // level 3 returns the union of the lists for levels 1, 2 and 3, and a level below 1
            // returns an empty list. The indexer throws if a level's id is missing, while a row
            // that is not a dictionary is skipped.
            for (int i = 1; i <= level; i++)
            {
                string id = UtilString.GetIdFromTypeLevel("b1011", i);
                Dictionary<object, object> data = dic[id] as Dictionary<object, object>;
                if (data == null) continue;
                object[] idList = data["OpenPvpStarIdList"] as object[];
                foreach (object o in idList)
                {
                    if (!list.Contains(Util.ToInt(o)))
                    {
                        list.Add(Util.ToInt(o));
                    }
                }
            }
            return list;
        }

        public static Vector3 GetStarPosition(int id)
        {
            return getPos(id.ToString(), "position");
        }

        public static Vector3 GetStarLocalScale(int id)
        {
            return getPos(id.ToString(), "localScale");
        }

        public static Vector3 GetStarEulerAngles(int id)
        {
            return getPos(id.ToString(), "eulerAngles");
        }

        public static Vector3 GetBoxPosition(int index)
        {
            return getBoxPos(index, "position");
        }

        public static Vector3 GetBoxLocalScale(int index)
        {
            return getBoxPos(index, "localScale");
        }

        public static Vector3 GetBoxEulerAngles(int index)
        {
            return getBoxPos(index, "eulerAngles");
        }

        static Vector3 getPos(string id, string attrName)
        {
            object[] pos = ConfigMgr.GetValue("GalaxyStarPos", id, attrName) as object[];
            // The config value must be an array of at least three elements; each one goes through
            // Util.ToInt before the vector is built.
            return new Vector3(Util.ToInt(pos[0]), Util.ToInt(pos[1]), Util.ToInt(pos[2]));
        }

        static Vector3 getBoxPos(int index, string attrName)
        {
            // Index 2, for example, reads the row "Box2".
            return getPos("Box" + index, attrName);
        }
    }
}
