using UnityEngine;

namespace StarCraft.Resource
{
    /// <summary>
    /// Holds one use of a cached resource for as long as its GameObject lives.
    /// </summary>
    public class ComRef : MonoBehaviour
    {
        private Resource resource;

        public void SetResource(string path)
        {
            Resource res = AssetManager.GetCacheResource(path);
            if (res == resource)
            {
                return;
            }
            if (resource != null)
            {
                resource.Release();
            }
            resource = res;
            if (resource != null)
            {
                resource.Retain();
            }
        }

        void OnDestroy()
        {
            if (resource != null)
            {
                resource.Release();
                resource = null;
            }
        }
    }
}
