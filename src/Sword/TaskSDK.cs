using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 初始化SDK
/// </summary>
namespace Sword
{
	class TaskSDK : IGameTask
	{
		public override void StartTask()
		{
			InitSDK();
		}
		IEnumerator ExeTask()
		{
			InitSDK();
			UtilLog.LogSpecial("finish Sdk");
			yield break;
		}
		void InitSDK()
		{
			// The SDK is initialised only when Solsavo login is off, and completion does not wait
			// on it.
			if (!LoginConfig.IsSolsavoLogin())
			{
				IOSInterface.InitSDK();
			}
			IsComplete = true;
		}
	}
}
