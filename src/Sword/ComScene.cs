/*
 * Scene components built on ComCacheObject. In ComStart, ComSceneMain looks up two animators in
 * the main-city model. The Merge methods play a clip and remove matching fight buildings from both
 * FBManager and the current fight logic; MergeOuter also destroys every defending soldier. The
 * Open methods play the other clip on the same animator.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
    public class ComScene : ComCacheObject
    {
        public ComScene()
        {
        }
    }

    public class ComSceneMain : ComScene
    {
        private Animator innerAnimator;
        private Animator outerAnimator;

        public ComSceneMain()
        {
        }

        public override void ComStart()
        {
            // Both animators are resolved once here. MergeInner and MergeOuter use them without
            // null checks, so ComStart must run first; OpenInner and OpenOuter tolerate a missing
            // animator.
            this.innerAnimator = GetObject("zhuchengchangjing/zhucheng").GetComponent<Animator>();
            this.outerAnimator = GetObject("zhuchengchangjing/waicheng").GetComponent<Animator>();
        }

        public void MergeInner()
        {
            innerAnimator.Play("zhucheng_donghua1");
            // Keys are collected first and removed afterwards, because removing from
            // fightBuildingMap while enumerating it would throw.
            List<int> list = new List<int>();
            foreach (KeyValuePair<int, FightBuilding> item in FBManager.Instance().fightBuildingMap)
            {
                if (Map.InInSide(item.Value.Coor))
                {
                    list.Add(item.Key);
                }
            }


            for (int j = 0; j < list.Count; j++)
            {
                this.RemoveBuilding(list[j]);
            }
        }

        public void OpenInner()
        {
            if (this.innerAnimator != null)
            {
                this.innerAnimator.Play("zhucheng_donghua1a");
            }
        }

        public void MergeOuter()
        {
            this.outerAnimator.Play("zhucheng_donghua2");
            List<int> list = new List<int>();
            foreach (KeyValuePair<int, FightBuilding> item in FBManager.Instance().fightBuildingMap)
            {
                // Only outer buildings with Hp above 0 are removed; destroyed ones stay in the
                // map.
                if (Map.InOutSide(item.Value.Coor) && item.Value.Hp > 0)
                {
                    list.Add(item.Key);
                }
            }
            for (int j = 0; j < list.Count; j++)
            {
                this.RemoveBuilding(list[j]);
            }
            list.Clear();
            foreach (KeyValuePair<int, Soldier> i in SoldierUtil.defenseSoldierMap)
            {
                GameObjectUtil.RemoveComponent<NavMeshAgent>(i.Value.gameObject);
                list.Add(i.Key);
            }
            for (int j = 0; j < list.Count; j++)
            {
                // Soldiers are destroyed from a snapshot of keys, and the map is then cleared in
                // one step.
                SoldierUtil.DestroySoldier(SoldierUtil.defenseSoldierMap[list[j]]);
            }
            SoldierUtil.defenseSoldierMap.Clear();
        }


        public void OpenOuter()
        {
            if (this.outerAnimator != null)
            {
                this.outerAnimator.Play("zhucheng_donghua2a");
            }
        }

        private void RemoveBuilding(int id)
        {
            // The building is removed from the fight logic by its ReplayId first, because
            // FBManager.Remove drops the map entry this lookup needs. FightCtrl.instance must be
            // set.
            FightCtrl.instance.fightLogic.AllBuildings.Remove(FBManager.Instance().fightBuildingMap[id].ReplayId);
            FBManager.Instance().Remove(id);
        }
    }
}
