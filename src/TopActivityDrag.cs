/*
 * Passes drag deltas from an item up to its parent's OnDrag handler.
 */
using UnityEngine;

public class TopActivityDrag : MonoBehaviour
{
    void OnDrag(Vector2 delta)
    {
        transform.parent.SendMessage("OnDrag", delta);
    }
}
