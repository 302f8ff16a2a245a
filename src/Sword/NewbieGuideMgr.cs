/*
 * Runs a step-based newbie guide as a per-frame state machine over the step fields that GuideModel
 * shares: CurStep, LastStep and StateGuide. On each Update it ends the guide when CurStep is "0".
 * Otherwise it starts the step when CurStep differs from LastStep and the step's start conditions
 * hold, or else it checks the current step's end conditions. Starting a step runs its start
 * events, sets the tip and story text and, if the config gives a node, hands that node to
 * SwordGuideCtrl and marks the step Running. A Running step moves on when a screen touch is
 * notified. Any step moves on when its end conditions hold.
 */
namespace Sword
{
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;

    public class NewbieGuideMgr : SingletonMonoBehaviour<NewbieGuideMgr>
    {
        private bool IsInvalid
        {
            // Update does nothing while no step is set or a tip or loading screen is showing.
            // Because Clear nulls CurStep, the manager waits until something assigns a step.
            get { return (Singleton<GuideModel>.Instance.CurStep == null || TinyTip.IsShowing || Loading.IsShowing); }
        }

        private bool IsEnd
        {
            get { return Singleton<GuideModel>.Instance.CurStep == "0"; }
        }

        private bool IsNeedToNext
        {
            // Once EventCur copies CurStep into LastStep, this stays false until CurStep is moved
            // again, so each step's start work runs once.
            get { return Singleton<GuideModel>.Instance.LastStep != Singleton<GuideModel>.Instance.CurStep; }
        }

        public void Init()
        {
            // Clear resets the model before the touch listener is registered, so a touch that
            // arrives early finds StateGuide End and is ignored.
            Clear();
            GlobalDispatcher.Instance.AddListener(GuideModel.Const.Notify.GUIDE_TOUCH_SCREEN, new NotifyHandler(NotifyTouch), NotifyEntry.EntryPriority.NORMAL);
        }

        public void Clear()
        {
            Singleton<GuideModel>.Instance.State = GuideModel.ChangeNameState.Init;
            Singleton<GuideModel>.Instance.CurStep = null;
            Singleton<GuideModel>.Instance.LastStep = null;
            // With End, NotifyTouch ignores touches until a step reaches Running.
            Singleton<GuideModel>.Instance.StateGuide = GuideModel.NewbieState.End;

            SingletonMonoBehaviour<SwordGuideCtrl>.Instance.SetPathList(null, false);

            SetActive(false);
        }

        public void SetActive(bool isActive, float delay = 0)
        {
            // Turning on is refused while TaskManager.IsNeedGuide is false. Turning off always
            // goes ahead.
            if (isActive && !TaskManager.IsNeedGuide)
            {
                return;
            }

            // The change is applied by the coroutine after the delay, so enabled, which decides
            // whether Update runs, and the mask flip later than this call.
            StartCoroutine(CoroutineSetActive(isActive, delay));
        }

        private IEnumerator CoroutineSetActive(bool isActive, float delay = 0)
        {
            yield return new WaitForSeconds(delay);
            enabled = isActive;
            SingletonMonoBehaviour<SwordGuideCtrl>.Instance.SetMaskActive(isActive);
        }

        public void StartGuide()
        {
            // Stop rather than Running, so touches stay ignored until a step with a node starts.
            Singleton<GuideModel>.Instance.StateGuide = GuideModel.NewbieState.Stop;
            SetActive(true);
        }

        /// <summary>
        /// Awake this instance.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            Init();
        }

        public void Update()
        {
            if (IsInvalid)
            {
                return;
            }

            if (IsEnd)
            {
                EventEnd();
            }
            else if (IsNeedToNext)
            {
                EventCur();
            }
            else
            {
                EventIdle();
            }
        }

        public void NotifyTouch(int nameHash, object param)
        {
            // Only steps that EventCur gave a node advance on touch. The mask is shown again while
            // the next step is pending.
            if (Singleton<GuideModel>.Instance.StateGuide == GuideModel.NewbieState.Running)
            {
                SingletonMonoBehaviour<SwordGuideCtrl>.Instance.SetMaskActive(true);

                // End events read CurStep, so they must run before CurStep is replaced.
                ExecuteEventEnd();
                // The new CurStep differs from LastStep, so the next Update takes the EventCur
                // path.
                Singleton<GuideModel>.Instance.CurStep = SingletonConfig<NewbieConfig>.Instance.GetNextID(Singleton<GuideModel>.Instance.CurStep);
                Singleton<GuideController>.Instance.ReqSetNewbieGuideStep();
            }
        }

        private void EventEnd()
        {
            // Disabling the component stops Update, so nothing more is judged until
            // SetActive(true) is called.
            SetActive(false);
            Singleton<GuideModel>.Instance.StateGuide = GuideModel.NewbieState.End;
        }

        private void EventCur()
        {
            // If the start conditions fail, LastStep is left unchanged, so this check repeats
            // every frame with the mask hidden and the state Stop.
            if (JudgeStart())
            {
                SingletonMonoBehaviour<SwordGuideCtrl>.Instance.SetMaskActive(false);

                ExecuteEventStart();

                InitText();

                // Recording LastStep here makes IsNeedToNext false from the next frame.
                Singleton<GuideModel>.Instance.LastStep = Singleton<GuideModel>.Instance.CurStep;

                string textID = SingletonConfig<NewbieConfig>.Instance.GetStoryTextID(Singleton<GuideModel>.Instance.LastStep);
                if (!string.IsNullOrEmpty(textID))
                {
                    Singleton<DialogMgr>.Instance.AddTextID(textID);
                }

                string path = SingletonConfig<NewbieConfig>.Instance.GetNodePath(Singleton<GuideModel>.Instance.LastStep);

                // A node is shown when the path is non-empty or the coordinate is non-zero. The 2D
                // coordinate maps to a ground position, so (3, 5) becomes (3, 0, 5).
                if (!Util.IsNullOrEmpty(path) || SingletonConfig<NewbieConfig>.Instance.GetCoor(Singleton<GuideModel>.Instance.LastStep) != Vector2.zero)
                {
                    Vector2 coor = SingletonConfig<NewbieConfig>.Instance.GetCoor(Singleton<GuideModel>.Instance.LastStep);
                    SwordGuideCtrl ctrl = SingletonMonoBehaviour<SwordGuideCtrl>.Instance;
                    ctrl.SetPathList(new List<GuideNodeEntity>
                    {
                        new GuideNodeEntity() { Path = path, 
                        Direction = SingletonConfig<NewbieConfig>.Instance.GetNodeDirection(Singleton<GuideModel>.Instance.LastStep), 
                        OffsetPos = SingletonConfig<NewbieConfig>.Instance.GetNodeOffset(Singleton<GuideModel>.Instance.LastStep), 
                        Coor = new Vector3(coor.x, 0.0f, coor.y), 
                        Type = SingletonConfig<NewbieConfig>.Instance.GetNodeType(Singleton<GuideModel>.Instance.LastStep), 
                        Size=SingletonConfig<NewbieConfig>.Instance.GetSize(Singleton<GuideModel>.Instance.LastStep)}
                    }, true);

                    Singleton<GuideModel>.Instance.StateGuide = GuideModel.NewbieState.Running;
                }
                else
                {
                    // A step without a node stays Stop, so it can only advance through its end
                    // conditions in EventIdle.
                    Singleton<GuideModel>.Instance.StateGuide = GuideModel.NewbieState.Stop;
                }

                // The task notice is disabled for every step that starts, whether or not it has a
                // node.
                GlobalDispatcher.Instance.Dispatch(TaskModel.Const.Notify.TASK_NOTICE_DISABLE, null);
            }
            else
            {
                // Failing start conditions also force Stop, so a touch cannot skip a step that has
                // not started.
                SingletonMonoBehaviour<SwordGuideCtrl>.Instance.SetMaskActive(false);
                Singleton<GuideModel>.Instance.StateGuide = GuideModel.NewbieState.Stop;
            }
        }

        private void InitText()
        {
            string tipText = SingletonConfig<NewbieConfig>.Instance.GetTipText(Singleton<GuideModel>.Instance.CurStep);
            // The tip text is only overwritten when it is non-empty. Otherwise it keeps what
            // ExecuteEventEnd left, which is empty. The position is set either way.
            if (!Util.IsNullOrEmpty(tipText))
            {
                SingletonMonoBehaviour<SwordGuideCtrl>.Instance.Text = tipText;
            }

            SingletonMonoBehaviour<SwordGuideCtrl>.Instance.SetTipTextPos(SingletonConfig<NewbieConfig>.Instance.GetTipTextPos(Singleton<GuideModel>.Instance.CurStep));
        }

        private void EventIdle()
        {
            if (JudgeEnd())
            {
                // As in NotifyTouch, the end events of CurStep run before it moves.
                ExecuteEventEnd();
                // End conditions move the step through GetEndID, while touches move it through
                // GetNextID.
                Singleton<GuideModel>.Instance.CurStep = SingletonConfig<NewbieConfig>.Instance.GetEndID(Singleton<GuideModel>.Instance.CurStep);
                Singleton<GuideController>.Instance.ReqSetNewbieGuideStep();
                Singleton<GuideModel>.Instance.StateGuide = GuideModel.NewbieState.Stop;
            }

            // The mask is hidden on every idle frame, whether or not the step advanced.
            SingletonMonoBehaviour<SwordGuideCtrl>.Instance.SetMaskActive(false);
        }

        /// <summary>
        /// 判断所有条件
        /// </summary>
        public bool JudgeStart()
        {
            //如果所在步数没有条件，则返回false
            object[] arrStartIds = SingletonConfig<NewbieConfig>.Instance.GetStartCondition(Singleton<GuideModel>.Instance.CurStep);
            // A step with no start conditions never starts. Otherwise every condition must hold,
            // and the first one that fails stops the check.
            if (arrStartIds.Length == 0)
            {
                return false;
            }

            // Each entry must itself be an object[]; the foreach cast throws on anything else.
            foreach (object[] arrStartId in arrStartIds)
            {
                if (!JudgeCondition(arrStartId))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 判断所有条件
        /// </summary>
        public bool JudgeEnd()
        {
            //如果所在步数没有条件，则返回false
            object[] arrEndIds = SingletonConfig<NewbieConfig>.Instance.GetEndCondition(Singleton<GuideModel>.Instance.CurStep);
            // A step with no end conditions never ends here; only a touch can move it, and only
            // while it is Running.
            if (arrEndIds.Length == 0)
            {
                return false;
            }

            foreach (object[] arrEndId in arrEndIds)
            {
                if (!JudgeCondition(arrEndId))
                {
                    return false;
                }
            }

            return true;
        }

        public void ExecuteEventStart()
        {
            object[] arrStartEvents = SingletonConfig<NewbieConfig>.Instance.GetStartEventList(Singleton<GuideModel>.Instance.CurStep);
            
            // Start events run in the order the config lists them.
            foreach (object[] startEvent in arrStartEvents)
            {
                NGEvent.ExecuteEvent(startEvent);
            }
        }

        public void ExecuteEventEnd()
        {
            object[] arrEndEvents = SingletonConfig<NewbieConfig>.Instance.GetEndEventList(Singleton<GuideModel>.Instance.CurStep);

            foreach (object[] endEvent in arrEndEvents)
            {
                NGEvent.ExecuteEvent(endEvent);
            }
            
            // Clearing the text means the next step shows no leftover tip unless its own config
            // sets one.
            SingletonMonoBehaviour<SwordGuideCtrl>.Instance.Text = string.Empty;
        }

        /// <summary>
        /// 解析与执行所有条件
        /// </summary>
        /// <param name="cond">条件</param>
        public bool JudgeCondition(object[] cond)
        {
            // cond[0] is a key into GuideConditionConfig that gives the condition type and its
            // value type. cond[1], converted to int, is the value checked, so the array needs at
            // least two entries.
            NGCondition.ConditionType condType = SingletonConfig<GuideConditionConfig>.Instance.GetCondType(cond[0].ToString());
            string condValueType = SingletonConfig<GuideConditionConfig>.Instance.GetType(cond[0].ToString());
            int condValue = Util.ToInt(cond[1]);
            return NGCondition.CheckCondition(condType, condValueType, condValue);
        }
    }
}
