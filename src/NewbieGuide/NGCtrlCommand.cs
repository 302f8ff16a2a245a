/*
 * On Start, waits delayTime seconds (one by default) and then sends functionName to
 * NewbieGuideCtrl as a command.
 */
using UnityEngine;
using System.Collections;
using NewbieGuide;

namespace NewbieGuide
{
    public class NGCtrlCommand : MonoBehaviour
    {
        public string functionName = "";
        public float delayTime = 1.0f;

        // Use this for initialization
        void Start()
        {
            StartCoroutine(WaitCommand());
        }

        IEnumerator WaitCommand()
        {
            yield return new WaitForSeconds(delayTime);
            NewbieGuideCtrl.SendCommand(functionName);
        }

    }
}
