/*
 * Startup task that completes at once when resource update is turned off. Otherwise it creates a
 * GameObject with a GameStarter and completes only when the ResourceFinish event arrives, removing
 * its listener first.
 */
using UnityEngine;
using StarCraft.Starter;

/// <summary>
/// 资源更新
/// </summary>
namespace Sword
{
    class TaskResourceUpdate : IGameTask
    {
        /// <summary>
        /// The key is a string hash computed at run time, so the code that dispatches this event
        /// must use this field or the same string hash within the same process.
        /// </summary>
        public static readonly int ResourceFinish = "ResourceFinish".GetHashCode();

        private GameStarter starter;

        public override void StartTask()
        {
            if (!Singleton<GameStarterSetting>.Instance.IsResourceUpdate)
            {
                IsComplete = true;
                return;
            }
			GameObject go = new GameObject("AssetBundleUpdate");
            starter = go.AddComponent<GameStarter>();
            GlobalDispatcher.Instance.AddListener(ResourceFinish, Finish, NotifyEntry.EntryPriority.NORMAL);
		}

        void Finish(int key, object obj)
        {
            GlobalDispatcher.Instance.RemoveListener(ResourceFinish, Finish);
            IsComplete = true;
        }
    }
}
