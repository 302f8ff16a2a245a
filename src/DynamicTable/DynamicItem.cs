using System;
using UnityEngine;

namespace DynamicTable
{
    /// <summary>
    /// Put on every pooled item of a DynamicTable: forwards the item's drag and press to the table,
    /// so dragging any item scrolls the list.
    /// </summary>
    public class DynamicItem : MonoBehaviour
    {
        public MoveType MoveType;

        private Action<Vector2> onDrag;
        private Action<bool> onPress;

        public void RegisterOnDrag(Action<Vector2> callback)
        {
            onDrag = callback;
        }

        public void RegisterOnPress(Action<bool> callback)
        {
            onPress = callback;
        }

        void OnDrag(Vector2 delta)
        {
            if (onDrag != null)
            {
                onDrag(delta);
            }
        }

        void OnPress(bool press)
        {
            if (onPress != null)
            {
                onPress(press);
            }
        }
    }
}
