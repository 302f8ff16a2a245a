/*
 * Indexes loaded resources by path, keeps a reverse map from each loaded Unity object to its path,
 * and holds a separate set of resources parked as unused. Recovery parks a resource without
 * dropping it from the main index, and Add takes it back out of the parked set. ClearUnuse empties
 * the parked set. Remove deletes a resource from the index and the reverse map.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Sword
{
    public class ResourceStorage
    {
        private Dictionary<string, StarCraft.Resource.Resource> _resources = new Dictionary<string, StarCraft.Resource.Resource>();
        private Dictionary<string, StarCraft.Resource.Resource> _unuseResouce = new Dictionary<string, StarCraft.Resource.Resource>();
        private Dictionary<Object, string> _resouceMap = new Dictionary<Object, string>();

        public ResourceStorage()
        {

        }

        /// <summary>
        /// Re-adding a parked path puts it back in use. If the path is already indexed, the first
        /// stored resource is kept and this one is not stored. Its object still gets a reverse-map
        /// entry if it has none yet.
        /// </summary>
        public void Add(StarCraft.Resource.Resource res)
        {
            string path = res.Path;
            if (_unuseResouce.ContainsKey(path))
            {
                _unuseResouce.Remove(path);
            }


            if (!_resources.ContainsKey(path))
            {
                _resources[path] = res;
            }

            if (res.Obj != null && !_resouceMap.ContainsKey(res.Obj))
            {
                _resouceMap[res.Obj] = path;
            }
        }

        /// <summary>
        /// A resource that is already cleared is still removed after the error is logged.
        /// </summary>
        public void Remove(StarCraft.Resource.Resource res)
        {
            if (res.IsClear)
            {
                Debug.LogError("ResourceStorage want remove resources,but resources has clear.");
            }
            _resources.Remove(res.Path);
            _resouceMap.Remove(res.Obj);
        }

        public bool ContainsKey(string path)
        {
            return _resources.ContainsKey(path);
        }

        /// <summary>
        /// Indexes the dictionary directly, so an unknown path throws KeyNotFoundException; call
        /// ContainsKey first.
        /// </summary>
        public StarCraft.Resource.Resource GetResouce(string path)
        {
            return _resources[path];
        }

        public int GetCount()
        {
            return _resources.Count;
        }

        public void Recovery(StarCraft.Resource.Resource res)
        {
            string path = res.Path;
            if (!_unuseResouce.ContainsKey(path))
            {
                _unuseResouce.Add(path, res);
            }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so any change the caller makes alters the
        /// parked set.
        /// </summary>
        public Dictionary<string, StarCraft.Resource.Resource> GetUnuseResouce()
        {
            return _unuseResouce;
        }

        public void ClearUnuse()
        {
            _unuseResouce.Clear();
        }

        /// <summary>
        /// Unknown objects give string.Empty, not null.
        /// </summary>
        public string GetPath(Object obj)
        {
            string path = string.Empty;
            if (_resouceMap.ContainsKey(obj))
            {
                path = _resouceMap[obj];
            }

            return path;
        }

        /// <summary>
        /// Dumps the indexed paths with their reference counts, the parked paths and the mapped
        /// paths. It writes through Debug.LogError, so the dump shows as an error in the console.
        /// </summary>
        public void Log()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("==================================== resource " + _resources.Count);
            foreach (KeyValuePair<string, StarCraft.Resource.Resource> kvp in _resources)
            {
                builder.AppendLine(kvp.Key + " " + kvp.Value.GetRefCount());
            }
            builder.AppendLine("==================================== _unuseResouce " + _unuseResouce.Count);
            foreach (KeyValuePair<string, StarCraft.Resource.Resource> kvp in _unuseResouce)
            {
                builder.AppendLine(kvp.Key);
            }
            builder.AppendLine("==================================== _resouceMap " + _resouceMap.Count);
            foreach (KeyValuePair<Object, string> kvp in _resouceMap)
            {
                builder.AppendLine(kvp.Value);
            }
            Debug.LogError(builder.ToString());
        }
    }
}
