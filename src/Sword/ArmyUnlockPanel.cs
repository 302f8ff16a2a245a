/*
 * Builds the list of unit types that are still locked (level 0) for the single building of type
 * "b1014", sorts it by NeedFusionBuildingLevel and shows it in a recycling scroll list beside a
 * status area. OnStart must run first. It clones the panel prefab, caches the status widgets and
 * sets up the wrap content, whose create and init callbacks read the shared armys list. Enable
 * rebuilds armys and calls show, which sets the list size and then picks one of three status
 * displays. Each ARMY_UP_GRADE notification reruns Enable, so units that were just unlocked leave
 * the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
    /// <summary>
    /// 兵种解锁面板
    /// </summary>
    public class ArmyUnlockPanel : GamePanel
    {
        /// <summary>
        /// Locked units in display order, rebuilt by each Enable. onInitItem indexes it directly,
        /// so its count must match the cell count given to the wrap content.
        /// </summary>
        List<ArmyInfo> armys;

        UILabel noSelectLabel;

        GameObject UpGradeningGo;

        IBuildingData building;

        MyUIWrapContent uw;


        protected override void OnStart()
        {
            var res = AssetManager.GetAsset("UI/Panels/Army/ArmyUnlockPanel");
            var thisPanel = AssetManager.Clone(res);
            GameObjectUtil.AddChildToParent(this.gameObject, thisPanel, eView);

            GameObjectUtil.AddClickListener(GameObjectUtil.GetChild<UIButton>(thisPanel, "CloseBtn"), close);
            noSelectLabel = GameObjectUtil.GetChild<UILabel>(thisPanel, "NoCurResearch");
            UpGradeningGo = GameObjectUtil.GetChild(thisPanel, "CurResearchItem");
            AddNotify(new NotifyEntry { Name = ArmyConst.ARMY_UP_GRADE, Handler = UpdateView });

            uw = NGUITools.AddMissingComponent<MyUIWrapContent>(GameObjectUtil.GetChild(thisPanel, "Scroll View/wrap"));
            uw.Set(null, 310, 200, 1, onInitItem, onCreadeItem);
        }

        protected override void Enable(params object[] openParam)
        {
            building = Singleton<BuildingModel>.Instance.GetSingleBuildingByType("b1014");
            if (building == null)
            {
                // Without that building, the previous list and view stay as they were.
                return;
            }
            armys = new List<ArmyInfo>();
            List<string> allArmys = ArmyCategoryInfo.GetArmyCategory();
            foreach (string item in allArmys)
            {
                ArmyInfo info = Singleton<ArmyModel>.Instance.GetArmyByType(item);
                if (info == null)
                {
                    // A unit type that ArmyModel does not know gets a level-0 placeholder, so it
                    // counts as locked and appears in the list.
                    info = new ArmyInfo { Type = item, Level = 0 };
                }
                //兵种等级为0表示没有解锁，放在解锁列表中
                if (info.Level == 0)
                {
                    armys.Add(info);
                }
            }
            Sort();
            show();
        }

        protected override void Disable()
        {

        }

        #region handler
        void close(object obj = null)
        {
            Singleton<ViewMgr>.Instance.Close(eView);
            AudioManager.PlaySecondLevelBtnAudio();

            Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
        }

        void show()
        {
            showArmyList();
            showUpGradeStatus();
        }

        void showUpGradeStatus()
        {
            // Picks one of three states: nothing left to unlock, no research running, or the
            // researched unit shown in the status item.
            if (armys.Count == 0)
            {
                noSelectLabel.gameObject.SetActive(true);
                UpGradeningGo.SetActive(false);
                noSelectLabel.text = "没有任何需要解锁兵种";
                return;
            }
            if (!isUnlocking())
            {
                noSelectLabel.gameObject.SetActive(true);
                UpGradeningGo.SetActive(false);
                noSelectLabel.text = "请选择需要解锁兵种";
                return;
            }
            UpGradeningGo.SetActive(true);
            noSelectLabel.gameObject.SetActive(false);
            foreach (ArmyInfo item in armys)
            {
                // The status item gets data only when the research target is one of the locked
                // units in armys.
                if (item.Type == building.ResearchTarget)
                {
                    ArmyUpGradingC c = NGUITools.AddMissingComponent<ArmyUpGradingC>(UpGradeningGo);
                    c.ArmyInfo = item;
                    break;
                }
            }
        }

        bool isUnlocking()
        {
            // All three fields must be set. An empty target, or a zero start or required time,
            // counts as idle.
            return !string.IsNullOrEmpty(building.ResearchTarget) && building.ResearchStartTime > 0 && building.ResearchRequireTime > 0;
        }

        void showArmyList()
        {
            // Sets only the count. The wrap content then calls onCreadeItem for new cells and
            // onInitItem with each visible index.
            uw.SetCellCount(armys.Count);
        }

        void onInitItem(GameObject prefab, int index)
        {
            ArmyUnlockItmC c = prefab.GetComponent<ArmyUnlockItmC>();
            c.ArmyInfo = armys[index];
        }
        void onCreadeItem(GameObject prefab)
        {
            NGUITools.AddMissingComponent<ArmyUnlockItmC>(prefab);
        }
        #endregion

        /// <summary>
        /// Exchange sort into ascending NeedFusionBuildingLevel. For example, levels 3,1,2 become
        /// 1,3,2 after the first pass and 1,2,3 after the second. Equal levels are never swapped.
        /// </summary>
        void Sort()
        {
            int len = armys.Count;
            for (int n = 0; n < len - 1; n++)
            {
                for (int i = n + 1; i < len; i++)
                {
                    if (armys[n].NeedFusionBuildingLevel > armys[i].NeedFusionBuildingLevel)
                    {
                        ArmyInfo item = armys[n];
                        armys[n] = armys[i];
                        armys[i] = item;
                    }
                }
            }
        }

        public void UpdateView(int notity, object arg)
        {
            // Rebuilds everything from the model instead of patching the existing list.
            Enable();
        }
    }
}
