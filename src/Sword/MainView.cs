/*
 * Keeps a static handle on the main view so other code can query or toggle its visibility. On
 * enable it shows the chat button only when the main control button state is false.
 */
using UnityEngine;

namespace Sword
{
    class MainView : MonoBehaviour
    {
        static MainView instance = null;
        public static bool IsShowing
        {
            get
            {
                return null == instance ? false : instance.gameObject.activeSelf;
            }

            set
            {
                if (null != instance)
                    instance.gameObject.SetActive(value);
            }
        }

        void Awake()
        {
            instance = this;
        }

        void OnEnable()
        {
            if (MainInfo.mainCtrlBtnState)
            {
                MainInfo.SetChatBtnActive(false);
            }
            else
            {
                MainInfo.SetChatBtnActive(true);
            }

        }
    }
}
