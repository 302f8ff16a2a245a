/*
 * States of an outer building base: selected, normal or moving.
 */
namespace Sword
{
    public enum OuterBuildingBaseType
    {
        Selected,
        Normal,
        Moving
    }
}
