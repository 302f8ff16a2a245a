/*
 * When enabled, shows the fight-progress loading screen and counts it from 1 to 100, one step
 * every Delay seconds, then hides it. For example, Delay 0.05 takes about five seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NewbieGuide;

namespace NewbieGuide
{
    public class NGLoading : MonoBehaviour
    {
        public float Delay = 0f;
        /// <summary>
        /// Not reset on re-enable, so a second run starts above 100 and ends after one step.
        /// </summary>
        private float percent = 0f;
        public string Info = string.Empty;

        void OnEnable()
        {
            StartCoroutine(LoadingStage());
        }
        IEnumerator LoadingStage()
        {
            bool done = false;
            Loading.BeginShow(Loading.LoadingType.FightProgress);
            while (!done)
            {
                yield return new WaitForSeconds(Delay);
                percent++;
                Loading.ShowStage(Info, percent, 100);
                if (percent >= 100)
                {
                    done = true;
                }
            }
            Loading.EndShow();
        }
    }
}
