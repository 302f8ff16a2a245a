/*
 * Runs the in-game chat window as one static instance. Init instantiates the chat prefab under the
 * stretch panel and attaches this component, and its Awake hides every channel and selects the
 * world channel. Server pushes arrive through OnReceiveMessage and OnReceiveChatShortCut. These
 * format NGUI colour markup, append lines to the matching channel's RichText via AddMsg, and push
 * a summary to MainInfo; anything MainInfo refuses is buffered in chatList and labaList until
 * ShowMessage. Outgoing text flows from OnSubmitBtnClicked through SendMsg to one TcpRpc call per
 * channel, and speaker messages are gated by a gold price and a confirmation dialog. Closing fades
 * the window out and Clear then destroys it, so Init must run again before the next open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sword;

/// <summary>
/// Every UI element is found by an absolute path under
/// "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat", which is the name Init gives the instantiated
/// prefab. Renaming that object or moving the prefab breaks every lookup. State lives in static
/// fields, so only one chat window exists at a time.
/// </summary>
public class Chat : MonoBehaviour
{
    /// <summary>
    /// Animated show and hide. Showing closes the main info view and building menu, activates the
    /// window, and fades the Middle panel from alpha 0 to 1 over 0.25 s. Hiding starts a 0.25 s
    /// fade to 0 at once. After the same 0.25 s, DelaySetActive deactivates and destroys the
    /// window, so the fade can finish before destruction.
    /// </summary>
    public void SetDynamicVisible(bool visible)
    {
        if (visible)
        {
            Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
            Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.BuildingMenu);
        }

        if (visible)
        {
            Active(true);
            ((UIPanel)UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle").gameObject.GetComponent<UIPanel>()).alpha = 0f;
            TweenAlpha.Begin(UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle").gameObject, 0.25f, 1f);

            AudioManager.PlayOnce("m165");

            // Re-applies the stored channel so the visible list, button icons and input box match
            // curchannel. After a fresh Init this is the world channel set in Awake.
            ChangeChatChannel(curchannel);

            // The close button collider is enabled only while the window is shown. On hide it is
            // disabled at once, so presses during the fade can't call OnCloseBtnClicked again.
            myui.transform.Find ("Middle/CloseBtn").gameObject.GetComponent<BoxCollider> ().enabled = true;
        }
        else
        {
            AudioManager.PlayOnce("m167");

            // DelaySetActive destroys the window through Clear. From then on the static instance
            // is null and incoming messages are dropped until Init runs again.
            TimeManager.RunAfterTime(0.25f, DelaySetActive, null);

            TimeManager.RunAfterTime (0.0f, DelayHideMainWidget, null);

            myui.transform.Find ("Middle/CloseBtn").gameObject.GetComponent<BoxCollider> ().enabled = false;
        }
        // Every FightChooseEffect under the window is told the new visibility, so its own delayed
        // show or hide follows the panel.
        FightChooseEffect[] list = myui.GetComponentsInChildren<FightChooseEffect>();

        foreach (FightChooseEffect item in list)
        {
            item.DelayShow(visible);
        }
    }

    /// <summary>
    /// Instant variant with no fade or sound. It toggles the window directly and swaps the main
    /// info view the other way: main info closes when chat is shown and reopens when chat is
    /// hidden. Unlike the hide path of SetDynamicVisible, it doesn't destroy the window.
    /// </summary>
    public void SetVisible(bool visible)
    {
        Active(visible);

        
        if (visible)
        {
            Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
        }
        else
        {
            Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
        }
        
    }

    /// <summary>
    /// Tears the window down through UIManager and resets the static references, so Instance
    /// returns null and a later Init builds a new window. The channel lists are deactivated after
    /// the destruction request; each channel helper logs a warning and returns if its transform
    /// lookup yields nothing.
    /// </summary>
    public void Destroy()
    {
        CloseCallBack = null;
        UIManager.DestoryUI(myui.transform);
        ActiveAllChatChannel(false);
        instance = null;
        myui = null;
    }

    /// <summary>
    /// Deactivating also drops CloseCallBack, so a callback registered for this opening can't fire
    /// on a later close.
    /// </summary>
    public void Active(bool active)
    {
        myui.SetActive(active);
        if (!active)
        {
            CloseCallBack = null;
        }
    }

    /// <summary>
    /// Appends one formatted line to a channel's list. channel must be one of the four string keys,
    /// not the numeric server channel. An empty channel or message, an unknown key, or a missing
    /// RichText makes it return without adding anything. Example: "HINT" resolves to
    /// SystemScrollParent/Content.
    /// </summary>
    public void AddMsg(string channel, string msg, string time)
    {
        if (channel == string.Empty || msg == string.Empty)
        {
            return;
        }

        RichText channelRichTextContainer = null;

        if (channel == CHAT_CHANNEL_WORLD)
        {
            channelRichTextContainer = ((RichText)UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/ContentLists/WorldScrollParent/Content").GetComponent<RichText>());
        }
        else if (channel == CHAT_CHANNEL_TROOPGROUP)
        {
            channelRichTextContainer = ((RichText)UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/ContentLists/LianmengScrollParent/Content").GetComponent<RichText>());
        }
        else if (channel == CHAT_CHANNEL_LABA)
        {
            channelRichTextContainer = ((RichText)UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/ContentLists/LabaScrollParent/Content").GetComponent<RichText>());
        }
        else if (channel == CHAT_CHANNEL_HINT)
        {
            channelRichTextContainer = ((RichText)UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/ContentLists/SystemScrollParent/Content").GetComponent<RichText>());
        }
        else
        {
            UtilLog.LogWarning("Error - 没有此聊天频道:" + channel);
            return;
        }

        // Unity's bool conversion treats a destroyed component as false, as well as a null one.
        if (!channelRichTextContainer)
        {
            UtilLog.LogWarning("AddMsg() - channelRichTextContainer is null!");
            return;
        }
        channelRichTextContainer.AddText (msg, time);
    }

    /// <summary>
    /// Switches the visible list. All four channels are deactivated first, which also resets every
    /// button icon to the unselected sprite. The chosen channel is then activated along with its
    /// input-box layout. An unknown name leaves every list hidden and logs a warning.
    /// </summary>
    public void ChangeChatChannel(string newChannel)
    {
        if (newChannel == string.Empty)
        {
            return;
        }

        ActiveAllChatChannel(false);

        if (newChannel == CHAT_CHANNEL_WORLD)
        {
            ActiveWorldChannel(true);
        }
        else if (newChannel == CHAT_CHANNEL_TROOPGROUP)
        {
            ActiveTroopGroupChannel(true);
        }
        else if (newChannel == CHAT_CHANNEL_LABA)
        {
            ActiveLabaChannel(true);
        }
        else if (newChannel == CHAT_CHANNEL_HINT)
        {
            ActiveHintChannel(true);
        }
        else
        {
            UtilLog.LogWarning("Error - 没有此聊天频道:" + newChannel);
            return;
        }
        ToggleInputElements(newChannel != CHAT_CHANNEL_HINT);
    }

    public void AddQuanfuLabaMsg(string msg)
    {
    }

    /// <summary>
    /// Sums the troops given to one receiver. giveTroopMap maps a boxed int receiver uid to a
    /// Hashtable of per-sender counts; a missing key yields null from the Hashtable indexer, so the
    /// result is 0. Example: {7: {a: 3, b: 5}} gives 8 for recvUid 7. Keys must be stored as int,
    /// because a long or string key with the same number won't match. Every value must be a boxed
    /// int, or the foreach unboxing throws.
    /// </summary>
    public int GetGiveTroopsCnt(int recvUid)
    {
        Hashtable sndrMap = giveTroopMap[recvUid] as Hashtable;
        if (sndrMap == null)
            return 0;
        int cnt = 0;
        foreach (int itemCnt in sndrMap.Values)
        {
            cnt += itemCnt;
        }
        return cnt;
    }

    public RichText GetTroopGroupChannelRichText()
    {
        return ((RichText)UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/ContentLists/LianmengScrollParent/Content").GetComponent<RichText>());
    }

    /// <summary>
    /// Swaps the troop donation panel and the chat content lists so exactly one of them shows; true
    /// shows the donation panel.
    /// </summary>
    public void GetChatTroopActive(bool active)
    {
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/TroopDonateListPanel").gameObject.SetActive(active);
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/ContentLists").gameObject.SetActive(!active);
    }

    /// <summary>
    /// Sets which receiver the donation list window under the chat root works for.
    /// </summary>
    public void GetChatTroopRecId(int recId)
    {
        Transform transform = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/TroopDonateListPanel");
        DonateTroopListWnd donateWnd = transform.GetComponent<DonateTroopListWnd>();
        donateWnd.recvUid = recId;
    }

    //主菜单点一点的时候关闭聊天输入子窗口
    public void SubMenuClose()
    {
        // Hides the sub menu at once, without the close animation that OnSubMenuBgPress plays.
        // Does nothing if the "more" button's transform is not found.
        Transform subMenu = UIManager.GetUITransform ("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/inputkuang/more");
        if (subMenu == null)
            return;
        subMenu.Find ("SubMenu").gameObject.SetActive (false);
    }
  /////////////////////////////////////////////////////////////////////
    //Private Functions
    /////////////////////////////////////////////////////////////////////

    private void ClearMsgInput()
    {
        // Clears only the input label's displayed text, not UIInput.value, which is what
        // OnSubmitBtnClicked resets after sending.
        Transform inputkuangTf = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/inputkuang");
        if (!inputkuangTf)
        {
            UtilLog.LogWarning("no transform when trying to get /ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/inputkuang");
            return;
        }

        inputkuangTf.GetComponent<UIInput>().label.text = string.Empty;
    }

    /// <summary>
    /// Shows or hides the world list and sets the world button icon. Activating also shows the
    /// input box and the "more" button that opens the invite sub menu; world is the only channel
    /// that shows "more". Deactivating leaves the input box alone, because the channel selected
    /// next sets it.
    /// </summary>
    private void ActiveWorldChannel(bool active)
    {
        Transform worldTf = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/ContentLists/WorldScrollParent");
        if (!worldTf)
        {
            UtilLog.LogWarning("no panel when trying to get /ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/ContentLists/WorldScrollParent");
            return;
        }

        // Comparing with activeInHierarchy skips the SetActive call when the list is already in
        // the wanted state.
        if (worldTf.gameObject.activeInHierarchy != active)
        {
            worldTf.gameObject.SetActive(active);
        }

        Transform worldChannelBtnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/ClassesBtns/WorldBtn");
        SetChannelBtnIcon(worldChannelBtnTr, active, CHANNEL_BTN_ICON_ACTIVE, CHANNEL_BTN_ICON_UNACTIVE);

        if (active)
        {
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/inputkuang").gameObject.SetActive (true);
            //这个more有子菜单
            UIManager.GetUITransform ("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/inputkuang/more").gameObject.SetActive (true);
        }
    }

    /// <summary>
    /// Same pattern as ActiveWorldChannel, plus an UpdateAllPos call on the list's RichText
    /// whenever it becomes active. Alliance chat keeps the input box but hides the "more" button.
    /// </summary>
    private void ActiveTroopGroupChannel(bool active)
    {
        Transform troopCardGroupTf = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/ContentLists/LianmengScrollParent");
        if (!troopCardGroupTf)
        {
            UtilLog.LogWarning("no panel when trying to get /ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/ContentLists/LianmengScrollParent");
            return;
        }

        if (troopCardGroupTf.gameObject.activeInHierarchy != active)
        {
            troopCardGroupTf.gameObject.SetActive(active);
        }

        if (active)
        {
            troopCardGroupTf.Find("Content").GetComponent<RichText>().UpdateAllPos();
        }

        Transform troopCardGroupBtnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/ClassesBtns/LianmengBtn");
        SetChannelBtnIcon(troopCardGroupBtnTr, active, CHANNEL_BTN_ICON_ACTIVE, CHANNEL_BTN_ICON_UNACTIVE);

        // 选中联盟聊天 同世界一样
        if (active)
        {
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/inputkuang").gameObject.SetActive (true);
            UIManager.GetUITransform ("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/inputkuang/more").gameObject.SetActive (false);
        }
    }

    /// <summary>
    /// Same layout as the alliance channel: the input box is shown and "more" is hidden. Text typed
    /// here goes through the gold check and paid confirmation in OnSubmitBtnClicked.
    /// </summary>
    private void ActiveLabaChannel(bool active)
    {
        Transform labaTf = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/ContentLists/LabaScrollParent");
        if (!labaTf)
        {
            UtilLog.LogWarning("no panel when trying to get /ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/ContentLists/LabaScrollParent");
            return;
        }

        if (labaTf.gameObject.activeInHierarchy != active)
        {
            labaTf.gameObject.SetActive(active);
        }

        if (active)
        {
            labaTf.Find("Content").GetComponent<RichText>().UpdateAllPos();
        }

        Transform labaBtnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/ClassesBtns/LabaBtn");
        SetChannelBtnIcon(labaBtnTr, active, CHANNEL_BTN_ICON_ACTIVE, CHANNEL_BTN_ICON_UNACTIVE);

        // 选中喇叭聊天 同世界一样
        if (active)
        {
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/inputkuang").gameObject.SetActive (true);
            UIManager.GetUITransform ("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/inputkuang/more").gameObject.SetActive (false);
        }
    }

    /// <summary>
    /// The system channel is read-only: activating it hides the whole input box.
    /// </summary>
    private void ActiveHintChannel(bool active)
    {
        
        Transform hintTf = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/ContentLists/SystemScrollParent");
        
        if (!hintTf)
        {
            UtilLog.LogWarning("no panel when trying to get /ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/ContentLists/SystemScrollParent");
            return;
        }

        if (hintTf.gameObject.activeInHierarchy != active)
        {
            hintTf.gameObject.SetActive(active);
        }

        if (active)
        {
            hintTf.Find("Content").GetComponent<RichText>().UpdateAllPos();
        }

        Transform hintBtnTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/ClassesBtns/SystemBtn");
        SetChannelBtnIcon(hintBtnTr, active, CHANNEL_BTN_ICON_ACTIVE, CHANNEL_BTN_ICON_UNACTIVE);
        // 选中系统聊天 隐藏输入界面
        if (active)
        {
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/inputkuang").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Calls the four helpers in turn. With false, every list is hidden and every button shows its
    /// unselected icon; ChangeChatChannel passes only false here and then activates a single
    /// channel.
    /// </summary>
    private void ActiveAllChatChannel(bool active)
    {
        ActiveWorldChannel(active);
        ActiveTroopGroupChannel(active);
        ActiveLabaChannel(active);
        ActiveHintChannel(active);
    }

    /// <summary>
    /// Each send packs [network channel constant, text] as the RPC argument list.
    /// </summary>
    private void SendMsgToWorldChannel(string msg)
    {
        List<object> list = new List<object>();

        list.Add(NetMacro.CHAT_CHANNEL_WORLD);
        list.Add(msg);

        TcpRpc.Call(RpcDispatch.RPC_SERVER_SENT_CHAT_MESSAGE, list);
    }

    private void SendMsgToTroopGroupChannel(string msg)
    {
        List<object> list = new List<object>();

        list.Add(NetMacro.CHAT_CHANNEL_ALLIANCE);
        list.Add(msg);

        TcpRpc.Call(RpcDispatch.RPC_SERVER_SENT_CHAT_MESSAGE, list);
    }

    /// <summary>
    /// Gold is checked once more at send time. With less than LABA_MSG_PRICE, an error dialog shows
    /// and no RPC is made.
    /// </summary>
    private void SendMsgToLabaChannel(string msg)
    {
        if (Singleton<RoleModel>.Instance.RoleInfo.Gold < LABA_MSG_PRICE)
        {
            AlertDialog.ShowDialog(OnShowTip, null, "提示", "指挥官元宝不足 无法发送全频道喇叭消息!", new string[]{"确定"}, AlertDialog.Style.Error);
            return;
        }

        List<object> list = new List<object>();

        list.Add(NetMacro.CHAT_CHANNEL_SPEAKER);
        list.Add(msg);

        TcpRpc.Call(RpcDispatch.RPC_SERVER_SENT_CHAT_MESSAGE, list);
    }

    private void SendMsgToHintChannel(string msg)
    {
    }

    /// <summary>
    /// Routes text to the per-channel sender by string key. Empty channel or text is ignored, and
    /// an unknown key only logs a warning.
    /// </summary>
    private void SendMsg(string channel, string msg)
    {
        if (channel == string.Empty || msg == string.Empty)
        {
            return;
        }

        if (channel == CHAT_CHANNEL_WORLD)
        {
            SendMsgToWorldChannel(msg);
        }
        else if (channel == CHAT_CHANNEL_TROOPGROUP)
        {
            SendMsgToTroopGroupChannel(msg);
        }
        else if (channel == CHAT_CHANNEL_LABA)
        {
            SendMsgToLabaChannel(msg);
        }
        else if (channel == CHAT_CHANNEL_HINT)
        {
            SendMsgToHintChannel(msg);
        }
        else
        {
            UtilLog.LogWarning("Error - 没有此聊天频道:" + channel);
            return;
        }
    }

    private static void ToggleInputElements(bool active)
    {
    }

    /// <summary>
    /// Marks a channel button selected or not by swapping the Bg0 sprite and the label colour. A
    /// missing button transform is skipped without a warning.
    /// </summary>
    private static void SetChannelBtnIcon(Transform channelBtnTr, bool active, string activeicon, string unactiveicon)
    {
        if (!channelBtnTr)
        {
            return;
        }

        if (active)
        {
            channelBtnTr.Find("Bg0").GetComponent<UISprite>().spriteName = activeicon;
            channelBtnTr.Find ("Label").GetComponent<UILabel> ().color = new Color (0.592f, 0.984f, 1.0f);
        }
        else
        {
            channelBtnTr.Find("Bg0").GetComponent<UISprite>().spriteName = unactiveicon;
            channelBtnTr.Find ("Label").GetComponent<UILabel> ().color = new Color (0f, 0.9647f, 1.0f);
        }
    }

    /// <summary>
    /// Switches the view, then stores the new key in curchannel. SetDynamicVisible re-applies that
    /// key on the next open, and OnSubmitBtnClicked uses it as the send target. The chat root check
    /// makes this a no-op when the window isn't instantiated.
    /// </summary>
    private void SetChatChannel(string channel)
    {
        if (channel == string.Empty)
        {
            return;
        }

        Transform channelTransform = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat");
        if (!channelTransform)
        {
            UtilLog.LogWarning("no transform when trying to get /ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat");
            return;
        }

        ChangeChatChannel(channel);
        curchannel = channel;
    }

    /// <summary>
    /// Second half of the animated hide, run 0.25 s later by TimeManager. The myui check covers a
    /// window that was already destroyed meanwhile. Otherwise Clear destroys the window and empties
    /// the buffered lines. The main info view is reopened in either case.
    /// </summary>
    private void DelaySetActive(object args)
    {
        if (myui)
        {
            myui.SetActive(false);
            Clear();
        }
        CloseCallBack = null;

        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
    }

    private void DelayHideMainWidget(object args)
    {
        // Fades the Middle panel to alpha 0 over the same 0.25 s that DelaySetActive waits.
        TweenAlpha.Begin(UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle").gameObject, 0.25f, 0f);
    }

    /// <summary>
    /// Null until Init creates the window, and null again after Clear or Destroy, so callers must
    /// check it.
    /// </summary>
    public static Chat Instance()
    {
        return instance;
    }

    ///////////////////////////////////////////////////////////////
    //静态方法以及成员变量
    ///////////////////////////////////////////////////////////////

    private const int MAX_INPUT_CHARS = 60;
    /// <summary>
    /// Gold needed for one speaker message; the same amount is checked before sending an alliance
    /// invite.
    /// </summary>
    private const int LABA_MSG_PRICE = 10;
    /// <summary>
    /// Values are cast straight from the server's integer "type" in OnReceiveChatShortCut, so the
    /// order must stay as it is: 0 is ALLIANCE_INVITE through 4 for FIGHT_SHARE_VIDEO.
    /// </summary>
    private enum ChatFlag
    {
        ALLIANCE_INVITE,
        VISIT_INVITE,
        FIGHTING_INVITE,
        FIGHTING_REPLAY,
        FIGHT_SHARE_VIDEO,
    };
    //文字图标（由于无头像目前设定开榜玩家动态显示粉色 其他显示蓝色 ）每个聊天头tag0 点亮 tag1 熄灭
    private const string CHANNEL_BTN_ICON_ACTIVE = "tag_02";
    private const string CHANNEL_BTN_ICON_UNACTIVE = "tag_01";
    private const string CHANNEL_FBTN_ICON_ACTIVE = "tag_02";
    private const string CHANNEL_FBTN_ICON_UNACTIVE = "tag_01";

    /// <summary>
    /// Single window: Init creates it only while instance is null, and Clear and Destroy reset both
    /// fields.
    /// </summary>
    private static Chat instance;
    private static GameObject myui;
    /// <summary>
    /// Called once by OnCloseBtnClicked. It is cleared on every hide, disable and teardown path, so
    /// it never outlives one opening.
    /// </summary>
    public static EventDelegate.Callback CloseCallBack;

    /// <summary>
    /// Internal string keys for the four channels. The server uses integers instead (0 world, 1
    /// alliance, 2 speaker, 3 system), which OnReceiveMessage and OnReceiveChatShortCut map to
    /// these keys.
    /// </summary>
    private static string CHAT_CHANNEL_WORLD = "WORLD";
    private static string CHAT_CHANNEL_TROOPGROUP = "TROOPGROUP";
    private static string CHAT_CHANNEL_LABA = "LABA";
    private static string CHAT_CHANNEL_HINT = "HINT";
    /// <summary>
    /// Static, so it outlives the window; Awake resets it to the world channel each time a new
    /// window is created.
    /// </summary>
    private static string curchannel = CHAT_CHANNEL_WORLD;

    /// <summary>
    /// Lines MainInfo refused because ShowChat or ShowLaba returned false. They are kept until
    /// ShowMessage replays them or Clear drops them.
    /// </summary>
    private static List<string> chatList = new List<string>();
    private static List<MainInfoLaba.laba> labaList = new List<MainInfoLaba.laba>();
    /// <summary>
    /// Taunts for fighting invites. UnityEngine.Random.Range(int, int) excludes the upper bound, so
    /// indices 0 to 10 can be picked, and repeated lines come up proportionally more often.
    /// </summary>
    private static string[] attackstr = {"星际之中,我排名第二,还有谁敢称第一,不服来试试!",
        "就凭你,也想在我的基地中撒野,不服来试试!",
        "真的勇士,不刷喇叭不喷水,那就战个痛快吧!",
        "就凭你,也想在我的基地中撒野,不服来试试!",
        "少在这里夸口卖萌,战胜我你才有这个资格:",
        "你要是真有实力,就战胜我再说!",
        "只有嘴皮子功夫,不如咱们一战分雌雄!",
        "在我面前,你就是渣渣,不服的来挑战我!",
        "只有嘴皮子功夫,不如咱们一战分雌雄!",
        "在我的星际中,还有你说话的份儿?",
        "我就是这么牛,敢不敢来挑战我?"
    };

    public static Hashtable jieBingMsgTrTable = new Hashtable();
    public static Hashtable recvTroopsTable = new Hashtable();
    /// <summary>
    /// Maps a receiver uid to per-sender troop counts; read by GetGiveTroopsCnt.
    /// </summary>
    public static Hashtable giveTroopMap = new Hashtable();

    /// <summary>
    /// Cooldown for alliance invites, in the units of TimeManager.GetServerTime. Example: a send at
    /// 1000 blocks the next invite at 1030 (30 &lt; 31) and allows it at 1031. Starting from 0 lets
    /// the first invite pass.
    /// </summary>
    private static int allianceRequestThreshold = 31;
    private static int lastAllianceRequestTime = 0;

    /// <summary>
    /// Scratch fields overwritten by every OnReceiveMessage call. OnReceiveChatShortCut declares
    /// locals with the same names and leaves these fields untouched.
    /// </summary>
    private static int channel = 0;
    private static Dictionary<string, object> message = null;
    private static string uid = string.Empty;
    private static string nickname = string.Empty;
    private static string time = string.Empty;
    private static string words = string.Empty;
    private static int inte = 0;
    private static int prio = 0;
    private static int vip = 0;
    private static string maininfochat = string.Empty;
    //完全保护类
    protected Chat()
    {
    }

    /// <summary>
    /// Prefab path that Init hands to UIManager.InstantiateToParent.
    /// </summary>
    public static string CHAT_UI_PATH = "UI/Panels/Chat";

    public static void Init()
    {
        //refrence instance to the final created object
        if (instance == null)
        {
            // The instance is named "Chat" under the stretch panel, which gives every path in this
            // class its root.
            myui = UIManager.InstantiateToParent(CHAT_UI_PATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "Chat").gameObject;

            //attach an script on it
            if (!myui.GetComponent<Chat>())
                instance = myui.AddComponent<Chat>();
        }
    }

    /// <summary>
    /// Sets up a new window: all lists hidden, the world channel selected and stored in curchannel,
    /// the window inactive. onChange is bound by method name, so renaming OnChatChange breaks the
    /// length limit without any compile error.
    /// </summary>
    private void Awake()
    {
        ActiveAllChatChannel(false);

        SetChatChannel(CHAT_CHANNEL_WORLD);
        Active(false);

        myui.transform.Find("Middle/inputkuang").gameObject.GetComponent<UIInput>().onChange.Add(new EventDelegate(this, "OnChatChange"));
    }

    private void Start()
    {
    }

    /// <summary>
    /// Runs on every change to the input. When UtilString.GetTextLength reports more than
    /// MAX_INPUT_CHARS, a tip shows and the last character is removed and written back, undoing the
    /// keystroke that crossed the limit.
    /// </summary>
    private void OnChatChange()
    {
        Transform channelTransform = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/inputkuang");

        string value = channelTransform.GetComponent<UIInput>().value;
        if (UtilString.GetTextLength(value) > MAX_INPUT_CHARS)
        {
            TinyTip.Instance().SetTip(string.Format("最多只能输入{0:d}个中文字符", 30));
            value = value.Substring(0, value.Length - 1);

            channelTransform.GetComponent<UIInput>().value = value;
        }
    }

    /////////////////////////////////////////////////////////////////
    //UI事件api
    /////////////////////////////////////////////////////////////////

    //back button listener
    public static void OnCloseBtnClicked(UIEventSender evtSender)
    {     
        // Requires Init to have run, since instance is dereferenced without a check.
        instance.SetDynamicVisible(false);

        AudioManager.PlaySecondLevelBtnAudio();

        // The callback is still set at this point, because the hide's DelaySetActive, which clears
        // it, runs 0.25 s later.
        if (CloseCallBack != null)
        {
            CloseCallBack();
        }
        CloseCallBack = null;
    }

    public static void OnLabaBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        instance.SetChatChannel(CHAT_CHANNEL_LABA);
    }

    public static void OnLianmengBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        // A LeagueId of -1 is treated as not being in an alliance: a tip shows and the channel
        // stays unchanged.
        if(Singleton<UserData>.Instance.LeagueId == -1)
        {
            TinyTip.Instance().SetTip("指挥官还未加入联盟!");
            return;
        }
        instance.SetChatChannel(CHAT_CHANNEL_TROOPGROUP);
    }

    public static void OnSystemBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        instance.SetChatChannel(CHAT_CHANNEL_HINT);
    }

    public static void OnWorldBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        instance.SetChatChannel(CHAT_CHANNEL_WORLD);
    }

    public static void OnInputClick(UIEventSender evtSender)
    {
    }

    public static void OnInputMore(UIEventSender evtSender) {
        // Toggles the invite sub menu. When it is hidden, it is activated, the open animation
        // plays at double speed and the press handlers are assigned; using assignment rather than
        // += keeps one handler per button across reopenings. When it is shown, the close animation
        // plays only if no animation is running, so a click mid-animation is ignored.
        Transform subMenu = UIManager.GetUITransform ("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/inputkuang/more");
        if (subMenu == null)
            return;
        // 设置该透明图层处于开启状态，点击背景setclose
        if (!subMenu.Find ("SubMenu").gameObject.activeSelf) {

            subMenu.Find ("SubMenu").gameObject.SetActive (true);
            subMenu.Find("SubMenu").gameObject.animation["chatsubmenuopen"].speed = 2.0f;//子菜单打开的动画和菜单收起的动画
            subMenu.Find("SubMenu").gameObject.animation.Play("chatsubmenuopen");
            UIEventListener.Get(subMenu.Find("SubMenu/Bg").gameObject).onPress = OnSubMenuBgPress;
            UIEventListener.Get(subMenu.Find("SubMenu/Btn/FightBtn").gameObject).onPress = OnSubMenuFightBtnBgPress;
            UIEventListener.Get(subMenu.Find("SubMenu/Btn/VisitBtn").gameObject).onPress = OnSubMenuVisitBtnBgPress;
            UIEventListener.Get(subMenu.Find("SubMenu/Btn/LianmengBtn").gameObject).onPress = OnSubMenuLianmengBtnBgPress;
        } else {
            if(!subMenu.Find("SubMenu").gameObject.animation.isPlaying){//只有动画停歇的时候才播放关闭动画，避免状态混乱
                subMenu.Find("SubMenu").gameObject.animation["chatsubmenuclose"].speed = 2.0f;
                subMenu.Find("SubMenu").gameObject.animation.Play("chatsubmenuclose");
            }
        }
    }

    //点击窗口中其他部分的时候关闭聊天输入窗口
    public static void OnSubMenuBgPress(GameObject obj, bool state) {
        // state is true on press down. The close animation restarts here even if one is already
        // playing, unlike in OnInputMore.
        if (state) {
            Transform subMenu = UIManager.GetUITransform ("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/inputkuang/more");
            if (subMenu) {
                subMenu.Find("SubMenu").gameObject.animation["chatsubmenuclose"].speed = 2.0f;
                subMenu.Find("SubMenu").gameObject.animation.Play("chatsubmenuclose");
            }
        }
    }

    public static void OnSubMenuFightBtnBgPress(GameObject obj, bool state) {
        // Acts on press down only: runs the invite action, then closes the menu. Null is passed
        // because these handlers don't use their arguments.
        if (!state)
            return;
        OnFightClicked (null);
        OnSubMenuBgPress (null, true);
    }
    
    public static void OnSubMenuVisitBtnBgPress(GameObject obj, bool state) {
        if (!state)
            return;
        OnVisitClicked (null);
        OnSubMenuBgPress (null, true);
    }
    
    public static void OnSubMenuLianmengBtnBgPress(GameObject obj, bool state) {
        if (!state)
            return;
        OnAllianceClicked (null);
        OnSubMenuBgPress (null, true);
    }
    public static void OnSubmitBtnClicked(UIEventSender evtSender)
    {
        // Reads the label text rather than UIInput.value, then trims it and strips NGUI markup
        // before validating. An empty result or the fixed prompt string counts as no input.
        // Speaker text is not sent here: after a gold check it goes to a paid confirmation dialog,
        // and OnSendLabaMsg sends it. Other channels send at once, and the input is cleared in
        // both cases.
        AudioManager.PlaySecondLevelBtnAudio();

        Transform channelTransform = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat/Middle/inputkuang");
        if (!channelTransform)
        {
            UtilLog.LogWarning("no transform when trying to get inputkuang");
            return;
        }

        string inputText = channelTransform.GetComponent<UIInput>().label.text;
        inputText = inputText.Trim();
        inputText = NGUIText.StripSymbols(inputText);

        //两条MRF文本也会判定为空，因为回车会被ngui过滤掉
        if (inputText == string.Empty || inputText == "在此输入聊天文字")
        {
            TinyTip.Instance().SetTip("输入不能为空!");
            return;
        }

        inputText = NGUIText.StripSymbols(inputText);
        if (UtilString.GetTextLength(inputText) > MAX_INPUT_CHARS)
        {
            AlertDialog.ShowDialog(OnShowTip, null, "提示", string.Format("最多只能输入{0:d}个中文字符", 30), new string[] {"确定"}, AlertDialog.Style.Error);
            return;
        }

        // curchannel decides the target, so the message goes to the channel last chosen through
        // SetChatChannel.
        string channel = curchannel;

        if (channel == CHAT_CHANNEL_LABA)
        {
            if (Singleton<RoleModel>.Instance.RoleInfo.Gold < LABA_MSG_PRICE)
            {
                AlertDialog.ShowDialog(GoToCashShop, null, "军费不足!", string.Empty, new string[]{ "去充值", "取消" }, AlertDialog.Style.Welcome);
                return;
            }

            // The text travels to OnSendLabaMsg as element 0 of this ArrayList.
            ArrayList args = new ArrayList();
            args.Add(inputText);

            string productType = UtilString.FormatGreen(string.Empty + LABA_MSG_PRICE);
            string productInfo = string.Format("使用{0}军费发送喇叭？", productType);
            AlertDialog.ShowDialog(OnSendLabaMsg, args, "提示", productInfo, new string[] { "确定", "取消" }, AlertDialog.Style.Pay);
        }
        else
        {
            instance.SendMsg(channel, inputText);
        }

        channelTransform.GetComponent<UIInput>().value = string.Empty;
    }

    public static void OnSendMessageResult(object json)
    {
        // The reply payload is a list whose first element is the result code. Success returns
        // silently, the rate-limit and resource-shortage codes show dialogs, and other errors are
        // only logged.
        List<object> data = (List<object>)json;

        int resultCode = Convert.ToInt32(data[0]);

        if (resultCode == NetMacro.CHAT_RESULT_OK)
        {
            return;
        }

        if (resultCode == NetMacro.CHAT_RESULT_UNKNOWN)
        {
            UtilLog.LogWarning("Error - 聊天未知错误:");
        }
        else if (resultCode == NetMacro.CHAT_RESULT_UNKNOWN_CHANNEL)
        {
            UtilLog.LogWarning("Error - 错误的频道:");
        }
        else if (resultCode == NetMacro.CHAT_RESULT_TOO_LONG)
        {
            UtilLog.LogWarning("Error - 文字太长:");
        }
        else if (resultCode == NetMacro.CHAT_RESULT_TIME_LIMIT)
        {
            UtilLog.LogWarning("Error - 发言时间间隔过短 :");
            AlertDialog.ShowDialog(OnShowTip, null, "提示", "指挥官刚刚向星际传达过命令 请稍等20秒再发送命令吧", new string[]{"确定"}, AlertDialog.Style.Error);
        }
        else if (resultCode == NetMacro.CHAT_RESULT_RESOURCE_LACK)
        {
            UtilLog.LogWarning("Error - 资源不够 :");
            AlertDialog.ShowDialog(GoToCashShop, null, "军费不足!", string.Empty, new string[]{ "去充值", "取消" }, AlertDialog.Style.Welcome);
        }
    }

    private static void GoToCashShop(bool isSure, object args)
    {
        // Acts only on the confirm button. The chat window is destroyed through Clear before the
        // VIP view opens.
        if(!isSure)
        {
            return;
        }

        AudioManager.PlaySecondLevelBtnAudio();
        Clear();
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.VipCtrl);
    }

    public static void OnReceiveMessage(object json)
    {
        // Handles a pushed chat line. The payload is [channel int, dict], with "uid", "nickname",
        // "time", "words", "inte" and "prio" required and "vip" optional (0 when absent). With no
        // window the line is dropped, not buffered. Each line goes to its channel list and, as a
        // summary, to MainInfo; speaker lines also become a ticker entry.
        if (instance == null)
        {
            return;
        }

        if (!instance)
        {
            Chat.Instance();
        }

        List<object> data = (List<object>)json;

        channel = Convert.ToInt32(data[0]);
        message = (Dictionary<string, object>)data[1];

        uid = (string)message["uid"];
        nickname = (string)message["nickname"];
        time = (string)message["time"];
        words = (string)message["words"];
        inte = Convert.ToInt32(message["inte"]);
        prio = Convert.ToInt32(message["prio"]);
        vip = message.ContainsKey("vip") ? Convert.ToInt32(message["vip"]) : 0;

        string channelString = string.Empty;

        string colour = GetMsgColour(channel, uid);
        // The user's own lines show a fixed label in place of the nickname.
        nickname = GetMsgNickName(uid, nickname);

        switch (channel)
        {
            case 0:
                {
                    channelString = CHAT_CHANNEL_WORLD;
                    if (vip > 0)
                    {
                        // Example: vip 3, nickname "A", words "hi" gives "[FFD200]A[-] #<VIP;3>#
                        // [FFD200]：[-][51A3FF]hi[-]". Here [RRGGBB]…[-] is NGUI colour markup and
                        // #<…># is RichText markup.
                        instance.AddMsg(channelString, string.Format("[{0}]{1}[-] #<VIP;{2}># [{0}]：[-][51A3FF]{3}[-]", colour, nickname, vip.ToString(), words), time);
                    }
                    else
                    {
                        instance.AddMsg(channelString, string.Format("[{0}]{1}[-] [{0}]：[-][51A3FF]{2}[-]", colour, nickname, words), time);
                    }

                    // The MainInfo copy uses GetRealContent(words) instead of the raw words.
                    maininfochat = string.Format("[{0}]{1}:[-]{2}", colour, nickname, RichTextItem.GetRealContent(words));
                    if (!MainInfo.ShowChat(maininfochat))
                        chatList.Add(maininfochat);

                    break;
                }
            case 1:
                {
                    channelString = CHAT_CHANNEL_TROOPGROUP;
                    instance.AddMsg(channelString, string.Format("[{0}]{1} ：[-][51A3FF]{2}[-]", colour, nickname, words), time);

                    maininfochat = string.Format("[{0}]{1}：[-][51A3FF]{2}[-]", colour, nickname, RichTextItem.GetRealContent(words));
                    if (!MainInfo.ShowChat(maininfochat))
                        chatList.Add(maininfochat);

                    break;
                }
            case 2:
                {
                    channelString = CHAT_CHANNEL_LABA;
                    if (vip > 0)
                    {
                        instance.AddMsg(channelString, string.Format("[{0}]{1}[-] #<VIP;{2}># [{0}]：[-][51A3FF]{3}[-]", colour, nickname, vip.ToString(), words), time);
                    }
                    else
                    {
                        instance.AddMsg(channelString, string.Format("[{0}]{1}[-] [{0}]：[-][51A3FF]{2}[-]", colour, nickname, words), time);
                    }

                    maininfochat = string.Format("[{0}]{1}：[-][51A3FF]{2}[-]", colour, nickname, RichTextItem.GetRealContent(words));
                    if (!MainInfo.ShowChat(maininfochat))
                        chatList.Add(maininfochat);

                    MainInfoLaba.laba one;
                    // The ticker entry takes the nickname straight from the message, so the user's
                    // own speaker lines show their name rather than the self label.
                    one.str = (string)message["nickname"] + "：" + words;
                    one.inte = inte;
                    one.prio = prio;
                    if (!MainInfo.ShowLaba(one))
                        labaList.Add(one);

                    break;
                }
            case 3:
                {
                    channelString = CHAT_CHANNEL_HINT;
                    instance.AddMsg(channelString, string.Format("[FFD200]【{0}】 ：[-][51A3FF]{1}[-]", nickname, words), time);
                    maininfochat = string.Format("[{0}]【{1}】：[-][51A3FF]{2}[-]", colour, nickname, RichTextItem.GetRealContent(words));
                    if (!MainInfo.ShowChat(maininfochat))
                        chatList.Add(maininfochat);

                    break;
                }
            // Unknown channel numbers are ignored.
            default:
                break;
        }
    }

    public static void OnReceiveChatShortCut(object json)
    {
        // Handles a shortcut message: an invite or a replay. The payload is [channel int, dict]
        // with "uid", "nickname", "type", "time" and "data"; "type" selects a ChatFlag and "data"
        // holds its arguments. Buttons are embedded as #<Style;label|id># so OnMutualMsgBtnClicked
        // can split the parameter on '|'.
        if (instance == null)
        {
            return;
        }

        if (!instance)
        {
            Chat.Instance();
        }

        List<object> data = (List<object>)json;
        string channelString = string.Empty;

        int channel = Convert.ToInt32(data[0]);
        // An unknown channel leaves channelString empty. AddMsg then adds nothing, while the
        // MainInfo summary still shows.
        switch (channel)
        {
            case 0:
                {
                    channelString = CHAT_CHANNEL_WORLD;
                    break;
                }
            case 1:
                {
                    channelString = CHAT_CHANNEL_TROOPGROUP;
                    break;
                }
            case 2:
                {
                    channelString = CHAT_CHANNEL_LABA;
                    break;
                }
            case 3:
                {
                    channelString = CHAT_CHANNEL_HINT;
                    break;
                }
        }

        Dictionary<string, object> message = (Dictionary<string, object>)data[1];
        string uid = (string)message["uid"];
        string nickname = (string)message["nickname"];
        nickname = GetMsgNickName(uid, nickname);

        ChatFlag flag = (ChatFlag)Convert.ToInt32(message["type"]);
        string time = (string)message["time"];
        List<object> list = (List<object>)message["data"];

        string maininfochat = string.Empty;
        string colour = GetMsgColour(channel, uid);
        switch (flag)
        {
            case ChatFlag.ALLIANCE_INVITE:
                {
                    // data is [leagueId string, alliance name]. The button carries leagueId, which
                    // OnMutualMsgBtnClicked converts back to an int; for example, "42" becomes the
                    // join-alliance label followed by "|42".
                    string leagueId = (string)list[0];
                    string name = (string)list[1];
                    instance.AddMsg(channelString, string.Format("[{3}]{1} ：[-][51A3FF]联盟[-][00F6FF]【{2}】[-][51A3FF]正在星际中招收成员,欢迎大家![-]#<RichtextBtnFour;加入联盟|{0}>#", leagueId, nickname, name, colour), time);
                    maininfochat = string.Format("[{2}]{0}：[-][51A3FF]联盟[-][00F6FF]【{1}】[-][51A3FF]正在星际中招收成员,欢迎大家![-]", nickname, name, colour);
                    if (!MainInfo.ShowChat(maininfochat))
                        chatList.Add(maininfochat);

                    MainInfoLaba.laba one;
                    one.str = string.Format("{0}：联盟【{1}】正在星际中招收成员,欢迎大家!",(string)message["nickname"],name);
                    // Alliance invites also go to the ticker, with a fixed inte of 5 and prio of
                    // 1.
                    one.inte = 5;
                    one.prio = 1;
                    if (!MainInfo.ShowLaba(one))
                        labaList.Add(one);

                    break;
                }
            case ChatFlag.VISIT_INVITE:
                {
                    string uidStr = (string)list[0];
                    instance.AddMsg(channelString, string.Format("[{2}]{1} ：[-][51A3FF]邀请大家来参观在下的主基地,欢迎![-]#<RichtextBtnTwo;访问|{0}>#", uidStr, nickname, colour), time);
                    maininfochat = string.Format("[{1}]{0}：[-][51A3FF]邀请大家来参观在下的主基地,欢迎![-]", nickname, colour);
                    if (!MainInfo.ShowChat(maininfochat))
                        chatList.Add(maininfochat);

                    break;
                }
            case ChatFlag.FIGHTING_INVITE:
                {
                    string uidStr = (string)list[0];
                    // The same random index feeds both the chat line and the MainInfo summary, so
                    // both show the same taunt.
                    int index = UnityEngine.Random.Range(0, attackstr.Length);
                    instance.AddMsg(channelString, string.Format("[{3}]{1} ：[-][51A3FF]{2}[-]#<RichtextBtnTwo;挑战|{0}>#", uidStr, nickname, attackstr[index], colour), time);
                    maininfochat = string.Format("[{2}]{0}：[-][51A3FF]{1}[-]", nickname, attackstr[index], colour);
                    if (!MainInfo.ShowChat(maininfochat))
                        chatList.Add(maininfochat);

                    break;
                }
            case ChatFlag.FIGHTING_REPLAY:
                {
                    // data is [replay id, text]; the replay id becomes the button parameter later
                    // passed to ReplayManager.StartReplay.
                    string replay = (string)list[0];
                    string text = (string)list[1];

                    instance.AddMsg(channelString, string.Format("[FFD200]【系统】[-] ：{0}#<RichtextBtnFour;观看录像|{1}>#", text, replay, colour), time);
                    maininfochat = string.Format("[FFD200]【系统】[-]：[{1}]{0}[-]", text, colour);
                    if (!MainInfo.ShowChat(maininfochat))
                        chatList.Add(maininfochat);

                    break;
                }
            case ChatFlag.FIGHT_SHARE_VIDEO:
                {
                    string replay = (string)list[0];
                    string text = (string)list[1];
                    instance.AddMsg(channelString, string.Format("[{3}]{2}[-] ：{0}#<RichtextBtnFour;观看录像|{1}>#", text, replay, nickname, colour), time);
                    maininfochat = string.Format("[{3}]{2}[-]：[{1}]{0}[-]", text, colour, nickname, colour);
                    if (!MainInfo.ShowChat(maininfochat))
                        chatList.Add(maininfochat);

                    break;
                }

        }
    }

    public static void OnSendLabaMsg(bool isSure, object args)
    {
        // Confirmation callback for speaker messages. args is the ArrayList built in
        // OnSubmitBtnClicked, with the text at index 0. The message is sent only when isSure is
        // true.
        if (Singleton<RoleModel>.Instance.RoleInfo.Gold < LABA_MSG_PRICE)
        {
            AlertDialog.ShowDialog(GoToCashShop, null, "军费不足!", string.Empty, new string[]{ "去充值", "取消" }, AlertDialog.Style.Welcome);
            return;
        }

        ArrayList strArgs = (ArrayList)args;
        string inputText = (string)strArgs[0];
        if (isSure)
        {
            instance.SendMsg(CHAT_CHANNEL_LABA, inputText);
        }
    }

    public static void OnShowTip(bool isSure, object args)
    {
    }

    public static void ShowMessage()
    {
        // Replays buffered lines to MainInfo and empties both buffers. The return values are
        // ignored here, so a line refused a second time is dropped.
        foreach (string msg in chatList)
        {
            MainInfo.ShowChat(msg);
        }

        chatList.Clear();
        foreach (MainInfoLaba.laba msg in labaList)
        {
            MainInfo.ShowLaba(msg);
        }

        labaList.Clear();
    }

    public static void Clear()
    {
        // Does nothing when no window exists. Otherwise it destroys the window object, resets the
        // static references and empties both buffers, losing any lines not yet replayed.
        if (instance)
        {
            CloseCallBack = null;
            GameObject.Destroy(myui);
            myui = null;
            instance = null;
            chatList.Clear();
            labaList.Clear();
        }
    }

    // 战斗录像按钮点击时
    public static void OnMutualMsgBtnClicked(UnityEngine.GameObject obj)
    {
        if (!obj)
        {
            return;
        }

        // The parameter is "type|id" as built in OnReceiveChatShortCut; a value without '|' makes
        // splited[1] throw.
        string btnParam = obj.GetComponent<RichTextParam>().GetClickParam();

        UtilLog.LogDebug(btnParam);

        string[] splited = btnParam.Split(new char[] { '|' });

        string btnType = splited[0];
        string id = splited[1];

        if (btnType.Equals("访问"))
        {
            string uid = id;
            UtilLog.LogDebug("InviteVisit uid:" + uid);
            VisitCtrl.ServerVisitHome(uid);
        }
        else if (btnType.Equals("挑战"))
        {
            string uid = id;
            // Challenging one's own uid is refused with a tip.
            if (uid.Equals(ClientStore.GetUserId()))
            {
                TinyTip.Instance().SetTip("不能挑战自己!");
                return;
            }
            FightCtrl.ChallengeInviteFight(uid);
        }
        else if (btnType.Equals("观看录像"))
        {
            string replayId = id;
            ReplayManager.StartReplay(replayId);
        }
        else if (btnType.Equals("加入联盟"))
        {
            // id must be numeric, since Convert.ToInt32 throws otherwise.
            int leagueId = Convert.ToInt32(id);
            List<object> list = new List<object>();
            list.Add(leagueId);
            TcpRpc.Call(RpcDispatch.RPC_SERVER_ALLIANCE_JOIN, list);
        }
    }

    public static void OnAllianceClicked(UIEventSender evtSender)
    {
        // Checks alliance membership, then the cooldown, then asks for confirmation. The charge
        // and RPC happen in OnAllianceConfirm.
        if(Singleton<UserData>.Instance.LeagueId == -1)
        {
            TinyTip.Instance().SetTip("[FF0000]指挥官还未加入联盟![-]");
            return;
        }
        if (TimeManager.GetServerTime() - lastAllianceRequestTime < allianceRequestThreshold)
        {
            TinyTip.Instance().SetTip("[FF0000]【联盟邀请】功能需要间隔30秒才能使用，请一会再试！[-]");
            return;
        }

        string goldBadge = UtilString.FormatGreen("10");
        string info = string.Format("发送联盟邀请，需要{0}军费进行通信，请问是否执行！", goldBadge);

        AlertDialog.ShowDialog(OnAllianceConfirm, null, "提示", info, new string[] { "确定", "取消" }, AlertDialog.Style.Pay);
    }

    /////////////////////////////////////////////////////////////////
    //联盟相关api
    /////////////////////////////////////////////////////////////////

    private static void OnAllianceConfirm(bool isSure, object args)
    {
        if (!isSure)
        {
            return;
        }

        if (Singleton<RoleModel>.Instance.RoleInfo.Gold < LABA_MSG_PRICE)
        {
            AlertDialog.ShowDialog(GoToCashShop, null, "军费不足!", string.Empty, new string[]{ "去充值", "取消" }, AlertDialog.Style.Welcome);
            return;
        }

        List<object> list = new List<object>();
        // 0 equals ChatFlag.ALLIANCE_INVITE, the type OnReceiveChatShortCut renders as an alliance
        // recruitment line.
        list.Add(0);
        TcpRpc.Call(RpcDispatch.RPC_SERVER_CHAT_SHORTCUT, list);
        // The cooldown stamp is taken only after the RPC, so cancelling or lacking gold doesn't
        // start the cooldown.
        lastAllianceRequestTime = TimeManager.GetServerTime();
    }

    /////////////////////////////////////////////////////////////////
    //参观相关api
    /////////////////////////////////////////////////////////////////

    public static void OnVisitClicked(UIEventSender evtSender)
    {
        UtilLog.LogDebug("参观申请");
        // Sends right away, with no confirmation, gold check or cooldown.
        TcpRpc.Call(RpcDispatch.RPC_SERVER_INVITE_VIEW, string.Empty);
    }

    /////////////////////////////////////////////////////////////////
    //约战相关api
    /////////////////////////////////////////////////////////////////

    public static void OnFightClicked(UIEventSender evtSender)
    {
        UtilLog.LogDebug("约战");

        // Charging and sending are left to FightCtrl.InviteFightCb, which receives the dialog
        // result.
        AlertDialog.ShowDialog(FightCtrl.InviteFightCb, null, "发起约战", "发起约战，需要10军费进行宣传广播，请问是否执行！约战战斗，不会有资源损失！", new string[] { "确定", "取消" }, AlertDialog.Style.Welcome);
    }

    /////////////////////////////////////////////////////////////////
    //Private Functions
    /////////////////////////////////////////////////////////////////

    private static string GetMsgNickName(string uid, string NickName)
    {
        // Compares the sender uid with the logged-in user's id from ClientStore.
        if (ClientStore.GetUserId().Equals(uid))
            return "【您】";
        else return NickName;
    }

    private static string GetMsgColour(int channel, string uid)
    {
        // Returns the same colour code for every channel and sender.
        return "FFD200";//常用色开始使用
    }

    void OnDisable()
    {
        // Unity calls this when the component is disabled or its object is deactivated, so both
        // Active(false) and DelaySetActive end with no callback.
        CloseCallBack = null;
    }
}
