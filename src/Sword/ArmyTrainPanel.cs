/*
 * Drives a training panel for one troop building at a time: it loads the panel prefab, wires its
 * buttons and fills it from the ArmyModel and BuildingModel singletons. Enable reads ArmyModel's
 * CurBuildingUid to pick the building and its training info, then either repaints everything
 * through show or refreshes only the parts that change. The next and previous buttons step through
 * the built buildings of the types in buildingTypes by rewriting CurBuildingUid and calling Enable
 * again. A TRAINING_LIST notification re-reads the training queue and refreshes the queue view and
 * population counts.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Sword
{
    public class ArmyTrainPanel : GamePanel
    { 
        /// <summary>
        /// Building types the panel can page through; the array order sets the order of the next
        /// and previous buttons.
        /// </summary>
        string[] buildingTypes = new string[]{
        "b1007","b1013","b1012"};

        GameObject grid;
        UILabel titleLabel;
        UILabel noSelectLabel;
        UILabel numLabel;
        UILabel num1Label;
       
        GameObject CurTrainGo;

        GameObject nextBtn;
        GameObject preBtn;

        /// <summary>
        /// Building shown now; set in Enable and read by almost every show method, so those must
        /// not run before Enable has set it.
        /// </summary>
        IBuildingData curBuilding;
        /// <summary>
        /// Training queue of curBuilding; null or empty means nothing is in training.
        /// </summary>
        TrainInfo _trainInfo;

        UIButton warehouseBtn;
        /// <summary>
        /// Population capacity of curBuilding, cached in Enable and used as the limit in showNum.
        /// </summary>
        int maxPop;
        /// <summary>
        /// Builds the view once: clones the prefab under this panel, caches the child widgets and
        /// registers click handlers and the queue notification.
        /// </summary>
        protected override void OnStart()
        {
            Object p = AssetManager.GetAsset("UI/Panels/Army/ArmyTrainPanel", true, null);
            GameObject go = AssetManager.Clone(p);
            GameObjectUtil.AddChildToParent(gameObject, go, eView);
            grid = GameObjectUtil.GetChild(go, "Grid");
            GameObjectUtil.AddClickListener(GameObjectUtil.GetChild<UIButton>(go, "CloseBtn"), close);

            nextBtn = GameObjectUtil.GetChild(go, "NextBtn");
            preBtn = GameObjectUtil.GetChild(go, "PreBtn");


            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(go, "NextBtn").onClick, showNextBuilding);
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(go, "PreBtn").onClick, showPreBuilding);

            titleLabel = GameObjectUtil.GetChild<UILabel>(go, "Title/Name");
            numLabel = GameObjectUtil.GetChild<UILabel>(go, "Population/Num");
            num1Label = GameObjectUtil.GetChild<UILabel>(go, "Population/Num1");
            noSelectLabel = GameObjectUtil.GetChild<UILabel>(go, "NoCurResearch");
            CurTrainGo = GameObjectUtil.GetChild(go, "CurTrain");
            warehouseBtn = GameObjectUtil.GetChild<UIButton>(go,"Population/WarehouseBtn");
            EventDelegate.Add(warehouseBtn.onClick, openArmyWarehouse);

            AddNotify(new NotifyEntry
            {
                Name = ArmyConst.TRAINING_LIST,
                Handler = UpdateView
            });
        }
        protected override void Enable(params object[] openParam)
        {
            // If the building in CurBuildingUid has no logic object, the panel keeps whatever it
            // showed before.
            if (CityBuildingCtrl.GetBuildingLogicByUid(Singleton<ArmyModel>.Instance.CurBuildingUid) == null)
            {
                return;
            }
            curBuilding = Singleton<BuildingModel>.Instance.GetBuildingByUid(Singleton<ArmyModel>.Instance.CurBuildingUid);
            this.maxPop = curBuilding.GetCapacity(CapacityType.CT_ArmyPopulation);
            TrainInfo trainInfo =  Singleton<ArmyModel>.Instance.GetTrainInfo(curBuilding.UID);
            // The object casts make this a reference check: the same TrainInfo instance means the
            // same building, so the title and page buttons are left as they are.
            if (null != _trainInfo && (object)trainInfo == (object)_trainInfo)
            {
                showUpGradeStatus();
                showNum();
                showArmyList();
            }
            else
            {
                _trainInfo = trainInfo;
                show();

            }
           
        }

        protected override void Disable()
        {
            
        }

        /// <summary>
        ///  点击了关闭按钮
        /// </summary>
        void close(object obj=null)
        {
            Singleton<ViewMgr>.Instance.Close(eView);
            AudioManager.PlaySecondLevelBtnAudio();
            Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
            // During the newbie guide the selected building is also deselected and the base hidden
            // when the panel closes.
            if (Singleton<GuideModel>.Instance.StateGuide == GuideModel.NewbieState.Running)
            {
                //点击新手引导
                CityBuildingCtrl.Instance.SelectedBuilding.Deselect();
                CityBuildingCtrl.Instance.HideBase();
            }

        }
        /// <summary>
        /// 显示整个界面
        /// </summary>
        void show()
        {
            // Full repaint, used when the building changes; showBtn must run after curBuilding is
            // set because curIndex compares against its UID.
            showTitle();
            showArmyList();
            showUpGradeStatus();
            showNum();
            showBtn();
        }



        void showTitle()
        {
            titleLabel.text = curBuilding.Name;
        }

        //当前训练面板
        void showUpGradeStatus()
        {
            // The empty-queue label is hidden first and shown again only when the queue is null or
            // empty.
            noSelectLabel.gameObject.SetActive(false);
            if (_trainInfo == null||_trainInfo.TrainItemList.Count == 0)
            {
                noSelectLabel.gameObject.SetActive(true);
                CurTrainGo.SetActive(false);
                noSelectLabel.text = "请选择训练兵种";
            }
            else
            {                
                CurTrainGo.SetActive(true);
                // AddMissingComponent reuses the component on later calls, so the queue view is
                // just given the new TrainInfo.
                ArmyTrianingC c = CurTrainGo.AddMissingComponent<ArmyTrianingC>();
                c.TrainInfo = _trainInfo;
            }

        }

        void showNum()
        {
            // Counts troops already housed plus troops still queued; for example 40 housed plus a
            // queue of 5 units of population 2 gives 50, which against a maxPop of 50 is drawn red
            // as "50/50".
            int num=curBuildingPopulation()+curTrainPopulation();
            if (num>=maxPop)
            {
                // The bracketed hex codes are NGUI colour tags, red when full and green below the
                // limit.
                num1Label.text = string.Format("[ff0000]{0}[-]/{1}",num ,maxPop);
            }
            else
            {
                num1Label.text = string.Format("[00ff00]{0}[-]/{1}", num, maxPop);
            }

            numLabel.text = Singleton<ArmyModel>.Instance.GetMaxFightPopulationCapacity().ToString();
        }


        /// <summary>
        /// 正在训练
        /// </summary>
        /// <returns></returns>
        bool isTaining()
        {
            return _trainInfo != null && _trainInfo.TrainItemList.Count > 0;
        }


        void showArmyList()
        {
            List<ArmyInfo> rs = new List<ArmyInfo>();
            // One entry per soldier type this building trains; types the player lacks get a level
            // 0 ArmyInfo so every type still gets a slot in the grid.
            List<string> armyIds = SoldierBuildInfo.GetSoldierIds(curBuilding.Type);
            foreach (string id in armyIds)
            {
                ArmyInfo info=Singleton<ArmyModel>.Instance.GetArmyByType(id);
                if (info==null)
                {
                    info = new ArmyInfo() { Type = id,Level=0 };                    
                }
                rs.Add(info);
            }
            // Binds the array to the grid's children, calling BindDataHandler for each child and
            // its ArmyInfo.
            ViewTool.BindData2Childs(grid, null, rs.ToArray(), BindDataHandler);
        }


        void BindDataHandler(GameObject prefab, object data)
        {
            ArmyTrainItmC c = prefab.AddMissingComponent<ArmyTrainItmC>();
            c.ArmyInfo = data as ArmyInfo;
        }



        /// <summary>
        ///  刷新训练队列
        /// </summary>
        /// <param name="arg"></param>
        public void UpdateView(int notity, object arg)
        {
            // Re-reads by CurBuildingUid rather than keeping the old object, so a replaced queue
            // object is picked up.
            _trainInfo = Singleton<ArmyModel>.Instance.GetTrainInfo(Singleton<ArmyModel>.Instance.CurBuildingUid);
            showUpGradeStatus();
            showNum();
        }


        void OnGotoShop(bool isSure, object args)
        {
            // Dialog callback: the panel closes and the resource shop opens only when the player
            // confirms.
            if (isSure)
            {
                Singleton<ViewMgr>.Instance.Close(eView);
                Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.CashShop_OpenResShop);
            }
        }

        void OnGotoGoldenCompass(bool isSure, object args)
        {
            if(isSure){
                Singleton<ViewMgr>.Instance.Close(eView);
                GoldenCompass.Open();
            }
        }


        private int curBuildingPopulation()
        {
            return Singleton<ArmyModel>.Instance.GetCurPopulationByBuildType(curBuilding.Type);
        }

        int curTrainPopulation()
        {
            int num = 0;
            if (_trainInfo == null)
            {
                return 0;
            }
            foreach (TrainItem item in _trainInfo.TrainItemList)
            {
                // Each queue item adds its count times the per-unit population of its army type.
                num += item.Num * item.ArmyInfo.Population;
            }
            return num;
        }

        /// <summary>
        /// UIDs of the buildings that exist for the listed types; types with no building are
        /// skipped, so the list can be shorter than buildingTypes.
        /// </summary>
        List<string> GetBuildingKeyList()
        {
            List<string> buildIds=new List<string>();
            foreach (string type in buildingTypes)
            {
                string uid=Singleton<ArmyModel>.Instance.GetBuildUidFromType(type);
                //注意此时兵营还没有建立每次都不同，应使用类型来开启
                if (uid!=null)
                {
                    buildIds.Add(uid);
                }
            }
            return buildIds;
        }

        void showNextBuilding()
        {
            List<string> buildIds = GetBuildingKeyList();
            // Moves one step along the built-building list and reruns Enable, which sees a new
            // TrainInfo and repaints the whole panel.
            Singleton<ArmyModel>.Instance.CurBuildingUid = buildIds[curIndex() + 1];
            Enable();
        }
        void showPreBuilding()
        {
            List<string> buildIds = GetBuildingKeyList();
            Singleton<ArmyModel>.Instance.CurBuildingUid = buildIds[curIndex() - 1];
            Enable();
        }


        /// <summary>
        /// Position of curBuilding in the built-building list; if it is not found the loop ends and
        /// the list count is returned.
        /// </summary>
        int curIndex()
        {
            int index = 0;
            List<string> buildIds = GetBuildingKeyList();
            for (; index < buildIds.Count; index++)
            {
                if (curBuilding.UID == buildIds[index])
                {
                    return index;
                }
            }
            // Here index equals buildIds.Count, one past the last valid position.
            return index;
        }

        void showBtn()
        {
            int curInd = curIndex();
            int maxInd = GetBuildingKeyList().Count;
            // With three built buildings and the current one at 0, only next shows; at 2, only
            // previous; at 1, both.
            nextBtn.SetActive(curInd < maxInd - 1);
            preBtn.SetActive(curInd > 0);
        }
        void openArmyWarehouse()
        {
            // This panel closes before the warehouse panel opens.
            Singleton<ViewMgr>.Instance.Close(eView);
            Singleton<ViewMgr>.Instance.Open<ArmyWarehousePanel>(eView);
        }
        
        
        
    }
}
