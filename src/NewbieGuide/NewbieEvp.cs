/*
 * Starts a scripted defense exercise from the current city. On enable, it initializes the main
 * scene, builds a defense snapshot and passes it with NewbieFight.zergSoldierTable to
 * FightCtrl.StartNewbieEvp. The snapshot is a dictionary holding fixed player fields, one entry
 * per building in CityBuildingCtrl.TypedBuildings and one per soldier in SoldierUtil.soldierMap.
 * Whole numbers are stored as long, and the snapshot is also kept in the static defensedata.
 */
using System;
using System.Collections.Generic;
using NewbieGuide;
using UnityEngine;

namespace NewbieGuide
{
    /// <summary>
    /// 启动演习
    /// </summary>
    public class NewbieEvp :MonoBehaviour
    {
        void OnEnable()
        {
            // The scene is initialized before the snapshot, so the snapshot reads the buildings
            // and soldiers that exist after InitSceneMain.
            Main.InitSceneMain();
            StartNewbieEvp();
        }

        /// <summary>
        /// Holds the last snapshot built by GetDefenseData; StartNewbieEvp rebuilds it before each
        /// start.
        /// </summary>
        public static object defensedata = null;
        public static void StartNewbieEvp()
        {
            GetDefenseData();
            FightCtrl.StartNewbieEvp(NewbieFight.zergSoldierTable, defensedata);
        }

        public static void GetDefenseData()
        {
            defensedata = GetEvpDefenseData();
        }

        public static object GetEvpDefenseData()
        {
            // This local shadows the static field of the same name; the result reaches the field
            // only through GetDefenseData.
            Dictionary<string, System.Object> defensedata = new Dictionary<string, System.Object>();

            // UserBasic
            string name = "指挥官";
            // Cash, mine and both capacities are all reported as zero.
            long maxCash = 0;
            long cash = 0;
            long maxMine = 0;
            long mine = 0;

            defensedata["name"] = name;
            defensedata["maxCash"] = maxCash;
            defensedata["cash"] = cash;
            defensedata["maxMine"] = maxMine;
            defensedata["mine"] = mine;

            // buildings
            List<System.Object> buildingList = new List<object>();

            foreach (var type in CityBuildingCtrl.Instance.TypedBuildings.Keys)
            {
                List<BuildingBase> buildings = CityBuildingCtrl.Instance.TypedBuildings[type];
                // An empty type list adds nothing, so types with no buildings leave no trace in
                // buildingList.
                if (buildings.Count > 0)
                {
                    foreach (BuildingBase building in buildings)
                    {
                        Dictionary<string, System.Object> buildingInfo = new Dictionary<string, object>();
                        // Values are widened to long, matching how server numbers are unboxed as
                        // long elsewhere in this guide code.
                        buildingInfo["level"] = (long)building.Level;
                        buildingInfo["type"] = building.Type;
                        List<System.Object> posObject = new List<object>();
                        // Building coordinates are stored unscaled and truncated, so (12, 7)
                        // becomes [12, 7].
                        posObject.Add((long)building.Coordinate.x);
                        posObject.Add((long)building.Coordinate.y);
                        buildingInfo["pos"] = posObject;
                        buildingInfo["id"] = building.UID;

                        buildingList.Add(buildingInfo);
                    }
                }
            }
            defensedata["buildingList"] = buildingList;

            // soldier
            List<System.Object> soldierObjList = new List<object>();
            foreach (int i in SoldierUtil.soldierMap.Keys)
            {
                Soldier soldier = SoldierUtil.soldierMap[i];
                Dictionary<string, System.Object> soldierInfo = new Dictionary<string, object>();
                soldierInfo["level"] = (long)soldier.Level;
                soldierInfo["hp"] = (long)soldier.Hp;
                soldierInfo["type"] = soldier.Type;
                // commandState is stored as its numeric value.
                soldierInfo["state"] = (long)soldier.commandState;
                List<System.Object> posObject = new List<object>();
                // Soldier positions are scaled by 10 and then truncated; for example, (3.25, 4.07)
                // becomes [32, 40].
                posObject.Add((long)(soldier.GetV2Pos().x * 10));
                posObject.Add((long)(soldier.GetV2Pos().y * 10));
                soldierInfo["pos"] = posObject;
                soldierInfo["id"] = soldier.ServerId;

                soldierObjList.Add(soldierInfo);
            }
            defensedata["soldierList"] = soldierObjList;

            return defensedata;
        }
    }
}
