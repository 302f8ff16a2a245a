/*
 * Base for components that register with MainLoop like ComMonoUpdate and also keep one static
 * Instance per T. In ComStart the first instance claims Instance and is kept across scene loads; a
 * different later instance destroys itself and logs an error. Instance stays null until the first
 * ComStart runs, and ComDestory clears it only when the destroyed component is the current one.
 */
using UnityEngine;

namespace Sword
{
    public class SingletonComUpdate<T> : ComMonoUpdate where T : SingletonComUpdate<T>
    {
        #region 唯一实例
        private static T uniqueInstance;
        #endregion
        #region ERROR_LOG
        private string ERROR_LOG = "Cannot have two instances of a SingletonMonoBehaviour : " + typeof(T).ToString() + ".";
        #endregion

        public static T Instance
        {
            get
            {
                return uniqueInstance;
            }
        }

        public override void ComStart()
        {
            // Registration with MainLoop happens before the duplicate check. A rejected duplicate
            // is unregistered again when its own ComDestory runs.
            base.ComStart();
            if (uniqueInstance == null)
            {
                uniqueInstance = this as T;
                DontDestroyOnLoad(this);
            }
            else if (uniqueInstance != this)
            {
                // Destroys only this component, not its GameObject.
                Destroy(this);
                Debug.LogError(ERROR_LOG);
            }
        }

        public override void ComUpdate()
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
            base.ComDestory();
            if (uniqueInstance == this)
            {
                uniqueInstance = null;
            }
        }
    }

}
