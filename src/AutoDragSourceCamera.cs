/*
 * Once at start, points the UIViewport on this object, if there is one, at the camera from
 * Email.getUICamera.
 */
using UnityEngine;

public class AutoDragSourceCamera : MonoBehaviour
{
    void Start()
    {
        UIViewport viewport = transform.GetComponent<UIViewport>();
        if(viewport != null)
        {
            viewport.sourceCamera = Email.getUICamera();
        }
    }
}
