/*
 * A building that loads the landing-area model, stretches it to its SizeX by SizeZ footprint and
 * cannot be selected by taps.
 */
using UnityEngine;

namespace Sword
{
    /// <summary>
    /// 外観上陸建物
    /// </summary>
    public class OuterLandingArea : OuterBuilding
    {
        public override void Create()
        {
            base.Create();
            LoadModel( "Static/LandingArea.prefab" );
            GOBuildModel.transform.localScale = new Vector3( SizeX, 1, SizeZ );
            IsCanSelected = false;
        }
    }
}
