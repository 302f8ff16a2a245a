/*
 * Shows a chapter panel that lists its dungeons ten per page and has previous and next page
 * buttons. Close and Open slide the panel with a tween, and another button opens the chapter
 * reward panel. Each page's dungeons are bound to children of "content", which get DungeonC nodes
 * whose clicks go to DungeonItemClick. That handler checks the unlock conditions, then notifies
 * every node so that only the clicked one becomes selected. While enabled, the panel listens for
 * OPEN_CHAPTER to load a chapter and slide in; when disabled it parks offscreen and stops
 * listening.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Sword
{
    public class DungeonChapterC : MonoBehaviour
    {
        //UI
        private DungeonChapterInfo _chapterInfo;

        private UILabel nameLabel;
        private GameObject DungeonContainer;
        private GameObject PreGo;
        private GameObject NextGo;
        private TweenPosition tween;

        /// <summary>
        /// curPage is zero-based; pageNum is the page size used for slicing and for the page count.
        /// </summary>
        private int curPage = 0;
        private int pageNum = 10;

        public DungeonChapterInfo DungeonChapterInfo
        {
            get
            {
                return _chapterInfo;
            }
            set
            {
                // A null chapter is ignored; a valid one resets to the first page through
                // UpdateView.
                if (value != null)
                {
                    _chapterInfo = value;
                    UpdateView();
                }
            }
        }

        void Awake()
        {
            nameLabel = GameObjectUtil.GetChild<UILabel>(gameObject, "name");
            DungeonContainer = GameObjectUtil.GetChild(gameObject, "content");
            PreGo = GameObjectUtil.GetChild(gameObject, "zuo");
            NextGo = GameObjectUtil.GetChild(gameObject, "you");

            // The first TweenPosition found on this object or its children drives both Open and
            // Close.
            tween = gameObject.GetComponentInChildren<TweenPosition>();

            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(gameObject, "CloseBtn").onClick, Close);
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(gameObject, "zuo").onClick, prePage);
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(gameObject, "you").onClick, nextPage);

            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(gameObject, "jingliyulan").onClick, lookReward);
        }

        public void UpdateView()
        {
            if (_chapterInfo == null) return;
            // A new chapter always starts on page 0 before the buttons and list are refreshed.
            curPage = 0;
            showName();
            showBtn();
            showDungeon();
        }

        public void Close()
        {
            tween.PlayReverse();
        }

        public void Open()
        {
            tween.PlayForward();
        }

        private void showName()
        {
            nameLabel.text = _chapterInfo.Name;
        }

        private void showDungeon()
        {
            // The page holds the rest of the list, capped at pageNum; with 23 dungeons, page 2
            // gets min(10, 23 - 20) = 3 items, which is GetRange(20, 3).
            int curPageDunheonNum = Mathf.Min(pageNum, _chapterInfo.Dungeons.Count - curPage * pageNum);
            List<DungeonItemInfo> infos = _chapterInfo.Dungeons.GetRange(curPage * pageNum, curPageDunheonNum);
            ViewTool.BindData2Childs(DungeonContainer, null, infos.ToArray(), BindDataHandler);
        }

        private void BindDataHandler(GameObject prefab, object data)
        {
            // AddMissingComponent reuses a DungeonC already on the prefab instead of stacking a
            // second one.
            DungeonC dc = NGUITools.AddMissingComponent<DungeonC>(prefab);

            EventDelegate.Add(dc.btn.onClick, DungeonItemClick);

            DungeonItemInfo info = data as DungeonItemInfo;
            dc.DungeonItemInfo = info;
            // Clearing first makes the following true select a node that was already selected,
            // instead of taking DungeonC's second-click branch and starting a fight.
            dc.Selected = false;
            // The node whose id matches DungeonModel.LastOpenDungeon starts out selected.
            dc.Selected = info.Id == Singleton<DungeonModel>.Instance.LastOpenDungeon;
        }

        private void DungeonItemClick()
        {
            AudioManager.PlayOnce("m151");
            DungeonItemInfo info = UIButton.current.GetComponentInParent<DungeonC>().DungeonItemInfo;
            // For a closed dungeon past the first, the tip names the dungeon whose id is one less,
            // read from the FubenMap config.
            if (!info.IsOpen && info.Id > 1)
            {
                string curDungeonName = ConfigMgr.GetValue("FubenMap", (info.Id - 1) + "", "name").ToString();
                TinyTip.ShowTips(string.Format("请先通关{0}", curDungeonName));
                return;
            }

            // The level and task checks match DungeonC.IsOpen, but each failure here gets its own
            // tip.
            if (Singleton<RoleModel>.Instance.RoleInfo.Level < info.NeedRoleLevel)
            {
                TinyTip.ShowTips((string.Format("需要角色等级,LV{0}", info.NeedRoleLevel)));
                return;
            }

            if (!string.IsNullOrEmpty(info.NeedTaskId) && !Singleton<TaskModel>.Instance.IsFinished(info.NeedTaskId))
            {
                TinyTip.ShowTips(string.Format("请先完成任务{0}", info.NeedTaskName));
                return;
            }

            // Every DungeonC under this panel gets DungeonClick, which uses UIButton.current to
            // select the clicked node and clear the others.
            DungeonC[] cs = gameObject.GetComponentsInChildren<DungeonC>();
            foreach (DungeonC c in cs)
                c.DungeonClick();
        }

        private void openChapter(int n, object data)
        {
            DungeonChapterInfo = data as DungeonChapterInfo;
            Open();
        }

        private void sceneClick(int n, object data)
        {
            Close();
        }

        private void showBtn()
        {
            // Page count is a ceiling division: 23 dungeons give 2 full pages plus 1, so Next
            // shows while curPage is below 2; an empty list gives 0 pages and hides both buttons.
            int totalPageNum = _chapterInfo.Dungeons.Count / pageNum;
            if (_chapterInfo.Dungeons.Count % pageNum != 0) totalPageNum++;
            PreGo.SetActive(curPage > 0);
            NextGo.SetActive(curPage < totalPageNum - 1);
        }

        private void lookReward()
        {
            Singleton<ViewMgr>.Instance.Open<ChapterRewardPanel>(new object[] { _chapterInfo });
        }

        private void prePage()
        {
            // The page index is not bounds-checked here; showBtn hides the button at the first
            // page.
            curPage--;
            showBtn();
            showDungeon();
        }

        private void nextPage()
        {
            curPage++;
            showBtn();
            showDungeon();
        }

        void OnEnable()
        {
            // Refreshes from the current chapter, which does nothing if none is set yet, then
            // subscribes.
            UpdateView();
            GlobalDispatcher.Instance.AddListener(GalaxyConst.OPEN_CHAPTER, openChapter);
        }

        void OnDisable()
        {
            // Parked at local x 800 while disabled, so the panel is back at that spot when it is
            // next shown.
            transform.localPosition = new Vector3(800, 0, 0);
            GlobalDispatcher.Instance.RemoveListener(GalaxyConst.OPEN_CHAPTER, openChapter);
        }
    }
}
