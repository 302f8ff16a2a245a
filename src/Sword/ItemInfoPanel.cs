/*
 * Shows a detail popup for an item or a weapon. ItemInfoPanel adds one ItemInfoView and opens it
 * with the panel's open parameters. The view reads the first parameter as an id and shows either
 * the weapon prefab child or the bag item prefab child, along with the name and description
 * labels. Tapping the backdrop closes the panel.
 */
using UnityEngine;
using System;

namespace Sword
{
    public class ItemInfoView : ComUIView
    {
        public const string ITEM_INVO_PANEL = "UI/Common/ItemInfoPanel.prefab";
        public const string PREFAB_ADDED_ITEM = "prefab_added_item";
        public const string PREFAB_ADDED_WEAPON = "prefab_added_weapon";

        enum Node
        {
            lbl_desc,
            lbl_name
        }

        public AddPrefabChildComp CompAddedItem;
        public AddPrefabChildComp CompAddedWeapon;
        private BagTableItem compItem;
        private WeaponGrid compWeapon;


        /// <summary>
        /// Fetched lazily after Init has assigned CompAddedItem; while that child has no added
        /// prefab, AddComp returns null and the next access tries again.
        /// </summary>
        public BagTableItem CompItem
        {
            get
            {
                if(compItem == null)
                {
                    compItem = CompAddedItem.AddComp<BagTableItem>();
                }
                return compItem;
            }
            set
            {
                compItem = value;
            }
        }
        public WeaponGrid CompWeapon
        {
            get
            {
                if(compWeapon == null)
                {
                    compWeapon = CompAddedWeapon.AddComp<WeaponGrid>();
                }
                return compWeapon;
            }
            set
            {
                compWeapon = value;
            }
        }

        protected override void Init()
        {
            CompAddedItem = GameObjectUtil.GetChild<AddPrefabChildComp>(this.gameObject, PREFAB_ADDED_ITEM);
            CompAddedWeapon = GameObjectUtil.GetChild<AddPrefabChildComp>(this.gameObject, PREFAB_ADDED_WEAPON);
            AddBottomCollider();
            // The backdrop collider from AddBottomCollider closes the whole panel through the view
            // manager.
            CallbackTouchBottom = () => { ViewMgr.Instance.Close<ItemInfoPanel>(); };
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

        protected override void Refresh(object param)
        {
            // Shared refreshes reach this one too; only its own Params (the item's id, set by
            // SetViewEnable) change what it shows.
            if (param != Params)
                return;
            // Params is the panel's open-parameter array, so element 0 is the first argument given
            // when the panel is opened, turned into a string id.
            string id = (param as object[])[0].ToString();
            // Any id containing a lowercase w counts as a weapon; every other id is looked up in
            // the bag model.
            if (id.Contains("w"))
            {
                CompAddedItem.gameObject.SetActive(false);
                CompAddedWeapon.gameObject.SetActive(true);
                CompWeapon.Set(id);
                // In the weapon branch lbl_name is cleared, so no earlier item's name remains.
                loader.SetLabelText(Node.lbl_name, string.Empty);
                loader.SetLabelText(Node.lbl_desc, WeaponConfig.GetWeaponDesc(id, true));
            }
            else
            {
                CompAddedItem.gameObject.SetActive(true);
                CompAddedWeapon.gameObject.SetActive(false);
                PropsInfo pi = Singleton<BagModel>.Instance.GetPropsById(id);
                // The item child gets index 0 and a callback that does nothing.
                CompItem.Set(0, pi, (GameObject) => { });
                loader.SetLabelText(Node.lbl_name, pi.Name);
                loader.SetLabelText(Node.lbl_desc, pi.Desc);

            }
        }
    }


    public class ItemInfoPanel : GamePanelAndLoader
    {
        protected override void OnStart()
        {
            AddView<ItemInfoView>(ItemInfoView.ITEM_INVO_PANEL);
        }

        protected override void Enable(params object[] openParam)
        {
            // openParam is passed through as the params array itself, so the view's Params is this
            // same array, which is what lets the reference check in its Refresh match.
            SetViewEnable(ItemInfoView.ITEM_INVO_PANEL, openParam);
        }

        protected override void Disable()
        {
        }

        /// <summary>
        /// Overrides GamePanel's release with an empty body, so releasing this panel does not call
        /// ViewMgr.ClearView.
        /// </summary>
        public override void ReleaseView()
        {
        }
    }
}
