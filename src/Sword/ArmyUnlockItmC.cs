/*
 * Shows one soldier type in the research building's unlock list, with its icon, unlock cost,
 * research time, status and unlock button. UpdateView looks up the single building of type "b1014"
 * and works out two flags: the building level is too low, or this type is currently being
 * researched there. All the show methods are driven by those flags. Unlocking requests the upgrade
 * with 0 gold when the resources cover the cost. Otherwise it goes through a shortfall dialog that
 * pays the difference in gold.
 */
using UnityEngine;

namespace Sword {
    public class ArmyUnlockItmC : MonoBehaviour {
        private ArmyInfo armyInfo;
        private UIGrid grid;
        private GameObject mineralGo;
        private GameObject gasGo;
        private GameObject darkGo;
        private UILabel statuLable;
        private UISprite sprite;
        private GameObject btn;
        private UILabel timeLabel;
        /// <summary>
        /// Cached by UpdateView and used by unlock and onPay, so the view must have been drawn
        /// before the button is used.
        /// </summary>
        private IBuildingData building;
        private bool isUnlocking;
        private bool isLessLevel;

        public ArmyInfo ArmyInfo {
            set {
                if (value != null) {
                    this.armyInfo = value;
                    this.UpdateView();
                }
            }
        }

        void Awake() {
            sprite = GameObjectUtil.GetChild<UISprite>(base.gameObject, "ArmyIcon/Icon");
            this.grid = GameObjectUtil.GetChild<UIGrid>(gameObject, "Res");
            mineralGo = GameObjectUtil.GetChild(base.gameObject, "Res/Mineral");
            gasGo = GameObjectUtil.GetChild(base.gameObject, "Res/Gas");
            darkGo = GameObjectUtil.GetChild(base.gameObject, "Res/Dark");
            statuLable = GameObjectUtil.GetChild<UILabel>(base.gameObject, "statuLable");
            timeLabel = GameObjectUtil.GetChild<UILabel>(base.gameObject, "TimeLable");
            btn = GameObjectUtil.GetChild(base.gameObject, "Btn");
            EventDelegate.Add(btn.GetComponent<UIButton>().onClick, this.unlock);
        }

        /// <summary>
        /// The flags must be set before the show methods run, since each of them reads isLessLevel
        /// and isUnlocking.
        /// </summary>
        public void UpdateView() {
            if (armyInfo != null) {
                building = Singleton<BuildingModel>.Instance.GetSingleBuildingByType("b1014");
                isLessLevel = building.Level <  armyInfo.NeedFusionBuildingLevel;
                // A type counts as unlocking only when it is the building's research target and
                // both the start time and the required time are positive.
                isUnlocking = building.ResearchTarget == armyInfo.Type && building.ResearchStartTime > 0 && building.ResearchRequireTime > 0;
                showIcon();
                showRes();
                showStatus();
                showTime();
                showBtn();
            }
        }

        /// <summary>
        /// A positive gold amount means the resources fall short of UpGradeCost. The player is then
        /// asked to cover it with gold, and the request is sent from onPay.
        /// </summary>
        void unlock() {
            int[] need = armyInfo.UpGradeCost.ToArray();
            int g = UtilMath.GetGoldByRes(need);
            if (g > 0) {
                AlertDialog.ShowLessRes(new AlertDialog.Control(this.onPay), need, "ArmyUnLockPanel");
                return;
            }
            ArmyController.ReqBeginUpGrade(building.UID, armyInfo.Type, 0);
        }

        void showStatus() {
            // The level requirement takes precedence: when both flags hold, only the level message
            // is shown.
            if (isLessLevel) {
                this.statuLable.gameObject.SetActive(true);
                this.statuLable.text = string.Format("需要聚变研究所Lv{0}", armyInfo.NeedFusionBuildingLevel);
            } else if (isUnlocking) {
                this.statuLable.gameObject.SetActive(true);
                this.statuLable.text = string.Format("解锁中......", new object[0]);
            } else {
                this.statuLable.gameObject.SetActive(false);
            }
        }

        void showIcon() {
            ViewTool.SetSprite(sprite, armyInfo.Icon);
            sprite.color = (!isUnlocking && !isLessLevel) ? Color.white : Color.black;
        }

        void showRes() {
            // The cost grid is hidden while the type is unlocking or the building level is too
            // low. Otherwise only positive costs are shown and the grid is laid out again to close
            // gaps.
            if (isUnlocking || isLessLevel) {
                this.grid.gameObject.SetActive(false);
            } else {
                this.grid.gameObject.SetActive(true);
                int mineral = armyInfo.UpGradeCostMineral;
                int gas = armyInfo.UpGradeCostGas;
                int dark = armyInfo.UpGradeCostDark;
                this.mineralGo.SetActive((mineral > 0));
                this.gasGo.SetActive((gas > 0));
                this.darkGo.SetActive((dark > 0));
                if (mineral > 0) {
                    GameObjectUtil.GetChild<UILabel>(mineralGo, "Price").text = mineral.ToString();
                }
                if (gas > 0) {
                    GameObjectUtil.GetChild<UILabel>(gasGo, "Price").text = gas.ToString();
                }
                if (dark > 0) {
                    GameObjectUtil.GetChild<UILabel>(darkGo, "Price").text = dark.ToString();
                }
                grid.Reposition();
            }
        }

        void showTime() {
            // Always shows the full research time, even while the type is unlocking.
            this.timeLabel.text = string.Format("[00FF00]{0}[-]", UtilMath.FormatCdTime(armyInfo.NeedUpGradeTime));
        }

        void showBtn() {
            this.btn.SetActive(!isUnlocking && !isLessLevel);
        }

        /// <summary>
        /// Recomputes the gold before paying. Too little opens the short-of-gold dialog; otherwise
        /// the request carries that gold amount.
        /// </summary>
        void onPay(bool isSure, object data) {
            if (isSure) {
                int gold = UtilMath.GetGoldByRes(armyInfo.UpGradeCost.ToArray());
                if (gold > Singleton<RoleModel>.Instance.RoleInfo.Gold) {
                    AlertDialog.ShowLessGold(gold);
                    return;
                }
                ArmyController.ReqBeginUpGrade(building.UID, armyInfo.Type, gold);
            }
        }
    }
}
