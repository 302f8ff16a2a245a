/*
 * Startup task that requests the login scene and marks itself complete straight away. In editor
 * mode it completes without changing the scene.
 */
using UnityEngine;

/// <summary>
/// 登录等不驻留的界面
/// </summary>
namespace Sword
{
	class TaskLogin : IGameTask
	{
		public override void StartTask()
		{
			if (TaskManager.IsEditorMode)
			{
				IsComplete = true;
				return;
			}
			Singleton<SceneManager>.Instance.GoToScene(SceneType.Login);
			IsComplete = true;

		}

	}
}
