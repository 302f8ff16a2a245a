/*
 * A building on the outer-city grid that keeps two positions: the committed Coordinate and
 * BoundingArea from the base class, and MovingCoor and MovingBoundingArea while it is dragged.
 * OuterCityCtrl drives it. Select highlights it, UpdateMovingCoor clamps each drag target with
 * OuterCityMap.AdjustCoor and moves the transform, RestorePosition returns it to the committed
 * cell, and DeSelect sends the committed Coordinate to the server. Grid cells become world
 * positions through WrapPosition, and the model and base are loaded as child objects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
    public class OuterBuilding : BuildingUnit
    {
        public string Type;
        
        public bool IsSelected = false;                            // 是否被选中，外城视图中是否被选中多个点击箭头、浮空按钮等显示状态判断
        public bool IsValidMoving = true;                          // 位置是否选择合法

        public Int2 MovingCoor;
        /// <summary>
        /// Cells the footprint would cover at the drag position; UpdateBoundingArea and
        /// RestorePosition set it equal to BoundingArea.
        /// </summary>
        public List<Int2> MovingBoundingArea { get; set; }

        public GameObject GOBuildBaseTex;                           // 建筑底座
        public GameObject GOBuildModel;                             // 建筑模型
        public GameObject GOArrowCross;                             // 十字路口的箭头

        public bool IsCanSelected = true;

        private const string CHILD_ARROW_CROSS = "Guangquan";

        public Int2 Size
        {
            get {
                return new Int2(SizeX, SizeZ);
            }
        }

        /// <summary>
        /// With IsDrawCube on, draws one unit cube per cell of MovingBoundingArea, white when the
        /// position is valid and red otherwise.
        /// </summary>
        public virtual void OnDrawGizmos()
        {
            if(SingletonMonoBehaviour<OuterCityCtrl>.Instance.IsDrawCube)
            {
                Gizmos.color = IsValidMoving ? Color.white : Color.red;
                foreach(Int2 coor in MovingBoundingArea)
                {
                    Gizmos.DrawCube(WrapPosition(coor - Size*0.5f), Vector3.one);
                }
            }
        }

        #region call by other class
        //override function 
        public override void Init(Int2 coor, int sizeX, int sizeZ, string id, string uid)
        {
            // The base class stores a coordinate that OuterCityCtrl reports as available for this
            // size, not the requested one.
            base.Init(SingletonMonoBehaviour<OuterCityCtrl>.Instance.GetAvailableCoor(sizeX, sizeZ, coor), sizeX, sizeZ, id, uid);
            Type = UtilString.GetTypeFromId(id);
        }

        /// <summary>
        /// Re-initializes at a new coordinate and keeps the current ID and UID.
        /// </summary>
        public virtual void Init(Int2 coor, int sizeX, int sizeZ)
        {
            Init(coor, sizeX, sizeZ, ID, UID);
        }
        #endregion

        #region Update 
        protected override void UpdateCoor()
        {
            base.UpdateCoor();
            transform.position = WrapPosition(Coordinate);
        }

        protected override void UpdateBoundingArea()
        {
            base.UpdateBoundingArea();
            MovingBoundingArea = BoundingArea;
        }

        //call by OuterCityCtrl
        public void UpdateMovingCoor(Int2 coor)
        {
            // Repeated drag events to the same cell do nothing.
            if (MovingCoor == coor) return;

            MovingCoor = OuterCityMap.AdjustCoor(coor, new Int2(SizeX, SizeZ));
            transform.position = WrapPosition(MovingCoor);
            MovingBoundingArea = CalculateBoundingArea(MovingCoor);
        }

        /// <summary>
        /// Converts a grid cell to a world point at the footprint's center, 0.2 above the ground.
        /// Example: cell (50,60) with size 2x3 gives (50-40+1, 0.2, 60-40+1.5) = (11, 0.2, 21.5).
        /// </summary>
        protected Vector3 WrapPosition(Int2 coor)
        {
            return new Vector3(coor.x - OuterCityMap.MAP_OFFSET.x + SizeX * 0.5f, 0.2f, coor.y - OuterCityMap.MAP_OFFSET.y + SizeZ * 0.5f );
        }
        #endregion

        // call by OuterCityCtrl 
        public void RestorePosition()
        {
            IsValidMoving = true;
            WrapPosition(Coordinate);
            UpdateCoor();
            MovingBoundingArea = BoundingArea;
        }

        // call by OuterCityCtrl
        public virtual void Select()
        {
            IsSelected = true;
            BuildingUtil.PlaySelectEffect(transform);
        }
        // call by OuterCityCtrl
        public virtual void DeSelect()
        {
            IsSelected = false;
            // Deselecting sends the committed Coordinate to the server, not MovingCoor.
            ReqMoveBuilding();
        }

        public virtual void Create()
        {

        }

        public virtual void Destroy()
        {
            GameObject.DestroyImmediate(gameObject);
        }

        #region gameaction
        /// <summary>
        /// Sends [UID, x, y] of the committed Coordinate through the move-building RPC.
        /// </summary>
        public void ReqMoveBuilding()
        {
            var objs = new List<object>();
            objs.Add(UID);
            objs.Add(Coordinate.x);
            objs.Add(Coordinate.y);
            TcpRpc.Call(RpcDispatch.RPC_SERVER_MOVE_BUILDING, objs);
        }
        #endregion

        #region Resource

        protected void LoadModel()
        {
            LoadModel(BuildingUtil.GetBuildingPrefabPath(BuildingInfo.GetResourceId(ID)));
        }

        protected void LoadModel(string path)
        {
            GOBuildModel = GameObjectUtil.AddPrefabChildTo(gameObject, AssetManager.GetAsset(path) as GameObject);
            // The model is shown at twice its prefab scale.
            GOBuildModel.transform.localScale = Vector3.one * 2;
        }


        /// <summary>
        /// Builds the footprint base and a texture base scaled to SizeX by SizeZ, with the texture
        /// tiled once per cell, then hides it: Selected with isActive false turns off both the
        /// renderer and the arrow.
        /// </summary>
        protected void LoadBuildBase()
        {
            GameObject BuildBaseModel = BuildingUtil.AddBuildBase(transform, SizeX, 1, SizeZ);

            GOBuildBaseTex = GameObjectUtil.AddPrefabChildTo(gameObject, AssetManager.GetAsset("Building/BuildingBase.prefab") as GameObject);
            GOBuildBaseTex.transform.localScale = new Vector3(SizeX, 1, SizeZ);
            GOBuildBaseTex.transform.localPosition = new Vector3(0, 0, 0);
            GOBuildBaseTex.renderer.material.mainTextureScale = new Vector2(SizeX, SizeZ);

            SetBuildingBaseColor(OuterCityConst.BuildingBaseColor.NORMAL);
            GOArrowCross = GameObjectUtil.GetChild(GOBuildBaseTex, CHILD_ARROW_CROSS);
            ShowBuildBase(false, OuterBuildingBaseType.Selected);
        }

        /// <summary>
        /// Selected shows only the crossing arrow, Moving shows the base and arrow tinted by
        /// IsValidMoving, and Normal shows only the base in the normal color; isActive false hides
        /// both. It returns early while the base is not loaded.
        /// </summary>
        public void ShowBuildBase(bool isActive, OuterBuildingBaseType type)
        {
            if (!GOBuildBaseTex) return;

            GOBuildBaseTex.GetComponent<MeshRenderer>().enabled = isActive && type != OuterBuildingBaseType.Selected;
            GOArrowCross.SetActive(isActive && type != OuterBuildingBaseType.Normal);
            switch (type)
            {
                case OuterBuildingBaseType.Moving:
                    SetBuildingBaseColor(IsValidMoving ? OuterCityConst.BuildingBaseColor.SELECTED : OuterCityConst.BuildingBaseColor.Invalid);
                    break;
                case OuterBuildingBaseType.Normal:
                    SetBuildingBaseColor(OuterCityConst.BuildingBaseColor.NORMAL);
                    break;
                default:
                    break;
            }
        }

        private void SetBuildingBaseColor(Color color)
        {
            GOBuildBaseTex.GetComponent<MeshRenderer>().material.color = color;
        }

        #endregion
    }
}
