/*
 * On start, moves the main camera to toPosition, instantly when duration is zero or less and
 * otherwise with an ease-out over duration seconds.
 */
using UnityEngine;

namespace NewbieGuide
{
    public class NGTweenCamera : MonoBehaviour
    {
        public Vector3 toPosition = Vector3.zero;
        public float duration = 1f;

        void Start()
        {
            if (duration <= 0)
            {
                MainCamera.Instance.transform.localPosition = toPosition;
            }
            else
            {
                MainCamera.Instance.StartEaseOutMove(toPosition, duration, 0.0f);
            }
        }
    }
}
