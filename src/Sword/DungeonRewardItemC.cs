/*
 * Shows one dungeon as an entry in a reward list, with its name, a reward icon by type and a
 * highlight. Awake caches child objects and creates a science preview grid under the science icon,
 * so DungeonItemInfo must be set after Awake. Setting DungeonItemInfo refreshes the name and icon.
 * The icon rules match the reward detail view, but there is no description or star state.
 */
using UnityEngine;

namespace Sword
{
	public class DungeonRewardItemC:MonoBehaviour
	{
	    private DungeonItemInfo _dungeonInfo;

	    private UILabel nameLabel;
	    private GameObject highLight;
	    private GameObject weaponIconGo;
	    private GameObject propIconGo;
	    private GameObject scienceIconGo;
	    private UISprite weaponIcon;
	    private UISprite propIcon;

	    private ScienceGrid scienceGrid;

	    public DungeonItemInfo DungeonItemInfo
	    {
	        get
	        {
	            return _dungeonInfo;
	        }
            set
            {
                // A null info is ignored and the entry keeps its current content.
                if(value != null)
                {
                    _dungeonInfo = value;
                    UpdateView();
                }
            }
	    }

        void Awake()
        {
            nameLabel = GameObjectUtil.GetChild<UILabel>(gameObject, "Label");

            weaponIconGo = GameObjectUtil.GetChild(gameObject, "WeaponIcon");
            propIconGo = GameObjectUtil.GetChild(gameObject, "PropIcon");
            scienceIconGo = GameObjectUtil.GetChild(gameObject, "SicenceIcon");

            // The preview grid prefab is created once, in Awake, and reused for every science
            // reward shown.
            scienceGrid = GameObjectUtil.AddPrefabChildTo(scienceIconGo, "UI/Panels/Galaxy/Science/science_preview_grid.prefab").AddComponent<ScienceGrid>();

            weaponIcon = GameObjectUtil.GetChild<UISprite>(weaponIconGo, "Sprite");
            propIcon = GameObjectUtil.GetChild<UISprite>(propIconGo, "Sprite");

            highLight = GameObjectUtil.GetChild(gameObject, "HighLight");

        }

        public void UpdateView()
        {
            if (_dungeonInfo == null) return;
            showName();
            showIcon();
        }

        private void showName()
        {
            nameLabel.text = "[a6f1ff]" + _dungeonInfo.Name;
        }

        /// <summary>
        /// Write-only: it only shows or hides the highlight and stores no state, so the caller must
        /// track which entry is clicked.
        /// </summary>
        public bool Clicked
        {
            set
            {
                highLight.SetActive(value);
            }
        }

        private void showIcon()
        {
            string rewardId = _dungeonInfo.RewardId;
            GalaxyConst.RewardType type = _dungeonInfo.RewardType;

            // Exactly one container is active for the three known types; any other type hides all
            // three.
            weaponIconGo.SetActive(type == GalaxyConst.RewardType.Weapon);
            scienceIconGo.SetActive(type == GalaxyConst.RewardType.Science);
            propIconGo.SetActive(type == GalaxyConst.RewardType.Prop);

            if (type == GalaxyConst.RewardType.Weapon)
            {
                ViewTool.SetSprite(weaponIcon, WeaponConfig.GetWeaponIconName(rewardId));
            }

            if (type == GalaxyConst.RewardType.Prop)
            {
                // The prop icon name is read from the Item config table by reward id.
                ViewTool.SetSprite(propIcon, ConfigMgr.GetValue("Item", rewardId, "iconName").ToString());
            }

            if (type == GalaxyConst.RewardType.Science)
            {
                scienceGrid.Info = Singleton<GalaxyModel>.Instance.GetScienceInfo(rewardId);
                scienceGrid.HideBottom();
            }
        }
	}
}
