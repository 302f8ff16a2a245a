/*
 * A singleton whose Init has an empty body, so calling it has no effect.
 */
using UnityEngine;

namespace Sword
{
    /// <summary>
    /// 不依赖服务器资源的模块
    /// </summary>
    public class ModuleMgr : Singleton<ModuleMgr>
    {

        public void Init()
        {

        }


    }
}
