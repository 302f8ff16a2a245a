/*
 * Shows a scripted battle result screen. On enable, it packs the configured loot, win flag,
 * destroy percentage and one dead soldier entry into a PvpBattleResult bean and shows it. It then
 * routes the result screen's return buttons to the fight exit handlers. OnTapBack clears the
 * screen and swaps the Active and UnActive groups.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace NewbieGuide
{
    public class NGShowResult : MonoBehaviour
    {
        public int robCash;
        public int robMine;
        public int jungong;

        public GameObject[] Active;
        public GameObject[] UnActive;

        public bool isWin = true;
        public int destroyPercent = 100;
        /// <summary>
        /// The format is a type, a comma and a count, and only the first pair is read.
        /// </summary>
        public string dead = "s001,5";

        void OnEnable()
        {
            Dictionary<string, object> kv = new Dictionary<string, object>();

            string[] soldierinfo = dead.Split(',');
            // Convert.ToInt32 throws if the count part is not an integer, and a value with no
            // comma makes index 1 out of range.
            int amount = Convert.ToInt32(soldierinfo[1]);

            kv.Add(soldierinfo[0], amount);

            ArrayList deathUnits = DeployMap2ArrayList(kv);
            // Battle time is always reported as zero.
            float time = 0f;

            PvpBattleResult.BattleResultBean param = new PvpBattleResult.BattleResultBean(isWin, destroyPercent, robCash, 0, robMine, jungong, time, deathUnits, 0, 0, null);
            PvpBattleResult.ShowResult(param);

            PvpBattleResult.ClickReturnCallBack = FightCtrl.StaticExitFight;
            PvpBattleResult.ClickHomeAndRunCallBack = FightCtrl.StaticExitFightAndRun;
        }

        void OnTapBack(GameObject go)
        {
            PvpBattleResult.Clear();

            for (var i = 0; i < Active.Length; i++)
            {
                Active[i].SetActive(true);
            }
            for (var i = 0; i < UnActive.Length; i++)
            {
                UnActive[i].SetActive(false);
            }

        }


        /// <summary>
        /// Turns each entry into a Hashtable with icon set to the soldier id, level fixed at 1 and
        /// the count; for example, s001 with 5 yields one entry {icon s001, level 1, count 5}.
        /// </summary>
        protected ArrayList DeployMap2ArrayList(Dictionary<string, object> deployMap)
        {
            ArrayList soldierList = new ArrayList();
            foreach (KeyValuePair<string, object> kv in deployMap)
            {
                string id = kv.Key;
                // The cast unboxes, so each value must be a boxed int, as OnEnable stores it.
                int count = (int)kv.Value;
                int level = 1;

                Hashtable soldier = new Hashtable();
                soldier.Add("icon", id);
                soldier.Add("level", level);
                soldier.Add("count", count);

                soldierList.Add(soldier);
            }
            return soldierList;
        }
    }
}
