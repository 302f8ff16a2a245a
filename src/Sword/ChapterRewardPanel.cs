/*
 * Builds the chapter reward view once in OnStart and refills it on every Enable. An entry object
 * is created only when a chapter has more dungeons than any chapter shown before. Entries are then
 * kept and reused, so items is a pool that never shrinks. Select marks one entry as Clicked and
 * shows its dungeon in the cur item. It reads _chapterInfo, so it must run after Enable has set
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
    /// <summary>
    /// Rewards of one chapter (openParam[0] is its DungeonChapterInfo): one entry per dungeon, and
    /// the detail of the tapped entry, which starts on the first one.
    /// </summary>
    public class ChapterRewardPanel : GamePanel
    {
        private const string ITEM_PREFAB = "UI/Panels/Galaxy/chapter_reward_item.prefab";

        private DungeonChapterInfo _chapterInfo;
        private UIGrid grid;
        private DungeonRewardCurItemC curItem;
        private List<DungeonRewardItemC> items = new List<DungeonRewardItemC>();

        protected override void OnStart()
        {
            var go = AssetManager.Clone(AssetManager.GetAsset("UI/Panels/Galaxy/ChapterRewardPanel"));
            // The cloned view is parented under this panel's object and named after eView, the
            // same value that Close passes to ViewMgr.
            GameObjectUtil.AddChildToParent(gameObject, go, eView);

            grid = GameObjectUtil.GetChild<UIGrid>(go, "grid");
            curItem = NGUITools.AddMissingComponent<DungeonRewardCurItemC>(GameObjectUtil.GetChild(go, "cur"));
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(go, "CloseBtn").onClick, Close);
        }

        public void Close()
        {
            ViewMgr.Instance.Close(eView);
        }

        protected override void Enable(params object[] openParam)
        {
            _chapterInfo = openParam[0] as DungeonChapterInfo;
            if (_chapterInfo == null)
            {
                return;
            }
            List<DungeonItemInfo> dungeons = _chapterInfo.Dungeons;
            for (int i = 0; i < dungeons.Count; i++)
            {
                if (i >= items.Count)
                {
                    GameObject itemGo = GameObjectUtil.AddPrefabChildTo(grid.gameObject, ITEM_PREFAB);
                    items.Add(NGUITools.AddMissingComponent<DungeonRewardItemC>(itemGo));
                    // A copy of i is captured because every iteration shares the for variable.
                    // Capturing i itself would make every entry select the index the loop ended
                    // on.
                    int index = i;
                    UIEventListener.Get(itemGo).onClick = delegate(GameObject btn) { Select(index); };
                }
                items[i].gameObject.SetActive(true);
                items[i].DungeonItemInfo = dungeons[i];
            }
            // Entries left over from a longer chapter are hidden.
            for (int i = dungeons.Count; i < items.Count; i++)
            {
                items[i].gameObject.SetActive(false);
            }
            grid.Reposition();
            // An empty chapter leaves the detail showing whatever dungeon it showed before.
            if (dungeons.Count > 0)
            {
                Select(0);
            }
        }

        private void Select(int index)
        {
            // Every pooled entry is updated, hidden ones included. For example, with 5 pooled
            // entries and a 3-dungeon chapter, Select(1) sets Clicked on entry 1 and clears it on
            // entries 0, 2, 3 and 4.
            for (int i = 0; i < items.Count; i++)
            {
                items[i].Clicked = i == index;
            }
            curItem.DungeonItemInfo = _chapterInfo.Dungeons[index];
        }

        protected override void Disable()
        {
        }
    }
}
