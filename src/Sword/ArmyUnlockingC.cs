/*
 * Shows the soldier type currently being researched, with a live countdown, finish-now and cancel
 * buttons. Each countdown update recomputes the finish price and relabels the button as free when
 * the price reaches zero. Finishing prices the remaining time from the research building's own
 * remaining and required times. It asks for confirmation before ReqFinishUpGrade. Cancelling asks
 * for confirmation (the dialog text mentions a 50% refund) before ReqCancelUpGrade.
 */
using UnityEngine;

namespace Sword {
    public class ArmyUnlockingC : MonoBehaviour {
        private ArmyInfo armyInfo;
        private UILabel nameLabel;
        private UILabel curLevelLabel;
        private UILabel nextLevelLabel;
        private UISprite sprite;
        private LabelCountDown countDown;
        private UILabel btnLabel;

        /// <summary>
        /// Write-only; null is ignored and keeps the previous view.
        /// </summary>
        public ArmyInfo ArmyInfo {
            set {
                if (value != null) {
                    this.armyInfo = value;
                    this.UpdateView();
                }
            }
        }

        void Awake() {
            nameLabel = GameObjectUtil.GetChild<UILabel>(base.gameObject, "name");
            curLevelLabel = GameObjectUtil.GetChild<UILabel>(base.gameObject, "curlevel");
            nextLevelLabel = GameObjectUtil.GetChild<UILabel>(base.gameObject, "nextlevel");
            countDown = NGUITools.AddMissingComponent<LabelCountDown>(GameObjectUtil.GetChild(base.gameObject, "ArmyResearchProgress/Remain"));
            btnLabel = GameObjectUtil.GetChild<UILabel>(base.gameObject, "ActionButton/FinishBtn/Label");
            // showBtn runs on every countdown tick, so the button label changes as soon as
            // finishing becomes free.
            EventDelegate.Add(countDown.onUpdate, this.showBtn);
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(base.gameObject, "ActionButton/FinishBtn").onClick, this.finishImmediately);
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(base.gameObject, "ActionButton/CancelBtn").onClick, this.cancel);
            sprite = GameObjectUtil.GetChild<UISprite>(base.gameObject, "ArmyIcon/Icon");
        }

        void finishImmediately() {
            AudioManager.PlaySecondLevelBtnAudio();
            IBuildingData direct = Singleton<BuildingModel>.Instance.GetSingleBuildingByType("b1014");
            // Priced from the building's research times, not from armyInfo, so it uses the
            // building's view of the remaining time.
            int gold = UtilMath.ConvertResearchTimeToGold(direct.ResearchRemainTime, direct.ResearchRequireTime);
            AlertDialog.ShowTime2Gold(new AlertDialog.Control(this.OnFinishConfirm), gold);
        }

        void cancel() {
            AudioManager.PlaySecondLevelBtnAudio();
            AlertDialog.ShowDialog(new AlertDialog.Control(this.OnCancelConfirm), null, "提示", "是否取消研究，将返还50%费用", new string[]
			{
				"确定",
				"取消"
			}, AlertDialog.Style.UnEnough);
        }

        /// <summary>
        /// Cancelling costs no gold; it refunds part of the cost.
        /// </summary>
        private void OnCancelConfirm(bool isSure, object args) {
            if (!isSure) {
                return;
            }
            ArmyController.ReqCancelUpGrade(Singleton<ArmyModel>.Instance.CurBuildingUid, armyInfo.Type);
        }

        private void OnFinishConfirm(bool isSure, object args) {
            // The sound plays on both answers; only a confirm sends the request.
            AudioManager.PlaySecondLevelBtnAudio();
            if (!isSure) {
                return;
            }
            ArmyController.ReqFinishUpGrade(Singleton<ArmyModel>.Instance.CurBuildingUid, armyInfo.Type);
        }

        public void UpdateView() {
            if (armyInfo != null) {
                this.showIcon();
                this.showTime();
                this.showName();
                this.showBtn();
            }
        }

        void showLevel() {
            this.curLevelLabel.text = armyInfo.Level.ToString();
            this.nextLevelLabel.text = armyInfo.NextLevel.ToString();
        }

        void showIcon() {
            ViewTool.SetSprite(sprite, armyInfo.Icon);
        }

        void showName() {
            this.nameLabel.text = armyInfo.Name;
        }

        void showTime() {
            // The countdown restarts from the unit's remaining upgrade time on each UpdateView.
            int t1 = armyInfo.UpGradeRemainTime;
            countDown.TotalSecond = t1;
            countDown.Run();
        }

        void showBtn() {
            // Prices the remaining time plus one second against the full research time; a price of
            // zero or less shows the free label, otherwise the finish-now label.
            int gold = UtilMath.GetGoldByTime(armyInfo.UpGradeRemainTime + 1, armyInfo.NeedUpGradeTime, UtilMath.TimeType.Upgrade, 0);
            this.btnLabel.text = (gold <= 0) ? "免费" : "立即完成";
        }
    }
}
