/*
 * Use types: soldier, mecha, airplane or building, with None as 0.
 */
namespace WeaponDataStructure
{
    using UnityEngine;
    using WeaponDataStructure;

    public enum UseType
    {
        None,
        Soldier,
        Mecha,

        AirPlane,
        Building
    }
}
