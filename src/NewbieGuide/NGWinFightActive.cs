/*
 * Polls every half second until the newbie fight exists, is not paused and has no defense-side
 * soldiers left. It then activates toActive, deactivates toUnactive and stops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace NewbieGuide
{
    public class NGWinFightActive : NGBase
    {
        public GameObject toActive;
        public GameObject toUnactive;

        void Start()
        {
            StartCoroutine(CheckWin());
        }

        IEnumerator CheckWin()
        {
            // The only exit from the loop is the break after the win; otherwise the coroutine ends
            // only when Unity stops it with the object.
            while (true)
            {
                if (NewbieFight.Instance == null)
                {
                    yield return new WaitForSeconds(0.5f);
                    continue;
                }
                if (NewbieFight.Instance.IsPaused())
                {
                    yield return new WaitForSeconds(0.5f);
                    continue;
                }
                // An empty defense side counts as the win, so a fight that starts with no
                // defenders triggers at once.
                List<Soldier> soldiers = SoldierUtil.GetSoldiersBySide(Side.defenseSide);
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
