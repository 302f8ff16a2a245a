/*
 * On Start, deploys amount soldiers of soldierType at position through NewbieFight, one per frame,
 * each in the attack state. An empty type deploys nothing, and the loop stops early once FightCtrl
 * or NewbieFight is gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace NewbieGuide
{
    public class NGDeploySoldier : MonoBehaviour 
    {
        public string soldierType = "";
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
            for (int i = 0; i < amount; ++i )
            {
                if (FightCtrl.instance == null)
                {
                     yield break; 
                }
                if (NewbieFight.Instance == null)
                {
                    yield break;
                }
                NewbieFight.Instance.DeployNewbieSoldier(this.soldierType, this.position, SoldierCommandState.Attack);
                // Yielding 0 waits one frame between deploys.
                yield return 0;
            }
        }
    }
}
