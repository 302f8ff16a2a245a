/*
 * Drives the main scene camera from touch gestures and scripted moves. Every positioning call
 * funnels into SetPosition, which clamps to per-axis bounds and stores a target; LateUpdate then
 * glides the transform toward that target by Speed units per frame, while SetDirectPosition also
 * snaps there at once. Drags pan across the y=0 ground plane, pinches slide along the view
 * direction, and releases add a fling scaled by xySlide or zSlide. Timed eases run as coroutines
 * that a shared version counter cancels, and scene presets swap bounds, speed and rotation on the
 * static instance.
 */
using UnityEngine;
using System.Collections;
using Sword;
using System.Collections.Generic;
/// <summary>
/// 平滑摄像机＋最小/最大缩放距离
/// </summary>
public class MainCamera : MonoBehaviour
{

    /// <summary>
    /// Set in Awake; the last camera to wake becomes the one that scene presets and other code
    /// reach through Instance.
    /// </summary>
    private static MainCamera instance;

    public static MainCamera Instance
    {
        get { return instance; }
    }

    #region variables
    /// <summary>
    /// 摄像机默认位置
    /// </summary>
    static public Vector3 inMainScenePosition = new Vector3(5.6f, 61f, -7.89f);
    /// <summary>
    /// Static, so the saved pose outlives this component; SaveTransform overwrites both fields, and
    /// the scene presets reapply this rotation.
    /// </summary>
    static public Vector3 inMainSceneRotation = new Vector3(51.51666f, 35.90784f, -2.207062f);

    /// <summary>
    /// Latched in OnDragBegin from CanMoveCamera, so a drag that starts over UI stays ignored until
    /// it ends.
    /// </summary>
    private bool isCanDrag;
    public float minX = -80f;
    public float maxX = 80f;

    public float minY = 29.43522f;
    public float maxY = 120f;

    public float minZ = -80f;
    public float maxZ = 80f;

    public float Speed = 2.5f;    // 摄像机移动的速度

    private Vector3 _curPosition;  //当前实时位置
    private Vector3 _target;    // 记录目标向量
    private float moveSpeed = 1f;
    private float zoomSpeed = 0.2f;

    /// <summary>
    /// Fling multipliers: on release the last pan step is applied xySlide times and the last zoom
    /// step zSlide times.
    /// </summary>
    private float xySlide = 6f;
    private float zSlide = 5f;

    private Vector3 lastMove = Vector2.zero;

    /// <summary>
    /// easeVersion is bumped to cancel running eases; easeFrame records the frame of the last
    /// StartEaseOutMove so that calls in the same frame do not cancel each other.
    /// </summary>
    private int easeVersion;
    private int easeFrame = -1;

    public bool IsCanMove = true;
    #endregion

    private float MAX_DIS = 2f;

    #region 基础
    private void Awake()
    {
        instance = this;
        // Seed the target with the scene position; otherwise _target stays at the origin and the
        // first LateUpdate would pull the camera there.
        targetPosition = transform.position;
    }

    private void OnEnable()
    {
        // Every handler is registered under key 9000, the same value OnDisable passes to remove
        // them, so enabling and disabling stay paired.
        FingerManager.RegisterEvent(FingerManager.GestureType.DragBegin, 9000, OnDragBegin);
        FingerManager.RegisterEvent(FingerManager.GestureType.DragMove, 9000, OnDragMove);
        FingerManager.RegisterEvent(FingerManager.GestureType.DragEnd, 9000, OnDragEnd2);

        FingerManager.RegisterEvent(FingerManager.GestureType.PinchBegin, 9000, OnPinchBegin);
        FingerManager.RegisterEvent(FingerManager.GestureType.PinchMove, 9000, OnPinchMove);
        FingerManager.RegisterEvent(FingerManager.GestureType.PinchEnd, 9000, OnPinchEnd);

        FingerManager.RegisterEvent(FingerManager.GestureType.Tap, 9000, OnTap);
    }

    private void OnDisable()
    {
        FingerManager.UnregisterEvent(FingerManager.GestureType.DragBegin, 9000);
        FingerManager.UnregisterEvent(FingerManager.GestureType.DragMove, 9000);
        FingerManager.UnregisterEvent(FingerManager.GestureType.DragEnd, 9000);

        FingerManager.UnregisterEvent(FingerManager.GestureType.PinchBegin, 9000);
        FingerManager.UnregisterEvent(FingerManager.GestureType.PinchMove, 9000);
        FingerManager.UnregisterEvent(FingerManager.GestureType.PinchEnd, 9000);

        FingerManager.UnregisterEvent(FingerManager.GestureType.Tap, 9000);
    }
    #endregion


    /// <summary>
    /// 是否可以移动摄像机
    /// </summary>
    /// <returns>true可以移动，false不可以移动</returns>
    public bool CanMoveCamera()
    {
        if (UIManager.IsUITouched())
        {
            return false;
        }

        if (Sword.GuideModel.Instance.StateGuide == Sword.GuideModel.NewbieState.Running)
        {
            return false;
        }

        return true;
    }

    #region 根据手指求视点

    /// <summary>
    /// 根据instance，计算视线与y=0的交点
    /// </summary>
    public Vector3 GetEyesightPos(Vector2 screenPos)
    {
        Vector3 v1 = Vector3.forward;
        Vector3 v2 = Vector3.up;

        Ray ray = camera.ScreenPointToRay(screenPos);

        // Ray-plane intersection with the plane y = 0: Dot(up, forward) is 0, so t = -origin.y /
        // direction.y; a camera at y=60 looking down with direction.y=-0.6 gives t=100. A ray with
        // direction.y of 0 has no intersection.
        float t = (Vector3.Dot(v2, v1) - Vector3.Dot(v2, ray.origin)) / Vector3.Dot(v2, ray.direction);

        Vector3 interPos = ray.origin + t * ray.direction;

        return interPos;
    }
    #endregion

    #region 移动求差

    public Vector3 GetXYMove(Vector2 fingerPos, Vector2 delta)
    {
        Vector3 fromPos = GetEyesightPos(fingerPos - delta);
        Vector3 toPos = GetEyesightPos(fingerPos);
        // Ground point under the previous finger position minus the one under the current
        // position: moving the camera by this keeps the same ground spot under the finger.
        Vector3 deltaPos = fromPos - toPos;
        return deltaPos;
    }

    public Vector3 GetZMove(float delta)
    {
        // Step of delta units along the camera's facing; a positive value moves toward what it
        // looks at, a negative one backs away.
        Vector3 move = transform.localRotation * Vector3.forward * delta;
        return move;
    }

    #endregion

    public bool OnTap(object param)
    {
        if (CanMoveCamera())
        {
            // Retarget to where the camera is now, halting the LateUpdate glide still in progress.
            SetPosition(transform.position);
        } 
        return false;
    }

    #region 缓动摄像机移动

    /// <summary>
    /// 缓动摄像机移动
    /// </summary>
    IEnumerator EaseOutMove(Vector3 toPos, float time, float startTime = 0f)
    {
        // Capture the version at start; any StopEaseOutMove while waiting or moving makes this run
        // exit without touching the position.
        int version = easeVersion;
        yield return new WaitForSeconds(startTime);

        if (time <= 0f || version != easeVersion)
        {
            yield break;
        }

        float passTime = 0f;
        // The start point is read after the delay, so a chained ease begins where the previous one
        // left the target.
        Vector3 startPos = GetPosition();

        Vector3 delta = toPos - startPos;

        while (passTime < time)
        {
            if (version != easeVersion)
            {
                yield break;
            }
            float factor = passTime / time;
            factor = Mathf.Clamp01(factor);
            // Sine ease-out: at half the time the factor is sin(π/4) ≈ 0.707, so about 71% of the
            // way is already covered.
            factor = Mathf.Sin(factor * Mathf.PI * 0.5f);
            // Time advances after the factor is taken, so the first frame applies factor 0.
            passTime += Time.deltaTime;

            SetDirectPosition(startPos + delta * factor);
            yield return 1;
        }

        if (version != easeVersion)
        {
            yield break;
        }
        // Land exactly on toPos, since the loop stops before the factor reaches 1.
        SetDirectPosition(toPos);
    }

    public void StartEaseOutMove(Vector3 toPos, float time, float startTime = 0f)
    {
        if (easeFrame != Time.frameCount)
        {
            StopEaseOutMove();
        }
        easeFrame = Time.frameCount;

        StartCoroutine(EaseOutMove(toPos, time, startTime));
    }

    public void StopEaseOutMove()
    {
        // Raising the version ends every running ease. Chained StartEaseOutMove calls made in the
        // same frame (as in the Pvp and Defense presets) run side by side with their delays.
        easeVersion++;
    }
    #endregion

    private bool CheckBoundary(ref float t, float min, float max)
    {
        // Clamps t into [min, max] and reports false when t lands on or past either bound, true
        // only when it is strictly inside.
        if (t <= min)
        {
            t = min;
            return false;
        }
        else if (t >= max)
        {
            t = max;
            return false;
        }
        return true;
    }

    private Vector3 ClampCamPos(Vector3 pos, Vector3 delta)
    {
        Vector3 toPos = pos + delta;
        float x = toPos.x;
        float y = toPos.y;
        float z = toPos.z;
        return toPos;
    }

    /// <summary>
    /// Decides once per drag whether it is allowed, and pins the target to the current position so
    /// an older glide or ease stops.
    /// </summary>
    public bool OnDragBegin(object param)
    {
        isCanDrag = CanMoveCamera();
        lastMove = Vector3.zero;
        if (!isCanDrag)
        {
            StopEaseOutMove();
            return false;
        }

        lastMove = Vector3.zero;
        StopEaseOutMove();
        SetPosition(transform.position);
        return true;
    }

    public bool OnDragMove(object param)
    {
        if (!isCanDrag)
        {
            StopEaseOutMove();
            return false;
        }

        // Drag payload: [0] finger index, [1] screen position, [2] screen delta since the last
        // event.
        List<object> list = (List<object>)param;
        int fingerIndex = (int)list[0];
        Vector2 fingerPos = (Vector2)list[1];
        Vector2 delta = (Vector2)list[2];

        if (delta == Vector2.zero)
        {
            return true;
        }

        Vector3 move = GetXYMove(fingerPos, delta);
        move *= moveSpeed;

        // Only the target moves here; LateUpdate carries the transform along at Speed per frame,
        // and SetPosition clamps the result to the bounds.
        SetPosition(ClampCamPos(GetPosition(), move));
        lastMove = move;
        return true;
    }

    public bool OnDragEnd2(object param)
    {
        if (!isCanDrag)
        {
            StopEaseOutMove();
            return false;
        }

        isCanDrag = false;
        if (lastMove == Vector3.zero) 
        {
            return true;
        }

        
        // Fling: the last step six times over, e.g. a last step of (1, 0, 0.5) pushes the target
        // (6, 0, 3) further, then LateUpdate glides there.
        SetPosition(ClampCamPos(GetPosition(), lastMove * xySlide));
        lastMove = Vector3.zero;
        return true;
    }

    private void CorrectTarget()
    {
        float x = targetPosition.x - transform.position.x;
        float z =  targetPosition.z - transform.position.z;
        float zSign = Util.GetSign(x);
        float xSign = Util.GetSign(z);

        float num = (int)Mathf.Abs(x) / MAX_DIS;
        float num2 = (int)Mathf.Abs(z) / MAX_DIS;
        float zNum = num < num2 ? num2 : num;

        SetPosition(transform.position + new Vector3(zNum*3*zSign, 0f, zNum*3*xSign));
    }

    private bool CheckPinch(Vector3 toPos)
    {
        float x = toPos.x;
        float y = toPos.y;
        float z = toPos.z;

        // All three axes must be strictly inside their bounds, so a zoom that would reach any
        // bound is dropped rather than clamped.
        if (CheckBoundary(ref x, minX, maxX)
            && CheckBoundary(ref y, minY, maxY)
            && CheckBoundary(ref z, minZ, maxZ))
        {
            return true;
        }

        return false;
    }

    #region 手势处理


    public bool OnPinchBegin(object param)
    {
        if (!CanMoveCamera())
        {
            StopEaseOutMove();
            return false;
        }

        lastMove = Vector3.zero;
        StopEaseOutMove();
        return true;
    }

    public bool OnPinchMove(object param)
    {
        if (!CanMoveCamera())
        {
            StopEaseOutMove();
            return false;
        }

        // Pinch payload: two finger indexes and positions, then [4] a float delta used as the zoom
        // amount.
        List<object> list = (List<object>)param;
        int index1 = (int)list[0];
        Vector2 pos1 = (Vector2)list[1];
        int index2 = (int)list[2];
        Vector2 pos2 = (Vector2)list[3];
        float delta = (float)list[4];

        if (delta == 0f)
        {
            return true;
        }

        // Delta times 0.2 along the view: a delta of 10 moves 2 units.
        Vector3 move = GetZMove(delta);
        move *= zoomSpeed;
        Vector3 pos = GetPosition();
        Vector3 finalPos = ClampCamPos(pos, move);
        if (CheckPinch(finalPos))
        {
            // The zoom applies at once: the target is set and the transform snapped, with no
            // glide.
            SetPosition(finalPos);
            transform.localPosition = finalPos;
            lastMove = move;
        }

        return true;
    }

    public bool OnPinchEnd(object param)
    {
        if (!CanMoveCamera())
        {
            StopEaseOutMove();
            return false;
        }

        if (lastMove == Vector3.zero)
        {
            return true;
        }
        Vector3 pos = GetPosition();
        // Release adds the last zoom step five more times, kept only if the result is still inside
        // every bound.
        Vector3 clampPos = ClampCamPos(pos, lastMove * zSlide);
        if (CheckPinch(clampPos))
        {
            SetPosition(clampPos);
        }

        return true;
    }

    public void SetDirectHeight(float height)
    {
        SetDirectPosition(GetHeightPos(height));
    }

    public void SetEaseHeight(float height)
    {
        SetPosition(GetHeightPos(height)); 
    }

    public Vector3 GetHeightPos(float height)
    {
        // Height is a distance along the view scaled by zoomSpeed: 240 gives 48 units and 200
        // gives 40, measured from the current target.
        Vector3 move = GetZMove(height);
        move *= zoomSpeed;
        UtilLog.LogNormal("move " + move);
        Vector3 pos = GetPosition();
        return ClampCamPos(pos, move);
    }

    #endregion

    #region functions

    /// <summary>
    /// 根据世界点求屏幕位置
    /// </summary>
    public Vector2 GetScreenPos(Vector3 worldPos)
    {
        return camera.WorldToScreenPoint(worldPos);
    }

    public Ray ScreenToRay(Vector2 screenPos)
    {
        return camera.ScreenPointToRay(screenPos);
    }

    /// <summary>
    /// 根据归一化到屏幕大小的屏幕坐标聚焦
    /// </summary>
    public void FocusAt(Vector3 targetPos, float deltaHeight, Vector2 screenRatio)
    {
        Vector2 wholeScreen = new Vector2(Screen.width, Screen.height);
        // screenRatio is a fraction of the screen: (0.5, 0.5) on 1920x1080 is pixel (960, 540).
        Vector2 targetScreenPos = Vector2.Scale(wholeScreen, screenRatio);
        Vector3 eySight = GetEyesightPos(targetScreenPos);
        // Shifting the camera in x and z by this offset moves its ground view point by the same
        // amount, so targetPos ends up at that screen spot; y is replaced by deltaHeight, which
        // becomes a height change instead.
        Vector3 result = targetPos - eySight;
        result.y = deltaHeight;
        Vector3 toPos = ClampCamPos(GetPosition(), result);
        SetDirectPosition(toPos);
    }

    public void EaseFocusAtCenter(Transform ts, float duration)
    {
        EaseFocusAt(ts.position, 0f, Vector2.one * 0.5f, duration);
    }

    public void EaseFocusAt(Vector3 targetPos, float deltaHeight, Vector2 screenRatio, float duration)
    {
        Vector2 wholeScreen = new Vector2(Screen.width, Screen.height);
        Vector2 targetScreenPos = Vector2.Scale(wholeScreen, screenRatio);
        Vector3 eySight = GetEyesightPos(targetScreenPos);
        Vector3 result = targetPos - eySight;
        result.y = deltaHeight;
        Vector3 toPos = ClampCamPos(GetPosition(), result);
        StartEaseOutMove(toPos, duration, 0f);
    }

    public void FocusAtCenter(Vector3 targetPos)
    {
        FocusAt(targetPos, 0f, new Vector2(.5f, .5f));
    }

    public void FocusAtSmoothMove(Vector3 targetPos, float deltaHeight, Vector2 screenRatio, float moveTime)
    {
        Vector2 wholeScreen = new Vector2(Screen.width, Screen.height);
        Vector2 targetScreenPos = Vector2.Scale(wholeScreen, screenRatio);
        Vector3 eySight = GetEyesightPos(targetScreenPos);
        Vector3 result = targetPos - eySight;
        result.y = deltaHeight;
        Vector3 toPos = ClampCamPos(GetPosition(), result);
        StartEaseOutMove(toPos, moveTime, 0f);
    }

    #region 妖弟和媚妖
    /// <summary>
    /// 让摄像机抖动
    /// </summary>
    public void ShakeMainCamera(float duration, float range = 0.1f)
    {
        StartCoroutine(ShakeMe(duration, range));
    }

    IEnumerator ShakeMe(float duration, float range = 0.1f)
    {
        float runTime = 0;

        if (camera == null)
            runTime = 9999f;

        Vector3 tmpV = camera.transform.position;

        bool plus = true;

        while (duration > runTime)
        {
            // Alternates between +range and -range on x and y, so the camera flips between the
            // start point and a point offset by range every 0.02 s until duration elapses; a 0.1 s
            // shake makes about five steps.
            tmpV.x += plus ? range : -1f * range;
            tmpV.y += plus ? range : -1f * range;
            plus = !plus;
            SetDirectPosition(tmpV);
            yield return new WaitForSeconds(0.02f);
            runTime += 0.02f;
        }
    }
    #endregion

    public void PlayCameraInitEffect()
    {
        // Stops every coroutine on this component, including eases and shakes, before replaying
        // the intro.
        StopAllCoroutines();
        StartCoroutine("_PlayCameraInitEffect");
    }

    IEnumerator _PlayCameraInitEffect()
    {
        SetCityDefaultCamera();
        // Wait until frame time drops to 0.1 s or less, so the 1.5 s ease below does not lose its
        // start to a long frame.
        while (Time.deltaTime > 0.1)
        {
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.2f);
        StartEaseOutMove(new Vector3(-2.2f, 58.5f, -12.6f), 1.5f, 0f);
    }

    public void SetCityDefaultCamera()
    {
        SetDirectPosition(new Vector3(10.83041f, 30.39194f, 5.431135f));
    }


    public void SetPveDefaultCamera()
    {
        SetDirectPosition(new Vector3(3.893504f, 62.05067f, -17.02977f));
        StartEaseOutMove(new Vector3(-11.30129f, 87.1f, -51.87542f), 0.5f, 0.2f);
    }

    public void SetAPDefaultCamera()
    {
        SetDirectPosition(new Vector3(-20.0f, 80.0f, -20.0f));
        StartEaseOutMove(new Vector3(-55.0f, 108.3f, -35.4f), 1f, 0.2f);
    }

    public void SetPvpDefaultCamera()
    {
        SetDirectPosition(new Vector3(-7.185455f, 91.03661f, -29.01691f));
        // These run one after the other: the first ease spans 0.4–1.2 s and the second 1.6–2.4 s,
        // and both start this frame, so neither cancels the other.
        StartEaseOutMove(new Vector3(-24.36515f, 91.03661f, -87.71451f), 0.8f, 0.4f);
        StartEaseOutMove(new Vector3(-48.52655f, 91.03661f, -34.34364f), 0.8f, 1.6f);
    }

    public void SetDefenseDefaultCamera()
    {
        SetDirectPosition(new Vector3(-13.109f, 97.31992f, -35.92135f));
        // Both heights are computed now from the target just set; the eases run 0.2–1.2 s and then
        // 1.2–1.7 s, heading 48 and then 40 units along the view from the start point.
        StartEaseOutMove(GetHeightPos(240f), 1f, 0.2f);
        StartEaseOutMove(GetHeightPos(200f), 0.5f, 1.2f);
    }

    public void SetEvpCamera()
    {
        SetDirectPosition(new Vector3(-38.24405f, 108.2582f, -35.0f));
        StartEaseOutMove(GetHeightPos(240f), 1f, 0.2f);
        StartEaseOutMove(GetHeightPos(200f), 0.5f, 1.2f);
    }

    public void SetOuterCamera()
    {
        Vector3 v = new Vector3(-32.91306f, 75.13348f, -87.38998f);
        StartEaseOutMove(v, 1f, 0f);
    }

    public void SetInnerCamera()
    {
        Vector3 v = new Vector3(-31.11419f, 75.13348f, -19.578f);
        StartEaseOutMove(v, 1f, 0f);
    }

    public void SetDefendCameraAnimation()
    {
        Vector3 target = new Vector3(-42.0f, 148.8f, -63.92f);
        SetDirectPosition(target);
        StartEaseOutMove(new Vector3(-5.30129f, 70f, -18f), 0.5f, 0.5f);
    }

    public void FocusAtCenterSmoothMove(Vector3 targetPos, float moveTime)
    {
        FocusAtSmoothMove(targetPos, 0f, new Vector2(.5f, .5f), moveTime);
    }

    #region save
    public void SaveTransform()
    {
        // Stored statically, so RecoveryTransform can restore the pose later; the scene presets
        // below also reapply this saved rotation.
        inMainScenePosition = transform.position;
        inMainSceneRotation = transform.eulerAngles;
    }

    public void RecoveryTransform()
    {
        SetDirectPosition(inMainScenePosition);
        transform.eulerAngles = inMainSceneRotation;
    }
    #endregion
    #endregion

    #region 移动

    private Vector3 currentPosition
    {
        get
        {
            // Reads the live transform each time; it can differ from targetPosition while a glide
            // is under way.
            _curPosition = transform.position;
            return _curPosition;
        }
    }
    private Vector3 targetPosition
    {
        get
        {
            return _target;
        }
        set
        {
            _target = value;
        }
    }

    /// <summary>
    /// 设置摄像机位置
    /// </summary>
    /// <param name="newPos">设置的位置</param>
    public void SetPosition(Vector3 newPos)
    {
        float x = newPos.x;
        float y = newPos.y;
        float z = newPos.z;
        // Every position request is clamped per axis here, so targets and all direct moves stay
        // inside min/max; e.g. y 20 with minY 29.4 becomes 29.4.
        CheckBoundary(ref x, minX, maxX);
        CheckBoundary(ref y, minY, maxY);
        CheckBoundary(ref z, minZ, maxZ);
        newPos.x = x;
        newPos.y = y;
        newPos.z = z;
        targetPosition = newPos;
    }

    public void SetDirectPosition(Vector3 newPos)
    {
        SetPosition(newPos);
        transform.localPosition = targetPosition;
        // Notifies the occlusion listeners, just as Move does on each gliding frame.
        GlobalDispatcher.Instance.Dispatch(OcclusionManager.CameraMove, null);
    }

    private Vector3 GetPosition()
    {
        // Returns the target, not the transform, so chained moves build on where the camera is
        // heading.
        return targetPosition;
    }

    #endregion


    #region 帧处理
    private void LateUpdate()
    {
        if (IsCanMove)
            Move();
    }

    /// <summary>
    /// 检查数据
    /// </summary>
    /// <param name="s">当前值</param>
    /// <param name="e">目标值</param>
    /// <param name="min">最小值</param>
    /// <param name="max">最大值</param>
    /// <param name="maxDis">最大移动距离</param>
    private bool CheckValue(ref float s, ref float e, float min, float max, float maxDis)
    {
        bool retValue = false;
        if (Mathf.Abs(e - s) > maxDis)
        {
            if (e - s > 0)
                s = s + maxDis;
            else
                s = s - maxDis;
        }
        else
            s = e;
        if (s < min)
            s = min;
        if (s > max)
            s = max;
        if (retValue)
            e = s;
        return retValue;
    }

    private void Move()
    {
        if (targetPosition != currentPosition)
        {

            // MoveTowards takes at most Speed units per frame, not per second: at Speed 2.5 a
            // target 10 units away is reached in four frames, so glide time depends on frame rate.
            Vector3 newPos = Vector3.MoveTowards(currentPosition, targetPosition, Speed);
            transform.position = newPos;
            GlobalDispatcher.Instance.Dispatch(OcclusionManager.CameraMove, null);
        }
    }



    #endregion

    #region 各场景下的摄像机适配
    /// <summary>
    /// 战斗场景下摄像机调整
    /// </summary>
    public void SetFightCamera()
    {
        StopEaseOutMove();
        // Writes to the static instance, not necessarily this component, and the bounds change
        // before anything is repositioned.
        Instance.minX = -100f;
        Instance.maxX = 50f;
        Instance.minY = 30f;
        Instance.maxY = 120;
        Instance.minZ = -120f;
        Instance.maxZ = 50f;
        Instance.Speed = 2.5f;
        Instance.camera.farClipPlane = 500f;
        Instance.transform.eulerAngles = inMainSceneRotation;
    }

    /// <summary>
    /// 太空场景下摄像机调整
    /// </summary>
    public void SetCityCamera()
    {
        StopEaseOutMove();
        Instance.minX = -100f;
        Instance.maxX = 50f;
        Instance.minY = 30f;
        Instance.maxY = 80f;
        Instance.minZ = -120f;
        Instance.maxZ = 50f;
        Instance.Speed = 2.5f;
        Instance.camera.farClipPlane = 500f;
        Instance.transform.eulerAngles = inMainSceneRotation;
    }

    /// <summary>
    /// 银河系下的摄像机设定
    /// </summary>
    public void SetGalaxyCamera()
    {
        // Bounds and speed are set before SetDirectPosition, so y 360 is accepted; under an
        // earlier maxY such as 80 or 120 it would be clamped down.
        StopEaseOutMove();
        Instance.camera.farClipPlane = 15000f;
        Instance.minX = -1300;
        Instance.maxX = 1000f;
        Instance.minY = 173;
        Instance.maxY = 766;
        Instance.minZ = -1400f;
        Instance.maxZ = 1200f;
        Instance.Speed = 10f;
        Instance.transform.eulerAngles = new Vector3(62.5f, 22.8f, -16f);
        Instance.SetDirectPosition(new Vector3(-71f, 360f, -165f));
    }

    /// <summary>
    /// 防守场景下摄像机调整
    /// </summary>
    public void SetDefendCamera()
    {
        StopEaseOutMove();
        Instance.minX = -100f;
        Instance.maxX = 50f;
        Instance.minY = 30f;
        Instance.maxY = 150f;
        Instance.minZ = -120f;
        Instance.maxZ = 50f;
        Instance.Speed = 2.5f;
        Instance.camera.farClipPlane = 500f;
        Instance.transform.eulerAngles = inMainSceneRotation;
    }

    #endregion

}
