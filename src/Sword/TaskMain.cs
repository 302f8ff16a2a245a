/*
 * Startup task that adds the Main component to its own GameObject and starts the stage editor when
 * in editor mode. It completes within the same StartTask call.
 */
using System.Collections;
using UnityEngine;

namespace Sword
{
	class TaskMain : IGameTask
	{
		public override void StartTask()
		{
			exe();

		}
		private void exe()
		{
			gameObject.AddComponent<Main>();
			
			UtilLog.LogSpecial("finish TaskMain");
			if(TaskManager.IsEditorMode)
			{
				SingletonMonoBehaviour<StageEditor>.Instance.StartXX();
				
			}
			IsComplete = true;
		}
		IEnumerator ExeTask()
		{
			exe();
			yield break;
		}
	}
}
