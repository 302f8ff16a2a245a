/*
 * Startup task that initialises the static loading display and completes within the same StartTask
 * call.
 */
using System.Collections;

/// <summary>
/// 启动loading
/// </summary>
namespace Sword
{
	class TaskStart : IGameTask
	{
		public override void StartTask()
		{
			StaticShowLoading.Init();
			IsComplete = true;
		}
		IEnumerator ExeTask()
		{
			StaticShowLoading.Init();
			yield return 1;

			UtilLog.LogSpecial("finish TaskStart");
			IsComplete = true;
		}
	}
}
