/*
 * Startup task that registers the resident modules in a fixed order and initialises the guide
 * controller. It adds the FPS profiler only outside editor mode, and only when the starter setting
 * asks for it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 模块，不依赖资料的
/// </summary>
namespace Sword
{
	class TaskModule : IGameTask
	{
		public override void StartTask()
		{
			StartCoroutine(ExeTask());

		}
		/// <summary>
		/// This runs as a coroutine, but nothing yields before the end, so every module is added in
		/// the first frame and the task completes in that same frame.
		/// </summary>
		IEnumerator ExeTask()
		{
			//使用容器
			ModuleManager.AddModule<Invoker>();


			ModuleManager.AddModule(typeof(TimeManager), "TimeManager");
			ModuleManager.AddModule(typeof(UIManager), "UIManager");
			ModuleManager.AddModule(typeof(EffectManager), "EffectManager");

			ModuleManager.AddModule(typeof(MoveArmy), "MoveArmy");
			ModuleManager.AddModule(typeof(SelectArmy), "SelectArmy");
			ModuleManager.AddModule(typeof(ResourceTopupEffect), "Resource Topup Effect");
			ModuleManager.AddModule(typeof(ReplayManager), "Replay Manager");
			//缓存生产士兵界面
			ModuleManager.AddModule<ProduceSoldierCtrl>();

			ModuleManager.AddModule<TouchEffectComp>();

			SwordGuideCtrl.Init ();

			if (!TaskManager.IsEditorMode && Singleton<GameStarterSetting>.Instance.IsNeedFPS)
			{
				
				ModuleManager.AddModule(typeof(SwordProfiler), "FPS");
			}

			UtilLog.LogNormal("InitResidentModule end");

			UtilLog.LogSpecial("finish TaskModule");
			IsComplete = true;
			yield break;
		}
	}
}
