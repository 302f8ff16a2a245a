/*
 * Sets up a scripted fight with no attacker data. Start clears leftover buildings and defense
 * soldiers, creates the fight controller and hands it this fight. Init sets the newbie-fight flag,
 * enables auto AI and switches the static loading displays. The defense side loads buildings from
 * a JSON config, and StartFight adds the CGPlayer module. Each soldier death or building
 * destruction re-checks the result; once no building and no defense soldier has hp above zero, the
 * fight ends and CG_FIGHT_END is dispatched for CGPlayer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
    public class NewbieFightCG : FightLogic
    {
        public static void Start()
        {
            FBManager.Instance().fightBuildingMap.Clear();
            SoldierUtil.defenseSoldierMap.Clear();

            var fightCtrl = FightCtrl.InitInstance();

            var fight = new NewbieFightCG();
            fight.Init(null, null);

            fightCtrl.Init(fight);
        }

        public override void Init(object attackData, object defenseData)
        {
            GuideModel.Instance.IsInNewbieFight = true;

            FightCtrl.instance.isAutoAI = true;
            FightModel.Instance.unitState = UnitState.StateStart;

            base.Init(attackData, defenseData);

            StaticShowLoading.ShowStatic(staticType.pveScene, true);
			StaticShowLoading.ShowStatic(staticType.mainScene, false);

		}

        public override void InitUI()
        {
        }

        public override void HeartBeatTemplate()
        {
        }

        public override void InitFightSync()
        {
        }

        public override void StartFight()
        {
            base.StartFight();

            ModuleManager.AddModule<CGPlayer>();
        }

        public override void InitAttack(object attackData)
        {

        }

        public override void InitDefense(object dataObj)
        {
            LoadBuilding();
        }

        /// <summary>
        /// Returns as soon as any building or defense soldier has hp above zero. Empty maps pass
        /// both loops, so a fight with no buildings and no defense soldiers ends on the first
        /// check.
        /// </summary>
        protected override void CheckResult()
        {
            foreach (var item in FBManager.Instance().fightBuildingMap)
            {
                if (item.Value.Hp > 0)
                {
                    return;
                }
            }

            foreach (var item in SoldierUtil.defenseSoldierMap)
            {
                if (item.Value.Hp > 0)
                {
                    return;
                }
            }

            EndFight();
        }

        protected override void OnSoldierDead(Soldier soldier)
        {
            CheckResult();

        }

        protected override void OnBuildingDestroy(FightBuilding fightBuilding)
        {
            base.OnBuildingDestroy(fightBuilding);

            CheckResult();
        }

        void EndFight()
        {
            Debug.LogError("===========cg end");
            
            // The base end runs before the notification, so CGPlayer's cleanup follows the fight's
            // end.
            base.EndFight(null);

			GlobalDispatcher.Instance.Dispatch(global::Sword.CGPlayer.Notify.CG_FIGHT_END);
        }

        void LoadBuilding()
        {
            // Expects a "building" list whose entries are lists; the second element of each holds
            // "coordinate" as [x, y], "type" and "level".
            var textAsset = AssetManager.GetAsset("Config/nfcg_building.txt", true, null) as TextAsset;
            var config = MiniJSON.Json.Deserialize(textAsset.text) as Dictionary<string, object>;
            var buildings = config["building"] as List<object>;

            int i = 0;
            foreach (List<object> building in buildings)
            {
                var info = building[1] as Dictionary<string, object>;
                var coordinate = info["coordinate"] as List<object>;
                string type = info["type"].ToString();
                int level = Util.ToInt(info["level"]);

                // Buildings get ids "0", "1", "2" and so on, in config order.
                AddDefenseBuilding((i++).ToString(), type, level, new Int2(Util.ToInt(coordinate[0]), Util.ToInt(coordinate[1])));
            }
        }
    }
}
