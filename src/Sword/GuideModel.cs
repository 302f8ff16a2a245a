/*
 * Keeps the newbie-guide state and a queue of guide steps. SetGuidePath replaces the queue with a
 * copy, GetFirstGuidePath peeks at its head, and PopGuidePath removes the head, so a step is
 * consumed only when it is popped. IsNotInGuide judges from the current step string whether the
 * guide still applies.
 */
namespace Sword
{
using System.Collections.Generic;
using UnityEngine;

public class GuideModel : Singleton<GuideModel>, IModel
{
    public struct Const
    {
        public const string FINGER_NAME = "FingerNew(Clone)";

        public struct Notify
        {
            /// <summary>
            /// Notification ids are the string hash codes of these names, computed when the type is
            /// first initialised.
            /// </summary>
            public static readonly int SERVER_GET_NICK_NAME = "SERVER_GET_NICK_NAME".GetHashCode();
            public static readonly int SERVER_NICK_NAME_CHANGE = "SERVER_NICK_NAME_CHANGE".GetHashCode();
            public static readonly int GUIDE_TOUCH_SCREEN = "guide_touch_screen".GetHashCode();
            public static readonly int TO_NEXT_STEP = "TO_NEXT_STEP".GetHashCode();
            public static readonly int FIGHT_MOVE_TO_NEXT_STEP = "FIGHT_MOVE_TO_NEXT_STEP".GetHashCode();
            public static readonly int FIGHT_GUIDE = "FIGHT_GUIDE".GetHashCode();
        }

        public struct Assets
        {
            public const string PANEL_CHANGE_NAME = "UI/Panels/ChangeNamePanel.prefab";
        }

        public struct OPCode
        {
            public const int SET_NEWBIE_GUIDE_STEP              = 3005;
            public const int GET_NEWBIE_GUIDE_STEP              = 3006;
            public const int SET_NEWBIE_GUIDE_CG                = 3008;
            public const int GET_NEWBIE_GUIDE_CG                = 3009;
        }
    }

    public enum ChangeNameState
    {
        Init,
        BeginChange,
    }
    public enum NewbieState
    {
        Stop,
        Idle,
        Running,
        End,
    }

    public ChangeNameState State;
    public NewbieState StateGuide;
    public string CurStep;
    public string LastStep;
    public bool IsEVPEnd;
    public bool IsInNewbieFight;
    public string Name;
        
    /// <summary>
    /// Ordered queue of steps; index 0 is always the current step.
    /// </summary>
    List<GuideNodeEntity> ListGuide=new List<GuideNodeEntity> ();

    /// <summary>
    /// True when the task system needs no guide, when the step is "0", or when the step, read as a
    /// number through Util.ToInt, is 10501 or more; for example "10500" still counts as in the
    /// guide.
    /// </summary>
    public bool IsNotInGuide { get { return !TaskManager.IsNeedGuide || CurStep == "0" ||  (Util.ToInt(CurStep) >= 10501); } }

    public bool IsGuideRuning { get { return StateGuide == NewbieState.Running; } }
    
    public void Init()
    {
        Name = string.Empty;
    }
    
    public void SetGuidePath(List<GuideNodeEntity> paths)
    {
        // Copying the list means later pops never change the caller's list, and a null argument
        // leaves an empty queue.
        ListGuide = new List<GuideNodeEntity>(paths ?? new List<GuideNodeEntity>());
    }

    public GuideNodeEntity PopGuidePath()
    {
        // Returns null on an empty queue instead of throwing.
        if (ListGuide != null && ListGuide.Count>0)
        {
            GuideNodeEntity temp = ListGuide[0];
            ListGuide.RemoveAt(0);
            return temp;
        }
        return null;
    }

    public List<GuideNodeEntity> GetGuidePaths()
    {
        // Returns the live queue, so changes made by a caller also change the guide path.
        return ListGuide;
    }

    /// <summary>
    /// Peeks without removing; AssignTarget calls this every time it runs, so the head stays
    /// current until it is popped.
    /// </summary>
    public GuideNodeEntity GetFirstGuidePath()
    {
        if (ListGuide.Count == 0)
        {
            return null;
        }
        return ListGuide[0];
    }
    
    public int GuidePathCount { get { return ListGuide == null ? 0 : ListGuide.Count; } }

    /// <summary>
    /// Only the exact string "10001" counts as the first step.
    /// </summary>
    public bool IsFirstStep(string step) { return step == "10001"; }
}
}
