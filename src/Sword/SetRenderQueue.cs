/*
 * On Start, hands this transform and RenderQueue, 4000 by default, to Util.SetRenderQueue.
 */
using UnityEngine;

namespace Sword
{
    public class SetRenderQueue : MonoBehaviour
    {
        public int RenderQueue = 4000;
        // Use this for initialization
        public void Start()
        {
            Util.SetRenderQueue(transform, RenderQueue);
        }
    }
}
