/*
 * Drives a ten-day discount-sale activity through static state. Server data arrives as a
 * LoginActivityBean through InitData or UpdateDiscountSaleData, and InitAllStates parses it into
 * the drawn discount, today's buy state, the day counter and the last operation code. The panel
 * shows either a draw section or a buy section. The draw button first starts a server draw and the
 * LuckyDraw roll, then stops the roll once the discount has arrived. The buy and pick buttons
 * check conditions locally before sending their RPCs, and the bottom bar shows progress out of ten
 * along with the final prize.
 */
using UnityEngine;
using System.Collections.Generic;

public class DiscountSale
{
    /// <summary>
    /// Buy state from "buy_status": -1 before any data, below 1 allows buying, 1 means bought
    /// today, and 2 is treated as the final reward already taken.
    /// </summary>
    static int todayBuyState = -1;

    // 从服务器接收的数据存储在当前对象中
    public static LoginActivityBean discountData;

    // data index
    public static string dataIndex = "5";

	public static void InitData(LoginActivityBean data)
    {
        discountData = data;
        
        InitAllStates();
    }

    public static void UpdateDiscountSaleData(System.Collections.Generic.Dictionary<string, object> data)
    {
        
        // Requires InitData to have run first, since discountData is dereferenced here.
        discountData.data = data;
        InitAllStates();
        
    }
    

    public static void Open()
    {
        AudioManager.PlaySecondLevelBtnAudio();
        Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.MainInfo_JustOpen);
        if (!rootTr)
        {
            Init();
        }
        else
        {
            rootTr.gameObject.SetActive(true);
        }

        ShowDrawDiscount(CanDrawShow());

        UpdateBottomUI();
    }

    public static void Close()
    {
        Clear();
    }

    public static void Clear()
    {
        UIManager.DestoryUI(rootTr);
        rootTr = null;
    }

    static void InitAllStates()
    {
        // Missing or empty data leaves every previously parsed value unchanged.
        if (discountData.data == null || discountData.data.Count<=0)
        {
            return;
        }

        // 获取特惠的相关信息
        discount = (int)(10 * System.Convert.ToDouble(discountData.data["sale_off"]));
        todayBuyState = UtilMath.GetJsonInt(discountData.data["buy_status"]);
        buyDay = UtilMath.GetJsonInt(discountData.data["day"]);
        actionState = UtilMath.GetJsonInt(discountData.data["op_code"]);

        UtilLog.LogNormal("抽到的折扣是:\t" + discount);


        // No refresh happens while the roll is running, so the draw section is not swapped out
        // mid-animation; StopDraw switches the view instead.
        if (null != rootTr && rootTr.gameObject.activeInHierarchy && !isInDrawing)
        {
            ShowDrawDiscount(CanDrawShow());
            UpdateBottomUI();
        }
        
        // op_code 2 follows a successful goods purchase and 3 follows a final prize pick; each
        // shows its success tip.
        if (actionState==2)
        {
            TinyTip.Instance().SetTip("购买特购商品成功！!");
        }else if (actionState==3)
        {
            TinyTip.Instance().SetTip("领取终极大奖成功！!");
        }
    }

    static void DrawDiscount()
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_DRAW_DISCOUNT, null);
    }

    static void PickPrize()
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_PICK_DISCOUNT_PRIZE, null);
    }

    static void BuyGoods()
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_BUY_DISCOUNT_GOODS, null);
    }

#region class data

    // root
    static UnityEngine.Transform rootTr;

    // in-UI events positions
    static UnityEngine.Transform drawBtnTr;

    // data
    static int discount;    // 抽到的折扣
    /// <summary>
    /// Day number of the purchase, used for the price and goods lookups and for the progress count
    /// out of ten.
    /// </summary>
    static int buyDay;  // 折扣购买的天数

    // is drawing
    static bool isInDrawing = false;
    /// <summary>
    /// Last operation code from "op_code"; IsActivityFinished treats 3 as the final prize having
    /// been taken.
    /// </summary>
    static int actionState;

#endregion

#region 内部函数

    static void Init()
    {
        const string PANEL_NAME = "DiscountSalePanel";
        const string PANEL_PATH = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel";
        const string PANEL_BYPATH = "UI/DiscountSale/" + PANEL_NAME;
        rootTr = UIManager.InstantiateToParent(PANEL_BYPATH, PANEL_PATH, PANEL_NAME);

        const string DRAW_BTN_PATH = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/DiscountSalePanel/DrawDiscount/DrawBtn";
        // 注册点击事件
        UIEventManager.RegisterClickEvent(DRAW_BTN_PATH, StartDraw);
        drawBtnTr = UIManager.GetUITransform(DRAW_BTN_PATH);
    }

    static void StartDraw(object args)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        // add events
        isInDrawing = true;

        // The server request and the visual roll start together; discount stays 0 until
        // InitAllStates parses the reply.
        DrawDiscount();
        LuckyDraw.StartDraw();

        drawBtnTr.Find("Label").GetComponent<UILabel>().text = "停止";

        const string DRAW_BTN_PATH = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/DiscountSalePanel/DrawDiscount/DrawBtn";
        UIEventManager.RegisterClickEvent(DRAW_BTN_PATH, StopDraw);
    }

    static void StopDraw(object args)
    {
        // 如果还在等待服务器返回数据
        if (discount == 0)
        {
            return;
        }

        isInDrawing = false;

        // LuckyDraw.StopDraw only accepts values 1 to 9; any other discount leaves the roll
        // running.
        LuckyDraw.StopDraw(discount);

        drawBtnTr.Find("Label").GetComponent<UILabel>().text = string.Format("抽到{0}折！", discount);

        // The button is disabled after the one allowed draw.
        drawBtnTr.GetComponent<BoxCollider>().enabled = false;
        // With discount now above 0, CanDrawShow is false, so the view switches to the buy
        // section.
        ShowDrawDiscount(CanDrawShow());
    }

    // 显示抽折
    // false --> 未显示抽折
    static void ShowDrawDiscount(bool show)
    {
        if (!rootTr)
        {
            return;
        }

        /// 以下两个函数的相互位置关系有关
        if (show == false)
        {
            // The buy labels are filled in before the BuyGoods section becomes visible.
            UpdateBuyPart();
        }
        rootTr.Find("BuyGoods").gameObject.SetActive(!show);
        rootTr.Find("DrawDiscount").gameObject.SetActive(show);
    }

    static bool CanDrawShow()
    {
        // The draw section is shown only while no discount has been drawn and the activity has not
        // ended.
        return discount <= 0 && discountData.end_time > TimeManager.GetServerTime();
    }

    static bool CanPickPrize()
    {
        // The final prize becomes pickable on day 10 once that day's goods have been bought.
        return buyDay == 10 && todayBuyState == 1;
    }

    static bool CanBuyGoods()
    {
        return todayBuyState < 1;
    }

    static void UpdateBuyPart()
    {
        if (!rootTr)
        {
            return;
        }
        rootTr.Find("BuyGoods/CurDiscount").GetComponent<UILabel>().text =
            IsActivityOver()? ("活动已结束！"):(string.Format("恭喜你抽到{0}折！", discount));

        int daycost = DiscountInfo.GetPrice(buyDay);
        rootTr.Find("BuyGoods/Marks/PrePrice").GetComponent<UILabel>().text = daycost.ToString();
        rootTr.Find("BuyGoods/Marks/NowPrice").GetComponent<UILabel>().text 
            = string.Format("{0}", (int)((discount / 10.0f) * daycost));

        rootTr.Find("BuyGoods/BuyBtn/Bg0").GetComponent<UISprite>().spriteName = CanBuyBtnActive()? "button_01":"button_04";

        // goods
        List<int> goodsinfo = DiscountInfo.GetGoodsInfo(buyDay);
        // goodsinfo is a flat list of pairs [giftId, amount, ...]; a trailing unpaired element is
        // skipped by the 2 * i < Count test.
        for (int i = 0; 2 * i < goodsinfo.Count; ++i)
        {
            int giftid = goodsinfo[i * 2];
            int amount = goodsinfo[i * 2 + 1];
            List<RewardUIInfo> reward = RewardInfo.GetRewardUIInfo(giftid);
            UnityEngine.Transform goodTr = null;
            for (int j = 0; j < reward.Count; ++j)
            {
                // Slots are numbered from 1 as i * reward.Count + j + 1, so with two rewards per
                // gift, gift i = 1 fills Goods3 and Goods4.
                goodTr = rootTr.Find(string.Format("BuyGoods/GoodsList/Goods{0}", i * reward.Count + j + 1));
                // icon
                UISprite iconsprite = goodTr.Find("GiftIcon").GetComponent<UISprite>();
                iconsprite.spriteName = reward[j].iconName;
                LoginRewardItem.ChangeAtlas(string.Format("Atlas/{0}.prefab", reward[j].altasName), iconsprite);
                iconsprite.spriteName = reward[j].iconName;
                // name
                goodTr.Find("Name").GetComponent<UILabel>().text = (reward[j].amount * amount).ToString()
                    + "x" + reward[j].assetName;
            }
        }
    }

    static void UpdateBottomUI()
    {
        if (!rootTr)
        {
            return;
        }
        // num
        int howmany = todayBuyState >= 1 ? buyDay : buyDay - 1;
        rootTr.Find("Bottom/ProgressBar").GetComponent<UISlider>().value = (howmany / 10.0f);
        rootTr.Find("Bottom/CurNum").GetComponent<UILabel>().text = string.Format("{0}/10", howmany);

        // gift
        int giftid = DiscountInfo.GetFinalRewardId();
        List<RewardUIInfo> reward = RewardInfo.GetRewardUIInfo(giftid);
        UnityEngine.Transform goodTr = null;
        for (int j = 0; j < reward.Count; ++j)
        {
            goodTr = rootTr.Find(string.Format("Bottom/Gift{0}", j + 1));
            // icon
            UISprite iconsprite = goodTr.Find("GiftIcon").GetComponent<UISprite>();
            iconsprite.spriteName = reward[j].iconName;
            LoginRewardItem.ChangeAtlas(string.Format("Atlas/{0}.prefab", reward[j].altasName), iconsprite);
            iconsprite.spriteName = reward[j].iconName;
            // name
            goodTr.Find("Name").GetComponent<UILabel>().text = reward[j].amount.ToString()
                + "x" + reward[j].assetName;
        }

        // button
        rootTr.Find("Bottom/PickBtn/Bg0").GetComponent<UISprite>().spriteName = CanPickBtnActive() ? "button_01" : "button_04";

        // over
        ActiveOverMark(IsActivityFinished());
    }

    /// <summary>
    /// Shows or hides the "Finish" overlay; does nothing when no panel exists.
    /// </summary>
    static void ActiveOverMark(bool active)
    {
        if (null == rootTr)
        {
            return;
        }
        rootTr.Find("Finish").gameObject.SetActive(active);
    }

    static bool CanBuyBtnActive()
    {
        // Uses integer arithmetic for the cost: 300 * 7 / 10 = 210, compared against the role's
        // Gold.
        return DiscountInfo.GetPrice(buyDay) * discount/10 <= 
            Sword.Singleton<Sword.RoleModel>.Instance.RoleInfo.Gold
            && CanBuyGoods() && !IsActivityOver();
    }

    static bool CanPickBtnActive()
    {
        return CanPickPrize();
    }

    static bool IsActivityFinished()
    {
        // Finished means the final prize was picked on day 10 or later, or the buy state is 2.
        return (buyDay >= 10 && actionState==3) || todayBuyState == 2;
    }

    static bool IsActivityOver()
    {
        // Compares the bean's end_time with the server clock, so the result does not depend on the
        // device time.
        return discountData.end_time <= TimeManager.GetServerTime();
    }
#endregion

#region 按钮事件

    public static void OnCloseBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        Close();
    }

    public static void OnPickBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        // The checks run in order, so an ended activity shows its tip before any other reason.
        if (IsActivityOver())
        {
            TinyTip.Instance().SetTip("活动已结束!");
            return;
        }
        if (CanPickPrize())
        {
            PickPrize();
        }
        else
        {
            if (todayBuyState == 2)
            {
                TinyTip.Instance().SetTip("您已经领取过了最终奖励！!");
            }
            else
            {
                TinyTip.Instance().SetTip("当前不能领取，请继续购买！!");
            }
        }
    }

    public static void OnBuyBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        if (IsActivityOver())
        {
            TinyTip.Instance().SetTip("活动已结束!");
            return;
        }

        if (IsActivityFinished())
        {
            TinyTip.Instance().SetTip("活动已完成!");
            return;
        }
        // Uses the same integer cost formula as CanBuyBtnActive, so the button colour and this
        // check agree.
        if (DiscountInfo.GetPrice(buyDay) * discount / 10 >
            Sword.Singleton<Sword.RoleModel>.Instance.RoleInfo.Gold)
        {
            TinyTip.Instance().SetTip("您的军费不够，请充值！!");
            return;
        }

        if (CanBuyGoods())
        {
            BuyGoods();
        }
        else
        {
            TinyTip.Instance().SetTip("您今天已经购买了特购礼包，请明天再来！!");
        }
    }

#endregion
}
