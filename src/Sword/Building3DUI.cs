/*
 * Hands out 3D HUD widgets that float above buildings, such as countdowns, tips and collect icons.
 * Awake finds the 3D UI root, clones the building HUD asset, and seeds one list per widget name
 * with that clone's matching child as its template. GetTrans reuses an inactive widget from a list
 * or clones the template, then reparents it under a per-building marker made by Hud3D. That marker
 * is created once per uid, cached, and lifted above the building by its HP-bar height. All state
 * is static and is filled by Awake, so an instance must have woken before any static getter is
 * called.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sword
{
    /// <summary>
    /// 管理3DUI
    /// </summary>
    public class Building3DUI : MonoBehaviour
    {
        private static  GameObject prefab;
        static Transform root;

        /// <summary>
        /// Keyed by widget name; entry 0 is the child taken from the cloned prefab and is also the
        /// source of every later clone.
        /// </summary>
        static Dictionary<string, List<GameObject>> dic = new Dictionary<string, List<GameObject>>();

        /// <summary>
        /// One marker transform per building uid, created lazily by Hud3D and reused on every later
        /// call.
        /// </summary>
        static Dictionary<string, Transform> _Hud3Ds = new Dictionary<string, Transform>();
        void Awake()
        {
            root = GameObject.Find("ALL_UI/3dUiPanel").transform;
            GameObject building3dui = (GameObject)AssetManager.GetAsset("Building/3DBuildingHud", true);
            prefab = AssetManager.Clone(building3dui);
            dic["CountDown"] = new List<GameObject>() { GameObjectUtil.GetChild(prefab, "CountDown") };//倒计时
            dic["Tips"] = new List<GameObject>() { GameObjectUtil.GetChild(prefab, "Tips") };//坦克2风格的动态提示
            dic["ResourceCollectionIcon"] = new List<GameObject>() { GameObjectUtil.GetChild(prefab, "ResourceCollectionIcon") };//可以收取 
            dic["FullIndicator"] = new List<GameObject>() { GameObjectUtil.GetChild(prefab, "FullIndicator") };//仓库满图标
            dic["UpradeTipArrow"] = new List<GameObject>() { GameObjectUtil.GetChild(prefab, "UpradeTipArrow") };//升级提示，如升级
            dic["MianFeiBtn"] = new List<GameObject>() { GameObjectUtil.GetChild(prefab, "MianFeiBtn") };//免费按钮
        }
        public static Transform GetTrans (string uid, string name)
        {
            // An unknown name throws here, because only the six names seeded in Awake exist.
            List<GameObject> list = dic[name];
            // Any inactive object is reused after being moved to this uid's marker
            // root.
            foreach(GameObject child in list)
            {
                if (!child.activeSelf)
                {
                    child.transform.parent = Hud3D(uid);
                    //赋值逻辑依具体情况而定
                    return child.transform;
                }
            }
            // A new clone stays inactive and goes into the pool, so the caller must activate it.
            // Until then, the next request for the same name can hand it out again.
            GameObject newChild = AssetManager.Clone(list[0]);
            newChild.SetActive(false);
            list.Add(newChild);//暂时不存uid
            newChild.transform.parent = Hud3D(uid);

            //赋值逻辑依具体情况而定
            return newChild.transform;
        }
        public static Transform CountDown(string uid)
        {
            return GetTrans(uid, "CountDown");
        }

        public static Transform Tips(string uid)
        {
            return GetTrans(uid, "Tips");
        }
        public static Transform ResourceCollectionIcon(string uid)
        {
            return GetTrans(uid, "ResourceCollectionIcon");
        }
        public static Transform FullIndicator(string uid)
        {
            return GetTrans(uid, "FullIndicator");
        }
        public static Transform UpradeTipArrow(string uid)
        {
            return GetTrans(uid, "UpradeTipArrow");
        }

        public static Transform MianFeiBtn(string uid)
        {
            return GetTrans(uid, "MianFeiBtn");        
        }
        public static Transform Hud3D(string uid)
        {
            // A cached marker is returned as is, so it is not moved again if the building moves or
            // was missing when the marker was created.
            if (_Hud3Ds.ContainsKey(uid)) return _Hud3Ds[uid];

            GameObject go = new GameObject();
            go.name = uid;
            go.transform.parent = root;
            _Hud3Ds[uid] = go.transform;

            IBuildingData building = Singleton<BuildingModel>.Instance.GetBuildingByUid(uid);
            if (null != building)
            {
                Vector3 position = building.Position;
                // Level 0 is looked up as level 1. For example, a level-0 building at y=2 whose HP
                // bar offset is 3 gets its marker at y=5.
                position.y += FightBuildingDataInfo.GetHpBarPos(building.Type, building.Level > 0 ? building.Level : 1).y;
                _Hud3Ds[uid].localPosition = position;
            }

            return _Hud3Ds[uid];
        }
    }
}
