/*
 * Declares a decoration building that adds nothing to BuildingBase.
 */
using UnityEngine;

public class DecorationBuilding : BuildingBase
{
    public DecorationBuilding() { }
}
