/*
 * Drives an account summary panel. A static Open instantiates the panel prefab and attaches this
 * component. Awake then caches child widgets by name, registers their click handlers and hides the
 * panel until SetVisible(true) fills it from the user, building and rank models through InitUI.
 * Three child popups (nickname edit, rank detail and dark-matter change) live in static fields,
 * and each opener destroys the other two so only one is shown at a time. Hiding ends in Clear,
 * which destroys the main panel and every popup and resets the static instance, so the next Open
 * builds everything again.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Sword;
using NewbieGuide;
using DG.Tweening;
public class AccountInformation : MonoBehaviour
{
    /// <summary>
    /// Runs when Open adds this component, after myui is already assigned, so each Find resolves
    /// against the freshly instantiated prefab. A child name that is absent makes Find return null,
    /// and the .gameObject access then throws. Registration must follow the lookups because it
    /// reads these fields.
    /// </summary>
    void Awake()
    {

        this.background = myui.transform.Find("background").gameObject;
        this.changegas = myui.transform.Find("changegas").gameObject;
        this.changedark = myui.transform.Find("changedark").gameObject;
        this.changejing = myui.transform.Find("changejing").gameObject;
        this.changename = myui.transform.Find("changename").gameObject;
        this.changenamecertain = myui.transform.Find("changenamecertain").gameObject;
        this.changenamerandon = myui.transform.Find("changenamerandon").gameObject;
        this.darknum = myui.transform.Find("darknum").gameObject;
        this.gaschanliang = myui.transform.Find("gaschanliang").gameObject;
        this.gasnum = myui.transform.Find("gasnum").gameObject;
        this.jingchanliang = myui.transform.Find("jingchanliang").gameObject;
        this.jingnum = myui.transform.Find("jingnum").gameObject;
        this.level = myui.transform.Find("level").gameObject;
        this.nickname = myui.transform.Find("nickname").gameObject;
        this.personnum = myui.transform.Find("personnum").gameObject;
        this.uid = myui.transform.Find("uid").gameObject;
        this.Progress = myui.transform.Find("Progress Bar").gameObject;
        this.markLvName = myui.transform.Find("MarkLvName").gameObject;
        this.btn_markInfo = myui.transform.Find("MarkInfo").gameObject;
        this.markExtra = myui.transform.Find("markExtra").gameObject;
        this.btn_close = myui.transform.Find("btn_close").gameObject;
        this.nextlevel = myui.transform.Find("nextlevel").gameObject;
        Registration();
        myui.SetActive(false);
    }


    /// <summary>
    /// Registers clicks by each widget's full hierarchy path. Widgets that were not found are
    /// skipped rather than registered. Only these seven widgets get handlers here.
    /// </summary>
    void Registration()
    {
        if (background)
        {
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(background.transform), background_callback);
        }
        if (changename)
        {
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(changename.transform), changename_callback);
        }
        if (changenamerandon)
        {
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(changenamerandon.transform), changenamerandon_callback);
        }
        if (changedark)
        {
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(changedark.transform), changedark_callback);
        }

        if (btn_markInfo != null)
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(btn_markInfo.transform), markInfoCallBack);

        if (btn_close != null)
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(btn_close.transform), btn_close_CallBack);
        if (nextlevel != null)
        {
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(nextlevel.transform), nextlevel_callback);
        }
    }

    /// <summary>
    /// Tapping the backdrop closes the panel through ViewMgr only while the position tween is not
    /// running, so a tap during the slide animation is ignored.
    /// </summary>
    void background_callback(object args)
    {

        if (!myui.GetComponent<TweenPosition>().enabled)
        {
            ViewMgr.Instance.Close(ViewMgr.Old.AccountInformation);
        }

    }

    void bg2_callback(object args)
    {
        if (changenamecertain.activeSelf == true)
        {
            this.changenamecertain.SetActive(false);
            this.changenamerandon.SetActive(false);
        }

    }

    /// <summary>
    /// Uses the same close rule as the backdrop, except that a panel with no TweenPosition
    /// component also closes.
    /// </summary>
    void btn_close_CallBack(object args)
    {
        TweenPosition jugeback = myui.GetComponent<TweenPosition>();
        if (jugeback == null || !jugeback.enabled)
        {
            ViewMgr.Instance.Close(ViewMgr.Old.AccountInformation);
        }
    }

    /// <summary>
    /// Passes onActive so the rank view can toggle this panel's GameObject.
    /// </summary>
    void markInfoCallBack(object args)
    {
        ViewMgr.Instance.Close(ViewMgr.Old.AccountInformation);
        //Must after close.
        Rank.Instance(onActive).SetVisible(true);
    }

    void changegas_callback(object args)
    {
        Clear();
        ViewMgr.Instance.Open(ViewMgr.Old.CashShop_OpenResShop);
    }

    /// <summary>
    /// Opens the dark-matter popup after destroying the nickname and rank popups. A second tap
    /// while it is open does nothing. Its close button leads to changedarkcancel_callback.
    /// </summary>
    void changedark_callback(object args)
    {

        if (myui3)
        {
            Destroy(myui3);
            myui3 = null;
        }
        if (myui2)
        {
            Destroy(myui2);
            myui2 = null;
        }
        if (myui4 != null)
        {
            return;
        }
        myui4 = UIManager.InstantiateToParent(DARK_UI_PATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "ChangeDark").gameObject;
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(myui4.transform.Find("bg2/btn_close")), changedarkcancel_callback);
    }

    void changejing_callback(object args)
    {
        Clear();
        ViewMgr.Instance.Open(ViewMgr.Old.CashShop_OpenResShop);
    }

    void changejunfei_callback(object args)
    {
        Clear();
        ViewMgr.Instance.Open(ViewMgr.Old.VipCtrl);
    }

    /// <summary>
    /// Builds the nickname popup prefilled with the stored nickname, then wires the input's change
    /// hook and the random-name, cancel and confirm buttons. The other two popups are destroyed
    /// first, and a nickname popup that is already open is kept as is.
    /// </summary>
    void changename_callback(object args)
    {
        if (myui3)
        {
            Destroy(myui3);
            myui3 = null;
        }
        if (myui4)
        {
            Destroy(myui4);
            myui4 = null;
        }
        if (myui2)
        {
            return;
        }
        myui2 = UIManager.InstantiateToParent(NICHNAME_UI_PATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "NickName").gameObject;
        myui2.transform.Find("nicknameinput").gameObject.GetComponent<UIInput>().value = Singleton<UserData>.Instance.Nickname;
        myui2.transform.Find("nicknameinput").gameObject.GetComponent<UIInput>().onChange.Add(new EventDelegate(this, "OnNameChange"));
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(myui2.transform.Find("changenamerandon")), changenamerandon_callback);
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(myui2.transform.Find("no")), changenamecancel_callback);
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(myui2.transform.Find("yes")), changenamecertain2_callback);

        // firstsetnickname chooses which of the two markers is shown: 0 shows "free", any other
        // value shows "unfree".
        myui2.transform.Find("free").gameObject.SetActive(firstsetnickname == 0);
        myui2.transform.Find("unfree").gameObject.SetActive(!(firstsetnickname == 0));

    }

    /// <summary>
    /// Fills the rank popup for the level after the one derived from Jungong. For example, Jungong
    /// that maps to level 3 shows level 4's name, threshold and extra reward. The levels are
    /// computed before the open check, but they are only used when a new popup is built.
    /// </summary>
    void nextlevel_callback(object args)
    {
        int curRankLevel = RankInfo.GetLevelByJungong(Singleton<UserData>.Instance.Jungong);
        int nextRankLevel = curRankLevel + 1;
        if (myui2)
        {
            Destroy(myui2);
            myui2 = null;
        }
        if (myui4)
        {
            Destroy(myui4);
            myui4 = null;
        }
        if (myui3)
        {
            return;
        }
        myui3 = UIManager.InstantiateToParent(RANK_UI_PATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "Rank").gameObject;

        // A zero threshold for the next level is treated as the top rank, so placeholders replace
        // the next-level values and the current value has no real denominator.
        if (RankInfo.GetJunGong(nextRankLevel) == 0)
        {
            myui3.transform.Find("bg2/nextrank").GetComponent<UILabel>().text = "最高等级";
            myui3.transform.Find("bg2/currank").GetComponent<UILabel>().text = string.Format("{0} / {1}", Singleton<UserData>.Instance.Jungong, "-----");
            myui3.transform.Find("bg2/nextluoduo").GetComponent<UILabel>().text = "---";
            myui3.transform.Find("bg2/nextrankvalue").GetComponent<UILabel>().text = "---";
        }
        else
        {
            myui3.transform.Find("bg2/nextrank").GetComponent<UILabel>().text = RankInfo.GetNameByLevel(nextRankLevel);
            myui3.transform.Find("bg2/currank").GetComponent<UILabel>().text = string.Format("{0} / {1}", Singleton<UserData>.Instance.Jungong, RankInfo.GetJunGong(nextRankLevel));
            myui3.transform.Find("bg2/nextluoduo").GetComponent<UILabel>().text = RankInfo.GetExtraRewardByLevel(nextRankLevel).ToString() + "%";
            myui3.transform.Find("bg2/nextrankvalue").GetComponent<UILabel>().text = RankInfo.GetJungongByLevel(nextRankLevel).ToString();
        }
        // The current-level reward and the progress bar are set in both branches.
        myui3.transform.Find("bg2/curluoduo").GetComponent<UILabel>().text = RankInfo.GetExtraRewardByLevel(curRankLevel).ToString() + "%";
        myui3.transform.Find("bg2/Progress Bar").GetComponent<UISlider>().value = RankInfo.GetExpProgressByJungong(Singleton<UserData>.Instance.Jungong);
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(myui3.transform.Find("bg2/btn_close")), rankcancel_callback);
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(myui3.transform.Find("bg2/nextlevel")), ranknextlevel_callback);
    }
    /// <summary>
    /// On each change, removes every character with code 12288, every space, newline and semicolon,
    /// then writes the filtered text back into the input. For example, "a b;c" becomes "abc".
    /// </summary>
    void OnNameChange()
    {
        if (myui2 == null)
        {
            return;
        }
        string value = myui2.transform.Find("nicknameinput").gameObject.GetComponent<UIInput>().value;
        string filteredName = string.Empty;
        for (int j = 0; j < value.Length; j++)
        {
            if (value[j] != 12288 && value[j] != ' ' && value[j] != '\n' && value[j] != ';')
            {
                filteredName += value[j];
            }
        }
        myui2.transform.Find("nicknameinput").gameObject.GetComponent<UIInput>().value = filteredName;
    }

    /// <summary>
    /// Rejects an empty name, or one equal to the stored nickname, with an error dialog. Otherwise
    /// it sends the name to the server and closes the popup at once, without waiting for any reply.
    /// </summary>
    void changenamecertain2_callback(object args)
    {
        if (myui2 == null)
        {
            return;
        }
        string value = myui2.transform.Find("nicknameinput").gameObject.GetComponent<UIInput>().value;
        if (value == string.Empty)
        {
            AlertDialog.ShowDialog(OnShowTip, null, "提示", "昵称不能为空!", new string[] { "确定" }, AlertDialog.Style.Error);
            return;
        }
        if (value == Singleton<UserData>.Instance.Nickname)
        {
            AlertDialog.ShowDialog(OnShowTip, null, "提示", "请修改昵称!", new string[] { "确定" }, AlertDialog.Style.Error);
            return;
        }
        // The RPC takes a single-element argument list holding the new name.
        List<object> arguments = new List<object>() {
      myui2.transform.Find("nicknameinput").gameObject.GetComponent<UIInput>().value
    };
        TcpRpc.Call(RpcDispatch.RPC_SERVER_CHANGE_NICKNAME, arguments);
        changenamecancel_callback(null);
    }

    /// <summary>
    /// Clear runs before the fight check, so every panel is destroyed even when IsCanFight refuses
    /// and no scene change follows.
    /// </summary>
    void ranknextlevel_callback(object args)
    {
        Clear();
        AudioManager.PlayFirstLevelBtnAudio();
        if (!StarUserInfo.IsCanFight())
        {
            return;
        }
        SceneManager.Instance.GoToScene(SceneType.Galaxy);
    }

    /// <summary>
    /// Each cancel handler destroys only its own popup and nulls its static field, so the matching
    /// opener can build that popup again.
    /// </summary>
    void rankcancel_callback(object args)
    {
        if (myui3)
        {
            Destroy(myui3);
            myui3 = null;
        }
    }

    void changenamecancel_callback(object args)
    {
        if (myui2)
        {
            Destroy(myui2);
            myui2 = null;
        }
    }

    void changedarkcancel_callback(object args)
    {
        if (myui4)
        {
            Destroy(myui4);
            myui4 = null;
        }
    }

    /// <summary>
    /// Only sends the request; nothing here changes the input.
    /// </summary>
    void changenamerandon_callback(object json)
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_NICKNAME, null);
    }

    void changeprotecttime_callback(object json)
    {
        Clear();
        ViewMgr.Instance.Open(ViewMgr.Old.CashShop_OpenProtectShop);
    }

    /// <summary>
    /// Does not toggle activity. After the wait it destroys every panel through Clear and shows the
    /// building menu.
    /// </summary>
    IEnumerator YieldSetActive(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Clear();
        BuildingMenu.Show();
    }

    /// <summary>
    /// When showing, returns early if the panel is already active and has a TweenPosition.
    /// Otherwise it activates the panel, hides the two inline name widgets, closes the building
    /// menu, fades the backdrop in over 0.25 seconds, enables its collider and refreshes the data.
    /// </summary>
    public void SetVisible(bool visible)
    {
        if (visible)
        {
            if (myui.GetComponent<TweenPosition>() != null && myui.activeSelf == true)
            {
                return;
            }
            myui.SetActive(true);
            this.changenamecertain.SetActive(false);
            this.changenamerandon.SetActive(false);

            //New UI close old UI.
            ViewMgr.Instance.Close(ViewMgr.Old.BuildingMenu);

            this.background.GetComponent<UISprite>().alpha = 0;
            TweenAlpha.Begin(this.background, 0.25f, 1);
            this.background.GetComponent<BoxCollider>().enabled = true;

            InitUI();
        }
        else
        {
            // Hiding starts a fade-out, disables the backdrop collider so it takes no more taps,
            // and schedules YieldSetActive(0). That coroutine destroys the panel after the
            // zero-second wait rather than keeping it hidden.
            this.background.GetComponent<UISprite>().alpha = 1;
            TweenAlpha.Begin(this.background.gameObject, 0.25f, 0);
            StartCoroutine(YieldSetActive(0.0f));
            this.background.GetComponent<BoxCollider>().enabled = false;
        }


        // Gives every FightChooseEffect child a 0.5 second duration. They ease in and out when
        // shown and ease out when hidden, then each is told to show or hide.
        var chooseEffects = myui.GetComponentsInChildren<FightChooseEffect>();
        foreach (var item in chooseEffects)
        {
            if (visible)
            {
                item.duration = 0.5f;
                item.mMethod = UITweener.Method.EaseInOut;
            }
            else
            {
                item.duration = 0.5f;
                item.mMethod = UITweener.Method.EaseOut;
            }
            item.Show(visible);
        }
    }

    /// <summary>
    /// Reads every value fresh on each call; nothing is cached between openings.
    /// </summary>
    public void InitUI()
    {

        this.uid.GetComponent<UILabel>().text = ClientStore.GetUserId();
        this.nickname.GetComponent<UILabel>().text = Singleton<RoleModel>.Instance.RoleInfo.NickName;
        this.level.GetComponent<UILabel>().text = ExpInfo.GetLevelByExp(Singleton<UserData>.Instance.Exp).ToString();
        // Each resource line shows the current amount over the total capacity, with both numbers
        // formatted by UtilMath.FormatDouHao.
        this.jingnum.GetComponent<UILabel>().text = UtilMath.FormatDouHao(Singleton<UserData>.Instance.GetMineral()) + "/" + UtilMath.FormatDouHao(CityBuildingCtrl.GetMineralTotalCapacity());
        this.gasnum.GetComponent<UILabel>().text = UtilMath.FormatDouHao(Singleton<UserData>.Instance.GetGas()) + "/" + UtilMath.FormatDouHao(CityBuildingCtrl.GetGasTotalCapacity());
        this.darknum.GetComponent<UILabel>().text = UtilMath.FormatDouHao(Singleton<UserData>.Instance.GetDarkMatter()) + "/" + UtilMath.FormatDouHao(CityBuildingCtrl.GetDarkMatterTotalCapacity());
        this.jingchanliang.GetComponent<UILabel>().text = UtilMath.FormatDouHao(Singleton<BuildingModel>.Instance.GetTotalProduceSpeedPerHour(CapacityType.Mineral)).ToString();
        this.gaschanliang.GetComponent<UILabel>().text = UtilMath.FormatDouHao(Singleton<BuildingModel>.Instance.GetTotalProduceSpeedPerHour(CapacityType.Gas)).ToString();
        this.personnum.GetComponent<UILabel>().text = string.Concat(Singleton<RallyModel>.Instance.GetPopulationSum(1), "/", Singleton<UserData>.Instance.GetMaxPopulation().ToString());

        this.markLvName.GetComponent<UILabel>().text = RankInfo.GetNameByJungong(Singleton<UserData>.Instance.Jungong);
        this.markExtra.GetComponent<UILabel>().text = string.Format("{0}%", RankInfo.GetExtraRewardByJungong(Singleton<UserData>.Instance.Jungong));

        // The experience text shows progress within the current level. For example, Exp 1500 with
        // thresholds of 1000 for the current level and 2000 for the next shows "500 / 1000". A
        // zero threshold for the next level shows the raw total over a placeholder.
        int curLevel = ExpInfo.GetLevelByExp(Singleton<UserData>.Instance.Exp);
        int nextLevel = curLevel + 1;
        if (ExpInfo.GetExpByLevel(nextLevel) != 0)
        {
            myui.transform.Find("curexp").GetComponent<UILabel>().text = string.Format("{0} / {1}", Singleton<UserData>.Instance.Exp - ExpInfo.GetExpByLevel(curLevel), ExpInfo.GetExpByLevel(nextLevel) - ExpInfo.GetExpByLevel(curLevel));
        }
        else
        {
            myui.transform.Find("curexp").GetComponent<UILabel>().text = string.Format("{0} / {1}", Singleton<UserData>.Instance.Exp, "-----");
        }
        Progress.GetComponent<UISlider>().value = ExpInfo.GetLevelUpProgress(Singleton<UserData>.Instance.Exp);

        myui.transform.Find("RankIcon").GetComponent<UISprite>().spriteName = RankInfo.GetRankIconByJunGong(Singleton<UserData>.Instance.Jungong);
    }

    /// <summary>
    /// Destroys the main panel (which also removes this component) and each popup, then nulls every
    /// static so Open and the popup openers rebuild from scratch. With nothing open, it only resets
    /// instance.
    /// </summary>
    public static void Clear()
    {
        if (myui)
        {
            Destroy(myui);
            instance = null;
            myui = null;
        }
        if (myui2)
        {
            Destroy(myui2);
            myui2 = null;
        }
        if (myui3)
        {
            Destroy(myui3);
            myui3 = null;
        }
        if (myui4)
        {
            Destroy(myui4);
            myui4 = null;
        }
        instance = null;
    }

    private static string MAIN_UI_PATH = "UI/Panels/AccountInformation";
    private static string NICHNAME_UI_PATH = "UI/Panels/NickName";
    private static string RANK_UI_PATH = "UI/Panels/Rank";
    private static string DARK_UI_PATH = "UI/Panels/ChangeDark";

    /// <summary>
    /// These fields are static so the static Clear, Open and server handlers can reach them. myui
    /// is the main panel, myui2 the nickname popup, myui3 the rank popup and myui4 the dark-matter
    /// popup.
    /// </summary>
    private static GameObject myui, myui2, myui3, myui4;
    private GameObject background;
    private GameObject changegas, changedark, changejing, changename, changenamecertain, changenamerandon;
    private GameObject darknum, gaschanliang, gasnum, jingchanliang, jingnum, level, nickname, personnum, uid;
    private GameObject Progress, markLvName, btn_markInfo, markExtra, btn_close;
    private GameObject nextlevel;
    /// <summary>
    /// Set only when Open adds the component; null means no panel currently exists.
    /// </summary>
    private static AccountInformation instance;
    public static int firstsetnickname = 0;// 0表示免费

    /// <summary>
    /// Asks ViewMgr to open the panel, then returns whatever the static instance holds at that
    /// point, which may be null.
    /// </summary>
    public static AccountInformation Instance()
    {
        ViewMgr.Instance.Open(ViewMgr.Old.AccountInformation);
        return instance;
    }

    /// <summary>
    /// Builds the panel only when no instance exists. AddComponent runs Awake immediately, and
    /// Awake needs myui already set. If the prefab already carries the component, instance is left
    /// null.
    /// </summary>
    public static void Open()
    {
        if (instance == null)
        {

            myui = UIManager.InstantiateToParent(MAIN_UI_PATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "AccountInformation").gameObject;
            if (!myui.GetComponent<AccountInformation>())
            {
                instance = myui.AddComponent<AccountInformation>();
            }
        }
    }

    /// <summary>
    /// Does nothing when no panel exists; otherwise hiding leads to Clear.
    /// </summary>
    public static void Close()
    {
        if (instance != null)
        {
            instance.SetVisible(false);
        }
    }
    //回调判断是否修改成功
    public static void OnNicknameChange(object json)
    {

        // Expects a list whose first element is a dictionary holding a string under "nickname".
        // Any other shape throws on the casts.
        List<object> mainVariables = (List<object>)(json);
        Dictionary<string, object> mainVars = (Dictionary<string, object>)(mainVariables[0]);
        string nickname = (string)(mainVars["nickname"]);

        // The stored nickname is updated first. The new name then goes to the newbie guide when
        // the guide is running, otherwise to this panel's label if the panel exists.
        if (Singleton<UserData>.Instance != null)
        {

            Singleton<UserData>.Instance.Nickname = nickname;
        }
        UtilLog.LogDebug(NewbieGuideCtrl.IsRunningGuide());
        if (NewbieGuideCtrl.IsRunningGuide())
        {
            NewbieGuideGetName.OnChangeNameSuccess(nickname);
        }
        else
        {
            if (instance)
            {

                instance.nickname.GetComponent<UILabel>().text = nickname;
            }

        }
    }

    /// <summary>
    /// Reads a result code from the first element. Code 0 notifies the guide only when its
    /// change-name state is BeginChange, 1 and 2 show error dialogs, and 3 shows a dialog whose
    /// choice goes to GoToCashShop. Any other code is ignored.
    /// </summary>
    public static void OnChangeNickname(object json)
    {
        var jsonArray = (List<object>)json;
        var result = Convert.ToInt32(jsonArray[0]);
        if (result == 0)
        {
            if (Singleton<GuideModel>.Instance.State == GuideModel.ChangeNameState.BeginChange)
            {
                GlobalDispatcher.Instance.Dispatch(GuideModel.Const.Notify.SERVER_NICK_NAME_CHANGE);
            }
        }
        if (result == 1)
        {
            AlertDialog.ShowDialog(OnShowTip, null, "提示", "昵称不合法!", new string[] { "确定" }, AlertDialog.Style.Error);
        }
        if (result == 2)
        {
            AlertDialog.ShowDialog(OnShowTip, null, "提示", "昵称已存在!", new string[] { "确定" }, AlertDialog.Style.Error);
        }

        if (result == 3)
        {
            AlertDialog.ShowDialog(GoToCashShop, null, "军费不足!", string.Empty, new string[] { "去充值", "返回" }, AlertDialog.Style.Welcome);
        }
    }

    /// <summary>
    /// Only the confirming choice acts: it plays the button sound, destroys every panel and opens
    /// VipCtrl.
    /// </summary>
    static void GoToCashShop(bool isSure, object args)
    {
        if (!isSure)
        {
            return;
        }
        AudioManager.PlaySecondLevelBtnAudio();
        Clear();
        ViewMgr.Instance.Open(ViewMgr.Old.VipCtrl);
    }

    public static void OnShowTip(bool isSure, object args)
    {
        //No need to call anything here.
    }
    //客户端获得昵称
    public static void OnClientGetNickNmae(object json)
    {
        // The notification is dispatched on every call. After that, the name goes to the guide
        // when it is running, otherwise into the nickname input, and it is dropped if that popup
        // is closed.
        GlobalDispatcher.Instance.Dispatch(GuideModel.Const.Notify.SERVER_GET_NICK_NAME, json);
        if (NewbieGuideCtrl.IsRunningGuide())
        {
            NewbieGuideGetName.OnClientGetNickNmae(json);
            return;
        }
        if (!myui2)
        {
            return;
        }
        // The first element is cast to a string and shown whole.
        var jsonArray = (List<object>)json;
        var result = (string)(jsonArray[0]);

        myui2.transform.Find("nicknameinput").gameObject.GetComponent<UIInput>().value = result;
    }

    /// <summary>
    /// Toggles this component's GameObject.
    /// </summary>
    void onActive(bool active)
    {
        this.gameObject.SetActive(active);
    }

}
