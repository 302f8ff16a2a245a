/*
 * On the first tap, finishes the current guide step and logs the step with its elapsed time. It
 * then removes itself so it fires only once.
 */
using UnityEngine;

namespace NewbieGuide
{
    public class NGTapFinish : NGBase
    {
        void Update()
        {
            if (HaveTapEvent())
            {
                NewbieGuideCtrl.FinishStep(null);

                var key = "tap_fin_" + NewbieGuideCtrl.GetCurGuideStep();
                var time = string.Empty + GetStepTime();
                NewbieGuideRpc.SendGuideLog(key, time);

                Destroy(this);
            }
        }
    }
}
