/*
 * Runs startup as a chain of task components. AddTask appends a task, numbers it and links the
 * previous last task to it, and StartTask starts only the first task. IsComplete is wired in as
 * each task's finish callback: it destroys the finished task, removes it from the list and calls
 * Loading.EndShow once no tasks remain.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
	/// <summary>
	/// 启动器
	/// </summary>
	public class TaskManager : SingletonMonoBehaviour<TaskManager>
	{
		public static bool IsPlayCG = true;
		public static bool IsNeedGuide = true;
		/// <summary>
		/// Defaults to false. The login, main and module tasks read it to skip steps or to add
		/// editor-only steps.
		/// </summary>
		public static bool IsEditorMode;

		List<IGameTask> tasks = new List<IGameTask> ();
		int taskCount = 0;
		void Start ()
		{
			StaterGame.Start ();
		}
		public void IsComplete (IGameTask task)
		{
			GameObjectUtil.DestroySelf (task);
			tasks.Remove (task);


			if (tasks.Count == 0)
			{
				Loading.EndShow();
			}

		}

		public void AddTask (IGameTask task)
		{
			task.Finish = new TaskFinish (IsComplete);
			IGameTask lastTask = null;
			int task_count = tasks.Count;
			if (task_count > 0)
			{
				lastTask = tasks [task_count - 1];
			}
			tasks.Add (task);
			taskCount++;
			// Example: adding A and then B to an empty list gives A sortIndex 1 and B sortIndex 2,
			// and sets A.NextTask to B.
			task.sortIndex = taskCount;
			if (lastTask != null)
			{
				lastTask.NextTask = task;
			}
		}

		public void AddCommonTask (TaskDelegate dele)
		{
			TaskCommon com = gameObject.AddComponent<TaskCommon> ();
			com.ExecuteTask = dele;
			SingletonMonoBehaviour<TaskManager>.Instance.AddTask (com);
		}

		public void StartTask ()
		{
			if (tasks.Count > 0)
			{
				tasks [0].StartTask ();
			}
		}

		public void Clear ()
		{
			foreach (IGameTask item in tasks)
			{
				Object.DestroyImmediate (item);
			}
			// taskCount is not reset here, so tasks added after Clear continue numbering from the
			// old count.
			tasks.Clear ();
		}
	}
}
