/*
 * Wraps a delegate as a task: StartTask runs it, then one frame later sets IsComplete, which
 * starts NextTask.
 */
using System.Collections;


namespace Sword
{
	class TaskCommon :IGameTask
	{
		public TaskDelegate ExecuteTask;
		
		public override void StartTask ()
		{
			StartCoroutine (ExeTask ());
		}
		
		private IEnumerator ExeTask()
		{
			if (null != ExecuteTask)
			{
				ExecuteTask ();
				yield return 1;
				base.IsComplete = true;
			}
		}
	}
}
