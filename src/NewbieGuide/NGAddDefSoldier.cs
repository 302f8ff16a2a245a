/*
 * On Start, spawns amount soldiers at position one after another, each after Delay seconds. Each
 * soldier is created hidden while the born effect plays at its spot for half a second; then it is
 * shown, the effect is destroyed, and the soldier is set to attack with its command icon hidden.
 * The effect prefab is loaded once and cached in a static field shared by every instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace NewbieGuide
{
	public class NGAddDefSoldier : NGBase
    {
        //造兵特效
        static GameObject bornEffect = null;
        public static GameObject BornEffect
        {
            get
            {
                if(bornEffect == null)
                {
                    bornEffect = AssetManager.GetAsset("Effect/NewbieGuideBorn.prefab", true) as GameObject;
                }
                return bornEffect;
            }
        }

        public float Delay = 0f;
        public string soldierId = "s001_01";
        public Vector2 position = Vector2.zero;
        public int amount = 1;
        /// <summary>
        /// Static and incremented before use, so ids start at "ForceAddSoldier_1" and stay distinct
        /// across instances.
        /// </summary>
        static int soldierIndex = 0;

        void Start()
        {
            StartCoroutine(DoAddDefSoldier());
        }

        IEnumerator DoAddDefSoldier()
        {
            for(int i = 0; i < amount; ++i)
            {
                yield return new WaitForSeconds(Delay);
                soldierIndex++;
                string uniqId = "ForceAddSoldier_" + soldierIndex;
                string type = UtilString.GetTypeFromId(soldierId);
                int level = UtilString.GetLevelFromId(soldierId);
                int hp = ArmyNatureInfo.GetSoldierHp(soldierId);
                Soldier soldier = SoldierUtil.NewDefenseSoldier(uniqId, type, level, hp, position, Sword.ArmyTeamType.ATTACK);
                soldier.gameObject.SetActive(false);
                GameObject effect = AssetManager.Clone(BornEffect);
                effect.transform.position = soldier.transform.position;
                yield return new WaitForSeconds(0.5f);
                soldier.gameObject.SetActive(true);
                GameObject.Destroy(effect);
                soldier.SetCommandState(SoldierCommandState.Attack);
                soldier.ShowCommandStateIcon(false);
                // Yielding a plain number waits one frame before the next soldier.
                yield return 2;
            }
        }
    }
}
