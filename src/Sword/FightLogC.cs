/*
 * Slide-in panel listing fight log entries in a recycled scroll list. MyUIDragCamera creates item
 * objects through OnCreateItem and fills them by index through OnInitItem, and UpdateView sets how
 * many cells exist. Open and the GALAXY_FIGHT_LOG_LIST event both reload the list from
 * GalaxyModel, and GALAXY_SCENE_CLICK closes the panel. Listeners exist only while the panel is
 * enabled, and disabling moves it to local x -300.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
    public class FightLogC : MonoBehaviour
    {
        private List<FightLogInfo> _fightLogInfos;
        private TweenPosition tween;
        private GameObject grid;
        private MyUIDragCamera uw;
        public List<FightLogInfo> FightLogInfos
        {
            get
            {
                return _fightLogInfos;
            }
            // Unlike the item views, null is not filtered here; the value must be non-null because
            // UpdateView reads its Count at once.
            set
            {
                _fightLogInfos = value;
                UpdateView();
            }
        }
        
        void Awake()
        {
            tween = gameObject.GetComponent<TweenPosition>();
            grid = GameObjectUtil.GetChild(gameObject, "Grid");

            uw = GameObjectUtil.GetChild<MyUIDragCamera>(gameObject, "Grid");
            // Registers the create and init callbacks; no cells exist until UpdateView sets the
            // count.
            uw.Set(null, 0, 0, 1, OnInitItem, OnCreateItem);
        }
        private void OnInitItem(GameObject prefab, int index)
        {
            // 设置数据
            FightLogItemC item = prefab.GetComponent<FightLogItemC>();
            // index runs from 0 to Count - 1 as set by SetCellCount; item objects are reused, so
            // each call overwrites the row's FightLogInfo.
            item.FightLogInfo = _fightLogInfos[index];
        }

        private void OnCreateItem(GameObject prefab)
        {
            // Makes sure OnInitItem's GetComponent finds a FightLogItemC on every created item.
            NGUITools.AddMissingComponent<FightLogItemC>(prefab);
        }
        public void UpdateView()
        {
            uw.SetCellCount(_fightLogInfos.Count);
        }

        public void Close()
        {
            tween.PlayReverse();
        }

        public void Open()
        {
            // The list is reloaded before the slide-in starts, so the panel opens with current
            // data.
            FightLogInfos = Singleton<GalaxyModel>.Instance.GetLogList();
            tween.PlayForward();
        }
        private void dataIn(int n, object data)
        {
            FightLogInfos = Singleton<GalaxyModel>.Instance.GetLogList();
        }

        private void sceneClick(int n, object data)
        {
            Close();
        }

        public void OnEnable()
        {
            GlobalDispatcher.Instance.AddListener(GalaxyConst.GALAXY_FIGHT_LOG_LIST, dataIn);
            GlobalDispatcher.Instance.AddListener(GalaxyConst.GALAXY_SCENE_CLICK, sceneClick);
        }

        public void OnDisable()
        {
            transform.localPosition = new Vector3(-300, 0, 0);
            GlobalDispatcher.Instance.RemoveListener(GalaxyConst.GALAXY_FIGHT_LOG_LIST, dataIn);
            GlobalDispatcher.Instance.RemoveListener(GalaxyConst.GALAXY_SCENE_CLICK, sceneClick);
        }

        private void bindDataHanler(GameObject prefab, object data)
        {
            // 绑定
            NGUITools.AddMissingComponent<FightLogItemC>(prefab).FightLogInfo = data as FightLogInfo;
        }

    }
}
