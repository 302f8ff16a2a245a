/*
 * Gives a login building a landing area matching its footprint. The first Create adds the area
 * under the building, later calls only rescale it to SizeX by SizeZ, and every call recenters it
 * at the local origin.
 */
using Sword;
using UnityEngine;

public class LoginBuilding : OuterBuilding
{
    private GameObject landingArea;

    public LoginBuilding() { }

    public override void Create()
    {
        base.Create();

        if (landingArea == null)
        {
            landingArea = FightLoginManager.AddLandingArea(new Vector3(0f, 0f), gameObject.transform, this.SizeX, this.SizeZ);
        }
        else
        {
            landingArea.transform.localScale = new Vector3(this.SizeX, 0, this.SizeZ);
        }

        landingArea.transform.localPosition = new Vector3(0f, 0f);
    }
}
