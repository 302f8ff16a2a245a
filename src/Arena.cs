/*
 * Drives the arena screen as a singleton component that Instance() attaches to a freshly
 * instantiated panel, while static fields hold that panel, the top-ten ranking popup and a guide
 * object so static callers can reach them. Server replies come in through static Client*,
 * Response* and Show* methods, and dispatcher events rebuild the ranking and report lists through
 * OnHeroRefresh and OnAreanReport. Four channel tabs switch between sub-panels that are
 * instantiated under the arena panel the first time each tab opens, and their header values are
 * filled only then. InitUI must follow Instance(), because it runs its frame-by-frame loading
 * coroutine on the existing instance. The date of the last reward collection is kept per user in
 * client storage.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Arena : Sword.ComCacheObject
{

    /// <summary>
    /// The constructor is protected so callers do not use new; the component is created with
    /// AddComponent in Instance().
    /// </summary>
    protected Arena() { }

    /// <summary>
    /// Resource path of the main arena panel, instantiated under StretchPanel as "Arena". The
    /// sub-panel paths below are instantiated under that object, which is why they are later found
    /// as direct children of myui.
    /// </summary>
    private static string MAIN_UI_PATH = "UI/Panels/Arena2";

    private static string MAIN_UI_MYRANK_PATH = "UI/Panels/arena_myrank";
    private static string MAIN_UI_REWARD_PATH = "UI/Panels/arena_reward";
    private static string MAIN_UI_PAIHANGBANG_PATH = "UI/Panels/arena_paihangbang";
    private static string MAIN_UI_ZHANBAO_PATH = "UI/Panels/arena_zhanbao";
    private static string MAIN_UI_PATHFIRSTTEN = "UI/Panels/ArenaRanking";

    /// <summary>
    /// Sprite names for tab backgrounds. ActiveChannelBtn passes only the FBTN pair to
    /// SetChannelBtnIcon.
    /// </summary>
    private const string CHANNEL_BTN_ICON_ACTIVE = "tag_04";
    private const string CHANNEL_BTN_ICON_UNACTIVE = "tag_03";
    private const string CHANNEL_FBTN_ICON_ACTIVE = "tag_02";
    private const string CHANNEL_FBTN_ICON_UNACTIVE = "tag_01";

    /// <summary>
    /// The main panel root. Its presence is what IsArenaOpen and most static methods test before
    /// they touch the UI.
    /// </summary>
    private static GameObject myui;
    private static GameObject myuiguide;
    private static GameObject myuifirstten;
    /// <summary>
    /// Current tab: 1 my fight, 2 reward, 3 ranking, 4 battle reports. It starts at 1, so
    /// OpenMyfightChannel does nothing until another tab has been opened.
    /// </summary>
    private int curchannel = 1;
    /// <summary>
    /// Reward settlement deadline, read from the reward status in OpenRewardChannel.
    /// </summary>
    private int deadline;

    /// <summary>
    /// defStatus, defResetTime and defTimeSchedule use -1 until RefreshSaveDef sets them.
    /// RefreshSaveDef checks defTimeSchedule against -1 to know whether a timer exists to cancel.
    /// </summary>
    private int defStatus = -1;
    public int defResetTime = -1;
    private int defTimeSchedule = -1;
    /// <summary>
    /// Filled by ResponseIsDuringEvent and read by ActiveRewardChannel and OpenRewardChannel. Those
    /// readers expect the response to have arrived first.
    /// </summary>
    private static bool isDuringEvent;
    private static Dictionary<string, object> rewarddict;
    /// <summary>
    /// When true, ClientBuyArenaResult shows the defense-saved tip. It is public so other code can
    /// set it before the save request.
    /// </summary>
    public bool isGetMsgShowDefDone = false;
    GridHelper rankingGrid;
    //----------------------------------------------
    private Dictionary<int, Sword.ArenaItem> rankingItemDic = new Dictionary<int, Sword.ArenaItem>();
    private List<Sword.ArenaReportItem> reportItemList = new List<Sword.ArenaReportItem>();

    private static Arena instance;
    UILabel arenaTime;
    GameObject clearCd;
    GridHelper scrollParent;
    GameObject item;
    GridHelper reportScrollParent;
    GameObject reportItem;
    

    /// <summary>
    /// Listeners are added on enable and removed on disable as a pair, so a hidden arena panel
    /// stops receiving list refreshes.
    /// </summary>
    void OnEnable()
    {
        Sword.GlobalDispatcher.Instance.AddListener(Sword.ArenaConfig.HeroRefresh, OnHeroRefresh);
        Sword.GlobalDispatcher.Instance.AddListener(Sword.ArenaConfig.ArenaReport, OnAreanReport);
    }

    void OnDisable()
    {
        Sword.GlobalDispatcher.Instance.RemoveListener(Sword.ArenaConfig.HeroRefresh, OnHeroRefresh);
        Sword.GlobalDispatcher.Instance.RemoveListener(Sword.ArenaConfig.ArenaReport, OnAreanReport);
    }

    /// <summary>
    /// Tears down all three UI roots. instance is nulled together with myui because the component
    /// lives on that object and is destroyed with it. The ranking cache is emptied first so a later
    /// panel starts with no stale row references.
    /// </summary>
    public static void Clear()
    {
        if (instance != null)
        {

            instance.rankingItemDic.Clear();
        }
        if (myui)
        {
            UnityEngine.GameObject.Destroy(myui);
            instance = null;
            myui = null;
        }
        if(myuiguide)
        {
            UnityEngine.GameObject.Destroy(myuiguide);
            myuiguide = null;
        }
        if(myuifirstten)
        {
            UnityEngine.GameObject.Destroy(myuifirstten);
            myuifirstten = null;
        }
    }

    private static void ServerGetArenaMessage()
    {
        List<object> jsonArray = new List<object>();
        TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_ARENA_MESSAGE, jsonArray);
    }

    /// <summary>
    /// Styles one tab: it swaps the Bg0 sprite and tints the Label, with a lighter cyan for the
    /// active tab and a pure cyan for inactive ones. A missing transform is skipped silently.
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
            channelBtnTr.Find("Label").GetComponent<UILabel>().color = new Color(151.0f / 255.0f, 251.0f / 255.0f, 1);
        }
        else
        {
            channelBtnTr.Find("Bg0").GetComponent<UISprite>().spriteName = unactiveicon;
            channelBtnTr.Find("Label").GetComponent<UILabel>().color = new Color(0, 246.0f / 255.0f, 1);
        }
    }

    /// <summary>
    /// Returns false, so the caller skips its work, when there is no instance or the tab is already
    /// current. Otherwise it styles the old tab as inactive and the new one as active. For example,
    /// with curchannel 1 and channel 2, myfight is dimmed, reward is highlighted, and curchannel
    /// becomes 2.
    /// </summary>
    private static bool ActiveChannelBtn(int channel)
    {
        if (instance == null)
        {
            return false;
        }
        if (instance.curchannel == channel)
        {
            return false;
        }
        switch (instance.curchannel)
        {
            case 1:
                SetChannelBtnIcon(myui.transform.Find("bg/Btn/myfight"), false, CHANNEL_FBTN_ICON_ACTIVE, CHANNEL_FBTN_ICON_UNACTIVE);
                break;
            case 2:
                SetChannelBtnIcon(myui.transform.Find("bg/Btn/reward"), false, CHANNEL_FBTN_ICON_ACTIVE, CHANNEL_FBTN_ICON_UNACTIVE);
                break;
            case 3:
                SetChannelBtnIcon(myui.transform.Find("bg/Btn/paihangbang"), false, CHANNEL_FBTN_ICON_ACTIVE, CHANNEL_FBTN_ICON_UNACTIVE);
                break;
            case 4:
                SetChannelBtnIcon(myui.transform.Find("bg/Btn/zhanbao"), false, CHANNEL_FBTN_ICON_ACTIVE, CHANNEL_FBTN_ICON_UNACTIVE);
                break;
        }
        switch (channel)
        {
            case 1:
                SetChannelBtnIcon(myui.transform.Find("bg/Btn/myfight"), true, CHANNEL_FBTN_ICON_ACTIVE, CHANNEL_FBTN_ICON_UNACTIVE);
                break;
            case 2:
                SetChannelBtnIcon(myui.transform.Find("bg/Btn/reward"), true, CHANNEL_FBTN_ICON_ACTIVE, CHANNEL_FBTN_ICON_UNACTIVE);
                break;
            case 3:
                SetChannelBtnIcon(myui.transform.Find("bg/Btn/paihangbang"), true, CHANNEL_FBTN_ICON_ACTIVE, CHANNEL_FBTN_ICON_UNACTIVE);
                break;
            case 4:
                SetChannelBtnIcon(myui.transform.Find("bg/Btn/zhanbao"), true, CHANNEL_FBTN_ICON_ACTIVE, CHANNEL_FBTN_ICON_UNACTIVE);
                break;
        }

        instance.curchannel = channel;

        return true;
    }
    /// <summary>
    /// Each sub-panel may not exist yet because they are created lazily, so each is checked before
    /// being hidden.
    /// </summary>
    private static void HideAllContent()
    {
        if (myui.transform.Find("arena_myrank"))
        {
            myui.transform.Find("arena_myrank").gameObject.SetActive(false);
        }

        if (myui.transform.Find("arena_reward"))
        {
            myui.transform.Find("arena_reward").gameObject.SetActive(false);
        }

        if (myui.transform.Find("arena_paihangbang"))
        {
            myui.transform.Find("arena_paihangbang").gameObject.SetActive(false);
        }

        if (myui.transform.Find("arena_zhanbao"))
        {
            myui.transform.Find("arena_zhanbao").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the my-rank panel built by DoInit. This does nothing while tab 1 is already current.
    /// </summary>
    public static void OpenMyfightChannel()
    {
        if (!myui)
        {
            return;
        }

        if (!ActiveChannelBtn(1))
        {
            return;
        }

        HideAllContent();

        if (myui.transform.Find("arena_myrank"))
        {
            myui.transform.Find("arena_myrank").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The listener is added right after the call. ResponseIsDuringEvent removes it again, so each
    /// request is handled once.
    /// </summary>
    public static void RequestIsDuringEvent()
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_ARENA_REWARD_STATUS, string.Empty);
        Sword.NetDispatcher.Instance.AddListener(2063, ResponseIsDuringEvent);
    }

    /// <summary>
    /// The reply is a list whose first element is a dictionary. duringEvent arrives as a long, and
    /// 1 means an event is running. The stored values survive a missing panel, so OpenRewardChannel
    /// can still use them later.
    /// </summary>
    public static void ResponseIsDuringEvent(int rpcId, object json)
    {
        Sword.NetDispatcher.Instance.RemoveListener(2063, ResponseIsDuringEvent);
        List<object> jsonArray = (List<object>)json;
        Dictionary<string, object> jsonRet = (Dictionary<string, object>)jsonArray[0];
        isDuringEvent = ((int)(long)jsonRet["duringEvent"]) == 1 ? true : false;
        rewarddict = (Dictionary<string, object>)jsonRet["reward"];
        if (myui == null)
        {
            return;
        }
        ActiveRewardChannel();
    }


    /// <summary>
    /// Requires myui and rewarddict to be set. The reward tab is visible only during an event, and
    /// the bg/ding strip widens from 884 to 1020 to fit it. The NewCount badge ends up visible only
    /// when the status is neither 1 nor 2: status 1 is shown and then hidden again, and status 2
    /// and an empty dictionary hide it.
    /// </summary>
    public static void ActiveRewardChannel()
    {
        GameObject rewardBtn = myui.transform.Find("bg/Btn/reward").gameObject;
        rewardBtn.SetActive(isDuringEvent);
        UISprite sprite = myui.transform.Find("bg/ding").GetComponent<UISprite>();
        sprite.width = isDuringEvent ? 1020 : 884;

        if (rewarddict.Count == 0)
        {
            myui.transform.Find("bg/Btn/reward/NewCount").gameObject.SetActive(false);
            return;
        }
        int status = System.Convert.ToInt32(rewarddict["status"]);
        if (status != 2)
        {
            myui.transform.Find("bg/Btn/reward/NewCount").gameObject.SetActive(true);
            if (status == 1)
            {
                myui.transform.Find("bg/Btn/reward/NewCount").gameObject.SetActive(false);
            }
        }
        else
        {
            myui.transform.Find("bg/Btn/reward/NewCount").gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// The reward panel is filled only on first creation. Later openings just reactivate it with
    /// the old values.
    /// </summary>
    public static void OpenRewardChannel()
    {
        if (!myui)
        {
            return;
        }

        if (!ActiveChannelBtn(2))
        {
            return;
        }

        HideAllContent();

        if (myui.transform.Find("arena_reward"))
        {
            myui.transform.Find("arena_reward").gameObject.SetActive(true);
        }
        else
        {
            Transform reward = UIManager.InstantiateToParent(MAIN_UI_REWARD_PATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena", "arena_reward");

            // An empty reward dictionary means there is nothing to settle. Only the tip is shown,
            // and today's date is still recorded as the last collection.
            if (rewarddict.Count == 0)
            {
                reward.Find("content").gameObject.SetActive(false);
                reward.Find("table").gameObject.SetActive(false);
                reward.Find("tip").gameObject.SetActive(true);
                UpdateLastGetRewardTime();
            }
            else
            {
                reward.Find("tip").gameObject.SetActive(false);
                reward.Find("table").gameObject.SetActive(true);
                reward.Find("content").gameObject.SetActive(true);
                // rewarddict holds status, deadline and settleRank, plus a nested reward
                // dictionary with cash, mine, gold and dark amounts. Convert.ToInt32 accepts the
                // long or int values a JSON parser may produce.
                int status = System.Convert.ToInt32(rewarddict["status"]);
                Dictionary<string, object> rewarddata = (Dictionary<string, object>)rewarddict["reward"];
                int silver = System.Convert.ToInt32(rewarddata["cash"]);
                int gas = System.Convert.ToInt32(rewarddata["mine"]);
                int gold = System.Convert.ToInt32(rewarddata["gold"]);
                int dark = System.Convert.ToInt32(rewarddata["dark"]);

                instance.deadline = System.Convert.ToInt32(rewarddict["deadline"]);
                int myrank = System.Convert.ToInt32(rewarddict["settleRank"]);

                reward.transform.Find("content/myrank").gameObject.GetComponent<UILabel>().text = myrank.ToString();
                reward.transform.Find("content/jing").gameObject.GetComponent<UILabel>().text = silver.ToString();
                reward.transform.Find("content/gas").gameObject.GetComponent<UILabel>().text = gas.ToString();
                reward.transform.Find("content/dark").gameObject.GetComponent<UILabel>().text = dark.ToString();
                reward.transform.Find("content/gold").gameObject.GetComponent<UILabel>().text = gold.ToString();
                // Status 0 leaves the claim button clickable. Status 1 disables it, marks it as
                // already claimed and records the date. Status 2 disables it and tints its sprite
                // black while keeping the claim caption.
                if (status == 0)
                {
                    reward.transform.Find("content/getreward").transform.Find("label").gameObject.GetComponent<UILabel>().text = "领取奖励";
                    reward.transform.Find("content/getreward").transform.gameObject.GetComponent<BoxCollider>().enabled = true;
                    reward.transform.Find("content/getreward/sprite").gameObject.GetComponent<UISprite>().color = Color.white;
                }
                else
                {
                    reward.transform.Find("content/getreward").transform.gameObject.GetComponent<BoxCollider>().enabled = false;
                    if (status == 1)
                    {
                        reward.transform.Find("content/getreward").transform.Find("label").gameObject.GetComponent<UILabel>().text = "已领取";
                        reward.transform.Find("content/getreward/sprite").gameObject.GetComponent<UISprite>().color = Color.white;
                        UpdateLastGetRewardTime();
                    }
                    if (status == 2)
                    {
                        reward.transform.Find("content/getreward").transform.Find("label").gameObject.GetComponent<UILabel>().text = "领取奖励";
                        reward.transform.Find("content/getreward/sprite").gameObject.GetComponent<UISprite>().color = Color.black; ;
                    }
                }

            }
        }
    }

    /// <summary>
    /// The header copies the rank and win streak from labels that DoInit wrote into arena_myrank,
    /// so that panel must be loaded first. The win totals come from the caller, and the rows are
    /// filled later by ShowPaihangbang.
    /// </summary>
    public static void OpenPaihangbangChannel(int totalAttackWon, int totalDefenseWon)
    {
        if (!myui)
        {
            return;
        }

        if (!ActiveChannelBtn(3))
        {
            return;
        }

        HideAllContent();

        if (myui.transform.Find("arena_paihangbang"))
        {
            myui.transform.Find("arena_paihangbang").gameObject.SetActive(true);
        }
        else
        {
            Transform paihangbang = UIManager.InstantiateToParent(MAIN_UI_PAIHANGBANG_PATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena", "arena_paihangbang");
            myui.transform.Find("arena_paihangbang/paiming").gameObject.GetComponent<UILabel>().text = myui.transform.Find("arena_myrank/userdata/rank").gameObject.GetComponent<UILabel>().text;
            myui.transform.Find("arena_paihangbang/mynickname").gameObject.GetComponent<UILabel>().text = Sword.Singleton<UserData>.Instance.Nickname;
            myui.transform.Find("arena_paihangbang/liansheng").gameObject.GetComponent<UILabel>().text = myui.transform.Find("arena_myrank/userdata/liansha").gameObject.GetComponent<UILabel>().text;
            myui.transform.Find("arena_paihangbang/attwin").gameObject.GetComponent<UILabel>().text = totalAttackWon.ToString();
            myui.transform.Find("arena_paihangbang/defwin").gameObject.GetComponent<UILabel>().text = totalDefenseWon.ToString();
        } 
    }

    /// <summary>
    /// Like the ranking tab, the report panel is filled with the caller's win and loss totals only
    /// when it is first created. The report rows come from OnAreanReport.
    /// </summary>
    public static void OpenZhanbaoChannel(int totalAttackWon, int totalDefenseWon, int totalAttackLose, int totalDefenseLose)
    {
        if (!myui)
        {
            return;
        }

        if (!ActiveChannelBtn(4))
        {
            return;
        }

        HideAllContent();

        if (myui.transform.Find("arena_zhanbao"))
        {
            myui.transform.Find("arena_zhanbao").gameObject.SetActive(true);
        }
        else
        {
            Transform zhanbao = UIManager.InstantiateToParent(MAIN_UI_ZHANBAO_PATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena", "arena_zhanbao");
            myui.transform.Find("arena_zhanbao/attwin").gameObject.GetComponent<UILabel>().text = totalAttackWon.ToString();
            myui.transform.Find("arena_zhanbao/defwin").gameObject.GetComponent<UILabel>().text = totalDefenseWon.ToString();
            myui.transform.Find("arena_zhanbao/attlost").gameObject.GetComponent<UILabel>().text = totalAttackLose.ToString();
            myui.transform.Find("arena_zhanbao/deflost").gameObject.GetComponent<UILabel>().text = totalDefenseLose.ToString();
        }
    }

    /// <summary>
    /// Looks up the first building of type b1001 and uses its level together with top in
    /// ArenaInfo.GetInfo. The first four values returned are shown as "x" plus the amount. That
    /// building type must exist with at least one entry.
    /// </summary>
    public static void ShowReward(int top)
    {
        if (!myui)
        {
            return;
        }

        myui.transform.Find("arena_reward/reward").gameObject.SetActive(true);
        List<BuildingBase> jingji = CityBuildingCtrl.Instance.TypedBuildings["b1001"];
        int level = jingji[0].Level;

        object[] aa = ArenaInfo.GetInfo(top, level);
        myui.transform.Find("arena_reward/reward/content/item0/num").GetComponent<UILabel>().text = "x" + System.Convert.ToInt32(aa[0]).ToString();
        myui.transform.Find("arena_reward/reward/content/item1/num").GetComponent<UILabel>().text = "x" + System.Convert.ToInt32(aa[1]).ToString();
        myui.transform.Find("arena_reward/reward/content/item2/num").GetComponent<UILabel>().text = "x" + System.Convert.ToInt32(aa[2]).ToString();
        myui.transform.Find("arena_reward/reward/content/item3/num").GetComponent<UILabel>().text = "x" + System.Convert.ToInt32(aa[3]).ToString();
    }

    public static void HideReward()
    {
        if (!myui)
        {
            return;
        }

        myui.transform.Find("arena_reward/reward").gameObject.SetActive(false);
    }

    public static void InitUI(Dictionary<string, object> dict)
    {
        // GetInstance() must already be non-null, meaning Instance() has run, because the
        // coroutine needs a live component to run on.
        GetInstance().StartCoroutine(GetInstance().DoInit(dict));
    }

    /// <summary>
    /// Builds the my-rank panel while it is hidden, yielding a frame between steps, and then
    /// waiting half a second before the list, so loading is spread over several frames. Each rank
    /// entry is a list whose index 3 holds the player name.
    /// </summary>
    private IEnumerator DoInit(Dictionary<string, object> dict)
    {
        UIManager.InstantiateToParent(MAIN_UI_MYRANK_PATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Arena", "arena_myrank");
        myui.transform.Find("arena_myrank").gameObject.SetActive(false);
        yield return 1;
        myui.transform.Find("arena_myrank/userdata/nickname").gameObject.GetComponent<UILabel>().text = Sword.Singleton<UserData>.Instance.Nickname;
        List<object> nowRank = (List<object>)dict["nowRank"];

        // The second and third places are optional and their slots are hidden when absent. The
        // first place is read without a check, so nowRank must hold at least one entry.
        if (nowRank.Count >= 2)
        {
            List<object> second = (List<object>)nowRank[1];
            myui.transform.Find("arena_myrank/firstthree/second/name").GetComponent<UILabel>().text = second[3].ToString();
            myui.transform.Find("arena_myrank/firstthree/second").gameObject.SetActive(true);
        }
        else
        {
            myui.transform.Find("arena_myrank/firstthree/second").gameObject.SetActive(false);
        }


        if (nowRank.Count >= 3)
        {
            List<object> third = (List<object>)nowRank[2];
            myui.transform.Find("arena_myrank/firstthree/third/name").GetComponent<UILabel>().text = third[3].ToString();
            myui.transform.Find("arena_myrank/firstthree/third").gameObject.SetActive(true);
        }
        else
        {
            myui.transform.Find("arena_myrank/firstthree/third").gameObject.SetActive(false);
        }

        yield return 1;
        List<object> first = (List<object>)nowRank[0];
        myui.transform.Find("arena_myrank/firstthree/first/name").GetComponent<UILabel>().text = first[3].ToString();
        myui.transform.Find("arena_myrank/firstthree/first").gameObject.SetActive(true);



        List<object> fightRank = (List<object>)dict["fightRank"];



        yield return 1;

        //连胜
        myui.transform.Find("arena_myrank/userdata/liansha").gameObject.GetComponent<UILabel>().text = System.Convert.ToInt32(dict["wonCnt"]).ToString();

        // The purchase count is kept in ArenaCtrl.hasbuytime, which ClientBuyArenaResult also
        // updates.
        ArenaCtrl.hasbuytime = System.Convert.ToInt32(dict["buyCnt"]);

        yield return 1;

        int myRank = System.Convert.ToInt32(dict["myRank"]);

        myui.transform.Find("arena_myrank/userdata/rank").gameObject.GetComponent<UILabel>().text = (System.Convert.ToInt32(dict["myRank"])).ToString();
        // fight_callback later parses this label to decide whether the player may still fight, so
        // it must hold a plain integer.
        myui.transform.Find("arena_myrank/userdata/lefttime").gameObject.GetComponent<UILabel>().text = System.Convert.ToInt32(dict["leftFightCnt"]).ToString();

        RefreshSaveDef(dict);

        yield return new WaitForSeconds(0.5f);

        // One fight-rank row is added per frame. For example, five entries take five frames after
        // the half-second wait.
        int Rank = fightRank.Count;
        for (int i = 0; i < Rank;++i)
        {
            AddItem2(fightRank, i, myRank);
            yield return 1;
        }
        yield return 1;
        // The panel is revealed, the loading indicator removed and the other three tab buttons
        // made clickable only after every row exists.
        myui.transform.Find("arena_myrank").gameObject.SetActive(true);
        myui.transform.Find("loading").gameObject.SetActive(false);
        myui.transform.Find("bg/Btn/reward").gameObject.GetComponent<BoxCollider>().enabled = true;
        myui.transform.Find("bg/Btn/paihangbang").gameObject.GetComponent<BoxCollider>().enabled = true;
        myui.transform.Find("bg/Btn/zhanbao").gameObject.GetComponent<BoxCollider>().enabled = true;

        yield return 1;
        // Registers a callback for Main to run later; it reopens the arena through ArenaCtrl
        // without its usual checks.
        Main.onRunAfterInit = RunAfterArena;
    }
    static void RunAfterArena() {
        ArenaCtrl.OpenWithoutCheck();
    }

    public static void ShowBuyTime(bool show)
    {
        if (!myui)
        {
            return;
        }
        myui.transform.Find("arena_myrank/buyarenatime").gameObject.SetActive(show);
    }

    public static void SetBuyTime(int buytime, int cost)
    {
        if (!myui)
        { 
            return;
        }
        myui.transform.Find("arena_myrank/buyarenatime/jf").gameObject.GetComponent<UILabel>().text = cost.ToString();
        myui.transform.Find("arena_myrank/buyarenatime/number/label").gameObject.GetComponent<UILabel>().text = buytime.ToString();
    }

    /// <summary>
    /// Returns true only when the ranking panel exists and is active. In that case it shows
    /// Loading, hides both page buttons and hides every row until ShowPaihangbang refills them.
    /// </summary>
    public static bool ShowPaihangbangLoading()
    {
        if (!myui)
        {
            return false;
        }

        if (!myui.transform.Find("arena_paihangbang"))
        {
            return false;
        }

        if (!myui.transform.Find("arena_paihangbang").gameObject.activeSelf)
        {
            return false;
        }

        myui.transform.Find("arena_paihangbang/Loading").gameObject.SetActive(true);
        myui.transform.Find("arena_paihangbang/qianye").gameObject.SetActive(false);
        myui.transform.Find("arena_paihangbang/houye").gameObject.SetActive(false);
        int num = myui.transform.Find("arena_paihangbang/content").transform.childCount;
        for (int i = 0; i < num; i++)
        {
            myui.transform.Find("arena_paihangbang/content").transform.GetChild(i).gameObject.SetActive(false);
        }

        return true;
    }

    /// <summary>
    /// Fills at most childCount rows, and never more than the data supplies, so unused rows keep
    /// their hidden state. Each row's rank is paimingstart plus its index: ranks 1 to 3 show the
    /// icon, and higher ranks show the text. For example, paimingstart 11 with i 0 gives rank 11.
    /// </summary>
    public static void ShowPaihangbang(List<object> datalist, bool leftshow, bool rightshow, int paimingstart)
    {
        if (myui == null)
        {
            return;
        }

        if (!myui.transform.Find("arena_paihangbang"))
        {
            return;
        }

        if (!myui.transform.Find("arena_paihangbang").gameObject.activeSelf)
        {
            return;
        }

        myui.transform.Find("arena_paihangbang/Loading").gameObject.SetActive(false);
        myui.transform.Find("arena_paihangbang/qianye").gameObject.SetActive(leftshow);
        myui.transform.Find("arena_paihangbang/houye").gameObject.SetActive(rightshow);

        int num = myui.transform.Find("arena_paihangbang/content").transform.childCount;
        for (int i = 0; i < num; i++)
        {
            if (i >= datalist.Count)
            {
                break;
            }

            // Each entry is a list with the name at index 3 (cast directly to string), the win
            // streak at 4, attack wins at 5 and defense wins at 6.
            List<object> data = (List<object>)datalist[i];
            myui.transform.Find("arena_paihangbang/content").transform.GetChild(i).gameObject.SetActive(true);
            myui.transform.Find("arena_paihangbang/content").transform.GetChild(i).Find("name").gameObject.GetComponent<UILabel>().text = (string)data[3];
            int thispaiming = paimingstart + i;
            if (thispaiming <= 3)
            {
                myui.transform.Find("arena_paihangbang/content").transform.GetChild(i).Find("Icon").gameObject.SetActive(true);
                myui.transform.Find("arena_paihangbang/content").transform.GetChild(i).Find("paiming").gameObject.SetActive(false);
            }
            else
            {
                myui.transform.Find("arena_paihangbang/content").transform.GetChild(i).Find("Icon").gameObject.SetActive(false);
                myui.transform.Find("arena_paihangbang/content").transform.GetChild(i).Find("paiming").gameObject.SetActive(true);
                myui.transform.Find("arena_paihangbang/content").transform.GetChild(i).Find("paiming").gameObject.GetComponent<UILabel>().text = string.Format("第 {0} 名", thispaiming.ToString());
            }


            myui.transform.Find("arena_paihangbang/content").transform.GetChild(i).Find("liansheng").gameObject.GetComponent<UILabel>().text = string.Format("{0}连胜", System.Convert.ToInt32(data[4]).ToString());
            myui.transform.Find("arena_paihangbang/content").transform.GetChild(i).Find("attwin").gameObject.GetComponent<UILabel>().text = string.Format("{0}", System.Convert.ToInt32(data[5]).ToString());
            myui.transform.Find("arena_paihangbang/content").transform.GetChild(i).Find("defwin").gameObject.GetComponent<UILabel>().text = string.Format("{0}", System.Convert.ToInt32(data[6]).ToString());
        }
    }

    /// <summary>
    /// Same row layout as ShowPaihangbang but without rank labels. It does nothing once the popup
    /// has been closed, because the close callback nulls myuifirstten.
    /// </summary>
    public static void ShowFirstTenPaihangbang(List<object> datalist)
    {
        if (myuifirstten == null)
        {
            return;
        }

        GameObject goparent = myuifirstten.transform.Find("content").gameObject;
        myuifirstten.transform.Find("Loading").gameObject.SetActive(false);
       
        int num = goparent.transform.childCount;
        for (int i = 0; i < num; i++)
        {
            if (i >= datalist.Count)
            {
                break;
            }
            List<object> data = (List<object>)datalist[i];
            goparent.transform.GetChild(i).gameObject.SetActive(true);
            goparent.transform.GetChild(i).Find("name").gameObject.GetComponent<UILabel>().text = (string)data[3];
            goparent.transform.GetChild(i).Find("liansheng").gameObject.GetComponent<UILabel>().text = string.Format("{0}连胜", System.Convert.ToInt32(data[4]).ToString());
            goparent.transform.GetChild(i).Find("attwin").gameObject.GetComponent<UILabel>().text = string.Format("{0}", System.Convert.ToInt32(data[5]).ToString());
            goparent.transform.GetChild(i).Find("defwin").gameObject.GetComponent<UILabel>().text = string.Format("{0}", System.Convert.ToInt32(data[6]).ToString());
        }
    }
    /// <summary>
    /// Mirrors ShowPaihangbangLoading for the battle report panel: it returns false unless the
    /// panel exists and is active.
    /// </summary>
    public static bool ShowZhanbaoLoading()
    {
        if (!myui)
        {
            return false;
        }

        if (!myui.transform.Find("arena_zhanbao"))
        {
            return false;
        }

        if (!myui.transform.Find("arena_zhanbao").gameObject.activeSelf)
        {
            return false;
        }

        myui.transform.Find("arena_zhanbao/Loading").gameObject.SetActive(true);
        myui.transform.Find("arena_zhanbao/qianye").gameObject.SetActive(false);
        myui.transform.Find("arena_zhanbao/houye").gameObject.SetActive(false);
        int num = myui.transform.Find("arena_zhanbao/content").transform.childCount;
        for (int i = 0; i < num; i++)
        {
            myui.transform.Find("arena_zhanbao/content").transform.GetChild(i).gameObject.SetActive(false);
        }
        return true;
    }

    /// <summary>
    /// Handles the reply to a fight-count purchase, and it also runs after a defense save, which is
    /// why it may show the save tip. The reply's first element is a dictionary with leftFightCnt,
    /// buyCnt and the fields RefreshSaveDef reads.
    /// </summary>
    public static void ClientBuyArenaResult(object json)
    {
        List<object> jsonArray = (List<object>)json;
        Dictionary<string, object> dict = (Dictionary<string, object>)jsonArray[0];
        if (instance == null)
        {
            return;
        }
        int fightTimes = System.Convert.ToInt32(dict["leftFightCnt"]);
        //已经购买次数
        ArenaCtrl.hasbuytime = System.Convert.ToInt32(dict["buyCnt"]);

        if (myui != null && myui.transform.Find("arena_myrank"))
        {
            myui.transform.Find("arena_myrank/userdata/lefttime").GetComponent<UILabel>().text = fightTimes.ToString();
        }

        //如果是保存防守阵型提示
        if (instance.isGetMsgShowDefDone)
        {
            TinyTip.Instance().SetTip("保存竞技场防御成功");
        }

        instance.RefreshSaveDef(dict);
    }

    /// <summary>
    /// A reply of 1 means success. Writing 1 into rewarddict's status makes a later
    /// ActiveRewardChannel hide the badge. The panel update expects arena_reward to have been
    /// created.
    /// </summary>
    public static void ClientGetArenaReward(object json)
    {
        List<object> jsonArray = (List<object>)json;
        int ret = System.Convert.ToInt32(jsonArray[0]);
        if (ret == 1)
        {
            rewarddict["status"] = ret;
            TinyTip.Instance().SetTip("领取成功!");
            UpdateLastGetRewardTime();
            if (myui != null)
            {
                myui.transform.Find("bg/Btn/reward/NewCount").gameObject.SetActive(false);
                Transform reward = myui.transform.FindChild("arena_reward");
                reward.transform.Find("content/getreward").transform.Find("label").gameObject.GetComponent<UILabel>().text = "已领取";
                reward.transform.Find("content/getreward").transform.gameObject.GetComponent<BoxCollider>().enabled = false;
                reward.transform.Find("content/getreward/sprite").gameObject.GetComponent<UISprite>().spriteName = "button_04";
            } 
        }
        else
        {
            TinyTip.Instance().SetTip("领取失败!");
        }
    }

    /// <summary>
    /// Updates the first-place name over the 3D arena building only when the reply's element 2 is 1
    /// and the building label exists. The name is at element 1.
    /// </summary>
    public static void ClientGetArenaFirst(object json)
    {
        List<object> jsonArray = (List<object>)json;
        string firstName = (string)jsonArray[1];
        int st = System.Convert.ToInt32(jsonArray[2]);
        GameObject building3d = UIManager.Find("3dUiRoot/3dUiPanel/arenabuilding");
        if (st == 1 && building3d)
        {
            building3d.transform.Find("label").gameObject.GetComponent<UILabel>().text = firstName;
        }
    }

    /// <summary>
    /// Opens the top-ten popup on its own, outside the main arena panel. It requests the ranking
    /// and hides every row until ShowFirstTenPaihangbang arrives, and it closes the main info view,
    /// which the close and go-to-arena callbacks reopen.
    /// </summary>
    public static void FirstTenOpen()
    {
        AudioManager.PlayOnce("m152");

        myuifirstten = UIManager.InstantiateToParent(MAIN_UI_PATHFIRSTTEN, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "ArenaRanking").gameObject;
        UIEventListener.Get(myuifirstten.transform.Find("close").gameObject).onClick += ArenaRankingCloseCallBack;
        UIEventListener.Get(myuifirstten.transform.Find("gotoarena").gameObject).onClick += ArenaRankingGoToArenaCallBack;

        ArenaCtrl.ServerGetArenaRanking(1);

        GameObject goparent = myuifirstten.transform.Find("content").gameObject;
        int num = goparent.transform.childCount;
        for (int i = 0; i < num; i++)
        {
            goparent.transform.GetChild(i).gameObject.SetActive(false);
        }

        //hiden city maincastle btn
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.MainInfo_JustClose);                
    }

    public static void ShowTheFirst()
    {
        ArenaCtrl.ServerGetArenaRanking(1);
    }

    /// <summary>
    /// fightDataSaveStatus 0 shows the save-defense guide. Any running countdown is cancelled
    /// before a new one starts, so two refreshes never drive the label from two timers started
    /// here.
    /// </summary>
    private void RefreshSaveDef(Dictionary<string, object> dict)
    {
        defStatus = System.Convert.ToInt32(dict["fightDataSaveStatus"]);
        ShowGuide(defStatus == 0);
        defResetTime = System.Convert.ToInt32(dict["fightDataSaveTime"]);
        if (defTimeSchedule != -1)
        {
            TimeManager.RemoveSchedule(defTimeSchedule);
        }
        defTimeSchedule = TimeManager.RunAfterTime(0.5f, UpdateSetDefTime, null);
    }

    /// <summary>
    /// Counts down to defResetTime. For example, a reset time of 1000 with a timestamp of 940
    /// leaves 60, which is formatted into the button label, and the method runs again one second
    /// later. Once the remaining time reaches zero or less, the label reverts to the save caption
    /// and no further run is scheduled.
    /// </summary>
    private void UpdateSetDefTime(object args)
    {
        if (GetInstance() == null)
        {
            return;
        }
        int time = GetInstance().defResetTime - UtilTime.GetTimeStamp();
        if (time > 0)
        {
            transform.Find("arena_myrank/ClassesBtns/savebushu").Find("Label").GetComponent<UILabel>().text = UtilMath.FormatCdTime(time);
            TimeManager.RunAfterTime(1, UpdateSetDefTime, null);
        }
        else
        {
            if (GetObject("arena_myrank/ClassesBtns/savebushu") != null)
            {
                GetObject("arena_myrank/ClassesBtns/savebushu").transform.Find("Label").GetComponent<UILabel>().text = "保存防御";
            }
        }
    }

    /// <summary>
    /// Expects myui to contain ArenaGuide with a savebushu child. The click handler is registered
    /// again on every call, by the child's full path.
    /// </summary>
    private void ShowGuide(bool isShow)
    {
        Transform guideContainer = UtilUnity.FindChild(myui.transform, "ArenaGuide");
        Transform guide = UtilUnity.FindChild(guideContainer, "savebushu");

        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(guide), GuideSaveDef);

        guideContainer.gameObject.SetActive(isShow);

    }

    private void GuideSaveDef(object args)
    {
        ArenaCtrl.Arena_MyRank_SaveBuShu(null);
    }

    /// <summary>
    /// index past the end adds nothing. rankingGrid is looked up once and cached. Each row is a
    /// clone of the left/item0 template, driven by an ArenaRankItem that receives fight_callback
    /// for its challenge action.
    /// </summary>
    private void AddItem2(List<object> objlist, int index, int myRank)
    {
        if (index >= objlist.Count)
        {
            return;
        }
        List<object> playerData = (List<object>)objlist[index];
        int myRank_soldier = System.Convert.ToInt32(playerData[7]);

        Transform goparent = null;

        if (rankingGrid == null)
        {
            goparent = myui.transform.Find("arena_myrank/table2/ScrollParent");
            rankingGrid = goparent.GetComponent<GridHelper>();
        }

        if (myui == null)
        {
            return;
        }

        GameObject item = Sword.GameObjectUtil.Clone(myui.transform.Find("arena_myrank/table2/left/item0").gameObject);
        item.transform.localPosition = Vector3.zero;
        Sword.ArenaRankItem ari = item.AddComponent<Sword.ArenaRankItem>();

        rankingGrid.AddItem(item);

        // Position and scale are set again after the grid takes the item, so it ends at zero local
        // offset and unit scale.
        item.transform.localPosition = Vector3.zero;
        item.transform.localScale = new Vector3(1, 1, 1);
        ari.SetData(playerData, fight_callback);
    }

    /// <summary>
    /// Reads the remaining fight count back from the label set in DoInit and ClientBuyArenaResult.
    /// It refuses at zero or below, and otherwise starts a fight against the id passed by the row.
    /// </summary>
    private void fight_callback(object args)
    {
        AudioManager.PlayOnce("m152");
        int leftfightcount = System.Convert.ToInt32(myui.transform.Find("arena_myrank/userdata/lefttime").gameObject.GetComponent<UILabel>().text);

        if (leftfightcount <= 0)
        {
            TinyTip.Instance().SetTip("今天的挑战次数已经用完了!");
            return;
        }
        string builderid = (string)args;
        TcpRpc.ReqStartArena(builderid);
    }

    /// <summary>
    /// Marks the claim button inside the battle report panel as claimed and disables it, only if
    /// that panel has been created.
    /// </summary>
    public static void SetHasGetReward()
    {
        if (!myui)
        {
            return;
        }

        if (!myui.transform.Find("arena_zhanbao"))
        {
            return;
        }

        myui.transform.Find("arena_zhanbao/content/getreward").gameObject.GetComponent<BoxCollider>().enabled = false;
        myui.transform.Find("arena_zhanbao/content/getreward/label").gameObject.GetComponent<UILabel>().text = "已领取";
        myui.transform.Find("arena_zhanbao/content/getreward/sprite").gameObject.GetComponent<UISprite>().spriteName = "button_04";
    }

    /// <summary>
    /// Acts only while the guide object exists. It restores the main info view and building menu,
    /// destroys the guide and starts guide "5000".
    /// </summary>
    private static void ArenaBgPressCallBack(GameObject go, bool state)
    {
        AudioManager.PlayOnce("m152");

        if (myuiguide)
        {
            Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.MainInfo_JustOpen, new object[0]);            
            BuildingMenu.Show();
            Destroy(myuiguide);
            myuiguide = null;
            BaseMissionGuide.StartGuide("5000", -1);
        }
    }

    private static void ArenaRankingCloseCallBack(GameObject go)
    {
        AudioManager.PlayOnce("m152");
        if (myuifirstten)
        {
            Destroy(myuifirstten);
            myuifirstten = null;
        }
       
        Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.MainInfo_JustOpen, new object[0]);        
    }

    /// <summary>
    /// Destroys all arena UI through Clear before reopening the main info view and then the arena
    /// view, so the arena is rebuilt from scratch.
    /// </summary>
    public static void ArenaRankingGoToArenaCallBack(GameObject go)
    {
        AudioManager.PlayOnce("m152");
        Clear();
        Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.MainInfo_JustOpen, new object[0]);        
        Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.ArenaCtrl, new object[0]);        
    }

    public static void ShowTheFirst(string name)
    {
        GameObject building3d = UIManager.Find("3dUiRoot/3dUiPanel/arenabuilding");
        if (building3d)
        {
            building3d.transform.Find("label").gameObject.GetComponent<UILabel>().text = name;
        }
    }

    /// <summary>
    /// The stored value has the form userId#year#month#day. A castle below level 3 gives 0. A
    /// missing record, or one from another user, is reseeded with day 0, which never matches a
    /// calendar day, and counts as 1. Otherwise the result is 0 only when the stored date equals
    /// today's server date.
    /// </summary>
    static int GetCanGetRewardCount()
    {
        if (CityBuildingCtrl.Instance != null && CityBuildingCtrl.Instance.GetMainCastleLevel() < 3)
        {
            return 0;
        }
        DateTime now = UtilTime.GetServerDateTime();
        string lastGetReward = ClientStore.GetArena();

        if (lastGetReward.Equals(string.Empty))
        {
            ClientStore.SetArena(ClientStore.GetUserId() + "#" + now.Year.ToString() + "#" + now.Month.ToString() + "#" + "0");
            return 1;
        }

        string[] lgrs = lastGetReward.Split('#');
        string userid = lgrs[0];
        int year = System.Convert.ToInt32(lgrs[1]);
        int month = System.Convert.ToInt32(lgrs[2]);
        int day = System.Convert.ToInt32(lgrs[3]);

        if (!ClientStore.GetUserId().Equals(userid))
        {
            ClientStore.SetArena(ClientStore.GetUserId() + "#" + now.Year.ToString() + "#" + now.Month.ToString() + "#" + "0");
            return 1;
        }
        if (now.Year == year && now.Month == month && now.Day == day)
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Records today's server date in the same userId#year#month#day form that GetCanGetRewardCount
    /// parses.
    /// </summary>
    static void UpdateLastGetRewardTime()
    {
        DateTime now = UtilTime.GetServerDateTime();
        ClientStore.SetArena(ClientStore.GetUserId() + "#" + now.Year.ToString() + "#" + now.Month.ToString() + "#" + now.Day.ToString());
    }

    #region 监听刷新界面数据

    /// <summary>
    /// Creates the panel and component on first use and immediately requests the arena data and
    /// reward status. Later calls only reactivate the existing object. instance stays null when the
    /// prefab already carries an Arena component.
    /// </summary>
    public static Arena Instance()
    {
        if (instance == null)
        {
            myui = UIManager.InstantiateToParent(MAIN_UI_PATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "Arena").gameObject;
            if (!myui.GetComponent<Arena>())
            {
                instance = myui.AddComponent<Arena>();
            }

            ServerGetArenaMessage();
            RequestIsDuringEvent();
        }
        else {
            instance.gameObject.SetActive(true);
        }

        return instance;
    }

    public static Arena GetInstance()
    {
        return instance;
    }
    public static bool IsArenaOpen()
    {
        if (myui != null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool IsArenaFirstTenOpen()
    {
        if (myuifirstten != null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// arenaTime is bound lazily because its label lives in arena_myrank, which DoInit creates
    /// later. Until the label exists, the lookup is retried every frame. After that, the fight
    /// cooldown is rendered every frame, and the clear-cooldown button shows only while the
    /// cooldown is above zero.
    /// </summary>
    void LateUpdate()
    {
        if (arenaTime == null && myui != null)
        {
            GameObject time = GetObject("arena_myrank/userdata/arena_time/time");
            if (time != null)
            {
                arenaTime = time.GetComponent<UILabel>();
                Transform transClearCd = UtilUnity.FindChild(myui.transform, "clearcd");
                clearCd = transClearCd.gameObject;
                UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(transClearCd), ClearCD);
            }
        }
        if (arenaTime != null)
        {
            arenaTime.text = UtilTime.GetTimeString(Sword.Singleton<Sword.ArenaModel>.Instance.FightCDTime, "hh:mm:ss");
            if (Sword.Singleton<Sword.ArenaModel>.Instance.FightCDTime > 0)
            {
                clearCd.SetActive(true);
            }
            else
            {
                clearCd.SetActive(false);
            }
        }
        // Every fifth frame, MainView.IsShowing is forced back to false while the arena is up.
        if (Time.frameCount % 5 == 0)
        {
            if (Sword.MainView.IsShowing)
            {
                Sword.MainView.IsShowing = false;
            }
        }
    }

    /// <summary>
    /// Asks for confirmation with the current clear cost from ArenaModel. Only a confirmed answer
    /// sends the clear-cooldown request in OnClearCD.
    /// </summary>
    static void ClearCD(object args)
    {
        AlertDialog.ShowDialog(OnClearCD, null, "提示", string.Format("确定花费[00FF00]{0}[-]军费消除竞技时间吗？", Sword.Singleton<Sword.ArenaModel>.Instance.FightCDCost), new string[] { "确定", "返回" }, AlertDialog.Style.Pay);
    }

    static void OnClearCD(bool isSure, object args)
    {
        if (isSure)
        {
            TcpRpc.Call(RpcDispatch.RPC_SERVER_ARENA_CLEAR_CD, null);
        }
    }

    /**
	 * 更新界面数据
	 */
    public void OnHeroRefresh(int tempKey, object tempObj)        //Key为主键
    {
        if (myui == null)
        {
            return;
        }


        // Uses the first GridHelper found under the panel and the ranking item0 row as the clone
        // template. Both are cached after the first lookup.
        if (scrollParent == null)
        {
            scrollParent = (GridHelper)myui.GetComponentInChildren<GridHelper>();
        }

        if (item == null)
        {
            item = Sword.GameObjectUtil.FindChildByName(myui, "arena_paihangbang/content/item0");
        }
        if (scrollParent != null)
        {
            // Rows are created once per DataArena key and updated in place on later refreshes.
            // Keys that disappear from the model keep their rows here.
            foreach (KeyValuePair<int, object> pair in Sword.Singleton<Sword.ArenaModel>.Instance.DataArena)
            {
                int tempKey2 = pair.Key;
                if (!rankingItemDic.ContainsKey(tempKey2))
                {
                    GameObject temp = Sword.GameObjectUtil.Clone(item);
                    temp.transform.parent = scrollParent.transform;
                    temp.transform.localScale = new Vector3(1, 1, 1);
                    Sword.ArenaItem arenaItem = temp.AddComponent<Sword.ArenaItem>();
                    rankingItemDic[tempKey2] = arenaItem;

                    scrollParent.AddItem(temp);

                    temp.SetActive(true);
                }
                List<object> dataList = (List<object>)pair.Value;
                rankingItemDic[tempKey2].SetData(dataList, tempKey2);
            }

        }
    }

    /// <summary>
    /// Unlike OnHeroRefresh, this handler deletes all report rows and rebuilds one row per
    /// ArenaReport entry on every event. It does nothing until both the grid and the template
    /// exist, which requires the report panel to have been created.
    /// </summary>
    public void OnAreanReport(int tempKey, object tempObj)        //Key为主键
    {
        if (myui == null)
        {
            return;
        }
        if (reportScrollParent == null)
        {
            GameObject go = Sword.GameObjectUtil.FindChildByName(myui, "arena_zhanbao/ScrollParent");
            if (go != null)
            {
                reportScrollParent = go.GetComponent<GridHelper>();
            }
        }
        if (reportItem == null)
        {
            reportItem = Sword.GameObjectUtil.FindChildByName(myui, "arena_zhanbao/content/item0");
        }
        if (reportScrollParent != null && reportItem != null)
        {
            reportScrollParent.DelAllChild();
            foreach (KeyValuePair<int, object> pair in Sword.Singleton<Sword.ArenaModel>.Instance.ArenaReport)
            {
                GameObject temp = Sword.GameObjectUtil.Clone(reportItem);
                temp.transform.parent = reportScrollParent.transform;
                temp.transform.localScale = new Vector3(1, 1, 1);
                Sword.ArenaReportItem item = temp.AddComponent<Sword.ArenaReportItem>();

                reportScrollParent.AddItem(temp);
                temp.SetActive(true);

                item.SetData((List<object>)pair.Value);
            }
        }
    }
    #endregion
}
