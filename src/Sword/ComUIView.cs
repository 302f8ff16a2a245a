/*
 * Base for a UI view built on a loader component: Awake adds the loader, collects widget names
 * through LoadNames, loads the widgets and then calls Init. The state flag makes the view ignore
 * its first enable and disable after Awake. After that, each enable registers the view's
 * notifications, announces the opening with the view's type name, calls Enable and refreshes at
 * the end of the frame. Each disable clears Params, unregisters the notifications and calls
 * Disable. The widget helpers either forward to the loader or search the view's own children by
 * name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
    public abstract class ComUIView : MonoBehaviour
    {
        protected Animator animator;
        protected ComViewLoader loader;
        public object Params;
        /// <summary>
        /// StateInit lasts until the first OnDisable, so only the first enable/disable pair skips
        /// the work, for example when a new view is shown and then hidden while its panel is built.
        /// </summary>
        protected enum ComViewState
        {
            StateInit,
            StateRunning,
        }
        protected ComViewState comViewState;
        public bool IsMainView = true;   
        protected ComNotify notify = new ComNotify();
        protected BoxCollider ColliderBottom;
        protected Action CallbackTouchBottom; 

        protected abstract void Init();

        protected abstract void Enable();

        protected abstract void Disable();

        protected abstract void LoadNames();

        protected abstract void Refresh(object param);
        
        /// <summary>
        /// Order matters: names must be collected before LoadWidget loads them, and Init runs last
        /// so it can use the loaded widgets and add its own notification entries before the first
        /// real enable.
        /// </summary>
        private void Awake()
        {
            animator = gameObject.GetComponent<Animator>();
            loader = NGUITools.AddMissingComponent<ComViewLoader>(gameObject);
            AddNotifyEntry(new NotifyEntry()
            {
                Name = GlobalNotifyName.VIEW_NOTIFY_REFRESH,
                Handler = NotifyRefresh
            });

            LoadNames();
            loader.LoadWidget();

            Init();
        }

        private void OnEnable()
        {
            if (comViewState == ComViewState.StateInit)
                return;

            // Registration happens on every enable, so entries added in Init or earlier are live
            // only while the view is active.
            notify.RegistNotification();
            GlobalDispatcher.Instance.Dispatch(GlobalNotifyName.VIEW_OPEN, GetType().Name);
            Enable();

            //刷新
            StartCoroutine(CoroutineRefresh());
        }

        protected virtual IEnumerator CoroutineRefresh()
        {
            yield return new WaitForEndOfFrame(); 
            // Refreshes only this view, one frame later, with this view's Params.
            Refresh(Params);
        }

        private void OnDisable()
        {
            // Switching state here lets the view be activated once during setup without
            // registering listeners or refreshing.
            if (comViewState == ComViewState.StateInit)
            {
                comViewState = ComViewState.StateRunning;
                return;
            }

            // Params is cleared so that a later enable refreshes with whatever the owner sets
            // before reactivating the view.
            Params = null;
            notify.UnregistNotification();
            Disable();
        }

        /// <summary>
        /// Every VIEW_NOTIFY_REFRESH dispatch reaches Refresh with the dispatcher's parameter, so
        /// each subclass decides whether the refresh concerns it.
        /// </summary>
        private void NotifyRefresh(int nameHash, object param)
        {
            Refresh(param);
        }

        protected void AddNames(string name)
        {
            loader.AddNames(name);
        }

        protected void AddNames(Type type)
        {
            loader.AddNames(type);
        }

        protected void AddNames<T>()
        {
            loader.AddNames<T>();
        }


        public GameObject GetResource(string path)
        {
            return GameObjectUtil.GetResource(path);
        }

        protected void AddNotifyEntry(NotifyEntry entry)
        {
            notify.AddNotifyEntry(entry);
        }

        /// <summary>
        /// Builds an entry from a name hash and a handler; like AddNotifyEntry, it only queues the
        /// entry until the next enable.
        /// </summary>
        protected void AddNotify(int nameHash, NotifyHandler handler)
        {
            AddNotifyEntry(new NotifyEntry()
            {
                Name = nameHash,
                Handler = handler
            });
        }

        public GameObject GetGameObject(object name)
        {
            return loader.GetGameObject(name);
        }

        public T GetGameObject<T>(object name) where T : Component
        {
            return GetGameObject(name).GetComponent<T>();
        }

        public void SetColor(object name, Color color)
        {
            GetGameObject<UIWidget>(name).color = color;
        }

        public void SetSilder(object name, float value)
        {
            loader.SetSilder(name, value);
        }

        public void SetLabelText(object name, string content)
        {
            loader.SetLabelText(name, content);
        }

        public void RegisterButtonEvent(object name, EventDelegate.Callback callback)
        {
            loader.RegisterButtonEvent(name, callback);
        }

        public void BindToggleEvent(object name, EventDelegate.Callback callback)
        {
            loader.BindToggleEvent(name, callback);
        }

        public void SetVisible(object name, bool enable)
        {
            loader.SetVisible(name, enable);
        }

        public void SetSpriteIcon(object name, int iconId)
        {
            loader.SetSpriteIcon(name, iconId);
        }

        public void SetSpriteIcon(object name, string icon)
        {
            loader.SetSpriteIcon(name, icon);
        }

        public void SetButtonIcon(object name, int iconId)
        {
            loader.SetButtonIcon(name, iconId);
        }

        public void SetToggle<T>(object name)
        {
            loader.SetToggle<T>(name);
        }

        public void SetButtonIcon(object name, string icon)
        {
            loader.SetButtonIcon(name, icon);
        }

        public T AddMissingComponent<T>(object name) where T : Component
        {
            return loader.AddMissingComponent<T>(name);
        }

        protected GameObject GetChild(string name)
        {
            return GameObjectUtil.GetChildByName(gameObject, name);
        }

        protected T GetChild<T>(string name) where T : Component
        {
            return GetChild(name).GetComponent<T>();
        }

        /// <summary>
        /// Always adds a new component to the named child, while AssignComponent reads one that is
        /// already there.
        /// </summary>
        protected void AddComponent<T>(ref T comp, string name) where T : Component
        {
            comp = GetChild(name).AddComponent<T>();
        }

        protected void AssignComponent<T>(ref T comp, string name) where T : Component
        {
            comp = GetChild<T>(name);
        }

        protected void AddBottomCollider()
        {
            // The guard keeps repeated calls from adding a second collider.
            if (!ColliderBottom)
            {
                // The child is anchored to all four edges with zero offsets and depth -50, and its
                // box collider resizes with it, so it covers the view's area beneath the other
                // widgets and catches taps there.
                UIWidget widgetClose = GameObjectUtil.AddChildWithComp<UIWidget>(gameObject, new GameObject("collider", typeof(BoxCollider)));
                widgetClose.SetAnchor(gameObject, 0, 0, 0, 0);
                widgetClose.depth = -50;
                widgetClose.autoResizeBoxCollider = true;
                widgetClose.updateAnchors = UIRect.AnchorUpdate.OnEnable;
                ColliderBottom = widgetClose.gameObject.GetComponent<BoxCollider>();
                var button = widgetClose.gameObject.AddComponent<UIButton>();
                EventDelegate.Add(button.onClick, TouchBottom);
            }
        }

        private void TouchBottom()
        {
            // Taps do nothing until a subclass sets CallbackTouchBottom.
            if(CallbackTouchBottom != null)
                CallbackTouchBottom();
        }
    }
}
