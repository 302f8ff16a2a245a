/*
 * Builds a list of activity entries under the "Activity" child, with one instantiated item per
 * bean, named by the bean id. A coroutine rewrites each item's countdown label every half second.
 * Static Open attaches a new component to the target, with the beans in display order, and builds
 * the items. Close removes the items and the component. A click on an item passes its activity id
 * and sender to LoginActivity.DispatchActivityEvent. SetNewCount finds an item by id and updates
 * its badge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NormalActivityScroll : MonoBehaviour
{
    /// <summary>
    /// Shared by the static Open, Close and SetNewCount.
    /// </summary>
    static NormalActivityScroll sInstance;
    /// <summary>
    /// The item names match these bean ids, and the countdown loop and SetNewCount find items by
    /// that name.
    /// </summary>
    List<LoginActivityBean> mSortedBeans;
    /// <summary>
    /// Keyed by the display name; a bean whose name is missing here keeps the item's name sprite.
    /// </summary>
    Dictionary<string, string> nameToPic = new Dictionary<string, string>()
    {
        {"每日签到","activity_3_2"},
        {"月卡","activity_3_15"},
        {"激活礼包","activity_3_20"},
        {"登入有礼","activity_3_21"},
        {"掠夺资源有奖励","activity_3_22"},
        {"宇宙排行不服来战","activity_3_23"},
    };

    /// <summary>
    /// The loop starts at once but does nothing until beans are assigned.
    /// </summary>
    void Start()
    {
        StartCoroutine(UpdateCountDown());
    }

    /// <summary>
    /// An activity that has not started shows that state before any end check, and a remaining time
    /// above the threshold leaves the label blank. For example, an end_time 90 seconds ahead is
    /// formatted by FormatCdTime(90).
    /// </summary>
    void SetCountDownTime(LoginActivityBean bean, Transform tr)
    {
        int cd = (int)bean.end_time - TimeManager.GetServerTime();
        string desc = string.Empty;
        if (bean.start_time > TimeManager.GetServerTime())
        {
            desc = "未开启";
        }
        else if (cd <= 0)
        {
            desc = "已结束";
        }
        else if (cd > 31536000)
        {
            desc = string.Empty;
        }
        else
        {
            desc = UtilMath.FormatCdTime(cd);
        }
        tr.Find("Desc").gameObject.GetComponent<UILabel>().text = desc;
    }

    /// <summary>
    /// The sprite name comes straight from bean.icon.
    /// </summary>
    void SetIconAndImage(LoginActivityBean bean, Transform tr)
    {
        tr.Find("Icon").gameObject.GetComponent<UISprite>().spriteName = bean.icon;
    }

    IEnumerator UpdateCountDown()
    {
        while (true)
        {
            // The wait comes first, because UpdateShow already set the labels when the items were
            // built.
            yield return new WaitForSeconds(0.5f);
            if (mSortedBeans == null)
            {
                continue;
            }

            Transform parentTr = transform.Find("Activity");
            foreach (LoginActivityBean bean in mSortedBeans)
            {
                string id = bean.id;
                Transform tr = parentTr.Find(id);
                SetCountDownTime(bean, tr);
            }
        }
    }

    void DelAllChildren()
    {
        Transform parentTr = transform.Find("Activity");
        foreach (Transform child in parentTr)
        {
            UIManager.DestoryUI(child);
        }
    }

    /// <summary>
    /// Rebuilds from scratch; the old items are removed even when there are no beans to show.
    /// </summary>
    void UpdateShow()
    {
        DelAllChildren();

        if (mSortedBeans == null)
        {
            return;
        }
        string childPath = "UI/Panels/LoginReward/NormalActivityItem";
        Transform parentTr = transform.Find("Activity");
        string parentPath = UtilUnity.GetFullPath(parentTr);
        Transform tr = transform.Find("ScrollCamera");
        Transform cameraTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera");
        // Points the scroll viewport at the main UI camera so the list renders in step with the
        // rest of the UI.
        tr.gameObject.GetComponent<UIViewport>().sourceCamera = cameraTr.camera;

        foreach (LoginActivityBean bean in mSortedBeans)
        {
            string activityID = bean.id;
            // Named by activity id so that later lookups by id find this item.
            Transform child = UIManager.InstantiateToParent(childPath, parentPath, activityID);
            UIEventSender sender = child.gameObject.AddComponent<UIEventSender>();
            // OnClickActivity reads this pair back by position: first the id, then the sender.
            object[] objParam = new object[2];
            objParam[0] = activityID;
            objParam[1] = sender;
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(child), OnClickActivity, objParam);
            child.gameObject.GetComponent<UIDragCamera>().draggableCamera = tr.gameObject.GetComponent<UIDraggableCamera>();
            child.Find("Name").GetComponent<UILabel>().text = bean.name;
            // Only names found in nameToPic replace the name sprite.
            if (nameToPic.ContainsKey(bean.name))
            {
                child.Find("Name").FindChild("Sprite").GetComponent<UISprite>().spriteName = nameToPic[bean.name];
            }
            SetCountDownTime(bean, child);
            SetIconAndImage(bean, child);

            // Any non-zero isNew shows the "New" marker.
            child.Find("New").gameObject.SetActive(bean.isNew != 0);
        }

        UIGrid grid = parentTr.gameObject.GetComponent<UIGrid>();
        // Asks the grid to lay the items out again now that all of them have been added.
        grid.repositionNow = true;
    }

    void OnClickActivity(object param)
    {
        object[] array = (object[])param;
        string activityID = (string)array[0];
        UIEventSender sender = (UIEventSender)array[1];
        LoginActivity.DispatchActivityEvent(activityID, sender);
    }

    /// <summary>
    /// Replaces any previous instance; the new instance's UpdateShow clears the target's existing
    /// items.
    /// </summary>
    public static void Open(Transform targetTr, List<LoginActivityBean> beans)
    {
        if (sInstance != null)
        {
            Destroy(sInstance);
        }

        sInstance = targetTr.gameObject.AddComponent<NormalActivityScroll>();
        sInstance.mSortedBeans = beans;
        sInstance.UpdateShow();
    }

    public static void Close()
    {
        if (sInstance != null)
        {
            sInstance.DelAllChildren();
            Destroy(sInstance);
        }
    }

    /// <summary>
    /// Does nothing while no list is open. A count of zero or less hides the badge, and a positive
    /// count shows it with that amount.
    /// </summary>
    public static void SetNewCount(string activityID, int count)
    {
        if (sInstance == null)
        {
            return;
        }
        Transform parentTr = sInstance.transform.Find("Activity");
        Transform tr = parentTr.Find(activityID);
        if(tr == null)
        {
            UtilLog.LogNormal("no activity transform:" + activityID);
            return;
        }
        Transform tr1 = tr.Find("NewCount");

        if (count <= 0)
        {
            tr1.gameObject.SetActive(false);
        }
        else
        {
            tr1.gameObject.SetActive(true);
            NewCountItem item = tr1.gameObject.GetComponent<NewCountItem>();
            item.Amount = count;
        }
    }
}
