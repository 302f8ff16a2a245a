/*
 * Init instantiates a UI prefab from a path under the stretch panel with the given name and keeps
 * its transform. OnDestroy removes that UI, so it lives only as long as this component.
 */
using UnityEngine;

namespace NewbieGuide
{
    public class NGShowUI : NGBase
    {
        private Transform uiTr;
        private string uiPath = string.Empty;

        public void Init(string path, string name)
        {
            uiPath = path;
            uiTr = UIManager.InstantiateToParent(path, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", name);
        }

        void OnDestroy()
        {
            if (uiTr != null)
            {
                Destroy(uiTr.gameObject);
            }
        }
    }
}
