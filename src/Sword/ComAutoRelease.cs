/*
 * Passes its GameObject to the destory callback when the component is destroyed, so the owner can
 * reclaim or recycle it.
 */
using UnityEngine;

namespace Sword
{
    //自动回收 
    class ComAutoRelease : ComMono 
    {
        public DelegateDestory destory;
        public override void ComStart()
        {
           
        }
        public override void ComEnable()
        {
            
        }
        public override void ComDisable()
        {
        }
        public override void ComDestory()
        {
            if(destory != null)
            destory(this.gameObject);
        }
    }

}
