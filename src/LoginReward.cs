/*
 * Static controller for a daily login lottery panel. It reads the activity bean stored under key
 * "1" in LoginActivity and uses it to decide whether the panel may open. It also creates or reuses
 * the panel Transform under the notice UI root, sends the info and claim RPCs, and applies server
 * replies to cntCount and NewCount. The static fields loginRewardTr, cntCount and loginLock are
 * shared with LoginRewardCtr and LoginRewardItem, and SetCNT and SetRewardBtEnable only have an
 * effect once Active has found or built the panel. It also turns the weekday's reward ids into the
 * display lists that each LoginRewardItem slot renders.
 */
using System;
using System.Collections.Generic;
using Sword;
using UnityEngine;

/// <summary>
/// 首登礼物
/// </summary>
public class LoginReward : MonoBehaviour
{
    /// <summary>
    /// Parent path of the sign-in panels (UILoginReward.PATH_LOGINREWARD_SIGNED_PANEL).
    /// </summary>
    public const string URLROOT = UIPath.PATH_STRETCH_PANEL + "/";

    /// <summary>
    /// Cached panel root, filled by Active from an existing child or a fresh prefab instance.
    /// ClearUI destroys its GameObject but leaves the field set, so the null checks here and in
    /// Active depend on Unity's null comparison for destroyed objects.
    /// </summary>
    public static Transform loginRewardTr = null;

    /// <summary>
    /// Set by OnCloseOpenNotice and JustOpen, cleared only by ClearData. While it is true,
    /// FirstLoginOpenNotice skips the welcome dialog.
    /// </summary>
    public static bool loginLock;
    /// <summary>
    /// Remaining draws copied from the server's "cnt" field. SetCNT writes it into the CNT label,
    /// and OnBaoCangClick closes the panel once it is 0 or less.
    /// </summary>
    public static int cntCount;

    private static int _newCount = 0;
    public static int NewCount {
        get
        {
            return _newCount;
        }
        set
        {
            // Every assignment is forwarded to LoginActivity under the LoginLottery activity id,
            // even when the value is unchanged.
            _newCount = value;
            LoginActivity.SetNewCountByActivityID(LoginActivity.ActivityID.LoginLottery, _newCount);
        }
    }

    /// <summary>
    /// Tag stored as element 0 of each reward display list; LoginRewardItem reads it back by
    /// unboxing to int and casting to this enum.
    /// </summary>
    public enum RewardType
    {
        Resource,
        Percent,
        Soldier,
        Weanpon,
        Picture,
        CdTime,
        ArenaTimes,
        YuanBingTimes, //免费时间
        BuilderAmount, //施工队
    }

    /// <summary>
    /// 检查是否可打开，该函数会显示提示信息
    /// </summary>
    public static void Open()
    {
        //新手引导
        if (NewbieGuide.NewbieGuideCtrl.IsRunningGuide())
        {
			// Returns silently, with no dialog and no change to loginLock, while the newbie guide
			// runs.
			return;
		}
        //联盟引导
        if (!AllianceVanguardMgr.IsGuideFinished())
        {
            return;
        }
        // IsCanOpen(false) can still show the "used up" dialog on its fallback path. Only the
        // already-claimed message depends on the flag.
        if (IsCanOpen())
        {
            Active(true);
        }
        else
        {
            // A refusal still sets loginLock, so the welcome dialog will not appear afterwards.
            OnCloseOpenNotice();
        }
    }

    /// <summary>
    /// Same check with messages enabled. On success it also sets loginLock so that
    /// FirstLoginOpenNotice will not cover the panel with the welcome dialog.
    /// </summary>
    public static void JustOpen(){
        if (IsCanOpen(true))
        {
            Active(true);
            loginLock = true;
        }
    }

    public static void Active(bool active)
    {
        // Reuse path: toggles the cached panel and refreshes the remaining-draw label.
        if (loginRewardTr != null)
        {
            loginRewardTr.gameObject.SetActive(active);
            SetCNT(cntCount);
            return;
        }
        //新建
        loginRewardTr = UIManager.GetUITransform("/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel/LoginReward");
        if (loginRewardTr == null)
        {
            string name = "LoginReward";
            // For "LoginReward" this yields "UI/Panels/LoginReward/LoginReward".
            string nguiName = LoginReward.GetLoginRewardPrefabPath(name);
            loginRewardTr = UIManager.InstantiateToAnyParent(nguiName, "/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel", name);
        }
        if (loginRewardTr != null)
        {
            // The scale is reset to 1 after lookup or instantiation so that the panel always shows
            // at unit scale.
            loginRewardTr.localScale = new Vector3(1f, 1f, 1f);
            loginRewardTr.gameObject.SetActive(active);
            SetCNT(cntCount);
        }
        else
        {
            UtilLog.LogError("can't find LoginReward panel!");
        }
    }

    #region 数据请求
    public static void GetLoginRewardInfoData()
    {
        List<object> rData = new List<object>();
        // Sends the request with an empty argument list; this method does not handle the reply.
        TcpRpc.Call(RpcDispatch.RPC_SERVER_LOGIN_REWARD_INFO, rData);
    }
    public static void GetLoginReward()
    {
        List<object> rData = new List<object>();
        TcpRpc.Call(RpcDispatch.RPC_SERVER_LOGIN_REWARD_GET, rData);
    }
    #endregion

    public static void S2CLoginReward(object json)
    {
        // Expects a two-element list: element 0 is the activity id and element 1 is its data
        // dictionary. A different shape throws on the casts.
        List<object> args = (List<object>)json;
        //json[0]for activityId  json[1]for data
        Dictionary<string, object> tempData = (Dictionary<string, object>)args[1];
        // The id is converted to int and back to string, so 1 becomes "1", the same key form
        // GetLoginRewardBean uses.
        LoginActivity.AnalyzeData(System.Convert.ToInt32(args[0]) + string.Empty, tempData);
        // The same payload is also passed to DiscountSale when its id string equals
        // DiscountSale.dataIndex.
        if (args[0].ToString().Equals(DiscountSale.dataIndex))
            DiscountSale.UpdateDiscountSaleData(tempData);
    }

    public static void AnalyzeLoginRewardS2CData(Dictionary<string, object> rwData)
    {
        // When "status" is present, "cnt" must be present as well, otherwise the dictionary lookup
        // throws.
        if (rwData != null && rwData.ContainsKey("status"))
        {
            int status = System.Convert.ToInt32(rwData["status"]);
            int cnt = System.Convert.ToInt32(rwData["cnt"]);
            cntCount = cnt;
            // cnt is tested before status 1. Status 2 gives 0; status 0 or 1 with cnt 3 gives 3;
            // status 1 with cnt 0 gives 1; status 0 with cnt 0 gives 0.
            if (status == 2)
            {
                NewCount = 0;
            }
            else if (cnt != 0)
            {
                NewCount = cnt;
            }
            else if(status == 1)
            {
                NewCount = 1;
            }
            else
            {
                NewCount = 0;
            }
            // Once the reward is claimed (status 2), an open panel is destroyed.
            if (loginRewardTr && status == 2)
            {
                ClearUI();
            }
        }
        //游戏启动，弹出
        FirstLoginOpenNotice();
    }

    public static void FirstLoginOpenNotice()
    {
        //新手引导
        if (NewbieGuide.NewbieGuideCtrl.IsRunningGuide())
        {
            return;
        }
        //登录滚动条的现象
        if (!loginLock && Notice.CanOpen() && NewbieGuide.NewbieGuideGetName.IsOver)
        {
            OnCloseOpenNotice();
            AlertDialog.ShowDialog(Sword.Login.OnWelcomeSure, null, "提示", "欢迎回来，指挥官！", new string[] { "确定" }, AlertDialog.Style.Welcome);
        }
    }

    #region 检测代码
    public static bool IsCanOpen()
    {
        return IsCanOpen(false);
    }

    public static bool IsCanOpen(bool isShowMsg)
    {
        // With no bean loaded, the method returns false and shows no message.
        if (GetLoginRewardBean() == null)
        {
            return false;
        }
        int status = System.Convert.ToInt32(GetLoginRewardBean().data["status"]);

        int cnt = System.Convert.ToInt32(GetLoginRewardBean().data["cnt"]);

        // Status 2 means already claimed. Status 1 opens the panel with the draw button disabled
        // and asks LoginRewardCtr to show the slot already won. Status 0 opens only when draws
        // remain and the bean allows it.
        if (status == 2)
        {
            if (isShowMsg)
            {
                AlertDialog.ShowDialog(null, null, "提示", "您已经领取过了！", new string[]{"确定"}, AlertDialog.Style.Error);
            }
            return false;
        }
        else if (status == 1)
        {
            LoginReward.Active(true);
            SetRewardBtEnable(false);
            if (LoginRewardCtr.Instance)
            {
                LoginRewardCtr.Instance.GetRewardIndex();
            }
            return true;
        }
        else if (GetLoginRewardBean().isCanOpen(isShowMsg) && status == 0 && cnt != 0)
        {
            return true;
        }
        // Fallback for every other case, for example status 0 with cnt 0. This dialog is shown
        // whatever isShowMsg is.
        AlertDialog.ShowDialog(null, null, "提示", "您今日领奖次数已经用完了！", new string[]{"确定"}, AlertDialog.Style.Error);
        return false;
    }
    #endregion


    #region 接口
    static private LoginActivityBean GetLoginRewardBean()
    {
        // The key is built as the string "1" from getLoginRewardKey.
        if (LoginActivity.activityBeans.ContainsKey(string.Empty + LoginReward.getLoginRewardKey()))
        {
            return LoginActivity.activityBeans[string.Empty + LoginReward.getLoginRewardKey()];
        }
        return null;
    }


    public static int getLoginRewardKey()
    {
        return 1;
    }

    public static int getLoginRewardId()
    {
        // Requires a loaded bean; with none, GetLoginRewardBean returns null and this line throws.
        int RewardId = System.Convert.ToInt32(GetLoginRewardBean().data["reward_id"]);
        return RewardId;
    }

    public static string GetLoginRewardPrefabPath(string panelName)
    {
        return string.Format("UI/Panels/LoginReward/{0}", panelName);
    }

	public static void EnableBaoCangPanel(bool active, LoginRewardItem checkedItem)
	{
        // Uses the slot index stored on the clicked item.
        EnableBaoCangPanel(active, checkedItem.index);
	}
	public static void EnableBaoCangPanel(bool active, int index)
	{
		// Requires the panel and its BaoCang child to exist. It then points the Item child at slot
		// index, an index into LoginRewardItem.loginRwData, and redraws it.
		Transform tfcomp = UIManager.GetUITransformForAnyRoot(
			"/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel/LoginReward/BaoCang");
		tfcomp.gameObject.SetActive(active);
		LoginRewardItem comp = tfcomp.FindChild("Item").GetComponent<LoginRewardItem>();
		comp.index = index;
		comp.setUiInfo();
    }
    #endregion

    /// <summary>
    /// 抽奖完成关闭抽奖点击事件
    /// </summary>
    /// <param name="sender"></param>
    public static void OnBaoCangClick(UIEventSender sender)
    {
        UtilLog.LogNormal("OnBaoCangClick");
        // cntCount is tested right after the request is sent, so it holds the count from the most
        // recent server data.
        LoginReward.GetLoginReward();  //刷新请求次数 减去1
        // With no draws left the panel is destroyed and the welcome dialog locked. Otherwise only
        // BaoCang is hidden and the draw button re-enabled for another spin.
        if (LoginReward.cntCount <= 0)
        {
            LoginReward.ClearUI();
            OnCloseOpenNotice();    //关闭滚动条
        }
        else
        {
            Transform tfcomp = UIManager.GetUITransformForAnyRoot(
                "/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel/LoginReward/BaoCang");
            tfcomp.gameObject.SetActive(false);
            SetCNT(cntCount);
            SetRewardBtEnable(true);
        }
       
    }

    /// <summary>
    /// 关闭常规弹窗口
    /// </summary>
    public static void OnCloseOpenNotice()
    {
        loginLock = true;
    }


    static public void OnRewardOnClick(UIEventSender sender)
    {
        // Disables the clicked collider at once, so repeated taps cannot start extra spins.
        // OnBaoCangClick re-enables it through SetRewardBtEnable(true).
        sender.transform.GetComponent<BoxCollider>().enabled = false;
        OnRewardClick();
    }

    /// <summary>
    /// 设置抽奖按钮是否可用
    /// </summary>
    /// <param name="isEnable"></param>
    static public void SetRewardBtEnable(bool isEnable)
    {
        //抽奖按钮 是否可用
        Transform rewardBt = UtilUnity.FindChild(LoginReward.loginRewardTr, "RewardBt");
        // Does nothing when the panel has no RewardBt child.
        if (rewardBt)
        {
            rewardBt.GetComponent<BoxCollider>().enabled = isEnable;
        }
    }

    static public void SetCNT(int cnt)
    {
        if (LoginReward.loginRewardTr == null)
        {
            return;
        }
        Transform labelCF = LoginReward.loginRewardTr.FindChild("CNT");
        if (labelCF)
        {
            // The NGUI colour tag [00FF00] shows the count in green.
            labelCF.GetComponent<UILabel>().text = "今日剩余可抽奖次数 [00FF00]" + cnt;
        }
        else
        {
            UtilLog.LogDebug("cnt=" + cnt);
        }
    }

    static public void OnCloseClick(UIEventSender sender)
    {
        LoginReward.ClearUI();
        LoginReward.OnCloseOpenNotice();
    }

    static public void OnRewardClick()
    {
        // Requests fresh info and restarts the spin; SetEnable(true) resets the spin timer first.
        GetLoginRewardInfoData();
        if (LoginRewardCtr.Instance)
        {
            LoginRewardCtr.Instance.SetEnable(true);
        }
    }
    /// <summary>
    /// 清除
    /// </summary>
    public static void ClearUI()
    {
        if (LoginReward.loginRewardTr)
        {
            // Only the panel object is destroyed; loginLock and cntCount keep their values.
            GameObjectUtil.DestroySelf(loginRewardTr.gameObject);
        }
    }

    public static void Clear()
    {
        ClearUI();
        // Full reset: destroys the panel and clears loginLock so that the welcome dialog can show
        // again.
        ClearData();
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    public static void ClearData()
    {
        LoginReward.loginLock = false;
    }


    public static int getWeekDay()
    {
        // Maps Monday to 1 through Sunday to 7, unlike DayOfWeek where Sunday is 0. The result is
        // the key into LoginDailyLotteryEvent data.
        DayOfWeek week = UtilMath.GetNowDateTime().DayOfWeek;
        if (week == DayOfWeek.Monday)
        {
            return 1;
        }
        else if (week == DayOfWeek.Tuesday)
        {
            return 2;
        }
        else if (week == DayOfWeek.Wednesday)
        {
            return 3;
        }
        else if (week == DayOfWeek.Thursday)
        {
            return 4;
        }
        else if (week == DayOfWeek.Friday)
        {
            return 5;
        }
        else if (week == DayOfWeek.Saturday)
        {
            return 6;
        }
        else if (week == DayOfWeek.Sunday)
        {
            return 7;
        }
        return 0;
    }

    /// <summary>
    /// 检查宝藏版信息
    /// </summary>
    /// <returns></returns>
    public static List<List<object>> GetRewardIconValue()
    {
        // Reads today's entry by getWeekDay; its "rewardIdList" keys are the reward ids.
        Dictionary<object, object> weekDayInfo = (Dictionary<object, object>)LoginDailyLotteryEvent.GetData()[getWeekDay()];
        Dictionary<object, object> rewardList = (Dictionary<object, object>)weekDayInfo["rewardIdList"];
        List<List<object>> valueList = new List<List<object>>();
        int cnt = rewardList.Keys.Count;
        // Each key is unboxed to int. The list position becomes the slot index that
        // LoginRewardItem reads, and a null result is still added, keeping positions aligned.
        foreach (int id in rewardList.Keys)
        {
            //依次填充 resource percentResource soldierList 等
            valueList.Add(GetRewardValue(id));
        }
        return valueList;
    }

    public static List<object> GetRewardValue(int rewardId)
    {
        // Every key read below must exist in the reward entry, or the dictionary indexer throws.
        Dictionary<object, object> rawRewardInfo = (Dictionary<object, object>) LoginRewardData.GetData()[rewardId.ToString()];
        // 资源
        object[] resource = (object[])rawRewardInfo["resource"];
        object[] percentResource = (object[])rawRewardInfo["percentResource"];//直接资源value
        object[] soldierList = (object[])rawRewardInfo["soldierList"];  //士兵读取
        object[] weaponList = (object[])rawRewardInfo["weapon"];        //兵器读取
        object[] picture = (object[])rawRewardInfo["picture"];          //兵书读取

        object cdTime = rawRewardInfo["cdTime"]; //加速秒数
        object arenaTimes = rawRewardInfo["arenaTimes"];//竞技场读取
        object yuanbingTimes = rawRewardInfo["yuanbingTimes"]; // 原兵免费时间
        object builderAmount = rawRewardInfo["builderAmount"]; // 施工队免费时间

        List<object> returnValues = null;
        
        // Each array must be non-null, because GetListIndexValue reads its Length first.
        List<object> resourceValues = GetListIndexValue(LoginReward.RewardType.Resource, resource, rewardId);
        List<object> percentValues = GetListIndexValue(LoginReward.RewardType.Percent, percentResource, rewardId);
        List<object> soldierValues = GetListIndexValue(LoginReward.RewardType.Soldier, soldierList, rewardId);
        List<object> weaponValues = GetListIndexValue(LoginReward.RewardType.Weanpon, weaponList, rewardId);
        List<object> pictureValues = GetListIndexValue(LoginReward.RewardType.Picture, picture, rewardId);

        // Priority order: resource, percent, soldier, weapon, picture, then the scalar kinds. The
        // first kind with data wins, so each reward shows a single item.
        if(resourceValues != null)return resourceValues;
        if(percentValues != null)return percentValues;
        if(soldierValues != null)return soldierValues;
        if(weaponValues != null)return weaponValues;
        if(pictureValues != null)return pictureValues;

        // Scalar rewards count as absent when null. Each produces [type, rewardId, sprite name,
        // amount, atlas path].
        if (cdTime != null)
        {
            returnValues = new List<object>();
            returnValues.Add(LoginReward.RewardType.CdTime);
            returnValues.Add(rewardId);
            returnValues.Add("CdTime");
            returnValues.Add(cdTime);
            returnValues.Add("AtlasNew/ShopIcon.prefab");
            return returnValues;
        }
        else if (arenaTimes != null)
        {
            returnValues = new List<object>();
            returnValues.Add(LoginReward.RewardType.ArenaTimes);
            returnValues.Add(rewardId);
            returnValues.Add("jinjichang");
            returnValues.Add(arenaTimes);
            returnValues.Add("AtlasNew/ShopIcon.prefab");
            return returnValues;
        }
        else if (yuanbingTimes != null)
        {
            returnValues = new List<object>();
            returnValues.Add(LoginReward.RewardType.YuanBingTimes);
            returnValues.Add(rewardId);
            returnValues.Add("yuanbin");
            returnValues.Add(yuanbingTimes);
            returnValues.Add("AtlasNew/ShopIcon.prefab");
            return returnValues;
        }
        else if (builderAmount != null)
        {
            returnValues = new List<object>();
            returnValues.Add(LoginReward.RewardType.BuilderAmount);
            returnValues.Add(rewardId);
            returnValues.Add("parade_tubiao");
            returnValues.Add(builderAmount);
            returnValues.Add("AtlasNew/ShopIcon.prefab");
            return returnValues;
        }

        // Returns null when no kind has data.
        return null;
    }

    public static List<object> GetListIndexValue(LoginReward.RewardType rewardType, object[] rwList, int rewardId)
    {
        List<object> returnValues = new List<object>();

        //无效数据
        if (rwList.Length == 0) return null;
    
        //依次检查
        for (int i = 0, cnt = rwList.Length; i < cnt; i++)
        {
            //检查单项资源 目前是Resource 和 Percent
            if (rewardType == LoginReward.RewardType.Resource || rewardType == LoginReward.RewardType.Percent)
            {
                // Returns the first non-zero slot, with its position choosing the icon. Resource
                // [0, 500, 0, 0] gives [Resource, id, getIconName(1), 500.0, atlas path].
                double value = System.Convert.ToDouble(rwList[i]);
                if (value != 0)
                {
                    returnValues.Add(rewardType);
                    returnValues.Add(rewardId);
                    returnValues.Add(getIconName(i));
                    returnValues.Add(value);
                    returnValues.Add("AtlasNew/ShopIcon.prefab");
                    return returnValues;
                }
            }
            else if (rewardType == LoginReward.RewardType.Soldier)
            {
                // A soldier entry is {name, level, amount}; the result carries the level before
                // the amount, which LoginRewardItem reads as elements 3 and 4.
                object[] value = (object[])rwList[i];
                if (value != null)
                {
                    returnValues.Add(rewardType);
                    returnValues.Add(rewardId);
                    returnValues.Add((string)value[0]);
                    returnValues.Add(System.Convert.ToInt32(value[1]));
                    returnValues.Add(System.Convert.ToInt32(value[2]));
                    returnValues.Add("AtlasNew/ShopIcon.prefab");
                    return returnValues;
                }
            }
            else if (rewardType == LoginReward.RewardType.Weanpon)
            {
                object[] value = (object[])rwList[i];
                if (value != null)
                {
                    // A weapon entry is {type, amount}; the icon comes from the level-1 id of that
                    // type.
                    string iconName = WeaponConfig.GetWeaponIconName(UtilString.GetIdFromTypeLevel((string)value[0], 1));
                    returnValues.Add(rewardType);
                    returnValues.Add(rewardId);
                    returnValues.Add(iconName);
                    returnValues.Add(System.Convert.ToInt32(value[1]));
                    returnValues.Add("AtlasNew/ShopIcon.prefab");
                    return returnValues;
                }
            }
            else if (rewardType == LoginReward.RewardType.Picture)
            {
                object[] value = (object[])rwList[i];
                if (value != null)
                {
                    // A picture entry is {quality as a numeric string, amount}; int.Parse throws
                    // on a non-numeric string.
                    int picturetype = int.Parse((string)value[0]);
                    string iconName = WeaponConfig.GetQualitySpriteName((WeaponDataStructure.Quality)picturetype);
                    returnValues.Add(rewardType);
                    returnValues.Add(rewardId);
                    returnValues.Add(iconName);
                    returnValues.Add(System.Convert.ToInt32(value[1]));
                    returnValues.Add("AtlasNew/ShopIcon.prefab");
                    return returnValues;
                }
            }
        }
        // All-zero or all-null entries give null.
        return null;
    }

    public static string getIconName(int index)
    {
        string iconName = string.Empty;
        if (index == 0)
        {
            iconName = "jingkuang";
        }
        else if (index == 1)
        {
            iconName = "qikuang";
        }
        else if (index == 2)
        {
            iconName = "junfei";
        }
        else if (index == 3)
        {
            iconName = "anwuzhi";
        }
        // Positions 0 to 3 map to fixed sprite names; any other position returns an empty string.
        return iconName;
    }

    public static string getRewardResourceValue(double value)
    {
        if (value <= 1)
        {
            // Values up to 1 are fractions shown as a truncated percentage: 0.25 gives "25%" and 1
            // gives "100%". Larger values are truncated counts, so 1500.7 gives "1500".
            return ((int)(value * 100)) + "%";
        }
        return string.Empty + (int)value;
    }
}
