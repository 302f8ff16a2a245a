/*
 * Awake instantiates the prefab at PrefabPath as a child when the path is non-empty, and AddComp
 * attaches components to that child.
 */
using UnityEngine;

namespace Sword
{
    public class AddPrefabChildComp : MonoBehaviour
    {
        public string PrefabPath;

        public GameObject GOAdded;
        public void Awake()
        {
            if (!Util.IsNullOrEmpty(PrefabPath))
            {
                GOAdded = GameObjectUtil.AddPrefabChildTo(this.gameObject, AssetManager.GetPrefab(PrefabPath), null);
            }
        }

        public T AddComp<T>() where T : Component
        {
            // Returns null while no child has been added, as with an empty path.
            if(GOAdded)
                return NGUITools.AddMissingComponent<T>(GOAdded);
            return null;
        }
    }
}
