/*
 * Places the current gift boxes at distinct random slots from 1 to 12, and rebuilds them whenever
 * the gift box list event fires while this object is enabled.
 */
using Sword;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Sword
{
    public class GiftBoxCtrC : MonoBehaviour
    {
        public const string path = "Effect/A_New/Box.prefab";
        /// <summary>
        /// Maps slot number to box id for the latest show call; handler reads it back by slot.
        /// </summary>
        Dictionary<object, string> data = new Dictionary<object, string>();
        const int MaxBox = 12;
        void show()
        {
            data.Clear();
            var res = Singleton<GalaxyModel>.Instance.GiftBoxList;
            var dic = new List<object>();
            // Draws slots until every box, up to 12, has one, skipping repeated draws. With three
            // boxes and draws 5, 5, 9, 2, slots 5, 9 and 2 get the first, second and third boxes.
            while (data.Count < res.Count && data.Count < MaxBox)
            {
                var index = UnityEngine.Random.Range(1, 13);
                if (data.ContainsKey(index))
                    continue;
                data[index] = res[data.Count].ToString();
                dic.Add(index);
            }
            ViewTool.BindData2Childs(gameObject, AssetManager.GetAsset(path, true) as GameObject, dic.ToArray(), handler); 
        }
        void handler(GameObject prefab, object obj)
        {
            // Each spawned box takes its position from config for its slot, gets scale 6, and
            // receives a GiftBoxC carrying its box id.
            prefab.transform.localPosition = GalaxyConfig.GetBoxPosition(Util.ToInt(obj));
            prefab.transform.localScale = new Vector3(6, 6, 6);
            var comp = NGUITools.AddMissingComponent<GiftBoxC>(prefab);
            comp.BoxId = data[Util.ToInt(obj)];
        }

        void dataIn(int n, object data)
        {
            show();
        }

        void OnEnable()
        {
            show();
            GlobalDispatcher.Instance.AddListener(GalaxyConst.GIFT_BOX_LIST, dataIn, NotifyEntry.EntryPriority.NORMAL);
        }

        void OnDisable()
        {
            GlobalDispatcher.Instance.RemoveListener(GalaxyConst.GIFT_BOX_LIST, dataIn);
        }
    }
}
