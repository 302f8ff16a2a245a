/*
 * Drives the army research upgrade panel. Setting ArmyInfo stores the info and redraws the name,
 * icon, current and next level, and a countdown. The building is always looked up again through
 * ArmyModel's CurBuildingUid. The finish and cancel buttons open confirm dialogs. On confirmation,
 * finish recomputes the gold cost and checks the role's gold before sending its request, while
 * cancel sends its request directly. Awake must run before ArmyInfo is set, because UpdateView
 * writes to the labels and countdown that Awake looks up.
 */
using System;
using UnityEngine;

namespace Sword
{
    /// <summary>
    /// 军备升级界面
    /// </summary>
    public class ArmyUpGradingC : MonoBehaviour
    {
        private ArmyInfo armyInfo;
        private UILabel nameLabel;
        private UILabel curLevelLabel;
        private UILabel nextLevelLabel;
        private UISprite sprite;
        private LabelCountDown countDown;
        private UILabel btnLabel;
        private IBuildingData building;

        /// <summary>
        /// There is a setter only. A null value is ignored, so the previous info and its view stay
        /// on screen.
        /// </summary>
        public ArmyInfo ArmyInfo
        {
            set
            {
                if(value == null)
                {
                    return;
                }
                armyInfo = value;
                UpdateView();
            }
        }

        void Awake()
        {
            nameLabel = GameObjectUtil.GetChild<UILabel>(gameObject, "name");
            curLevelLabel = GameObjectUtil.GetChild<UILabel>(gameObject, "curlevel");
            nextLevelLabel = GameObjectUtil.GetChild<UILabel>(gameObject, "nextlevel");
            // AddMissingComponent reuses an existing LabelCountDown on the Remain node, so
            // repeated Awake-time wiring does not stack components.
            countDown = NGUITools.AddMissingComponent<LabelCountDown>(GameObjectUtil.GetChild(gameObject, "ArmyResearchProgress/Remain"));

            btnLabel = GameObjectUtil.GetChild<UILabel>(gameObject, "ActionButton/FinishBtn/Label");

            // Each countdown update calls showBtn, so button state can follow the remaining time.
            EventDelegate.Add(countDown.onUpdate, new EventDelegate.Callback(showBtn));
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(gameObject, "ActionButton/FinishBtn").onClick, new EventDelegate.Callback(finishImmediately));
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(gameObject, "ActionButton/CancelBtn").onClick, new EventDelegate.Callback(cancel));
            sprite = GameObjectUtil.GetChild<UISprite>(gameObject, "ArmyIcon/Icon");
        }
        /// <summary>
        /// 立即完成
        /// </summary>
        void finishImmediately()
        {
            AudioManager.PlaySecondLevelBtnAudio();
            IBuildingData b = Singleton<BuildingModel>.Instance.GetBuildingByUid(Singleton<ArmyModel>.Instance.CurBuildingUid);
            // The cost comes from the building's remaining and required research time and is shown
            // in the time-to-gold dialog.
            int gold = UtilMath.ConvertResearchTimeToGold(b.ResearchRemainTime, b.ResearchRequireTime);
            AlertDialog.ShowTime2Gold(OnFinishConfirm, gold);
        }

        void cancel()
        {
            AudioManager.PlaySecondLevelBtnAudio();
            // Cancelling needs a confirmation because the prompt tells the player only half the
            // cost is returned.
            AlertDialog.ShowDialog(OnCancelConfirm, null, "提示", "是否取消研究，将返还50%费用", new string[] { "确定", "取消" }, AlertDialog.Style.UnEnough);
        }

        private void OnCancelConfirm(bool isSure, object args)
        {
            // Declining the dialog sends nothing.
            if (!isSure) { return; }

            ArmyController.ReqCancelUpGrade(Singleton<ArmyModel>.Instance.CurBuildingUid, armyInfo.Type);
        }
        private void OnFinishConfirm(bool isSure, object args)
        {
            // The button sound plays on both answers, before the answer is checked.
            AudioManager.PlaySecondLevelBtnAudio();
            if(!isSure)
            {
                return;
            }
            IBuildingData b = Singleton<BuildingModel>.Instance.GetBuildingByUid(Singleton<ArmyModel>.Instance.CurBuildingUid);
            // The cost is recomputed at confirm time, so it reflects the remaining time when the
            // player accepts, not when the dialog opened.
            int gold = UtilMath.ConvertResearchTimeToGold(b.ResearchRemainTime,b.ResearchRequireTime);
            // If the cost exceeds the role's gold, a shortage dialog is shown and no request is
            // sent.
            if(gold > Singleton<RoleModel>.Instance.RoleInfo.Gold)
            {
                AlertDialog.ShowLessGold(gold);
                return;
            }

            ArmyController.ReqFinishUpGrade(Singleton<ArmyModel>.Instance.CurBuildingUid, armyInfo.Type);
        }

        /// <summary>
        /// 更新界面
        /// </summary>
        public void UpdateView()
        {
            // With no info set, the view is left untouched.
            if(armyInfo != null)
            {
                // The building is fetched on every redraw so that showTime reads its current
                // remaining research time.
                building = Singleton<BuildingModel>.Instance.GetBuildingByUid(Singleton<ArmyModel>.Instance.CurBuildingUid);
                showIcon();
                showLevel();
                showTime();
                showName();
                showBtn();
            }
        }
        /// <summary>
        /// 显示等级
        /// </summary>
        private void showLevel()
        {
            curLevelLabel.text = armyInfo.Level.ToString();
            nextLevelLabel.text = armyInfo.NextLevel.ToString();
        }
        /// <summary>
        /// 显示图标
        /// </summary>
        private void showIcon()
        {
            ViewTool.SetSprite(sprite, armyInfo.Icon);
        }
        /// <summary>
        /// 显示名称
        /// </summary>
        private void showName()
        {
            nameLabel.text = armyInfo.Name;
        }
        /// <summary>
        /// 显示研究时间
        /// </summary>
        private void showTime()
        {
            // The countdown restarts from the building's remaining seconds on every redraw.
            countDown.TotalSecond = building.ResearchRemainTime;
            countDown.Run();
        }
        /// <summary>
        /// 显示按钮
        /// </summary>
        private void showBtn()
        {
            
        }
    }
}
