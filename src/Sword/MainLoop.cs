using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sword.MainLoop
/// 全局MonoLoop,里面可以有多种功能
/// 
/// 管理所有的周期方法调用
/// 如果在MonoBehaviour的Update方法里监听自己的更新方法，则对该方法排序可能比较消耗性能
/// 所以此处采用注册的方式，尽快执行注册的方法
/// </summary>
namespace Sword {
    class MainLoop : SingletonMonoBehaviour<MainLoop>
    {

        /// <summary>
        /// 属性
        /// </summary>
        public int UpdateCount=0;
        /// <summary>
        /// Keyed by name, so registering an existing name replaces its callback.
        /// </summary>
        Dictionary<string ,DelegateUpdate> UpdateDictionary=new Dictionary<string,DelegateUpdate>(); 

        //####################################################################


        /// <summary>
        /// 通过名称注册回调
        /// </summary>
        /// <param name="name"></param>
        /// <param name="fun"></param>
        public void RegisterUpdate(DelegateUpdate fun, string name)
        {
            //check
            if (fun == null)
            {
                return;
            }
            //
            UtilLog.LogSpecial("RegisterUpdate "+name);
            this.UpdateDictionary[name] = fun;
            // The count rises even when a name is replaced, so it can exceed the number of
            // entries.
            ++this.UpdateCount;
        }

        /// <summary>
        /// 注销回调
        /// 如果回调已经注销 则 不做任何操作
        /// </summary>
        /// <param name="name"></param>
        public void UnRegisterUpdate(string name)
        {
            UtilLog.LogSpecial("UnRegisterUpdate "+name);
            if (this.UpdateDictionary.ContainsKey(name))
            {
                this.UpdateDictionary.Remove(name);
                --this.UpdateCount;
            }
        }

        //####################################################################

        void Update()
        {
            // One exception stops every later callback in this frame; the try is around the loop,
            // not each call.
            try
            {
                // Iterates over a copy of the names, so a callback may register or unregister
                // during this loop; names added during the loop run from the next frame.
                foreach (var key in new List<string>(UpdateDictionary.Keys))
                {
                    DelegateUpdate fun;
                    if (UpdateDictionary.TryGetValue(key, out fun))
                    {
                        fun();
                    }
                }
            }
            catch (Exception e)
            {
                UtilLog.LogError("ex " + e.ToString());       
            }
        }

        public string GetRegisterId()
        {
            // Ids are unique only within one MainLoop instance and are never reused.
            ++CurrentIndex;
            return string.Format("{0}_{1}",this.name,CurrentIndex);
        }
        public int CurrentIndex;

        public void Clear()
        {
            this.UpdateDictionary.Clear();
            this.UpdateCount = 0;
        }
    }

    
}
