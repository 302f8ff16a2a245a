/*
 * Binds one prop's info to a VIP card row. Set stores the info and refreshes the labels and
 * buttons, and the touch handlers send use or buy requests for the stored id.
 */
using UnityEngine;
namespace Sword
{
    public class VipCardItem :MonoBehaviour 
    {

        public AddPrefabChildComp AddCompItem;

        public UILabel LblTitle, LblDesc, LblGold;

        public GameObject BtnBuy, BtnUse;

        public PropsInfo Info;


        public void Set(PropsInfo info)
        {
            this.Info = info;
            this.Refresh();
        }

        public void Refresh()
        {
            LblTitle.text = Info.Name;
            LblDesc.text = Info.Desc;
            LblGold.text = Info.Price.ToString();
            // A count of 0 shows only the buy button; any other count shows only the use button.
            BtnBuy.SetActive(Info.num == 0);
            BtnUse.SetActive(Info.num != 0);
            AddCompItem.AddComp<BagTableItem>().Set(0,Info,go =>
            {
                
            });
        }

        public void TouchUse()
        {
            Singleton<VipController>.Instance.ReqUseVipTimeCard(Info.id);
        }

        public void TouchBuy()
        {
            // Buys a single unit.
            BagController.ReqPropsBuy(Info.id, 1);
        }
    }
}
