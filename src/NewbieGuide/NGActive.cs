/*
 * When enabled, activates toActive and deactivates toUnactive, either at once or, if delayTime is
 * positive, after that many seconds in a coroutine. Both paths first pass toActive's name to
 * NGBase.CheckLogSmallStep under the "act_sub" key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace NewbieGuide
{
    public class NGActive : NGBase
    {
        public Object toActive;
        public Object toUnactive;
        public float delayTime = 0;

        void OnEnable()
        {
            // A delay of zero or less takes the immediate path, so no coroutine is started.
            if (delayTime <= 0)
            {
                if (toActive != null)
                {
                    NGBase.CheckLogSmallStep(toActive.name, "act_sub");
                }
                UtilUnity.ActiveObject(toActive, true);
                UtilUnity.ActiveObject(toUnactive, false);
            }
            else
            {
                StartCoroutine(WaitActive());
            }
        }
        IEnumerator WaitActive()
        {
            yield return new WaitForSeconds(delayTime);
            if (toActive != null)
            {
                NGBase.CheckLogSmallStep(toActive.name, "act_sub");
            }
            UtilUnity.ActiveObject(toActive, true);
            UtilUnity.ActiveObject(toUnactive, false);
        }
    }
}
