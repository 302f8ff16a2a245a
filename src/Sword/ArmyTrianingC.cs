/*
 * Shows the current building's training queue: the time left for the whole queue, a progress bar
 * for the first item, and the gold it costs to finish everything now. Remaining time is reduced by
 * the VIP training percent for the queue's start time. Both the countdown and the gold cost use
 * that reduced value. The countdown's update event recomputes the gold label, so the price falls
 * as time runs. Finishing goes through a pay dialog, then a second gold check, then
 * ReqFinishTrian.
 */
using UnityEngine;

namespace Sword {
    public class ArmyTrianingC : MonoBehaviour {
        private UILabel GoldLabel;
        private UILabel btnLabel;
        private GameObject grid;
        private TrainInfo _info;
        private LabelCountDown labelCountDown;
        private ProgressCountDown progressCountDown;

        public TrainInfo TrainInfo {
            // Write-only; setting a non-null queue redraws everything, and null is ignored.
            set {
                if (value != null) {
                    this._info = value;
                    this.UpdateView();
                }
            }
        }

        void Awake() {
            this.labelCountDown = NGUITools.AddMissingComponent<LabelCountDown>(GameObjectUtil.GetChild(gameObject,"TimeCount/Mark"));
            // Callback runs on each countdown update, keeping the gold label in step with the
            // timer.
            EventDelegate.Add(labelCountDown.onUpdate, new EventDelegate.Callback(Callback));
            this.progressCountDown = NGUITools.AddMissingComponent<ProgressCountDown>(GameObjectUtil.GetChild(gameObject, "ProgressBar"));
            this.GoldLabel = GameObjectUtil.GetChild<UILabel>(gameObject, "Num");
            this.grid = GameObjectUtil.GetChild(gameObject, "TrainList");
            UIButton child = GameObjectUtil.GetChild<UIButton>(gameObject, "FinishBtn");
            EventDelegate.Add(child.onClick, new EventDelegate.Callback(this.finish));
            this.btnLabel = GameObjectUtil.GetChild<UILabel>(gameObject, "FinishBtn/Mark");
        }

        void finish() {
            int num = this.getGold();
            AlertDialog.ShowPayGold(new AlertDialog.Control(this.OnFinishNow), num);
        }

        /// <summary>
        /// Gold is computed again here because time has passed since the dialog opened. Too little
        /// gold opens the short-of-gold dialog and sends no request.
        /// </summary>
        public void OnFinishNow(bool isSure, object args) {
            if (isSure) {
                int needGlod = getGold();
                if (needGlod > Singleton<RoleModel>.Instance.RoleInfo.Gold) {
                    AlertDialog.ShowLessGold(needGlod);
                    return;
                }
                ArmyController.ReqFinishTrian(Singleton<ArmyModel>.Instance.CurBuildingUid);
            }
        }

        public void UpdateView() {
            if (this._info != null) {
                this.showTime();
                this.showItem();
                this.Callback();
            }
        }

        void showTime(object obj = null) {
            // Example: RemainTime 100 s with a VIP percent of 0.2 gives a 80 s countdown; the cast
            // truncates fractions.
            this.labelCountDown.TotalSecond = (int)(this._info.RemainTime * (1-Singleton<VipModel>.Instance.GetTrainPercent(_info.StartTime)));
            this.labelCountDown.Run();
            this.progressCountDown.TotalSecond = this._info.FirstItemTotalTime;
            // Starts the bar at the time the first item has already used, so it resumes mid-way
            // instead of from empty.
            this.progressCountDown.StartSecond = this._info.FirstItemTotalTime - this._info.FirstItmeRemainTime;
            this.progressCountDown.Run();
        }

        void showItem() {
            // Binds each TrainItem to a child of the TrainList object through BindDataHandler.
            ViewTool.BindData2Childs(this.grid, null, this._info.TrainItemList.ToArray(), new ViewTool.BindData(this.BindDataHandler));
        }


        /// <summary>
        /// Uses the same VIP-reduced remaining time as showTime, so the price matches the displayed
        /// countdown.
        /// </summary>
        int getGold() {
            return UtilMath.GetGoldByTime( (int)(_info.RemainTime * (1 - Singleton<VipModel>.Instance.GetTrainPercent(_info.StartTime))), _info.TotalTime, UtilMath.TimeType.Train, _info.StartTime);
        }
        void OnEnabel() {
            
        }
        void OnDisable() {
            
        }


        void Callback() {
            int gold = getGold();
            GoldLabel.text = gold.ToString();
        }

        void BindDataHandler(GameObject prefab, object data) {
            // Adds ArmyTrainingItmC to the child if it lacks one, and setting TrainItem draws the
            // entry.
            ArmyTrainingItmC orAddComponent = NGUITools.AddMissingComponent<ArmyTrainingItmC>(prefab);
            orAddComponent.TrainItem = (data as TrainItem);
        }
    }
}
