using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game notices. After login the notices are requested (1047); the reply (1011) opens the notice
/// panel the first time in a session, and the login reward waits until it is closed.
/// </summary>
public class Notice
{
    const string PREFAB_PATH = "UI/Panels/NoticePanel";

    static Transform rootTr;
    /// <summary>
    /// Times the panel opened by itself since login; cleared when the account changes.
    /// </summary>
    static int openCount;
    static List<string> titles = new List<string>();
    static List<string> contents = new List<string>();

    public static void RequestNoticeData()
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_NOTICE_INFO, null);
    }

    /// <summary>
    /// Expects a list whose first element is the list of notices, each a map with "title" and
    /// "content".
    /// </summary>
    public static void ReceiveNoticeData(object json)
    {
        List<object> result = (List<object>)json;
        titles.Clear();
        contents.Clear();
        foreach (Dictionary<string, object> notice in (List<object>)result[0])
        {
            titles.Add(notice["title"].ToString());
            contents.Add(notice["content"].ToString());
        }
        if (titles.Count > 0 && openCount == 0)
        {
            openCount++;
            Open();
        }
    }

    public static void Open()
    {
        if (!rootTr)
        {
            rootTr = UIManager.InstantiateToAnyParent(PREFAB_PATH, UINotice.ROOT_NOTICE_PATH, UINotice.NAME_NOTICE_PANEL);
        }
        rootTr.gameObject.SetActive(true);
        rootTr.Find("Title").GetComponent<UILabel>().text = titles.Count > 0 ? titles[0] : string.Empty;
        string content = string.Empty;
        for (int i = 0; i < contents.Count; i++)
        {
            // Every notice after the first starts with its own title.
            content += i == 0 ? contents[i] : string.Format("\n\n[FFFF00]{0}[-]\n{1}", titles[i], contents[i]);
        }
        rootTr.Find("Content").GetComponent<UILabel>().text = content;
    }

    public static void Close()
    {
        UIManager.DestoryUI(rootTr);
        rootTr = null;
    }

    /// <summary>
    /// True while no notice panel is showing, so other login pop-ups may open.
    /// </summary>
    public static bool CanOpen()
    {
        return rootTr == null;
    }

    public static void ClearOpenCount()
    {
        openCount = 0;
    }

    public static void OnCloseBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        Close();
        LoginReward.FirstLoginOpenNotice();
    }
}
