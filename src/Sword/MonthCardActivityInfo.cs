/*
 * Month-card activity state: purchase status, days left, and a deadline measured on Unity's
 * startup clock.
 */
using UnityEngine;
namespace Sword
{
    public class MonthCardActivityInfo : ActivityInfo
    {
        public ShowStatus Status;
        private int _leftTime;

        public int LeftDay;

        public bool CanShow;
        public MonthCardActivityInfo(string id)
            : base(id)
        {
        }
        public int LeftTime
        {
            get
            {
                // The stored value is a point on the realtimeSinceStartup clock. A stored 5000
                // read at 1000 seconds gives 4000, and the result goes negative after the
                // deadline.
                return _leftTime - (int)Time.realtimeSinceStartup;
            }
            set
            {
                _leftTime = value;
            }
        }
        public override int GetNewCount()
        {
            return base.GetNewCount();
        }

        public enum ShowStatus
        {
            NotInited = -1,
            CanBeBuy = 0,
            CanBePicked = 1,
            Picked =2
        }
    }
}
