/*
 * Shows one dungeon chapter as pages of ten entries, with page buttons, a reward-preview button
 * and a guide arrow. Enable takes the chapter and an optional origin view name, registers three
 * network listeners that close the panel, and calls UpdateView. UpdateView picks the starting page
 * and renders the chapter name, page buttons and entries. Clicking an entry runs a chain of entry
 * checks; when all of them pass, the click is forwarded to every DungeonC under the panel. Close
 * reopens the origin view when one was given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
    public class PvePanel : GamePanel
    {
        private DungeonChapterInfo _chapterInfo;

        private UILabel nameLabel;
        private GameObject DungeonContainer;

        private GameObject PreGo;
        private GameObject NextGo;

        /// <summary>
        /// Number of entries per page. defaultPage, showDungeon and showBtn all slice the dungeon
        /// list by this value.
        /// </summary>
        private int pageNum = 10;
        private TweenPosition tween;

        private int curPage;

        private List<DungeonItemInfo> list = new List<DungeonItemInfo>();

        /// <summary>
        /// Origin view name. It decides which view Close reopens, whether the guide arrow appears,
        /// and whether defaultPage also treats negative-star dungeons as its target.
        /// </summary>
        private string fromView = "GalaxyPanel";

        /// <summary>
        /// The first entry on the current page with fewer than three stars, used as the guide
        /// target. It is cleared each time a page is rendered.
        /// </summary>
        private GameObject firstNotThreeStar = null;
        
        public PvePanel() { }

        protected override void OnStart()
        {
            var asset = AssetManager.GetAsset("UI/Panels/Galaxy/PvePanel");
            var go = AssetManager.Clone(asset);
            GameObjectUtil.AddChildToParent(gameObject, go, eView);

            nameLabel = GameObjectUtil.GetChild<UILabel>(go, "name");
            DungeonContainer = GameObjectUtil.GetChild(go, "content");
            PreGo = GameObjectUtil.GetChild(go, "zuo");
            NextGo = GameObjectUtil.GetChild(go, "you");
            tween = go.GetComponentInChildren<TweenPosition>();

            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(go, "CloseBtn").onClick, this.Close);
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(go, "zuo").onClick, this.prePage);
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(go, "you").onClick, this.nextPage);
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(go, "jingliyulan").onClick, lookReward);
            this.AddNotify(new NotifyEntry { Name = GalaxyConst.DUNGEON_DATA, Handler = dataIn });
        }

        public void Close()
        {
            ViewMgr.Instance.Close(eView);
            if(!string.IsNullOrEmpty(fromView))
            {
                ViewMgr.Instance.Open(fromView);
            }
        }
        
        protected override void Enable(params object[] openParam)
        {
            // Disable removes these same three message ids, so the two lists must stay in step.
            NetDispatcher.Instance.AddListener(3, fightScene);
            NetDispatcher.Instance.AddListener(12, fightScene);
            NetDispatcher.Instance.AddListener(4600, fightScene);

            // openParam[0] must be the chapter. Without a second argument fromView becomes null,
            // and Close then only closes this panel.
            _chapterInfo = openParam[0] as DungeonChapterInfo;
            if (openParam.Length > 1)
            {
                fromView = openParam[1].ToString();
            }
            else
            {
                fromView = null;
            }
            UpdateView();
        }

        protected override void Disable()
        {
            NetDispatcher.Instance.RemoveListener(3, fightScene);
            NetDispatcher.Instance.RemoveListener(12, fightScene);
            NetDispatcher.Instance.RemoveListener(4600, fightScene);
        }
        
        public void UpdateView()
        {
            if (_chapterInfo == null)
            {
                return;
            }

            // Every full update jumps to the default page, so incoming dungeon data also resets
            // the page the player was on.
            curPage = defaultPage();

            showName();
            showBtn();
            showDungeon(); 
        }

        void showName()
        {
            nameLabel.text = _chapterInfo.Name;
        }

        void showDungeon()
        {
            firstNotThreeStar = null;
            // Example: with 23 dungeons on page 2, len = min(10, 23 - 20) = 3, so GetRange(20, 3)
            // takes the last three.
            var len = Mathf.Min(pageNum, _chapterInfo.Dungeons.Count - curPage * pageNum);
            list = _chapterInfo.Dungeons.GetRange(curPage * pageNum, len);
            ViewTool.BindData2Childs(DungeonContainer, null, list.ToArray(), BindDataHandler);
        }

        private void BindDataHandler(GameObject prefab, object data)
        {
            var item = NGUITools.AddMissingComponent<DungeonC>(prefab);
            // A reference comparison with the page's first item marks the entry bound to it.
            item.IsFirstIndex = data == list[0];

            EventDelegate.Add(item.btn.onClick, new EventDelegate.Callback(this.DungeonItemClick));
            var newData = data as DungeonItemInfo;

            item.DungeonItemInfo = newData;
            // Selection is cleared first so an entry reused from another page loses its earlier
            // state. Only the last-opened dungeon ends up selected, and only if it is open.
            item.Selected = false;
            item.Selected = newData.Id == DungeonModel.Instance.LastOpenDungeon && item.IsOpen();

            // Only the first such entry per page is recorded. None is recorded when the panel came
            // from GalaxyPanel.
            if(this.firstNotThreeStar == null && this.fromView != "GalaxyPanel" && newData.Star < 3)
            {
                firstNotThreeStar = prefab;
                this.showArrows();
            }
        }
        
        private void DungeonItemClick()
        {
            AudioManager.PlayOnce("m151");

            // The DungeonC that is a parent of the clicked button identifies which entry was
            // tapped.
            var dungeonItem = UIButton.current.GetComponentInParent<DungeonC>();
            var data = dungeonItem.DungeonItemInfo;

            // The checks run in order and stop at the first failure: already three stars, previous
            // dungeon not cleared, role level too low, required task not finished.
            if (data.Star >= 3)
            {
                TinyTip.ShowTips("已三星通关不可再挑战");
                return;
            }

            if (!data.IsOpen && data.Id > 1)
            {
                // The blocking dungeon's name is read from the FubenMap config under this id minus
                // one.
                var name =
                    ConfigMgr.GetValue("FubenMap", (data.Id - 1).ToString(), "name").ToString();
                TinyTip.ShowTips(string.Format("请先通关[00F6FF]{0}[-]", name));
                return;
            }

            if (RoleModel.Instance.RoleInfo.Level < data.NeedRoleLevel)
            {
                TinyTip.ShowTips(string.Format("需要角色等级 LV{0}", data.NeedRoleLevel));
                return;
            }

            if (!string.IsNullOrEmpty(data.NeedTaskId) 
                && !TaskModel.Instance.IsFinished(data.NeedTaskId))
            {
                TinyTip.ShowTips(string.Format("请先完成 {0}[-] 任务", data.NeedTaskName));
                return;
            }

            // Once all checks pass, every active DungeonC under this panel gets DungeonClick, not
            // only the tapped one.
            var allDungeon = this.gameObject.GetComponentsInChildren<DungeonC>();
            foreach (var item in allDungeon)
            {
                item.DungeonClick();
            }
        }
        
        void showBtn()
        {
            // Ceiling division. With 23 dungeons there are 2 full pages plus a remainder, so 3
            // pages, and Next shows only on pages 0 and 1. An empty chapter hides both buttons.
            int totalPage = _chapterInfo.Dungeons.Count/pageNum;
            if(_chapterInfo.Dungeons.Count%pageNum != 0)
            {
                totalPage++;
            }
            PreGo.SetActive(curPage > 0);
            NextGo.SetActive(curPage < totalPage - 1);
        }

        void lookReward()
        {
            ViewMgr.Instance.Open<ChapterRewardPanel>(_chapterInfo);
        }

        void prePage()
        {
            // There is no bounds check here. curPage stays in range only because showBtn hides the
            // buttons on the first and last page.
            curPage--;
            showBtn();
            showDungeon();
        }

        void nextPage()
        {
            curPage++;
            showBtn();
            showDungeon();
        }

        private void dataIn(int n, object d)
        {
            this.UpdateView();
        }

        void showArrows()
        {
            if(this.firstNotThreeStar == null)
            {
                return;
            }
            var guideCtrl = SingletonMonoBehaviour<SwordGuideCtrl>.Instance;

            var path = new List<GuideNodeEntity>();
            // The guide receives a single UI node, addressed by the entry's path in the hierarchy.
            path.Add(new GuideNodeEntity { Path = Util.GetGOPath(this.firstNotThreeStar.transform),
                                           Type = NodeType.UI,
                                           IsNeedChangeParent = true});

            guideCtrl.SetPathList(path);
        }

        void fightScene(int n, object d)
        {
            ViewMgr.Instance.Close(eView);
        }

        int defaultPage()
        {
            for (int i = 0; i < _chapterInfo.Dungeons.Count; i++)
            {
                // Finds the first dungeon with zero stars, or with negative stars when opened from
                // SciencePanel. For example, index 23 lands on page 2; if no dungeon matches, the
                // result is page 0.
                if (_chapterInfo.Dungeons[i].Star == 0 
                    || (_chapterInfo.Dungeons[i].Star < 0 && this.fromView == "SciencePanel"))
                {
                    return i/pageNum;
                }
            }
            return 0;
        }
    }
}
