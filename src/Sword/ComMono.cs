/*
 * Forwards Unity's OnEnable, OnDisable, Start and OnDestroy messages to abstract Com* methods that
 * subclasses implement. It sets IsStart only after ComStart returns, so subclasses can tell
 * whether start-up has completed.
 */
using UnityEngine;

namespace Sword
{
    public abstract class ComMono : MonoBehaviour
    {
        protected bool IsStart = false;

        private void OnEnable()
        {
            ComEnable();
        }

        private void OnDisable()
        {
            ComDisable();
        }
        private void Start()
        {
            ComStart();
            IsStart = true;
        }

        private void OnDestroy()
        {
            ComDestory();
        }

        public abstract void ComStart();
        public abstract void ComEnable();
        public abstract void ComDisable();
        public abstract void ComDestory();
    }

}
