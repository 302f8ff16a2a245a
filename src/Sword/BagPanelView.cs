/*
 * Bag window view. Init wires the close button, clones the BagTable prefab under ClipPanel with a
 * reset transform, and fills it. Clicks on the view's own collider first dismiss the table's extra
 * panel and close the bag only when none is showing. Enable and Disable both hide the extra panel
 * and the ask dialog, and Refresh reloads the table.
 */
using UnityEngine;

namespace Sword
{
    public class BagPanelView : ComUIView
    {
        private BagTable table;

        protected override void LoadNames()
        {
            AddNames<UINames>();
        }

        protected override void Init()
        {
            RegisterButtonEvent(UINames.btn_close, Close);


            GameObject go = AssetManager.Clone(AssetManager.GetAsset("UI/Bag/BagTable", true, null));
            // The transform is reset after parenting so the table sits at the ClipPanel's origin
            // with unit scale.
            go.transform.parent = transform.FindChild("ClipPanel");
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            table = go.GetComponent<BagTable>();

            table.Refresh();

            // The view's BoxCollider acts as a background click area.
            BoxCollider box = collider as BoxCollider;
            UIEventListener.Get(box.gameObject).onClick = delegate(GameObject go1)
            {
                if (table.IsShowingExtra)
                {
                    table.HideExtra();
                    return;
                }

                Close();
            };
        }

        #region ex
        protected virtual void Close()
        {
            ViewMgr.Instance.Close<BagPanel>();
            // Closing the bag reopens the main info view.
            ViewMgr.Instance.Open(ViewMgr.Old.MainInfo);
        }

        protected override void Enable()
        {
            // table is null until Init has run, so early Enable or Disable calls skip it.
            if (table != null)
            {
                table.HideExtra();
                table.ActiveAskDialog(false);
            }
        }
        protected override void Disable()
        {
            if (table != null)
            {
                table.HideExtra();
                table.ActiveAskDialog(false);
            }
        }
        #endregion

        #region override

        protected override void Refresh(object param)
        {
            // This assumes Init has already created the table.
            table.Refresh();
        }
        #endregion

        #region enum
        private enum UINames
        {
            #region button
            btn_close = 0,
            #endregion
        }
        #endregion
    }
}
