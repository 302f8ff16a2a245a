/*
 * A rally building of the outer city. Create loads its model and build base, and selecting or
 * deselecting it toggles that base in Selected mode. The static GetRallyType maps a soldier type
 * to its rally building type through the soldier's build type, and returns an empty string when
 * there is no build type.
 */
namespace Sword
{
    using UnityEngine;

    /// 外観の建物
    /// UID　・・・　サーバから返されたユニークIDを指す
    /// ID　・・・　mCSVに表示される建物ID
	/// 
	public class OuterRallyBulding : OuterBuilding
	{
        // Rally buildings of the barracks b1007, b1013 and b1012 (CityBuildingCtrl.GetRallyType).
        public const string RALLY_BUILDING_TYPE_1 = "b3004";
        public const string RALLY_BUILDING_TYPE_2 = "b3005";
        public const string RALLY_BUILDING_TYPE_3 = "b3006";

        #region Draw GIZMO

        public override void OnDrawGizmos()
        {
            if( OuterCityCtrl.Instance.IsDrawCube )
            {
                Gizmos.color = this.IsValidMoving ? Color.white : Color.red;
                foreach( Int2 coor in this.MovingBoundingArea )
                {
                    // Draws one cube per cell of the preview footprint, white for a valid move and
                    // red otherwise. Subtracting half of Size matches the centring that
                    // ProcessDragMove applies to the finger position.
                    Gizmos.DrawCube( WrapPosition( coor - this.Size * 0.5f ), Vector3.one );
                }
            }
        }

        #endregion

        #region Public sate Function
        public override void Create()
        {
            base.Create();
            this.LoadModel();
            this.LoadBuildBase();
		}

		public override void Select () {
			base.Select ();
			this.ShowBuildBase( true, OuterBuildingBaseType.Selected );
		}

		public override void DeSelect () {
			base.DeSelect ();
			this.ShowBuildBase( false, OuterBuildingBaseType.Selected );
		}

		/// <summary>
		/// Get The Rally type by soldier type
		/// </summary>
		/// <param name="soldierType"></param>
		/// <returns></returns>
		public static string GetRallyType( string soldierType )
		{
			string buildType = SoldierBuildInfo.GetBuildType( soldierType );
			if( string.IsNullOrEmpty( buildType ) )
				return string.Empty;
			return CityBuildingCtrl.GetRallyType( buildType ) ;
		}

        #endregion
	}
}
