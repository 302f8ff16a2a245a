/*
 * Lists every unit type trained by the building whose uid is stored in ArmyModel.CurBuildingUid,
 * and shows whether that building is researching an upgrade. That uid is the shared state: the
 * next and previous buttons write a neighbouring building's uid into it and rerun Enable, which
 * reads it back. The neighbours come from GetBuildingKeyList, which walks three building types in
 * a fixed order and keeps those that resolve to a uid. List items are bound through
 * ViewTool.BindData2Childs, and ARMY_UP_GRADE notifications rerun Enable.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
    /// <summary>
    /// 兵种升级面板
    /// </summary>
    public class ArmyUpGradePanel : GamePanel
    {
        List<ArmyInfo> armys;

        GameObject grid;

        UILabel titleLabel;

        UILabel noSelectLabel;

        GameObject UpGradeningGo;

        IBuildingData curBuilding;

        /// <summary>
        /// Fixed order of building types used for paging. The next and previous buttons move
        /// through the buildings in this order.
        /// </summary>
        readonly string[] buildingTypes = new string[3] { "b1007", "b1013", "b1012" };

        GameObject nextBtn;

        GameObject preBtn;

        protected override void OnStart()
        {
            var res = AssetManager.GetAsset("UI/Panels/Army/ArmyUpGradePanel");
            var thisPanel = AssetManager.Clone(res);
            GameObjectUtil.AddChildToParent(this.gameObject, thisPanel, eView);
            grid = GameObjectUtil.GetChild(thisPanel, "Grid");
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(thisPanel, "CloseBtn").onClick, close);
            nextBtn = GameObjectUtil.GetChild(thisPanel, "NextBtn");
            preBtn = GameObjectUtil.GetChild(thisPanel, "PreBtn");
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(thisPanel, "NextBtn").onClick, showNextBuilding);
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(thisPanel, "PreBtn").onClick, showPreBuilding);
            titleLabel = GameObjectUtil.GetChild<UILabel>(thisPanel, "Title/Name");
            noSelectLabel = GameObjectUtil.GetChild<UILabel>(thisPanel, "NoCurResearch");
            UpGradeningGo = GameObjectUtil.GetChild(thisPanel, "CurResearchItem");
            AddNotify(new NotifyEntry { Name = ArmyConst.ARMY_UP_GRADE, Handler = UpdateView });
        }

        protected override void Enable(params object[] openParam)
        {
            curBuilding = Singleton<BuildingModel>.Instance.GetBuildingByUid(Singleton<ArmyModel>.Instance.CurBuildingUid);
            if (curBuilding == null)
            {
                return;
            }
            armys = new List<ArmyInfo>();
            List<string> allArmys = SoldierBuildInfo.GetSoldierIds(curBuilding.Type);
            foreach (string item in allArmys)
            {
                ArmyInfo info = Singleton<ArmyModel>.Instance.GetArmyByType(item);
                if (info == null)
                {
                    info = new ArmyInfo { Type = item, Level = 0 };
                }
                // Unlike the unlock panel, level-0 units are kept here, so locked types also
                // appear.
                armys.Add(info);
            }
            show();
        }

        protected override void Disable()
        {

        }

        #region handler
        void close()
        {
            Singleton<ViewMgr>.Instance.Close(eView);
            AudioManager.PlaySecondLevelBtnAudio();

            Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
        }

        void show()
        {
            showTitle();
            showArmyList();
            showUpGradeStatus();
            showBtn();
        }

        void showTitle()
        {
            titleLabel.text = BuildingInfo.GetName(curBuilding.ID);
        }

        void showUpGradeStatus()
        {
            noSelectLabel.gameObject.SetActive(false);
            if (armys.Count == 0)
            {
                noSelectLabel.gameObject.SetActive(true);
                UpGradeningGo.SetActive(false);
                noSelectLabel.text = "没有任何兵种，请训练兵种";
                return;
            }
            // Unlike the unlock panel's check, this uses only the remaining research time, through
            // isUpGrading.
            if (!isUpGrading())
            {
                noSelectLabel.gameObject.SetActive(true);
                UpGradeningGo.SetActive(false);
                noSelectLabel.text = "请选择研究兵种";
                return;
            }
            noSelectLabel.gameObject.SetActive(false);
            UpGradeningGo.SetActive(true);
            foreach (ArmyInfo item in armys)
            {
                if (item.Type == curBuilding.ResearchTarget)
                {
                    ArmyUpGradingC c = NGUITools.AddMissingComponent<ArmyUpGradingC>(UpGradeningGo);
                    c.ArmyInfo = item;
                    break;
                }
            }
        }

        bool isUpGrading()
        {
            // Only the remaining time decides the state. Any positive value shows the research
            // item.
            return curBuilding.ResearchRemainTime > 0;
        }

        void showArmyList()
        {
            // Passes the whole list. BindDataHandler then receives one child and one ArmyInfo per
            // entry.
            ViewTool.BindData2Childs(grid, null, armys.ToArray(), BindDataHandler);
        }

        void BindDataHandler(GameObject prefab, object data)
        {
            ArmyUpgradeItmC c = NGUITools.AddMissingComponent<ArmyUpgradeItmC>(prefab);
            c.ArmyInfo = data as ArmyInfo;
        }
        #endregion

        public void UpdateView(int notity, object arg)
        {
            Enable();
        }

        List<string> GetBuildingKeyList()
        {
            List<string> keyList = new List<string>();
            foreach (var sid in buildingTypes)
            {
                // Types without a uid are skipped. For example, if only the first and third types
                // are built, the list has two entries and the indices shift to match.
                string uid = Singleton<ArmyModel>.Instance.GetBuildUidFromType(sid);
                if (uid != null)
                {
                    keyList.Add(uid);
                }
            }
            return keyList;
        }

        void showNextBuilding()
        {
            var keyList = GetBuildingKeyList();
            // Depends on showBtn hiding this button on the last building of the list.
            Singleton<ArmyModel>.Instance.CurBuildingUid = keyList[curIndex() + 1]; 
            Enable();
        }

        void showPreBuilding()
        {
            var keyList = GetBuildingKeyList();
            Singleton<ArmyModel>.Instance.CurBuildingUid = keyList[curIndex() - 1]; 
            Enable();
        }

        int curIndex()
        {
            // Returns the position of the current building's uid, or keyList.Count when the uid is
            // not in the list.
            int index = 0;
            var keyList = GetBuildingKeyList();
            for (; index < keyList.Count; index++)
            {
                if (curBuilding.UID == keyList[index])
                {
                    return index;
                }
            }
            return index;
        }

        void showBtn()
        {
            var cI = curIndex();
            var max = GetBuildingKeyList().Count;
            // With three buildings, index 0 shows only Next, index 2 shows only Prev, and index 1
            // shows both. A building not in the list gives index Count, which hides Next.
            nextBtn.SetActive(cI < max - 1);
            preBtn.SetActive(cI > 0);
        }
    }
}
