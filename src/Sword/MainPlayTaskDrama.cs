/*
 * Plays queued task dialogs: enabling the component subscribes to the drama notification and fires
 * it at once, so anything already queued plays immediately. Each dispatch moves every queued
 * dialog to the dialog manager, and the last dialog ends by resetting the task notice.
 */
using UnityEngine;

namespace Sword
{
	public class MainPlayTaskDrama : MonoBehaviour
	{
		public void OnEnable()
		{
			GlobalDispatcher.Instance.AddListener(TaskModel.Const.Notify.PLAY_TASK_DRAMA, new NotifyHandler(MainPlayTaskDrama.NotifyTaskDrama), NotifyEntry.EntryPriority.NORMAL);
			GlobalDispatcher.Instance.Dispatch(TaskModel.Const.Notify.PLAY_TASK_DRAMA, null);
		}

		public void OnDisable()
		{
			GlobalDispatcher.Instance.RemoveListener(TaskModel.Const.Notify.PLAY_TASK_DRAMA, new NotifyHandler(MainPlayTaskDrama.NotifyTaskDrama));
		}

		public static void NotifyTaskDrama(int key, object param)
		{
			// The count is read once, so the loop dequeues exactly the entries present at the
			// start. With 3 entries, only the one at i 2 gets the callback; an empty queue adds
			// nothing and attaches no callback.
			int count = Singleton<TaskModel>.Instance.QueueTaskDrama.Count;
			for (int i = 0; i < count; i++)
			{
				DialogEntity dialogEntity = Singleton<TaskModel>.Instance.QueueTaskDrama.Dequeue();
				if (i == count - 1)
				{
					dialogEntity.Callback = delegate
					{
						GlobalDispatcher.Instance.Dispatch(TaskModel.Const.Notify.TASK_NOTICE_DISABLE, null);
						// Disable is sent before enable, with 0 as the enable payload.
						GlobalDispatcher.Instance.Dispatch(TaskModel.Const.Notify.TASK_NOTICE_ENABLE, 0);
					};
				}
				Singleton<DialogMgr>.Instance.AddText(dialogEntity);
			}
			// Drops anything still in the queue after the loop.
			Singleton<TaskModel>.Instance.QueueTaskDrama.Clear();
		}
	}
}
