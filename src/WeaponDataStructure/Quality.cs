/*
 * Quality tiers valued 0 to 5; Iridium reuses Purple's value 4, so the two compare equal.
 */
namespace WeaponDataStructure
{
    using UnityEngine;
    using WeaponDataStructure;

    public enum Quality
    {
        None,
        White,
        Green,
        Blue,
        Purple,
        Orange,
        Iridium = Purple
    }
}
