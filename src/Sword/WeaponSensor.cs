/*
 * A MonoBehaviour that forwards trigger enter and exit events from its collider to the assigned
 * weapon, which uses them to track soldiers in range; events are ignored while no weapon is set.
 */
using UnityEngine;

namespace Sword
{
    public class WeaponSensor : MonoBehaviour
    {
        public Weapon weapon;

        void Start()
        {

        }

        void Update()
        {

        }

        public void OnTriggerEnter(Collider col)
        {
            if (weapon == null)
            {
                return;
            }
            weapon.OnColliderEnter(col);
        }

        public void OnTriggerExit(Collider col)
        {
            if (weapon == null)
            {
                return;
            }
            weapon.OnColliderExit(col);
        }
    }
}
