/*
 * Shows the selected science's level, effect, upgrade cost and timer, and sends upgrade and
 * instant-finish requests. Refresh reads GalaxyModel's selected science and calls RefreshInfo,
 * which fills the labels and rebuilds the cost table. During an upgrade RefreshInfo also starts a
 * one-second InvokeCDTime tick. The tick updates the timer and gold labels and reruns RefreshInfo
 * once the upgrade is no longer running. TouchUpgrade prices the CostList that RefreshInfo last
 * stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
    public class ScienceDetailView : ViewWithUniqueRefresh
    {
        /// <summary>
        /// Child node names, registered through LoadNames and addressed via loader.
        /// </summary>
        enum Node { btn_get, btn_close, btn_money_get, lbl_cur_level, lbl_desc, lbl_money, lbl_money_get, lbl_time, lbl_title, lbl_get, lbl_cur_digit, lbl_next_digit, slider_level, spr_arrow };

        const string NAME_TO_HIDE = "to_hide";
        const string NAME_CD_TIME = "to_hide/cd_time";

        GameObject GOToHide;
        UITable TableAsset;
        UITable TableAnchor;

        ScienceInfo info;

        ScienceGrid CompGrid;

        GameObject PrefabAsset;
        List<int> CostList;

        protected override void Init()
        {
            RegisterButtonEvent(Node.btn_close, () => ViewMgr.Instance.Close<ScienceDetailPanel>());
            RegisterButtonEvent(Node.btn_money_get, TouchFinish);
            RegisterButtonEvent(Node.btn_get, TouchUpgrade);

            GOToHide = GameObjectUtil.GetChild(gameObject, NAME_TO_HIDE);
            TableAsset = this.GetChild<UITable>("mid/table_anchor/table_asset");
            TableAnchor = this.GetChild<UITable>("mid/table_anchor");
            PrefabAsset = AssetManager.GetPrefab("UI/Panels/Galaxy/Science/prefab_science_asset.prefab", true);
            
            CompGrid = GameObjectUtil.AddPrefabChildTo<ScienceGrid>(GameObjectUtil.GetChild(gameObject, "top/grid"), ScienceGrid.PREFAB_PATH);
        }

        protected override void Enable() { }
        protected override void Disable()
        {
            CancelInvoke();
        }

        #region Init
        protected override void LoadNames()
        {
            AddNames<Node>();
        }
        #endregion

        protected override void Refresh(object param)
        {
            // Stop any tick left from an earlier refresh so that a new one does not run alongside
            // it.
            CancelInvoke("InvokeCDTime");
            info = GalaxyModel.Instance.SelectingInfo;

            RefreshInfo();

            CompGrid.Info = info;
            CompGrid.HideBottom();

            // Anchors are recomputed for every widget, inactive ones included, so the layout
            // follows the new label and table contents.
            foreach (var item in gameObject.GetComponentsInChildren<UIWidget>(true))
            {
                item.ResetAndUpdateAnchors();
            }
        }

        void RefreshInfo()
        {
            var bUpgrading = info.IsUpgrading;
            // At max level, the to_hide section, the next-level value and the arrow are hidden,
            // and the cost table is emptied.
            var bMax = info.Level == info.MaxLevel;

            GOToHide.SetActive(!bMax);

            loader.SetSilder(Node.slider_level, info.LevelPercent);
            loader.SetLabelText(Node.lbl_title,info.Name);
            loader.SetLabelText(Node.lbl_desc, info.Desc);
            loader.SetLabelText(Node.lbl_cur_level, info.LevelDesc);
            loader.SetLabelText(Node.lbl_cur_digit, info.UpPercent + "%");
            loader.SetGOActive(Node.lbl_next_digit, !bMax);
            loader.SetGOActive(Node.spr_arrow, !bMax);
            loader.SetLabelText(Node.lbl_time, info.TotalCDStr);

            if (!bMax)
            {
                if (bUpgrading)
                {
                    InvokeCDTime();
                    // Called once directly so the timer shows at once, then repeated every second.
                    InvokeRepeating("InvokeCDTime", 0f, 1f);
                }
                
                CostList = info.Cost;
                var assetList = new List<ScienceAssetInfo>();

                // While upgrading, no costs are listed, so the table is reloaded empty.
                if (!info.IsUpgrading)
                {
                    for (int i = 0, length = CostList.Count; i < length; i++)
                    {
                        if (CostList[i] != 0)
                        {
                            // The index in Cost is cast to the resource type, and zero costs are
                            // skipped. The rest are reduced by ScienceResDown and truncated; for
                            // example, 1000 with 0.25 gives 750.
                            assetList.Add(new ScienceAssetInfo() { Type = (ScienceInfo.AssetType)i, Value = (int)(CostList[i]*(1f - GalaxyModel.Instance.ScienceResDown)) });
                        }
                    }
                }

                ViewTool.ReloadChild(TableAsset, PrefabAsset, assetList.Count, (go, index) =>
                {
                    var comp = NGUITools.AddMissingComponent<ScienceAssetComp>(go);
                    comp.Set(assetList[index]);
                });

                // During an upgrade the upgrade button is disabled and its sprite is tinted black.
                loader.GetComp<UIButton>(Node.btn_get).enabled = !bUpgrading;
                loader.GetComp<UISprite>(Node.btn_get).color = bUpgrading ? Color.black : Color.white;
                loader.SetLabelText(Node.lbl_get, bUpgrading ? "升级中..." : "升级");
                loader.SetLabelText(Node.lbl_next_digit, info.NextLevelUpPercent + "%");
                loader.SetLabelText(Node.lbl_money, info.TotalCostGold.ToString());
                loader.SetLabelText(Node.lbl_money_get, info.IsCanFreeFinish ? "免费" : "立即升级");
            }
            else
            {
                ViewTool.ReloadChild(TableAsset, null, 0);
            }

            TableAnchor.Reposition();

            foreach (var item in gameObject.GetComponentsInChildren<UIWidget>(true))
            {
                item.ResetAndUpdateAnchors();
            }
        }

        void InvokeCDTime()
        {
            if (info.IsUpgrading)
            {
                loader.SetLabelText(Node.lbl_time, info.CDStr);
            }
            else
            {
                loader.SetLabelText(Node.lbl_time, info.TotalCDStr);
                // The upgrade is no longer running, so the view is rendered again to show the
                // finished state.
                RefreshInfo();
            }

            // The money label switches to CostGold, which is the amount TouchFinish charges while
            // upgrading.
            loader.SetLabelText(Node.lbl_money, info.CostGold.ToString());
            loader.SetLabelText(Node.lbl_money_get, info.IsCanFreeFinish ? "免费" : "立即升级");
        }

        void TouchUpgrade()
        {
            // The resources in CostList are converted to a gold value. If it is above zero, the
            // shortage dialog is shown, and the request is sent only when the player confirms and
            // has that much gold.
            var value = UtilMath.GetGoldByRes(CostList.ToArray());

            if (value > 0)
            {
                AlertDialog.ShowLessRes(delegate(bool isSure, object args)
                {
                    if (isSure)
                    {
                        if (RoleModel.Instance.RoleInfo.Gold >= value)
                        {
                            // The upgrade button sends mode 0; the finish button sends mode 1.
                            GalaxyController.ReqUpgradeScience(info, 0);
                        }
                        else
                        {
                            TinyTip.ShowTips("军费不足");
                        }
                    }
                }, CostList.ToArray());
            }
            else
            {
                GalaxyController.ReqUpgradeScience(info, 0);
            }
        }

        void TouchFinish()
        {
            // Gold needed to finish is CostGold for a running upgrade and TotalCostGold otherwise.
            // If it is zero, the finish request is sent without any dialog.
            var gold = info.IsUpgrading ? info.CostGold : info.TotalCostGold;

            if (gold == 0)
            {
                GalaxyController.ReqUpgradeScience(info, 1);
                return;
            }

            if (RoleModel.Instance.RoleInfo.Gold >= gold)
            {
                AlertDialog.ShowConfirm(delegate
                {
                    //使用必要数量军费点击完成
                    GalaxyController.ReqUpgradeScience(info, 1);
                }, string.Format("确定要使用[ff0000]{0}[-]军费立即升级[00ff00]{1}[-]吗？", gold, info.Name));
            }
            else
            {
                AlertDialog.ShowLessGold(gold);
            }
        }

        #region Refresh
        protected override int GetRefreshKey()
        {
            return GalaxyModel.Const.Notify.REFRESH_SCIENCE_DETAIL_VIEW;
        }
        #endregion
    }
}
