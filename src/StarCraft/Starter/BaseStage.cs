/*
 * Base for startup stages: a stage keeps the parameter handed over from the previous stage and a
 * single completion callback, and OnComplete disables the component and fires that callback at
 * most once.
 */
using UnityEngine;
using System;

namespace StarCraft.Starter
{
    public class BaseStage : MonoBehaviour
    {
        private object param;
        private Action<object> onComplete;

        public void SetParameter(object param)
        {
            this.param = param;
        }
        public object GetParameter()
        {
            return param;
        }

        public void DesignationOnComplete(Action<object> onComplete)
        {
            this.onComplete = onComplete;
        }

        protected virtual void OnComplete(object param = null)
        {
            // Disabling stops Update on subclasses, so a stage that completes from Update does not
            // complete again on the next frame.
            enabled = false;
            if(onComplete != null)
            {
                onComplete(param);
                onComplete = null;
            }
        }
    }
}
