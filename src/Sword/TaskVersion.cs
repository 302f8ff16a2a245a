/*
 * Startup task that completes at once when full package update is turned off or when running in
 * the Windows or macOS editor. Otherwise it adds the CheckVersion module and completes when the
 * TASK_VERSION event arrives.
 */
using UnityEngine;

namespace Sword
{
	/// <summary>
	/// android 版本更新
	/// </summary>
	class TaskVersion : IGameTask
	{
		public static readonly int TASK_VERSION = "taskVersion".GetHashCode();

		public override void StartTask()
		{
			if (!Singleton<GameStarterSetting>.Instance.IsAllApkUpdate)
			{
				IsComplete = true;
				return;
			}
			if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
			{
				IsComplete = true;
			}
			else
			{
			
				ModuleManager.AddModule(typeof(CheckVersion), "CheckVersion");
				GlobalDispatcher.Instance.AddListener(TASK_VERSION, Load, NotifyEntry.EntryPriority.NORMAL);
			}
		}
		void Load(int key,object obj)
		{
			// Removing the listener first means a repeated event cannot complete the task a second
			// time.
			GlobalDispatcher.Instance.RemoveListener(TASK_VERSION, Load);
			
			IsComplete = true;
		}

	}
}
