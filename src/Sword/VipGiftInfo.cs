/*
 * Describes one VIP gift card. Index doubles as the VIP level used to look up its price.
 */
using UnityEngine;

namespace Sword
{
    public class VipGiftInfo
    {
        /// <summary>
        /// 保留接口，暂时用不到
        /// </summary>
        public string ID;
        public bool IsCanBuy;
        public int Index;
        /// <summary>
        /// Not stored: each read looks up giftBagPrice in VipConfig for the level given by Index.
        /// </summary>
        public int Gold 
        {
            get 
            {
                return SingletonConfig<VipConfig>.Instance.GetGiftGold(Index);
            }
        }
    }
}
