/*
 * Editor gizmo helper: if the object has a TweenPosition, it draws a blue cube at the tween's
 * start point and a red cube at its end point.
 */
using UnityEngine;

namespace Sword
{
    public class NFCGCameraFocus : MonoBehaviour 
    {
        public void OnDrawGizmos()
        {
            var tp = GetComponent<TweenPosition>();
            if (!tp)
            {
                return;
            }

            Gizmos.color = Color.blue;
            Gizmos.DrawCube(tp.from, Vector3.one);
            Gizmos.color = Color.red;
            Gizmos.DrawCube(tp.to, Vector3.one);
        }
    }
}
