/*
 * Holds the widgets of one activity row and the helpers that fill them from its ActivityInfo, plus
 * two static lookup tables shared by every row. UpdateView does nothing until an ActivityInfo has
 * been assigned, then looks up the child widgets once. The show helpers read those cached widgets,
 * so they must run after that lookup or they hit null fields. onClick turns the activity's string
 * id into a LoginActivity.ActivityID and opens the view mapped to it in panels.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Sword
{
    // 活动条块，共用模块
    public class ActivityItemC : MonoBehaviour
    {
        /// <summary>
        /// Maps each activity id to the name of the view that onClick opens. Several ids share a
        /// view: ExtraGoldCompass reuses the GoldenCompass view, and the two rank ids below both
        /// open the assembly rank view. MonthCard uses the literal MonthCardPanel name. Keys must
        /// stay unique because Dictionary.Add throws on a duplicate.
        /// </summary>
        public static Dictionary<LoginActivity.ActivityID, string> panels;
        /// <summary>
        /// Maps an activity display name to the sprite shown beside it; lookup is by exact match on
        /// ActivityInfo.Name.
        /// </summary>
        private static Dictionary<string, string> nameToPic;
        /// <summary>
        /// Set by init so the child lookup runs only once per row.
        /// </summary>
        private bool isInited = false;
        private UISprite sprite;
        private UISprite nameSprite;
        private GameObject numGo;
        private UILabel numLabel;
        private UILabel nameLabel;
        private UILabel timeLabel;
        private GameObject newGo;

        /// <summary>
        /// 活动界面基础数据单元
        /// </summary>
        private ActivityInfo info;

        /// <summary>
        /// Runs once before the type is first used, so both tables are filled before any row reads
        /// them.
        /// </summary>
        static ActivityItemC()
        {
            panels = new Dictionary<LoginActivity.ActivityID, string>();
            panels.Add(LoginActivity.ActivityID.LoginLottery, ViewMgr.Old.LoginReward_JustOpen.ToString());
            panels.Add(LoginActivity.ActivityID.DailySign, ViewMgr.Old.LoginSignedReward.ToString());
            panels.Add(LoginActivity.ActivityID.GoldenCompass, ViewMgr.Old.GoldenCompass.ToString());
            panels.Add(LoginActivity.ActivityID.DiscountSale, ViewMgr.Old.DiscountSale.ToString());
            panels.Add(LoginActivity.ActivityID.ExtraGoldCompass, ViewMgr.Old.GoldenCompass.ToString());
            panels.Add(LoginActivity.ActivityID.UniverseSuperSoldier, ViewMgr.Old.UniversSuperSoldier.ToString());
            panels.Add(LoginActivity.ActivityID.RankUpgrade, ViewMgr.Old.Ranking_OpenExploitRank.ToString());
            panels.Add(LoginActivity.ActivityID.FirstCharge, ViewMgr.Old.FirstCharge.ToString());
            panels.Add(LoginActivity.ActivityID.SevenDays, ViewMgr.Old.SevenDaysEvent.ToString());
            panels.Add(LoginActivity.ActivityID.WelfareGift, ViewMgr.Old.CashShop_OpenTimeShop.ToString());
            panels.Add(LoginActivity.ActivityID.Fund, ViewMgr.Old.StarcraftFundCtrl.ToString());
            panels.Add(LoginActivity.ActivityID.AccumCharge, ViewMgr.Old.ChargeRewards.ToString());
            panels.Add(LoginActivity.ActivityID.MonthCard, "MonthCardPanel");
            panels.Add(LoginActivity.ActivityID.Arena, ViewMgr.Old.ArenaCtrl.ToString());
            panels.Add(LoginActivity.ActivityID.ResearchWeapon, ViewMgr.Old.WeaponSystem.ToString());
            panels.Add(LoginActivity.ActivityID.CDKeyReward, ViewMgr.Old.LoginCDKReward.ToString());
            panels.Add(LoginActivity.ActivityID.FightGod, ViewMgr.Old.Ranking_OpenFightGodRank.ToString());
            panels.Add(LoginActivity.ActivityID.Tuhaoji, ViewMgr.Old.PlaneOfMoney.ToString());
            panels.Add(LoginActivity.ActivityID.JingjichangBazhu, ViewMgr.Old.Ranking_OpenAssemblyRank.ToString());
            panels.Add(LoginActivity.ActivityID.TuhaoJijiehao, ViewMgr.Old.Ranking_OpenAssemblyRank.ToString());
            panels.Add(LoginActivity.ActivityID.SingledayConsume, ViewMgr.Old.SingledayConsume.ToString());
            panels.Add(LoginActivity.ActivityID.LoginContinuousSignedReward, ViewMgr.Old.LoginContinuousSignedReward.ToString());
            nameToPic = new Dictionary<string, string>();
            nameToPic.Add("每日签到", "activity_3_2");
            nameToPic.Add("月卡", "activity_3_15");
            nameToPic.Add("激活礼包", "activity_3_20");
            nameToPic.Add("登入有礼", "activity_3_21");
            nameToPic.Add("掠夺资源有奖励", "activity_3_22");
            nameToPic.Add("宇宙排行不服来战", "activity_3_23");
        }

        public ActivityInfo ActivityInfo
        {
            get
            {
                return info;
            }
            set
            {
                info = value;
            }
        }

        public void UpdateView()
        {
            if (info == null)
            {
                return;
            }
            if (!isInited)
            {
                init();
            }
        }

        /// <summary>
        /// Finds widgets by path under this row; the badge label is searched under the NewCount
        /// child, so that child must exist in the prefab.
        /// </summary>
        private void init()
        {
            nameLabel = GameObjectUtil.GetChild<UILabel>(this.gameObject, "Name");
            nameSprite = GameObjectUtil.GetChild<UISprite>(gameObject, "Name/Sprite");
            timeLabel = GameObjectUtil.GetChild<UILabel>(this.gameObject, "Desc");
            sprite = GameObjectUtil.GetChild<UISprite>(this.gameObject, "Icon");
            newGo = GameObjectUtil.GetChild(gameObject, "New");
            numGo = GameObjectUtil.GetChild(gameObject, "NewCount");
            numLabel = GameObjectUtil.GetChild<UILabel>(numGo, "Label");
            isInited = true;
        }

        private void showIcon()
        {
            ViewTool.SetSprite(sprite, info.Icon);
        }

        /// <summary>
        /// A count of zero or less hides the badge; the label text is still updated either way.
        /// </summary>
        private void showNum()
        {
            int count = info.GetNewCount();
            numGo.SetActive(count > 0);
            numLabel.text = count.ToString();

        }

        /// <summary>
        /// States are checked in order. A start time later than server time shows the not-started
        /// text even if RemainTime is also zero or less. Otherwise zero or less shows the ended
        /// text, and anything above 31,536,000 seconds (365 days) shows nothing. In every other
        /// case the formatted countdown stays, so RemainTime 7200 with a past start shows two hours
        /// formatted.
        /// </summary>
        private void showTime()
        {
            string label = UtilMath.FormatCdTime(info.RemainTime);
            if (info.StartTime > TimeManager.GetServerTime())
            {
                label = "未开启";
            }
            else if (info.RemainTime <= 0)
            {
                label = "已结束";
            }
            else if (info.RemainTime > 3600 * 24 * 365)
            {
                label = string.Empty;
            }
            timeLabel.text = label;
        }
        private void showName()
        {
            nameLabel.text = info.Name;
        }
        private void showNameIcon()
        {
            // Names without an entry keep whatever sprite the prefab already had.
            if (nameToPic.ContainsKey(info.Name))
            {
                ViewTool.SetSprite(nameSprite, nameToPic[info.Name]);
            }
        }

        private void showNewGo()
        {
            newGo.SetActive(info.IsNew);
        }

        private void onClick()
        {
            // The id string is converted to an int and cast to the enum; an id with no entry in
            // panels makes the click do nothing.
            LoginActivity.ActivityID id = (LoginActivity.ActivityID)Util.ToInt(info.Id);
            if (panels.ContainsKey(id))
            {
                Singleton<ViewMgr>.Instance.Open(panels[id]);
            }
        }
    }
}
