/*
 * Shows the month-card panel: buy or pick buttons chosen by status, the days left, and a running
 * countdown. OnStart builds the UI once from the prefab and wires every button. Enable then
 * fetches the month-card info from ActivityModel each time the panel opens and fills the view. A
 * MONTH_CARD_DATA notification repaints from the info already held, while UpdateView fetches it
 * again through Enable.
 */
using System;
using UnityEngine;
namespace Sword
{
    // 新的月卡面板
    public class MonthCardPanel : GamePanel
    {
        private UILabel leftTimeLabel;
        private UILabel endTimeLabel;
        private CountDown countDown;
        private GameObject buyBtn;
        private GameObject pickBtn;
        private UISprite pickBtnIcon;
        private GameObject confirmGo;
        private MonthCardActivityInfo info;
        protected override void OnStart()
        {
            UnityEngine.Object prefab = AssetManager.GetAsset("UI/Panels/Activity/MonthCardPanel", true, null);
            var go = AssetManager.Clone(prefab);
            GameObjectUtil.AddChildToParent(this.gameObject, go, eView);
            // The confirmation dialog starts hidden; buy shows it, and its yes and no buttons hide
            // it again.
            confirmGo = GameObjectUtil.GetChild(go, "Confirm");
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(confirmGo, "quding/yes").onClick, confirmBuy);
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(confirmGo, "quding/no").onClick, cancelBuy);
            confirmGo.SetActive(false);
            leftTimeLabel = GameObjectUtil.GetChild<UILabel>(go, "LeftDays");
            endTimeLabel = GameObjectUtil.GetChild<UILabel>(go, "EndTime");
            // The countdown's update event drives updateLabel.
            countDown = leftTimeLabel.gameObject.AddComponent<CountDown>();
            EventDelegate.Add(countDown.onUpdate, updateLabel);
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(go, "CloseBtn").onClick, close);
            pickBtn = GameObjectUtil.GetChild(go, "PickBtn");
            buyBtn = GameObjectUtil.GetChild(go, "ChargeBtn");
            EventDelegate.Add(pickBtn.GetComponent<UIButton>().onClick, pick);
            EventDelegate.Add(buyBtn.GetComponent<UIButton>().onClick, buy);
            pickBtnIcon = GameObjectUtil.GetChild<UISprite>(pickBtn, "buy/Bg1");
            AddNotify(new NotifyEntry { Handler = dataIn, Name = ActivityConst.MONTH_CARD_DATA } );
        }

        protected override void Enable(params object[] openParam)
        {
            // The as cast yields null when the entry is missing or of another type; either way the
            // panel closes and a tip is shown.
            info = Singleton<ActivityModel>.Instance.GetActivity(LoginActivity.ActivityID.MonthCard) as MonthCardActivityInfo;
            if (info == null)
            {
                close();
                TinyTip.ShowTips("该活动暂未开启，敬请期待！");
                return;
            }
            show();
        }

        protected override void Disable()
        {

        }

        /// <summary>
        /// Closing returns to the activity list view.
        /// </summary>
        private void close()
        {
            Singleton<ViewMgr>.Instance.Close(eView);
            AudioManager.PlaySecondLevelBtnAudio();
            Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.LoginActivity);
        }

        private void buy()
        {
            // Buying needs at least 3000 gold; below that only a tip is shown.
            if (Singleton<RoleModel>.Instance.RoleInfo.Gold < 3000)
            {
                TinyTip.ShowTips("军费不足3000无法购买");
                return;
            }
            confirmGo.SetActive(true);
        }

        private void pick()
        {
            // Ignored unless the card is in the CanBePicked state.
            if (info.Status != MonthCardActivityInfo.ShowStatus.CanBePicked)
            {
                return;
            }
            ActivityController.ReqPickMonthCard();
        }

        private void confirmBuy()
        {
            confirmGo.SetActive(false);
            // Payment starts only after the user confirms in the dialog.
            ThirdPlatformPay.CallPay("a007", string.Empty);
        }
        private void cancelBuy()
        {
            confirmGo.SetActive(false);
        }
        private void showBtn()
        {
            // Picked keeps the pick button visible but tinted black, and NotInited hides both
            // buttons.
            pickBtn.SetActive(info.Status == MonthCardActivityInfo.ShowStatus.CanBePicked || info.Status == MonthCardActivityInfo.ShowStatus.Picked);
            buyBtn.SetActive(info.Status == MonthCardActivityInfo.ShowStatus.CanBeBuy);
            if (info.Status == MonthCardActivityInfo.ShowStatus.Picked)
            {
                pickBtnIcon.color = Color.black;
            }
        }

        private void show()
        {
            endTimeLabel.text = string.Format(" 还可以领取[00FF00]{0}[-]天", info.LeftDay);
            showBtn();
            // The countdown length comes from LeftTime at the moment of showing.
            countDown.TotalSecond = info.LeftTime;
            countDown.Run();

        }
        private void updateLabel()
        {
            // Reads LeftTime again on each update rather than the countdown's own value.
            leftTimeLabel.text = string.Format(" 还剩下{0}:{1}结束", "[FF981A][-]", UtilMath.FormatColourCdTime(info.LeftTime, "[00FF00]"));
        }
        /// <summary>
        /// Repaints from the info already held; info is not fetched again here.
        /// </summary>
        private void dataIn(int n, object data)
        {
            show();
        }

        public void UpdateView(int notity, object arg)
        {
            Enable();
        }
    }
}
