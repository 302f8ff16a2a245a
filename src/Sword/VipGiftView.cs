/*
 * Shows the VIP gift cards in a two-column grid. Refresh always sets twelve cells. FillGiftItem
 * gets each cell's data from VipModel.GetGiftInfo by grid index, so cell n shows gift n.
 */
using UnityEngine;

namespace Sword
{
    public class VipGiftView : ComUIView
    {
        private GameObject PrefabGift;
        public VipGiftView()
        {
        }

        protected override void Init()
        {
            PrefabGift = GetResource("UI/Panels/Vip/prefab_gift_item.prefab");
            loader.SetGrid(Node.grid_item, PrefabGift, 200, 200, 2, FillGiftItem);
        }

        protected override void Enable()
        {
        }

        protected override void Disable()
        {
        }

        protected override void LoadNames()
        {
            this.AddNames<Node>();
        }

        protected override void Refresh(object param)
        {
            // The count is fixed at 12 and does not come from VipModel; GetGiftInfo must handle
            // indices 0 to 11.
            loader.SetGridCount(Node.grid_item, 12);
        }

        void FillGiftItem(GameObject go, int index) 
        {
            go.GetComponent<VipGiftItem>().Set(Singleton<VipModel>.Instance.GetGiftInfo(index));
        }

        enum Node 
        {
            grid_item
        }
    }
}
