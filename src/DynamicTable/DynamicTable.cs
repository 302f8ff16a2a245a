/*
 * Pools enough item objects to fill a rectangular area plus one spare line, scrolls them inside a
 * container along one axis, and recycles items that leave the area by renaming them to a new data
 * index and jumping them across the pool. Each item's data index lives in its name as "Item<n>",
 * and every index lookup parses that name. Drag and press input arrives from DynamicItem
 * components attached in createItemList. Update turns drag speed into decaying movement, springs
 * the container back when it ends inside a quarter-area margin of either limit, and animates rows
 * apart to open an extra panel under one item. Reset must run first to build the pool; UpdateValue
 * later rebinds it to a new data length without moving anything on screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DynamicTable
{
    /// <summary>
    /// Area coordinates have their origin at the area centre, and the container's default offset
    /// puts its origin at the area's top-left, so items sit at positive x and negative y in
    /// container space.
    /// </summary>
    public class DynamicTable : MonoBehaviour
    {
        #region Event

        /// <summary>
        /// Each event starts as an empty delegate, so it can be invoked without a null check even
        /// when nothing has subscribed.
        /// </summary>
        private Action<GameObject, int> onShowItem = (itemGo, index) => { };
        private Action<GameObject, int> onShowExtra = (extraGo, itemIndex) => { };
        private Action<GameObject> onHideExtra = (extraGo) => { };
        private Action onTop = () => { };
        private Action onBottom = () => { };

        #endregion

        #region Public Property

        /// <summary>
        /// Counts whole items that fit across the area, plus one more when the leftover exceeds a
        /// quarter item. Width 540 with item 120: 4 fit and 60 &gt; 30 is left, so 5. Width 500
        /// leaves 20, so 4.
        /// </summary>
        public int ColCount
        {
            get
            {
                int tempColCount = (int)(areaWidth / itemWidth);
                if (areaWidth % itemWidth > itemWidth / 4.0f)
                {
                    tempColCount += 1;
                }
                return tempColCount;
            }
        }

        /// <summary>
        /// Same quarter-item rounding as ColCount, on the vertical axis.
        /// </summary>
        public int RowCount
        {
            get
            {
                int tempRowCount = (int)(areaHeight / itemHeight);
                if (areaHeight % itemHeight > itemHeight / 4.0f)
                {
                    tempRowCount += 1;
                }
                return tempRowCount;
            }
        }

        /// <summary>
        /// Vertical example: 4 columns by 5 rows gives 20 + 4 = 24 pooled items, so one line can be
        /// recycled while its neighbour is still visible. Any other move type gives 0, and then no
        /// items are created.
        /// </summary>
        public int ItemCount
        {
            get
            {
                if (moveType == MoveType.Horizontal)
                {
                    return (ColCount * RowCount) + RowCount; // add line is RowCount
                }
                else if (moveType == MoveType.Vertical)
                {
                    return (ColCount * RowCount) + ColCount; // add line is ColCount
                }
                return 0;
            }
        }

        /// <summary>
        /// Visible grid only, without the spare line; in this class it is read only by the Reset
        /// log.
        /// </summary>
        public int TableItemCount
        {
            get { return RowCount * ColCount; }
        }

        /// <summary>
        /// Columns the data fills when laid out column-first with RowCount rows, rounded up: 10
        /// items over 3 rows gives 4.
        /// </summary>
        public int DataColCount
        {
            get
            {
                int tempColCount = this._dataLength / RowCount;
                if (this._dataLength % RowCount != 0)
                {
                    tempColCount += 1;
                }
                return tempColCount;
            }
        }

        /// <summary>
        /// Rows the data fills with ColCount per row, rounded up: 10 items over 4 columns gives 3.
        /// </summary>
        public int DataRowCount
        {
            get
            {
                int tempRowCount = this._dataLength / ColCount;
                if (this._dataLength % ColCount != 0)
                {
                    tempRowCount += 1;
                }
                return tempRowCount;
            }
        }

        public int DataLength
        {
            get { return _dataLength; }
        }

        /// <summary>
        /// Counts only whole items along the scroll axis, without the quarter-item rounding.
        /// Dragging is enabled as soon as the data exceeds what fully fits. Vertical example:
        /// height 500 and item 120 give 4 full rows; with 4 columns, 17 or more items can drag.
        /// </summary>
        public bool CanDrag
        {
            get
            {
                int tempTableCount = 0;
                int tempColCount = 0;
                int tempRowCount = 0;
                if (this.moveType == MoveType.Horizontal)
                {
                    tempRowCount = RowCount;
                    tempColCount = (int)(this.areaWidth / this.itemWidth);
                }
                if (this.moveType == MoveType.Vertical)
                {
                    tempRowCount = (int)(this.areaHeight / this.itemHeight);
                    tempColCount = ColCount;
                }
                tempTableCount = tempRowCount * tempColCount;
                if (this._dataLength > tempTableCount)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// False when no panel exists; otherwise the panel's active flag, which is set once showing
        /// finishes and cleared as soon as hiding starts.
        /// </summary>
        public bool ExtraShowing
        {
            get
            {
                if (_extraGo != null)
                {
                    return _extraGo.activeSelf;
                }
                return false;
            }
        }

        #endregion

        #region Private Property

        /// <summary>
        /// Width 400 and height 600 give (-200, 300), which puts the container origin at the area's
        /// top-left corner.
        /// </summary>
        private Vector3 ContainerDefaultPosition
        {
            get
            {
                Vector3 tempDefaultPos = Vector3.zero;
                tempDefaultPos.x = (areaWidth * 0.5f) * -1.0f;
                tempDefaultPos.y = (areaHeight * 0.5f);
                return tempDefaultPos;
            }
        }

        #endregion

        #region Constant

        /// <summary>
        /// Overscroll margin as a fraction of the area's size along the scroll axis. It sets the
        /// minimum limit, the back-spring targets and the slow-down zone.
        /// </summary>
        private const float BLANK_AREA_RATIO = 0.25f;
        /// <summary>
        /// Base factor that turns drag speed into distance per frame; calMoveCoefficient lowers it
        /// near the limits.
        /// </summary>
        private const float DEFAULT_MOVE_COEFFICIENT = 0.06f;

        /// <summary>
        /// The threshold is compared with a squared distance, so 0.01 ends the spring within 0.1
        /// units. The same value also snaps small drag speeds to zero.
        /// </summary>
        private const float BACK_STRENGTH = 20.0f;
        private const float BACK_COEFFICIENT = 0.01f;

        /// <summary>
        /// Row animation for the extra panel; 0.001 squared settles within about 0.03 units.
        /// </summary>
        private const float EXTRA_STRENGTH = 17.0f;
        private const float EXTRA_COEFFICIENT = 0.001f;

        /// <summary>
        /// Easing used to return the container to its default position when the data cannot scroll.
        /// </summary>
        private const float CONTAINER_STRENGTH = 17.0f;
        private const float CONTAINER_COEFFICIENT = 0.001f;

        #endregion

        #region Easy To Inspector

        /// <summary>
        /// Parent of every pooled item and of the extra panel; its local position is the scroll
        /// offset.
        /// </summary>
        public Transform container;
        public GameObject itemPrototype;
        public GameObject extraPrototype;

        /// <summary>
        /// Horizontal lays data out column-first and scrolls on x; Vertical lays it out row-first
        /// and scrolls on y.
        /// </summary>
        public MoveType moveType;

        public float areaWidth;
        public float areaHeight;
        public float itemWidth;
        public float itemHeight;
        /// <summary>
        /// extraHeight is the vertical gap opened between rows while the extra panel shows.
        /// </summary>
        public float extraWidth;
        public float extraHeight;

        #endregion

        #region Data

        /// <summary>
        /// Set by the first successful Reset; until then, UpdateValue delegates to Reset.
        /// </summary>
        private bool _bInited;

        // common
        private int _dataLength = 0;
        /// <summary>
        /// Pooled items are in no fixed order after recycling; UpdateValue sorts them by the index
        /// parsed from each name.
        /// </summary>
        private List<GameObject> _itemGoList;
        private GameObject _extraGo;

        // move
        private float _moveSpeed;
        /// <summary>
        /// Set at each inertia step from the sign of the move. dispatchItem requires it before
        /// recycling an item on that side.
        /// </summary>
        private MoveDirection _moveDirection;
        /// <summary>
        /// Limits apply to the absolute container offset along the scroll axis.
        /// </summary>
        private float _maxLimitContainerDis;
        private float _minLimitContainerDis;
        /// <summary>
        /// True while a pointer is down on an item; the back-spring waits until it is released.
        /// </summary>
        private bool _bPress;

        // back
        private BackType _backType;
        /// <summary>
        /// True while a back-spring runs; OnDrag ignores input during that time.
        /// </summary>
        private bool _bBacking;
        /// <summary>
        /// The start is refreshed to the current position every frame; the target is chosen once,
        /// when the spring begins.
        /// </summary>
        private Vector3 _backSpringFrom;
        private Vector3 _backSpringTo;
        private float _threshold;

        // extra
        private ExtraStatus _extraStatus;
        /// <summary>
        /// Data index the extra panel belongs to, or -1 when there is none.
        /// </summary>
        private int _extraItemIndex;
        /// <summary>
        /// Each pooled item maps to two positions: index 0 is where it sits while the panel shows,
        /// and index 1 is its default grid position to return to. Items below the panel's item go
        /// in the first dictionary; items in its row or above go in the second.
        /// </summary>
        private Dictionary<GameObject, List<Vector3>> _extraBelowItemDic;
        private Dictionary<GameObject, List<Vector3>> _extraUpsideItemDic;

        #endregion

        #region Subscribe

        /// <summary>
        /// Removing before adding keeps a listener from being registered twice; every Add method
        /// here follows this pattern.
        /// </summary>
        public void AddListenerOnShowItem(Action<GameObject, int> listener)
        {
            onShowItem -= listener;
            onShowItem += listener;
        }

        public void RemoveListenerOnShowItem(Action<GameObject, int> listener)
        {
            onShowItem -= listener;
        }

        public void AddListenerOnShowExtra(Action<GameObject, int> listener)
        {
            onShowExtra -= listener;
            onShowExtra += listener;
        }

        public void RemoveListenerOnShowExtra(Action<GameObject, int> listener)
        {
            onShowExtra -= listener;
        }

        public void AddListenerOnHideExtra(Action<GameObject> listener)
        {
            onHideExtra -= listener;
            onHideExtra += listener;
        }

        public void RemoveListenerOnHideExtra(Action<GameObject> listener)
        {
            onHideExtra -= listener;
        }

        public void AddListenerOnTop(Action listener)
        {
            onTop -= listener;
            onTop += listener;
        }

        public void RemoveListenerOnTop(Action listener)
        {
            onTop -= listener;
        }

        public void AddListenerOnBottom(Action listener)
        {
            onBottom -= listener;
            onBottom += listener;
        }

        public void RemoveListenerOnBottom(Action listener)
        {
            onBottom -= listener;
        }

        #endregion

        #region MonoBehaviour

        /// <summary>
        /// The list and dictionaries must exist before Update or Reset reads them.
        /// </summary>
        private void Awake()
        {
            _bInited = false;
            _dataLength = 0;
            _itemGoList = new List<GameObject>();
            _extraGo = null;

            _moveSpeed = 0.0f;
            _moveDirection = MoveDirection.None;
            _maxLimitContainerDis = 0.0f;
            _minLimitContainerDis = 0.0f;
            _bPress = false;

            _backType = BackType.None;
            _bBacking = false;
            _backSpringFrom = Vector3.zero;
            _backSpringTo = Vector3.zero;
            _threshold = 0.0f;

            _extraStatus = ExtraStatus.Hide;
            _extraItemIndex = -1;
            _extraBelowItemDic = new Dictionary<GameObject, List<Vector3>>();
            _extraUpsideItemDic = new Dictionary<GameObject, List<Vector3>>();
        }

        private void Start()
        {

        }

        /// <summary>
        /// Each frame, once data exists, runs one of three modes: scrolling with inertia and
        /// back-spring while no panel is involved, holding still while a panel is fully shown, or
        /// animating items while a panel shows or hides.
        /// </summary>
        private void Update()
        {
            if (_dataLength > 0)
            {
                if (_extraStatus == ExtraStatus.Hide)
                {
                    if (CanDrag)
                    {
                        // determineBackType also fires onTop or onBottom on the frame the
                        // container enters a margin zone.
                        determineBackType();

                        if (_backType == BackType.Top || _backType == BackType.Bottom)
                        {
                            // Waits for release, so the spring does not fight the finger while the
                            // container sits inside the margin.
                            if (!_bPress)
                            {
                                _backSpringFrom = container.localPosition;
                                if (!_bBacking)
                                {
                                    _bBacking = true;
                                    // Horizontal offsets are stored negated. With width 400 and
                                    // limits 100 and 900, Top springs to -(100 + 100) = -200, the
                                    // default position. Bottom springs to -(900 - 100) = -800,
                                    // where a 1000-wide content's right edge meets the area's
                                    // right edge.
                                    if (this.moveType == MoveType.Horizontal)
                                    {
                                        if (_backType == BackType.Top)
                                        {
                                            _backSpringTo = new Vector3((_minLimitContainerDis + (areaWidth * BLANK_AREA_RATIO)) * -1.0f, _backSpringFrom.y, 0.0f);
                                        }
                                        if (_backType == BackType.Bottom)
                                        {
                                            _backSpringTo = new Vector3((_maxLimitContainerDis - (areaWidth * BLANK_AREA_RATIO)) * -1.0f, _backSpringFrom.y, 0.0f);
                                        }
                                    }
                                    // Vertical offsets are stored as positive distances, so the
                                    // targets use the limits directly.
                                    if (this.moveType == MoveType.Vertical)
                                    {
                                        if (_backType == BackType.Top)
                                        {
                                            _backSpringTo = new Vector3(_backSpringFrom.x, _minLimitContainerDis + (areaHeight * BLANK_AREA_RATIO), 0.0f);
                                        }
                                        if (_backType == BackType.Bottom)
                                        {
                                            _backSpringTo = new Vector3(_backSpringFrom.x, _maxLimitContainerDis - (areaHeight * BLANK_AREA_RATIO), 0.0f);
                                        }
                                    }
                                    // Clears leftover inertia so it does not resume after the
                                    // spring ends.
                                    _moveSpeed = 0.0f;
                                    _moveDirection = MoveDirection.None;
                                }
                                // Because the start is the current position each frame, each call
                                // covers a fraction of the remaining distance, which gives an
                                // ease-out.
                                container.localPosition = DynamicUtil.SpringLerp(_backSpringFrom, _backSpringTo, BACK_STRENGTH, Time.deltaTime);
                                // The check uses the position before this frame's step. Once that
                                // is within 0.1 units, the container snaps to the target and the
                                // back state clears.
                                if (BACK_COEFFICIENT >= (_backSpringTo - _backSpringFrom).sqrMagnitude)
                                {
                                    _bBacking = false;
                                    _backType = BackType.None;
                                    container.localPosition = _backSpringTo;
                                }
                                // Skips inertia on frames where the spring runs.
                                return;
                            }
                        }
                        if (_moveSpeed != 0)
                        {
                            // Speed decays toward zero by a frame-scaled factor, about 8% per
                            // frame at 60 fps.
                            _moveSpeed = Mathf.Lerp(_moveSpeed, 0, Time.deltaTime * 5);
                            // Negated because OnDrag stored -2 times the drag delta, so the
                            // container follows the drag. A positive step counts as Right or Up.
                            float tempMoveDis = _moveSpeed * Time.deltaTime * calMoveCoefficient() * -1.0f;
                            Vector3 tempMoveVector = Vector3.zero;
                            if (this.moveType == MoveType.Horizontal)
                            {
                                if (tempMoveDis > 0) _moveDirection = MoveDirection.Right;
                                if (tempMoveDis < 0) _moveDirection = MoveDirection.Left;
                                tempMoveVector = new Vector3(tempMoveDis, 0.0f, 0.0f);
                            }
                            if (this.moveType == MoveType.Vertical)
                            {
                                if (tempMoveDis > 0) _moveDirection = MoveDirection.Up;
                                if (tempMoveDis < 0) _moveDirection = MoveDirection.Down;
                                tempMoveVector = new Vector3(0.0f, tempMoveDis, 0.0f);
                            }
                            // A step that would leave the limits is skipped and the offset is
                            // clamped instead. Recycling runs only after an actual move.
                            if (checkThisMove(tempMoveDis))
                            {
                                container.Translate(tempMoveVector);
                                dispatchItem();
                            }
                            else
                            {
                                clampContainerDistance();
                            }
                            // Speeds within 0.01 of zero snap to zero and clear the direction,
                            // which ends the inertia.
                            if(_moveSpeed > 0.0f && _moveSpeed < BACK_COEFFICIENT || _moveSpeed < 0 && _moveSpeed > -0.01f)
                            {
                                _moveSpeed = 0.0f;
                                _moveDirection = MoveDirection.None;
                            }
                        }
                    }
                    else
                    {
                        // The data fits without scrolling, so the container eases back to its
                        // default top-left position.
                        if (container.localPosition != ContainerDefaultPosition)
                        {
                            Vector3 tempCurrentPos = container.localPosition;
                            Vector3 tempDefaultPos = ContainerDefaultPosition;
                            container.localPosition = DynamicUtil.SpringLerp(tempCurrentPos, tempDefaultPos, CONTAINER_STRENGTH, Time.deltaTime);
                            if (CONTAINER_COEFFICIENT >= (tempDefaultPos - tempCurrentPos).sqrMagnitude)
                            {
                                container.localPosition = tempDefaultPos;
                            }
                        }
                    }
                }
                else
                {
                    // With the panel fully open, any speed set by a drag is cleared every frame,
                    // so nothing scrolls.
                    if(_extraStatus == ExtraStatus.Show)
                    {
                        _moveSpeed = 0.0f;
                        _moveDirection = MoveDirection.None;
                    }
                    else
                    {
                        // Each pooled item springs toward entry 0 (showing) or entry 1 (hiding) of
                        // its dictionary. The state changes only when every item has settled
                        // within the threshold in the same frame.
                        int stopAnimItemCount = 0;
                        for (int i = 0; i < _itemGoList.Count; i++)
                        {
                            GameObject itemGo = _itemGoList[i];
                            Vector3 itemLocalPos = itemGo.transform.localPosition;

                            Vector3 tempItemLocalPos = Vector3.zero;
                            if (_extraStatus == ExtraStatus.Showing)
                            {
                                if (_extraBelowItemDic.ContainsKey(itemGo))
                                {
                                    tempItemLocalPos = _extraBelowItemDic[itemGo][0];
                                }
                                if (_extraUpsideItemDic.ContainsKey(itemGo))
                                {
                                    tempItemLocalPos = _extraUpsideItemDic[itemGo][0];
                                }
                            }
                            if (_extraStatus == ExtraStatus.Hiding)
                            {
                                if (_extraBelowItemDic.ContainsKey(itemGo))
                                {
                                    tempItemLocalPos = _extraBelowItemDic[itemGo][1];
                                }
                                if (_extraUpsideItemDic.ContainsKey(itemGo))
                                {
                                    tempItemLocalPos = _extraUpsideItemDic[itemGo][1];
                                }
                            }

                            itemGo.transform.localPosition = DynamicUtil.SpringLerp(itemLocalPos, tempItemLocalPos, EXTRA_STRENGTH, Time.deltaTime);

                            if (EXTRA_COEFFICIENT >= (tempItemLocalPos - itemLocalPos).sqrMagnitude)
                            {
                                itemGo.transform.localPosition = tempItemLocalPos;
                                stopAnimItemCount += 1;
                            }
                        }
                        // The panel becomes visible and onShowExtra fires only after the rows
                        // finish opening; onHideExtra fires only after they finish closing.
                        if (stopAnimItemCount == _itemGoList.Count)
                        {
                            if (_extraStatus == ExtraStatus.Showing)
                            {
                                _extraStatus = ExtraStatus.Show;
                                if (!_extraGo.activeSelf)
                                {
                                    _extraGo.SetActive(true);
                                }
                                onShowExtra(_extraGo, _extraItemIndex);
                            }
                            if (_extraStatus == ExtraStatus.Hiding)
                            {
                                _extraStatus = ExtraStatus.Hide;
                                if (_extraGo.activeSelf)
                                {
                                    _extraGo.SetActive(false);
                                }
                                onHideExtra(_extraGo);
                            }
                        }
                    }
                }
            }
        }

        private void LateUpdate()
        {

        }

        #endregion

        #region Event Callback

        /// <summary>
        /// Registered on each item's DynamicItem. Pow with exponent 1 and Abs times Sign cancel
        /// out, so speed is the drag delta along the scroll axis times -2: a delta of 10 gives -20.
        /// Input is ignored while the data fits or a back-spring runs.
        /// </summary>
        private void OnDrag(Vector2 delta)
        {
            if (CanDrag)
            {
                if (!_bBacking)
                {
                    if (this.moveType == MoveType.Horizontal)
                    {
                        _moveSpeed = Mathf.Abs((Mathf.Pow(delta.x, 1.0f))) * Mathf.Sign(delta.x) * 50.0f * -0.04f;
                    }
                    if (this.moveType == MoveType.Vertical)
                    {
                        _moveSpeed = Mathf.Abs((Mathf.Pow(delta.y, 1.0f))) * Mathf.Sign(delta.y) * 50.0f * -0.04f;
                    }
                }
            }
        }

        /// <summary>
        /// Tracks press state so Update can delay the back-spring until release.
        /// </summary>
        private void OnPress(bool press)
        {
            _bPress = press;
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Zero or negative lengths are rejected and leave state unchanged. The order matters:
        /// limits need the new length, and the pool is rebuilt after the container returns to its
        /// default offset, with items bound to data indexes from 0.
        /// </summary>
        public void Reset(int dataLength)
        {
            if(dataLength <= 0)
            {
                Debug.LogError("Reset Error : because data length is less than zero");
                return;
            }

            _dataLength = dataLength;

            deleteExtra();

            setLimitContainerDistance();
            setContainerPosition();

            createItemList();

            _bInited = true;

            Debug.Log("Reset Table(RowCount " + RowCount + ", ColCount " + ColCount + ", TableItemCount " + TableItemCount);
        }

        /// <summary>
        /// Rebinds the existing pool to a new data length while keeping every item where it appears
        /// on screen. Before the first build, it falls back to Reset.
        /// </summary>
        public void UpdateValue(int dataLength)
        {
            if(dataLength <= 0)
            {
                Debug.LogError("Update Value Error : because data length is less than zero");
                return;
            }

            if(!_bInited)
            {
                Reset(dataLength);
                return;
            }

            _dataLength = dataLength;
            setLimitContainerDistance();

            // After sorting, the first item holds the lowest data index, and the consecutive
            // renaming below relies on that order.
            _itemGoList.Sort((item1, item2) => { return getIndexByItem(item1) - getIndexByItem(item2); });

            int startDataIndex = getIndexByItem(_itemGoList[0]);
            if (this.moveType == MoveType.Horizontal)
            {
                if (dataLength > ItemCount)
                {
                    // If fewer than a pool's worth of data lies ahead of the start, the start is
                    // pulled back so the pool ends on the last data column. With 3 rows, 4 columns
                    // (ItemCount 15), length 20 and start 9: 20 - 10 = 10 < 15 and 20 % 3 = 2, so
                    // start = 20 - (2 + 12) = 6.
                    if (startDataIndex >= dataLength || (startDataIndex < dataLength && (dataLength - (startDataIndex + 1)) < ItemCount))
                    {
                        int minBackItemCount = 0;
                        int tempMod = dataLength % RowCount;
                        if (tempMod > 0)
                        {
                            minBackItemCount = tempMod + (RowCount * ColCount);
                        }
                        else
                        {
                            // An exact fit backs up one spare column beyond the grid: with length
                            // 21, (4 + 1) * 3 = 15, so the start is 6.
                            minBackItemCount = (ColCount + 1) * RowCount;
                        }
                        startDataIndex = dataLength - minBackItemCount;
                    }
                }
                else
                {
                    // All data fits in the pool, so binding starts from index 0.
                    startDataIndex = 0;
                }
            }
            // Same rule for vertical scrolling, counted in rows of ColCount.
            if (this.moveType == MoveType.Vertical)
            {
                if (dataLength > ItemCount)
                {
                    if (startDataIndex >= dataLength || (startDataIndex < dataLength && (dataLength - (startDataIndex + 1)) < ItemCount))
                    {
                        int minBackItemCount = 0;
                        int tempMod = dataLength % ColCount;
                        if (tempMod > 0)
                        {
                            minBackItemCount = tempMod + (RowCount * ColCount);
                        }
                        else
                        {
                            minBackItemCount = (RowCount + 1) * ColCount;
                        }
                        startDataIndex = dataLength - minBackItemCount;
                    }
                }
                else
                {
                    startDataIndex = 0;
                }
            }

            // The panel's item is found by its old index before renaming, so the panel can follow
            // that object afterwards.
            GameObject targetItemGo = null;
            if (_extraStatus != ExtraStatus.Hide)
            {
                targetItemGo = getItemByIndex(_extraItemIndex);
            }

            // Items get consecutive names from the start index. Names past the data end are hidden
            // but still named, which keeps the sequence intact for recycling.
            int tempIndex = startDataIndex;
            for (int i = 0; i < _itemGoList.Count; i++)
            {
                GameObject itemGo = _itemGoList[i];
                if (tempIndex < dataLength)
                {
                    itemGo.SetActive(true);
                }
                else
                {
                    itemGo.SetActive(false);
                }
                itemGo.name = "Item" + tempIndex;
                tempIndex++;
            }

            // The container jumps to the offset where the start index's default position lands on
            // its item's current spot. Every item shifts by the opposite amount, so nothing
            // visibly moves.
            Vector3 tempMoveVector = getContainerPosByIndex(startDataIndex);
            Vector3 offsetVector = container.localPosition - tempMoveVector;
            container.localPosition = tempMoveVector;

            int tempIndex2 = startDataIndex;
            for (int i = 0; i < _itemGoList.Count; i++)
            {
                GameObject itemGo = _itemGoList[i];
                itemGo.transform.localPosition += offsetVector;
                if (tempIndex2 < dataLength)
                {
                    onShowItem(itemGo, tempIndex2);
                }
                tempIndex2++;
            }

            // The panel follows its item if that item still holds data and reports the item's new
            // index; otherwise the panel is destroyed.
            if(_extraGo != null && _extraGo.activeSelf)
            {
                if (targetItemGo != null && targetItemGo.activeSelf)
                {
                    _extraGo.transform.localPosition += offsetVector;
                    _extraItemIndex = getIndexByItem(targetItemGo);
                    onShowExtra(_extraGo, _extraItemIndex);
                }
                else
                {
                    deleteExtra();
                }
            }
        }

        #endregion

        #region Extra

        /// <summary>
        /// Works as a toggle: the index that already holds the panel closes it, and any other index
        /// opens it there.
        /// </summary>
        public void ShowExtra(int itemIndex)
        {
            if (itemIndex != _extraItemIndex)
            {
                addExtra(itemIndex);
            }
            else
            {
                removeExtra();
            }
        }

        public void HideExtra()
        {
            removeExtra();
        }

        /// <summary>
        /// Opens the panel under a pooled item. For every pooled item it records where the item
        /// moves while the panel shows and where it returns, then places the panel; Update performs
        /// the animation.
        /// </summary>
        private void addExtra(int itemIndex)
        {
            if (itemIndex < 0 || itemIndex >= _dataLength)
            {
                Debug.LogError("Add extra error : because index is out of range");
                return;
            }

            // The panel is created on first use under the container and stays inactive until
            // showing finishes.
            if (_extraGo == null)
            {
                if (this.extraPrototype == null)
                {
                    Debug.LogError("You must first assign prototype");
                    return;
                }
                _extraGo = Instantiate(this.extraPrototype) as GameObject;
                _extraGo.transform.parent = this.container;
                _extraGo.transform.localPosition = Vector3.zero;
                _extraGo.transform.localEulerAngles = Vector3.zero;
                _extraGo.transform.localScale = Vector3.one;
                _extraGo.gameObject.SetActive(false);
            }

            // Within the same table row the gap is already open. A fully shown panel is simply
            // rebound to the new item, and a still-opening one keeps opening. Any other row first
            // starts closing the current panel.
            if(_extraStatus == ExtraStatus.Show || _extraStatus == ExtraStatus.Showing)
            {
                if(getTableRowIndexByIndex(_extraItemIndex) == getTableRowIndexByIndex(itemIndex))
                {
                    if(_extraStatus == ExtraStatus.Show)
                    {
                        _extraItemIndex = itemIndex;
                        onShowExtra(_extraGo, itemIndex);
                    }
                    return;
                }
                else
                {
                    removeExtra();
                }
            }

            _extraItemIndex = itemIndex;

            // After removeExtra the status is Hiding, so this branch also runs when switching
            // rows, and its new targets replace the closing ones.
            if (_extraStatus == ExtraStatus.Hide || _extraStatus == ExtraStatus.Hiding)
            {
                // Only an item currently in the pool can host the panel; an index scrolled out of
                // the pool logs an error and clears the selection.
                GameObject extraItemGo = getItemByIndex(_extraItemIndex);
                if (extraItemGo == null)
                {
                    Debug.LogError("Add extra error : because item is not currently shown");
                    _extraItemIndex = -1;
                    return;
                }

                _extraStatus = ExtraStatus.Showing;

                _extraBelowItemDic.Clear();
                _extraUpsideItemDic.Clear();
                int extraItemDataIndex = getIndexByItem(extraItemGo);
                bool isLastRow = getDataRowIndexByIndex(extraItemDataIndex) == DataRowCount ? true : false;

                Vector3 tempItemLocalPos = extraItemGo.transform.localPosition;
                float extraItemY = tempItemLocalPos.y;

                MoveDirection extraMoveDir = MoveDirection.None;

                // Measures the space from the item's bottom edge to the area's bottom, in area
                // coordinates, from the item's default position mapped through the container.
                // Example: area 500 high, item 100 high centred at -150 gives (-200) - (-250) =
                // 50.
                Vector3 extraItemDefaultPos = getItemDefaultPosByIndex(_extraItemIndex);
                Vector3 extraItemWorldPos = container.TransformPoint(extraItemDefaultPos);
                Vector3 extraItemLocalPosBaseArea = this.transform.InverseTransformPoint(extraItemWorldPos);
                float leftDisToTop = (areaHeight / 2.0f) - (extraItemLocalPosBaseArea.y + itemHeight / 2.0f);
                float leftDisToBottom = (extraItemLocalPosBaseArea.y - itemHeight / 2.0f) - (areaHeight / 2.0f * -1.0f);

                // Opens downward if the panel fits below the item or cannot fit in the area at
                // all; otherwise opens upward.
                if (leftDisToBottom >= extraHeight || areaHeight < extraHeight)
                {
                    extraMoveDir = MoveDirection.Down;
                }
                else
                {
                    extraMoveDir = MoveDirection.Up;
                }

                // Opening downward, lower items drop by extraHeight. Opening upward, lower items
                // drop only by the space left below, and the item's row and above rise by the
                // rest. With the numbers above and a panel 200 high, lower rows drop 50 and upper
                // rows rise 150, opening 200 in total.
                for (int i = 0; i < _itemGoList.Count; i++)
                {
                    GameObject itemGo = _itemGoList[i];
                    int itemDataIndex = getIndexByItem(itemGo);
                    Vector3 item_1_DefaultLocalPos = getItemDefaultPosByIndex(itemDataIndex);
                    Vector3 item_2_LocalPos = new Vector3(item_1_DefaultLocalPos.x, item_1_DefaultLocalPos.y - extraHeight, item_1_DefaultLocalPos.z);
                    Vector3 item_3_LocalPos = new Vector3(item_1_DefaultLocalPos.x, item_1_DefaultLocalPos.y + extraHeight, item_1_DefaultLocalPos.z);
                    Vector3 item_4_LocalPos = new Vector3(item_1_DefaultLocalPos.x, item_1_DefaultLocalPos.y - leftDisToBottom, item_1_DefaultLocalPos.z);
                    Vector3 item_5_LocalPos = new Vector3(item_1_DefaultLocalPos.x, item_1_DefaultLocalPos.y + (extraHeight - leftDisToBottom), item_1_DefaultLocalPos.z);

                    Vector3 itemLocalPos = itemGo.transform.localPosition;

                    // Compared with current positions; the panel's own row has equal y, so it
                    // lands in the upside dictionary.
                    if (itemLocalPos.y < extraItemY)
                    {
                        if (extraMoveDir == MoveDirection.Down)
                        {
                            _extraBelowItemDic.Add(itemGo, new List<Vector3>() { item_2_LocalPos, item_1_DefaultLocalPos });
                        }
                        if (extraMoveDir == MoveDirection.Up)
                        {
                            _extraBelowItemDic.Add(itemGo, new List<Vector3>() { item_4_LocalPos, item_1_DefaultLocalPos });
                        }
                    }
                    else
                    {
                        if (extraMoveDir == MoveDirection.Down)
                        {
                            _extraUpsideItemDic.Add(itemGo, new List<Vector3>() { item_1_DefaultLocalPos, item_1_DefaultLocalPos });
                        }
                        if (extraMoveDir == MoveDirection.Up)
                        {
                            _extraUpsideItemDic.Add(itemGo, new List<Vector3>() { item_5_LocalPos, item_1_DefaultLocalPos });
                        }
                    }
                }

                // The panel's item sits in the upside dictionary, so its shown position is
                // available. The panel's top meets that item's bottom when pivots are centred, and
                // its x cancels the container offset so it sits at the area's horizontal origin.
                Vector3 extraDefaultPos = _extraUpsideItemDic[extraItemGo][0];
                extraDefaultPos.x = container.localPosition.x * -1.0f;
                extraDefaultPos.y = extraDefaultPos.y - (extraHeight / 2.0f) - (itemHeight / 2.0f);
                _extraGo.transform.localPosition = extraDefaultPos;
            }
        }

        /// <summary>
        /// Clears the selection. If the panel is already hidden or closing, only onHideExtra fires.
        /// Otherwise the panel is hidden at once and Update closes the rows, firing onHideExtra
        /// when they settle.
        /// </summary>
        private void removeExtra()
        {
            _extraItemIndex = -1;

            if (_extraStatus == ExtraStatus.Hide || _extraStatus == ExtraStatus.Hiding)
            {
                onHideExtra(_extraGo);
                return;
            }
            else if(_extraStatus == ExtraStatus.Show || _extraStatus == ExtraStatus.Showing)
            {
                _extraStatus = ExtraStatus.Hiding;

                if (_extraGo.activeSelf)
                {
                    _extraGo.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Drops the panel without animation; the next addExtra creates a new one.
        /// </summary>
        private void deleteExtra()
        {
            _extraItemIndex = -1;

            _extraStatus = ExtraStatus.Hide;
            DestroyImmediate(_extraGo);
        }

        #endregion

        #region Move

        /// <summary>
        /// Within one margin of the max limit the type is Bottom, within one margin of the min it
        /// is Top, and otherwise None. Callbacks fire only when the type changes. Width 400 (margin
        /// 100), min 100, max 900: offset 850 is Bottom, 150 is Top, 500 is None.
        /// </summary>
        private void determineBackType()
        {
            float curContainerDistance = 0.0f;
            float blankArea = 0.0f;
            if (this.moveType == MoveType.Horizontal)
            {
                curContainerDistance = Math.Abs(container.localPosition.x);
                blankArea = areaWidth * BLANK_AREA_RATIO;
            }
            if (this.moveType == MoveType.Vertical)
            {
                curContainerDistance = Math.Abs(container.localPosition.y);
                blankArea = areaHeight * BLANK_AREA_RATIO;
            }

            float currentToMaxDis = Mathf.Abs(curContainerDistance - _maxLimitContainerDis);
            float currentToMinDis = Mathf.Abs(curContainerDistance - _minLimitContainerDis);
            if (currentToMaxDis < blankArea)
            {
                if(_backType != BackType.Bottom)
                {
                    _backType = BackType.Bottom;
                    onBottom();
                }
            }
            else if (currentToMinDis < blankArea)
            {
                if (_backType != BackType.Top)
                {
                    _backType = BackType.Top;
                    onTop();
                }
            }
            else
            {
                _backType = BackType.None;
            }
        }

        /// <summary>
        /// Inside a margin, scales the base 0.06 down linearly, to zero at the limit and to half at
        /// the margin's inner edge. Halfway into the margin: 0.06 * 0.5 * 0.5 = 0.015.
        /// </summary>
        private float calMoveCoefficient()
        {
            float moveCoefficient = DEFAULT_MOVE_COEFFICIENT;
            float curContainerDistance = 0.0f;
            float blankArea = 0.0f;
            if (this.moveType == MoveType.Horizontal)
            {
                curContainerDistance = Math.Abs(container.localPosition.x);
                blankArea = areaWidth * BLANK_AREA_RATIO;
            }
            if (this.moveType == MoveType.Vertical)
            {
                curContainerDistance = Math.Abs(container.localPosition.y);
                blankArea = areaHeight * BLANK_AREA_RATIO;
            }

            float currentToMaxDis = Mathf.Abs(curContainerDistance - _maxLimitContainerDis);
            float currentToMinDis = Mathf.Abs(curContainerDistance - _minLimitContainerDis);
            if (currentToMaxDis < blankArea)
            {
                moveCoefficient *= ((currentToMaxDis / blankArea) * 0.5f);
            }
            if (currentToMinDis < blankArea)
            {
                moveCoefficient *= ((currentToMinDis / blankArea) * 0.5f);
            }

            return moveCoefficient;
        }

        #endregion

        #region Container

        /// <summary>
        /// Depends on _dataLength, so it must run after the length is set. Width 400 with 10 data
        /// columns of 100: min 100, max 1000 + 100 - 200 = 900.
        /// </summary>
        private void setLimitContainerDistance()
        {
            if (this.moveType == MoveType.Horizontal)
            {
                _maxLimitContainerDis = (DataColCount * itemWidth) + (areaWidth * BLANK_AREA_RATIO) - (areaWidth / 2.0f);
                _minLimitContainerDis = (areaWidth * BLANK_AREA_RATIO);
            }
            if (this.moveType == MoveType.Vertical)
            {
                _maxLimitContainerDis = (DataRowCount * itemHeight) + (areaHeight * BLANK_AREA_RATIO) - (areaHeight / 2.0f);
                _minLimitContainerDis = (areaHeight * BLANK_AREA_RATIO);
            }
        }

        /// <summary>
        /// Accepts the step only if the next absolute offset stays within [min, max].
        /// </summary>
        private bool checkThisMove(float moveDis)
        {
            float nextContainerDis = 0;
            if (this.moveType == MoveType.Horizontal)
            {
                nextContainerDis = Mathf.Abs(container.localPosition.x + moveDis);
            }
            if (this.moveType == MoveType.Vertical)
            {
                nextContainerDis = Mathf.Abs(container.localPosition.y + moveDis);
            }
            if (nextContainerDis > _maxLimitContainerDis || nextContainerDis < _minLimitContainerDis)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Pulls an out-of-range offset back to the nearer limit, negated for horizontal and
        /// positive for vertical to match how offsets are stored.
        /// </summary>
        private void clampContainerDistance()
        {
            if (this.moveType == MoveType.Horizontal)
            {
                float tempContainerDistance = Mathf.Abs(container.localPosition.x);
                if (tempContainerDistance > _maxLimitContainerDis)
                {
                    container.localPosition = new Vector3(-_maxLimitContainerDis, container.localPosition.y, container.localPosition.z);
                }
                if (tempContainerDistance < _minLimitContainerDis)
                {
                    container.localPosition = new Vector3(-_minLimitContainerDis, container.localPosition.y, container.localPosition.z);
                }
            }
            if(this.moveType == MoveType.Vertical)
            {
                float tempContainerDistance = Mathf.Abs(container.localPosition.y);
                if (tempContainerDistance > _maxLimitContainerDis)
                {
                    container.localPosition = new Vector3(container.localPosition.x, _maxLimitContainerDis, container.localPosition.z);
                }
                if (tempContainerDistance < _minLimitContainerDis)
                {
                    container.localPosition = new Vector3(container.localPosition.x, _minLimitContainerDis, container.localPosition.z);
                }
            }
        }

        private void setContainerPosition()
        {
            container.localPosition = ContainerDefaultPosition;
        }

        #endregion

        #region Item

        /// <summary>
        /// Horizontal fills columns first: index 4 with 3 rows is column 1, row 1, at (1.5w,
        /// -1.5h). Vertical fills rows first. Each item gets a DynamicItem that forwards drag and
        /// press here. Items past the data end are hidden, and the rest are bound through
        /// onShowItem.
        /// </summary>
        private void createItemList()
        {
            for (int i = 0; i < _itemGoList.Count; i++)
            {
                GameObject itemGo = _itemGoList[i];
                // Unity's Destroy takes effect later in the frame, but the list is cleared now, so
                // the old objects are no longer referenced here.
                Destroy(itemGo);
            }
            _itemGoList.Clear();

            for (int i = 0; i < ItemCount; i++)
            {
                GameObject itemGo = Instantiate(this.itemPrototype) as GameObject;
                itemGo.transform.parent = this.container;
                Vector3 itemPos = Vector3.zero;
                if (this.moveType == MoveType.Horizontal)
                {
                    itemPos.x = itemWidth * (0.5f + (i / RowCount));
                    itemPos.y = itemHeight * (0.5f + (i % RowCount)) * -1.0f;
                }
                if (this.moveType == MoveType.Vertical)
                {
                    itemPos.x = itemWidth * (0.5f + (i % ColCount));
                    itemPos.y = itemHeight * (0.5f + (i / ColCount)) * -1.0f;
                }
                itemGo.transform.localPosition = itemPos;
                itemGo.transform.localEulerAngles = Vector3.zero;
                itemGo.transform.localScale = Vector3.one;
                itemGo.name = "Item" + i;
                DynamicItem dynamicItem = itemGo.GetComponent<DynamicItem>();
                if (dynamicItem == null)
                {
                    dynamicItem = itemGo.AddComponent<DynamicItem>();
                }
                dynamicItem.RegisterOnDrag(OnDrag);
                dynamicItem.RegisterOnPress(OnPress);
                dynamicItem.MoveType = this.moveType;
                _itemGoList.Add(itemGo);

                if (i >= _dataLength)
                {
                    itemGo.SetActive(false);
                }
                else
                {
                    onShowItem(itemGo, i);
                }
            }
        }

        /// <summary>
        /// Recycles items that have fully left the area on the trailing side. Each is renamed to
        /// the index one pool length ahead or behind, moved by the pool's span, and rebound or
        /// hidden. With ItemCount 15, 4 columns and item width 100, Item17 leaving right while
        /// moving right becomes Item2 and moves 500 left.
        /// </summary>
        private void dispatchItem()
        {
            for (int i = 0; i < _itemGoList.Count; i++)
            {
                GameObject itemObj = _itemGoList[i];
                Vector3 itemWorldPos = itemObj.transform.position;
                Vector3 itemPos = this.transform.InverseTransformPoint(itemWorldPos);
                if (this.moveType == MoveType.Horizontal)
                {
                    // Half the area plus half an item means the item is completely outside.
                    float maxDisX = areaWidth * 0.5f + itemWidth * 0.5f;
                    Vector3 disV3 = new Vector3((ColCount + 1) * itemWidth, 0, 0);
                    if (itemPos.x > maxDisX && _moveDirection == MoveDirection.Right)
                    {
                        int itemIndex = getIndexByItem(itemObj) - ItemCount;
                        int tableColIndex = getTableColIndexByIndex(itemIndex);
                        // Moving back, the new index must not be negative; moving forward, its
                        // column must still lie within the data.
                        if (itemIndex >= 0 && tableColIndex >= 0)
                        {
                            itemObj.name = "Item" + itemIndex;
                            itemObj.transform.localPosition -= disV3;
                            if (itemIndex < _dataLength)
                            {
                                itemObj.SetActive(true);
                                onShowItem(itemObj, itemIndex);
                            }
                            else
                            {
                                itemObj.SetActive(false);
                            }
                        }
                    }
                    else if (itemPos.x < -maxDisX && _moveDirection == MoveDirection.Left)
                    {
                        int itemIndex = getIndexByItem(itemObj) + ItemCount;
                        int tableColIndex = getTableColIndexByIndex(itemIndex);
                        if (itemIndex >= 0 && tableColIndex < DataColCount)
                        {
                            itemObj.name = "Item" + itemIndex;
                            itemObj.transform.localPosition += disV3;
                            if (itemIndex < _dataLength)
                            {
                                itemObj.SetActive(true);
                                onShowItem(itemObj, itemIndex);
                            }
                            else
                            {
                                itemObj.SetActive(false);
                            }
                        }
                    }
                }
                if (this.moveType == MoveType.Vertical)
                {
                    float maxDisY = areaHeight * 0.5f + itemHeight * 0.5f;
                    Vector3 disV3 = new Vector3(0, (RowCount + 1) * itemHeight, 0);
                    if (itemPos.y > maxDisY && _moveDirection == MoveDirection.Up)
                    {
                        int itemIndex = getIndexByItem(itemObj) + ItemCount;
                        int tableRowIndex = getTableRowIndexByIndex(itemIndex);
                        if (itemIndex >= 0 && tableRowIndex < DataRowCount)
                        {
                            itemObj.name = "Item" + itemIndex;
                            itemObj.transform.localPosition -= disV3;
                            if (itemIndex < _dataLength)
                            {
                                itemObj.SetActive(true);
                                onShowItem(itemObj, itemIndex);
                            }
                            else
                            {
                                itemObj.SetActive(false);
                            }
                        }
                    }
                    else if (itemPos.y < -maxDisY && _moveDirection == MoveDirection.Down)
                    {
                        int itemIndex = getIndexByItem(itemObj) - ItemCount;
                        int tableRowIndex = getTableRowIndexByIndex(itemIndex);
                        if (itemIndex >= 0 && tableRowIndex >= 0)
                        {
                            itemObj.name = "Item" + itemIndex;
                            itemObj.transform.localPosition += disV3;
                            if (itemIndex < _dataLength)
                            {
                                itemObj.SetActive(true);
                                onShowItem(itemObj, itemIndex);
                            }
                            else
                            {
                                itemObj.SetActive(false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A name that does not parse yields 0.
        /// </summary>
        private int getIndexByItem(GameObject itemGo)
        {
            int index = 0;
            int.TryParse(itemGo.name.Replace("Item", string.Empty), out index);
            return index;
        }

        /// <summary>
        /// Gives a data index's default position in container space. Vertical with 4 columns: index
        /// 9 is column 1, row 2, at (1.5w, -2.5h).
        /// </summary>
        private Vector3 getItemDefaultPosByIndex(int index)
        {
            int tableColIndex = getTableColIndexByIndex(index);
            int tableRowIndex = getTableRowIndexByIndex(index);
            Vector3 defaultPos = Vector3.zero;
            defaultPos.x = itemWidth * (0.5f + tableColIndex);
            defaultPos.y = itemHeight * (0.5f + tableRowIndex) * -1.0f;
            return defaultPos;
        }

        #endregion

        #region DataIndex

        /// <summary>
        /// In horizontal mode this is the row within the fixed rows; in vertical mode it is the
        /// data row. Vertical with 4 columns: index 9 gives 2.
        /// </summary>
        private int getTableRowIndexByIndex(int index)
        {
            if (this.moveType == MoveType.Horizontal)
            {
                return index % RowCount;
            }
            else if (this.moveType == MoveType.Vertical)
            {
                return index / ColCount;
            }
            return 0;
        }

        /// <summary>
        /// In horizontal mode this is the data column; in vertical mode it is the column within the
        /// fixed columns.
        /// </summary>
        private int getTableColIndexByIndex(int index)
        {
            if (this.moveType == MoveType.Horizontal)
            {
                return index / RowCount;
            }
            else if (this.moveType == MoveType.Vertical)
            {
                return index % ColCount;
            }
            return 0;
        }

        /// <summary>
        /// Linear search by parsed name; int.Parse throws if a name holds no number. Returns null
        /// when the index is not in the pool.
        /// </summary>
        private GameObject getItemByIndex(int index)
        {
            for (int i = 0; i < _itemGoList.Count; i++)
            {
                int tempIndex = int.Parse(_itemGoList[i].name.Replace("Item", string.Empty));
                if (tempIndex == index)
                {
                    return _itemGoList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// One-based: index 9 with 4 columns is row 3.
        /// </summary>
        private int getDataRowIndexByIndex(int index)
        {
            int rowIndex = index / ColCount + 1;
            return rowIndex;
        }

        private int getDataColIndexByIndex(int index)
        {
            int colIndex = index / RowCount + 1;
            return colIndex;
        }

        #endregion

        #region Util

        /// <summary>
        /// Solves for the container offset that puts the index's default position where its item
        /// currently appears, so container = current - default on the scroll axis. The index must
        /// be in the pool. Vertical, item 100 high, index 8 with 4 columns (default y -250) seen at
        /// area y 30: container y = 250 + 30 = 280.
        /// </summary>
        private Vector3 getContainerPosByIndex(int index)
        {
            Vector3 curContainerPos = Vector3.zero;
            GameObject dataIndexItemGo = getItemByIndex(index);
            Vector3 dataIndexItemTableLocalPos = this.transform.InverseTransformPoint(dataIndexItemGo.transform.position);
            if (this.moveType == MoveType.Horizontal)
            {
                curContainerPos.y = areaHeight / 2.0f;
                int dataColIndex = getDataColIndexByIndex(index) - 1;
                float itemDefaultLocalPosX = itemWidth * (0.5f + dataColIndex);
                if (dataIndexItemTableLocalPos.x >= 0)
                {
                    curContainerPos.x = Mathf.Abs(itemDefaultLocalPosX) - Mathf.Abs(dataIndexItemTableLocalPos.x);
                }
                else
                {
                    curContainerPos.x = Mathf.Abs(itemDefaultLocalPosX) + Mathf.Abs(dataIndexItemTableLocalPos.x);
                }
                curContainerPos.x *= -1.0f;
            }
            if (this.moveType == MoveType.Vertical)
            {
                curContainerPos.x = areaWidth / 2.0f * -1.0f;
                int dataRowIndex = getDataRowIndexByIndex(index) - 1;
                float itemDefaultLocalPosY = itemHeight * (0.5f + dataRowIndex) * -1.0f;
                if (dataIndexItemTableLocalPos.y >= 0)
                {
                    curContainerPos.y = Mathf.Abs(itemDefaultLocalPosY) + Mathf.Abs(dataIndexItemTableLocalPos.y);
                }
                else
                {
                    curContainerPos.y = Mathf.Abs(itemDefaultLocalPosY) - Mathf.Abs(dataIndexItemTableLocalPos.y);
                }
            }
            return curContainerPos;
        }

        #endregion
    }
}
