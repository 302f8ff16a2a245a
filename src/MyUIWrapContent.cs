/*
 * Shows a long list of cells inside an NGUI UIScrollView by recycling a grid of child objects a
 * little larger than the panel's clip area. Init finds the parent UIPanel and its UIScrollView,
 * measures the template, sizes the grid, clones the children and hooks the panel's onClipMove so
 * WrapContent runs whenever the content scrolls. WrapContent moves children that drift more than
 * half the grid span from the panel centre to the other side and refills them through onInitItem.
 * MoveToIndex scrolls with MoveRelative while shifting children by whole cells so they keep
 * covering the view.
 */
using UnityEngine;
using GameObjectUtil = Sword.GameObjectUtil;

[AddComponentMenu("NGUI/Interaction/My Wrap Content")]
public class MyUIWrapContent : MonoBehaviour
{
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

    private Transform mTrans;
    private UIPanel mPanel;
    private UIScrollView mScroll;

    /// <summary>
    /// Horizontal or vertical layout?
    /// </summary>
    private bool mHorizontal = false;

    /// <summary>
    /// Local centre of the cell with index 0, placed relative to the panel in Init; index and
    /// position conversions measure from it.
    /// </summary>
    Vector3 Pos0 = Vector3.zero;

    public int _maxPerLine = 1;

    /// <summary>
    /// Cell count, if known. If not known -1
    /// </summary>
	public int _cellCount = -1;

    GameObject _childModel;

    public delegate void OnInitItem(GameObject go, int index);
    public delegate void OnCreateItem(GameObject go);

    /// <summary>
    /// Pending target for MoveToIndex; Init applies it once the grid is built.
    /// </summary>
    int _moveToIndex = -1;

    /// <summary>
    /// Setting a new prefab clears every existing child. If the view was already initialised, Init
    /// runs again to rebuild it.
    /// </summary>
    public void Set(GameObject prefab, int _cellWidth, int _cellHeight, int _maxPerLine = 1, OnInitItem fillAct = null, OnCreateItem initAct = null)
    {
        bool wasInited = inited;
        inited = false;
        this._cellWidth = _cellWidth;
        this._cellHeight = _cellHeight;
        onInitItem = fillAct;
        onCreateItem = initAct;
        this._maxPerLine = _maxPerLine;
        ChildModel = prefab;
        if (wasInited)
            Init();
    }

    void Awake()
    {
        // All children start hidden so the template and any leftover cells stay invisible until
        // updateAllChild shows those with valid indices.
        GameObject[] childs = GameObjectUtil.GetChilds(gameObject);
        foreach (GameObject child in childs)
        {
            child.SetActive(false);
        }
    }

    void Start()
    {
        Init();
    }

    public void SetCellCount(int cellCount, bool rePosition = true)
    {
        int oldcellCount = _cellCount;
        _cellCount = cellCount;
        if (!inited)
            return;

        // A forced reposition or an empty list lays the grid out again and resets the scroll view;
        // a shrinking list goes through MoveToIndex for the new last cell, which lays out again
        // and scrolls as far as that cell allows; a growing list only refreshes in place.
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

    public void WrapContent()
    {
        // Half the span of the child grid along the scroll axis; e.g. 5 rows of height 80 give
        // extents 200, and a child more than 200 from the panel centre jumps 400 to the other
        // side.
        float extents = mHorizontal ? _cellWidth * colNum * 0.5f : _cellHeight* rowNum * 0.5f;

        Vector3[] corners = mPanel.worldCorners;

        for (int i = 0; i < 4; ++i)
        {
            Vector3 v = corners[i];
            v = mTrans.InverseTransformPoint(v);
            corners[i] = v;
        }

        // Centre of the panel's clip area in this object's local space, from the midpoint of two
        // opposite world corners.
        Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);

        float minDist = extents * 2f;

        GameObject[] childs = GameObjectUtil.GetChilds(gameObject);
        for (int i = 0; i < childs.Length; ++i)
        {
            Transform t = childs[i].transform;
            Vector3 pos = t.localPosition;
            int index = getIndex(pos);

            float distance = mHorizontal ? t.localPosition.x - center.x : t.localPosition.y - center.y;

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

            index = getIndex(pos);

            //超过index范围
            if (distance < -extents || distance > extents)
            {
                // A wrapped child is moved, shown and filled only when its new position maps to a
                // valid cell, so slots never wrap past the first or last index.
                if (index >= 0 && index < _cellCount)
                {
                    t.localPosition = pos;
                    t.gameObject.SetActive(true);
                    if (onInitItem != null)
                        onInitItem(t.gameObject, index);
                }
            }
        }
    }

    public void Init()
    {
        if (ChildModel == null)
        {
            return;
        }

        mTrans = transform;
        // Needs a UIPanel above this object with a UIScrollView on it; without either, Init stops
        // before building anything.
        mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (mPanel == null)
        {
            return;
        }

        mScroll = mPanel.GetComponent<UIScrollView>();
        if (mScroll == null)
        {
            Debug.LogError("组件必须与scroll一起使用");
            return;
        }

        // Replaces the panel's clip-move callback so OnMove, and with it WrapContent, runs
        // whenever the content scrolls.
        mScroll.GetComponent<UIPanel>().onClipMove = OnMove;

        mHorizontal = (mScroll.movement == UIScrollView.Movement.Horizontal);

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
                // E.g. a panel 400 high with cells 90 high fits floor(4.44) = 4 rows, and the cell
                // height becomes 100 so the rows fill the panel; at least one row is kept.
                _maxPerLine = Mathf.Max(Mathf.FloorToInt(mPanel.height / _cellHeight), 1);
                _cellHeight = (int)(mPanel.height / _maxPerLine);
            }
            else
            {
                _maxPerLine = Mathf.Max(Mathf.FloorToInt(mPanel.width / _cellWidth), 1);
                _cellWidth = (int)(mPanel.width / _maxPerLine);
            }      
        }

        Vector3[] corners = mPanel.worldCorners;
		Vector3 upLeft = Vector3.zero;
		// The top-left world corner moved in by half the panel size, so upLeft is in fact the
		// panel centre in local space.
		upLeft.x = mTrans.InverseTransformPoint(corners[1]).x + mPanel.width / 2;
		upLeft.y = mTrans.InverseTransformPoint(corners[1]).y - mPanel.height / 2;

		// Centre of the top-left cell when the grid starts at the panel's top-left corner; the
		// non-scrolling coordinate is recentred below.
		Pos0.x = (int)(mTrans.InverseTransformPoint(corners[1]).x + _cellWidth / 2.0);
        Pos0.y = (int)(mTrans.InverseTransformPoint(corners[1]).y - _cellHeight / 2.0);

        colNum = Mathf.CeilToInt(mPanel.width / _cellWidth);
        rowNum = Mathf.CeilToInt(mPanel.height / _cellHeight);

        //水平
        if (mHorizontal)
        {
            rowNum = Mathf.Min(_maxPerLine, rowNum);

            // A spare line is added when the lines overshoot the panel by less than 0.8 of a cell,
            // e.g. width 500 with cells 100 gives 6 columns.
            if (colNum * _cellWidth - mPanel.width < _cellWidth * 0.8)
            {

                colNum ++;
            }
            // Rows are centred on the panel centre; e.g. 3 rows of 100 put the first row 100 above
            // it.
            Pos0.y = (rowNum - 1) * _cellHeight / 2 + upLeft.y;
        }
        else
        {
            colNum = Mathf.Min(_maxPerLine, colNum);

            if (rowNum * _cellHeight - mPanel.height < _cellHeight * 0.8)
            {
                rowNum ++;
            }

            Pos0.x = (1 - colNum) * _cellWidth / 2 + upLeft.x;
        }

        createChild();
      
        // inited is set before MoveToIndex so a target stored by an earlier call is applied now
        // instead of being stored again.
        Resetposition();
        inited = true;
        MoveToIndex(_moveToIndex);
    }

    public void Resetposition()
    {
        GameObject[] childs = GameObjectUtil.GetChilds(gameObject);
        // Does nothing until the pool has a child for every grid slot, since the loop below fills
        // colNum * rowNum slots.
        if (childs.Length == 0 || childs.Length < colNum * rowNum)
            return;

        int i = 0;
        Vector3 pos = childs[i].transform.localPosition;
        for (int col = 0; col < colNum; col++)
        {
            for (int row = 0; row < rowNum; row++)
            {
                pos.x = col * _cellWidth;
                pos.y = -row * _cellHeight;
                childs[i++].transform.localPosition = (pos + Pos0);
            }
        }
        updateAllChild();

        // The scroll view is reset too so the freshly laid-out grid and the clip area start
        // aligned.
        mScroll.ResetPosition();
    }

    /// <summary>
    /// 移动到指定index
    /// </summary>
    /// <param name="index"></param>
    public virtual void MoveToIndex(int index)
    {
        // Invalid indexes are ignored without being stored, leaving any earlier pending target in
        // place.
        if (index < 0 || index >= _cellCount || ChildModel == null)
            return;
        
        _moveToIndex = index;
        if (!inited)
            return;
  
        Resetposition();

        Vector3[] corners = mPanel.worldCorners;

        for (int i = 0; i < 4; ++i)
        {
            Vector3 v = corners[i];
            v = mTrans.InverseTransformPoint(v);
            corners[i] = v;
        }

        // Moves the bottom-right corner in by half a cell, giving where the last cell's centre
        // sits when flush with that corner.
        corners[3].y += _cellHeight / 2;
        corners[3].x -= _cellWidth / 2;


        Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
            
        Vector3 posIndex = getPosByIndex(index); //目标index坐标
        Vector3 putPosEnd = getPosByIndex(_cellCount- 1);//最后一个坐标

        Vector3 dist_center = center - posIndex;  //当前ScrollViewCenter坐标与目标坐标距离
        Vector3 dist_bottomRight = corners[3] - putPosEnd;//当前ScrollView右下坐标与最后一个坐标距离 可以对齐

        //不足一页
        if (mHorizontal)
        {
            // Nothing moves when the target is already at or before the centre, or the content
            // does not reach past the bottom-right corner.
            if (dist_center.x >= 0 || dist_bottomRight.x >= 0)
            {
                return;
            }
        }
        if (!mHorizontal)
        {
            if (dist_center.y <= 0 || dist_bottomRight.y <= 0)
            {
                return;
            }
        }

        Vector3 panel_delta = Vector3.zero;
        Vector3 quzheng_delta = Vector3.zero;//取整 保证对齐
        if (mHorizontal)
        {
            // Both distances are negative here; the larger is the smaller scroll, so the view
            // stops with the target centred or the last cell flush with the edge, whichever comes
            // first.
            panel_delta.x = Mathf.Max(dist_bottomRight.x, dist_center.x);
            quzheng_delta.x = (int)(panel_delta.x / _cellWidth) * _cellWidth;
        }
        else
        {
            panel_delta.y = Mathf.Min(dist_bottomRight.y, dist_center.y);
            quzheng_delta.y = (int)(panel_delta.y / _cellHeight) * _cellHeight;
        }

        

        GameObject[] childs = GameObjectUtil.GetChilds(gameObject);

        foreach (GameObject go in childs)
        {
            //抵消掉scroll的移动
            go.transform.localPosition -= quzheng_delta;
        }

        // Children were first pushed back by the whole-cell part of the scroll, so after
        // MoveRelative they still cover the view with advanced indices; e.g. cells 100 wide and a
        // scroll of -250 shift children by +200, leaving a net -50 on screen.
        mScroll.MoveRelative(panel_delta);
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
                // Every nested collider and the cell itself get a UIDragScrollView, so dragging on
                // a cell drags the list.
                NGUITools.AddMissingComponent<UIDragScrollView>(collider.gameObject);
            }

            BoxCollider boxCollider = NGUITools.AddMissingComponent<BoxCollider>(child);
            NGUITools.AddMissingComponent<UIWidget>(boxCollider.gameObject).depth = cur_widget_depth;
            boxCollider.size = new Vector2(_cellWidth, _cellHeight);

            NGUITools.AddMissingComponent<UIDragScrollView>(child);

            if (onCreateItem != null)
                onCreateItem(child);
        }
    }
        
    private int getIndex(Vector3 pos)
    {
        // Offsets from Pos0 are counted in cells, y growing downwards, and rounded half away from
        // zero; e.g. vertical with 2 per line, Pos0 + (w, -3h) gives index 3 * 2 + 1 = 7.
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
        // Maps an index to its cell position relative to Pos0; e.g. vertical with 2 per line,
        // index 5 is row 2, column 1, at (w, -2h).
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
    /// 当前index
    /// </summary>
    /// <returns></returns>
    public int CurIndex()
    {
        GameObject[] childs = GameObjectUtil.GetChilds(gameObject);
        if (childs.Length == 0)
            return -1;
        float mindist = 10000000.0f;
        Vector3 minPos = childs[0].transform.localPosition;
        // Picks the active child nearest the panel centre along the scroll axis; a sentinel
        // distance left unchanged means no active child, giving -1.
        Vector3 center = scollCenter();

        for (int i = 0; i < childs.Length; ++ i)
        {
            if (!childs[i].activeSelf)
                continue;

            Transform t = childs[i].transform;
            Vector3 pos = t.localPosition;

            float distance = mHorizontal ? t.localPosition.x - center.x : t.localPosition.y - center.y;
            distance = Mathf.Abs(distance);

            if (distance < mindist)
            {
                mindist = distance;
                minPos = t.localPosition;
            }           
        }
        if(mindist == 10000000.0f)
        {
            return -1;
        }

        return getIndex(minPos);
    }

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

    public virtual void OnMove(UIPanel panel)
    {
        // Hooked to the panel's onClipMove in Init; an override replaces the wrapping done on
        // scroll.
        WrapContent();
    }

    Vector3 scollCenter()
    {
        Vector3[] corners = mPanel.worldCorners;

        for (int i = 0; i < 4; ++i)
        {
            Vector3 v = corners[i];
            v = mTrans.InverseTransformPoint(v);
            corners[i] = v;
        }

        return Vector3.Lerp(corners[0], corners[2], 0.5f);
    }
}
