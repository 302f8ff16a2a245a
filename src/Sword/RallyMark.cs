/*
 * Keeps a count/max label on the scene's rally-point sign in step with rally notifications. Init
 * finds the sign, activates it and attaches this component. OnEnable subscribes to four
 * notifications and OnDisable removes the same four. Max and count are static, so their values
 * outlive any single instance.
 */
using UnityEngine;

namespace Sword
{
    class RallyMark : MonoBehaviour
    {
        private UILabel lab;
        private static int max;

        private static int count;

        public static GameObject rallyBuilding = null;
       

        public static void Init()
        {
            GameObject mainScene = GameObject.Find("StaticShow/MainScene");
            rallyBuilding = GameObjectUtil.FindChildByName(mainScene, "guanggaopai_jijiedian");
            if (rallyBuilding != null)
            {
                rallyBuilding.SetActive(true);
                rallyBuilding.AddMissingComponent<RallyMark>();
            }
        }



        void Awake()
        {
            // The label is read through the static rallyBuilding, so Init must have found the sign
            // before this component wakes.
            lab = rallyBuilding.GetChildByName<UILabel>("StretchPanel/gaoshibai_jijiedian/label");
        }

        /// <summary>
        /// The notification decides the data source. For the home mark, max is the building work
        /// population and count is the garrisoned population. For the PVP and visit marks, max
        /// arrives in args and count comes from the defence list or from VisitCtrl.CurPop. Any
        /// other notification just redraws the stored values.
        /// </summary>
        void RefreshRallyMark(int notifyName, object args)
        {
            if (notifyName == RallyConfig.RefreshRallyMark)
            {
                 max = Singleton<BuildingModel>.Instance.GetWorkPopulation(CapacityType.Population);
                 count = Singleton<RallyModel>.Instance.GetPopulationSum(1);
            }
            else if (notifyName == RallyConfig.RefreshRallyMarkPVP)
            {
                max = Util.ToInt(args);
                count = initDefensePop();
            }
            else if (notifyName == RallyConfig.RefreshRallyMarkVisit)
            {
                max = Util.ToInt(args);
                count = VisitCtrl.CurPop;
            }
            update();

        }

        /// <summary>
        /// Recomputes only the count from the live defence soldiers; max keeps its last value.
        /// </summary>
        void UpdateRallyMark(int notifyName, object args)
        {
            count = getDefensePop();
            update();
        }

        public void update()
        {
            if (lab != null)
            {
                lab.text = count + "/" + max;
            }
        }
        /// <summary>
        /// Adds up the population of defence soldiers whose Hp is above zero, so dead soldiers drop
        /// out of the count.
        /// </summary>
        static int getDefensePop()
        {
            int count = 0;
            foreach (Soldier s in SoldierUtil.defenseSoldierMap.Values)
            {
                if (s.Hp > 0)
                    count += s.population;
            }
            return count;
        }

        /// <summary>
        /// Looks up each surviving defender's army type for its population; a type with no ArmyInfo
        /// adds nothing.
        /// </summary>
        static int initDefensePop()
        {
            int count = 0;
            foreach (DefenseSoldierData s in FightCtrl.instance.fightLogic.defSoldierDataList)
            {
                if (s.hp > 0)
                {
                    ArmyInfo info = Singleton<ArmyModel>.Instance.GetArmyByType(s.type);
                    if (info != null)
                    {
                        count += info.Population;
                    }
                }
            }
            return count;
        }

        void OnEnable()
        {
            // Redraws from the stored static values first, so the label shows the last known
            // numbers before any new notification arrives.
            update();
            GlobalDispatcher.Instance.AddListener(RallyConfig.RefreshRallyMark, RefreshRallyMark);
            GlobalDispatcher.Instance.AddListener(RallyConfig.RefreshRallyMarkVisit, RefreshRallyMark);
            GlobalDispatcher.Instance.AddListener(RallyConfig.RefreshRallyMarkPVP, RefreshRallyMark);
            GlobalDispatcher.Instance.AddListener(RallyConfig.UpdateRallyMark, UpdateRallyMark);
        }

        void OnDisable()
        {
            GlobalDispatcher.Instance.RemoveListener(RallyConfig.RefreshRallyMark, RefreshRallyMark);
            GlobalDispatcher.Instance.RemoveListener(RallyConfig.RefreshRallyMarkVisit, RefreshRallyMark);
            GlobalDispatcher.Instance.RemoveListener(RallyConfig.RefreshRallyMarkPVP, RefreshRallyMark);
            GlobalDispatcher.Instance.RemoveListener(RallyConfig.UpdateRallyMark, UpdateRallyMark);
        }
    }
}
