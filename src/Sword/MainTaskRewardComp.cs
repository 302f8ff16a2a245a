/*
 * Shows the added child object only while the task model's reward count is nonzero. The state is
 * refreshed on enable and on each recommend-count notice.
 */
using UnityEngine;

namespace Sword
{
    public class MainTaskRewardComp : MonoBehaviour
    {
        public AddPrefabChildComp CompAdded;

        public void Awake()
        {
            GlobalDispatcher.Instance.AddListener(TaskModel.Const.Notify.SET_RECOMMEND_COUNT, NotifyTaskRewardCount);
        }

        public void OnEnable()
        {
            Play();
        }

        public void OnDestroy()
        {
            GlobalDispatcher.Instance.RemoveListener(TaskModel.Const.Notify.SET_RECOMMEND_COUNT, NotifyTaskRewardCount);
        }

        void NotifyTaskRewardCount(int key, object obj)
        {
            Play();
        }

        void Play()
        {
            // The notice listener stays registered while inactive, so the inactive check skips
            // those calls and OnEnable catches up.
            if (this.gameObject.activeInHierarchy && CompAdded.GOAdded)
            {
                CompAdded.GOAdded.SetActive(Singleton<TaskModel>.Instance.RewardCount != 0);
            }
        }
    }
}
