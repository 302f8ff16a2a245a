/*
 * On Start, picks a random soldier from side and eases the camera toward it over half a second. It
 * then keeps the soldier at ScreenPos by refocusing every 0.1 seconds until the soldier is gone or
 * the component is disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace NewbieGuide
{
	public class NGKeepFucosOneSoldier : MonoBehaviour 
    {
        public Side side = Side.defenseSide;

        public Vector2 ScreenPos = new Vector2(0.5f, 0.5f);

        Soldier randomTarget;

        bool keeping = true;

        void Start()
        {
            List<Soldier> targets = SoldierUtil.GetSoldiersBySide(side);
            // With no soldiers there is nothing to focus on, so the camera is left alone.
            if (targets.Count == 0)
            {
                UtilLog.LogError("NewBieGuide -- Camera Try To Focus . But No Target !");
                return;
            }
            randomTarget = targets.RandomChoice();
            MainCamera.Instance.EaseFocusAt(randomTarget.transform.position, -15f, new Vector2(0.5f, 0.5f), 0.5f);

            StartCoroutine(Focus());
        }

        IEnumerator Focus()
        {
            // Lets the opening ease finish before the per-tick refocusing takes over.
            yield return new WaitForSeconds(0.5f);
            while (keeping)
            {
                // A destroyed soldier compares equal to null through Unity's check, which ends the
                // follow.
                if (randomTarget == null)
                {
                    break;
                }
                MainCamera.Instance.FocusAt(randomTarget.transform.position, 0f, ScreenPos); ;
                yield return new WaitForSeconds(0.1f);
            }
        }

        void OnDisable()
        {
            keeping = false;
        }
    }
}
