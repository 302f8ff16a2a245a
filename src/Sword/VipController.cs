/*
 * Handles the VIP network messages: Init registers one response handler per VIP opcode with
 * NetDispatcher, the Req methods check the model locally and show a tip instead of sending when a
 * condition fails, and the Res handlers write the server's replies into VipModel and raise UI
 * refreshes or tips. Replies arrive as object lists whose first element is a status or a data
 * dictionary.
 */
using Sword;
using System.Collections.Generic;

namespace Sword
{
    public class VipController : Singleton<VipController>, IController
    {
        public void Init()
        {
            NetDispatcher.Instance.AddListener(ProtoIndexes.VIP使用时效卡, ResUseTimeCard, NotifyEntry.EntryPriority.NORMAL);
            NetDispatcher.Instance.AddListener(ProtoIndexes.VIP领取所有礼包, ResGetGift, NotifyEntry.EntryPriority.NORMAL);
            NetDispatcher.Instance.AddListener(ProtoIndexes.VIP购买礼包, ResBuyGift, NotifyEntry.EntryPriority.NORMAL);
            NetDispatcher.Instance.AddListener(ProtoIndexes.VIP领取当日道具, ResGetItem, NotifyEntry.EntryPriority.NORMAL);
            NetDispatcher.Instance.AddListener(ProtoIndexes.VIP获取信息, ResGetVipInfo, NotifyEntry.EntryPriority.NORMAL);
        }

        /// <summary>
        /// Unknown keys are ignored; the level case also rebuilds the building bonuses through the
        /// Level setter and refreshes user data and the main info.
        /// </summary>
        public static void ResGetVipInfo(int key, object data)
        {
            List<object> retList = data as List<object>;
            var infoDic = retList[0] as Dictionary<string, object>;
            foreach (KeyValuePair<string, object> pair in infoDic)
            {
                switch (pair.Key)
                {
                    case "vip_score":
                        Singleton<VipModel>.Instance.Score = pair.Value.ToInt();
                        break;
                    case "level":
                        Singleton<VipModel>.Instance.Level = pair.Value.ToInt();
                        GlobalDispatcher.Instance.Dispatch(UserDataConsts.USER_DATA);
                        MainInfo.Refresh();
                        break;
                    case "activated_info":
                        var vipItemList = pair.Value as List<object>;
                        Singleton<VipModel>.Instance.SetActivatedList(vipItemList);
                        break;
                    case "is_props_gained": // 是否可以领取
                        // A server value of 0 means the daily items can still be claimed; any
                        // other value means they cannot.
                        Singleton<VipModel>.Instance.IsCanGetItem = pair.Value.ToInt() == 0;
                        break;
                }
            }
        }

        // 使用时效卡
        public void ReqUseVipTimeCard(string id)
        {
            // RealLevel ignores expiry, so a player whose VIP time has run out but who still has a
            // level above 0 can use a card.
            if (Singleton<VipModel>.Instance.RealLevel == 0)
            {
                TinyTip.ShowTips("请提升VIP等级之后再使用VIP时效卡");
                return;
            }
            Util.Req(ProtoIndexes.VIP使用时效卡, id);
        }

        // 请求购买礼包
        public void ReqBuyVipGift(VipGiftInfo info)
        {
            // The gift index is the VIP level it needs, e.g. gift "vipGift_3" needs a real level
            // of at least 3; the gold check comes next, and the request is sent only after the
            // confirm dialog.
            if (Singleton<VipModel>.Instance.RealLevel < info.Index)
            {
                TinyTip.ShowTips("VIP等级不足");
                return;
            }
            if (info.Gold > Singleton<RoleModel>.Instance.RoleInfo.Gold)
            {
                TinyTip.ShowTips("军费不足");
                return;
            }
            AlertDialog.ShowConfirm(() =>
            {
                Util.Req(ProtoIndexes.VIP购买礼包, info.ID, info.Gold);
            }, string.Format("是否要花费{0}军费购买一个VIP{1}礼包?", info.Gold, info.Index));
        }
        // 请求领取道具
        public void ReqGetItem()
        {
            // Level, unlike RealLevel, reads 0 once VIP time has run out, so an expired VIP cannot
            // claim.
            if (Singleton<VipModel>.Instance.Level == 0)
            {
                TinyTip.ShowTips("请激活VIP");
                return;
            }
            if (!Singleton<VipModel>.Instance.IsCanGetItem)
            {
                TinyTip.ShowTips("今天已领取，明天再来吧！");
                return;
            }
            Util.Req(ProtoIndexes.VIP领取当日道具);
        }
        public void ResUseTimeCard(int key, object json)
        {
            List<object> list = json as List<object>;
            // Status 1 means success; anything else is reported as failure.
            bool success = list[0].ToInt() == 1;
            TinyTip.ShowTips("使用时效卡" + (success? "成功":"失败"));
        }
        public void ResGetGift(int key, object json)
        {
            List<object> list = json as List<object>;
            Dictionary<string, object> dict = list[0] as Dictionary<string, object>;
            foreach (var pair in dict)
            {
                // Each key is a gift id, and a value of 0 marks that gift as buyable.
                Singleton<VipModel>.Instance.SetGiftInfo(pair.Key, pair.Value.ToInt() == 0);
            }
        }
        public void ResBuyGift(int key, object json)
        {
            List<object> list = json as List<object>;
            string name = list[1] as string;
            bool success = list[0].ToInt() == 1;

            // The list holds the status first and the gift id second; a successful buy marks that
            // gift as no longer buyable.
            var info = Singleton<VipModel>.Instance.SetGiftInfo(name, !success);
            GlobalDispatcher.Instance.Dispatch(VipModel.Const.Notify.GiftItem);
            ViewMgr.Refresh();
            TinyTip.ShowTips("购买礼包" + (success ? "成功" : "失败"));
        }
        public void ResGetItem(int key, object json)
        {
            List<object> list = json as List<object>;
            bool success = list[0].ToInt() == 1;
            // Claiming is blocked whatever the status, until ResGetVipInfo sets the flag again.
            Singleton<VipModel>.Instance.IsCanGetItem = false;
            TinyTip.ShowTips("领取道具" + (success ? "成功" : "失败"));
            GlobalDispatcher.Instance.Dispatch(VipModel.Const.Notify.PrivilegeRefresh);
        }
    }
}
