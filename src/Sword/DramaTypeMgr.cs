/*
 * Singleton holding a first-in-first-out queue of narration texts and the DramaTypeComp that shows
 * them. The component is cloned from a prefab and added under the HUD root at construction. Play
 * starts the component, which pulls texts through Count and PopText; SetCallback sets what runs
 * once the queue is empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

namespace Sword
{
    public class DramaTypeMgr : Singleton<DramaTypeMgr>
    {
        DramaTypeComp Comp;

        public Queue<String> QueueTxt = new Queue<string>();

        public DramaTypeMgr()
        {
            this.Comp = GameObjectUtil.Clone(AssetManager.GetPrefab("UI/Common/DramaType.prefab"),null).GetComponent<DramaTypeComp>();
            Singleton<ViewMgr>.Instance.AddTo(PANEL_ROOT_TAG.ROOT_HUD, Comp.gameObject);
        }

        public void AddText(string txt)
        {
            Util.Add(QueueTxt, txt);
        }

        public void SetCallback(Action callback)
        {
            Comp.Callback = callback;
        }

        public void Play()
        {
            Comp.Play();
        }

        public String PopText()
        {
            // Queue.Dequeue throws on an empty queue; DramaTypeComp.Play checks Count before
            // starting the pop.
            return QueueTxt.Dequeue();
        }

        public int Count
        {
            get
            {
                return QueueTxt.Count;
            }
        }
    }
}
