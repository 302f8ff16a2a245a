/*
 * On start, deploys amount soldiers of soldierType at position through the newbie fight, one per
 * frame. It stops early if the type is empty or either fight object is gone.
 */
using System.Collections;
using NewbieGuide;
using UnityEngine;

namespace NewbieGuide
{
    public class NGDeployEvp : MonoBehaviour
    {
        public string soldierType = string.Empty;
        public Vector2 position = Vector2.zero;
        public int amount = 1;

        void Start()
        {
            StartCoroutine(WaitDeploy());
        }

        IEnumerator WaitDeploy()
        {
            if (string.IsNullOrEmpty(soldierType))
            {
                yield break;
            }

            for (int i = 0; i < amount; ++i)
            {
                // Both instances are checked on every pass because the fight can end between
                // frames.
                if (FightCtrl.instance == null)
                {
                    yield break;
                }
                if (NewbieFight.Instance == null)
                {
                    yield break;
                }
                NewbieFight.Instance. DeployNewbieSoldier(soldierType, position);

                // Yielding spreads the deployments one per frame, so amount 3 takes three frames.
                yield return 0;
            }
        }

    }
}
