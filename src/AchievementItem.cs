/*
 * Fills one achievement row of a panel from a server entry and the achievement table. Awake caches
 * the child transforms by name, so it must run before UpdateUI. UpdateUI takes a key/value pair
 * whose key is the achievement id and whose value is a list of status, current progress and
 * required total. It sets the stars, claim button, progress text and bar, name, description and up
 * to five reward slots. When a click on the claim button is registered, it calls PickReward with
 * the id, which hands it to TaskController.
 */
using Sword;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementItem : MonoBehaviour
{
    public Transform starTr;
    public Transform prizeTr;
    public Transform pickBtnTr;
    public Transform achiNameTr;
    public Transform descTr;
    public Transform progressTr;
    public Transform progressBarTr;
    private UILabel lblDoing;

    void Awake()
    {
        starTr = transform.Find("Icon/Stars");
        prizeTr = transform.Find("Prize");
        pickBtnTr = transform.Find("PickBtn");
        achiNameTr = transform.Find("Name");
        descTr = transform.Find("Desc");
        progressTr = transform.Find("Progress");
        progressBarTr = transform.Find("ProgressBar");
        lblDoing = GameObjectUtil.GetChild<UILabel>(gameObject, "Mark");
    }

    public void UpdateUI(object data)
    {
        if (data == null)
        {
            UtilLog.LogError("Achieve data is null!");
            return;
        }

        // The unboxing cast throws InvalidCastException if data is not a KeyValuePair<string,
        // object>, and value must hold at least three entries.
        var item = (KeyValuePair<string, object>) data;
        var value = (List<object>)item.Value;

        string id = item.Key;
        int status = UtilMath.GetJsonInt(value[0]);//0正在做 1已完成未领取 2已经完成领取
        int curProgress = UtilMath.GetJsonInt(value[1]);
        int needTotal = UtilMath.GetJsonInt(value[2]);

        gameObject.name = id;
        UpdateStars(Convert.ToInt32(GetAchieveTableData(id, "star")));
        UpdateBtn(id, status);
        progressTr.GetComponent<UILabel>().text= string.Format("{0} / {1}", curProgress, needTotal);
        

        // Multiplying by 1.0f forces float division, so 3 of 10 gives 0.3 instead of integer 0. A
        // needTotal of zero yields Infinity, or NaN for 0/0, rather than an exception.
        progressBarTr.GetComponent<UISlider>().value = curProgress * 1.0f / needTotal ;
        achiNameTr.GetComponent<UILabel>().text = UtilMath.GetJsonString(GetAchieveTableData(id, "name"));
        descTr.GetComponent<UILabel>().text = UtilMath.GetJsonString(GetAchieveTableData(id, "desc"));
        UpdatePrizeUI(NewTableBase.ParseValue<List<object>>(GetAchieveTableData(id, "reward_id")));
    }

    /// <summary>
    /// 奖励道具
    /// </summary>
    /// <param name="rewardIds"></param>
    private void UpdatePrizeUI(List<object> rewardIds)
    {
        Transform itemTr = null;

        // Slots Info0 to Info4 are fixed, so rewards past the fifth are not shown. With three
        // rewards, Info0 to Info2 are filled and Info3 and Info4 are hidden.
        for (int i = 0; i < 5; i++)
        {
            itemTr = prizeTr.Find(string.Format("Info{0}",i));

            itemTr.gameObject.SetActive(i < rewardIds.Count);

            if (i >= rewardIds.Count) continue;

            int rewardId = Convert.ToInt32(rewardIds[i]);
            List<object> rewardInfo =  LoginReward.GetRewardValue(rewardId);
            UpdatePrizeItem(itemTr, rewardInfo);
        }
    }

    private void UpdatePrizeItem(Transform itemTr, List<object> rewardInfo)
    {
        //奖励道具：每情0=类型 1=材料id 2=道具图片 3=个数
        itemTr.GetComponent<UILabel>().text = string.Format("x{0}", Convert.ToInt32(rewardInfo[3]));
        UpdateIcon(itemTr, rewardInfo);
    }

    /// <summary>
    /// 更新图标
    /// </summary>
    /// <param name="itemTr"></param>
    /// <param name="rewardInfo"></param>
    private void UpdateIcon(Transform itemTr, List<object> rewardInfo)
    {
        var icon = itemTr.Find("Icon").GetComponent<UISprite>();
        icon.spriteName = (string)rewardInfo[2];
        ViewTool.SetSprite(icon, (string) rewardInfo[2]); 
        // 军衣
        if(icon.spriteName == "junfei") {
            icon.width = 40;
            icon.height = 50;
        }else {
            icon.width = 80;
            icon.height = 80;
        }
    }

    /// <summary>
    /// Stars are found by the names Star0, Star1 and so on, one per child of starTr. With level 3
    /// and five children, Star0 to Star2 show and Star3 and Star4 hide. A level above the child
    /// count shows them all.
    /// </summary>
    private void UpdateStars(int level)
    {
        for (int star = 0; star < starTr.childCount; star++)
            starTr.Find(string.Format("Star{0}",star)).gameObject.SetActive(star < level);
    }

    /// <summary>
    /// Status 0 shows the progress text, bar and mark; status 1 shows only the claim button; any
    /// other value, such as 2, hides all four.
    /// </summary>
    private void UpdateBtn(string id, int status)
    {
        pickBtnTr.gameObject.SetActive(status == 1);
        progressTr.gameObject.SetActive(status == 0);
        progressBarTr.gameObject.SetActive(status == 0);
        lblDoing.gameObject.SetActive(status == 0);
        if (status == 1)
        {
            // The handler is keyed by the button's full scene path and receives id, so PickReward
            // gets the achievement id as its args.
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(pickBtnTr),
                                            new UIEventManager.UIEventCallback(PickReward),
                                            id, 1);
        }
    }

    #region 回调
    private void PickReward(object args)
    {
        // Wraps the id in a one-item list, the parameter form TaskController.PickReward takes.
        var ctrl = Singleton<TaskController>.Instance;
        var paras = new List<object>();
        paras.Add(args);
        ctrl.PickReward(paras);
    }
    #endregion

    /// <summary>
    /// Reads one column of the achievement table row keyed by id; callers convert the result to
    /// int, string or list.
    /// </summary>
    private static object GetAchieveTableData(string id, string col)
    {
        return DataManager.GetTable<TableAchievement>().GetCell<object>(id, col);
    }
}
