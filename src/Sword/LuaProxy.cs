/*
 * Static helpers for script bindings: Log writes at error level, ViewOpen opens a view with no
 * parameters through ViewMgr, and GetAsset returns a loaded asset as a GameObject.
 */
using UnityEngine;

namespace Sword
{
    public static class LuaProxy
    {
        public static void Log(string t)
        {
            Debug.LogError(t);
        }

		public static void ViewOpen(string view)
		{
			Singleton<ViewMgr>.Instance.Open(view);
		}
		public static GameObject GetAsset(string path)
		{
			
			// The direct cast throws if the asset is not a GameObject.
			return (GameObject)AssetManager.GetAsset(path);
		}
    }
}
