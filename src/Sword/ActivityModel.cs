/*
 * Keeps the current list of activities, ordered by their Sort value, and answers lookups and
 * filtered views over it. SetActivityList replaces the whole list, and every query reads that
 * stored list.
 */
using System;
using System.Collections.Generic;
namespace Sword
{
    /// <summary>
    /// 活动数据
    /// </summary>
    public class ActivityModel : Singleton<ActivityModel>
    {
        private List<ActivityInfo> _activitys = new List<ActivityInfo>();
        public ActivityModel()
            : base()
        {
        }

        public void SetActivityList(List<ActivityInfo> activitys)
        {
            // Sorts the caller's list in place and stores that same list object, so later changes
            // made by the caller show up here.
            activitys.Sort(new Comparison<ActivityInfo>(sort));
            this._activitys = activitys;
        }

        public ActivityInfo GetActivity(string id)
        {
            foreach (ActivityInfo info in _activitys)
            {
                if (info.Id == id)
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches against the enum's integer value written as a decimal string, so an id whose
        /// value is 12 matches Id "12". Returns the first match, or null if there is none.
        /// </summary>
        public ActivityInfo GetActivity(LoginActivity.ActivityID id)
        {
            foreach (ActivityInfo info in _activitys)
            {
                if (info.Id == ((int)id).ToString())
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a new list, so callers can change it without touching the stored one.
        /// </summary>
        public List<ActivityInfo> GetTopActivity()
        {
            List<ActivityInfo> list = new List<ActivityInfo>();
            foreach (ActivityInfo info in _activitys)
            {
                if (info.IsTop)
                {
                    list.Add(info);
                }
            }
            list.Sort(new Comparison<ActivityInfo>(sort));
            return list;
        }

        /// <summary>
        /// Sums the NewCount property, not GetNewCount; an empty list gives 0.
        /// </summary>
        public int GetTotalActivityNewCount()
        {
            int result = 0;
            foreach (var activity in _activitys)
            {
                result += activity.NewCount;
            }
            return result;
        }

        public List<ActivityInfo> GetNormalActivity()
        {
            List<ActivityInfo> list = new List<ActivityInfo>();
            foreach (ActivityInfo info in _activitys)
            {
                if (info.Show > 0)
                {
                    list.Add(info);
                }
            }
            list.Sort(new Comparison<ActivityInfo>(sort));
            return list;
        }

        /// <summary>
        /// Orders ascending by Sort: Sort 3 against Sort 5 gives -2, so 3 comes first. List.Sort is
        /// not stable, so entries with equal Sort may swap.
        /// </summary>
        private int sort(ActivityInfo info1, ActivityInfo info2)
        {
            return info1.Sort - info2.Sort;
        }

    }

}
