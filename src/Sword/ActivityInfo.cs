/*
 * Combines an activity's state sent by the server with its row in the "LoginEvent" config, found
 * by the ID passed to the constructor. ActivityController fills the public fields, and the Config
 * properties read display text and art names from that row.
 */
using System.Collections.Generic;

namespace Sword
{
    public class ActivityInfo : RowConfig
    {
        public int Sort;
        public int Status;
        public int DestroyTime;
        public int StartTime;
        public List<object> ChannelType;
        public List<object> Member;
        public int CreateTime;
        public int EndTime;
        public int Top;
        public int Show;
        public bool IsNew;
        private int newCount;
        public Dictionary<string, object> Data = new Dictionary<string, object>();

        public ActivityInfo(string id)
            : base("LoginEvent", id)
        {

        }

        public int RemainTime
        {
            get
            {
                // EndTime minus the current server time, in the same units. For example, EndTime
                // 1000 at server time 940 gives 60; the value goes negative after the end.
                return EndTime - TimeManager.GetServerTime();
            }
        }

        public int NewCount
        {
            get
            {
                // A positive stored count wins. A count of 0 or less falls back to GetNewCount,
                // which returns 0 here unless a subtype overrides it.
                return newCount > 0 ? newCount:GetNewCount();
            }
            set
            {
                newCount = value;
            }
        }

        public virtual int GetNewCount()
        {
            return 0;
        }

        public virtual void SetData(Dictionary<string, object> data)
        {
            // Replaces the dictionary reference rather than copying its entries; subtypes may
            // override this to read their own fields.
            Data = data;
        }

        //获得在主界面坑位上显示的状态
        public bool IsTop
        {
            get
            {
                // Both Top and Show must be positive.
                return Top > 0 && Show > 0;
            }
        }

        #region [Config]
        public string Name
        {
            get
            {
                return Config["name"].ToString();
            }
        }

        public string Desc
        {
            get
            {
                return Config["desc"].ToString();
            }
        }

        public string Icon
        {
            get
            {
                return Config["icon"].ToString();
            }
        }

        public string Image
        {
            get
            {
                return Config["image"].ToString();
            }
        }
        #endregion
    }
}
