/*
 * Startup task that loads every entry of the config dictionary and completes after the last one,
 * pausing one frame after every third load.
 */
using System.Collections;

/// <summary>
/// 新加载Config的方式
/// </summary>
namespace Sword
{
	class TaskNewConfig : IGameTask
	{
		public override void StartTask()
		{
			StartCoroutine(ExeTask());

		}
		
		IEnumerator ExeTask()
		{
			int i = 0;
			foreach (var item in Singleton<ConfigManager>.Instance.ConfigDictionary)
			{
				i++;
				item.Value.Load ();
				// Example: with seven configs it yields after the third and the sixth, so the
				// seventh loads in the third frame.
				if (i % 3 == 0)
				{
					yield return 1;
				}
			}
			UtilLog.LogSpecial("finish TaskNewConfig");
			IsComplete = true;
		}
	}
}
