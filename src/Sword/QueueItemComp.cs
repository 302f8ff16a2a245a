/*
 * Shows one prop in the building queue list, with a button that uses it when owned or buys one
 * when not. Set stores the prop and draws it. A bag update event naming the same prop id reloads
 * the prop from BagModel and redraws it. The listener lives from Awake to OnDestroy, so hidden
 * items keep updating.
 */
using UnityEngine;

namespace Sword
{
public class QueueItemComp : MonoBehaviour
    {
        public UIButton Btn;
        public UILabel LblUse;
        public UILabel LblName;
        public ViewItemComp CompViewItem;

        private PropsInfo Info;

        /// <summary>
        /// The yellow colors mark the buy state and the green ones the use state, each as a text
        /// and an effect color.
        /// </summary>
        private readonly Color32 LblYellowColor = new Color32(114, 63, 0, 255);
        private readonly Color32 LblYellowEffectColor = new Color32(255, 235, 122, 255);
        private readonly Color32 LblGreenColor = (Color32)new Color(16f / 255, 83f/255, 0f/255);
        private readonly Color32 LblGreenEffectColor = (Color32)new Color(81f/255, 1f, 47f/255);

        

        public void Awake()
        {
            GlobalDispatcher.Instance.AddListener(BagModel.NotifyUpdateProps, NotifyRefresh, NotifyEntry.EntryPriority.NORMAL);
        }

        public void OnDestroy()
        {
            GlobalDispatcher.Instance.RemoveListener(BagModel.NotifyUpdateProps, NotifyRefresh);
        }

        private BagTableItem compBag;
        /// <summary>
        /// Looked up once among the children on first read, with touch turned off on it.
        /// </summary>
        public BagTableItem CompBag
        {
            get
            {
                if (compBag == null)
                {
                    compBag = gameObject.GetComponentInChildren<BagTableItem>();
                    compBag.SetTouchable(false);
                }
                return compBag;
            }
            set { compBag = value; }
        }

        /// <summary>
        /// 按钮事件
        /// </summary>
        public void Touch()
        {           
                // An owned prop needs a confirm dialog before one is used; with none owned, a
                // purchase of one is sent at once.
                if (Info.num > 0)
                {

                    AlertDialog.ShowConfirm(() =>
                    {
                        BagController.ReqPropUse(Info.id, 1);
                        //使用道具
                    }, string.Format("是否要使用[00ff00]{0}[-]？", Info.Name));

                }
                else
                {
                    //购买道具
                    BagController.ReqPropsBuy(Info.id, 1);
                }

        }

        /// <summary>
        /// Info stays null until this runs, and Touch and bag events both read it.
        /// </summary>
        public void Set(PropsInfo info)
        {
            Info = info;

            CompViewItem.ItemID = Info.id;

            Refresh();
        }

        private void Refresh()
        {
           
            CompBag.Set(0, Info, (go) => { });

            // The owned count decides the button sprite, the use or buy label and its colors.
            bool canUse = Info.num > 0;

            Btn.normalSprite = canUse ? "button_01" : "button_02";
            LblUse.text = canUse ? "使用" : "购买";
            LblUse.color = canUse ? LblGreenColor: LblYellowColor;
            LblUse.effectColor = canUse ? LblGreenEffectColor : LblYellowEffectColor;

            LblName.text = Info.Name;
        }

        private void NotifyRefresh(int key, object obj)
        {
            // The event object is compared by its text form against the string id.
            if (obj.ToString() == Info.id)
            {
                // Replaces the stored info with BagModel's current entry before redrawing.
                Info = BagModel.Instance.GetPropsById(Info.id);

                Refresh();
            }
        }
    }
}
