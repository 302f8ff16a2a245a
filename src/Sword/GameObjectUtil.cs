/*
 * Extension methods on GameObject that the panels chain together. The path overloads go from
 * AssetManager.GetPrefab to AssetManager.Clone to AddChildToParent. The generic overloads end in
 * AddMissingComponent, so a component is added only when the object lacks one. A missing prefab
 * gives null at each step instead of an object. Retain and Release reach an asset's cached
 * resource through the path that AssetManager.cache records for it.
 */
using UnityEngine;

namespace Sword
{
    /// <summary>
    /// Hierarchy helpers: children by path, index or name, clones through AssetManager, and
    /// click listeners through UIEventManager.
    /// </summary>
    public static class GameObjectUtil
    {
        /// <summary>
        /// Parents child under parent keeping its local position, rotation and scale.
        /// </summary>
        public static GameObject AddChildToParent(this GameObject parent, GameObject child, string name = null)
        {
            // Setting Transform.parent keeps world position, rotation and scale, which changes the
            // local values under a transformed parent. Saving and restoring them keeps the child
            // where its prefab placed it, relative to the new parent.
            Transform tr = child.transform;
            Vector3 pos = tr.localPosition;
            Quaternion rot = tr.localRotation;
            Vector3 scale = tr.localScale;
            tr.parent = parent.transform;
            tr.localPosition = pos;
            tr.localRotation = rot;
            tr.localScale = scale;
            // Only the child's own layer is set; its descendants keep theirs.
            child.layer = parent.layer;
            if (name != null)
            {
                child.name = name;
            }
            return child;
        }

        public static T AddChildWithComp<T>(this GameObject parent, GameObject child, string name = null) where T : Component
        {
            AddChildToParent(parent, child, name);
            return AddMissingComponent<T>(child);
        }

        public static GameObject AddNewChildTo(this GameObject parent, string name)
        {
            // A new object starts at the origin with identity rotation and unit scale. Those local
            // values are kept, so it sits exactly on the parent.
            return AddChildToParent(parent, new GameObject(name));
        }

        public static GameObject AddPrefabChildTo(this GameObject parent, GameObject prefab, string name = null)
        {
            if (prefab == null)
            {
                return null;
            }
            return AddChildToParent(parent, AssetManager.Clone(prefab), name);
        }

        public static GameObject AddPrefabChildTo(this GameObject parent, string path)
        {
            return AddPrefabChildTo(parent, AssetManager.GetPrefab(path));
        }

        public static T AddPrefabChildTo<T>(this GameObject parent, string path) where T : Component
        {
            GameObject go = AddPrefabChildTo(parent, path);
            return go == null ? null : AddMissingComponent<T>(go);
        }

        public static T AddMissingComponent<T>(this GameObject go) where T : Component
        {
            T comp = go.GetComponent<T>();
            if (comp == null)
            {
                comp = go.AddComponent<T>();
            }
            return comp;
        }

        public static void RemoveComponent<T>(this GameObject go) where T : Component
        {
            T comp = go.GetComponent<T>();
            if (comp != null)
            {
                // Object.Destroy removes the component at the end of the frame, so GetComponent
                // still finds it until then.
                Object.Destroy(comp);
            }
        }

        /// <summary>
        /// A click on the component's object reaches callback through its UIEventSender.
        /// </summary>
        public static void AddClickListener(Component comp, UIEventManager.UIEventCallback callback)
        {
            // The callback is keyed by the object's full scene path as it is at the time of this
            // call.
            AddMissingComponent<UIEventSender>(comp.gameObject);
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(comp.transform), callback);
        }

        public static GameObject Clone(GameObject go, string name = null)
        {
            GameObject clone = AssetManager.Clone(go);
            if (clone != null && name != null)
            {
                clone.name = name;
            }
            return clone;
        }

        /// <summary>
        /// Destroys what it is given: a GameObject with its children, or a single component.
        /// </summary>
        public static void DestroySelf(this Object obj)
        {
            // Unity's null check is also true for an object that is already destroyed, so a second
            // call does nothing.
            if (obj != null)
            {
                Object.Destroy(obj);
            }
        }

        /// <summary>
        /// The child at path under go, or null.
        /// </summary>
        public static GameObject GetChild(this GameObject go, string path)
        {
            Transform tr = go.transform.Find(path);
            // Transform.Find takes a slash-separated path relative to go, such as
            // "Middle/CloseBtn", and also finds inactive children.
            return tr == null ? null : tr.gameObject;
        }

        public static GameObject GetChild(this GameObject go, int index)
        {
            // Transform.GetChild throws when index is outside 0 to childCount - 1, so unlike the
            // path overload this gives an exception rather than null.
            return go.transform.GetChild(index).gameObject;
        }

        public static T GetChild<T>(this GameObject go, string path) where T : Component
        {
            GameObject child = GetChild(go, path);
            return child == null ? null : child.GetComponent<T>();
        }

        public static T GetChild<T>(this GameObject go, int index) where T : Component
        {
            return GetChild(go, index).GetComponent<T>();
        }

        public static GameObject FindChildByName(this GameObject go, string path)
        {
            // Follows only the given path, like GetChild. GetChildByName is the method that
            // searches all descendants.
            return GetChild(go, path);
        }

        /// <summary>
        /// The child at that path, else the first descendant with that name (depth first).
        /// </summary>
        public static GameObject GetChildByName(this GameObject go, string name)
        {
            // Example: for go > A > B > Btn and go > C > Btn, GetChildByName(go, "Btn") first
            // tries the path from go, then searches A's subtree. It finds A/B/Btn before it ever
            // looks under C.
            GameObject child = GetChild(go, name);
            if (child != null)
            {
                return child;
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                child = GetChildByName(go.transform.GetChild(i).gameObject, name);
                if (child != null)
                {
                    return child;
                }
            }
            return null;
        }

        public static T GetChildByName<T>(this GameObject go, string name) where T : Component
        {
            GameObject child = GetChildByName(go, name);
            return child == null ? null : child.GetComponent<T>();
        }

        /// <summary>
        /// The direct children, in order.
        /// </summary>
        public static GameObject[] GetChilds(this GameObject go)
        {
            Transform tr = go.transform;
            // The children are copied into an array first, so callers can destroy or reparent them
            // while looping without the indices shifting.
            GameObject[] childs = new GameObject[tr.childCount];
            for (int i = 0; i < childs.Length; i++)
            {
                childs[i] = tr.GetChild(i).gameObject;
            }
            return childs;
        }

        public static void RemoveAllChildren(this GameObject go)
        {
            foreach (GameObject child in GetChilds(go))
            {
                // DestroyImmediate removes each child at once, so childCount is 0 right after this
                // returns. Destroy would wait for the end of the frame.
                Object.DestroyImmediate(child);
            }
        }

        public static GameObject GetResource(string path)
        {
            return AssetManager.GetPrefab(path);
        }

        /// <summary>
        /// Counts a use of a cached asset, so ClearUnuseResouce keeps it.
        /// </summary>
        public static void Retain(this Object obj)
        {
            StarCraft.Resource.Resource res = GetCached(obj);
            if (res != null)
            {
                res.Retain();
            }
        }

        public static void Release(this Object obj)
        {
            // Undoes one Retain on the cached resource of obj, and does nothing for an object that
            // has no path in AssetManager's cache.
            StarCraft.Resource.Resource res = GetCached(obj);
            if (res != null)
            {
                res.Release();
            }
        }

        private static StarCraft.Resource.Resource GetCached(Object obj)
        {
            // A null or empty path means no cached resource is looked up, and null is returned.
            string path = AssetManager.cache.GetPath(obj);
            return string.IsNullOrEmpty(path) ? null : AssetManager.GetCacheResource(path);
        }
    }
}
