/*
 * Hooks a component's ComUpdate into the MainLoop singleton at start. It gets a registration id
 * and registers under it, then unregisters that id on destroy. Overrides of ComStart or ComDestory
 * must call base to keep the two paired.
 */
using UnityEngine;

namespace Sword
{
    public abstract class ComMonoUpdate : ComMono
    {
        public string RegisterId;
        public override void ComStart()
        {
            RegisterId = SingletonMonoBehaviour<MainLoop>.Instance.GetRegisterId();
            SingletonMonoBehaviour<MainLoop>.Instance.RegisterUpdate(ComUpdate,RegisterId);
        }

        public override void ComDestory()
        {
            // The MainLoop instance may already be gone when objects are torn down, so
            // unregistering is skipped then.
            if (SingletonMonoBehaviour<MainLoop>.Instance != null)
            {
                SingletonMonoBehaviour<MainLoop>.Instance.UnRegisterUpdate(RegisterId);
            }
        }

        public abstract void ComUpdate();
    }

}
