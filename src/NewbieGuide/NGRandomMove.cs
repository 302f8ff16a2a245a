/*
 * Makes a soldier wander near its starting spot. NewMove orders a move to a random point within
 * one unit in x and z of the start. When the soldier stops, NewbieGuideCtrl.OnSoldierStop calls
 * OnStopMove, which waits 2 to 10 seconds before the next move. mMoving makes only a stop that
 * follows a NewMove schedule another move.
 */
using UnityEngine;
using System.Collections;
using NewbieGuide;

namespace NewbieGuide
{
    public class NGRandomMove : NGBase
    {
        private bool mMoving;
        private Vector3 rawPos = Vector3.zero;

        void Start()
        {
            rawPos = transform.localPosition;
            return;
        }

        public void NewMove(Soldier soldier)
        {
            mMoving = true;
            float x = Random.Range(0, 1.0f);
            float z = Random.Range(0, 1.0f);
            // The local z becomes the 2D y; for example, start (3, 5) with offsets 0.2 and 0.8
            // gives the target (3.2, 5.8).
            Vector2 point = new Vector2(rawPos.x + x, rawPos.z + z);
            soldier.GiveMoveOrder(point);
        }

        IEnumerator DelayMove(Soldier soldier)
        {
            float idleTime = Random.Range(2.0f, 10.0f);
            yield return new WaitForSeconds(idleTime);
            // Checks for the soldier again after the wait, since it may have died or been
            // destroyed while idling.
            if (soldier != null)
            {
                NewMove(soldier);
            }
        }

        public void OnStopMove(Soldier soldier)
        {
            if (!mMoving)
            {
                return;
            }
            mMoving = false;
            StartCoroutine(DelayMove(soldier));
        }
    }
}
