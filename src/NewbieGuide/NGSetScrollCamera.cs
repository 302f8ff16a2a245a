/*
 * On enable, points this object's UIViewport at the camera of the scene object named Camera.
 */
using UnityEngine;

namespace NewbieGuide
{
    public class NGSetScrollCamera : MonoBehaviour
    {
        void OnEnable()
        {
            this.GetComponent<UIViewport>().sourceCamera = GameObject.Find("Camera").camera;
        }
    }
}
