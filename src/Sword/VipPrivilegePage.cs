/*
 * Shows one VIP level's privilege page: its daily reward grid, its effect list and the button to
 * claim the daily reward. Awake adds a loader at runtime and sets up both grids, with fill
 * callbacks that index the page's lists. Set then stores the level, reads that level's lists from
 * VipConfig and sets the grid counts. Touch checks that VIP is active and that this page is the
 * model's current level, and only then requests the reward.
 */
namespace Sword
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class VipPrivilegePage : MonoBehaviour
    {
        public ComViewLoader _loader;
        public int Level;
        private List<List<object>> _listDailyItem;
        private List<VipEffectInfo> _listEffect;

        public VipPrivilegePage()
        {
        }

        public void Awake()
        {
            _loader = base.gameObject.AddComponent<ComViewLoader>();
            _loader.AddNames<Node>();
            _loader.LoadWidget();
            // Both fill callbacks read lists that are assigned in Set, so cells can only be filled
            // after Set has run.
            _loader.SetGrid(Node.grid_reward, AssetManager.GetPrefab("UI/Panels/Vip/prefab_vip_reward.prefab"), 150, 130, 2, delegate (GameObject go, int index) {
                go.GetComponent<VipRewardItemComp>().Set(_listDailyItem[index]);
            });
            _loader.SetGrid(Node.grid_effect, AssetManager.GetPrefab("UI/Panels/Vip/prefab_vip_effect.prefab"), 250, 100, 1, delegate (GameObject go, int index) {
                go.GetComponent<VipEffectItemComp>().Set(_listEffect[index]);
            });
            _loader.GetGameObject(Node.lbl_get).AddComponent<ToggleColor>();
        }

        public void Set(int level)
        {
            Level = level;
            // The claim button exists only on the page for the player's real level, and only when
            // that level is above 0; its gray state follows whether an item can be claimed now.
            _loader.SetGOActive(Node.btn_get, IsCanGetReward);
            ViewTool.SetButtonGray(_loader.GetGameObject(Node.btn_get), !Singleton<VipModel>.Instance.IsCanGetItem);
            ViewTool.SetButtonGray(_loader.GetGameObject(Node.spr_already_get), false);
            _loader.GetComp<ToggleColor>(Node.lbl_get).Toggle(!Singleton<VipModel>.Instance.IsCanGetItem);
            _loader.SetGOActive(Node.spr_already_get, !Singleton<VipModel>.Instance.IsCanGetItem);
            // Lists are loaded before the grid counts are set, so the fill callbacks always index
            // the current level's data.
            _listDailyItem = SingletonConfig<VipConfig>.Instance.GetDailyItemList(Level);
            _listEffect = SingletonConfig<VipConfig>.Instance.GetEffectList(Level);
            _loader.SetGridCount(Node.grid_reward, _listDailyItem.Count);
            _loader.SetGridCount(Node.grid_effect, _listEffect.Count);
        }

        public void Touch()
        {
            // A CD of zero or less is taken to mean VIP is inactive, so a tip is shown asking the
            // player to activate VIP and no request is sent.
            if (Singleton<VipModel>.Instance.CD <= 0) 
            {
                TinyTip.ShowTips("请激活VIP");
            }
            else if (Level == Singleton<VipModel>.Instance.Level)
            {
                Singleton<VipController>.Instance.ReqGetItem();
            }
        }

        /// <summary>
        /// True only on the page whose level equals the player's real VIP level, when that level is
        /// at least 1.
        /// </summary>
        bool IsCanGetReward
        {
            get
            {
                return Level == Singleton<VipModel>.Instance.RealLevel && Singleton<VipModel>.Instance.RealLevel > 0;
            }
        }

        public enum Node
        {
            btn_get, lbl_get, grid_effect, grid_reward, spr_already_get
        }
    }
}
