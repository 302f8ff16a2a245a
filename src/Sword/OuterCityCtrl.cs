/*
 * Tracks the buildings on the outer-city grid, a 150 by 150 cell area whose inner square, set by
 * OuterCityMap.MAP_OFFSET, is closed to placement. Each building sits in four indexes that are
 * kept in step: a list, a grid-cell map, per-type lists and a UID map. AddBuilding fills them, and
 * RemoveBuilding and Clear empty them. In editor mode the controller handles tap and drag
 * gestures: a tap selects the building under the finger, and a drag begun on the selected building
 * moves a preview footprint that is checked against the grid and then committed or rolled back on
 * release. CurSelectBuilding, LastSelectedBuilding and IsMoving carry this state between the
 * handlers.
 */
namespace Sword
{
    using UnityEngine;
    using System;
    using System.Collections.Generic;

    public class OuterCityCtrl : SingletonMonoBehaviour<OuterCityCtrl>
    {
        #region Draw Gizmos

        //NOTE: This part is only for DEBUG by drawing the moving area of buildings.
        public bool IsDrawCube = false;

        #endregion

        #region Private Vars
        /// <summary>
        /// Tag that CheckHit and GetHitBuilding look for among raycast colliders; a touch counts as
        /// on the city only when a collider with this tag lies along the ray.
        /// </summary>
        public const string TAG_OUTER_BUILDING_AREA = "OuterBuildArea";
        /// <summary>
        /// Step, in cells, of the origin scan in GetAvailableCoor. For sizeX 4 the scan visits x =
        /// 0, 3, 6 … 144, so origins between those steps are never tried.
        /// </summary>
        private const int SEARCH_GRANULAR = 3;
        private delegate bool FingerCallback(Int2 hitCoor, bool isHit);             //ジェスチャーを受けた時にタップ世界の座標取得用デリゲート

        /// <summary>
        /// Grid key from UtilMap.MakeGridKey mapped to the building covering that cell. RemoveArea
        /// writes null instead of deleting the key, so readers must check the value as well as
        /// ContainsKey.
        /// </summary>
        private Dictionary<int, OuterBuilding> _dicCoor2Building = new Dictionary<int, OuterBuilding>();
        /// <summary>
        /// Every registered building in insertion order; Clear, GetRallyBuildings and
        /// ShowBuildingBase walk this list.
        /// </summary>
        private List<OuterBuilding> _listBuildings = new List<OuterBuilding>();
        private Dictionary<string, List<OuterBuilding>> _dicType2Building = new Dictionary<string, List<OuterBuilding>>();
        /// <summary>
        /// UID index. A second building with an existing UID replaces the first here, while both
        /// stay in the list and the type lists.
        /// </summary>
        private Dictionary<string, OuterBuilding> _dicUID2Building = new Dictionary<string, OuterBuilding>();

        #endregion

        #region Public Vars
        /// <summary>
        /// Set by ProcessTap from the cell under the finger; null when the tap hit empty ground or
        /// another handler took the tap.
        /// </summary>
        public OuterBuilding CurSelectBuilding;
        /// <summary>
        /// Holds the previous selection so CancleSelectLastBuilding can deselect it after
        /// CurSelectBuilding changes.
        /// </summary>
        private OuterBuilding LastSelectedBuilding;
        /// <summary>
        /// True from a drag that begins on the selected building until its drag end; drag move and
        /// drag end act only while it is set.
        /// </summary>
        public bool IsMoving = false;
        /// <summary>
        /// Gates only tap and drag begin; drag move and drag end still run, so a drag already in
        /// progress can finish.
        /// </summary>
        public bool IsCanTouched = true;
        #endregion

        #region Accessor
        /// <summary>
        /// Counts the UID index, so buildings sharing a UID are counted once.
        /// </summary>
        public int BuildingCount { get { return this._dicUID2Building == null ? 0 : this._dicUID2Building.Count; } }
        #endregion

        #region MonoBehaviour Functions
        protected override void Awake()
        {
            base.Awake();
        }

        private void OnEnable()
        {
            // Gesture handlers exist only in editor mode; OnDisable checks the same flag so every
            // registration is matched by an unregistration.
            if( TaskManager.IsEditorMode )
            {
                this.RegistEvent();
            }
        }

        private void OnDisable()
        {
            if( TaskManager.IsEditorMode )
            {
                this.UnregistEvent();
            }
        }

        #endregion

        #region Event Regist/Unregist
        private void RegistEvent()
        {
            // All four gestures and the tap notify share key 6100; UnregistEvent removes them by
            // that key, and NotifyOtherTap compares against it to tell its own taps from others.
            FingerManager.RegisterEvent( FingerManager.GestureType.Tap, 6100, this.OnTap );
            FingerManager.RegisterEvent( FingerManager.GestureType.DragBegin, 6100, this.OnDragBegin );
            FingerManager.RegisterEvent( FingerManager.GestureType.DragMove, 6100, this.OnDragMove );
            FingerManager.RegisterEvent( FingerManager.GestureType.DragEnd, 6100, this.OnDragEnd );
            FingerManager.AddNotify( FingerManager.GestureType.Tap, 6100, NotifyOtherTap );
        }

        private void UnregistEvent()
        {
            FingerManager.UnregisterEvent( FingerManager.GestureType.Tap, 6100 );
            FingerManager.UnregisterEvent( FingerManager.GestureType.DragBegin, 6100 );
            FingerManager.UnregisterEvent( FingerManager.GestureType.DragMove, 6100 );
            FingerManager.UnregisterEvent( FingerManager.GestureType.DragEnd, 6100 );
            FingerManager.RemoveNotify( FingerManager.GestureType.Tap, 6100, NotifyOtherTap );
        }

        #endregion

        private void NotifyOtherTap( int key )
        {
            // A tap taken under any other key drops the selection: CurSelectBuilding becomes null,
            // so CancleSelectLastBuilding deselects the old building and closes the building menu.
            if( key != 6100 )
            {
                this.LastSelectedBuilding = this.CurSelectBuilding;
                this.CurSelectBuilding = null;
                this.CancleSelectLastBuilding();
            }
        }

        #region Public
        /// <summary>
        /// 建筑物生成
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="uid"></param>
        /// <param name="id"></param>
        /// <param name="coor"></param>
        /// <param name="sizeX"></param>
        /// <param name="sizeZ"></param>
        /// <returns></returns>
        public T CreateBuilding<T>( string uid, string id, Int2 coor, int sizeX, int sizeZ ) where T : OuterBuilding
        {
            // The building is a component on a new child GameObject named after the uid. Init runs
            // before AddBuilding because AddArea reads BoundingArea and AddToDic reads Type and
            // UID.
            T building = GameObjectUtil.AddChildWithComp<T>( this.gameObject, new GameObject( uid ), null );
            building.Init( coor, sizeX, sizeZ, id, uid );
            this.AddBuilding( building );
            return building;
        }

        public OuterBuilding CreateLoginBuilding( int coordX,int coordY, int sizeX,int sizeY )
        {
            // The uid is fixed, so a second login building replaces the first in the UID index.
            return this.CreateBuilding<LoginBuilding>( "loginBuilding", "loginBuilding",
                        new Int2( coordX, coordY ), sizeX, sizeY );
        }

        public OuterRallyBulding CreateRallyBuilding( string uid, string id, Int2 coor, int sizeX, int sizeZ )
        {
            return this.CreateBuilding<OuterRallyBulding>( uid, id, coor, sizeX, sizeZ );
        }

        public OuterLandingArea CreateLandingArea( int coorX, int coorY, int sizeX, int sizeY )
        {
            // The placement comes from GetAvailableCoor, searching outward from the default start
            // cell for a free footprint of the given size.
            return this.CreateBuilding<OuterLandingArea>( "OuterLandingArea", "OuterLandingArea",
                                                          this.GetAvailableCoor( sizeX, sizeY ), sizeX, sizeY );
        }

        /// <summary>
        /// 外观剧　全ての建物を削除
        /// </summary>
        public void Clear()
        {
            // Each building is destroyed before the indexes are replaced with new empty ones; the
            // selection and the drag flag are reset as well, so no handler keeps a reference to a
            // destroyed building.
            foreach( var building in this._listBuildings )
            {
                building.Destroy();
            }
            this._listBuildings = new List<OuterBuilding>();
            this._dicCoor2Building = new Dictionary<int, OuterBuilding>();
            this._dicType2Building = new Dictionary<string, List<OuterBuilding>>();
            this._dicUID2Building = new Dictionary<string, OuterBuilding>();
            this.LastSelectedBuilding = null;
            this.CurSelectBuilding = null;
            this.IsMoving = false;
        }

        public List<OuterRallyBulding> GetRallyBuildings()
        {
            List<OuterRallyBulding> list = new List<OuterRallyBulding>();
            // The is test also matches subclasses of OuterRallyBulding.
            foreach( OuterBuilding building in this._listBuildings )
            {
                if( building is OuterRallyBulding )
                {
                    list.Add( building as OuterRallyBulding );
                }
            }

            return list;
        }

        /// <summary>
        /// 外観に存在する建物位置を変更する（保存はされない）
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="coor"></param>
        public void UpdateBuildingCoor( string uid, Int2 coor )
        {
            OuterBuilding building = null;
            // An unknown uid is ignored. The old cells are cleared, the building is re-initialised
            // at the new coordinate with its current size, and BoundingArea is stamped again, so
            // the grid map follows the building.
            if( this._dicUID2Building.TryGetValue( uid, out building ) )
            {
                this.RemoveArea( building );
                building.Init( coor, building.SizeX, building.SizeZ );
                this.AddArea( building );
            }
        }

        /// <summary>
        /// 指定したタイプの建物を取得
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public OuterBuilding GetOneBuilding( string type )
        {
            List<OuterBuilding> buildings = null;
            this._dicType2Building.TryGetValue( type, out buildings );
            if( buildings == null || buildings.Count == 0 )
            {
                return null;
            }
            // Picks at random when several buildings share the type, so repeated calls can return
            // different buildings.
            int index = UnityEngine.Random.Range( 0, buildings.Count );
            return buildings[index];
        }

        public OuterBuilding GetBuildingByUID( string uid )
        {
            OuterBuilding building = null;
            _dicUID2Building.TryGetValue( uid, out building );
            return building;
        }

        /// <summary>
        /// Place a building to this city
        /// </summary>
        /// <param name="building"></param>
        public void AddBuilding( OuterBuilding building )
        {
            // Cells are stamped before indexing, and Create runs last, once the building can
            // already be found by cell, type and UID.
            this.AddArea( building );
            this._listBuildings.Add( building );
            this.AddToDic( building );
            building.Create();
        }

        private void AddToDic( OuterBuilding building )
        {
            List<OuterBuilding> buildings = null;
            // The list for a new type is created on first use, so a type key exists from the first
            // building of that type onward.
            this._dicType2Building.TryGetValue( building.Type, out buildings );
            if( buildings == null )
            {
                buildings = new List<OuterBuilding>();
                this._dicType2Building[building.Type] = buildings;
            }
            buildings.Add( building );
            this._dicUID2Building[building.UID] = building;
        }

        /// <summary>
        /// Destroy a type of building if possible
        /// </summary>
        /// <param name="type"></param>
        public void RemoveBuilding( string type )
        {
            // If no building of this type exists, GetOneBuilding returns null and nothing is
            // removed.
            OuterBuilding building = this.GetOneBuilding( type );
            if( building != null )
            {
                this.RemoveBuilding( building );
            }
        }

        public void RemoveBuilding( OuterBuilding building )
        {
            // The reverse of AddBuilding: the cells are cleared, the indexes are updated, and only
            // then is the building destroyed.
            this.RemoveArea( building );
            this.RemoveFromDic( building );
            this._listBuildings.Remove( building );
            building.Destroy();
        }

        private void RemoveFromDic( OuterBuilding building )
        {
            // The building must have gone through AddBuilding; a type never registered has no list
            // here and the lookup throws.
            this._dicType2Building[building.Type].Remove( building );
            this._dicUID2Building.Remove( building.UID );
        }

        #endregion

        #region Misc. Function

        private void AddArea( OuterBuilding building )
        {
            foreach( Int2 coor in building.BoundingArea )
            {
                // Overwrites whatever each cell held, so where footprints overlap, the building
                // added last owns the cell.
                this._dicCoor2Building[UtilMap.MakeGridKey( coor.x, coor.y )] = building;
            }
        }

        private void RemoveArea( OuterBuilding building )
        {
            foreach( Int2 coor in building.BoundingArea )
            {
                // Leaves the key in place with a null value; GetBuilding then returns null for
                // that cell.
                this._dicCoor2Building[UtilMap.MakeGridKey( coor.x, coor.y )] = null;
            }
        }

        /// <summary>
        /// 建物を動かした時に、建物生成できるかどうか
        /// </summary>
        /// <param name="building"></param>
        /// <returns></returns>
        private bool IsValidMovingArea( OuterBuilding building )
        {
            // A move is valid only when the preview footprint touches no other building and, by
            // the sized IsCoorAvailable, does not overlap the closed inner square.
            return !this.IsMovingBoundingAreaExitsBuilding( building ) &&
                   this.IsCoorAvailable( building.MovingCoor, building.SizeX, building.SizeZ );
        }

        public Int2 GetAvailableCoor( int sizeX, int sizeZ )
        {
            //外観適当初期位置
            Int2 startCoor = new Int2( 75, 75 );

            // (75, 75) is the middle of the 150 by 150 grid; GetAvailableCoor searches outward
            // from there.
            return this.GetAvailableCoor( sizeX, sizeZ, startCoor );
        }

        public Int2 GetAvailableCoor( int sizeX, int sizeZ, Int2 startCoor )
        {
            // The start cell wins whenever its whole footprint is free, and no scan is done.
            if( this.IsValidGenerateCoor( startCoor, sizeX, sizeZ ) )
            {
                return startCoor;
            }
            List<Int2> coors = new List<Int2>();
            // Origins run up to 150 minus the size, so a footprint never reaches past the grid
            // edge; each origin is checked cell by cell with IsValidGenerateCoor.
            for( int coorX = 0, length = 150 - sizeX; coorX < length; coorX += SEARCH_GRANULAR )
            {
                for( int coorZ = 0, length2 = 150 - sizeZ; coorZ < length2; coorZ += SEARCH_GRANULAR )
                {
                    if( this.IsValidGenerateCoor( new Int2( coorX, coorZ ), sizeX, sizeZ ) )
                    {
                        coors.Add( new Int2( coorX, coorZ ) );
                    }
                }
            }

            // Starts at 300 as an upper bound, so only candidates closer than that can win. The
            // strict < keeps the first candidate in scan order (x outer, z inner) when distances
            // tie.
            int distMin = 300;
            int distCur = 0;
            Int2 availableCoor = startCoor;
            foreach( Int2 coor in coors )
            {
                distCur = Int2Ext.Distance( coor, startCoor );
                if( distCur < distMin )
                {
                    distMin = distCur;
                    availableCoor = coor;
                }
            }
            // When no candidate was found, the start coordinate is returned unchanged, even though
            // it failed the check.
            return availableCoor;
        }

        /// <summary>
        /// 移動した時の位置を調べる
        /// </summary>
        /// <param name="building"></param>
        /// <returns></returns>
        private bool IsMovingBoundingAreaExitsBuilding( OuterBuilding building )
        {
            int gridKey = 0;
            foreach( Int2 coor in building.MovingBoundingArea )
            {
                gridKey = UtilMap.MakeGridKey( coor.x, coor.y );
                // A cell blocks the move only if it is mapped, holds a live building, and that
                // building is not the one being moved, so a building may slide over its own old
                // cells.
                if( this._dicCoor2Building.ContainsKey( gridKey ) && this._dicCoor2Building[gridKey] &&
                    this._dicCoor2Building[gridKey] != building )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 建物生成できるかどうか
        /// </summary>
        /// <param name="int2"></param>
        /// <param name="sizeX"></param>
        /// <param name="sizeZ"></param>
        /// <returns></returns>
        private bool IsValidGenerateCoor( Int2 int2, int sizeX, int sizeZ )
        {
            int gridKey = 0;
            for( int i = 0, length = (int)sizeX; i < length; i++ )
            {
                for( int j = 0, length2 = (int)sizeZ; j < length2; j++ )
                {
                    gridKey = UtilMap.MakeGridKey( int2.x + i, int2.y + j );
                    // Each cell of the sizeX by sizeZ footprint must lie outside the inner square
                    // and hold no live building. A null left by RemoveArea, or a destroyed
                    // building, evaluates false and counts as free.
                    if( !this.IsCoorAvailable( new Int2( int2.x + i, int2.y + j ) ) ||
                        ( this._dicCoor2Building.ContainsKey( gridKey ) && this._dicCoor2Building[gridKey] ) )
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 指定建物数分座標が範囲内に収まるかどうか
        /// </summary>
        /// <param name="coor"></param>
        /// <param name="sizeX"></param>
        /// <param name="sizeZ"></param>
        /// <returns></returns>
        private bool IsCoorAvailable( Int2 coor, int sizeX, int sizeZ )
        {
            // An interval-overlap test on the footprint. It rejects only when the footprint
            // overlaps the inner square on both axes, and accepts when the footprint is clear of
            // the square on at least one axis.
            if( coor.x + sizeX > OuterCityMap.MAP_OFFSET.x && coor.x < 150 - OuterCityMap.MAP_OFFSET.x &&
                coor.y + sizeZ > OuterCityMap.MAP_OFFSET.y && coor.y < 150 - OuterCityMap.MAP_OFFSET.y )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 座標が範囲内に収まるかどうか
        /// </summary>
        /// <param name="coor"></param>
        /// <returns></returns>
        private bool IsCoorAvailable( Int2 coor )
        {
            // Single-cell form: a cell strictly inside the inner square is rejected, and any cell
            // on or beyond its border is accepted.
            if( coor.x > OuterCityMap.MAP_OFFSET.x && coor.x < 150 - OuterCityMap.MAP_OFFSET.x &&
                coor.y > OuterCityMap.MAP_OFFSET.y && coor.y < 150 - OuterCityMap.MAP_OFFSET.y )
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Event Handlers

        private bool OnTap( object param )
        {
            //UI Touched　OR  タップ不可
            if( UIManager.IsUITouched() || !IsCanTouched )
                return false;

            // The gesture parameter is a List<object> whose element 1 holds the screen position as
            // a Vector2.
            Vector2 pos = (Vector2)( param as List<object> )[1];
            return this.Process( pos, this.ProcessTap );
        }

        private bool OnDragBegin( object param )
        {
            //UI Touched　OR  タップ不可
            if( UIManager.IsUITouched() || !IsCanTouched )
                return false;

            Vector2 pos = (Vector2)( param as List<object> )[1];
            return this.Process( pos, this.ProcessDragBegin );
        }

        private bool OnDragMove( object param )
        {
            // Deliberately ungated, so a drag that began before the UI or the IsCanTouched flag
            // changed can keep updating.
            Vector2 pos = (Vector2)( param as List<object> )[1];
            return this.Process( pos, this.ProcessDragMove );
        }

        private bool OnDragEnd( object param )
        {
            // UI Touched　
            // タップ禁止に関わらずタップ離れ処理
            if( UIManager.IsUITouched() )
                return false;

            Vector2 pos = (Vector2)( param as List<object> )[1];
            return this.Process( pos, this.ProcessDragEnd );
        }

        private bool Process( Vector2 fingerPos, FingerCallback callback = null )
        {
            Vector3 hitPos;
            // The grid coordinate is derived from hitPos whether or not the ray hit the tagged
            // area; hitPos is Vector3.zero when no MainCamera instance exists.
            bool isHit = this.CheckHit( fingerPos, out hitPos );
            if( callback != null )
                return callback( this.HitPos2Coor( hitPos ), isHit );
            return false;
        }

        public bool CheckHit( Vector2 pos, out Vector3 hitPos )
        {
            hitPos = Vector3.zero;
            if( MainCamera.Instance == null )
                return false;

            // The world position comes from the camera's eyesight projection, not from the
            // raycast. The raycast only decides whether the touch counts as on the city area.
            hitPos = MainCamera.Instance.GetEyesightPos( pos );

            Ray ray = Camera.main.ScreenPointToRay( pos );
            RaycastHit[] raycastHits = Physics.RaycastAll( ray );
            bool isHit = false;
            foreach( RaycastHit raycastHit in raycastHits )
            {
                if( raycastHit.collider != null && raycastHit.collider.gameObject != null &&
                   raycastHit.collider.gameObject.tag == OuterCityCtrl.TAG_OUTER_BUILDING_AREA )
                {
                    isHit = true;
                    break;
                }
            }
            return isHit;
        }

        public OuterBuilding GetHitBuilding( Vector2 pos )
        {
            // Uses the same eyesight and raycast pairing as CheckHit, but returns the building in
            // the projected cell, or null when no tagged collider lies along the ray.
            Vector3 hitPos = MainCamera.Instance.GetEyesightPos( pos );

            Ray ray = Camera.main.ScreenPointToRay( pos );
            RaycastHit[] raycastHits = Physics.RaycastAll( ray );
            foreach( RaycastHit raycastHit in raycastHits )
            {
                if( raycastHit.collider.gameObject.tag == OuterCityCtrl.TAG_OUTER_BUILDING_AREA )
                {
                    return this.GetBuilding( HitPos2Coor( hitPos ) );
                }
            }

            return null;
        }

        private bool ProcessTap( Int2 coor, bool isHit )
        {
            // The old selection is moved to LastSelectedBuilding before the lookup, so
            // CancleSelectLastBuilding can deselect it when the tap lands elsewhere or on empty
            // ground.
            this.LastSelectedBuilding = this.CurSelectBuilding;
            this.CurSelectBuilding = this.GetBuilding( coor );

            this.CancleSelectLastBuilding();

            if( this.CurSelectBuilding )
            {
                // Tapping the building that is already selected changes nothing: Last equals Cur,
                // so it is not deselected, and IsSelected stops the menu from opening again.
                if( !this.CurSelectBuilding.IsSelected && this.CurSelectBuilding.IsCanSelected )
                {
                    this.CurSelectBuilding.Select();
                    Singleton<ViewMgr>.Instance.Open( ViewMgr.Old.BuildingMenu_ShowMenu,
                                                 new object[] { this.CurSelectBuilding.ID } );
                }
                // Returns true whenever a building is under the tap, even one that cannot be
                // selected.
                return true;
            }
            return false;
        }

        private bool ProcessDragBegin( Int2 coor, bool isHit )
        {
            // A drag moves a building only when it starts inside the footprint of a building that
            // is already selected and selectable, so the player must tap the building first.
            if( this.CurSelectBuilding && this.CurSelectBuilding.MovingBoundingArea.Contains( coor ) && this.CurSelectBuilding.IsCanSelected )
            {
                this.IsMoving = true;
                return true;
            }
            return false;
        }

        private bool ProcessDragMove( Int2 coor, bool isHit )
        {
            if( this.CurSelectBuilding && this.IsMoving )
            {
                // Centres the footprint on the finger: with the finger at (40, 30) and a 4 by 4
                // building, the preview origin is about (38, 28). Validity is recomputed on every
                // move.
                this.CurSelectBuilding.UpdateMovingCoor( coor - this.CurSelectBuilding.Size * 0.5f );
                this.CurSelectBuilding.IsValidMoving = this.IsValidMovingArea( this.CurSelectBuilding );
                this.ShowBuildingBase( true, OuterBuildingBaseType.Moving );
                return true;
            }
            return false;
        }

        private bool ProcessDragEnd( Int2 coor, bool isHit )
        {
            if( this.CurSelectBuilding && this.IsMoving )
            {
                if( this.CurSelectBuilding.IsValidMoving )
                {
                    // A valid drop commits the move: the old cells are cleared, Init is called
                    // with the preview coordinate, and the new cells are stamped. An invalid drop
                    // returns the building to its stored position.
                    this.RemoveArea( this.CurSelectBuilding );
                    this.CurSelectBuilding.Init( this.CurSelectBuilding.MovingCoor, 
                                                 this.CurSelectBuilding.SizeX, this.CurSelectBuilding.SizeZ ); //Save Origin Position
                    this.AddArea( this.CurSelectBuilding );
                }
                else
                {
                    this.CurSelectBuilding.RestorePosition();
                }
                // Hides the bases of the other buildings and shows the dropped building's base in
                // Selected mode, because it stays selected.
                this.ShowBuildingBase( false, OuterBuildingBaseType.Selected );
                this.IsMoving = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// もう一つ建物を選択する時に今前の建物を解除する
        /// </summary>
        private void CancleSelectLastBuilding()
        {
            // Deselects only a building that is still selected and is not the new selection, and
            // closes the building menu along with it.
            if( this.LastSelectedBuilding && this.LastSelectedBuilding.IsSelected && this.LastSelectedBuilding != this.CurSelectBuilding )
            {
                this.LastSelectedBuilding.DeSelect();
                Singleton<ViewMgr>.Instance.Close( ViewMgr.Old.BuildingMenu );
            }
        }

        /// <summary>
        /// 範囲表示を管理
        /// </summary>
        /// <param name="isShow"></param>
        /// <param name="type"></param>
        private void ShowBuildingBase( bool isShow, OuterBuildingBaseType type )
        {
            // The selected building's base is always shown, in the given mode, whatever isShow is;
            // only the other buildings follow isShow. The callers run this only while
            // CurSelectBuilding is set.
            this.CurSelectBuilding.ShowBuildBase( true, type );
            foreach( OuterBuilding building in this._listBuildings )
            {
                if( building == this.CurSelectBuilding )
                {
                    continue;
                }
                building.ShowBuildBase( isShow, OuterBuildingBaseType.Normal );
            }
        }

        #endregion

        #region Public static Methods

        public OuterBuilding GetBuilding( Int2 coor )
        {
            OuterBuilding building;
            // Returns null for cells never stamped and for cells cleared by RemoveArea.
            this._dicCoor2Building.TryGetValue( UtilMap.MakeGridKey( coor.x, coor.y ), out building );
            return building;
        }

        /// <summary>
        /// Convert Hit Position to Int2
        /// </summary>
        /// <param name="hitPos"></param>
        /// <returns></returns>
        public Int2 HitPos2Coor( Vector3 hitPos )
        {
            return OuterCityCtrl.GetCoor( hitPos );
        }

        public static Vector3 GetPosition( Int2 coor, int sizeX, int sizeY )
        {
            // Converts grid to world by subtracting MAP_OFFSET; y is fixed at 0.2, the same height
            // ProduceSoldierCtrl gives spawned soldiers.
            return new Vector3( coor.x - OuterCityMap.MAP_OFFSET.x + sizeX * 0.5f,   //建物中心座标　・ 0.5fは中心位置のため
                           0.2f,
                           coor.y - OuterCityMap.MAP_OFFSET.y + sizeY * 0.5f    //建物中心座標　・ 0.5fは中心位置のため
                         );
        }

        public static Int2 GetCoor( Vector3 pos )
        {
            // Rounds the world x and z up to whole cells and adds MAP_OFFSET, with 2 more taken
            // from z. For x = 3.2 the result is 4 + MAP_OFFSET.x, so this does not exactly undo
            // GetPosition.
            return new Int2( Mathf.CeilToInt( pos.x ) + OuterCityMap.MAP_OFFSET.x, Mathf.CeilToInt( pos.z ) + OuterCityMap.MAP_OFFSET.y - 2 );
        }
		#endregion
    }
}
