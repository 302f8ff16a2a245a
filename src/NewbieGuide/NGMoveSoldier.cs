/*
 * After delayTime, waits until more than amount (two) soldiers of soldierType exist, then gives
 * each of them a single move order to position.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NewbieGuide
{

    public class NGMoveSoldier : MonoBehaviour
    {
        public float delayTime = 0;
        public string soldierType = "s018";
        private int amount = 2;
        public Vector3 position = Vector3.zero;
        void Start()
        {
            StartCoroutine(WaitMove());
        }

        System.Collections.IEnumerator WaitMove()
        {
            yield return new WaitForSeconds(delayTime);
            while (true)
            {
                List<Soldier> soldiers = SoldierUtil.GetSoldiersByType(soldierType);
                // When there are amount soldiers or fewer, this waits one frame and then checks
                // again.
                if (soldiers.Count <= amount)
                {
                    yield return 0;
                    continue;
                }
                // The order takes ground coordinates, so world z becomes the target's y; for
                // example (4, 0, 7) sends the soldiers to (4, 7).
                Vector2 toPos = new Vector2(position.x, position.z);
                foreach (Soldier soldier in soldiers)
                {
                    soldier.GiveMoveOrder(toPos, false);
                }
                break;
            }
        }
    }
}
