/*
 * Empty component whose Awake does nothing.
 */
using UnityEngine;

namespace Sword
{
    public class OuterCityArea : MonoBehaviour
    {
        public void Awake()
        {
        }	
    }
}
