/*
 * Maps controller keys to controller instances. Registering writes through the indexer, so a
 * second controller with the same key replaces the first. Lookups of unknown keys return null
 * instead of throwing.
 */
using System.Collections.Generic;

namespace Sword
{
    public class ControllerContainer
    {
        private Dictionary<string, Controller> dic = new Dictionary<string, Controller>();

        public void RegisterController(Controller con)
        {
            dic[con.key] = con;
        }

        public void UnRegisterController(string key)
        {
            dic.Remove(key);
        }
        public Controller GetController(string key)
        {
            if (dic.ContainsKey(key))
            {
                return dic[key];
            }
            return null;
        }

        public T GetController<T>(string key) where T : Sword.Controller
        {
            var con = GetController(key);
            // The as cast also gives null when the stored controller is of a different type.
            return con as T;
        }
    }
}
