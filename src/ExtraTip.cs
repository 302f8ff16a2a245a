/*
 * Builds and removes three NGUI tip panels: VIP privileges, rank privileges and main-base unlocks.
 * Each panel is cached in a static Transform. Each *ByLevel method reads config tables for one
 * level, turns the values into colour-tagged strings and passes them to the matching Init*Tip.
 * Init*Tip creates the panel under the stretch panel only when the cached Transform is missing,
 * fills its named child labels and, when given a callback, registers it on CertainBtn. Destroy*
 * destroys a panel and nulls its cache so the next Init builds a fresh one, and Clear runs all
 * three.
 */
using UnityEngine;
using System.Collections.Generic;
using Sword;

// 关于特权系统的包含，如 vip，爵位，官职等
// 非政治系统
public class ExtraTip : MonoBehaviour
{
    /// <summary>
    /// Cached panel roots, null before the first Init and after the matching Destroy; Unity's bool
    /// conversion also treats an already destroyed object as missing.
    /// </summary>
    static Transform VipTip;
    static Transform RankTip;
    static Transform HomeTip;

    /// <summary>
    /// Re-pointed at the panel's CertainBtn child on every Init call; the Destroy methods leave
    /// these fields untouched.
    /// </summary>
    public static Transform VipConfirm;
    public static Transform RankConfirm;
    public static Transform HomeConfirm;

    /// <summary>
    /// Prefab paths given to UIManager.InstantiateToParent; each prefab must contain every child
    /// name its Init method looks up, or GetComponent is called on a null Find result and throws.
    /// </summary>
    static string VipTip_UIPATH = "UI/Panels/VipTip";
    static string RankTip_UIPATH = "UI/Panels/RankTip";
    static string HomeTip_UIPATH = "UI/Panels/HomeTip";

    /// <summary>
    /// 通过VIP等级来显示特权tip
    /// </summary>
    /// <param name="VipLevel"></param>
    public static void InitVipTipByLevel(UIEventManager.UIEventCallback certainBtnCb, int VipLevel)
    {
        // The train-time factor is multiplied by 100 and rounded up before formatting, so 0.125
        // becomes 12.5 and then 13.
        string freetrainTime = UtilMath.FormatColourCdTime(Mathf.CeilToInt(SingletonConfig<VipConfig>.Instance.GetFreeTrainTime(VipLevel) * 100)
            ,"[00FF00]");//-Vip【免费训练时间】增加{0}%
        // Build time is passed on as returned, without the ×100 scaling used for train time.
        string freebuildTime = UtilMath.FormatColourCdTime(SingletonConfig<VipConfig>.Instance.GetFreeBuildTime(VipLevel)
            ,"[00FF00]");//-Vip【免费建造时间】增加{0}

        // Unlike train time this product is not rounded, so any fractional part of the percentage
        // is printed as it is.
        string populationUp = string.Format("[00FF00]+{0}[-]%"
                                    , SingletonConfig<VipConfig>.Instance.GetPopulation(VipLevel) * 100);//-Vip【最大人口】增加{0}%
        string drawCnt = "[00FF00]this is a bug here[-]";//-Vip【抽奖次数】增加{0}
        // Only the bare arena count goes in here; InitVipTip appends the unit suffix later.
        string fightCnt = "[00FF00]"
                        + (SingletonConfig<VipConfig>.Instance.GetArenaCount(VipLevel)).ToString() + "[-]";//-Vip【竞技场挑战次数】C{0}次

        InitVipTip(certainBtnCb, VipLevel, freetrainTime, freebuildTime, populationUp, drawCnt, fightCnt);
    }

    /// <summary>
    /// Takes preformatted strings and adds only the "VIP" prefix and the "次" suffixes, so callers
    /// control the rest of the text.
    /// </summary>
    public static void InitVipTip(UIEventManager.UIEventCallback certainBtnCb, int VipLevel, string freetrainTime, string freebuildTime
            , string populationUp, string drawCnt, string fightCnt)
    {
        // Lazy creation: a live panel is reused, so calling this repeatedly refills the same
        // instance instead of stacking copies.
        if (!VipTip) VipTip = UIManager.InstantiateToParent(VipTip_UIPATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "VipTip");

        VipConfirm = VipTip.Find("CertainBtn");

        UILabel text_level = VipTip.Find("level").GetComponent<UILabel>();
        UILabel text_libao = VipTip.Find("libao").GetComponent<UILabel>();
        UILabel text_trainspeed = VipTip.Find("trainspeed").GetComponent<UILabel>();
        UILabel text_buildspeed = VipTip.Find("buildspeed").GetComponent<UILabel>();
        UILabel text_psersonadd = VipTip.Find("psersonadd").GetComponent<UILabel>();
        UILabel text_choujiangadd = VipTip.Find("choujiangadd").GetComponent<UILabel>();
        UILabel text_arenaadd = VipTip.Find("arenaadd").GetComponent<UILabel>();

        text_level.text = VipLevel.ToString();
        text_libao.text = "[00FF00]VIP" + VipLevel.ToString();
        text_trainspeed.text = freetrainTime;
        text_buildspeed.text = freebuildTime;
        text_psersonadd.text = populationUp;
        // The suffix is appended here for both counts, so callers must pass bare numbers.
        text_choujiangadd.text = drawCnt + "次";
        text_arenaadd.text = fightCnt + "次";
        // Registration is keyed by the button's full hierarchy path from UtilUnity.GetFullPath,
        // and it is skipped for a null callback.
        if (certainBtnCb != null) UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(VipTip.Find("CertainBtn")), certainBtnCb);
        // GetVipIds().Count - 1 is treated as the top level, which assumes levels run from 0
        // without gaps; with 11 ids, level 10 shows "无" for the next level and an empty hint.
        if (VipLevel == SingletonConfig<VipConfig>.Instance.GetVipIds().Count - 1)
        {
            VipTip.Find("nextviplevel").GetComponent<UILabel>().text = "无";
            VipTip.Find("nexttip").GetComponent<UILabel>().text = string.Empty;
        }
        else
        {
            VipTip.Find("nextviplevel").GetComponent<UILabel>().text = "VIP" + (VipLevel + 1).ToString();

            // Only levels 4 and 7 get a hint; it says that the next level (5 or 8) unlocks buying
            // a production queue.
            if (VipLevel == 4)
            {
                VipTip.Find("nexttip").GetComponent<UILabel>().text = "达到VIP5可以购买生产队列";
            }
            else if (VipLevel == 7)
            {
                VipTip.Find("nexttip").GetComponent<UILabel>().text = "达到VIP8可以购买生产队列";
            }
            else
            {
                VipTip.Find("nexttip").GetComponent<UILabel>().text = string.Empty;
            }
        }
    }
    /// <summary>
    /// Does nothing when no panel exists. Unity's Destroy takes effect later in the frame, so the
    /// field is nulled at once to let an Init in the same frame build a new panel.
    /// </summary>
    public static void DestroyVipTip()
    {
        if (VipTip)
        {
            GameObject.Destroy(VipTip.gameObject);
            VipTip = null;
        }
    }

    /// <summary>
    /// 通过爵位等级来显示特权tip
    /// </summary>
    /// <param name="rankLevel">爵位等级</param>
    /// <param name="certainBtnCb">确认按钮回调</param>
    public static void InitRankTipByLevel(UIEventManager.UIEventCallback certainBtnCb, int rankLevel,bool cangetreward)
    {
        //init rankname and level
        
        //init pvp reward
        string pvpExtraReward = "[00FF00]" + (RankInfo.GetPvpExtraReward(rankLevel) * 100).ToString() + "[-]%";
            
        //init firstreward
        string firstreward = "[00FF00]" + "无";

        //init dalayreward
        string dalayreward = "[00FF00]" + "无";

        //init rankname
        string rankName = "[00FF00]";
        //init next rankname
        string nextrankName = "无";

        // The first-time reward is looked up only when cangetreward is set; otherwise the label
        // keeps "无".
        if (cangetreward)
        {
            // An id of 0 means the level has no reward. Any other id is the string key into
            // LoginRewardData, and that entry must hold a "tips" key because the Dictionary
            // indexer throws when a key is absent.
            int FirstRewardId = RankRewardInfo.GetFirstRewardByLevel(rankLevel);
            if (FirstRewardId != 0)
            {
                var data = (Dictionary<object, object>)LoginRewardData.GetData()[FirstRewardId.ToString()];
                if (data["tips"] != null)
                {
                    firstreward = "[00FF00]" + (string)data["tips"];
                }
            }
        }

        // The daily reward is looked up whatever cangetreward is.
        int DailyRewardId = RankRewardInfo.GetDailyRewardByLevel(rankLevel);
        if (DailyRewardId != 0)
        {
            var data = (Dictionary<object, object>)LoginRewardData.GetData()[DailyRewardId.ToString()];
            if (data["tips"] != null)
            {
                dalayreward = "[00FF00]" + (string)data["tips"];
            }
        }

        rankName += RankInfo.GetNameByLevel(rankLevel);
        // Below RankInfo.GetMax() the next rank's name is shown; at or above it the label stays
        // "无".
        if (rankLevel < (RankInfo.GetMax()))
        {
            nextrankName = RankInfo.GetNameByLevel(rankLevel + 1);
        } 
        InitRankTip(certainBtnCb, rankLevel, rankName, nextrankName, pvpExtraReward, firstreward, dalayreward);
    }

    /// <summary>
    /// 显示爵位特权tip
    /// </summary>
    public static void InitRankTip(UIEventManager.UIEventCallback certainBtnCb, int rankLevel, string rankName, string nextrankName, string pvpExtraReward, string firstreward, string dailyreward)
    {
        if (!RankTip) RankTip = UIManager.InstantiateToParent(RankTip_UIPATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "RankTip");

        RankConfirm = RankTip.Find("CertainBtn");

        UILabel text_level = RankTip.Find("level").GetComponent<UILabel>();
        UILabel text_dalayreward = RankTip.Find("dalayreward").GetComponent<UILabel>();
        UILabel text_firstreward = RankTip.Find("firstreward").GetComponent<UILabel>();
        // The rank panel reuses the child name "nextviplevel" for the next rank's name.
        UILabel text_nextviplevel = RankTip.Find("nextviplevel").GetComponent<UILabel>();
        UILabel text_pvpadd = RankTip.Find("pvpadd").GetComponent<UILabel>();

        text_level.text = rankName;
        text_dalayreward.text = dailyreward;
        text_firstreward.text = firstreward;
        text_nextviplevel.text = nextrankName;
        text_pvpadd.text = pvpExtraReward;

        if (certainBtnCb != null) UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(RankTip.Find("CertainBtn")), certainBtnCb);
    }

    /// <summary>
    /// 移除爵位等级 tip ui
    /// </summary>
    public static void DestroyRankTip()
    {
        if (RankTip)
        {
            GameObject.Destroy(RankTip.gameObject);
            RankTip = null;
        }
    }

    /// <summary>
    /// 通过主基地等级来显示解锁tip
    /// </summary>
    /// <param name="HomeLevel"></param>
    public static void InitHomeTipByLevel(UIEventManager.UIEventCallback certainBtnCb, int HomeLevel)
    {
        // Level 1 returns before any panel is created or refreshed, so an existing HomeTip keeps
        // its previous text.
        if (HomeLevel == 1)
        {
            return;
        }

        //init 能量点
        string id = UtilString.GetIdFromTypeLevel("b1001", HomeLevel);
        int produce = BuildingInfo.GetCashProducity(id);

        string tipstr = string.Empty;

        int interval = BuildingInfo.GetInterval(id);
        
        if (interval > 0)
        {
            // Converts production per interval to production per hour, dividing first in integers:
            // interval 7 gives 3600/7 = 514, times produce. An interval of 0 or less leaves the
            // per-interval value.
            produce = 3600 / interval * produce;
        }

        tipstr = string.Empty;
        // Each dictionary entry becomes a line "key   +value", with the value colour-tagged; lines
        // follow the dictionary's enumeration order.
        var shops = BuildingShop.GetCanBuildAdd(HomeLevel);
        // 解锁建筑
        foreach (var shopId in shops.Keys)
        {
            var BuildingAdd = "[00FF00]+" + shops[shopId].ToString() + "[-]";
            tipstr += shopId + "   " + BuildingAdd;
            tipstr += "\n";
        }

        InitHomeTip(certainBtnCb, HomeLevel, tipstr);
    }

    /// <summary>
    /// 显示主基地解锁tip
    /// </summary>
    /// <param name="HomeLevel"></param>
    public static void InitHomeTip(UIEventManager.UIEventCallback certainBtnCb, int HomeLevel, string tipstr)
    {
        if (!HomeTip) HomeTip = UIManager.InstantiateToParent(HomeTip_UIPATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "HomeTip");

        HomeConfirm = HomeTip.Find("CertainBtn");

        UILabel text_level = HomeTip.Find("level").GetComponent<UILabel>();
        UILabel text_tip = HomeTip.Find("tip").GetComponent<UILabel>();
        UILabel Tip = HomeTip.Find("Tip").GetComponent<UILabel>();
              
        text_level.text = HomeLevel.ToString();
        text_tip.text = tipstr;
        // Only level 3 shows the arena and fortress unlock text and the "tiao" child. Other levels
        // clear and hide them, so a reused panel does not keep them.
        if (HomeLevel == 3)
        {
            Tip.text = "银河竞技场,太空堡垒   解锁";
            HomeTip.Find("tiao").gameObject.SetActive(true);
        }
        else
        {
            Tip.text = string.Empty;
            HomeTip.Find("tiao").gameObject.SetActive(false);
        }


        if (certainBtnCb != null) UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(HomeTip.Find("CertainBtn")), certainBtnCb);
    }

    /// <summary>
    /// 移除主基地等级 tip ui
    /// </summary>
    public static void DestroyHomeTip()
    {
        if (HomeTip)
        {
            GameObject.Destroy(HomeTip.gameObject);
            HomeTip = null;
        }
    }

    /// <summary>
    /// Removes all three panels; each Destroy is a no-op when its panel is absent.
    /// </summary>
    public static void Clear()
    {
        DestroyVipTip();
        DestroyRankTip();
        DestroyHomeTip();
    }

}
