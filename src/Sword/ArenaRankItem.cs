/*
 * Fills one ranking row from an entry list: index 7 is the rank, 3 the name, and 0 the id handed
 * to the fight callback when search is clicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Sword
{
    internal class ArenaRankItem : ComCacheObject
    {
        public void SetData(List<object> itemobj, UIEventManager.UIEventCallback fight_callback)
        {
            int index = Convert.ToInt32(itemobj[7]);

            GetObject("content/name").GetComponent<UILabel>().text = (string)itemobj[3];
            GetObject("content/paiming").GetComponent<UILabel>().text = string.Format("第 {0} 名", index.ToString());
            GetObject("search").gameObject.SetActive(true);

            transform.localScale = new Vector3(1, 1, 1);
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(this.GetObject("search").transform), fight_callback, (string)itemobj[0], -1);
        }
    }
}
