/*
 * Shows one reward entry, given as [id, count]. Ids containing "w" show the weapon icon. Other ids
 * show a bag item cell filled from the prop with that id, plus the count. The two child displays
 * are added on first use and then reused.
 */
namespace Sword
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class VipRewardItemComp : MonoBehaviour
    {
        public AddPrefabChildComp AddedCompItem;
        public AddPrefabChildComp AddedCompWeapon;
        BagTableItem compBagItem;
        WeaponGrid compWeaponGrid;
        public ViewItemComp CompViewItem;

        /// <summary>
        /// Created on first access inside the added item prefab, and made untouchable, so the cell
        /// is display only.
        /// </summary>
        public BagTableItem CompBagItem
        {
            get
            {
                if (this.compBagItem == null)
                {
                    this.compBagItem = this.AddedCompItem.AddComp<BagTableItem>();
                    this.compBagItem.SetTouchable(false);
                }
                return this.compBagItem;
            }
            set
            {
                this.compBagItem = value;
            }
        }

        /// <summary>
        /// Created on first access inside the added weapon prefab, then reused.
        /// </summary>
        public WeaponGrid CompWeaponGrid
        {
            get
            {
                if (this.compWeaponGrid == null)
                {
                    this.compWeaponGrid = this.AddedCompWeapon.AddComp<WeaponGrid>();
                }
                return this.compWeaponGrid;
            }
            set
            {
                this.compWeaponGrid = value;
            }
        }

        public void Set(List<object> info)
        {
            // Index 0 is the id and index 1 the count, the shape built by
            // VipConfig.GetDailyItemList.
            string id = info[0].ToString();
            int num = Util.ToInt(info[1]);
            this.CompViewItem.ItemID = id;
            // Only one of the two children is active at a time; the count is shown only for bag
            // items.
            if (id.Contains("w"))
            {
                this.AddedCompItem.gameObject.SetActive(false);
                this.AddedCompWeapon.gameObject.SetActive(true);
                this.CompWeaponGrid.Set(id);
            }
            else
            {
                this.AddedCompItem.gameObject.SetActive(true);
                this.AddedCompWeapon.gameObject.SetActive(false);
                PropsInfo propsById = Singleton<BagModel>.Instance.GetPropsById(id);
                this.CompBagItem.Set(0, propsById, (Action<GameObject>)(go =>
                {
                }));
                this.CompBagItem.SetNum(num);
            }
        }
    }
}
