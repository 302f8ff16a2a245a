/*
 * Each frame that has a tap event, activates toActive and deactivates toUnactive. It also logs a
 * sub-step with toActive's name whenever toActive is set.
 */
using UnityEngine;

namespace NewbieGuide
{
    public class NGTapActive : NGBase
    {
        public Object toActive;
        public Object toUnactive;

        void Update()
        {
            if(HaveTapEvent())
            {
                UtilUnity.ActiveObject(toActive, true);
                UtilUnity.ActiveObject(toUnactive, false);

                if (toActive != null)
                {
                    CheckLogSmallStep("tap_act_sub", toActive.name);
                }
            }
        }
    }
}
