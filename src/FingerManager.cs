/*
 * Routes finger and gesture events to game code through a priority table of handlers. Each gesture
 * method packs finger indices, positions and deltas into a pooled argument list and passes it to
 * DealEvent. DealEvent walks the handlers registered for that gesture type in ascending order and
 * stops at the first one that returns true. That winning handler is then broadcast through
 * GlobalDispatcher, where AddNotify listeners can observe it. Tap blocking after a long press and
 * two-finger down/up detection rely on static state that the handlers share, which is reset on
 * finger down and when application focus changes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Sword;
using System.Linq;


public class FingerManager : Sword.SingletonMonoBehaviour<FingerManager>
{
    /// <summary>
    /// A handler receives the pooled argument list as an object and returns true to consume the
    /// gesture, which stops handlers with larger orders from running.
    /// </summary>
    public delegate bool GestureFunc(object param);

    /// <summary>
    /// Receives an int taken from the GlobalDispatcher payload (see AddNotify).
    /// </summary>
    public delegate void FingerNotifyHandler(int fingerKey);
    /// <summary>
    /// Priorities for RegisterEvent. DealEvent runs smaller values first, so ORDER_GALAXY (100)
    /// sees a gesture before the guides (500 to 900). ORDER_CAMERA (9000) only gets what nothing
    /// else consumed.
    /// </summary>
    public const int ORDER_GUIDE = 500;
    public const int ORDER_SEVEN_DAY_GUIDE = 501;
    public const int ORDER_FIGHT_GUIDE = 502;
    public const int ORDER_NEWBIE_GUIDE = 900;
    public const int ORDER_SELECT_ARMY = 1000;
    public const int ORDER_MOVE_ARMY = 2000;
    public const int ORDER_FIGHT = 3000;
    public const int ORDER_MASS_POINT = 4000;
    public const int ORDER_3D_BUTTON = 5000;
    public const int ORDER_SPACE_SYSTEM = 5500;
    public const int ORDER_BUILDING = 6000;
    public const int ORDER_OUTER_BUILDING = 6100;
    public const int ORDER_GALAXY = 100;
    public const int ORDER_CAMERA = 9000;
    /// <summary>
    /// Maps each gesture type to its handlers, grouped by order. SortedDictionary keeps the orders
    /// ascending, which is the call order in DealEvent. The table is static, so registrations can
    /// be made before any instance exists.
    /// </summary>
    private static Dictionary<GestureType, SortedDictionary<int, List<GestureFunc>>> eventTable;
    /// <summary>
    /// Holds the first finger lifted while one finger still remained. It is paired with the next
    /// lift that leaves zero fingers to form TwoFingersUp.
    /// </summary>
    static CacheFingerEvent cacheFingerUp;

    // 屏蔽长按tap
    static int shieldTapFingerIndex = -1;

    /// <summary>
    /// Tap starts at 1, so values run from 1 to 13. The same ints serve as GlobalDispatcher event
    /// ids.
    /// </summary>
    public enum GestureType
    {
        Tap = 1,
        DoubleTap,
        DragBegin,
        DragMove,
        DragEnd,
        PinchBegin,
        PinchMove,
        PinchEnd,
        LongPress,
        TwoFingersDown,
        TwoFingersUp,
        FingerDown,
        FingerUp
    }

    /// <summary>
    /// Records a lifted finger: its index, the realtimeSinceStartup at the lift, and its screen
    /// position.
    /// </summary>
    public class CacheFingerEvent
    {
        public int fingerIndex;
        public float startTime;
        public Vector2 position = Vector2.zero;

        public CacheFingerEvent(int fingerIndex, float startTime, Vector2 position)
        {
            this.fingerIndex = fingerIndex;
            this.startTime = startTime;
            this.position = position;
        }
    }

    public FingerManager()
    {

    }


    /// <summary>
    /// Pool of argument lists, where an empty list counts as free. Callers fill a list, dispatch
    /// it, then Clear it to hand it back.
    /// </summary>
    private List<List<object>> argsList = new List<List<object>>();

	void ClearCacheEvent()
    {
        shieldTapFingerIndex = -1;
        cacheFingerUp = null;
    }

	/// <summary>
	/// Start runs once per component, so the object deactivates itself only on its first
	/// activation.
	/// </summary>
	void Start()
	{
		gameObject.SetActive(false);
	}

    /// <summary>
    /// Returns whether the gesture counts as consumed.
    /// </summary>
    private bool DealEvent(GestureType gt, object args)
    {
        // With touch or the starter setting off, the gesture is reported as consumed without
        // calling any handler.
        if (!GameStarterSetting.Instance.IsTouch)
        {
            return true;
        }

        if (!GameStarterSetting.Instance.IsStarter)
        {
            return true;
        }

        if (eventTable == null)
        {
            return false;
        }

        if (!eventTable.ContainsKey(gt))
        {
            return false;
        }

        SortedDictionary<int, List<GestureFunc>> picker = eventTable[gt];
        if (picker == null)
        {
            return false;
        }

        // The keys and callback lists are copied first, so handlers may register or unregister
        // during dispatch without breaking enumeration. An order removed mid-loop is skipped by
        // TryGetValue.
        foreach (int order in picker.Keys.ToList())
        {
            List<GestureFunc> callbackList;
            if (!picker.TryGetValue(order, out callbackList))
            {
                continue;
            }
            foreach (GestureFunc callback in callbackList.ToList())
            {
                try
                {
                    if (callback == null)
                    {
                        UtilLog.LogError("bad cb when call gesture:" + gt + "," + order);
                        continue;
                    }

                    // The first true return wins: it is logged, broadcast with the gesture id and
                    // the winning order, and no later handler runs. For example, with Tap handlers
                    // at 1000 and 9000, if the 1000 handler returns true the 9000 handler never
                    // sees the tap.
                    if (callback(args))
                    {
                        UtilLog.LogNormal("cb " + callback.Method.Name
                            + " " + callback.GetType() + " " + callback.Target+ " number " + order);
                        GlobalDispatcher.Instance.Dispatch((int)gt, order);
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    // A throwing handler is logged and treated as not consuming, and dispatch
                    // continues with the next handler.
                    Debug.LogError("ex " + ex.ToString());
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Stores the wrappers built by AddNotify, keyed by GenNotifyKey, so that RemoveNotify can find
    /// the same delegate instance to remove from GlobalDispatcher.
    /// </summary>
    static Dictionary<int, NotifyHandler> _dic = new Dictionary<int, NotifyHandler>();
    public static void AddNotify(GestureType type, int fingerKey, FingerNotifyHandler handler)
    {
        int key = GenNotifyKey(type, fingerKey, handler);
        // The wrapper forwards only in editor mode and casts the dispatched payload to int. When
        // DealEvent is the sender, that payload is the order of the consuming handler.
        NotifyHandler p = (int nameHash, object obj) =>
            {
                if (TaskManager.IsEditorMode)
                {
                    handler((int)obj); 
                }
            };
        _dic[key] = p;
        GlobalDispatcher.Instance.AddListener((int)type, p, NotifyEntry.EntryPriority.NORMAL);
    }

    public static void RemoveNotify(GestureType type, int fingerKey, FingerNotifyHandler handler)
    {
        NotifyHandler callback = null;
        int key = GenNotifyKey(type, fingerKey, handler);
        if(_dic.TryGetValue(key, out callback))
        {
            GlobalDispatcher.Instance.RemoveListener((int)type, callback);
            _dic.Remove(key);
        }
    }

    /// <summary>
    /// The key is a plain sum: Tap (1) with fingerKey 3 and a handler hash of 100 gives 104.
    /// RemoveNotify must pass the same three values, with an unchanged handler hash, to find the
    /// entry.
    /// </summary>
    private static int GenNotifyKey(GestureType type, int fingerKey, FingerNotifyHandler handler)
    {
        return (int)type + fingerKey + handler.GetHashCode();
    }

    /// <summary>
    /// Scans linearly for an empty list. A list that still holds arguments, such as one in use by
    /// an outer dispatch when a handler raises another gesture, is passed over. In that case a new
    /// list is added, so the pool grows to the deepest nesting seen.
    /// </summary>
    private List<object> GetArgs()
    {
        int count = argsList.Count;
        List<object> tmp = null;
        for (int i = 0; i < count; i++)
        {
            tmp = argsList[i];
            if (tmp.Count == 0)
            {
                return tmp;
            }
        }
        tmp = new List<object>();
        argsList.Add(tmp);
        return tmp;
    }

	void OnTap(TapGesture gesture)
	{
        int fingerIndex = gesture.Fingers[0].Index;

        // Taps from the finger that just long-pressed are ignored until any finger goes down
        // again.
        if (fingerIndex == shieldTapFingerIndex)
        {
            return;
        }

        // The Tap arguments are [fingerIndex, position].
        Vector2 pos = gesture.Position;
        List<object> args = GetArgs();
        args.Add(fingerIndex);
        args.Add(pos);
        DealEvent(GestureType.Tap, args);
        args.Clear();
	}

    void OnDoubleTap(TapGesture gesture)
    {
        int fingerIndex = gesture.Fingers[0].Index;

        // 长按后双击不响应
        if (fingerIndex == shieldTapFingerIndex)
        {
            return;
        }

        Vector2 pos = gesture.Position;
        List<object> args = GetArgs();
        args.Add(fingerIndex);
        args.Add(pos);
        DealEvent(GestureType.DoubleTap, args);
        args.Clear();
    }

    void OnSwipe(SwipeGesture gesture)
    {

    }

    void OnDrag(DragGesture gesture)
    {
        FingerGestures.Finger finger = gesture.Fingers[0];
        int fingerIndex = finger.Index;
        Vector2 pos = finger.Position;
        List<object> args = GetArgs();
        // DragBegin gets [index, position], while DragMove and DragEnd append DeltaMove as a third
        // entry. Any other phase dispatches nothing but still clears the list.
        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            args.Add(fingerIndex);
            args.Add(pos);
            DealEvent(GestureType.DragBegin, args);
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            args.Add(fingerIndex);
            args.Add(pos);
            args.Add(gesture.DeltaMove);
            DealEvent(GestureType.DragMove, args);
        }
        else if (gesture.Phase == ContinuousGesturePhase.Ended)
        {
            args.Add(fingerIndex);
            args.Add(pos);
            args.Add(gesture.DeltaMove);
            DealEvent(GestureType.DragEnd, args);
        }
        args.Clear();
    }

    void OnPinch(PinchGesture gesture)
    {
        FingerGestures.Finger finger1 = gesture.Fingers[0];
        FingerGestures.Finger finger2 = gesture.Fingers[1];
        int fingerIndex1 = finger1.Index;
        int fingerIndex2 = finger2.Index;
        Vector2 pos1 = finger1.Position;
        Vector2 pos2 = finger2.Position;
        List<object> args = GetArgs();
        // The pinch arguments are [index1, pos1, index2, pos2], with Delta appended for PinchMove
        // and PinchEnd.
        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            args.Add(fingerIndex1);
            args.Add(pos1);
            args.Add(fingerIndex2);
            args.Add(pos2);
            DealEvent(GestureType.PinchBegin, args);
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            args.Add(fingerIndex1);
            args.Add(pos1);
            args.Add(fingerIndex2);
            args.Add(pos2);
            args.Add(gesture.Delta);
            DealEvent(GestureType.PinchMove, args);
        }
        else if (gesture.Phase == ContinuousGesturePhase.Ended)
        {
            args.Add(fingerIndex1);
            args.Add(pos1);
            args.Add(fingerIndex2);
            args.Add(pos2);
            args.Add(gesture.Delta);
            DealEvent(GestureType.PinchEnd, args);
        }
        args.Clear();
    }

    void OnLongPress(LongPressGesture gesture)
    {
        int fingerIndex = gesture.Fingers[0].Index;
        Vector2 pos = gesture.Position;
        List<object> args = GetArgs();
        args.Add(fingerIndex);
        args.Add(pos);
        DealEvent(GestureType.LongPress, args);

        // 长按的手指不进行下一轮tap，避免手指抬起后的tap
        shieldTapFingerIndex = fingerIndex;
        args.Clear();
    }

    /// <summary>
    /// Counts the touches tracked by FingerGestures, or 0 when its list is null. GetTouchCount asks
    /// Unity's Input instead, and CheckTwoFingersUp consults it as a second source.
    /// </summary>
    int GetFingerCountOnScreen()
    {
        if (FingerGestures.Touches == null)
        {
            return 0;
        }
        return FingerGestures.Touches.Count;
    }

    int GetTouchCount()
    {
        return Input.touchCount;
    }

    /// <summary>
    /// Fires TwoFingersDown once exactly two touches are tracked, with deltaTime as the absolute
    /// difference of their TimeStationary values (0.40 and 0.35 give 0.05). It returns true
    /// whenever it fired, even if no handler consumed the event, so that finger gets no FingerDown.
    /// </summary>
    bool CheckTwoFingersDown(FingerDownEvent e)
    {
        int fingerCount = GetFingerCountOnScreen();
        if (fingerCount != 2)
        {
            return false;
        }
        
        FingerGestures.Finger finger1 = FingerGestures.Touches[0];
        FingerGestures.Finger finger2 = FingerGestures.Touches[1];
        float deltaTime = Math.Abs(finger1.TimeStationary - finger2.TimeStationary);
        OnTwoFingersDown(finger1.Index, finger1.Position, finger2.Index, finger2.Position, deltaTime);
        return true;
    }

    bool OnTwoFingersDown(int fingerIndex1, Vector2 pos1, int fingerIndex2, Vector2 pos2, float deltaTime)
    {
        List<object> args = GetArgs();
        args.Add(fingerIndex1);
        args.Add(pos1);
        args.Add(fingerIndex2);
        args.Add(pos2);
        args.Add(deltaTime);
        bool ret = DealEvent(GestureType.TwoFingersDown, args);
        args.Clear();
        return ret;
    }

    void OnFingerDown(FingerDownEvent e)
    {
        // Any new finger down lifts the long-press tap block.
        shieldTapFingerIndex = -1;
        if (CheckTwoFingersDown(e))
        {
            return;
        }

        List<object> args = GetArgs();
        FingerGestures.Finger finger = e.Finger;
        args.Add(finger.Index);
        args.Add(finger.Position);
        DealEvent(GestureType.FingerDown, args);
        args.Clear();
    }

    /// <summary>
    /// Detects two fingers lifting one after the other. It returns true only when TwoFingersUp was
    /// fired.
    /// </summary>
    bool CheckTwoFingersUp(FingerUpEvent e)
    {
        int fingerCount = GetFingerCountOnScreen();
        if (fingerCount >= 2)
        {
            return false;
        }

        if (fingerCount == 1)
        {
            // 记录信息，等0个手指的时候判定是否两个手指抬起
            cacheFingerUp = new CacheFingerEvent(e.Finger.Index, Time.realtimeSinceStartup, e.Position);
            return false;
        }
        else if (fingerCount == 0)
        {
            if (cacheFingerUp != null)
            {
                // For example, the first finger lifts at 12.0s leaving one touch and is cached.
                // The second lifts at 12.3s leaving none, so deltaTime is 0.3 and the pair is
                // dispatched.
                float deltaTime = Math.Abs(Time.realtimeSinceStartup - cacheFingerUp.startTime);
                OnTwoFingersUp(cacheFingerUp.fingerIndex, cacheFingerUp.position, e.Finger.Index, e.Position, deltaTime);
                cacheFingerUp = null;
                return true;
            }

            // 浏览器的问题

            if (GetTouchCount() == 2)
            {
                // 记录信息，等0个手指的时候判定是否两个手指抬起
                cacheFingerUp = new CacheFingerEvent(e.Finger.Index, Time.realtimeSinceStartup, e.Position);
                return false;
            }
            else
            {
                // Any other zero-touch lift was a lone finger, so any stale cache is dropped.
                cacheFingerUp = null;
                return false;
            }
        }
        return false;
    }

    bool OnTwoFingersUp(int fingerIndex1, Vector2 pos1, int fingerIndex2, Vector2 pos2, float deltaTime)
    {
        List<object> args = GetArgs();
        args.Add(fingerIndex1);
        args.Add(pos1);
        args.Add(fingerIndex2);
        args.Add(pos2);
        args.Add(deltaTime);
        bool ret = DealEvent(GestureType.TwoFingersUp, args);
        args.Clear();
        return ret;
    }

    void OnFingerUp(FingerUpEvent e)
    {
        // FingerUp is dispatched for every lift, whether or not that lift also completed
        // TwoFingersUp.
        CheckTwoFingersUp(e);
		List<object> args = GetArgs();
        FingerGestures.Finger finger = e.Finger;
        args.Add(finger.Index);
        args.Add(finger.Position);
        DealEvent(GestureType.FingerUp, args);
        args.Clear();
    }

    /// <summary>
    /// Runs on both gaining and losing focus. Without this, lifts missed while unfocused could pair
    /// with later ones or keep a tap blocked.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        ClearCacheEvent();
    }

    /// <summary>
    /// Adds a handler without checking for duplicates. The same delegate registered twice at one
    /// order is called twice when it returns false.
    /// </summary>
    public static void RegisterEvent(GestureType gt, int order, GestureFunc callback)
    {
        if (eventTable == null)
        {
            eventTable = new Dictionary<GestureType, SortedDictionary<int, List<GestureFunc>>>();
        }
        SortedDictionary<int, List<GestureFunc>> picker;
        if (!eventTable.ContainsKey(gt))
        {
            picker = new SortedDictionary<int, List<GestureFunc>>();
            eventTable[gt] = picker;
        }
        else
        {
            picker = eventTable[gt];
        }

        if (!picker.ContainsKey(order))
        {
            picker[order] = new List<GestureFunc>();
        }
        picker[order].Add(callback);
    }

    /// <summary>
    /// Drops every handler at that order for that gesture, including those registered by other
    /// callers.
    /// </summary>
    public static void UnregisterEvent(GestureType gt, int order)
    {
        if (eventTable == null)
        {
            return;
        }
        if (!eventTable.ContainsKey(gt))
        {
            return;
        }
        SortedDictionary<int, List<GestureFunc>> picker = eventTable[gt];
        if (picker == null)
        {
            return;
        }
        picker.Remove(order);
    }

    /// <summary>
    /// Removes only the first entry equal to callback, using delegate equality (same method and
    /// target). An emptied order list stays in the table, and DealEvent simply iterates it with
    /// nothing to call.
    /// </summary>
    public static void UnregisterEvent(GestureType gt, int order, GestureFunc callback)
    {
        if (eventTable == null)
        {
            return;
        }
        if (!eventTable.ContainsKey(gt))
        {
            return;
        }
        SortedDictionary<int, List<GestureFunc>> picker = eventTable[gt];
        if (picker == null)
        {
            return;
        }
        List<GestureFunc> callbackList;
        if (!picker.TryGetValue(order, out callbackList))
        {
            return;
        }
        foreach (GestureFunc cb in callbackList)
        {
            if (cb == callback)
            {
                picker[order].Remove(cb);
                break;
            }
        }
    }
}
