/*
 * Fills one arena ranking row from a server entry list and wires its visit button. Index 3 is the
 * name, 4 the win streak, and 5 and 6 the attack and defense power. Index 0 is the id passed to
 * ArenaCtrl.Visit on click.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Sword
{
    internal class ArenaItem : ComCacheObject
    {
        /// <summary>
        /// Kept so the click handler can read the id at index 0 after SetData.
        /// </summary>
        private List<object> dataItem;

        private void OnDestroy()
        {
            UnRegsterButton();
        }

        public void SetData(List<object> dataitem, int index)
        {
            this.dataItem = dataitem;
            transform.gameObject.SetActive(true);

            //用户名
            GameObjectUtil.FindChildByName(gameObject, "name").gameObject.GetComponent<UILabel>().text = (string)dataitem[3];

            // Ranks 3 and below show a num_ sprite, so rank 2 uses num_2; higher ranks show the
            // text label instead.
            int rank = index;

            if (rank <= 3)
            {
                GetObject("Icon").gameObject.SetActive(true);
                GetObject("paiming").gameObject.SetActive(false);
                GetObject("Icon").GetComponent<UISprite>().spriteName = "num_"+rank;
            }
            else
            {
                GetObject("Icon").gameObject.SetActive(false);
                GetObject("paiming").gameObject.SetActive(true);
                GetObject("paiming").gameObject.GetComponent<UILabel>().text = string.Format("第 {0} 名", rank.ToString());
            }

            //连胜
            GetObject("liansheng").gameObject.GetComponent<UILabel>().text = string.Format("{0}连胜", Convert.ToInt32(dataitem[4]).ToString());

            //	1   进攻战力
            GetObject("attwin").gameObject.GetComponent<UILabel>().text = string.Format("{0}", Convert.ToInt32(dataitem[5]).ToString());

            //	1    防守战力
            GetObject("defwin").gameObject.GetComponent<UILabel>().text = string.Format("{0}", Convert.ToInt32(dataitem[6]).ToString());

            // Registration is keyed by the button's full hierarchy path, the same key OnDestroy
            // rebuilds to unregister.
            RegsterButton();
        }

        private void RegsterButton()
        {
            GameObject visit = GetObject("visit");
            string visitFullPath = UtilUnity.GetFullPath(visit.transform);
            UIEventManager.RegisterClickEvent(visitFullPath, OnClickItem, null, -1);
        }

        private void UnRegsterButton()
        {
            GameObject visit = GetObject("visit");
            // The null check lets destruction go on when the visit child is absent.
            if (visit != null)
            {
                string visitFullPath = UtilUnity.GetFullPath(visit.transform);
                UIEventManager.UnRegistClickEvent(visitFullPath);
            }
        }

        private void OnClickItem(object obj)
        {
            ArenaCtrl.Visit(UtilList.ToString(dataItem, 0));
        }
    }
}
