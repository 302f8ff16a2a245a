/*
 * Creates a UI in Init under the stretch panel, ends the guide step on a tap while enabled, and
 * destroys the UI when the component is destroyed.
 */
using UnityEngine;

namespace NewbieGuide
{
    public class NGTapDeleteUI : NGBase
    {
        private Transform uiTr;
        private string uiPath = string.Empty;

        public void Init(string path, string name)
        {
            uiPath = path;
            uiTr = UIManager.InstantiateToParent(path, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", name);
        }

        void OnEnable()
        {
            // Registered under key 900, the same key that NewbieGuideCtrl.Clear unregisters, so a
            // guide reset also drops this handler; disabling the component unregisters it as well.
            FingerManager.RegisterEvent(FingerManager.GestureType.Tap, 900, OnTap);
        }

        void OnDisable()
        {
            FingerManager.UnregisterEvent(FingerManager.GestureType.Tap, 900);
        }

        bool OnTap(System.Object param)
        {
            EndGuide();
            return true;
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
