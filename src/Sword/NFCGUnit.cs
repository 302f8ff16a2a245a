/*
 * Placed in a cutscene prefab. After Delay seconds it spawns one level-1 soldier of type SID on
 * the side chosen in the inspector, with the hit points looked up for that type and level. It
 * places the soldier at this object's position and orders it to move by MoveOffset on the ground
 * plane. Editor gizmos mark the spawn point in orange and the move target in green.
 */
using System.Collections;
using UnityEngine;

namespace Sword
{
    public class NFCGUnit : MonoBehaviour
    {
        public Soldier soldier;

        public Vector2 MoveOffset;
        public float Delay;
        public Side side;
        public string SID = "s001";
        public bool IsNeedBoanEffect = true;

        /// <summary>
        /// A counter shared by all instances and incremented on each spawn, so soldier ids run
        /// "1000", "1001" and so on.
        /// </summary>
        public static int ServerID = 1000;

        public void OnDrawGizmos()
        {
            Gizmos.color = Util.COLOR.ORANGE;
            Gizmos.DrawCube(transform.position, Vector3.one);

            var pos = transform.position;
            Gizmos.color = Color.green;
            Gizmos.DrawCube(new Vector3(pos.x+MoveOffset.x, pos.y, pos.z+MoveOffset.y), Vector3.one);
        }

        IEnumerator Start()
        {
            yield return new WaitForSeconds(Delay);

            // Maps world x and z onto the 2D ground plane; for example, position (3, 0, 5) with
            // offset (2, -1) gives a target of (5, 4).
            Vector2 pos = new Vector2(transform.position.x, transform.position.z);

            int level = 1;

            switch (side)
            {
                case Side.attackSide:
                    soldier = SoldierUtil.NewAttackSoldier(ServerID++.ToString(), SID, level, ArmyNatureInfo.GetHp(UtilString.GetIdFromTypeLevel(SID, level)), pos);
                    break;

                case Side.defenseSide:
                    soldier = SoldierUtil.NewDefenseSoldier(ServerID++.ToString(), SID, level, ArmyNatureInfo.GetHp(UtilString.GetIdFromTypeLevel(SID, level)), pos);
                    break;

                default:
                    break;
            }

            soldier.transform.position = transform.position;
            soldier.GiveMoveOrder(pos + MoveOffset, true);            
        }
    }
}
