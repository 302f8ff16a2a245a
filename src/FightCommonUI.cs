/*
 * Drives the battle HUD: the header with both players' levels, names and countdown, the loot
 * counters, the destruction percentage and stars, the scrolling list of troop-type slots, the
 * support-soldier slots and the support-payment popup. Open instantiates the prefab into the
 * static root myui and attaches this component, whose Awake caches every child by path, wires the
 * click handlers and then hides the root. Most button clicks are passed out through onBtnClick as
 * a ButtonFlag, while slot clicks call SelectArmy directly. A normal slot and a support slot share
 * one selection state, kept in supportsoldierselect, selectedbtn and supportselectedbtn. Clear
 * destroys the root and the popup and resets instance, so the next Instance or Open call builds
 * everything again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sword;
using UnityEngine;

public class FightCommonUI : ComCacheObject
{
    /// <summary>
    /// Values that onBtnClick receives; exitbattle is assigned reutrnhome, so both names carry the
    /// value 0 and a handler cannot tell them apart.
    /// </summary>
    public enum ButtonFlag
    {
        reutrnhome = 0,
        next,
        selectall,
        unselectall,
		supportsoldier,
        supportsoldier_certain,
        supportsoldier_cancel,
        autoai,
        soldierbtnclick,
        exit,
        checkresult,
        over,
        exitbattle = reutrnhome,
    }
    public delegate void ButtonFlagDelegate(ButtonFlag flag);
    #region controller variable
    /// <summary>
    /// The support list below fills at most three slots, written as the literal 3 in
    /// SetSupportSoldierSelectList.
    /// </summary>
    private const int MAX_SUPPORT_SOILDER = 3; //最多支持三只
    /// <summary>
    /// Static root of the instantiated HUD prefab; Open sets it before AddComponent, because Awake
    /// resolves every child path through it.
    /// </summary>
    public static GameObject myui = null;
    /// <summary>
    /// Static payment or shortage popup, shared by ShowAskForWhetherPayJunFei and
    /// ShowJunFeiNotEnough and destroyed by Clear and the Hide methods.
    /// </summary>
    private static GameObject tip = null;
    /// <summary>
    /// Stays null until Open attaches the component, and is reset by Clear.
    /// </summary>
    private static FightCommonUI instance = null;
    private GameObject resource = null;
    private GameObject resource_jingnum = null;
    private GameObject resource_gasnum = null;
    private GameObject resource_anwuzhinum = null;
    private GameObject resource_addResLab = null;

    private GameObject hasresource = null;
    private GameObject hasresource_jingnum = null;
    private GameObject hasresource_gasnum = null;
    private GameObject hasresource_anwuzhinum = null;
    private GameObject hasresource_jingprogressbar = null;
    private GameObject hasresource_gasprogressbar = null;
    private static string MAIN_UI_PATH = "UI/Panels/FightCommonUI"; //UI路径
    private static string TIP_UI_PATH = "UI/Panels/SupportSoldierTip";
    private GameObject header = null;
    private GameObject header_gong_LV = null;
    private GameObject header_gong_username = null;
    private GameObject header_fang_LV = null;
    private GameObject header_fang_username = null;
    private GameObject header_time = null;
    private GameObject header_time_time = null;
    private GameObject header_returnbutton = null;
    private GameObject header_returnbutton_text = null;
    private GameObject next = null;
    private GameObject next_jingnum = null;
    private GameObject soldierlist = null;
    private GameObject soldierlist_scrollviewcamera = null;
    private GameObject soldierlist_completed_percent_label = null;
    private GameObject soldierlist_completed_percent_slider;
    private GameObject soldierlist_completed_star1 = null;
    private GameObject soldierlist_completed_star2 = null;
    private GameObject soldierlist_completed_star3 = null;
    private GameObject soldierlist_personnum_personnum_text = null;
    private GameObject soldierlist_personnum_icon = null;
    private GameObject soldierlist_selectall = null;
    private GameObject soldierlist_scrollbar = null;
    private GameObject soldierlist_down = null;
    private GameObject soldierlist_select = null;
    private GameObject soldierlist_yuanbingbutton = null;
    private GameObject soldierlist_selectAll = null;
    private GameObject soldierlist_huitui = null;
    private GameObject soldierlist_qingqiujunfei = null;
    private GameObject soldierlist_autoai = null;
    private GameObject soldierlist_statusbar = null;
    private GameObject soldierlist_supportsoldier = null;
    private GameObject soldierlist_supportselect = null;
    private GameObject soldierlist_changetarget = null;
    private GameObject guideHand = null;

    private Transform selectedbtn = null;
    private Transform supportselectedbtn = null;
    private Transform tips;
    private UILabel tipsLabel;
    
    #endregion
    #region adapter variable
    private Vector3 soldierliststart = Vector3.zero;
    private Vector3 soldierlistto = Vector3.zero;
    private Vector3 soldierlist_scrollbarstart = Vector3.zero;
    private Vector3 soldierlist_scrollbarto = Vector3.zero;
    /// <summary>
    /// Maps each normal slot transform to the troop type id it shows; an empty string marks a blank
    /// slot, and Init/RefleshUI keep one entry per scrollbar child.
    /// </summary>
    private Dictionary<Transform, string> dicid = new Dictionary<Transform, string>();
    /// <summary>
    /// The same map for support slots; only children of the support panel whose names contain
    /// "soldier" are keys.
    /// </summary>
    private Dictionary<Transform, string> supportdicid = new Dictionary<Transform, string>();
    /// <summary>
    /// Three-state selection mode: true when a support slot is selected, false when a normal slot
    /// is, null when neither; GetSelectedSoldier returns empty on null.
    /// </summary>
    private bool? supportsoldierselect = null;
    /// <summary>
    /// While true, the support button asks for support through onBtnClick; once a non-empty support
    /// list arrives it only toggles the panel.
    /// </summary>
    private bool isReqSupport = true;
    /// <summary>
    /// Set when support troops are deployed, so HideSupportSoldier leaves the panel on screen.
    /// </summary>
    private bool isDeploySupport = false;
    /// <summary>
    /// Receives every forwarded button click; most callbacks do nothing when it is null.
    /// </summary>
    public ButtonFlagDelegate onBtnClick;
    /// <summary>
    /// Tracks which PvP camera ChangeCamera switched to last; it starts true, so the first toggle
    /// goes to the outer camera.
    /// </summary>
    private bool IsInner = true;
    #endregion

    protected FightCommonUI() { }

    /// <summary>
    /// Stays true until the first auto-AI click; SetAutoUI and the auto-AI callback run their
    /// one-time steps only while it is set.
    /// </summary>
    private bool IsFirst = true;
    public Transform GetAutoAiButton()
    {
        if (soldierlist_autoai == null)
        {
            return null;
        }
        return soldierlist_autoai.transform;
    }
    public Transform GetSelectAllButton()
    {
        if (soldierlist_selectall == null)
        {
            return null;
        }
        return soldierlist_selectall.transform;
    }
    public Transform GetStatusBar()
    {
        if (soldierlist_statusbar == null)
        {
            return null;
        }
        return soldierlist_statusbar.transform;
    }
    /// <summary>
    /// Last value passed to SetStatusBar as check, which GetStatus reports.
    /// </summary>
    bool isFull = false;
    public bool GetStatus()
    {
        return isFull;
    }
    public Transform GetYuanBingButton()
    {
        if (soldierlist_yuanbingbutton == null)
        {
            return null;
        }
        return soldierlist_yuanbingbutton.transform;
    }
    /// <summary>
    /// Hiding is destructive: false tears the whole HUD down through Clear, while true only
    /// reactivates the existing root.
    /// </summary>
    public void SetVisible(bool visible)
    {
        if (!visible)
        {
            Clear();
        }
        else
        {
            myui.SetActive(visible);
        }
    }

    /// <summary>
    /// Static, so it also works with no instance; after it runs, Instance() and Open build a fresh
    /// HUD.
    /// </summary>
    public static void Clear()
    {
        if (myui)
        {
            GameObject.Destroy(myui);
            myui = null;
            instance = null;
        }

        if (tip)
        {
            GameObject.Destroy(tip);
            tip = null;
        }
    }

    /// <summary>
    /// Unlike Clear, only deactivates the root and popup, so cached references and slot state
    /// survive.
    /// </summary>
    public static void Hide()
    {
        if( myui )
            myui.gameObject.SetActive(false);

        if (tip)
        {
            tip.gameObject.SetActive(false);
        }
    }

    public void SetAttackInfo(int Level, string Name)
    {
        header_gong_LV.GetComponent<UILabel>().text = Level.ToString();
        header_gong_username.GetComponent<UILabel>().text = Name;
    }

    public void SetDefendInfo(int Level, string Name)
    {
        header_fang_LV.GetComponent<UILabel>().text = Level.ToString();
        header_fang_username.GetComponent<UILabel>().text = Name;
    }

    public void SetCanGetRes(int jingNum, int gasNum)
    {
        resource_jingnum.GetComponent<NumScrollingIconShaking>().SetValue(jingNum, int.MaxValue);
        resource_gasnum.GetComponent<NumScrollingIconShaking>().SetValue(gasNum, int.MaxValue);
    }

    public void SetHaveRes(int hasjingNum, int maxjingNum, int hasgasNum, int maxgasNum)
    {
    }

    /// <summary>
    /// Writes the population as current/max, e.g. 12 and 30 give "12/30", then restarts every scale
    /// tween under the label so each change pulses.
    /// </summary>
    public void SetPopulation(int curPersonNum, int maxPersonNum)
    {
        soldierlist_personnum_personnum_text.GetComponent<UILabel>().text = curPersonNum.ToString() + "/" + maxPersonNum.ToString();
        TweenScale[] components = soldierlist_personnum_personnum_text.GetComponentsInChildren<TweenScale>();
        for (int i = 0; i < components.Length; ++i)
        {
            components[i].enabled = true;
            components[i].ResetToBeginning();
            components[i].PlayForward();
        }
    }

    /// <summary>
    /// Fills the normal slots from a type-id to count map, sorted by key in descending order, one
    /// scrollbar child per entry in sequence, so the scrollbar needs at least as many children as
    /// there are entries.
    /// </summary>
    public void InitSoldierSelectList(Dictionary<string, int> soldierDic)
    {
        Dictionary<string, int> dic = (from o in soldierDic orderby o.Key descending select o).ToDictionary(o => o.Key, p => p.Value);
        int count = 0;
        foreach (KeyValuePair<string, int> pair in dic)
            {
                if (count < dic.Count)
                {
                    string icon = ArmyNatureInfo.GetIcon(UtilString.GetIdFromTypeLevel(pair.Key, 1));
                    Transform tf = soldierlist_scrollbar.transform.GetChild(count);
                    tf.Find("icon").GetComponent<UISprite>().spriteName = icon;
                    tf.Find("star").GetComponent<UILabel>().text = " ";
                    // The 3-character "[b]" prefix is fixed; MinusSoldier, PlusSoldier and
                    // GetSoldierNum strip exactly three characters before parsing the count.
                    tf.Find("num").GetComponent<UILabel>().text = "[b]" + pair.Value.ToString();
                    this.dicid[tf] = pair.Key;
                    
                }
                count++;
            }

            // With six or fewer types, slot dragging is turned off by clearing each drag camera;
            // with seven or more, each slot drags the scroll view camera.
            if(count <= 6)
            {
                UIDragCamera[] drag = soldierlist_scrollbar.GetComponentsInChildren<UIDragCamera>();
                foreach (UIDragCamera d in drag)
                {
                    d.draggableCamera = null;
                }
            }
            else
            {
                UIDragCamera[] drag = soldierlist_scrollbar.GetComponentsInChildren<UIDragCamera>();
                foreach (UIDragCamera d in drag)
                {
                    d.draggableCamera = soldierlist_scrollviewcamera.GetComponent<UIDraggableCamera>();
                }
            }
            
            //军队装补齐空白
            for (; count < this.dicid.Count; count++)
            {
                Transform tf = soldierlist_scrollbar.transform.GetChild(count);
                tf.Find("icon").GetComponent<UISprite>().spriteName = string.Empty;
                tf.Find("star").GetComponent<UILabel>().text = string.Empty;
                tf.Find("num").GetComponent<UILabel>().text = string.Empty;
                this.dicid[tf] = string.Empty;
            }
    }

    public void SetHeaderTime(bool visible)
    {
        header_time_time.SetActive(visible);
        header_time.SetActive(visible);
    }

    private int _leftTime;
    /// <summary>
    /// Formats seconds as m:ss, e.g. 125 gives min 2, sec 5 and "2:05", green above 10 seconds and
    /// red with the blink animation replayed at 10 or less.
    /// </summary>
    public void RefreshLeftTime(int leftTime, bool preparing)
    {
        // Repeated values are skipped, so the animation and the hint fire once per second change;
        // _leftTime starts at 0, so a first call with 0 is ignored.
        if (leftTime == this._leftTime)
        {
            return;
        }
        _leftTime = leftTime;
        int min = leftTime / 60;
        int sec = leftTime % 60;

        string text = string.Empty;
        text += min.ToString();
        text += ":";
        if (sec < 10)
            text += "0";
        text += sec.ToString();

        if (leftTime > 10)
        {
            text = "[00FF00]" + text;
            header_time_time.GetComponent<UILabel>().text = text;
        }
        else
        {
            text = "[FF0000]" + text;
            header_time_time.GetComponent<UILabel>().text = text;
            header_time_time.animation.Stop();
            header_time_time.animation.Play();
        }

        // At one second left, a time-exhausted hint is shown, with the preparing flag choosing
        // between the viewing-phase and the battle message.
        if (leftTime == 1)
        {
            if (preparing)
            {
                HintMsg.ShowMsg("[FFFF00]查看时间已耗尽!");
            }
            else
            {
                HintMsg.ShowMsg("[FFFF00]战斗时间已耗尽!");
            }
        }
    }

    //设置完成度
    public void SetCompleted(int completed)
    {
        if(FunctionConfig.IsNewRally)
        {
            soldierlist_completed_percent_label.GetComponent<UILabel>().text = completed.ToString();
            soldierlist_completed_percent_slider.GetComponent<UISlider>().value = completed / 100f;
        }
        else
        {
            soldierlist_completed_percent_label.GetComponent<UILabel>().text = completed.ToString();
            soldierlist_completed_percent_slider.GetComponent<UILabel>().text = completed.ToString() + "%";
        }
    }
    //撤退按钮
    public void SetReturnText(string text)
    {
        header_returnbutton_text.GetComponent<UILabel>().text = text;
    }

    /// <summary>
    /// Lowers the count of every slot showing this type by one, never below zero; on reaching zero
    /// the icon switches to the same sprite name with "_1" appended.
    /// </summary>
    public void MinusSoldier(string soldierid)
    {
        foreach (KeyValuePair<Transform, string> pair in dicid)
        {
            if (pair.Value == soldierid)
            {
                UILabel numlabel = pair.Key.Find("num").GetComponent<UILabel>();
                UISprite sprite = pair.Key.Find("icon").GetComponent<UISprite>();
                // Parses the label after "[b]", e.g. "[b]5" gives 5 and is written back as "[b]4";
                // Convert.ToInt16 throws OverflowException above 32767 and FormatException on a
                // label with no number.
                int num = System.Convert.ToInt16(numlabel.text.Substring(3));
                if (num > 0)
                {
                    num--;
                    numlabel.text = "[b]" + num.ToString();
                    if (num <= 0)
                    {
                        sprite.spriteName += "_1";
                    }
                }
            }
        }
    }
    /// <summary>
    /// Reverses MinusSoldier: when the count was zero the "_1" suffix is removed (Replace drops
    /// every occurrence), then the count goes up by one.
    /// </summary>
    public void PlusSoldier(string soldierid)
    {
        foreach (KeyValuePair<Transform, string> pair in dicid)
        {
            if (pair.Value == soldierid)
            {
                UILabel numlabel = pair.Key.Find("num").GetComponent<UILabel>();
                UISprite sprite = pair.Key.Find("icon").GetComponent<UISprite>();
                int num = System.Convert.ToInt16(numlabel.text.Substring(3));
                if (num <= 0)
                {
                    sprite.spriteName = sprite.spriteName.Replace("_1", string.Empty);
                }
                num++;
                numlabel.text = "[b]" + num.ToString();
            }
        }
    }
    /// <summary>
    /// Which map is read depends on supportsoldierselect rather than on which of the two button
    /// fields is set.
    /// </summary>
    public string GetSelectedSoldier()
    {
        if (selectedbtn == null && supportselectedbtn == null)
        {
            return string.Empty;
        }
        if (supportsoldierselect == null)
        {
            return string.Empty;
        }
        if (supportsoldierselect == true)
        {
            return supportdicid[supportselectedbtn];
        }
        return dicid[selectedbtn];
    }
    /// <summary>
    /// Returns the count of the first slot showing the type, or 0 when no slot shows it.
    /// </summary>
    public int GetSoldierNum(string soldierid)
    {
        foreach (KeyValuePair<Transform, string> pair in dicid)
        {
            if (pair.Value == soldierid)
            {
                UILabel numlabel = pair.Key.Find("num").GetComponent<UILabel>();
                int num = System.Convert.ToInt16(numlabel.text.Substring(3));
                return num;
            }
        }
        return 0;
    }

    /// <summary>
    /// Counts of three or more light all three stars; zero or negative counts light none.
    /// </summary>
    public void SetStar(int star)
    {
        if (star >= 3)
        {
            soldierlist_completed_star1.SetActive(true);
            soldierlist_completed_star2.SetActive(true);
            soldierlist_completed_star3.SetActive(true);
        }
        else if (star == 2)
        {
            soldierlist_completed_star1.SetActive(true);
            soldierlist_completed_star2.SetActive(true);
            soldierlist_completed_star3.SetActive(false);
        }
        else if (star == 1)
        {
            soldierlist_completed_star1.SetActive(true);
            soldierlist_completed_star2.SetActive(false);
            soldierlist_completed_star3.SetActive(false);
        }
        else
        {
            soldierlist_completed_star1.SetActive(false);
            soldierlist_completed_star2.SetActive(false);
            soldierlist_completed_star3.SetActive(false);
        }
    }

    public void SetNextBtnVisible(bool visible)
    {
        next.SetActive(visible);
    }

    /// <summary>
    /// A value of 1 is sent to ShowEffect as 0, and every other value as it is; the same holds for
    /// the gas and dark counters below.
    /// </summary>
    public void SetResourceJingNum(int num)
    {
        resource_jingnum.GetComponent<NumScrollingIconShaking>().ShowEffect(num == 1 ? 0 : num, 0);
    }

    public void SetResourceGasNum(int num)
    {
        resource_gasnum.GetComponent<NumScrollingIconShaking>().ShowEffect(num == 1 ? 0 : num, 0);
    }

    public void SetResourceDarkNum(int num)
    {
        resource_anwuzhinum.GetComponent<NumScrollingIconShaking>().ShowEffect(num == 1 ? 0 : num, 0);
    }

    public void SetHaveResourceJingNum(int num, int max)
    {
    }

    public void SetHaveResourceGasNum(int num, int max)
    {
    }
    public void SetHaveResourceAnwuzhiNum(int num)
    {
    }

    public void SetTimeVisible(bool visible)
    {
        header_time.SetActive(visible);
    }

    public void SetPopulationVisible(bool visible)
    {
        soldierlist_personnum_icon.SetActive(visible);
        soldierlist_personnum_personnum_text.SetActive(visible);
    }
    /// <summary>
    /// Besides swapping the sprite, the collider is toggled, so a disabled button also ignores
    /// clicks.
    /// </summary>
    public void EnableDeployAllBtn(bool isEnable)
    {
        if (isEnable)
        {
            soldierlist_selectall.transform.Find("icon").gameObject.GetComponent<UISprite>().spriteName = "ALL";
            soldierlist_selectall.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            soldierlist_selectall.transform.Find("icon").gameObject.GetComponent<UISprite>().spriteName = "all_1";
            soldierlist_selectall.GetComponent<BoxCollider>().enabled = false;
        }
    }
    public void SetResourceVisible(bool visible)
    {
        resource.SetActive(visible);
    }

    public void SetHasResourceVisible(bool visible)
    {
        hasresource.SetActive(false);
    }

    public void SetHeaderVisible(bool visible)
    {
        header.SetActive(visible);
    }

    /// <summary>
    /// Fills at most three support slots, each with the "_1" variant of its icon, then switches the
    /// HUD into support-selection mode on child 0.
    /// </summary>
    public void SetSupportSoldierSelectList(Dictionary<string, int> soldierlist)
    {
        int count = 0;
        foreach (KeyValuePair<string, int> pair in soldierlist)
        {
            if (count < soldierlist.Count && count < 3)
            {
                string icon = ArmyNatureInfo.GetIcon(UtilString.GetIdFromTypeLevel(pair.Key, 1));
                Transform tf = soldierlist_supportsoldier.transform.GetChild(count);
                tf.Find("icon").GetComponent<UISprite>().spriteName = icon + "_1";
                tf.Find("num").GetComponent<UILabel>().text = "[b]" + pair.Value.ToString();
                supportdicid[tf] = pair.Key;
            }
            count++;
        }
        // count has now reached soldierlist.Count even past three, so blanking starts there and
        // runs up to the number of registered support slots.
        for (; count < supportdicid.Count; count++)
        {
            Transform tf = soldierlist_supportsoldier.transform.GetChild(count);
            tf.Find("icon").GetComponent<UISprite>().spriteName = string.Empty;
            tf.Find("num").GetComponent<UILabel>().text = string.Empty;
            supportdicid[tf] = string.Empty;
        }
        // Any non-empty list switches the support button from requesting support to toggling this
        // panel.
        if (count != 0)
        {
            isReqSupport = false;
        }
        soldierlist_supportsoldier.SetActive(true);
        supportsoldierselect = true;
        // Child 0 becomes the selected support slot and the shared support frame is reparented
        // onto it at its origin, while the normal frame is hidden.
        supportselectedbtn = soldierlist_supportsoldier.transform.GetChild(0);
        soldierlist_supportselect.transform.parent = supportselectedbtn.transform;
        soldierlist_supportselect.transform.localPosition = new Vector3(0f, 0f, 0f);
        soldierlist_supportselect.SetActive(true);
        soldierlist_select.SetActive(false);
    }
    public void ShowLeftSupportSoldierInfo(int YuanbingTimesLeft)
    {
    }
    public void ShowPaySupportSoldierInfo(int BuyCostJunFei)
    {
        soldierlist_qingqiujunfei.SetActive(true);
        soldierlist_qingqiujunfei.GetComponent<UILabel>().text = BuyCostJunFei.ToString();
    }
    public void HideLeftSupportSoldierInfo()
    {
    }
    public void HidePaySupportSoldierInfo()
    {
        if (soldierlist_qingqiujunfei)
        {
            soldierlist_qingqiujunfei.SetActive(false);
        }
    }

    public void ShowYuanBingBtn()
    {
    }
    public void HideYuanBingBtn()
    {
    }

    /// <summary>
    /// Rebuilds the popup from scratch each time; position and scale are reset after reparenting so
    /// the clone sits at the panel origin at unit scale.
    /// </summary>
    public void ShowAskForWhetherPayJunFei(int junfei)
    {
        if (tip != null)
        {
            GameObject.Destroy(tip);
            tip = null;
        }
        GameObject o = (GameObject)AssetManager.GetAsset(TIP_UI_PATH + ".prefab");
        tip = AssetManager.Clone(o);
        tip.transform.parent = GameObject.Find("TopUIRoot/Camera/Stretch/StretchPanel").transform;
        tip.transform.Find("ask/junfei").gameObject.GetComponent<UILabel>().text = junfei.ToString();
        tip.transform.localPosition = new Vector3(0f, 0f, 0f);
        tip.transform.localScale = new Vector3(1f, 1f, 1f);
        // Yes and no are forwarded as supportsoldier_certain and supportsoldier_cancel.
        UIEventListener.Get(tip.transform.Find("yes").gameObject).onClick += header_supportsoldieryes_callback;
        UIEventListener.Get(tip.transform.Find("no").gameObject).onClick += header_supportsoldierno_callback;
    }
    public void HideAskForWhetherPayJunFei()
    {
        if (tip != null)
        {
            GameObject.Destroy(tip);
            tip = null;
        }
    }

    /// <summary>
    /// Reuses an existing popup or builds one with the same wiring, then hides the question and the
    /// yes button, shows the shortage text and moves the no button to a fixed position.
    /// </summary>
    public void ShowJunFeiNotEnough()
    {
        if (tip == null)
        {
            GameObject o = (GameObject)AssetManager.GetAsset(TIP_UI_PATH + ".prefab");
            tip = AssetManager.Clone(o);
            tip.transform.parent = GameObject.Find("TopUIRoot/Camera/Stretch/StretchPanel").transform;
            tip.transform.localPosition = new Vector3(0f, 0f, 0f);
            tip.transform.localScale = new Vector3(1f, 1f, 1f);
            UIEventListener.Get(tip.transform.Find("yes").gameObject).onClick += header_supportsoldieryes_callback;
            UIEventListener.Get(tip.transform.Find("no").gameObject).onClick += header_supportsoldierno_callback;
        }
        tip.transform.Find("ask").gameObject.SetActive(false);
        tip.transform.Find("yes").gameObject.SetActive(false);
        tip.transform.Find("tip").gameObject.SetActive(true);
        tip.transform.Find("no").localPosition = new Vector3(23.5f, 57.8f, 0f);
    }
    public void HideJunFeiNotEnough()
    {
        if (tip != null)
        {
            GameObject.Destroy(tip);
            tip = null;
        }
    }

    public bool? IsSupportSelected()
    {
        return supportsoldierselect;
    }
    /// <summary>
    /// Returns before touching isFull when the status bar is missing; otherwise check picks the red
    /// background and GetStatus reports it.
    /// </summary>
    public void SetStatusBar(string tip, bool check)
    {
        if (soldierlist_statusbar == null)
        {
            return;
        }
        isFull = check;
        soldierlist_statusbar.transform.Find("label").gameObject.GetComponent<UILabel>().text = tip;
        if (check)
        {
            soldierlist_statusbar.transform.Find("bg").gameObject.GetComponent<UISprite>().spriteName = "redground";
        }
        else
        {
            soldierlist_statusbar.transform.Find("bg").gameObject.GetComponent<UISprite>().spriteName = "blueground";
        }
    }
    /// <summary>
    /// Same counting and "_1" suffix rules as MinusSoldier, applied to the support slots.
    /// </summary>
    public void MinusSupportSoldier(string soldierid)
    {
        foreach (KeyValuePair<Transform, string> pair in supportdicid)
        {
            if (pair.Value == soldierid)
            {
                UILabel numlabel = pair.Key.Find("num").GetComponent<UILabel>();
                UISprite sprite = pair.Key.Find("icon").GetComponent<UISprite>();
                int num = System.Convert.ToInt16(numlabel.text.Substring(3));
                if (num > 0)
                {
                    num--;
                    numlabel.text = "[b]" + num.ToString();
                    if (num <= 0)
                    {
                        sprite.spriteName += "_1";
                    }
                }
            }
        }
    }
    public void PlusSupportSoldier(string soldierid)
    {
        foreach (KeyValuePair<Transform, string> pair in supportdicid)
        {
            if (pair.Value == soldierid)
            {
                UILabel numlabel = pair.Key.Find("num").GetComponent<UILabel>();
                UISprite sprite = pair.Key.Find("icon").GetComponent<UISprite>();
                int num = System.Convert.ToInt16(numlabel.text.Substring(3));
                if (num <= 0)
                {
                    sprite.spriteName = sprite.spriteName.Replace("_1", string.Empty);
                }
                num++;
                numlabel.text = "[b]" + num.ToString();
            }
        }
    }

    /// <summary>
    /// Commits the selected support slot: all selections are cleared, its position is swapped with
    /// the "soliderChoose" child, and the other children get their spring movement re-enabled.
    /// </summary>
    public void OnDeploySupportSoldier()
    {
        SelectArmy.UnselectAllSoldiers();
        isDeploySupport = true;
        Transform soliderChoose = soldierlist_supportsoldier.transform.FindChild("soliderChoose");
        for (int i = 0; i < soldierlist_supportsoldier.transform.childCount; ++i)
        {
            var child = soldierlist_supportsoldier.transform.GetChild(i);
            // Only the active child that is the selected support slot swaps places; every other
            // child, "soliderChoose" included, gets its SpringPosition enabled if it has one.
            if (child.gameObject.activeSelf && child == supportselectedbtn)
            {
                var position = child.localPosition;
                child.localPosition = soliderChoose.localPosition;
                soliderChoose.localPosition = position;
            }
            else
            {
                SpringPosition sp2 = child.GetComponent<SpringPosition>();
                if (sp2 != null)
                {
                    sp2.enabled = true;
                }
            }
        }

        // Slides "soliderChoose" to x = 300 at its current y and z with spring strength 3, adding
        // the component when missing.
        SpringPosition sp = soliderChoose.GetComponent<SpringPosition>();
        if (sp == null)
        {
            sp = soliderChoose.gameObject.AddComponent<SpringPosition>();
        }
        sp.target = soliderChoose.localPosition;
        sp.target.x = 300;
        sp.strength = 3;

        // Both selections are reset and the mode is set to false, so GetSelectedSoldier now looks
        // up a null normal slot.
        supportselectedbtn = null;
        supportsoldierselect = false;
        soldierlist_supportselect.gameObject.SetActive(false);
        selectedbtn = null;
        soldierlist_select.gameObject.SetActive(false);
    }

    /// <summary>
    /// The panel stays visible once support troops were deployed, but the mode is set to false
    /// either way.
    /// </summary>
    public void HideSupportSoldier()
    {
        supportsoldierselect = false;
        if (!isDeploySupport)
        {
            soldierlist_supportsoldier.SetActive(false);
        }
    }

    /// <summary>
    /// The auto-AI button is shown only from role level 13; "bg" is set only before the first
    /// auto-AI click, while "bg2_effect" follows isAutoAI.
    /// </summary>
    public void SetAutoUI(bool isAutoAI)
    {
        setSelectAllEffect(true);
        if (Singleton<RoleModel>.Instance.RoleInfo.Level < 13)
        {
            soldierlist_autoai.SetActive(false);
        }
        else
        {
            soldierlist_autoai.SetActive(true);

            if (IsFirst)
            {
                soldierlist_autoai.transform.Find("bg").gameObject.SetActive(!isAutoAI);
            }

            soldierlist_autoai.transform.Find("bg2").gameObject.SetActive(true);
            soldierlist_autoai.transform.Find("bg2_effect").gameObject.SetActive(isAutoAI);
        }
    }
    /// <summary>
    /// Acts like a click on the first support slot holding that id; nothing happens when none does.
    /// </summary>
    public void setHelpSelectedSoldier(string name)
    {
        foreach (KeyValuePair<Transform, string> pair in supportdicid)
        {
            if (pair.Value == name)
            {
                supportsoldier_onclick_callback(pair.Key.gameObject);
                return;
            }
        }
    }

    /// <summary>
    /// An unknown id falls back to a click on the first key of dicid, which needs at least one
    /// registered slot; a blank slot then ignores the click.
    /// </summary>
    public void setSelectedSoldier(string name)
    {
        if (!dicid.ContainsValue(name))
        {
            soldier_onclick_callback(new List<Transform>(dicid.Keys)[0].gameObject);
            return;
        }
        foreach (KeyValuePair<Transform, string> pair in dicid)
        {
            if (pair.Value == name)
            {
                soldier_onclick_callback(pair.Key.gameObject);
                return;
            }
        }
    }

    public void JustSetActive(bool active)
    {
        if (myui)
        {
            myui.SetActive(active);
        }
    }

    /// <summary>
    /// Does nothing before the HUD exists; the cost is shown green when candofight is true and red
    /// otherwise.
    /// </summary>
    public void SetNextActive(bool active, string icon = "", int cost = 0, bool candofight = true)
    {
        if (myui)
        {
            soldierlist_changetarget.SetActive(active);
            if (candofight)
            {
                soldierlist_changetarget.transform.Find("num").gameObject.GetComponent<UILabel>().text = "[00FF00]" + cost.ToString();
            }
            else
            {
                soldierlist_changetarget.transform.Find("num").gameObject.GetComponent<UILabel>().text = "[FF0000]" + cost.ToString();
            }

            soldierlist_changetarget.transform.Find("icon").gameObject.GetComponent<UISprite>().spriteName = icon;
        }
    }

    public void HideAllDeploySoldierUI()
    {
        soldierlist.SetActive(false);
        soldierlist_selectall.gameObject.SetActive(false);
        myui.transform.Find("UnselectSoldier").gameObject.SetActive(false);
        soldierlist_autoai.gameObject.SetActive(false);
    }

    /// <summary>
    /// Jumps the list to its collapsed position without tweening and hides everything except
    /// select-all, unselect and auto-AI.
    /// </summary>
    public void OnlyShowThreeBtn()
    {
        soldierlist.SetActive(true);
        soldierlist.transform.localPosition = soldierlistto;
        soldierlist_scrollbar.transform.localPosition = soldierlist_scrollbarto;

        soldierlist_changetarget.SetActive(false);
        soldierlist_down.SetActive(false);
        soldierlist.transform.Find("bg1").gameObject.SetActive(false);
        soldierlist_statusbar.SetActive(false);
        soldierlist.transform.Find("personnum").gameObject.SetActive(false);
        soldierlist_supportsoldier.SetActive(false);

        soldierlist_selectall.gameObject.SetActive(true);
        myui.transform.Find("UnselectSoldier").gameObject.SetActive(true);
        soldierlist_autoai.gameObject.SetActive(true);
    }

    public Transform GetSelectAllBtn()
    {
        return soldierlist_selectall.transform;
    }

    /// <summary>
    /// Runs inside AddComponent in Open, so myui is already set; a missing path makes .gameObject
    /// on a null Transform throw and stops the setup.
    /// </summary>
    private void Awake()
    {
        resource = myui.transform.Find("resource").gameObject;
        resource_jingnum = myui.transform.Find("resource/jingnum").gameObject;
        resource_gasnum = myui.transform.Find("resource/gasnum").gameObject;
        resource_anwuzhinum = myui.transform.Find("resource/anwuzhinum").gameObject;
        resource_addResLab = myui.transform.Find("resource/BuffAdd").gameObject;

        hasresource = myui.transform.Find("hasresource").gameObject;
        hasresource_jingnum = myui.transform.Find("hasresource/jingnum").gameObject;
        hasresource_gasnum = myui.transform.Find("hasresource/gasnum").gameObject;
        hasresource_anwuzhinum = myui.transform.Find("hasresource/anwuzhinum").gameObject;
        hasresource_jingprogressbar = myui.transform.Find("hasresource/jingprogressbar").gameObject;
        hasresource_gasprogressbar = myui.transform.Find("hasresource/gasprogressbar").gameObject;

        header = myui.transform.Find("header").gameObject;
        header_gong_LV = myui.transform.Find("header/gong/LV").gameObject;
        header_gong_username = myui.transform.Find("header/gong/username").gameObject;
        header_fang_LV = myui.transform.Find("header/fang/LV").gameObject;
        header_fang_username = myui.transform.Find("header/fang/username").gameObject;
        header_time = myui.transform.Find("header/time").gameObject;
        header_time_time = myui.transform.Find("header/time/time").gameObject;
        header_returnbutton = myui.transform.Find("returnbutton").gameObject;
        header_returnbutton_text = myui.transform.Find("returnbutton/text").gameObject;
        next = myui.transform.Find("next").gameObject;
        next_jingnum = myui.transform.Find("next/jingnum").gameObject;

        soldierlist = myui.transform.Find("soldierlist").gameObject;
        soldierlist_scrollviewcamera = myui.transform.Find("soldierlist/soldier/scrollviewcamera").gameObject;
        soldierlist_huitui = myui.transform.Find("soldierlist/huitui").gameObject;

        soldierlist_completed_percent_label = myui.transform.Find("jiesuan/Sprite/cuihuidu_1").gameObject;
        // The completion objects come from the "jiesuan" layout when FunctionConfig.IsNewRally is
        // set and from "completed" otherwise, which SetCompleted depends on.
        if(FunctionConfig.IsNewRally)
        {
            soldierlist_completed_percent_slider = myui.transform.Find("jiesuan/Progress Bar").gameObject;
            soldierlist_completed_star1 = myui.transform.Find("jiesuan/xingxing/xing_1").gameObject;
            soldierlist_completed_star2 = myui.transform.Find("jiesuan/xingxing/xing_2").gameObject;
            soldierlist_completed_star3 = myui.transform.Find("jiesuan/xingxing/xing_3").gameObject;
        }
        else
        {
            soldierlist_completed_percent_slider = myui.transform.Find("completed/precent").gameObject;
            soldierlist_completed_star1 = myui.transform.Find("completed/star1").gameObject;
            soldierlist_completed_star2 = myui.transform.Find("completed/star2").gameObject;
            soldierlist_completed_star3 = myui.transform.Find("completed/star3").gameObject;
        }
        soldierlist_personnum_icon = myui.transform.Find("personnum/icon").gameObject;
        soldierlist_personnum_personnum_text = myui.transform.Find("personnum/personnum/text").gameObject;
        soldierlist_selectall = myui.transform.Find("selectall").gameObject;

        soldierlist_scrollbar = myui.transform.Find("soldierlist/soldier/scrollbar").gameObject;
        soldierlist_down = myui.transform.Find("soldierlist/down").gameObject;
        soldierlist_yuanbingbutton = myui.transform.Find("soldierlist/yuanbingbutton").gameObject;
        soldierlist_selectAll = myui.transform.Find("soldierlist/selectAll").gameObject;

        soldierlist_qingqiujunfei = myui.transform.Find("qingqiujunfei").gameObject;
        soldierlist_autoai = myui.transform.Find("soldierlist/autoai").gameObject;
        soldierlist_statusbar = myui.transform.Find("soldierlist/statusbar").gameObject;
        soldierlist_supportsoldier = myui.transform.Find("supportsoldier").gameObject;
        soldierlist_changetarget = myui.transform.Find("changetarget").gameObject;

        tips = myui.transform.Find("Tips");
        tipsLabel = tips.Find("Label").GetComponent<UILabel>();

        guideHand = myui.transform.Find("soldierlist/soldier/n901").gameObject;

        // RefleshUI comes after all lookups because it reads the scrollbar, support panel and
        // scroll camera cached above; the root is hidden last.
        Registration();
        RefleshUI();

        myui.SetActive(false);
    }

    public void ShowTips(bool isShow, string text)
    {
        if (!isShow)
        {
            tips.gameObject.SetActive(false);
            return;
        }
        tips.gameObject.SetActive(true);
        tipsLabel.text = text;
    }
    private void Registration()
    {
        if (header_returnbutton)
        {
            UIEventListener.Get(header_returnbutton).onClick += header_returnbutton_callback;
        }
        if (next)
        {
            UIEventListener.Get(next).onClick += next_callback;
        }
        if (soldierlist_down)
        {
            UIEventListener.Get(soldierlist_down).onClick += soldierlist_down_callback;
        }
        if (soldierlist_yuanbingbutton)
        {
            UIEventListener.Get(soldierlist_yuanbingbutton).onClick += supportsoldier_callback;
        }
        if (soldierlist_selectAll)
        {
            UIEventListener.Get(soldierlist_selectAll).onClick += soldierlist_selectall_callback;
        }
        if (soldierlist_huitui)
        {
            UIEventListener.Get(soldierlist_huitui).onClick += soldierlist_huitui_callback;
        }
        if (soldierlist_autoai)
        {
            UIEventListener.Get(soldierlist_autoai).onClick += soldierlist_autoai_callback;
        }
        if (soldierlist_changetarget)
        {
            UIEventListener.Get(soldierlist_changetarget).onClick += changetarget_callback;
        }

        // A missing UnselectSoldier child is logged and skipped instead of aborting Awake.
        try
        {
            Transform deselectedTransform = myui.transform.Find("UnselectSoldier");

            UIEventListener.Get(deselectedTransform.gameObject).onClick += OnUnselectSoldier;

        }
        catch (Exception e)
        {
            Debug.LogError(e);
            UtilLog.LogError("no unselect soldier transform");
        }
    }
    /// <summary>
    /// Blanks and registers every slot, makes child 0 the default selection, takes each slot's
    /// shared frame from the "selected" child of child 0, and computes the collapsed positions.
    /// </summary>
    private void RefleshUI()
    {
        soldierlist_scrollviewcamera.GetComponent<UIViewport>().sourceCamera = GameObject.Find("Camera").camera;
        for (int i = 0; i < soldierlist_scrollbar.transform.childCount; ++i)
        {
            Transform tf = soldierlist_scrollbar.transform.GetChild(i);
            tf.Find("icon").GetComponent<UISprite>().spriteName = string.Empty;
            tf.Find("star").GetComponent<UILabel>().text = string.Empty;
            tf.Find("num").GetComponent<UILabel>().text = string.Empty;
            dicid[tf] = string.Empty;
            if (i == 0)
            {
                selectedbtn = tf;
                soldierlist_select = tf.Find("selected").gameObject;
            }
            UIEventListener.Get(tf.gameObject).onClick += soldier_onclick_callback;
        }
        for (int i = 0; i < soldierlist_supportsoldier.transform.childCount; ++i)
        {
            Transform tf = soldierlist_supportsoldier.transform.GetChild(i);
            // Only children whose names contain "soldier" become support slots; the support frame
            // is taken only when child 0 is one of them.
            if (tf.name.Contains("soldier"))
            {
                tf.Find("icon").GetComponent<UISprite>().spriteName = string.Empty;
                tf.Find("num").GetComponent<UILabel>().text = string.Empty;
                supportdicid[tf] = string.Empty;
                if (i == 0)
                {
                    supportselectedbtn = tf;
                    soldierlist_supportselect = tf.Find("selected").gameObject;
                }
                UIEventListener.Get(tf.gameObject).onClick += supportsoldier_onclick_callback;
            }
        }
        soldierlist_supportsoldier.SetActive(false);

        soldierlist_scrollbarstart = soldierlist_scrollbar.transform.localPosition;
        soldierlist_scrollbarto = soldierlist_scrollbarstart;
        // Collapsed positions lie 1.5 scrollbar heights lower, e.g. height 100 moves y down by
        // 150; the collapse tween and OnlyShowThreeBtn use them.
        soldierlist_scrollbarto.y -= soldierlist_scrollbar.GetComponent<UISprite>().height * 1.5f;

        soldierliststart = soldierlist.transform.localPosition;
        soldierlistto = soldierliststart;
        soldierlistto.y -= soldierlist_scrollbar.GetComponent<UISprite>().height * 1.5f;
    }

    /// <summary>
    /// Two-step retreat: while the label shows the first text, a click swaps in the confirmation
    /// text, turns it yellow and returns true; after that it returns false.
    /// </summary>
    public bool clickOnce()
    {
        if (header_returnbutton_text.GetComponent<UILabel>().text == "撤退")
        {
            SetReturnText("确认吗?");
            header_returnbutton_text.GetComponent<UILabel>().color = Color.yellow;
            return true;
        }
        return false;
    }

    /// <summary>
    /// With no handler the click does nothing; with one, the first click only arms the confirmation
    /// and the second fires reutrnhome.
    /// </summary>
    private void header_returnbutton_callback(GameObject obj)
    {
        AudioManager.PlayOnce("m152");

        if (onBtnClick != null)
        {
            if (clickOnce())
            {
                return;
            }

            onBtnClick(ButtonFlag.reutrnhome);
        }
    }
    private void next_callback(GameObject obj)
    {
        AudioManager.PlayOnce("m152");

        if (onBtnClick != null)
        {
            onBtnClick(ButtonFlag.next);
        }
    }
    /// <summary>
    /// Changing target sends the same flag as the next button.
    /// </summary>
    private void changetarget_callback(GameObject obj)
    {
        AudioManager.PlayOnce("m152");
        if (onBtnClick != null)
        {
            onBtnClick(ButtonFlag.next);
        }
    }

    void setSelectAllEffect(bool isShow)
    {
        GameObjectUtil.GetChild(soldierlist_selectAll, "quanxuan_effect").SetActive(isShow);
    }

    /// <summary>
    /// Clears both selection frames before announcing select-all, so no single slot looks selected
    /// afterwards.
    /// </summary>
    private void soldierlist_selectall_callback(GameObject obj)
    {
        AudioManager.PlayOnce("m152");

        if (onBtnClick != null)
        {
            setSelectAllEffect(true);
            HideSelectFrame();
            HideSupportSoldierSelectFrame();
            onBtnClick(ButtonFlag.selectall);
        }
    }

    /// <summary>
    /// A blank slot is ignored. Coming from support mode, from no selection or from another slot
    /// moves the shared frame onto this slot; clicking the selected slot again keeps the frame
    /// shown. Either way the mode becomes normal.
    /// </summary>
    private void soldier_onclick_callback(GameObject obj)
    {
        AudioManager.PlayOnce("m152");

        if (obj.transform.Find("icon").GetComponent<UISprite>().spriteName == string.Empty) //没有部队可选
        {
            return;
        }
        if (supportsoldierselect == true || selectedbtn == null || obj != selectedbtn.gameObject)//普通军队的按钮或者选择的军队变化
        {
            selectedbtn = obj.transform;
            soldierlist_select.transform.parent = selectedbtn.transform;
            soldierlist_select.transform.localPosition = new Vector3(0f, 0f, 0f);
            soldierlist_select.SetActive(true);
            soldierlist_supportselect.SetActive(false);//关闭支持军队选中标志

            setSelectAllEffect(false);
            supportsoldierselect = false; //部队队选择状态
        }
        else if (obj == selectedbtn.gameObject)//在本按钮按下，本选项开关
        {
            bool visible = true;
            soldierlist_select.SetActive(visible);
            setSelectAllEffect(false);
            if (visible)
            {
                supportsoldierselect = false; //选择开启，为选择军队
            } else
            {
                supportsoldierselect = null;
            }
        }
        string id = this.dicid[selectedbtn];
        // The frame's active state and false, marking a normal slot, are passed with the type id.
        SelectArmy.SelectTypeSolders(id, soldierlist_select.activeSelf, false);
    }

    /// <summary>
    /// Mirrors the normal slot click for support slots: the support frame moves, the normal frame
    /// hides, and SelectArmy is told the id with true.
    /// </summary>
    private void supportsoldier_onclick_callback(GameObject obj)
    {
        AudioManager.PlayOnce("m152");

        if (obj.transform.Find("icon").GetComponent<UISprite>().spriteName == string.Empty)
        {
            return;
        }
        if (supportsoldierselect == false || supportselectedbtn == null || obj != supportselectedbtn.gameObject)
        {
            supportselectedbtn = obj.transform;
            soldierlist_supportselect.transform.parent = supportselectedbtn.transform;
            soldierlist_supportselect.transform.localPosition = new Vector3(0f, 0f, 0f);
            soldierlist_supportselect.SetActive(true);
            soldierlist_select.SetActive(false);

            setSelectAllEffect(false);
            supportsoldierselect = true; //驻守军队选择状态
        }
        else if (obj == supportselectedbtn.gameObject)
        {
            bool visible = true;
            soldierlist_supportselect.SetActive(visible);
            setSelectAllEffect(false);
            if (visible)
            {
                supportsoldierselect = true; //选择开启，为驻守军队
            } else
            {
                supportsoldierselect = null;
            }
        }
        string id = this.supportdicid[supportselectedbtn];
        SelectArmy.SelectTypeSolders(id, soldierlist_supportselect.activeSelf, true);
    }

    /// <summary>
    /// The arrow icon's z rotation holds the state: 90 or less (set to 0 by soldierlist_down_start)
    /// collapses the list, more (180 from soldierlist_down_end) expands it.
    /// </summary>
    private void soldierlist_down_callback(GameObject obj)
    {
        AudioManager.PlayOnce("m152");

        UnityEngine.Quaternion rotation = soldierlist_down.transform.Find("Icon").localRotation;
        Vector3 angle = rotation.eulerAngles;
        if (angle.z <= 90)
        {
            // The toggle's collider is off during the 0.2 s tween; the finish message named in
            // callWhenFinished is sent to this object and turns it back on.
            soldierlist_down.GetComponent<BoxCollider>().enabled = false;
            TweenPosition.Begin(soldierlist, 0.2f, soldierlistto).method = UITweener.Method.EaseInOut;
            TweenPosition.Begin(soldierlist_scrollbar, 0.2f, soldierlist_scrollbarto).method = UITweener.Method.EaseInOut;
            soldierlist.GetComponent<TweenPosition>().eventReceiver = this.gameObject;
            soldierlist.GetComponent<TweenPosition>().callWhenFinished = "soldierlist_down_end";

            // Slot colliders are disabled while collapsed, except objects named "autoai" or
            // "UnselectSoldier", and both drag paths are switched off so the hidden list cannot
            // scroll.
            BoxCollider[] boxes = soldierlist_scrollbar.GetComponentsInChildren<BoxCollider>();
            List<string> needExceptNames = new List<string>()
            {
                "autoai",
                "UnselectSoldier"
            };
            foreach (BoxCollider b in boxes)
            {
                if (needExceptNames.Contains(b.gameObject.name))
                {
                    continue;
                }
                b.enabled = false;
            }

            UIDragCamera[] cams = soldierlist.GetComponentsInChildren<UIDragCamera>();
            foreach (UIDragCamera cam in cams)
            {
                cam.enabled = false;
            }
            UIDraggableCamera drag = soldierlist_scrollviewcamera.GetComponent<UIDraggableCamera>();
            drag.enabled = false;
        }
        else
        {

            soldierlist_down.GetComponent<BoxCollider>().enabled = false;
            TweenPosition.Begin(soldierlist, 0.2f, soldierliststart).method = UITweener.Method.EaseInOut;
            TweenPosition.Begin(soldierlist_scrollbar, 0.2f, soldierlist_scrollbarstart).method = UITweener.Method.EaseInOut;
            soldierlist.GetComponent<TweenPosition>().eventReceiver = this.gameObject;
            soldierlist.GetComponent<TweenPosition>().callWhenFinished = "soldierlist_down_start";
        }
        if (soldierlist_scrollviewcamera.GetComponent<SpringPosition>())
        {
            soldierlist_scrollviewcamera.GetComponent<SpringPosition>().enabled = false;
        }
    }
    /// <summary>
    /// The guide can block this button; otherwise it is told of the click, then either support is
    /// requested or the already filled panel is toggled.
    /// </summary>
    private void supportsoldier_callback(GameObject obj)
    {
        if (FightGuide.DisableSupportSoldier)
        {
            return;
        }

        FightGuide.OnSupportSoldierClick();

        AudioManager.PlayOnce("m152");

        if (onBtnClick != null)
        {
            if (isReqSupport)
            {
                onBtnClick(ButtonFlag.supportsoldier);
            }
            else
            {
                soldierlist_supportsoldier.SetActive(!soldierlist_supportsoldier.activeSelf);
            }
        }
    }

    /// <summary>
    /// Only PvP fights switch cameras; each call flips between inner and outer.
    /// </summary>
    void ChangeCamera(GameObject obj)
    {
        if (FightCtrl.fightType == FightCtrl.FightType.PvpFight)
        {
            if (!IsInner)
            {
                MainCamera.Instance.SetInnerCamera();
            }else
            {
                MainCamera.Instance.SetOuterCamera();
            }

            IsInner = !IsInner;
        }

        UtilLog.LogNormal("change camera");
    }
    private void header_supportsoldieryes_callback(GameObject obj)
    {
        AudioManager.PlayOnce("m152");
        if (onBtnClick != null)
        {
            onBtnClick(ButtonFlag.supportsoldier_certain);
        }
    }
    private void header_supportsoldierno_callback(GameObject obj)
    {
        AudioManager.PlayOnce("m152");
        if (onBtnClick != null)
        {
            onBtnClick(ButtonFlag.supportsoldier_cancel);
        }
    }
	private void soldierlist_huitui_callback(GameObject obj)
	{
        FightCtrl.instance.fightLogic.UndoDeploySoldier();
	}
	/// <summary>
	/// Ignored without a login type or while the guide blocks it; the first accepted click also
	/// dispatches FIGHT_START.
	/// </summary>
	private void soldierlist_autoai_callback(GameObject obj)
    {
        if(Singleton<FightModel>.Instance.CurrentType == LoginType.LoginNone)
        {
            return;
        }
        if(FightGuide.DisableAutoAiBtn)
        {
            return;
        }
        if(IsFirst)
        {
            GlobalDispatcher.Instance.Dispatch(FightConfig.FIGHT_START, null);
        }
        // select-all is forwarded before autoai, and all attack soldiers are then selected with
        // both frames hidden.
        onBtnClick(ButtonFlag.selectall);
        AudioManager.PlayOnce("m152");
        if (onBtnClick != null)
        {
            onBtnClick(ButtonFlag.autoai);                 
        }
        FightGuide.OnAutoAiClicked();
        SelectArmy.SelectAllAttackSoldier();
        soldierlist_select.SetActive(false);
        soldierlist_supportselect.SetActive(false);
        // One-time steps on the first accepted click: the undo button is hidden, the selection
        // mode is cleared, the support panel closes unless support was deployed, the first deploy
        // is checked, and IsFirst is turned off.
        if (IsFirst)
        {
            soldierlist_huitui.SetActive(false);
            supportsoldierselect = null;
            HideSupportSoldier();
            FightCtrl.instance.fightLogic.CheckFirstDeploy();
            IsFirst = false;

        }
    }

    /// <summary>
    /// Reached by name as the collapse tween's finish message; the 180 degree rotation makes the
    /// next click expand.
    /// </summary>
    private void soldierlist_down_end()
    {
        soldierlist_down.GetComponent<BoxCollider>().enabled = true;
        Quaternion q = Quaternion.identity; 
        q.eulerAngles = new Vector3(0f, 0f, 180f);
        soldierlist_down.transform.Find("Icon").localRotation = q;
    }

    /// <summary>
    /// Finish message of the expand tween: resets the icon to 0 degrees and re-enables every slot
    /// collider, including those the collapse skipped, and both drag paths.
    /// </summary>
    private void soldierlist_down_start()
    {
        soldierlist_down.GetComponent<BoxCollider>().enabled = true;
        Quaternion q = Quaternion.identity;
        q.eulerAngles = new Vector3(0f, 0f, 0f);
        soldierlist_down.transform.Find("Icon").localRotation = q;

        BoxCollider[] boxes = soldierlist_scrollbar.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider b in boxes)
        {
            b.enabled = true;
        }
        UIDragCamera[] cams = soldierlist.GetComponentsInChildren<UIDragCamera>();
        foreach (UIDragCamera cam in cams)
        {
            cam.enabled = true;
        }
        UIDraggableCamera drag = soldierlist_scrollviewcamera.GetComponent<UIDraggableCamera>();
        drag.enabled = true;
    }

    /// <summary>
    /// When no instance exists, opening is handed to ViewMgr and instance is returned as it then
    /// stands.
    /// </summary>
    public static FightCommonUI Instance()
    {
        if (instance == null)
        {
            Singleton<ViewMgr>.Instance.Open( ViewMgr.Old.FightCommonUI );
        }
        return instance;
    }

    /// <summary>
    /// Does nothing while an instance exists; when the prefab already carries FightCommonUI, no
    /// component is added and instance stays null.
    /// </summary>
    public static void Open()
    {
        if( instance == null )
        {
            myui = UIManager.InstantiateToParent(MAIN_UI_PATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "FightCommonUI").gameObject;

            if (!myui.GetComponent<FightCommonUI>())
                instance = myui.AddComponent<FightCommonUI>();
        }
    }
    #region 第一章

    private void OnUnselectSoldier(GameObject go)
    {
        if (FightGuide.DisableDeselectBtnSoldier)
        {
            return;
        }
        SelectArmy.UnselectAllSoldiers();
    }

    public void HideElementsForChapter1()
    {
        soldierlist.SetActive(false);
        soldierlist_selectall.gameObject.SetActive(false);
        soldierlist_autoai.gameObject.SetActive(false);
        soldierlist_yuanbingbutton.gameObject.SetActive(false);
        Transform deselectedTransform = myui.transform.Find("UnselectSoldier");
        if (deselectedTransform != null)
        {
            deselectedTransform.gameObject.SetActive(false);
        }
    }

    public void SetSelectSoldierToNull()
    {
        Debug.LogError("SetSelectSoldierToNull");
        selectedbtn = null;
        supportselectedbtn = null;
    }

    #endregion

    #region 第二章

    public void HideElementsForChapter2()
    {
        // Rebuilds the normal slots from the deployed type counts with "s011" left out, then hides
        // the collapse, select-all, auto-AI and support buttons.
        var dict = FightCtrl.instance.fightLogic.deployManager.GetTypeAmountDict();
        dict.Remove("s011");
        InitSoldierSelectList(dict);
        soldierlist_down.gameObject.SetActive(false);
        soldierlist_selectall.gameObject.SetActive(false);
        soldierlist_autoai.gameObject.SetActive(false);
        soldierlist_yuanbingbutton.gameObject.SetActive(false);
        Transform deselectedTransform = soldierlist.transform.Find("UnselectSoldier");
        if (deselectedTransform != null)
        {
            deselectedTransform.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs the collapse toggle, which collapses only while the list is expanded; the obj argument
    /// is not read.
    /// </summary>
    public void HideSoldierList()
    {
        soldierlist_down_callback(null);
    }

    #endregion

    #region 第三章

    public void HideElementsForChapter3()
    {
        soldierlist_autoai.gameObject.SetActive(false);
        soldierlist_yuanbingbutton.gameObject.SetActive(false);
        Transform deselectedTransform = soldierlist.transform.Find("UnselectSoldier");
        if (deselectedTransform != null)
        {
            deselectedTransform.gameObject.SetActive(false);
        }
    }

    public void HideSelectFrame()
    {
        soldierlist_select.SetActive(false);
    }

    public void HideSupportSoldierSelectFrame()
    {
        soldierlist_supportselect.gameObject.SetActive(false);
    }

    #endregion

    #region 第四章

    public void HideElementsForChapter4()
    {
        soldierlist_yuanbingbutton.gameObject.SetActive(false);
        soldierlist_selectall.gameObject.SetActive(false);
        Transform deselectedTransform = soldierlist.transform.Find("UnselectSoldier");
        if (deselectedTransform != null)
        {
            deselectedTransform.gameObject.SetActive(false);
        }
    }

    #endregion

    #region
    public void HideElementsForChapter5()
    {
        soldierlist_selectall.gameObject.SetActive(false);
        Transform deselectedTransform = soldierlist.transform.Find("UnselectSoldier");
        if (deselectedTransform != null)
        {
            deselectedTransform.gameObject.SetActive(false);
        }
    }
    #endregion

    #region 新手指引
    /// <summary>
    /// Static and does nothing when no instance exists.
    /// </summary>
    public static void ActiveReturnBtn(bool act)
    {
        if (instance == null)
        {
            return;
        }
        if (instance.header_returnbutton != null)
        {
            instance.header_returnbutton.SetActive(act);
        }
    }
    #endregion
    #region 新手指引
    public void ShowHand(bool isShow)
    {

    }
    #endregion
    public void SetResult(bool visible)
    {
        GetObject("jiesuan").SetActive(visible);
    }
    /// <summary>
    /// The refresh listener is registered only while this component is enabled, so a hidden HUD
    /// skips star and percentage updates.
    /// </summary>
    private void OnEnable()
    {
        GlobalDispatcher.Instance.AddListener(GlobalNotifyName.VIEW_NOTIFY_REFRESH, OnRefresh);
    }
    private void OnDisable()
    {
        GlobalDispatcher.Instance.RemoveListener(GlobalNotifyName.VIEW_NOTIFY_REFRESH, OnRefresh);
    }
    /// <summary>
    /// Reads the current star count and destruction rate from FightModel and applies them through
    /// SetStar and SetCompleted.
    /// </summary>
    private void OnRefresh(int key, object obj)
    {
        int star = Singleton<FightModel>.Instance.star;
        int DestoryRate = Singleton<FightModel>.Instance.DestoryRate;
        SetStar(star);
        SetCompleted(DestoryRate);

    }

    /// <summary>
    /// false hides the bonus label; true shows it only when a LootRes buff exists, with its
    /// addValue followed by "%", e.g. 20 gives "20%".
    /// </summary>
    public void SetAddResBuff(bool p)
    {
        if (!p)
        {
            resource_addResLab.SetActive(p);
            return;
        }

        var b = Singleton<BuffModel>.Instance.GetBuffByTpye(PropsType.LootRes);
        resource_addResLab.SetActive(b != null);
        
        if (b != null)
        {
            resource_addResLab.GetComponentInChildren<UILabel>().text = b.addValue + "%";
        }
    }
}
