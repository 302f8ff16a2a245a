/*
 * Adds offset to the renderer material's render queue once at Start, so 3000 becomes 2900 by
 * default, then removes the component.
 */
using UnityEngine;

public class RenderQueueOffset : MonoBehaviour {

    public int offset = -100;

    // Use this for initialization
    void Start() {
        gameObject.renderer.material.renderQueue += offset;

        Destroy(this);
    }
}
