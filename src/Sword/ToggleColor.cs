using UnityEngine;

namespace Sword
{
    /// <summary>
    /// Switches a widget between its own colour and color (grey unless set), e.g. for a button that
    /// cannot be pressed yet.
    /// </summary>
    public class ToggleColor : MonoBehaviour
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f);

        private UIWidget widget;
        private Color original;

        void Awake()
        {
            widget = GetComponent<UIWidget>();
            if (widget == null)
                widget = GetComponentInChildren<UIWidget>();
            if (widget != null)
                original = widget.color;
        }

        public void Toggle(bool on)
        {
            if (widget != null)
                widget.color = on ? color : original;
        }
    }
}
