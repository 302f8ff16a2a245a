/*
 * Shows the reward detail of one dungeon: the icon for its reward type, a description, and whether
 * a three-star clear has unlocked it. Awake finds the child objects and creates a science preview
 * grid under the science icon, so DungeonItemInfo must be set after Awake. Weapon and prop icons
 * and text come from config lookups. A science reward shows its GalaxyModel entry, and its
 * description depends on Star being exactly 3.
 */
using UnityEngine;
using System;

namespace Sword
{
    public class DungeonRewardCurItemC : MonoBehaviour
    {
        private DungeonItemInfo _dungeonInfo;

        private GameObject openGo;
        private GameObject unopenGo;
        private UILabel unopenLabel;
        private UISprite curRewardIcon;
        private GameObject weaponIconGo;
        private GameObject propIconGo;
        private GameObject scienceIconGo;
        private UISprite weaponIcon;
        private UISprite propIcon;
        private UILabel descLabel;

        private ScienceGrid scienceGrid;

        public DungeonItemInfo DungeonItemInfo
        {
            get
            {
                return _dungeonInfo;
            }
            set
            {
                // A null info is ignored, so the previous reward stays on screen.
                if (value != null)
                {
                    _dungeonInfo = value;
                    UpdateView();
                }
            }
        }

        void Awake()
        {
            openGo = GameObjectUtil.GetChild(gameObject, "Container_desc/Container_ok");
            unopenGo = GameObjectUtil.GetChild(gameObject, "Container_desc/Container_no");
            unopenLabel = GameObjectUtil.GetChild<UILabel>(unopenGo, "Label");
            descLabel = GameObjectUtil.GetChild<UILabel>(gameObject, "Label");

            weaponIconGo = GameObjectUtil.GetChild(gameObject, "WeaponIcon");
            propIconGo = GameObjectUtil.GetChild(gameObject, "PropIcon");
            scienceIconGo = GameObjectUtil.GetChild(gameObject, "SicenceIcon");

            // The preview grid prefab is created once per component, and a ScienceGrid is added to
            // that new instance.
            scienceGrid = GameObjectUtil.AddPrefabChildTo(scienceIconGo, "UI/Panels/Galaxy/Science/science_preview_grid.prefab").AddComponent<ScienceGrid>();

            weaponIcon = GameObjectUtil.GetChild<UISprite>(weaponIconGo, "Sprite");
            propIcon = GameObjectUtil.GetChild<UISprite>(propIconGo, "Sprite");

        }

        public void UpdateView()
        {
            if (_dungeonInfo == null) return;
            show();
        }

        private void show()
        {
            showDesc();

            GalaxyConst.RewardType type = _dungeonInfo.RewardType;
            string rewardId = _dungeonInfo.RewardId;
            // Only the container for the reward type is active; a type outside these three hides
            // all of them and leaves descLabel with its previous text.
            weaponIconGo.SetActive(type == GalaxyConst.RewardType.Weapon);
            scienceIconGo.SetActive(type == GalaxyConst.RewardType.Science);
            propIconGo.SetActive(type == GalaxyConst.RewardType.Prop);

            if (type == GalaxyConst.RewardType.Weapon)
            {
                ViewTool.SetSprite(weaponIcon, WeaponConfig.GetWeaponIconName(rewardId));
                descLabel.text = WeaponConfig.GetWeaponDesc(rewardId, true); ;
            }

            if (type == GalaxyConst.RewardType.Prop)
            {
                ViewTool.SetSprite(propIcon, ConfigMgr.GetValue("Item", rewardId, "iconName").ToString());
                descLabel.text = ConfigMgr.GetValue("Item", rewardId, "desc").ToString();
            }

            if (type == GalaxyConst.RewardType.Science)
            {
                scienceGrid.Info = Singleton<GalaxyModel>.Instance.GetScienceInfo(rewardId);
                scienceGrid.HideBottom();
                // Exactly 3 stars shows the science description plus the unlock note; any other
                // count, including more than 3, shows only the hint that a three-star clear is
                // needed.
                if (_dungeonInfo.Star == 3)
                {
                    descLabel.text = ConfigMgr.GetValue("GalaxyScience", rewardId, "desc") + "。该章节所有关卡3星胜利通关可解锁该科技";
                }
                else
                {
                    descLabel.text = "该科技3星胜利通关可查看" ;
                }
            }
        }

        private void showDesc()
        {
            // Three or more stars shows the unlocked container; fewer shows the locked one, whose
            // text names this dungeon using NGUI color tags, with [-] closing a color.
            openGo.SetActive(_dungeonInfo.Star >= 3);
            unopenGo.SetActive(_dungeonInfo.Star < 3);

            if (_dungeonInfo.Star < 3)
            {
                unopenLabel.text = String.Format("[ff4b4b]需要3星通过[-][54f863]{0}[ff4b4b]开启", _dungeonInfo.Name);
            }
        }
    }
}
