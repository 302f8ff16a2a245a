/*
 * Lists the player's VIP time items as a grid of cards. Each refresh asks BagModel for all VIPTime
 * props and sorts them by effect time. It then sets the grid count, and the grid calls
 * FillCardItem once per visible cell to bind a prop to its card. A bag update notification re-runs
 * the refresh. Touching outside the view closes the panel.
 */
namespace Sword
{
    using System.Collections.Generic;
    using UnityEngine;

    public class VipCardView : ComUIView
    {
        private GameObject PrefabItem;
        /// <summary>
        /// 卡叠列表
        /// </summary>
        private List<PropsInfo> ListProps;

        public VipCardView()
        {
        }

        protected override void Init()
        {
            this.AddBottomCollider();
            this.CallbackTouchBottom = delegate {
                Singleton<ViewMgr>.Instance.Close<VipCardPanel>();
            };
            this.PrefabItem = AssetManager.GetPrefab("UI/Panels/Vip/prefab_card_item.prefab");
            this.loader.SetGrid(Node.grid_item, PrefabItem, 500, 100, 1, FillCardItem);
            // Any change to bag props rebuilds the list, so the grid stays in step with cards used
            // or bought.
            AddNotify(BagModel.NotifyUpdateProps, NotifyBuyItem);
        }

        protected override void Enable()
        {
        }

        protected override void Disable()
        {
        }

        protected override void LoadNames()
        {
            AddNames<Node>();
        }

        void NotifyBuyItem(int key, object data)
        {
            Refresh(null);
        }

        protected override void Refresh(object param)
        {
            ListProps = Singleton<BagModel>.Instance.GetPropsByType(PropsType.VIPTime);
            // Sorted in place; the grid index maps straight to this order in FillCardItem.
            ListProps.Sort(BagModel.SortItemByEffectTime);
            loader.SetGridCount(Node.grid_item, ListProps.Count);
        }


        void FillCardItem(GameObject go, int index)
        {
            go.GetComponent<VipCardItem>().Set(ListProps[index]);
        }
        enum Node
        {
            btn_close, grid_item
        }
    }
}
