/*
 * Waits delayTime seconds after Start, then forwards functionName as a command to
 * NewbieBuildTower, which ignores it unless the guide is running.
 */
using System.Collections;
using NewbieGuide;
using UnityEngine;

namespace NewbieGuide
{
    public class NGBuildTowerCommand : MonoBehaviour
    {
        public float delayTime = 0;
        public string functionName = string.Empty;

        void Start()
        {
            StartCoroutine(WaitCommand());
        }

        IEnumerator WaitCommand()
        {
            yield return new WaitForSeconds(delayTime);
            NewbieBuildTower.SendCommand(functionName);
        }
    }
}
