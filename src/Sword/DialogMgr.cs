/*
 * Singleton that owns the dialog panel and its queue of DialogEntity lines. The constructor clones
 * the panel prefab, hides its touch button and puts it under the top UI root. AddText enqueues a
 * line and starts playback only when no line is showing, which is judged by the panel's
 * IsCanTouch; otherwise DialogComp dequeues it on a later ShowNext. AddTextID builds an entity
 * from DramaConfig by id, optionally with a callback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
namespace Sword
{
    public class DialogMgr : Singleton<DialogMgr>
    {
        public DialogComp Comp;
        public Queue<DialogEntity> QueueEntity = new Queue<DialogEntity>();
        public DialogMgr()
        {
            Comp = GameObjectUtil.Clone(AssetManager.GetPrefab("UI/Common/Dialog/DialogPanel.prefab"),null).GetComponent<DialogComp>();
            Comp.IsCanTouch = false;
            Comp.BtnTouch.gameObject.SetActive(false);
            Singleton<ViewMgr>.Instance.AddTo(PANEL_ROOT_TAG.ROOT_TOP, Comp.gameObject);
        }

        public bool IsShowing
        {
            get 
            {
                // Unity's object test: false once the panel has been destroyed, so IsShowing
                // reports false.
                if(Comp)
                {
                    return Comp.IsCanTouch;
                }
                return false;
            }
        }

        //显示对话
        public void Show()
        {
            Comp.ShowNext();
        }

        public void AddText(DialogEntity entity)
        {
            Util.Add(QueueEntity, entity);
            if (!IsShowing)
            {
                Show();
            }
            
        }

        public void AddTextID(string id)
        {
            AddText(CreateEntity(id));
        }

        public DialogEntity CreateEntity(string id)
        {
            // The callback stays null here; the two-argument AddTextID sets it afterwards.
            return new DialogEntity()
            {
                Text = SingletonConfig<DramaConfig>.Instance.GetText(id),
                Side = SingletonConfig<DramaConfig>.Instance.GetSide(id),
                TexName = SingletonConfig<DramaConfig>.Instance.GetIcon(id),
                RoleName = SingletonConfig<DramaConfig>.Instance.GetRoleName(id)
            };

        }

        public void AddTextID(string id, Action a)
        {
            DialogEntity temp = CreateEntity(id);
            temp.Callback = a;
            AddText(temp);
        }

        //Queue 队首 下一个显示的对话
        public DialogEntity Last()
        {
            // Returns the front of the queue, the next line to show, not the last one added.
            // Queue.Peek throws InvalidOperationException when the queue is empty.
            return QueueEntity.Peek();
        }

        public void CLear()
        {
            if (Comp != null)
            {
                // Hides the panel and restores the camera but leaves queued lines in place.
                Comp.gameObject.SetActive(false);
            }

          
            Singleton<ViewMgr>.Instance.SetUIRootCamera(true);
        }
    }
}
