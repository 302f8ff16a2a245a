/*
 * On Start, sends a guide log tagged "auto_fin_" plus the current guide step, with the whole
 * seconds since startup as its info, and then finishes Step.
 */
using UnityEngine;
using NewbieGuide;

namespace NewbieGuide
{
    public class NGAutoFinish : MonoBehaviour
    {
        public int Step = 0;

        void Start()
        {
            string step = "auto_fin_" + NewbieGuideCtrl.GetCurGuideStep();
            string info = "" + NGBase.GetStepTime();
            NewbieGuideRpc.SendGuideLog(step, info);

            NewbieGuideCtrl.FinishStep(Step);
        }
    }
}
