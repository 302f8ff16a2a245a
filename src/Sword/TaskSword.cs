/*
 * Startup task that initialises ViewMgr and waits one frame. It then initialises the guide, galaxy
 * and vip models and, after them, the listed controllers, each group in list order, before
 * completing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 创建Model和Controller
/// </summary>
namespace Sword
{
	class TaskSword : IGameTask
	{
		public override void StartTask()
		{
			StartCoroutine(ExeTask());

		}
		IEnumerator ExeTask()
		{
			// ViewMgr.Init finds the UI roots and registers the view controllers. Until it has
			// run, ViewMgr.Open finds no controller and sends every name to the view container.
			Singleton<ViewMgr>.Instance.Init();
			yield return 1;

			var models = new List<IModel>
			{
				Singleton<GuideModel>.Instance,
				Singleton<GalaxyModel>.Instance,
				Singleton<VipModel>.Instance,

			};
			foreach (var item in models)
			{
				item.Init();
			}
			var controllers = new List<IController>
			{
				Singleton<RoleController>.Instance, 
				Singleton<GuideController>.Instance, 
				Singleton<TaskController>.Instance, 
				Singleton<VipController>.Instance, 
				Singleton<BuildingQueueController>.Instance,
				Singleton<ActivityController>.Instance
			};

			foreach (var item in controllers)
			{
				item.Init();
			}

			UtilLog.LogSpecial("finish TaskSword");
			IsComplete = true;
		}
	}
}
