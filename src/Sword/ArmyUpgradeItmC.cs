/*
 * Shows one soldier type in the upgrade list, with its level, upgrade cost, an upgrading marker
 * and a max-level marker. Clicking the item checks in order: building level, another research
 * already in the building, unlock state, an upgrade in progress, and max level. The first failing
 * check shows a tip. When all pass, the list panel closes and the confirm panel opens with this
 * unit. The info button also closes the list, passing the panel name so the info panel knows where
 * it came from.
 */
using UnityEngine;

namespace Sword {
    public class ArmyUpgradeItmC : MonoBehaviour {
        private ArmyInfo armyInfo;
        private UILabel levelLabel;
        private UIGrid grid;
        private GameObject mineralGo;
        private GameObject gasGo;
        private GameObject darkGo;
        private GameObject upGradingGo;
        private GameObject maxGo;
        private UISprite sprite;

        /// <summary>
        /// Setting a non-null unit redraws the item; null is ignored.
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
            this.levelLabel = GameObjectUtil.GetChild<UILabel>(base.gameObject, "dengji/Label");
            sprite = GameObjectUtil.GetChild<UISprite>(base.gameObject, "SoldierIcon");
            this.grid = GameObjectUtil.GetChild<UIGrid>(gameObject, "Res");
            this.mineralGo = GameObjectUtil.GetChild(gameObject, "Res/Mineral");
            this.gasGo = GameObjectUtil.GetChild(gameObject, "Res/Gas");
            this.darkGo = GameObjectUtil.GetChild(gameObject, "Res/Dark");
            this.upGradingGo = GameObjectUtil.GetChild(gameObject, "zhuangtai/shengjizhong");
            this.maxGo = GameObjectUtil.GetChild(gameObject, "zhuangtai/max");
            EventDelegate.Add(base.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.confirmUpGrade));
            UIButton infoBtn = GameObjectUtil.GetChild<UIButton>(gameObject, "InfoBtn");
            EventDelegate.Add(infoBtn.onClick, showArmyInfo);
        }

        void showArmyInfo() {
            Singleton<ViewMgr>.Instance.Close<ArmyUpGradePanel>();
            // The second argument names the panel to return to from the info view.
            Singleton<ViewMgr>.Instance.Open<ArmyInfoPanel>(new object[] { armyInfo ,"ArmyUpGradePanel" });
        }

        void confirmUpGrade() {
            // The building is looked up by the unit's own building type, so each unit is checked
            // against the building that trains it.
            IBuildingData building = Singleton<BuildingModel>.Instance.GetSingleBuildingByType(armyInfo.BuildingType);
            
            // Each branch is tried only when all earlier ones passed, so the tip always names the
            // first blocking reason.
            if (building.Level < this.armyInfo.UpGradeNeedBuildingLevel) {
                TinyTip.Instance().SetTip("需要" + building.Name + this.armyInfo.UpGradeNeedBuildingLevel + "级");
            } else if (building != null && building.ResearchStartTime > 0 && building.State == BuildingState.Researching) {
                TinyTip.Instance().SetTip("该建筑有兵种正在升级");
            } else if (Singleton<ArmyModel>.Instance.GetSoldierState(this.armyInfo.Type) != SoldierState.UnLocked) {
                TinyTip.Instance().SetTip("请到聚变研究所解锁该兵种");
            } else if (this.armyInfo.IsUpGrading) {
                TinyTip.Instance().SetTip(this.armyInfo.Name + "升级中......");
            } else if (this.armyInfo.Level == this.armyInfo.MaxLevel) {
                TinyTip.Instance().SetTip(this.armyInfo.Name + "已经是最高等级");
            } else {
                // The list panel closes before the confirm panel opens; the confirm panel gets the
                // unit as its only argument.
                Singleton<ViewMgr>.Instance.Close<ArmyUpGradePanel>();
                Singleton<ViewMgr>.Instance.Open<ArmyUpGradeConfirmPanel>(new object[] { armyInfo });
            }
        }

        public void UpdateView() {
            if (armyInfo != null) {
                this.showIcon();
                this.showUpGradeStatus();
                this.showLevel();
                this.showRes();    
            }
        }

        void showLevel() {
            this.levelLabel.text = "[0ffffd]Lv[-] " + armyInfo.Level.ToString();
        }

        void showUpGradeStatus() {
            // The two markers are set independently, so both can show at once.
            this.upGradingGo.SetActive(this.armyInfo.IsUpGrading);
            this.maxGo.SetActive((this.armyInfo.Level == this.armyInfo.MaxLevel));
        }

        void showIcon() {
            ViewTool.SetSprite(sprite, armyInfo.Icon);
            // Black marks a unit that cannot be upgraded now: it is not unlocked, is upgrading, or
            // is at max level. The same upgrading and max-level tests also hide the cost in
            // showRes.
            this.sprite.color = (Singleton<ArmyModel>.Instance.GetSoldierState(armyInfo.Type) != SoldierState.UnLocked || this.armyInfo.IsUpGrading || this.armyInfo.Level == this.armyInfo.MaxLevel) ? Color.black : Color.white;
        }

        void showRes() {
            // Hides all three costs while upgrading or at max level. The grid object stays active,
            // so the hidden entries leave it empty.
            if (this.armyInfo.IsUpGrading || this.armyInfo.Level == this.armyInfo.MaxLevel) {
                this.mineralGo.SetActive(false);
                this.gasGo.SetActive(false);
                this.darkGo.SetActive(false);
            } else {
                int mineral = this.armyInfo.UpGradeCostMineral;
                int gas = this.armyInfo.UpGradeCostGas;
                int dark = this.armyInfo.UpGradeCostDark;
                this.mineralGo.SetActive((mineral > 0));
                this.gasGo.SetActive((gas > 0));
                this.darkGo.SetActive((dark > 0));
                if (mineral > 0) {
                    this.mineralGo.GetComponentInChildren<UILabel>().text = mineral.ToString();
                }
                if (gas > 0) {
                    this.gasGo.GetComponentInChildren<UILabel>().text = gas.ToString();
                }
                if (dark > 0) {
                    this.darkGo.GetComponentInChildren<UILabel>().text = dark.ToString();
                }
                // Lays the grid out again because the shown cost entries change with each unit.
                this.grid.Reposition();
            }
        }
    }
}
