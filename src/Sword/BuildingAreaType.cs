/*
 * Classifies a building's area as inner, outer, both or other.
 */
namespace Sword
{
    using UnityEngine;

    public enum BuildingAreaType
    {
        Innerside,
        Outerside,
        OuterAndInner,
        Other
    }
}
