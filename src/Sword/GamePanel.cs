/*
 * Panel base that passes build, open and close on to the subclass hooks OnStart, Enable and
 * Disable, keeping its notification entries registered only while the panel is open.
 */
using UnityEngine;

namespace Sword
{
    public abstract class GamePanel : ViewBase
    {
        protected ComNotify notify = new ComNotify();

        public override void BuildUI()
        {
            OnStart();
        }

        public override void OnOpen(params object[] openParam)
        {
            // Listeners are registered before Enable, so notifications sent from inside Enable
            // already reach the panel.
            notify.RegistNotification();
            Enable(openParam);
        }

        public override void OnClose()
        {
            notify.UnregistNotification();
            Disable();
        }

        protected void AddNotify(NotifyEntry entry)
        {
            notify.AddNotifyEntry(entry);
        }

        protected void AddNotify(int nameHash,NotifyHandler handler)
        {
            AddNotify(new NotifyEntry() {
                Name = nameHash,
                Handler = handler
            });
        }

        public override void ReleaseView()
        {
            Singleton<ViewMgr>.Instance.ClearView(this);
        }

        protected abstract void OnStart();

        protected abstract void Enable(params object[] openParam);

        protected abstract void Disable();
    }
}
