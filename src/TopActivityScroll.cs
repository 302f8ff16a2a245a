/*
 * Runs a carousel of activity banners, one child per bean, named by the bean id. The bean at
 * mCurIndex sits centred at full size, and the beans on each side shrink by SCALE_SIZE at each
 * step out and get lower panel depths. Once idle for AUTO_MOVE_INTERVAL, it moves on one step by
 * itself; a drag or a click on a side banner also starts a move. Move tweens toward the new
 * layout, then stores mCurIndex and snaps with UpdateScaleAndPos. mAutoMoving and mManualMoving
 * keep moves from overlapping, and a click on the centred banner dispatches its activity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TopActivityScroll : MonoBehaviour
{
    /// <summary>
    /// Each step away from the centre multiplies scale and width by this, so the scales run 1, 0.8,
    /// 0.64.
    /// </summary>
    public const float SCALE_SIZE = 0.8f;
    /// <summary>
    /// Real-time seconds since mLastMoveTime before an automatic move may start.
    /// </summary>
    public const float AUTO_MOVE_INTERVAL = 3f;
    /// <summary>
    /// A remaining time above this shows no countdown text.
    /// </summary>
    public const int FOREVER_ACTION_TIME = 31536000;

    static TopActivityScroll sInstance;

    List<LoginActivityBean> mSortedBeans;

    bool mAutoMoving;
    bool mManualMoving;

    /// <summary>
    /// Open sets this to beans.Count / 2; UpdateActivity builds nothing while it lies outside the
    /// list.
    /// </summary>
    int mCurIndex = -1;
    /// <summary>
    /// A negative value means unset; Update fills it in on the first frame so the first automatic
    /// move waits a full interval.
    /// </summary>
    float mLastMoveTime = -1;

    void Start()
    {
        StartCoroutine(UpdateCountDown());
    }

    /// <summary>
    /// Allows a move only when no move is running, the interval has passed and there are at least
    /// two beans to rotate.
    /// </summary>
    bool CanAutoMove()
    {
        if (mManualMoving)
        {
            return false;
        }

        if (mAutoMoving)
        {
            return false;
        }

        if (Time.realtimeSinceStartup - mLastMoveTime < AUTO_MOVE_INTERVAL)
        {
            return false;
        }

        if (mSortedBeans == null)
        {
            return false;
        }

        if (mSortedBeans.Count <= 1)
        {
            return false;
        }

        return true;
    }

    void Update()
    {
        if (mLastMoveTime < 0)
        {
            mLastMoveTime = Time.realtimeSinceStartup;
        }
        if (Time.frameCount % 10 != 0)
        {
            return;
        }

        if (CanAutoMove())
        {
            mAutoMoving = true;
            // A page delta of 1 centres the bean after the current one.
            StartCoroutine(Move(1, 0.5f));
        }
    }

    /// <summary>
    /// Unlike the normal list, this one has no not-yet-started state, so only ended, very long and
    /// counting-down cases occur.
    /// </summary>
    void SetCountDownTime(LoginActivityBean bean, Transform tr)
    {
        int cd = (int)bean.end_time - TimeManager.GetServerTime();
        string desc = string.Empty;
        if (cd <= 0)
        {
            desc = "已结束";
        }
        else if (cd > FOREVER_ACTION_TIME)
        {
            desc = string.Empty;
        }
        else
        {
            desc = UtilMath.FormatCdTime(cd);
        }
        tr.Find("Desc").gameObject.GetComponent<UILabel>().text = desc;
    }

    void SetImage(LoginActivityBean bean, Transform tr)
    {
        // Banners use bean.image, while the normal list uses bean.icon.
        tr.Find("Icon").gameObject.GetComponent<UISprite>().spriteName = bean.image;
    }

    IEnumerator UpdateCountDown()
    {
        while (true)
        {
            // Refreshes at once and then every half second, and skips beans that have no child.
            if (mSortedBeans != null)
            {
                foreach (LoginActivityBean bean in mSortedBeans)
                {
                    string id = bean.id;
                    Transform tr = transform.Find(id);
                    if (tr == null)
                    {
                        continue;
                    }

                    SetCountDownTime(bean, tr);
                }
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Snaps every banner into place around mCurIndex. Example with 5 beans and centre width W:
    /// step 1 puts the beans at centre±1 at ±W/2, scale 0.8 and depth d−1. Step 2 puts centre±2 at
    /// ±0.9W, scale 0.64 and depth d−3. With an even count, the bean opposite the centre is reached
    /// from both sides and ends on the right.
    /// </summary>
    public void UpdateScaleAndPos()
    {
        int beanCount = mSortedBeans.Count;
        int halfCount = beanCount / 2;

        int middle = mCurIndex;
        LoginActivityBean middleBean = mSortedBeans[middle];
        Transform middleTr = transform.Find(middleBean.id);
        middleTr.localScale = Vector3.one;
        middleTr.localPosition = Vector3.zero;

        // Spacing comes from the centre banner's collider width.
        float width = middleTr.gameObject.GetComponent<BoxCollider>().size.x;
        float xOffset = 0;
        float scaleSize = 1;

        int depth = middleTr.gameObject.GetComponent<UIPanel>().depth;


        for (int i = 1; i <= halfCount; i++)
        {
            xOffset += width / 2;
            scaleSize *= SCALE_SIZE;
            // Depth drops by i at each step, so it falls d−1, d−3, d−6 going outward.
            depth = depth - i;
            width *= SCALE_SIZE;
            // Adding beanCount before the modulo wraps to the end of the list; for example, middle
            // 0 gives left = beanCount − 1.
            int left = (middle - i + beanCount) % beanCount;
            if (left >= 0)
            {
                LoginActivityBean bean = mSortedBeans[left];
                Transform tr = transform.Find(bean.id);
                tr.localScale = new Vector3(scaleSize, scaleSize, scaleSize);
                tr.localPosition = new Vector3(-xOffset, 0, 0);
                tr.gameObject.GetComponent<UIPanel>().depth = depth;
            }

            int right = (middle + i) % beanCount;
            if (right < beanCount)
            {
                LoginActivityBean bean = mSortedBeans[right];
                Transform tr = transform.Find(bean.id);
                tr.localScale = new Vector3(scaleSize, scaleSize, scaleSize);
                tr.localPosition = new Vector3(xOffset, 0, 0);
                tr.gameObject.GetComponent<UIPanel>().depth = depth;
            }
        }
    }

    /// <summary>
    /// Uses the same geometry as UpdateScaleAndPos but tweens to it over moveTime. After the wait
    /// it stores the new centre, snaps the exact layout and clears both move flags.
    /// </summary>
    IEnumerator Move(int pageDelta, float moveTime)
    {
        // Recorded at the start, so the auto-move interval counts from when a move begins.
        mLastMoveTime = Time.realtimeSinceStartup;
        int beanCount = mSortedBeans.Count;
        int halfCount = beanCount / 2;

        // Example: with 5 beans, centre 0 and pageDelta −1, the new centre is (0 − 1 + 5) % 5 = 4.
        int middle = (mCurIndex + pageDelta + beanCount) % beanCount;
        LoginActivityBean middleBean = mSortedBeans[middle];
        Transform middleTr = transform.Find(middleBean.id);
        TweenPosition.Begin(middleTr.gameObject, moveTime, Vector3.zero);
        TweenScale.Begin(middleTr.gameObject, moveTime, Vector3.one);

        float width = middleTr.gameObject.GetComponent<BoxCollider>().size.x;
        float xOffset = 0;
        float scaleSize = 1;

        int depth = middleTr.gameObject.GetComponent<UIPanel>().depth;


        for (int i = 1; i <= halfCount; i++)
        {
            xOffset += width / 2;
            scaleSize *= SCALE_SIZE;
            depth = depth - i;
            width *= SCALE_SIZE;
            int left = (middle - i + beanCount) % beanCount;
            if (left >= 0)
            {
                LoginActivityBean bean = mSortedBeans[left];
                Transform tr = transform.Find(bean.id);
                Vector3 toScale = new Vector3(scaleSize, scaleSize, scaleSize);
                Vector3 toPos = new Vector3(-xOffset, 0, 0);
                // Depth is set at once rather than tweened, so the stacking order changes as the
                // move begins.
                tr.gameObject.GetComponent<UIPanel>().depth = depth;
                TweenScale.Begin(tr.gameObject, moveTime, toScale);
                TweenPosition.Begin(tr.gameObject, moveTime, toPos);
            }

            int right = (middle + i) % beanCount;
            if (right < beanCount)
            {
                LoginActivityBean bean = mSortedBeans[right];
                Transform tr = transform.Find(bean.id);
                Vector3 toScale = new Vector3(scaleSize, scaleSize, scaleSize);
                Vector3 toPos = new Vector3(xOffset, 0, 0);
                tr.gameObject.GetComponent<UIPanel>().depth = depth;
                TweenScale.Begin(tr.gameObject, moveTime, toScale);
                TweenPosition.Begin(tr.gameObject, moveTime, toPos);
            }
        }

        yield return new WaitForSeconds(moveTime);

        mCurIndex = middle;
        UpdateScaleAndPos();

        mAutoMoving = false;
        mManualMoving = false;
    }

    /// <summary>
    /// A positive x delta (dragging right) centres the previous bean, and any other delta centres
    /// the next one. Further drags are ignored until the started move clears mManualMoving.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        if (mAutoMoving)
        {
            StopCoroutine("Move");
            // Clears the auto flag so this drag can start its own move.
            mAutoMoving = false;
        }
        if (mManualMoving)
        {
            return;
        }

        mManualMoving = true;
        if (delta.x > 0)
        {
            StartCoroutine(Move(-1, 0.5f));
        }
        else
        {
            StartCoroutine(Move(1, 0.5f));
        }
    }

    void DelAllChildren()
    {
        foreach (Transform child in transform)
        {
            UIManager.DestoryUI(child);
        }
    }

    /// <summary>
    /// Rebuilds all banners and lays them out; it needs a valid mCurIndex, which Open sets before
    /// calling this.
    /// </summary>
    void UpdateActivity()
    {
        DelAllChildren();

        if (mSortedBeans == null)
        {
            return;
        }

        int beanCount = mSortedBeans.Count;
        if (beanCount <= 0)
        {
            return;
        }

        if (mCurIndex < 0 || mCurIndex >= beanCount)
        {
            return;
        }

        string childPath = "UI/Panels/LoginReward/TopActivityItem";
        string parentPath = UtilUnity.GetFullPath(transform);

        foreach (LoginActivityBean bean in mSortedBeans)
        {
            Transform child = UIManager.InstantiateToParent(childPath, parentPath, bean.id);
            UIEventSender sender = child.gameObject.AddComponent<UIEventSender>();
            // The sender sits on the child, so its name is the bean id that OnClickAction reads.
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(child), OnClickAction, sender);
            child.Find("Name").gameObject.GetComponent<UILabel>().text = bean.name;
            SetCountDownTime(bean, child);
            SetImage(bean, child);
        }

        UpdateScaleAndPos();
    }

    /// <summary>
    /// A click on the centred banner dispatches its activity; any other banner moves the carousel
    /// one step toward it.
    /// </summary>
    void OnClickAction(object param)
    {
        UIEventSender sender = (UIEventSender)param;
        string activityID = sender.name;
        LoginActivityBean middle = mSortedBeans[mCurIndex];
        if (middle.id == activityID)
        {
            LoginActivity.DispatchActivityEvent(activityID, sender);
        }
        else
        {
            int i = 0;
            foreach (LoginActivityBean bean in mSortedBeans)
            {
                if (bean.id == activityID)
                {
                    break;
                }
                i++;
            }

            int beanCount = mSortedBeans.Count;
            int halfCount = beanCount / 2;
            // Together with lastRightIndex this marks the left half including the centre. Example
            // with 5 beans and centre 0: the range is 3..0, so it wraps, and i in {3, 4, 0} calls
            // Next while {1, 2} calls Prev.
            int firstLeftIndex = (mCurIndex - halfCount + beanCount) % beanCount;
            int lastRightIndex = (mCurIndex + 0) % beanCount;

            // When the range wraps past the end of the list, membership becomes an OR of the two
            // ends.
            if (firstLeftIndex > lastRightIndex)
            {
                if (i >= firstLeftIndex || i <= lastRightIndex)
                {
                    Next(1);
                }
                else
                {
                    Prev(1);
                }
            }
            else
            {
                if (i >= firstLeftIndex && i <= lastRightIndex)
                {
                    Next(1);
                }
                else
                {
                    Prev(1);
                }
            }

        }
    }

    /// <summary>
    /// Starts a one-step move with pageDelta 1, centring the bean after the current one.
    /// </summary>
    void Prev(int i)
    {
        if (mSortedBeans == null || mSortedBeans.Count <= 0)
        {
            return;
        }
        StartCoroutine(Move(1, 0.5f));
    }

    /// <summary>
    /// Starts a one-step move with pageDelta −1, centring the bean before the current one.
    /// </summary>
    void Next(int i)
    {
        if (mSortedBeans == null || mSortedBeans.Count <= 0)
        {
            return;
        }
        StartCoroutine(Move(-1, 0.5f));
    }

    public static void Open(Transform targetTr, List<LoginActivityBean> beans)
    {
        if (sInstance != null)
        {
            Destroy(sInstance);
        }

        sInstance = targetTr.gameObject.AddComponent<TopActivityScroll>();
        sInstance.mSortedBeans = beans;
        // Starts at the middle bean; for example, 5 beans start at index 2 and 4 beans at index 2.
        // An empty list gives 0, and UpdateActivity then builds nothing.
        sInstance.mCurIndex = beans.Count / 2;
        sInstance.UpdateActivity();
    }

    /// <summary>
    /// Removes the banners before destroying the component.
    /// </summary>
    public static void Close()
    {
        if (sInstance != null)
        {
            sInstance.DelAllChildren();
            Destroy(sInstance);
        }
    }
}
