/*
 * Looks up named children of this object and caches each one it finds, so later lookups for that
 * name skip the hierarchy search; the lifecycle overrides do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
    public class ComCacheObject : ComMono
    {
        private Dictionary<string, GameObject> dic = new Dictionary<string, GameObject>();

        protected GameObject GetObject(string name)
        {
            if(dic.ContainsKey(name))
            {
                return dic[name];
            }

            // Misses are not cached, so a name that isn't found is searched for again on every
            // call.
            GameObject go = GameObjectUtil.FindChildByName(this.gameObject, name);
            if(go != null)
            {
                dic[name] = go;
            }

            return go;
        }

        public override void ComStart()
        {
            
        }

        public override void ComEnable()
        {
            
        }

        public override void ComDisable()
        {
            
        }

        public override void ComDestory()
        {
            
        }
    }
}
