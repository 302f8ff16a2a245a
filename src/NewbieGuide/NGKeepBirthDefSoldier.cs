/*
 * Keeps the defense side stocked. Each frame it counts defense soldiers, and when three or fewer
 * remain and no wave is running, it spawns a wave of amount soldiers from soldierId at position,
 * optionally easing the camera there first. isSpawning allows only one wave at a time and is
 * cleared when the wave ends or the component is disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace NewbieGuide
{
    public class NGKeepBirthDefSoldier : MonoBehaviour 
    {
        public int DeadLine = 3;

        public string soldierId = "s001_01";
        public Vector2 position = Vector2.zero;
        private int amount = 3;
        public bool isFocusBirthPos = false;
        /// <summary>
        /// Static, so spawned ids keep counting across waves and instances.
        /// </summary>
        static int soldierIndex = 0;
        private float Delay = 0;
        private bool isSpawning = false;

        private List<Soldier> targets;

        void Update()
        {
            targets = SoldierUtil.GetSoldiersBySide(Side.defenseSide);
            // Checked every frame; only one spawn coroutine runs at a time.
            // DeadLine is not used here.
            if (targets.Count <= 3 && !isSpawning)
            {
                isSpawning = true;
                StartCoroutine(DoAddDefSoldier());
            }
        }

        void OnDisable()
        {
            StopAllCoroutines();
            // Stopping the coroutine skips its own reset of the flag, so it is cleared here;
            // otherwise spawning would never resume.
            isSpawning = false;
        }

        IEnumerator DoAddDefSoldier()
        {
            if (isFocusBirthPos)
            {
                // position is a ground coordinate: x maps to world x and y to world z.
                Vector3 t = new Vector3(position.x, 0, position.y);
                MainCamera.Instance.EaseFocusAt(t, 0, new Vector2(0.5f, 0.5f), 1f);
            }
            for (int i = 0; i < amount; ++i)
            {
                yield return new WaitForSeconds(Delay);
                soldierIndex++;
                string uniqId = "ForceAddSoldier_" + soldierIndex;
                string type = UtilString.GetTypeFromId(soldierId);
                int level = UtilString.GetLevelFromId(soldierId);
                int hp = ArmyNatureInfo.GetSoldierHp(soldierId);
                Soldier soldier = SoldierUtil.NewDefenseSoldier(uniqId, type, level, hp, position, Sword.ArmyTeamType.ATTACK);
                soldier.SetCommandState(SoldierCommandState.Attack);
                // Waits one frame before the next soldier.
                yield return 2;
            }
            isSpawning = false;
        }
    }
}
