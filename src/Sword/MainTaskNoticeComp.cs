/*
 * Shows a notice effect only while the task notice is not in the Doing status and the role's level
 * is below 9. The rule is re-checked on enable and on each enable or disable notice.
 */
using UnityEngine;

namespace Sword
{
    public class MainTaskNoticeComp : MonoBehaviour
    {
        public GameObject GOEffect;

        bool IsCanActive { get { return Singleton<TaskModel>.Instance.TaskNotice.Status != TaskModel.TaskStatus.Doing && Singleton<RoleModel>.Instance.RoleInfo.Level < 9; } }

        public void Awake()
        {
            GOEffect.SetActive(false);

            // Listeners live from Awake to OnDestroy, so notices are received even while this
            // object is inactive.
            GlobalDispatcher.Instance.AddListener(TaskModel.Const.Notify.TASK_NOTICE_ENABLE, NotifyEnable);
            GlobalDispatcher.Instance.AddListener(TaskModel.Const.Notify.TASK_NOTICE_DISABLE, NotifyDisable);
        }

        public void OnEnable()
        {
            GOEffect.SetActive(IsCanActive);
        }

        public void OnDestroy()
        {
            GlobalDispatcher.Instance.RemoveListener(TaskModel.Const.Notify.TASK_NOTICE_ENABLE, NotifyEnable);
            GlobalDispatcher.Instance.RemoveListener(TaskModel.Const.Notify.TASK_NOTICE_DISABLE, NotifyDisable);
        }

        void NotifyEnable(int key, object obj)
        {
            CancelInvoke("InvokeEnable");
            if (IsCanActive)
            {
                // The notice payload must be a boxed int holding the delay in seconds, or the cast
                // throws. Invoke finds the method by its name string, so renaming InvokeEnable
                // breaks this call.
                Invoke("InvokeEnable", (int)obj);
            }
            else
            {
                GOEffect.SetActive(false);
            }
        }

        void NotifyDisable(int key, object obj)
        {
            CancelInvoke("InvokeEnable");
            GOEffect.SetActive(false);
        }

        void InvokeEnable()
        {
            GOEffect.SetActive(true);
        }
    }
}
