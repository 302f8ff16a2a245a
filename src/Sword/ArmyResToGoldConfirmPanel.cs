/*
 * Confirmation dialog that lets the user pick a count from 1 to a maximum using buttons, a slider
 * or typed input. For that count it shows which resources are short and the gold equivalent of the
 * whole cost. The choice is reported through the callback passed at open: the count on buy, and 0
 * on dismiss. Every change to the count re-runs show, which keeps the slider and input in step.
 */
namespace Sword {
    using UnityEngine;

    public class ArmyResToGoldConfirmPanel : GamePanel {
        private UILabel titleLabel;
        private UISlider slider;
        private UIInput input;
        private UILabel maxNumLabel;
        private int curNum = 1;
        private int maxNum;
        private ArmyInfo info;
        private CallBack callBack;
        public delegate void CallBack(int num);
        protected override void OnStart() {
            Object obj = AssetManager.GetAsset("UI/Panels/Army/ArmyResToGoldConfirmPanel");
            GameObject go = AssetManager.Clone(obj);
            GameObjectUtil.AddChildToParent(gameObject, go, eView);

            titleLabel = GameObjectUtil.GetChild<UILabel>(go, "TitleLabel");
            slider = GameObjectUtil.GetChild<UISlider>(go, "Slider");
            input = GameObjectUtil.GetChild<UIInput>(go, "NumLabel");
            maxNumLabel = GameObjectUtil.GetChild<UILabel>(go, "TotalLabel");

            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(go, "LeftBtn").onClick, reduce);
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(go, "RightBtn").onClick, add);
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(go, "bg").onClick, Close);
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(go, "BuyBtn").onClick, buy);

            EventDelegate.Add(slider.onChange, onSliderChange);
            EventDelegate.Add(input.onSubmit, onInputSubmit);
        }

        /// <summary>
        /// openParam[0] is the ArmyInfo, [1] the CallBack and [2] the maximum count. The count
        /// resets to 1 on each open.
        /// </summary>
        protected override void Enable(params object[] openParam) {
            info = openParam[0] as ArmyInfo;
            callBack = (CallBack)openParam[1];
            curNum = 1;
            maxNum = Util.ToInt(openParam[2]);
            maxNumLabel.text = "/" + maxNum;
            // Limit is ceil(maxNum / 10), e.g. a maxNum of 250 gives 25.
            input.characterLimit = Mathf.CeilToInt(maxNum / 10f);
            show();
        }

        protected override void Disable() {

        }

        private void show() {
            // Scales each entry of the NeedTrainCost result by curNum. The name array has four
            // entries and res is indexed in step with it, so both must cover cost's length.
            int[] cost = info.NeedTrainCost;
            for (int i = 0; i < cost.Length; i++) {
                cost[i] = cost[i] * curNum;
            }

            int[] res = Singleton<RoleModel>.Instance.RoleInfo.Res;
            string[] name = new string[] { "水晶", "天然气", "军费", "暗物质", };
            string str = string.Empty;
            for (int i = 0; i < cost.Length; i++) {
                if (cost[i] > res[i]) {
                    str += string.Format("{0}:{1}", name[i], cost[i] - res[i]);
                }
            }

            // The gold figure is converted from the whole scaled cost, not only from the listed
            // shortfall.
            int coin = UtilMath.GetGoldByRes(cost);
            string coinStr = string.Format("确定使用{0}军费兑换资源（{1}）？",
                                                      UtilString.FormatGreen(coin.ToString()),
                                                      UtilString.FormatGreen(str));
            titleLabel.text = coinStr;
            slider.value = 1f * curNum / maxNum;
            input.value = curNum.ToString();
        }

        private void onInputSubmit() {
            // Empty input becomes "0", which then fails the range check and restores the last
            // valid count.
            if (string.IsNullOrEmpty(input.value)) {
                input.value = 0.ToString();
            }
            int num = Util.ToInt(input.value);
            if (num <= 0 || num > maxNum) {
                TinyTip.ShowTips(string.Format("请输入1～{0}之间的数", maxNum));
                input.value = curNum.ToString();
                return;
            }
            curNum = num;
            show();
        }

        private void onSliderChange() {
            // Rounds the slider position to a count. Example: maxNum 10 and value 0.04 give 0,
            // which leaves curNum unchanged while show snaps the slider back.
            int lastNum = Mathf.RoundToInt(slider.value * maxNum);
            if (lastNum >= 1) {
                curNum = lastNum;
            }
            show();
        }

        private void buy() {
            Singleton<ViewMgr>.Instance.Close(eView);
            // Closes the panel first, then passes the chosen count to the callback.
            callBack(curNum);
        }

        private void Close() {
            // Dismissing reports 0, which lets the caller tell a cancel from a purchase.
            curNum = 0;
            Singleton<ViewMgr>.Instance.Close(eView);
            callBack(curNum);
        }

        private void reduce() {
            if (curNum > 1) {
                curNum--;
                show();
            }
        }

        private void add() {
            if (curNum < maxNum) {
                curNum++;
                show();
            }
        }

        /// <summary>
        /// Same scaling and conversion as show, returning the gold for the current count.
        /// </summary>
        private int getCold() {
            int[] cost = info.NeedTrainCost;
            for (int i = 0; i < cost.Length; i++) {
                cost[i] = cost[i] * curNum;
            }
            return UtilMath.GetGoldByRes(cost);
        }
    }
}
