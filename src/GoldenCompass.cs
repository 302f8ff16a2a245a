/*
 * Drives the golden compass panel from cached static state. AnalyzeGoldenCompassS2CData parses
 * server data into the costs, the free count and the last rewards, and the extra-activity bean
 * arrives separately; both redraw only while the panel exists. Open builds the panel when rootTr
 * is unset and refreshes it. The buy buttons check gold and send an RPC, and the answer comes back
 * through the parse method, which shows the rewards. Close destroys the panel and restores the
 * main info view; Clear also forgets the extra bean and the rewards.
 */
using System;
using System.Collections.Generic;
using Sword;
using UnityEngine;

/// <summary>
/// The golden compass activity: one draw (1069) or ten draws (1082) for gold, the first draws of
/// a day free. Its state and the rewards of the last draw arrive as activity data; the extra
/// activity adds a super reward shown on the panel.
/// </summary>
public class GoldenCompass
{
    public static int ID = (int)LoginActivity.ActivityID.GoldenCompass;
    public static int ExtraID = (int)LoginActivity.ActivityID.ExtraGoldCompass;

    static Transform rootTr;
    static int cost;
    static int tenCost;
    static int freeCount;
    static List<object> lastRewards = new List<object>();
    static LoginActivityBean extraBean;

    /// <summary>
    /// Keys: cost, ten_cost, free_cnt and rewards (reward ids of the last draw).
    /// </summary>
    public static void AnalyzeGoldenCompassS2CData(Dictionary<string, object> data)
    {
        // Null or empty data leaves the previous costs and rewards in place; any other payload
        // must carry all four keys, or the dictionary indexer throws.
        if (data == null || data.Count == 0)
        {
            return;
        }
        cost = Convert.ToInt32(data["cost"]);
        tenCost = Convert.ToInt32(data["ten_cost"]);
        freeCount = Convert.ToInt32(data["free_cnt"]);
        lastRewards = (List<object>)data["rewards"];
        // When the panel is closed the values are only stored; Open redraws from them later, but
        // the rewards of that draw are never shown.
        if (rootTr)
        {
            Refresh();
            ShowRewards();
        }
    }

    public static void AnalyzeGoldenCompassExtraReward(LoginActivityBean bean)
    {
        extraBean = bean;
        // Refresh returns at once while the panel is closed, so the bean waits for the next Open.
        Refresh();
    }

    public static void Open()
    {
        AudioManager.PlaySecondLevelBtnAudio();
        if (!rootTr)
        {
            rootTr = UIManager.InstantiateToParent("UI/GoldenCompass/" + UIGoldenCompass.NAME_GOLDENCOMPASS_PANEL,
                UIGoldenCompass.ROOT_GOLDENCOMPASS_PATH, UIGoldenCompass.NAME_GOLDENCOMPASS_PANEL);
            UIEventManager.RegisterClickEvent(UIGoldenCompass.PATN_GOLDENCOMPASS_BUYTEN_CLOSESHOW, OnCloseBuyTenShow);
        }
        rootTr.gameObject.SetActive(true);
        // Reopening always starts with the ten-draw result list hidden.
        rootTr.Find(UIGoldenCompass.NAME_GOLDENCOMPASS_BUYTEN_SHOW).gameObject.SetActive(false);
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
        Refresh();
    }

    static void Refresh()
    {
        if (!rootTr)
        {
            return;
        }
        // With freeCount 2 and cost 50 the label reads 免费; once freeCount reaches 0 it reads 50.
        rootTr.Find(UIGoldenCompass.NAME_GOLDENCOMPASS_BUYCOST).GetComponent<UILabel>().text = freeCount > 0 ? "免费" : cost.ToString();
        rootTr.Find(UIGoldenCompass.NAME_GOLDENCOMPASS_BUYWAY).GetComponent<UILabel>().text = string.Format("十连抽：{0}", tenCost);
        bool showSuper = extraBean != null && extraBean.isCanOpen();
        Transform superTr = rootTr.Find(UIGoldenCompass.NAME_GOLDENCOMPASS_SUPERREWARD);
        superTr.gameObject.SetActive(showSuper);
        if (showSuper)
        {
            superTr.GetComponent<UILabel>().text = extraBean.desc;
        }
    }

    /// <summary>
    /// One reward is shown as a tip, more in the ten-draw list.
    /// </summary>
    static void ShowRewards()
    {
        List<string> names = new List<string>();
        foreach (object rewardId in lastRewards)
        {
            foreach (RewardUIInfo reward in RewardInfo.GetRewardUIInfo(Convert.ToInt32(rewardId)))
            {
                names.Add(string.Format("{0}x{1}", reward.assetName, reward.amount));
            }
        }
        // The branch counts reward ids, not names: one id that expands to several assets still
        // goes to a single tip, and an empty list shows nothing.
        if (lastRewards.Count == 1)
        {
            TinyTip.ShowTips("获得" + string.Join(",", names.ToArray()));
        }
        else if (lastRewards.Count > 1)
        {
            Transform showTr = rootTr.Find(UIGoldenCompass.NAME_GOLDENCOMPASS_BUYTEN_SHOW);
            showTr.gameObject.SetActive(true);
            showTr.Find(UIGoldenCompass.NAME_GOLDENCOMPASS_BUYTEN_LIST).GetComponent<UILabel>().text = string.Join("\n", names.ToArray());
        }
    }

    static bool CanPay(int gold)
    {
        if (gold > Singleton<RoleModel>.Instance.RoleInfo.Gold)
        {
            AlertDialog.ShowLessGold(gold);
            return false;
        }
        return true;
    }

    public static void OnBuyBtClick(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        // The || short-circuits, so a free draw never checks gold or opens the low-gold dialog;
        // freeCount is not lowered here and changes only with the next server data.
        if (freeCount > 0 || CanPay(cost))
        {
            TcpRpc.Call(RpcDispatch.RPC_SERVER_GOLDENCOMPASS, null);
        }
    }

    public static void OnClickBuyTenBtn(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        // Free draws never apply to the ten-draw, which always needs tenCost gold.
        if (CanPay(tenCost))
        {
            TcpRpc.Call(RpcDispatch.RPC_SERVER_GOLDENCOMPASS_BUY_TEN, null);
        }
    }

    static void OnCloseBuyTenShow(object args)
    {
        rootTr.Find(UIGoldenCompass.NAME_GOLDENCOMPASS_BUYTEN_SHOW).gameObject.SetActive(false);
    }

    public static void OnCloseBtClick(UIEventSender evtSender)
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
        rootTr = null;
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
    }

    public static void Clear()
    {
        UIManager.DestoryUI(rootTr);
        rootTr = null;
        extraBean = null;
        lastRewards = new List<object>();
    }
}
