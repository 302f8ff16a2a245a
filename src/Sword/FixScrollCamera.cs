/*
 * Adds a UICamera on Awake and limits its event receiver mask to the UI_Scroll and UI_0 layers.
 */
using UnityEngine;

namespace Sword
{
    public class FixScrollCamera:MonoBehaviour 
    {
        void Awake()
        {
            gameObject.AddComponent<UICamera>().eventReceiverMask.value = LayerMask.GetMask("UI_Scroll", "UI_0");
        }
    }
}
