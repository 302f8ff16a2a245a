/*
 * Shows one VIP effect line: Set writes the description label and points the icon sprite at the
 * effect's icon name.
 */
using UnityEngine;

namespace Sword
{
    public class VipEffectItemComp : MonoBehaviour
    {
        public AddPrefabChildComp AddedComp;
        public UILabel LblDesc;

        private UISprite sprtIcon;
        /// <summary>
        /// The icon is looked up on first use as the "spr_icon" child of the prefab that AddedComp
        /// added, and then cached.
        /// </summary>
        public UISprite SprtIcon 
        {
            get 
            {
                if (sprtIcon == null) 
                {
                    sprtIcon = GameObjectUtil.GetChild<UISprite>(AddedComp.GOAdded, "spr_icon");
                }
                return sprtIcon;
            }
            set
            {
                sprtIcon = value;
            }
        }
        public void Set(VipEffectInfo info) 
        {
            LblDesc.text = info.Desc;
            ViewTool.SetSprite(SprtIcon, info.Icon);
        }
    }

}
