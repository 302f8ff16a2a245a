/*
 * Shows a long list of cells by reusing a small grid of child objects in front of an NGUI
 * draggable camera. Awake reads the view size from the camera's UIViewport; Init measures the cell
 * template, sizes a grid that covers the view, clones children to fill it and lays them out from
 * Pos0. Every frame WrapContent moves any child that drifts more than half the grid span from the
 * camera to the opposite side and refills it through onInitItem with the index its new position
 * maps to. SetCellCount and MoveToIndex move the camera and refresh the children.
 */
using UnityEngine;
using Sword;
[AddComponentMenu("NGUI/Interaction/My Draggable Camera")]
public class MyUIDragCamera : MonoBehaviour
{
    public UIDraggableCamera draggableCamera;
    Transform cameraTrans;
    /// <summary>
    /// Width of each of the wrapped objects. If set to '0', it will be auto-guessed from the prefab.
    /// </summary>
    public int _cellWidth;

    /// <summary>
    /// Height of each of the wrapped objects. If set to '0', it will be auto-guessed from the prefab.
    /// </summary>
	public int _cellHeight;

    private OnInitItem onInitItem = null;
    private OnCreateItem onCreateItem = null;

    /// <summary>
    /// Horizontal or vertical layout?
    /// </summary>
    private bool mHorizontal;

    /// <summary>
    /// Local centre of the cell with index 0, set in Init; getIndex and getPosByIndex count every
    /// cell offset from here in whole cells.
    /// </summary>
    Vector3 Pos0 = Vector3.zero;

    /// <summary>
    /// Cells in each line across the scroll direction: rows per column when horizontal, columns per
    /// row when vertical. Zero makes Init fit as many as the view allows.
    /// </summary>
    public int _maxPerLine = 1;

    /// <summary>
    /// Cell count, if known. If not known -1
    /// </summary>
	public int _cellCount = -1;

    GameObject _childModel;

    public delegate void OnInitItem(GameObject go, int index);
    public delegate void OnCreateItem(GameObject go);

    int _moveToIndex = -1;

    public void Set(GameObject prefab, int _cellWidth, int _cellHeight, int _maxPerLine = 1, OnInitItem fillAct = null, OnCreateItem initAct = null)
    {
        inited = false;
        this._cellWidth = _cellWidth;
        this._cellHeight = _cellHeight;
        onInitItem = fillAct;
        onCreateItem = initAct;
        this._maxPerLine = _maxPerLine;
        ChildModel = prefab;
        if (inited)
            Init();
    }

    private void Start()
    {
        if (!inited)
            Invoke("Init", 0.1f);
    }

    public void SetCellCount(int cellCount, bool rePosition = true)
    {
        int oldcellCount = _cellCount;
        _cellCount = cellCount;
        if (!inited)
            return;

        // A forced reposition or an empty list sends the camera back to its start; a shrinking
        // list goes through MoveToIndex for the new last cell, which refreshes the children after
        // any clamped camera move; a growing list only refreshes in place.
        if (rePosition || cellCount <= 0)
        {
            Resetposition();
        }
        //减少
        else if (cellCount < oldcellCount)
        {
            //position不变 位置想刷新
            MoveToIndex(cellCount - 1);
        }
        else
        {
            updateAllChild();
        }
        enableDrag();
    }

    public void UpdateData()
    {
        updateAllChild();
    }

    public int GetCellCount()
    {
        return _cellCount;
    }

    public GameObject ChildModel
    {
        get
        {
            // Without an assigned prefab the first existing child serves as the template for
            // sizing and cloning.
            if (_childModel == null)
            {
                GameObject[] childs = GameObjectUtil.GetChilds(gameObject);
                if (childs.Length > 0)
                {
                    _childModel = childs[0];
                }
            }
            return _childModel;
        }
        set
        {
            // Only a different, non-null prefab takes effect; the current children are removed so
            // createChild builds a fresh pool from it.
            if (ChildModel != value && value != null)
            {
                GameObjectUtil.RemoveAllChildren(gameObject);
                _childModel = value;
            }
        }
    }

    public  void WrapContent()
    {
        // Half the span of the whole child grid along the scroll axis; e.g. 6 columns of width 100
        // give extents 300, and a child more than 300 from the camera is shifted by minDist 600 to
        // the other side.
        float extents = mHorizontal? _cellWidth * colNum * 0.5f : _cellHeight* rowNum * 0.5f;

        float minDist = extents * 2f;

        GameObject[] childs = GameObjectUtil.GetChilds(gameObject);
        for (int i = 0; i < childs.Length; ++i)
        {
            Transform t = childs[i].transform;
            Vector3 pos = t.localPosition;
            int index = getIndex(pos);

            float distance = mHorizontal ? (t.localPosition.x - cameraTrans.localPosition.x) : (t.localPosition.y - cameraTrans.localPosition.y);

            if (mHorizontal)
            {
                if (distance < -extents)
                {
                    pos.x += minDist;
                }
                else if (distance > extents)
                {
                    pos.x -= minDist;
                }
            }
            else
            {
                if (distance < -extents)
                {
                    pos.y += minDist;
                }
                else if (distance > extents)
                {
                    pos.y -= minDist;
                }
            }

            // The wrapped position is applied and filled only when it maps to a valid cell;
            // otherwise the child stays put, so no slot wraps past the first or last index.
            index = getIndex(pos);

            //超过index范围
            if (distance < -extents || distance > extents)
            {
                if (index >= 0 && index < _cellCount)
                {
                    t.localPosition = pos;
                    if (onInitItem != null)
                        onInitItem(t.gameObject, index);
                }
            }
        }
    }

    public void Init()
    {
        if (draggableCamera == null)
        {
            enabled = false;
            return;
        }

        Camera cam = draggableCamera.GetComponent<Camera>();

        if (ChildModel == null)
        {
            return;
        }

        // A camera wider than it is tall scrolls horizontally; any other shape, square included,
        // is treated as vertical.
        mHorizontal = draggableCamera.scale.x > draggableCamera.scale.y;

        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(ChildModel.transform, true);

        Vector3 Model_Scale = ChildModel.transform.localScale;
        bounds.min = Vector3.Scale(bounds.min, Model_Scale);
        bounds.max = Vector3.Scale(bounds.max, Model_Scale);

        _cellWidth = _cellWidth <= 0 ? (int)(bounds.size.x + 0.5f) : _cellWidth;
        _cellHeight = _cellHeight <= 0 ? (int)(bounds.size.y + 0.5) : _cellHeight;

        if (_maxPerLine == 0)
        {
            //水平
            if (mHorizontal)
            {
                // E.g. a view 500 high with cells 120 high fits floor(4.17) = 4 rows, and the cell
                // height is stretched to 125 so the rows fill the view exactly; at least one row
                // is kept.
                _maxPerLine = Mathf.Max(Mathf.FloorToInt(viewHight/ _cellHeight), 1);
                _cellHeight = (int)(viewHight / _maxPerLine);
            }
            else
            {
                _maxPerLine = Mathf.Max(Mathf.FloorToInt(viewWidth / _cellWidth), 1);
                _cellWidth = (int)(viewWidth / _maxPerLine);
            }      
        }

        // Default centre of the top-left cell in a view centred on this object's origin; the
        // non-scrolling coordinate is recomputed below.
        Pos0.x = (int)((_cellWidth - viewWidth) / 2.0);
        Pos0.y = (int)((viewHight - _cellHeight) / 2.0);

        colNum = Mathf.CeilToInt(viewWidth / _cellWidth);
        rowNum = Mathf.CeilToInt(viewHight / _cellHeight);

        //水平
        if (mHorizontal)
        {
            rowNum = Mathf.Min(_maxPerLine, rowNum);

            // An extra line is added when the lines overshoot the view by less than 0.8 of a cell,
            // leaving a spare line to wrap; e.g. width 500 with cells 100 gives 5 columns,
            // overshoot 0 < 80, so 6.
            if (colNum * _cellWidth - viewWidth < _cellWidth * 0.8)
            {
                colNum++;
            }
            // Integer arithmetic centres the rows on the view, so an odd total height loses half a
            // unit; e.g. 2 rows of 125 give 62.
            Pos0.y = (rowNum - 1) * _cellHeight / 2;
        }
        else
        {
            colNum = Mathf.Min(_maxPerLine, colNum);

            if (rowNum * _cellHeight - viewHight < _cellHeight * 0.8)
            {
                rowNum++;
            }

            Pos0.x = (1 - colNum) * _cellWidth / 2;
        }

        createChild();
        Resetposition();
        MoveToIndex(_moveToIndex);
        enableDrag();
        inited = true;
    }

    public void Resetposition()
    {
        // Puts the camera back at the local position recorded in Awake, so the grid laid out from
        // Pos0 lines up with the view again.
        cameraTrans.localPosition = oldPositon;  
        
        GameObject[] childs = GameObjectUtil.GetChilds(gameObject);
        if (childs.Length == 0)
            return;

        int i = 0;
        // Children are assigned column by column, top to bottom; this needs at least colNum *
        // rowNum children, which createChild provides.
        for (int col = 0; col < colNum; col++)
        {
            for (int row = 0; row < rowNum; row++)
            {
                childs[i++].transform.localPosition = (Pos0 + new Vector3(col * _cellWidth, -row * _cellHeight));
            }
        }
        updateAllChild();
    }

    /// <summary>
    /// 移动到指定index
    /// </summary>
    /// <param name="index"></param>
    public virtual void MoveToIndex(int index)
    {
        _moveToIndex = index;
        if (!inited)
            return;
        Vector3 move_delta = getMoveDelta(index);

        //取整 保证对齐
        Vector3 quzheng_delta = Vector3.zero;
        // The camera moves by the full delta while every child moves by the delta truncated to
        // whole cells, so children stay on grid slots and their indices advance; e.g. cells 100
        // wide and a delta of 250 move the children by 200 and the camera by 250.
        if (mHorizontal)
        {
            quzheng_delta.x = (int)(move_delta.x / _cellWidth) * _cellWidth;
        }
        else
        {
            quzheng_delta.y = (int)(move_delta.y / _cellHeight) * _cellHeight;
        }

        GameObject[] childs = GameObjectUtil.GetChilds(gameObject);

        foreach (GameObject go in childs)
        {
            //抵消掉scroll的移动
            go.transform.localPosition += quzheng_delta;
        }

        draggableCamera.transform.localPosition = draggableCamera.transform.localPosition + move_delta;
      
        updateAllChild();
    }

    /// <summary>
    /// 创建Children
    /// </summary>
    private void createChild()
    {
        GameObject prefab = ChildModel;

        if (prefab == null)
            return;

        // The pool holds one child per grid slot; existing children are kept and only the
        // shortfall is cloned, each named after its slot number.
        int totalCount = rowNum * colNum;
        int childcount = GameObjectUtil.GetChilds(gameObject).Length;
        for (int i = childcount; i < totalCount; i++)
        {
            GameObject go = AssetManager.Clone(prefab);
            go.transform.localScale = prefab.transform.localScale;
            GameObjectUtil.AddChildToParent(gameObject, go, i.ToString());
        }

        GameObject[] childs = GameObjectUtil.GetChilds(gameObject);

        foreach (GameObject child in childs)
        {
            // The cell's own widget ends one below the lowest depth among its colliders, unless
            // all of them are already above it; e.g. cell depth 5 with colliders at 3 and 7 gives
            // 2.
            int cur_widget_depth = NGUITools.AddMissingComponent<UIWidget>(child).depth;

            BoxCollider[] colliders = child.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider collider in colliders)
            {
                int widget_depth = NGUITools.AddMissingComponent<UIWidget>(collider.gameObject).depth;
                if (widget_depth <= cur_widget_depth)
                {
                    cur_widget_depth = widget_depth - 1;
                }
                NGUITools.AddMissingComponent<UIDragCamera>(collider.gameObject).draggableCamera = draggableCamera;
            }

            BoxCollider boxCollider = NGUITools.AddMissingComponent<BoxCollider>(child);
            NGUITools.AddMissingComponent<UIWidget>(boxCollider.gameObject).depth = cur_widget_depth;
            boxCollider.size = new Vector2(_cellWidth, _cellHeight);
            NGUITools.AddMissingComponent<UIDragCamera>(child).draggableCamera = draggableCamera;

            if (onCreateItem != null)
                onCreateItem(child);
        }
    }


    private int getIndex(Vector3 pos)
    {
        // Offsets from Pos0 are counted in cells, y growing downwards, and rounded half away from
        // zero; e.g. vertical with 3 per line, Pos0 + (2w, -4h) gives row 4, column 2, index 4 * 3
        // + 2 = 14.
        float num_v = -(pos - Pos0).y / _cellHeight;
        float num_h = (pos - Pos0).x / _cellWidth;

        int rowIndex = (int)(num_v + (num_v > 0 ? 0.5 : (-0.5)));
        int colIndex = (int)(num_h + (num_h > 0 ? 0.5 : (-0.5)));

        //水平
        if (mHorizontal && colIndex >= 0)
        {
            return colIndex * _maxPerLine + rowIndex;
        }

        //垂直
        if (!mHorizontal && rowIndex >= 0)
        {
            return rowIndex * _maxPerLine + colIndex;
        }
        return -1;
    }
    private Vector3 getPosByIndex(int index)
    {
        // Maps an index to its cell position relative to Pos0; e.g. vertical with 3 per line,
        // index 7 is row 2, column 1, at (w, -2h).
        Vector3 pos = Vector3.zero;
        if (mHorizontal)
        {
            pos.x = index / _maxPerLine * _cellWidth;
            pos.y = index % _maxPerLine * _cellHeight;
        }
        else
        {
            pos.x = index % _maxPerLine * _cellWidth;
            pos.y = -(index / _maxPerLine) * _cellHeight;
        }
        return pos + Pos0;
    }

    int rowNum, colNum;

    bool inited = false;

    /// <summary>
    /// 刷新ChildView 包括UI位置 和数据
    /// </summary>
    private void updateAllChild()
    {
        GameObject[] childs = GameObjectUtil.GetChilds(gameObject);
        for (int i = 0; i < childs.Length; i++)
        {
            Vector3 v = childs[i].transform.localPosition;
            int index = getIndex(childs[i].transform.localPosition);
            // Children mapping to a valid index are shown and filled; the rest are hidden, so a
            // count of -1 or 0 hides every child.
            if (index >= 0 && index < _cellCount)
            {
                childs[i].SetActive(true);
                if (onInitItem != null)
                {
                    onInitItem(childs[i], index);
                }
            }
            else
            {
                childs[i].SetActive(false);
            }
        }        
    }

    //  算出需要移动的距离
    Vector3 getMoveDelta(int index)
    {
        Vector3 delta = Vector3.zero;

        if (index < 0 || index >= _cellCount || ChildModel == null)
            return delta;

        Vector3 posIndex = getPosByIndex(index);  //目标index坐标
        Vector3 posTail = getPosByIndex(_cellCount - 1); //最后一个坐标

        //当前CameraCenter坐标与目标坐标距离
        Vector3 dist_center = posIndex - draggableCamera.transform.localPosition;

        //当前Camera右下坐标与最后一个坐标距离 对齐
        Vector3 dist_bottomRight = posTail + new Vector3(_cellWidth / 2, -_cellHeight / 2) + new Vector3(-viewWidth / 2, viewHight / 2) - draggableCamera.transform.localPosition;

        //限制不超过界限
        if (mHorizontal)
        {
            // Horizontal: the camera moves toward centring the target but no further than aligning
            // the last cell's right edge with the view's right edge, and never backwards.
            delta.x = Mathf.Min(dist_bottomRight.x, dist_center.x);
            delta.x = Mathf.Max(delta.x, 0);
        }
        else
        {
            // Vertical works in negative y, so max and min swap roles: no lower than the bottom
            // alignment and never above zero.
            delta.y = Mathf.Max(dist_bottomRight.y, dist_center.y);
            delta.y = Mathf.Min(0, delta.y);
        }

        return delta;
    }

    public int CurIndex()
    {
        GameObject[] childs = GameObjectUtil.GetChilds(gameObject);
        if (childs.Length == 0)
            return -1;
        // Sentinel distance; if it is unchanged after the loop no active child was found and -1 is
        // returned.
        float mindist = 10000000.0f;
        Vector3 minPos = childs[0].transform.localPosition;

        foreach (GameObject child in childs)
        {
            if (!child.activeSelf)
                continue;

            float dis;

            if (mHorizontal)
            {
                dis = Mathf.Abs(child.transform.localPosition.x - cameraTrans.localPosition.x);
            }
            else
            {
                dis = Mathf.Abs(child.transform.localPosition.y - cameraTrans.localPosition.y);
            }
            if (dis < mindist)
            {
                mindist = dis;
                minPos = child.transform.localPosition;
            }
        }

        if(mindist == 10000000.0f)
        {
            return -1;
        }

        return getIndex(minPos);
    }

    float viewHight;

    float viewWidth;

    void Awake()
    {
        if (draggableCamera == null)
        {
            draggableCamera = this.transform.parent.GetComponentInChildren<UIDraggableCamera>();
        }

        if (draggableCamera != null)
        {
            UIViewport viewPort = draggableCamera.GetComponent<UIViewport>();
            cameraTrans = draggableCamera.transform;

            // The camera's starting local position is kept for Resetposition, and this object is
            // placed at the camera's world position so the grid starts centred in view.
            oldPositon = cameraTrans.localPosition;
            transform.position = cameraTrans.position;

            viewHight = Mathf.Abs(viewPort.bottomRight.localPosition.y - viewPort.topLeft.localPosition.y);
            viewWidth = Mathf.Abs(viewPort.bottomRight.localPosition.x - viewPort.topLeft.localPosition.x);
        }
    }

    Vector3 oldPositon;

    void Update()
    {
        WrapContent();
    }

    private void enableDrag()
    {
        UIDragCamera[] drags = GetComponentsInChildren<UIDragCamera>();
        int childCount = 0;
        foreach (GameObject go in GameObjectUtil.GetChilds(gameObject))
        {
            if (go.activeSelf)
            {
                childCount++;
            }
        }

        // UIDragCamera components under this object are enabled only when there are more cells
        // than active children, so a list shown in full cannot be dragged.
        bool showdrag = childCount < _cellCount;

        foreach (UIDragCamera drag in drags)
        {
            drag.enabled = showdrag;
        }
    }
}
