/*
 * Loads the role main panel prefab when the panel starts, clones it under this panel's game
 * object, and closes itself through the shared view manager.
 */
using System;
using UnityEngine;

namespace Sword
{   
    public class MainPanel : GamePanel
    {
        protected override void OnStart()
        {
            UnityEngine.Object obj = AssetManager.GetAsset("UI/Panels/Role/MainPanel");
            GameObject instance = AssetManager.Clone(obj);
            GameObjectUtil.AddChildToParent(gameObject, instance, eView);        
        }

        public void Close()
        {
            // Closes by view id rather than by panel type.
            Singleton<ViewMgr>.Instance.Close(eView);
        }
        
        protected override void Enable(params object[] openParam)
        {
        }

        protected override void Disable()
        {            
        }
    }
}
