/*
 * Shows the task window with two tabs, a main task view and a scrollable achievement list, and
 * keeps the badge counts on both tab buttons in step with TaskModel. The first Enable builds the
 * UI from a prefab and caches transforms and a static Instance; later opens only reactivate it,
 * and ReleaseView tears it down so the next Enable rebuilds it. Achievement rows form a growing
 * pool of prefab items, refilled from AchieveData on each UPDATE_ACHIEVE_DATA while the tab is
 * visible. The rows are then reordered so those with a visible pick button come first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


namespace Sword
{
    public class TaskPanel : GamePanelAndLoader
    {
        /// <summary>
        /// Set in InitBody and cleared in ReleaseView. The static notify and button handlers go
        /// through it, so they need the panel to be built.
        /// </summary>
        public static TaskPanel Instance;
        private Transform rootTr;
        private Transform mainTaskTr;
        private Transform achieveTr;
        private Transform achieveParentTr;
        private Transform achieveCameraTr;
        private Transform btnMainTr;
        private Transform btnAchiTr;

        public Transform guideFrame;



        private Transform curTabBtnTr;
        private MainTaskView mainTaskView;
        /// <summary>
        /// Pool of created achievement rows. It only grows, and surplus rows are hidden instead of
        /// destroyed.
        /// </summary>
        private List<Transform> allAchiItems = new List<Transform>();
        private bool hasPickPrize;

        private TipCountComp CompRecommend ;
        private TipCountComp CompAchievement ;

        #region life circle
        protected override void OnStart()
        {
            AddEvent();
        }

        /// <summary>
        /// Closes the overlapping views first, then builds or reactivates the body. It always lands
        /// on the main task tab and re-enables the close button's collider before refreshing the
        /// badge counts.
        /// </summary>
        protected override void Enable(params object[] openParam)
        {
            Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
            Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.BuildingMenu);
            if (rootTr == null)
            {
                InitBody();
            }
            else
            {
                rootTr.gameObject.SetActive(true);
            }
            OpenMainTask();
            rootTr.Find("RightPart/CloseBtn").gameObject.GetComponent<BoxCollider>().enabled = true;

            UpdateAchieveAmount();
        }

        void InitBody()
        {
            Instance = this;

            var path = "UI/Panels/TaskPanel";
            // Every later lookup uses absolute paths under the instantiated TaskPanel, so the
            // prefab's name and hierarchy must match them.
            rootTr = UIManager.InstantiateToParent(path, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "TaskPanel");
            mainTaskTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TaskPanel/MidPart/MainTask");
            achieveTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TaskPanel/MidPart/Achievement");
            achieveParentTr =
                UIManager.GetUITransform(
                    "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TaskPanel/MidPart/Achievement/ScrollParent");
            achieveCameraTr =
                UIManager.GetUITransform(
                    "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TaskPanel/MidPart/Achievement/ScrollCamera");
            achieveCameraTr.GetComponent<UIViewport>().sourceCamera =
                UIManager.GetUITransform("/ALL_UI/UIRoot/Camera").GetComponent<Camera>();
            btnMainTr =
                UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TaskPanel/LeftPart/MainTaskBtn");
            btnAchiTr =
                UIManager.GetUITransform(
                    "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TaskPanel/LeftPart/AchievementBtn");
            curTabBtnTr =
                UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TaskPanel/LeftPart/MainTaskBtn");

            // Badge counters are added to the tab buttons' Count children, and the count
            // notifications write into them.
            CompRecommend = rootTr.gameObject.GetChild<AddPrefabChildComp>("LeftPart/MainTaskBtn/Count").AddComp<TipCountComp>();
            CompAchievement = rootTr.gameObject.GetChild<AddPrefabChildComp>("LeftPart/AchievementBtn/Count").AddComp<TipCountComp>();
        }

        private void AddEvent()
        {
            AddNotify(TaskModel.Const.Notify.UPDATE_ACHIEVE_DATA, NotifyUpdateAchieveList);
            AddNotify(TaskModel.Const.Notify.SET_ACHIEVE_COUNT, NotifyUpdateAchieveCount);
            AddNotify(TaskModel.Const.Notify.SET_RECOMMEND_COUNT, NotifyUpdateRecmmendCount);
        }

        

        /// <summary>
        /// Guarded because the notification can arrive before InitBody has created the badge. param
        /// must be a boxed int, as UpdateAchieveAmount sends.
        /// </summary>
        void NotifyUpdateRecmmendCount(int nameHash, object param)
        {
            if (CompRecommend)
            {
                CompRecommend.Count = (int) param;
            }
        }

        void NotifyUpdateAchieveCount(int nameHash, object param)
        {
            if (CompAchievement)
            {
                CompAchievement.Count = (int) param;
            }
        }

        protected override void Disable()
        {
            
        }
        /// <summary>
        /// Clears the pool and nulls rootTr and Instance, so the next Enable runs InitBody again
        /// and Activate skips its work.
        /// </summary>
        public override void ReleaseView()
        {
            Singleton<ViewMgr>.Instance.ClearView(this);
            allAchiItems.Clear();
            if (mainTaskView)
            {
                UIManager.DestoryUI(mainTaskView.transform);
            }            
            UIManager.DestoryUI(rootTr);
            rootTr = null;
            Instance = null;
        }

        #endregion

        #region  Notify Callback
        private static void NotifyUpdateAchieveList(int nameHash, object param)
        {
            // Assumes the panel exists. The list is rebuilt only while the achievement tab is
            // visible, but the badge counts are always updated.
            if (Instance.rootTr != null && Instance.achieveTr.gameObject.activeInHierarchy)
            {
                Instance.UpdateAchieveList();
            }
            UpdateAchieveAmount();
        }

        /// <summary>
        /// Counts achievement entries whose status element is 1. It then sends the reward count to
        /// the main-task badge, the achievement count to its own badge, and their sum to the global
        /// new-message counter. For example, three status-1 entries and RewardCount 2 give badges
        /// of 2 and 3 and a total of 5.
        /// </summary>
        public static void UpdateAchieveAmount()
        {
            var count = 0;
            foreach (var item in Singleton<TaskModel>.Instance.AchieveData)
            {
                if (UtilMath.GetJsonInt(((List<object>) item.Value)[0]) == 1)
                {
                    count++;
                }
            }
            GlobalDispatcher.Instance.Dispatch(TaskModel.Const.Notify.SET_RECOMMEND_COUNT, Singleton<TaskModel>.Instance.RewardCount);
            GlobalDispatcher.Instance.Dispatch(TaskModel.Const.Notify.SET_ACHIEVE_COUNT, count);
            count += Singleton<TaskModel>.Instance.RewardCount;
            NewMessageCount.SetCount(count, NewMessageCount.NewsCountType.Achieve);
        }

        #endregion

        #region  Achievement Tub

        /// <summary>
        /// Hides the achievement list and shows the main task view. Unlike OpenAchieveTask, it
        /// dispatches no VIEW_OPEN.
        /// </summary>
        public void OpenMainTask()
        {
            var btnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TaskPanel/LeftPart/MainTaskBtn");
            ChangeTabBtnState(btnTr, true);
            achieveTr.gameObject.SetActive(false);
            ActiveDailyTask();
        }

        /// <summary>
        /// Dispatches VIEW_OPEN with "AchieveTask", which lets TaskController.NotifyOpenUI complete
        /// an OpenUI task naming that UI. mainTaskView must already exist, which Enable ensures
        /// through OpenMainTask. When there is no data yet, the list is filled later, when
        /// UPDATE_ACHIEVE_DATA arrives while this tab is active.
        /// </summary>
        void OpenAchieveTask()
        {
            GlobalDispatcher.Instance.Dispatch(GlobalNotifyName.VIEW_OPEN, "AchieveTask");
            mainTaskView.gameObject.SetActive(false);
            achieveTr.gameObject.SetActive(true);
            ChangeTabBtnState(btnAchiTr, false);
            if (Singleton<TaskModel>.Instance.AchieveData.Count == 0)
            {
                Singleton<TaskController>.Instance.GetAchieveData();
            }
            else
            {
                UpdateAchieveList();
            }
        }

        private void ActiveDailyTask()
        {
            // The component is added once, while the object is active, so Unity runs its Awake
            // immediately instead of at a later activation.
            if (mainTaskView == null)
            {
                mainTaskTr.gameObject.SetActive(true);
                mainTaskView = mainTaskTr.gameObject.AddComponent<MainTaskView>();
                mainTaskTr.gameObject.SetActive(false);
            }
            mainTaskTr.gameObject.SetActive(true);
        }

        /// <summary>
        /// Resets the previously current tab's Bg0 sprite to tag_01, gives the new tab tag_02 and
        /// records the new tab as current.
        /// </summary>
        void ChangeTabBtnState(Transform btnTr, bool isFirstBtn)
        {
            if (curTabBtnTr)
            {
                curTabBtnTr.Find("Bg0").GetComponent<UISprite>().spriteName = isFirstBtn ? "tag_01" : "tag_01";
            }
            btnTr.Find("Bg0").GetComponent<UISprite>().spriteName = isFirstBtn ? "tag_02" : "tag_02";
            curTabBtnTr = btnTr;
        }


        /// <summary>
        /// Grows the pool to the entry count; a negative difference creates nothing. Entries are
        /// then fed to rows in enumeration order, the remaining rows are hidden and the list is
        /// reordered. For example, with 5 entries and 8 rows, rows 0 to 4 show data and rows 5 to 7
        /// are hidden.
        /// </summary>
        private void UpdateAchieveList()
        {
            CreateAchievementItem(Singleton<TaskModel>.Instance.AchieveData.Count - allAchiItems.Count);
            int i = 0;
            foreach (var item in Singleton<TaskModel>.Instance.AchieveData)
            {
                allAchiItems[i].gameObject.SetActive(true);
                allAchiItems[i].gameObject.GetComponent<AchievementItem>().UpdateUI(item);
                i++;
            }
            for (; i < allAchiItems.Count; i++)
            {
                allAchiItems[i].gameObject.SetActive(false);
            }
            UpdateSort();
        }

        /// <summary>
        /// Lays out active rows 140 units apart in two passes: first those whose PickBtn is
        /// visible, then the rest. For rows A (pick), B (no pick) and C (pick), A goes to 0, C to
        /// -140 and B to -280. Hidden rows keep their old position.
        /// </summary>
        void UpdateSort()
        {
            int i = 0, op = 0, offsetY = -140;
            for (; i < allAchiItems.Count; i++)
            {
                if (allAchiItems[i].gameObject.activeSelf && allAchiItems[i].Find("PickBtn").gameObject.activeSelf)
                {
                    allAchiItems[i].localPosition = new Vector3(0, offsetY * op, 0);
                    op++;
                }
            }
            i = 0;
            for (; i < allAchiItems.Count; i++)
            {
                if (allAchiItems[i].gameObject.activeSelf && !allAchiItems[i].Find("PickBtn").gameObject.activeSelf)
                {
                    allAchiItems[i].localPosition = new Vector3(0, offsetY * op, 0);
                    op++;
                }
            }
        }

        /// <summary>
        /// Names continue from the current pool size, so row names stay unique across calls. Each
        /// row gets a starting position, is made draggable by the scroll camera and receives its
        /// AchievementItem.
        /// </summary>
        private void CreateAchievementItem(int num)
        {
            var path = "UI/Task/AchieveTaskItem";
            var offsetY = -140;
            var count = allAchiItems.Count;
            Transform item = null;
            for (int i = 0; i < num; i++)
            {
                item = UIManager.InstantiateToParent(path, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TaskPanel/MidPart/Achievement/ScrollParent", string.Format("AchieveItem{0}", count + i));
                item.localPosition = new Vector3(0, (count + i) * offsetY, 0);
                item.GetComponent<UIDragCamera>().draggableCamera = achieveCameraTr.GetComponent<UIDraggableCamera>();
                item.gameObject.AddComponent<AchievementItem>();
                allAchiItems.Add(item);
            }
        }
        #endregion


        #region  UI Btn Callback

        /// <summary>
        /// These static handlers act on Instance, so they work only while the panel is built.
        /// </summary>
        public static void OnAchieveBtnClicked(UIEventSender evtSender)
        {
            Instance.OpenAchieveTask();
            UtilLog.LogNormal("OnAchieveBtnClicked！");
            AudioManager.PlaySecondLevelBtnAudio();
        }

        public static void OnDailyBtnClicked(UIEventSender evtSender)
        {
            Instance.OpenMainTask();
            UtilLog.LogNormal("OnDailyBtnClicked！");
            AudioManager.PlaySecondLevelBtnAudio();
        }

        public static void OnCloseBtnClicked(UIEventSender evtSender)
        {
            UtilLog.LogNormal("OnCloseBtnClicked！");
            AudioManager.PlaySecondLevelBtnAudio();
            Instance.CloseToMain();
        }

        #endregion

        /// <summary>
        /// Plays the roll-out sound, then after 0.2 seconds hides the window and closes the panel
        /// through ViewMgr.
        /// </summary>
        private void CloseToMain()
        {
		
            AudioManager.PlayRollOutAudio();
            TimeManager.RunAfterTime(.2f, CloseCallBack, null);
			TimeManager.RunAfterTime(.2f, Activate, false);
        }

		/// <summary>
		/// Timer callback where args is a boxed bool. Nothing happens when rootTr has been cleared
		/// by ReleaseView.
		/// </summary>
		void Activate(object args)
		{
			var value = (bool)args; 
			if(rootTr != null)
			{
				rootTr.gameObject.SetActive(value);
			}
			
		}
        /// <summary>
        /// Hides the body if it still exists, closes this panel through ViewMgr and opens the main
        /// info view.
        /// </summary>
        private static void CloseCallBack(object args)
        {
            if (Instance.rootTr != null)
            {
                Instance.rootTr.gameObject.SetActive(false);
            }

            Singleton<ViewMgr>.Instance.Close<TaskPanel>();
            Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
        }
    }
}
