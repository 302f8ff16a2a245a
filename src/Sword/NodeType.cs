/*
 * Node kinds, from UI and buildings to galaxy and home planet; None is 0.
 */
namespace Sword
{
    using UnityEngine;

    public enum NodeType
    {
        None,
        UI,
        Building,
        FightBuilding,
        LandingArea,
        Coor,
        Galaxy,
        UI3D,
        BuildingMenu,
        BaseScene,
        HomePlanet
    }
}
