/*
 * Static controller for one activity panel. AnalyzeMassage stores the latest activity data and
 * refreshes the panel if it is open. Open builds the panel and wires its three buttons. The buy
 * and reset buttons only send server calls, whose effect comes back through a later
 * AnalyzeMassage. All state is static, and a non-null rootTr is what marks the panel as open;
 * Refresh and RefreshGoldShow do nothing without it.
 */
using System;
using System.Collections.Generic;
using Sword;
using UnityEngine;

/// <summary>
/// The "plane of money" activity (id 21): the player buys plots for gold (1085) and, when the buy
/// count is used up, resets it (1086). Its state arrives as activity data.
/// </summary>
public class PlaneOfMoney
{
    const string PANEL_NAME = "PlaneOfMoneyPanel";
    const string ROOT_PATH = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel";
    const string PANEL_PATH = ROOT_PATH + "/" + PANEL_NAME;

    static Transform rootTr;
    static LoginActivityBean bean;
    static int count;
    static int cost;
    static int rewardId;

    /// <summary>
    /// Data keys: count (plots left to buy), cost (gold per plot), reward_id (reward of the last
    /// plot, 0 for none).
    /// </summary>
    public static void AnalyzeMassage(LoginActivityBean activityBean)
    {
        bean = activityBean;
        // Empty or missing data still replaces bean, but keeps the previous count, cost and reward
        // id and skips the refresh.
        if (bean.data == null || bean.data.Count == 0)
        {
            return;
        }
        count = Convert.ToInt32(bean.data["count"]);
        cost = Convert.ToInt32(bean.data["cost"]);
        int newRewardId = Convert.ToInt32(bean.data["reward_id"]);
        // Reward tips appear only while the panel is open and only when the reward id changed. The
        // same reward arriving twice, or data arriving while the panel is closed, shows nothing,
        // yet the id is recorded either way.
        if (rootTr && newRewardId != 0 && newRewardId != rewardId)
        {
            foreach (RewardUIInfo reward in RewardInfo.GetRewardUIInfo(newRewardId))
            {
                TinyTip.ShowTips(string.Format("获得{0}x{1}", reward.assetName, reward.amount));
            }
        }
        rewardId = newRewardId;
        Refresh();
    }

    public static void Open()
    {
        if (bean == null || !bean.isCanOpen(true))
        {
            return;
        }
        AudioManager.PlaySecondLevelBtnAudio();
        rootTr = UIManager.GetOrCreateUI(ROOT_PATH, PANEL_NAME, "UI/PlaneOfMoney/" + PANEL_NAME);
        UIEventManager.RegisterClickEvent(PANEL_PATH + "/BuyBtn", OnBuyBtnClicked);
        UIEventManager.RegisterClickEvent(PANEL_PATH + "/ResetBtn", OnResetBtnClicked);
        UIEventManager.RegisterClickEvent(PANEL_PATH + "/CloseBtn", OnCloseBtnClicked);
        // The main info view is closed while this panel is up and reopened by Close.
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
        Refresh();
    }

    static void Refresh()
    {
        if (!rootTr)
        {
            return;
        }
        rootTr.Find("Desc").GetComponent<UILabel>().text = bean.desc;
        rootTr.Find("Count").GetComponent<UILabel>().text = string.Format("剩余次数：{0}", count);
        rootTr.Find("Cost").GetComponent<UILabel>().text = cost.ToString();
        // Exactly one of the two buttons shows: buy while count is above 0, reset at 0 or below.
        rootTr.Find("BuyBtn").gameObject.SetActive(count > 0);
        rootTr.Find("ResetBtn").gameObject.SetActive(count <= 0);
        RefreshGoldShow();
    }

    /// <summary>
    /// Shows the player's gold on the open panel; the HUD calls it when resources change.
    /// </summary>
    public static void RefreshGoldShow()
    {
        if (!rootTr)
        {
            return;
        }
        rootTr.Find("Gold/Num").GetComponent<UILabel>().text = UtilMath.FormatDouHao(Singleton<RoleModel>.Instance.RoleInfo.Gold);
    }

    static void OnBuyBtnClicked(object args)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        // The gold check is local: the buy request is sent only when the player's current gold
        // covers the cost.
        if (cost > Singleton<RoleModel>.Instance.RoleInfo.Gold)
        {
            AlertDialog.ShowLessGold(cost);
            return;
        }
        TcpRpc.Call(RpcDispatch.RPC_SERVER_PLANE_OF_MONEY_BUY, null);
    }

    static void OnResetBtnClicked(object args)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        TcpRpc.Call(RpcDispatch.RPC_SERVER_PLANE_OF_MONEY_REWARD_SUCCESS, null);
    }

    static void OnCloseBtnClicked(object args)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        Close();
    }

    public static void Close()
    {
        if (!rootTr)
        {
            return;
        }
        UIManager.DestoryUI(rootTr);
        // Clearing rootTr marks the panel closed, so later data updates skip UI work and reward
        // tips.
        rootTr = null;
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
    }
}
