/*
 * Marks a GameObject for OcclusionManager and holds the callback that applies its visibility. If
 * delegateVisible is still null at ComStart, it installs SetOcclusionVisible, which activates or
 * deactivates the object.
 */
using UnityEngine;

namespace Sword
{
    class OcclusionItem : ComMono, IOcclusion
    {
        public DelegateVisible delegateVisible = null;

        public override void ComStart()
        {
            if (this.delegateVisible == null)
            {
                this.delegateVisible = new DelegateVisible(SetOcclusionVisible);
            }
        }

        public override void ComEnable()
        {

        }

        public override void ComDisable()
        {
        }

        public override void ComDestory()
        {
        }

        public void SetOcclusionVisible(bool visible)
        {
            this.gameObject.SetActive(visible);
        }
    }
}
