/*
 * Shows a preview of one VIP gift card: its contents, its price and whether it can still be
 * bought. The gift arrives as element 0 of the open parameters and is stored. Later refreshes
 * re-render from the stored gift, triggered either by the gift item notification or by the refresh
 * key. The buy button sends a purchase request only while the gift can be bought. The reward text
 * is built from VipConfig.GetRewardList, with weapon names and bag prop names.
 */
namespace Sword
{
    using System;
    using UnityEngine;
    using System.Collections.Generic;

    public class VipPreviewView : ViewWithUniqueRefresh
    {
        private VipGiftInfo Info;
        private VipGiftItem CompGiftItem;
        UIScrollView scv;
        public VipPreviewView()
        {
        }

        protected override void Init()
        {
            this.AddBottomCollider();
            this.CallbackTouchBottom = delegate {
                Singleton<ViewMgr>.Instance.Close<VipPreviewPanel>();
            };
            this.loader.RegisterButtonEvent(Node.btn_touch, delegate {
                if (Info.IsCanBuy)
                {
                    Singleton<VipController>.Instance.ReqBuyVipGift(Info);
                }
            });
            this.AddNotify(VipModel.Const.Notify.GiftItem, this.NotifyRefresh);

            CompGiftItem = this.GetChild<AddPrefabChildComp>("prefab_gift_item_added").AddComp<VipGiftItem>();
            // The embedded card is used only for its icon; this view has its own buy button and
            // bought marker.
            CompGiftItem.GOBtn.SetActive(false);
            CompGiftItem.SprtAlreadyBuy.gameObject.SetActive(false);
            scv = GameObjectUtil.GetChild<UIScrollView>(this.gameObject, "scv_");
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

        /// <summary>
        /// Anything other than an object array is ignored and leaves the previous gift on screen.
        /// </summary>
        protected override void Refresh(object param)
        {
            object[] objArray;
            objArray = param as object[];
            if (objArray != null)
            {
                this.Info = objArray[0] as VipGiftInfo;
                this.Refresh();
            }
        }

        /// <summary>
        /// Re-renders the stored gift, so it depends on Info having been set by an earlier
        /// Refresh(param).
        /// </summary>
        void NotifyRefresh(int key, object param)
        {
            Refresh();
        }

        void Refresh()
        {
            this.loader.SetLabelText(Node.lbl_content, GetGiftDesc());
            this.loader.SetLabelText(Node.lbl_gold, this.Info.Gold.ToString());
            this.loader.SetGOActive(Node.spr_already_buy, !this.Info.IsCanBuy);
            CompGiftItem.SetIcon(Info.Index);
            ViewTool.SetButtonGray(loader.GetGameObject(Node.btn_touch), !Info.IsCanBuy);
            // Scrolls the contents back to the top, because the description length changes from
            // one gift to the next.
            scv.ResetPosition();
        }

        /// <summary>
        /// Each reward becomes one line of "name*count". Ids containing "w" are named through
        /// WeaponConfig, and all other ids through the bag prop with that id. The lines are then
        /// placed under a colored header showing the gift's VIP level.
        /// </summary>
        string GetGiftDesc()
        {
            List<List<object>> list = SingletonConfig<VipConfig>.Instance.GetRewardList(Info.Index);
            string desc = string.Empty;
            foreach (List<object> info in list)
            {
                string id = info[0].ToString();
                object num = info[1];
                if (id.Contains("w"))
                {
                    desc += WeaponConfig.GetWeaponName(id) + '*' + num + "\n";
                }
                else
                {
                    desc += Singleton<BagModel>.Instance.GetPropsById(id).Name + "*" + num + "\n";
                }
            }
            return string.Format("[85cdff]购买[-][ffc90c]VIP{0}[-][85cdff]礼卡可获得[-]\n[c443d3]{1}", Info.Index, desc);
        }

        protected override int GetRefreshKey()
        {
            return VipModel.Const.Notify.PreviewRefresh;
        }

        enum Node
        {
            lbl_content, lbl_gold, spr_icon, btn_touch,spr_already_buy
        }
    }
}
