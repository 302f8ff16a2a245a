/*
 * Shows one PropsInfo in a bag slot. Set records the slot index and item, fills the Icon sprite
 * and the Num label when those children exist, and makes a click on the slot call the given
 * callback with the slot's GameObject. SetNum can later refresh only the count, and SetTouchable
 * turns on or off the collider that NGUI needs to register a click.
 */
using System;
using UnityEngine;

namespace Sword
{
    /// <summary>
    /// 背包格子(UI/Bag/BagTableItem): 子节点 Icon(UISprite)、Num(UILabel)
    /// </summary>
    public class BagTableItem : MonoBehaviour
    {
        public int Index;
        public PropsInfo Info;

        public void Set(int index, PropsInfo info, Action<GameObject> onClick)
        {
            Index = index;
            Info = info;
            Transform icon = transform.Find("Icon");
            if (icon != null)
            {
                ViewTool.SetSprite(icon.GetComponent<UISprite>(), info.Icon);
            }
            SetNum(info.num);
            // Assigning rather than adding means a reused slot keeps only its latest callback.
            UIEventListener.Get(gameObject).onClick = delegate(GameObject go) { onClick(go); };
        }

        public void SetNum(int num)
        {
            Transform label = transform.Find("Num");
            if (label != null)
            {
                label.GetComponent<UILabel>().text = num.ToString();
            }
        }

        public void SetTouchable(bool touchable)
        {
            Collider box = GetComponent<Collider>();
            if (box != null)
            {
                box.enabled = touchable;
            }
        }
    }
}
