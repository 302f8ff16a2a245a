/*
 * Panel that hosts several views keyed by asset path. OnStart adds the views, BuildUI parents them
 * under the panel hidden, and a switch notification or SetViewEnable shows one view with its data
 * while hiding the other non-main views.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sword
{
    public abstract class GamePanelAndLoader : GamePanel
    {
        private Dictionary<string, ComUIView> dicView = new Dictionary<string, ComUIView>();

        /// <summary>
        /// Clones the asset for the key, activates it and adds the view component; a key that was
        /// already added returns null and clones nothing.
        /// </summary>
        protected T AddView<T>(string key, bool isMainView = false) where T : ComUIView
        {
            if (!dicView.ContainsKey(key))
            {
                GameObject go = GameObjectUtil.Clone(AssetManager.GetAsset(key, true) as GameObject) as GameObject;
                go.SetActive(true);
                T comp = go.AddComponent<T>();
                comp.IsMainView = isMainView;
                dicView[key] = comp;

                return comp;
            }
            else
            {
                return null;
            }
        }

        protected ComUIView GetView(string key)
        {
            return dicView[key];
        }

        void LoadUI()
        {
            OnStart();

            // Since AddView activated the clones, this deactivation is their first OnDisable,
            // which only ends ComUIView's init state.
            foreach (var item in dicView)
            {
                GameObjectUtil.AddChildToParent(gameObject, item.Value.gameObject);

                item.Value.gameObject.SetActive(false);
            }
        }

        public override void BuildUI()
        {
            LoadUI();
            RegisterNotify();
        }

        public void RegisterNotify()
        {
            // Only queues the switch handler, which starts listening at the next OnOpen; each call
            // appends another entry.
            notify.AddNotifyEntry(new NotifyEntry()
            {
                Name = GlobalNotifyName.VIEW_NOTIFY_SWITCH,
                Handler = SwitchView
            });
        }

        public override void OnOpen(params object[] openParam)
        {
            notify.RegistNotification();
            Enable(openParam);
        }

        public override void OnClose()
        {
            notify.UnregistNotification();
            Disable();
        }

        void SwitchView(int nameHash, object param)
        {
            string key = string.Empty;
            object obj = null;
            // A string param is the target key, while a SwitchView counts only if its source is
            // one of this panel's views, so requests from other panels' views are ignored.
            if(param is string)
            {
                key = (string)param;
            }
            else if(param is SwitchView)
            {
                var win = (SwitchView)param;
                if (!dicView.ContainsValue(win.source))
                    return;

                key = win.key;
                obj = win.data;
            }

            // obj has the compile-time type object, so SetViewEnable wraps it in a one-element
            // array; any other param type leaves the key empty, which hides the non-main views
            // unless some view uses an empty key.
            SetViewEnable(key, obj);
        }

        protected void SetViewEnable(string key, params object[] data)
        {
            foreach (var item in dicView)
            {
                if (item.Key == key)
                {//指定确定面板
                    // Params is set before activation so that the view's OnEnable refresh sees
                    // this data.
                    item.Value.Params = data;
                    item.Value.gameObject.SetActive(true);
                }
                else
                {
                    if(!item.Value.IsMainView)
                        item.Value.gameObject.SetActive(false);
                }
            }
        }
    }
}
