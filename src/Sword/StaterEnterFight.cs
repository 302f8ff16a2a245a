/*
 * Queues the steps for entering a fight and starts them. The first step ends the main-scene
 * animation, shows loading and clears the main scene, and the next destroys every existing soldier
 * object. Defence buildings and defence soldiers are then built from the fight logic's data lists,
 * each registered with the fight logic for replay. Later steps initialise the fight UI, army
 * selection and radar before StartFight, close loading with the fight music, and play the camera
 * intro effect.
 */
using System;
using System.Collections.Generic;

using Sword;
using UnityEngine;

namespace Sword
{
    class StaterEnterFight
    {
        public static void Start()
        {
            UtilLog.LogNormal("enter fight");
            SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(() =>
            {
                StaticShowLoading.EndMainSceneAnimation();
                Loading.BeginShow(Loading.LoadingType.AutoProgress);
                Main.ClearSceneMain(true);
            });

            SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(() =>
            {
                // Each soldier's GameObject is destroyed before SoldierUtil.Clear empties the map,
                // so no soldier from the previous scene stays in it; null entries are skipped.
                foreach (KeyValuePair<int, Soldier> pair in SoldierUtil.soldierMap)
                {
                    int id = pair.Key;
                    Soldier s = pair.Value;
                    if (s != null)
                    {
                        UnityEngine.Object.Destroy(s.gameObject);
                    }
                }
                SoldierUtil.Clear();

                //init data
                foreach (DefenseBuildingData td in FightCtrl.instance.fightLogic.defBldDataList)
                {
                    Int2 coor = td.coor;
                    // Buildings whose id contains this substring are neither created nor added for
                    // replay.
                    if (td.id.Contains("b3004_"))
                    {
                        continue;
                    }
                    FightBuilding ft = FBManager.Instance().NewFightBuilding(td.id, td.type, td.level, coor.x, coor.y);
                    FightCtrl.JustShowBEffect(ft);
                    // Only buildings of this BldType start the farmer logic.
                    if (ft.BldType == "b1001")
                    {
                        FarmerCrystal.StartFightFarmer(ft);
                    }
                    FightCtrl.instance.fightLogic.AddFbForReplay(ft);
                }
            });

            SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(() =>
            {
                //创建防守方部队
                foreach (DefenseSoldierData sd in FightCtrl.instance.fightLogic.defSoldierDataList)
                {
                    Soldier cur = SoldierUtil.NewDefenseSoldier(sd.id, sd.type, sd.level, sd.hp, sd.worldPos, sd.aiState);
                    cur.ShowSelection(true, SoldierSelectColor.Defense);
                    FightCtrl.instance.fightLogic.AddSoldierForReplay(cur);

                    //隐藏战斗中部队状态
                    if (NewbieGuide.NewbieGuideCtrl.IsRunningGuide())
                    {
                        // While the newbie guide runs, each defence soldier's command state icon
                        // is hidden.
                        cur.ShowCommandStateIcon(false);
                    }
                }
            });

            SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(() =>
            {
                FightCtrl.instance.fightLogic.InitUI();
                SelectArmy.Init();


                if (Singleton<GuideModel>.Instance.IsInNewbieFight)
                {
                    // A newbie fight uses a fixed radar size and position; other fights take them
                    // from the fight logic.
                    FightRadar.InitInstance(55, 35.5f, 0.1f, 37.4f);
                }
                else
                {
                    FightRadar.InitInstance(FightCtrl.instance.fightLogic.GetRadarSize(), FightCtrl.instance.fightLogic.GetRadarPos().x, FightCtrl.instance.fightLogic.GetRadarPos().y, FightCtrl.instance.fightLogic.GetRadarPos().z);
                }
                // StartFight is called only after the UI, army selection and radar have been set
                // up in this same step.
                FightCtrl.instance.fightLogic.StartFight();
            });

            SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(() =>
            {
                Loading.EndShow();
                FightCtrl.instance.fightLogic.PlayFightSceneBg();
            });

            SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(() =>
            {
                FightCtrl.instance.fightLogic.PlayCameraInitEffect();
            });

            SingletonMonoBehaviour<TaskManager>.Instance.StartTask();
        }
    }
}
