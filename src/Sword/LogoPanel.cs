/*
 * Keeps at most one logo panel alive. Open creates a new GameObject with this component only when
 * none is tracked. Close destroys the panel and clears the reference, so a later Open builds a
 * fresh one. When started, the panel reparents itself under the stretch panel found by its scene
 * path and resets its scale.
 */
using UnityEngine;

namespace Sword
{
    class LogoPanel : ComMono
    {
        private static LogoPanel panel;

        private string path = "UI/Logo/LogoPanel";

        public override void ComStart()
        {
            gameObject.transform.parent = GameObject.Find("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel").transform;
            name = "LogoPanel";
            transform.localScale = Vector3.one;
            transform.localPosition = Vector3.one;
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

        public static void Open()
        {
            if (panel == null)
            {
                panel = new GameObject().AddComponent<LogoPanel>();
            }
        }

        public static void Close()
        {
            if (panel != null)
            {
                GameObjectUtil.DestroySelf(panel.gameObject);
            }
            // The reference is cleared even when it was already null, so Close can be called
            // repeatedly.
            panel = null;
        }
    }
}
