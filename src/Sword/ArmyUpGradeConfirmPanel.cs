/*
 * Confirmation screen for raising one unit type to its next level. Enable takes the ArmyInfo
 * passed as the first open parameter, looks up the building of that unit's BuildingType, and show
 * fills in the title, resource costs, attribute comparison and model component. The upgrade button
 * checks the cost. If UtilMath.GetGoldByRes returns a positive amount, a shortage dialog opens,
 * and its OnPay callback sends the request with that gold amount once the player's gold covers it.
 * Otherwise the request goes out with 0 gold. Closing returns to ArmyUpGradePanel, and
 * ARMY_UP_GRADE notifications redraw the panel while a unit is set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
    public class ArmyUpGradeConfirmPanel : GamePanel
    {
        UILabel titleLabel;

        UILabel timeLabel;//时间

        UILabel conditionLabel;

        UILabel hpLabel;

        UILabel attackLabel;

        UILabel priceLabel;

        UILabel militaryExpenditureLabel;

        UIGrid grid;

        GameObject mineralGo;

        GameObject gasGo;

        GameObject darkGo;

        SoldierModelC modelC;


        ArmyInfo armyInfo;

        IBuildingData build;


        protected override void OnStart()
        {
            var res = AssetManager.GetAsset("UI/Panels/Army/ArmyUpGradeConfirmPanel");
            var thisPanel = AssetManager.Clone(res);
            GameObjectUtil.AddChildToParent(this.gameObject, thisPanel, eView);

            GameObjectUtil.AddClickListener(GameObjectUtil.GetChild<UIButton>(thisPanel, "CloseBtn"), close);
            titleLabel = GameObjectUtil.GetChild<UILabel>(thisPanel, "Title/SoldierName");

            militaryExpenditureLabel = GameObjectUtil.GetChild<UILabel>(thisPanel, "Contents/junfei/Junfei_shuzhi");
            conditionLabel = GameObjectUtil.GetChild<UILabel>(thisPanel, "shuju/Labels_1/Label_2");
            timeLabel = GameObjectUtil.GetChild<UILabel>(thisPanel, "shuju/Labels_2/Label_2");
            hpLabel = GameObjectUtil.GetChild<UILabel>(thisPanel, "shuju/Labels_3/Label_2");
            attackLabel = GameObjectUtil.GetChild<UILabel>(thisPanel, "shuju/Labels_4/Label_2");
            priceLabel = GameObjectUtil.GetChild<UILabel>(thisPanel, "shuju/Labels_5/Label_2");

            grid = GameObjectUtil.GetChild<UIGrid>(thisPanel, "Contents/Res");
            mineralGo = GameObjectUtil.GetChild(thisPanel, "Contents/Res/Mineral");
            gasGo = GameObjectUtil.GetChild(thisPanel, "Contents/Res/Gas");
            darkGo = GameObjectUtil.GetChild(thisPanel, "Contents/Res/Dark");

            modelC = NGUITools.AddMissingComponent<SoldierModelC>(GameObjectUtil.GetChild(thisPanel, "Soldier"));

            EventDelegate.Add(GameObjectUtil.GetChild <UIButton>(thisPanel, "shengji_Button").onClick, upGrade);
            AddNotify(new NotifyEntry { Name = ArmyConst.ARMY_UP_GRADE, Handler = UpdateView });
        }

        protected override void Enable(params object[] openParam)
        {
            Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
            BuildingMenu.Close();

            // Callers must pass an ArmyInfo as the first parameter, because the building lookup on
            // the next line reads its BuildingType.
            armyInfo = openParam[0] as ArmyInfo;
            build = Singleton<BuildingModel>.Instance.GetSingleBuildingByType(armyInfo.BuildingType);
            show();
        }

        protected override void Disable()
        {

        }

        #region handlers

        void close(object obj = null)
        {
            Singleton<ViewMgr>.Instance.Close(eView);
            // Closes the main info view that Enable opened before going back to the upgrade list.
            Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
            Singleton<ViewMgr>.Instance.Open<ArmyUpGradePanel>();
        }

        void show()
        {
            // show does nothing until both the unit and its building are known, so earlier text
            // stays in place.
            if (build == null || armyInfo == null)
            {
                return;
            }
            showTitle();
            showPrice();
            showCostRes();
            showAttrList();
            modelC.SoldierType = armyInfo.Type;
        }

        void showTitle()
        {
            titleLabel.text = "[84d8f7]将" + armyInfo.Name + "研究至" + armyInfo.NextLevel + "级";
        }

        void showPrice()
        {
        }

        void showCostRes()
        {
            int mineral = armyInfo.UpGradeCostMineral; ;
            int gas = armyInfo.UpGradeCostGas; ;
            int dark = armyInfo.UpGradeCostDark; ;
            // Each resource row appears only for a positive cost. For example, mineral 500, gas 0
            // and dark 0 leave only the mineral row.
            mineralGo.SetActive(mineral > 0);
            gasGo.SetActive(gas > 0);
            darkGo.SetActive(dark > 0);

            if (mineral > 0) mineralGo.GetComponentInChildren<UILabel>().text = mineral.ToString();
            if (gas > 0) gasGo.GetComponentInChildren<UILabel>().text = gas.ToString();
            if (dark > 0) darkGo.GetComponentInChildren<UILabel>().text = dark.ToString();

            // Repositions the grid so the visible rows close the gaps left by hidden ones.
            grid.Reposition();
        }

        void showAttrList()
        {
            // Shows the building name, then the required building level and the level character.
            conditionLabel.text = build.Name + armyInfo.UpGradeNeedBuildingLevel + "级";
            timeLabel.text = UtilMath.FormatCdTime(armyInfo.NeedUpGradeTime);
            hpLabel.text = getArrt("hp");
            // Air damage is shown only when it is strictly higher. Equal values fall back to
            // ground damage.
            string attackType = armyInfo.AirAttack > armyInfo.GroundAttack ? "air_damage" : "ground_damage";
            attackLabel.text = getArrt(attackType);
            int[] cost = armyInfo.NeedTrainCost;
            int price = 0;
            // The price is the largest entry of NeedTrainCost. For example, {50, 0, 20} gives 50,
            // and an empty array gives 0.
            foreach (int item in cost)
            {
                price = System.Math.Max(price, item);
            }
            priceLabel.text = price.ToString();
        }

        void upGrade()
        {
            if (checkAndShowResAlertDialog())
            {
                // The panel closes before the request with zero gold is sent.
                close();
                ArmyController.ReqBeginUpGrade(build.UID, armyInfo.Type, 0);
            }
        }

        bool checkAndShowResAlertDialog()
        {
            List<int> costRes = armyInfo.UpGradeCost;
            int needGold = UtilMath.GetGoldByRes(costRes.ToArray());
            if (needGold > 0)
            {
                // Returning false stops upGrade. The request is then sent only from OnPay, if the
                // dialog is confirmed.
                AlertDialog.ShowLessRes(OnPay, costRes.ToArray(), "ArmyUpGradeConfirmPanel");
                return false;
            }
            return true;
        }

        void OnGotoGoldenCompass(bool isSure, object args)
        {
            if (isSure)
            {
                Singleton<ViewMgr>.Instance.Close(eView);
                GoldenCompass.Open();
            }
        }

        void OnPay(bool isSure, object args)
        {
            if (isSure)
            {
                List<int> costRes = armyInfo.UpGradeCost;
                // The gold amount is worked out again on confirmation and compared with the
                // player's current gold. If the player is short, another dialog opens and this
                // panel stays open.
                int needGold = UtilMath.GetGoldByRes(costRes.ToArray());
                if (needGold > Singleton<RoleModel>.Instance.RoleInfo.Gold)
                {
                    AlertDialog.ShowLessGold(needGold);
                    return;
                }
                ArmyController.ReqBeginUpGrade(build.UID, armyInfo.Type, needGold);
                close();
            }
        }

        string getArrt(string attr)
        {
            // Reads the attribute for the current level id and the next level id and parses both
            // as integers. Only a positive difference is appended, in NGUI green markup. For
            // example, 100 and 120 give "100[00ff00]+20[-]", while 100 and 100 give "100".
            int cur = int.Parse(armyInfo.Attr(armyInfo.Id, attr).ToString());
            int next = int.Parse(armyInfo.Attr(armyInfo.NextLevelId, attr).ToString()) - cur;
            return cur + (next > 0 ? "[00ff00]+" + next + "[-]" : string.Empty);
        }
        #endregion

        public void UpdateView(int notifyName, object args)
        {
            if (armyInfo != null)
            {
                show();
            }
        }
    }
}
