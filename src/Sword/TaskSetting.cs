/*
 * Startup task that sets the screen orientation and the default frame rate, then completes within
 * the same StartTask call.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 设置必要的参数
/// </summary>
namespace Sword
{
	class TaskSetting : IGameTask
	{
		public override void StartTask()
		{

			exe();
		}
		private void exe()
		{

			//Application
			ApplicationUtil.SetOrientation();
			ApplicationUtil.SetDefaultFrameRate();

			UtilLog.LogSpecial("finish TaskSetting");
			IsComplete = true;
		}
		IEnumerator ExeTask()
		{
			//Application
			ApplicationUtil.SetOrientation();
			ApplicationUtil.SetDefaultFrameRate();

			UtilLog.LogSpecial("finish TaskSetting");
			IsComplete = true;
			yield break;
		}
	}
}
