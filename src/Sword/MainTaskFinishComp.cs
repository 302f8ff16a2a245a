/*
 * Replays a finish effect when the task model's IsNeedPlayFinishEffect flag is set. The flag is
 * checked on enable and on each task-finish notice while enabled.
 */
using UnityEngine;

namespace Sword
{
    public class MainTaskFinishComp : MonoBehaviour
    {
        public GameObject GOEffect;

        public void Awake()
        {
            GOEffect.SetActive(false);
        }

        public void OnEnable()
        {
            GOEffect.SetActive(false);
            Play();

            GlobalDispatcher.Instance.AddListener(TaskModel.Const.Notify.TASK_FINISH, NotifyTaskFinish);
        }

        public void OnDisable()
        {
            GlobalDispatcher.Instance.RemoveListener(TaskModel.Const.Notify.TASK_FINISH, NotifyTaskFinish);
        }

        public void OnDestroy()
        {

        }

        void NotifyTaskFinish(int key, object obj)
        {
            Play();
        }

        void Play()
        {
            // Clearing the flag makes each raised flag play at most once. Turning the effect off
            // and then on restarts it even if it was still showing.
            if (this.gameObject.activeInHierarchy && Singleton<TaskModel>.Instance.IsNeedPlayFinishEffect)
            {
                Singleton<TaskModel>.Instance.IsNeedPlayFinishEffect = false;
                GOEffect.SetActive(false);
                GOEffect.SetActive(true);
            }
        }
    }
}
