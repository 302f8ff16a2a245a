/*
 * Wraps a ResourceStorage keyed by path. Use adds a resource and Recovery hands one back, while
 * ClearUnuseResouce removes and clears whatever the storage reports as unused. Init must run
 * first, since storage stays null until then.
 */
using Sword;

namespace StarCraft.Resource
{
    /// <summary>
    /// Loaded assets by path (ResourceStorage); unused ones are dropped by ClearUnuseResouce.
    /// </summary>
    public class ResourceCache
    {
        private ResourceStorageType storageType;
        private ResourceStorage storage;

        public ResourceCache(ResourceStorageType storageType)
        {
            this.storageType = storageType;
        }

        public void Init()
        {
            storage = new ResourceStorage();
        }

        public Resource GetCacheResouce(string path)
        {
            return storage.ContainsKey(path) ? storage.GetResouce(path) : null;
        }

        public string GetPath(UnityEngine.Object obj)
        {
            // A null object gives an empty string without touching storage.
            return obj == null ? string.Empty : storage.GetPath(obj);
        }

        public void Use(Resource res)
        {
            storage.Add(res);
        }

        public void Recovery(Resource res)
        {
            storage.Recovery(res);
        }

        public void ClearUnuseResouce()
        {
            // Each unused resource is removed and cleared before the storage drops its unused
            // list.
            foreach (Resource res in storage.GetUnuseResouce().Values)
            {
                storage.Remove(res);
                res.Clear();
            }
            storage.ClearUnuse();
        }
    }
}
