/*
 * When enabled, rebuilds the newbie battle from defData, then after Delay seconds activates Active
 * and deactivates UnActive. Both fields must be assigned.
 */
using UnityEngine;
using System.Collections;
using NewbieGuide;

namespace NewbieGuide
{
    public class NGClearFightBase : MonoBehaviour
    {
        public GameObject Active;
        public GameObject UnActive;
        public string defData = "newbie_fight";

        public float Delay = 0.3f;

        void OnEnable()
        {
            StartCoroutine(ReBuild());
        }

        IEnumerator ReBuild()
        {
            NewbieFight.Instance.ReBuildFightBattle(null,defData);
            yield return new WaitForSeconds(Delay);
            Active.SetActive(true);
            UnActive.SetActive(false);
        }
    }
}
