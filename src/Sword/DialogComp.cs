/*
 * Shows queued dialog lines one at a time with a left and a right DialogItem. ShowNext runs the
 * previous line's callback, takes the next DialogEntity from DialogMgr, fills the item for its
 * side, shows only that side and enables the touch button. When the queue is empty it starts
 * Disable, which hides both sides; if the queue is still empty a frame later, it turns the button
 * off and restores the UI root camera. Touch finishes the typing on the current side or advances;
 * while a guide runs it always advances. SetAutoNext calls ShowNext every 3 s until Disable
 * cancels it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
namespace Sword
{
    public class DialogComp : MonoBehaviour
    {
        public DialogItem CompRight;    //右侧对话
        public DialogItem CompLeft;     //左侧对话
        /// <summary>
        /// Belongs to the line on screen and runs on the next ShowNext, when the player leaves that
        /// line. It is then cleared so it runs once.
        /// </summary>
        private Action Callback;        //播放下一个对话前回调，用于显示states等
        public UIButton BtnTouch;       //触屏按钮，用于纠正分辨率不同时偏差
        private bool _isCanTouch = false;   //满足此条件才能触发指引进一步显示对话
        private DialogEntity entity;
        /// <summary>
        /// TimeManager id of the delayed camera call, -1 until the first line is shown; Disable
        /// removes it.
        /// </summary>
        private int scheduleId = -1;
        public void Awake()
        {
            
        }

        public void OnDisable()
        {
            _isCanTouch = false;
        }

        public bool IsCanTouch
        {
            get { return _isCanTouch; }
            set { _isCanTouch = value; }

        }

        public void Touch()
        {
            // During a running guide a touch skips the finish-typing step and always advances.
            if (Singleton<GuideModel>.Instance.IsGuideRuning)
            {
                ShowNext();
                return;
            }

            DialogItem item = null;
            if (entity.Side == DialogSide.Left)
            {
                item = CompLeft;
            }
            else
            {
                item = CompRight;
            }

            if (item.IsFinish())
            {
                ShowNext();
            }
            else
            {
                item.SetFinish();
            }
        }

        public void ShowNext()
        {
            gameObject.SetActive(true);
            // Stops a pending Disable so a line queued meanwhile is not hidden by it.
            StopAllCoroutines();
            if (Callback != null)
            {
                Callback();
                Callback = null;
            }

            if (Singleton<DialogMgr>.Instance.QueueEntity.Count > 0)
            {
                
                var entity = Singleton<DialogMgr>.Instance.QueueEntity.Dequeue();
                this.entity = entity;
                Callback = entity.Callback;
                if (entity.Side == DialogSide.Left)
                {
                    CompLeft.SetWith(entity);
                }
                else
                {
                    CompRight.SetWith(entity);
                }

                CompLeft.Show(entity.Side == DialogSide.Left);
                CompRight.Show(entity.Side == DialogSide.Right);
                IsCanTouch = true;
                BtnTouch.gameObject.SetActive(true);

                Singleton<ViewMgr>.Instance.SetUIRootCamera(false);
                
                // The same SetUIRootCamera(false) call is repeated two frames later; the id is
                // kept so Disable can remove it.
                scheduleId=TimeManager.RunAfterFrame(2, Singleton<ViewMgr>.Instance.SetUIRootCamera, false);
            }
            else
            {
                StartCoroutine(Disable());
            }
        }

        public System.Collections.IEnumerator Disable()
        {
            CompLeft.Show(false);
            CompRight.Show(false);
            IsCanTouch = false;
            // After one frame the teardown runs only if nothing was queued in the meantime.
            yield return null;
           
            if (Singleton<DialogMgr>.Instance.QueueEntity.Count == 0)
            {
                BtnTouch.gameObject.SetActive(false);
                Singleton<ViewMgr>.Instance.SetUIRootCamera(true);
                TimeManager.RemoveSchedule(scheduleId);
                
                SetAutoNext(false);
            }
        }

        public void SetTouchable(bool isTouchable)
        {
            // Requires a BoxCollider on BtnTouch.
            BtnTouch.GetComponent<BoxCollider>().enabled = isTouchable;
        }

        public void SetAutoNext(bool isAuto)
        {
            if(isAuto)
                InvokeRepeating("AutoNext",3,3);
            else
            {
                CancelInvoke("AutoNext");
            }

        }

        private void AutoNext()
        {
            ShowNext();
        }
    }
}
