/*
 * When enabled, picks a soldier of the given side and moves the camera to centre it on screen,
 * either instantly or eased over duration seconds. With no soldiers it logs an error and leaves
 * the camera alone.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NewbieGuide
{
    public class NGCameraFocusToRandomEnemy : MonoBehaviour
    {
        public Side side = Side.defenseSide;
        public float duration = 0f;

        void OnEnable()
        {
            List<Soldier> enemies = SoldierUtil.GetSoldiersBySide(side);
            if (enemies.Count == 0)
            {
                UtilLog.LogError(gameObject.name + "  NewBieGuide -- Camera Try To Focus . But No Target !");
                return;
            }
            Soldier target = enemies[0];
            float dis = GetDistance(enemies[0].transform.localPosition);

            // Each candidate is compared with the first enemy's distance, which is not updated, so
            // the last enemy nearer than the first one is chosen.
            for (int i = 1; i < enemies.Count; i++)
            {
                if (GetDistance(enemies[i].transform.localPosition) < dis)
                {
                    target = enemies[i];
                }
            }
            
            if (duration <= 0)
            {
                MainCamera.Instance.FocusAt(target.transform.position, 0f, new Vector2(0.5f, 0.5f));
            }
            else
            {
                MainCamera.Instance.EaseFocusAt(target.transform.position, 0f, new Vector2(0.5f, 0.5f), duration);
            }
        }

        /// <summary>
        /// Returns the squared distance from the local origin in the x-z plane, ignoring y; for
        /// example (3, 5, 4) gives 25.
        /// </summary>
        float GetDistance(Vector3 direct)
        {
            float a = direct.x;
            float b = direct.z;
            float c = a * a + b * b;
            return c;
        }
    }
}
