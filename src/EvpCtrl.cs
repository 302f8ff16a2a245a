using System;
using System.Collections.Generic;
using Sword;
using UnityEngine;

/// <summary>
/// The wave-defence event window. It shows the next stage and the event countdown, starts the
/// stage's fight (12), resets the progress (1054) and shows the ranking (1053) once the event is
/// in its ranking phase. The server answers with the progress (1043) and the ranking (1044).
/// </summary>
public class EvpCtrl
{
    public const string PANEL_NAME = "EvpPanel";
    const string ROOT_PATH = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel";
    const string PANEL_PATH = ROOT_PATH + "/" + PANEL_NAME;

    /// <summary>
    /// Called with false when the window opens and with true when the player closes it, to hide
    /// and show the screen behind it.
    /// </summary>
    public delegate void EvpActiveDelegate(bool active);

    /// <summary>
    /// Repairs bought so far (from the server); each costs 100 more than the last.
    /// </summary>
    public static int buy_fix_cnt = 0;

    static int curEvpId = 1;
    static List<object> ranking = new List<object>();
    static Transform rootTr;
    static EvpActiveDelegate activeDelegate;

    /// <summary>
    /// Run on every entry into the city: the progress is asked for again.
    /// </summary>
    public static void Init()
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_EVP_INFO, null);
    }

    public static void EvpMainMenuActive(bool active)
    {
        if (active)
            Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
        else
            Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
    }

    public static void IntoEvpWnd(EvpActiveDelegate onActive)
    {
        if (EvpLimit.Instance == null || EvpLimit.Instance.Status == EvpStatus.Disabled)
        {
            TinyTip.ShowTips("活动未开启");
            return;
        }
        activeDelegate = onActive;
        rootTr = UIManager.GetOrCreateUI(ROOT_PATH, PANEL_NAME, "UI/Panels/Evp/" + PANEL_NAME);
        UIEventManager.RegisterClickEvent(PANEL_PATH + "/StartBtn", OnStartBtnClicked);
        UIEventManager.RegisterClickEvent(PANEL_PATH + "/ResetBtn", OnResetBtnClicked);
        UIEventManager.RegisterClickEvent(PANEL_PATH + "/CloseBtn", OnCloseBtnClicked);
        if (activeDelegate != null)
            activeDelegate(false);

        TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_EVP_INFO, null);
        if (EvpLimit.Instance.Status == EvpStatus.ShowingRank)
            TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_EVP_RANKING, null);
        Refresh();
    }

    static void Refresh()
    {
        if (!rootTr)
            return;
        bool fighting = EvpLimit.Instance != null && EvpLimit.Instance.Status == EvpStatus.Enabled;
        bool cleared = curEvpId > EvpBaseInfo.GetCount();
        rootTr.Find("Stage").GetComponent<UILabel>().text = cleared ? "所有关卡已通关" : string.Format("第{0}关", curEvpId);
        rootTr.Find("StartBtn").gameObject.SetActive(fighting && !cleared);
        rootTr.Find("ResetBtn").gameObject.SetActive(fighting && curEvpId > 1);

        string text = string.Empty;
        for (int i = 0; i < ranking.Count; i++)
        {
            // Each entry is [nickname, best stage].
            List<object> entry = (List<object>)ranking[i];
            text += string.Format("{0}. {1}  第{2}关\n", i + 1, entry[0], entry[1]);
        }
        rootTr.Find("RankList").GetComponent<UILabel>().text = text;
        EvpFightUI.UpdateCountdown();
    }

    /// <summary>
    /// Expects [next stage id, repairs bought].
    /// </summary>
    public static void ClientGetEvpInfo(object json)
    {
        List<object> data = (List<object>)json;
        curEvpId = Convert.ToInt32(data[0]);
        buy_fix_cnt = Convert.ToInt32(data[1]);
        Refresh();
    }

    /// <summary>
    /// Expects a list whose first element is the ranking, each entry [nickname, best stage].
    /// </summary>
    public static void ClientGetEvpRanking(object json)
    {
        ranking = (List<object>)((List<object>)json)[0];
        Refresh();
    }

    static void OnStartBtnClicked(object args)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        FightCtrl.IntoEvp(curEvpId);
    }

    static void OnResetBtnClicked(object args)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        TcpRpc.Call(RpcDispatch.RPC_SERVER_RESET_EVP, null);
    }

    static void OnCloseBtnClicked(object args)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        EvpActiveDelegate onActive = activeDelegate;
        Clear();
        if (onActive != null)
            onActive(true);
    }

    /// <summary>
    /// Removes the window without calling the delegate (a fight or the city reload follows).
    /// </summary>
    public static void Clear()
    {
        UIManager.DestoryUI(rootTr);
        rootTr = null;
        activeDelegate = null;
    }

    public static void ClearUserData()
    {
        curEvpId = 1;
        buy_fix_cnt = 0;
        ranking.Clear();
    }
}
