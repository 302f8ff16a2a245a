/*
 * Shows the player's VIP status and a horizontal pager with one privilege page per level. Refresh
 * writes the level, score, progress and countdown labels, and rebuilds MaxLevel + 1 pages, where
 * page index n shows level n. It then centers the pager on the real level. CenterLevel is the
 * shared cursor: the arrow buttons step it, and the center callback syncs it after a drag.
 * RefreshArrow redraws the arrows and their level labels from it. A one-second repeating invoke
 * keeps the countdown label current.
 */
namespace Sword
{
    using UnityEngine;

    public class VipPrivilegeView : ViewWithUniqueRefresh
    {
        GameObject PrefabPage;
        UICenterOnChild CompCenter;
        GameObject GOEffect;
        /// <summary>
        /// The index of the centered page, which equals its VIP level.
        /// </summary>
        int CenterLevel;

        public VipPrivilegeView()
        {
        }

        protected override void Init()
        {
            this.loader.RegisterButtonEvent(Node.btn_active, delegate
            {
                Singleton<ViewMgr>.Instance.Open<VipCardPanel>();
            });
            PrefabPage = GetResource("UI/Panels/Vip/prefab_privilege_page.prefab");
            loader.SetGrid(Node.grid_page, PrefabPage, 900, 400, 1, FillPage);
            loader.RegisterButtonEvent(Node.btn_left, TouchMoveLeft);
            loader.RegisterButtonEvent(Node.btn_right, TouchMoveRight);
            this.CompCenter = loader.GetComp<UICenterOnChild>(Node.grid_page);
            CompCenter.onCenter = OnPageMove;
            GOEffect = GameObjectUtil.GetChild(gameObject, "prefab_added_effect");
        }

        void TouchMoveLeft()
        {
            // Clamped at 0 and MaxLevel so MoveToIndex always gets a valid page.
            CenterLevel = Mathf.Max(0, CenterLevel - 1);
            loader.GetGrid(Node.grid_page).MoveToIndex(CenterLevel);
            RefreshArrow();
        }

        void TouchMoveRight()
        {
            CenterLevel = Mathf.Min(Singleton<VipModel>.Instance.MaxLevel, CenterLevel + 1);
            loader.GetGrid(Node.grid_page).MoveToIndex(CenterLevel);
            RefreshArrow();
        }

        void OnPageMove(GameObject go)
        {
            if (go)
            {
                // After a drag, the cursor takes the level of the page that snapped to center, so
                // the arrows match what is shown.
                CenterLevel = go.GetComponent<VipPrivilegePage>().Level;
                RefreshArrow();
            }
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
            // Any running countdown is cancelled first, so repeated refreshes never stack timers.
            CancelInvoke("InvokeCD");
            loader.SetLabelText(Node.lbl_level, Singleton<VipModel>.Instance.LevelDesc);
            loader.SetLabelText(Node.lbl_cur_level, Singleton<VipModel>.Instance.LevelDesc);
            loader.SetLabelText(Node.lbl_next_level, Singleton<VipModel>.Instance.NextLevelDesc);
            loader.SetLabelText(Node.lbl_cur_point, "积分:"+ Singleton<VipModel>.Instance.Score);
            loader.SetLabelText(Node.lbl_next_point, Singleton<VipModel>.Instance.NextLevelPointNeededDesc);
            loader.SetSilder(Node.slider_score, Singleton<VipModel>.Instance.ScorePercent);
            InvokeRepeating("InvokeCD", 0, 1.0f);
            // Sets the countdown label right away instead of waiting for the scheduled call.
            InvokeCD();
            // At full level there is no next level to show, so the next-level label, the progress
            // slider and the points-needed label are hidden.
            loader.SetGOActive(Node.lbl_next_level, !Singleton<VipModel>.Instance.IsFullLevel);
            loader.SetGOActive(Node.slider_score, !Singleton<VipModel>.Instance.IsFullLevel);
            loader.SetGOActive(Node.lbl_next_point, !Singleton<VipModel>.Instance.IsFullLevel);
            // One page per level from 0 to MaxLevel; for example, MaxLevel 10 gives 11 pages.
            loader.SetGridCount(Node.grid_page, Singleton<VipModel>.Instance.MaxLevel + 1);
            // Starts at least on level 1; with a real level of 0, the pager opens on the VIP1
            // page.
            CenterLevel = Mathf.Max(1, Singleton<VipModel>.Instance.RealLevel);
            RefreshArrow();
            loader.GetGrid(Node.grid_page).MoveToIndex(CenterLevel);
            GOEffect.SetActive(!Singleton<VipModel>.Instance.IsActive);
            loader.SetLabelText(Node.lbl_active, Singleton<VipModel>.Instance.IsActive ? "已激活" : "激活VIP");
        }

        void RefreshArrow()
        {
            // The left arrow shows only above level 1, and the right arrow only while a higher
            // level exists; for example, with MaxLevel 10 and CenterLevel 10, only the left arrow
            // is shown.
            loader.SetGOActive(Node.btn_left, CenterLevel > 1);
            loader.SetGOActive(Node.btn_right, CenterLevel + 1 <= Singleton<VipModel>.Instance.MaxLevel);
            loader.SetLabelText(Node.lbl_right_lvl, "查看\nVIP" + (CenterLevel + 1));
            loader.SetLabelText(Node.lbl_left_lvl, "查看\nVIP" + (CenterLevel - 1));
        }

        void InvokeCD()
        {
            loader.SetLabelText(Node.lbl_cd, Singleton<VipModel>.Instance.CDStr);
        }

        void FillPage(GameObject go,int index)
        {
            go.GetComponent<VipPrivilegePage>().Set(index);
        }

        protected override int GetRefreshKey()
        {
            return VipModel.Const.Notify.PrivilegeRefresh;
        }

        enum Node
        {
            btn_active, lbl_cd,lbl_cur_level,lbl_cur_point, lbl_level, lbl_memo, lbl_next_level, lbl_next_point, lbl_right_lvl,
            lbl_left_lvl,
            lbl_active,
            grid_page, slider_score,btn_left,btn_right
        }
    }
}
