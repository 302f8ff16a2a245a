/*
 * Polls every half second until NewbieFight exists, reports an attacker death, and no attack-side
 * soldiers remain. It then activates toActive, deactivates toUnactive and stops polling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace NewbieGuide
{
    public class NGLoseFightActive : NGBase
    {
        public GameObject toActive;
        public GameObject toUnactive;

        void Start()
        {
            StartCoroutine(CheckWin());
        }

        IEnumerator CheckWin()
        {
            // The checks run in this order and each one fails fast, so a missing NewbieFight never
            // reaches HaveAttDead.
            while (true)
            {
                if (NewbieFight.Instance == null)
                {
                    yield return new WaitForSeconds(0.5f);
                    continue;
                }
                if (!NewbieFight.Instance.HaveAttDead())
                {
                    yield return new WaitForSeconds(0.5f);
                    continue;
                }
                List<Soldier> soldiers = SoldierUtil.GetSoldiersBySide(Side.attackSide);
                if (soldiers.Count > 0)
                {
                    yield return new WaitForSeconds(0.5f);
                    continue;
                }
                UtilUnity.ActiveObject(toActive, true);
                UtilUnity.ActiveObject(toUnactive, false);
                break;
            }
        }
    }
}
