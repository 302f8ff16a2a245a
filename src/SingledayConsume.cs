using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Class used to process Daily lucky draw activity.
/// </summary>
public class SingledayConsume : MonoBehaviour
{
    public const string NAME_SINGLE_DAY_CONSUME = "SingleDayConsume";
    public const string PREFAB_SINGLE_DAY_CONSUME = "UI/Panels/SingleDayConsume";
    public const string ATLAS_PATH = "Atlas/";
    /// <summary>
    /// Id of the activity.
    /// </summary>
    public const int ID = 24;
    /// <summary>
    /// Findable root transform object.
    /// </summary>
    public static Transform myui = null;
    /// <summary>
    /// Script object.
    /// </summary>
    public static SingledayConsume instance = null;
    /// <summary>
    /// Card list for storing cards in the scene.
    /// </summary>
    public static List<Transform> cards = new List<Transform>();
    /// <summary>
    /// Indices of flipped cards.
    /// </summary>
    public static List<int> selectedCard = new List<int>();
    /// <summary>
    /// Flag indicating whether the UI can be closed.
    /// </summary>
    static bool canCloseUI = true;
    /// <summary>
    /// Flag indicating whether the count down is in progress.
    /// </summary>
    static bool isCountingDown = false;
    /// <summary>
    /// Gold consumed today.
    /// </summary>
    static int dailyGold = 0;
    /// <summary>
    /// Data about the level.
    /// </summary>
    static int curLevel = 0;
    /// <summary>
    /// Flag indicating whether the player is able to play the game(Able to flip cards).
    /// </summary>
    static bool canPick = true;
    /// <summary>
    /// Rewards shown on all the cards.
    /// </summary>
    static List<object> rewards = new List<object>();
    /// <summary>
    /// Rewards chosen for the current round.
    /// </summary>
    static List<object> choice = new List<object>();
    /// <summary>
    /// Data about the level and required gold.
    /// </summary>
    static List<object> levelNeedGold = new List<object>();

    #region Routines created by Unity Editor

    void Awake()
    {
        instance = this;
        myui = transform;
    }

    #endregion

    #region Client-side logic

    /// <summary>
    /// Open the flip card UI interface for daily lucky draw activity.
    /// </summary>
    public static void Open()
    {
        // The activity bean is keyed by the id as a string, so the panel opens only while the
        // server has listed this activity.
        if (!LoginActivity.activityBeans.ContainsKey(ID + ""))
        {
            return;
        }
        // The static root survives between openings; it is created under the stretch panel only
        // the first time or after Close destroyed it.
        if (myui == null)
        {
            myui = UIManager.GetOrCreateUI("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", NAME_SINGLE_DAY_CONSUME, PREFAB_SINGLE_DAY_CONSUME);
        }

        // A prefab created by UIManager may lack this script, and Awake on the added component is
        // what sets instance; AnalyzeBean and ResetCardsToUnknow do nothing while instance is
        // null.
        if (myui.GetComponent<SingledayConsume>() == null)
        {
            myui.gameObject.AddComponent<SingledayConsume>();
        }

        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.MainInfo_JustClose);

        Transform closeBtn = UtilUnity.FindChild(myui, "CloseBtn");
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(closeBtn), OnClickClose, null, -1);

        // Cards are looked up again on every open because Close destroys the panel, and the click
        // argument is the card index 0..8 used later to index cards.
        cards.Clear();
        Transform cardsObject = UtilUnity.FindChild(myui, "Cards");
        for (int i = 0; i < 9; i++)
        {
            Transform card = UtilUnity.FindChild(cardsObject, "Card_" + i);
            cards.Add(card);
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(card), OnCardsClicked, i, -1);
        }
        cardsObject.GetComponent<UIGrid>().repositionNow = true;
        myui.gameObject.SetActive(true);

        // The bean is parsed before the reset so that the labels reflect current data; the reset
        // then clears any picks left from an earlier opening.
        AnalyzeBean(LoginActivity.activityBeans[ID + ""]);

        selectedCard.Clear();
        ResetCardsToUnknow();
    }

    public static void AnalyzeBean(LoginActivityBean bean)
    {
        if (instance == null)
        {
            return;
        }

        Transform tip = UtilUnity.FindChild(myui, "TimeTip");
        // Times are Unix seconds converted from the epoch in local time, so the dates shown follow
        // the device's time zone.
        DateTime startT = new DateTime(1970, 1, 1, 0, 0, 0, 0).ToLocalTime().AddSeconds((double)bean.start_time);
        DateTime endT = new DateTime(1970, 1, 1, 0, 0, 0, 0).ToLocalTime().AddSeconds((double)bean.end_time);
        tip.GetComponent<UILabel>().text = string.Format("活动时间：{0}月{1}日~{2}月{3}日", startT.Month, startT.Day, endT.Month, endT.Day);

        AnalyzeData(bean.data);
    }

    /// <summary>
    /// Every key read here must be present in the data; a missing key or a non-list value throws
    /// before any label is updated.
    /// </summary>
    public static void AnalyzeData(Dictionary<string, object> data)
    {
        dailyGold = Convert.ToInt32(data["gold"]);
        curLevel = Convert.ToInt32(data["curLevel"]);
        canPick = Convert.ToInt32(data["canPick"]) > 0;
        rewards = (List<object>)data["rewards"];
        choice = (List<object>)data["choices"];
        levelNeedGold = (List<object>)data["levelGold"];
        int leftDice = Convert.ToInt32(data["canPlayLevel"]);

		// The total is always shown against a fixed 30000, independent of the levelGold
		// thresholds.
		myui.Find ("TotalCount").GetComponent<UILabel> ().text = string.Format ("{0}/30000",dailyGold.ToString ());
        int needNextLevel = 0;
        string needMoneyText = "今天大奖已经全部已领取完毕";

        Transform consumeLevelList = myui.Find("ConsumeLevelList");
        // Remaining rounds take priority; only when none are left is the gap to the next threshold
        // shown.
        if (leftDice > 0)
        {
            needMoneyText = string.Format("您有[FF0000]{0}[-]轮翻牌机会\n连续点击翻开3张牌获得大奖", leftDice);
        }
        else
        {
            // Takes the first threshold above dailyGold. With thresholds 1000, 5000, 30000 and
            // dailyGold 3000, the first gives -2000 and is skipped, the second gives 2000 and
            // sticks; once positive, later thresholds are ignored.
            for (int i = 0; i < levelNeedGold.Count; i++)
            {
                if (needNextLevel <= 0)
                {
                    needNextLevel = Convert.ToInt32(levelNeedGold[i]) - dailyGold;
                    if (needNextLevel > 0)
                    {
                        needMoneyText = string.Format("今日24:00前再使用[FF0000]{0}[-]军费,可获得[FF0000]3[-]次翻牌机会", needNextLevel);
                    }
                }
            }
        }

        // Expects one Item_i child per threshold in ConsumeLevelList; a threshold is marked full
        // when dailyGold reaches it exactly or exceeds it.
        for (int i = 0; i < levelNeedGold.Count; i++)
        {
            Transform item = UtilUnity.FindChild(consumeLevelList, "Item_" + i);
            UtilUnity.FindChild(item, "name").GetComponent<UILabel>().text = "" + Convert.ToInt32(levelNeedGold[i]);
            bool isDone = dailyGold >= Convert.ToInt32(levelNeedGold[i]);
            UtilUnity.FindChild(item, "Full").gameObject.SetActive(isDone);
            UtilUnity.FindChild(item, "Empty").gameObject.SetActive(!isDone);
        }

        Transform needInfo = myui.Find("NeedMoney");
        needInfo.GetComponent<UILabel>().text = needMoneyText;

        consumeLevelList.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Reset all the cards to unknown.
    /// </summary>
    public static void ResetCardsToUnknow()
    {
        if (instance == null)
        {
            return;
        }
        // Picks are cleared here as well, so every reset path, including the error dialog and the
        // end of the countdown, starts a fresh round.
        selectedCard.Clear();
        GameObject asset = AssetManager.GetAsset(ATLAS_PATH + "_BgAtlas01") as GameObject;
        UIAtlas itemAtlas = asset.GetComponent<UIAtlas>();
        for (int i = 0; i < cards.Count; i++)
        {
            UISprite sprite = cards[i].GetComponent<UISprite>();
            sprite.atlas = itemAtlas;
            sprite.spriteName = "card";
            UtilUnity.FindChild(cards[i], "Choosed").gameObject.SetActive(false);
            UtilUnity.FindChild(cards[i], "name").gameObject.SetActive(false);
        }
        // Clearing the countdown flag is what lets card clicks through again after a round.
        isCountingDown = false;
    }

    /// <summary>
    /// Set the icon of the card.
    /// </summary>
    /// <param name="item">Card object.</param>
    /// <param name="rewardId">Card id.</param>
    public static void SetCardIcon(Transform item, int rewardId)
    {
        // Atlas and icon name are read as arrays and only their first element is used; the atlas
        // prefab is loaded from the Atlas/ folder by that name.
        object[] rstAtlas = (object[])LoginRewardData.GetValueByKey(rewardId, "iconAtlas");
        string aPath = ATLAS_PATH + rstAtlas[0] + ".prefab";
        object[] rstIconName = (object[])LoginRewardData.GetValueByKey(rewardId, "iconName");
        string iconName = rstIconName[0].ToString();
        GameObject asset = AssetManager.GetAsset(aPath) as GameObject;
        UIAtlas itemAtlas = asset.GetComponent<UIAtlas>();
        UISprite sprite = item.GetComponent<UISprite>();
        sprite.atlas = itemAtlas;
        sprite.spriteName = iconName;
    }

    /// <summary>
    /// Set the icon of the card, and show the description of the card.
    /// </summary>
    /// <param name="item">Card object.</param>
    /// <param name="rewardId">Card id.</param>
    /// <param name="tip">Text the card description is appended to.</param>
    public static void SetCardIcon(Transform item, int rewardId, ref string tip)
    {
        SetCardIcon(item, rewardId);
        tip += LoginRewardData.GetValueByKey(rewardId, "tips").ToString();
    }

    /// <summary>
    /// Handle the OnClick events of the cards.
    /// </summary>
    /// <param name="args">Index of the card being clicked.</param>
    public static void OnCardsClicked(object args)
    {
        // Clicks are ignored while the countdown between rounds runs or once three cards are picked.
        if (isCountingDown || selectedCard.Count >= 3)
        {
            return;
        }
        if (!canPick)
        {
            // Chooses between the "all claimed" notice and the offer to go to the shop by
            // comparing dailyGold with curLevel.
            if (dailyGold > curLevel)
            {
                AlertDialog.ShowDialog(null, null, string.Empty, "今天大奖已经全部已领取完毕", new string[] { "确定" }, AlertDialog.Style.Welcome);
            }
            else
            {
                AlertDialog.ShowDialog(GoToCashShop, null, string.Empty, "您今日还未使用足够军费哦", new string[] { "去充值","取消" }, AlertDialog.Style.Welcome);
            }
            return;
        }

        // The same card may be clicked again and is added to selectedCard a second time; each
        // click counts towards the three picks.
        if (selectedCard.Count < 3)
        {
            int index = Convert.ToInt32(args);
            UtilUnity.FindChild(cards[index], "Choosed").gameObject.SetActive(true);
            selectedCard.Add(index);
        }
        // The request is sent on the third pick and the flip animation starts at once with the
        // local choice list.
        if (selectedCard.Count >= 3)
        {
            SendGetRewardSuccessed();
            return;
        }
    }

    /// <summary>
    /// Close the panel.
    /// </summary>
    public static void Close()
    {
        // instance is cleared first so that any AnalyzeBean or reset arriving later returns early
        // instead of touching the destroyed panel.
        instance = null;
        Destroy(myui.gameObject);
        Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.MainInfo_JustOpen);
    }

    /// <summary>
    /// Close button click function.
    /// </summary>
    /// <param name="args">Null parameter.</param>
    public static void OnClickClose(object args)
    {
        // Closing is blocked while the flip animation runs and is allowed again before the
        // countdown starts.
        if (!canCloseUI)
        {
            return;
        }

        Close();
    }

    /// <summary>
    /// Function executed when user jumps to cash shop from the popup alert dialog.
    /// </summary>
    /// <param name="isSure">Is "Go to buy" being selected.</param>
    /// <param name="args">Null parameter.</param>
    static void GoToCashShop(bool isSure, System.Object args)
    {
        if (!isSure)
        {
            return;
        }

        // The panel closes before the VIP view opens, which also reopens the main info view.
        Close();
        AudioManager.PlaySecondLevelBtnAudio();
        Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.VipCtrl);
    }

    public static void SendGetRewardSuccessed()
    {
        List<object> sendData = new List<object>
        {
            choice
        };
        TcpRpc.Call(RpcDispatch.RPC_SERVER_SINGLE_DAY_CONSUME_REWARD, sendData);
        instance.StartCoroutine(instance.ShowCardsEffect(choice));
    }

    /// <summary>
    /// Get reward functions.
    /// </summary>
    /// <param name="args">Reward.</param>
    public static void GetSuccessedReward(System.Object args)
    {
        if (instance == null)
        {
            return;
        }

        // Reply layout: element 0 is the result code, where a value above 0 means success, and
        // element 1 is the list of reward ids won.
        List<object> packageData = (List<object>)args;
        int result = Convert.ToInt32(packageData[0]);
        if (result > 0)
        {
            List<object> realReward = (List<object>)packageData[1];
            instance.StartCoroutine(instance.ShowCardsEffect(realReward));
        }
        else
        {
            // On failure the dialog's callback resets the cards so the player can pick again.
            AlertDialog.ShowDialog(ResetCardsToUnknow, null, string.Empty, "领取奖励时发生未知错误", new string[] { "确定" }, AlertDialog.Style.Welcome);
        }
    }

    IEnumerator ShowCardsEffect(List<object> realReward)
    {
        // Runs about 0.8 s: 10 steps of 9 degrees reach 90 degrees edge-on, then the faces are
        // swapped, then 10 more steps reach 171 degrees before snapping back to 0.
        canCloseUI = false;

        int keyCount = 20;
        int degree = 9;
        // Turn the cards halfway
        for (int key = 0; key < keyCount / 2; key++)
        {
            for (int i = 0; i < cards.Count; i++)
            {
                cards[i].eulerAngles = new Vector3(0, key * degree, 0);
            }
            yield return new WaitForSeconds(0.04f);
        }

        // Present the rewards on all cards
        for (int i = 0; i < cards.Count; i++)
        {
            // Every card first shows the reward from rewards at its own index; rewards needs at
            // least as many entries as there are cards.
            int rewardId = Convert.ToInt32(rewards[i]);
            SetCardIcon(cards[i], Convert.ToInt32(rewards[i]));
            string cardTip = LoginRewardData.GetValueByKey(rewardId, "tips").ToString();
            Transform name = UtilUnity.FindChild(cards[i], "name");
            name.gameObject.SetActive(true);
            name.GetComponent<UILabel>().text = cardTip;
        }

        // Show the selected cards
        string tip = string.Empty;
        // The picked cards are then overwritten in pick order with the won rewards; realReward may
        // hold no more entries than selectedCard.
        for (int i = 0; i < realReward.Count; i++)
        {
            int rewardId = Convert.ToInt32(realReward[i]);
            SetCardIcon(cards[selectedCard[i]], rewardId, ref tip);
            tip += "  ";
            string cardTip = LoginRewardData.GetValueByKey(rewardId, "tips").ToString();
            Transform name = UtilUnity.FindChild(cards[selectedCard[i]], "name");
            name.gameObject.SetActive(true);
            name.GetComponent<UILabel>().text = cardTip;
        }

        for (int key = keyCount / 2; key < keyCount; key++)
        {
            for (int i = 0; i < cards.Count; i++)
            {
                cards[i].eulerAngles = new Vector3(0, key * degree, 0);
            }
            yield return new WaitForSeconds(0.04f);
        }

        for (int i = 0; i < cards.Count; i++)
        {
            cards[i].eulerAngles = Vector3.zero;
        }

        string msg = "恭喜您获得[ffd200]" + tip;
        AlertDialog.ShowDialog(null, null, string.Empty, msg, new string[] { "确定" }, AlertDialog.Style.Welcome);

        Transform countItem = UtilUnity.FindChild(myui, "CountDown");
        // Closing is allowed again before the countdown, but clicks stay blocked until the
        // countdown resets the cards.
        canCloseUI = true;
        StartCoroutine(instance.ShowCountDown(countItem, msg));
    }

    IEnumerator ShowCountDown(Transform item, string tip, int duration = 10)
    {
        isCountingDown = true;
        int time = duration;
        UtilUnity.FindChild(item, "LastReward").GetComponent<UILabel>().text = tip;
        item.gameObject.SetActive(true);
        // Counts from duration down to 1, showing 10..1 for the default, then hides the label and
        // resets the cards.
        for (int i = 0; i < duration; i++)
        {
            item.GetComponent<UILabel>().text = string.Format("[FF0000]{0}[-]秒后开启下一轮奖励", time.ToString());
            time--;
            yield return new WaitForSeconds(1f);
        }
        item.gameObject.SetActive(false);
        ResetCardsToUnknow();
    }

    /// <summary>
    /// Overload matching the alert dialog's callback signature.
    /// </summary>
    static void ResetCardsToUnknow(bool isSure, System.Object args)
    {
        ResetCardsToUnknow();
    }

    #endregion
}
