/*
 * Drives the daily sign-in reward panel through static members that share one cached panel root,
 * `signedRewardTr`. `Open` checks the activity bean and then calls `Active`, which loads or
 * creates the panel once; `Clear` destroys it so the next `Active` builds it again. Server sign
 * data sets the `NewCount` badge, shows a tip and asks `LoginSignedRewardCtr` to rebuild its grid.
 * The consecutive-sign popup runs in order: open it with three face-up cards, click a card to send
 * the RPC and record which card was clicked, then the server reply turns all three cards over,
 * with the server's result on the clicked card.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sword;
using DG.Tweening;
/// <summary>
/// 登录系统签到奖励管理类
/// </summary>
public class LoginSignedReward : MonoBehaviour
{
    /// <summary>
    /// Cached root of the panel, shared by every static member here; null means the panel is not
    /// loaded, and most handlers do nothing in that case.
    /// </summary>
    public static Transform signedRewardTr;
    /// <summary>
    /// Backing value for the badge count; read and write it through `NewCount` so `LoginActivity`
    /// stays in step.
    /// </summary>
    private static int _newCount = 0;

    public static int NewCount {
        get { return _newCount; }
        // Each assignment also pushes the value to `LoginActivity` under the DailySign activity,
        // so the badge updates even when the value has not changed.
        set {
            _newCount = value;
            LoginActivity.SetNewCountByActivityID(LoginActivity.ActivityID.DailySign, _newCount);
        }
    }

    /// <summary>
    /// 打开系统签到奖励面板
    /// </summary>
    public static void Open()
    {
        // The panel only opens when `IsCanOpen` finds a sign-in activity bean and that bean
        // reports it can open; once shown, the BuildingMenu view is closed.
        if (IsCanOpen())
        {
            Active(true);
            ViewMgr.Instance.Close(ViewMgr.Old.BuildingMenu);
        }
    }

    /// <summary>
    /// Shows or hides the panel, loading it on the first call. If the root is cached, it just
    /// toggles the root and refreshes the title. Otherwise it looks up an existing UI transform and
    /// creates one from the login-reward prefab if none exists.
    /// </summary>
    public static void Active(bool active)
    {
        if (signedRewardTr != null)
        {
            signedRewardTr.gameObject.SetActive(active);
            SetSignedPanelTitle();
            return;
        }
        // The lookup goes first so that a panel already in the UI tree is reused rather than
        // created twice.
        signedRewardTr = UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward");
        if (signedRewardTr == null)
        {
            string name = UtilString.GetChildName(LoginReward.URLROOT + "LoginSignedReward");
            signedRewardTr = UIManager.GetOrCreateUI(UtilString.GetParentPath(LoginReward.URLROOT + "LoginSignedReward"), name, LoginReward.GetLoginRewardPrefabPath(name));
        }
       

        if (signedRewardTr != null)
        {
            // Scale is reset only on this load path, not when a cached panel is toggled.
            signedRewardTr.localScale = new Vector3(1f, 1f, 1f);
            signedRewardTr.gameObject.SetActive(active);
            SetSignedPanelTitle();
        }
        else
        {
            UtilLog.LogError("can't find LoginReward panel!");
        }
    }

    /// <summary>
    /// Handles the server's sign data. Today's status is read from the activity bean rather than
    /// from `rwData`, which is only null-checked. It sets the badge and, if the panel is loaded and
    /// today is signed, shows today's item and rebuilds the grid.
    /// </summary>
    public static void AnalyzeSignedRewardS2CData(Dictionary<string, object> rwData)
    {
        if (rwData == null)
        {
            return;
        }
        // Day of the month, such as 17, used as the key into both the sign table and the per-day
        // item table.
        int nowDay = UtilMath.GetNowDateTime().Day;
        //今天有没有签到
        bool isNoTodaySigned = LoginSignedRewardCtr.GetOneDayStatus(nowDay);
        string itemId = string.Empty;
        int itemCount = 0;
        LoginSignedRewardCtr.GetOneDayItem(nowDay, out itemId, out itemCount);
        // `GetOneDayStatus` returns true when today is signed, so a signed day clears the badge
        // (0) and an unsigned day sets it to 1.
        if (isNoTodaySigned)
        {
            NewCount = 0;
        }
        else
        {
            NewCount = 1;
        }
        // The unity-object bool check also fails when the panel has been destroyed but the static
        // still holds it. The refresh needs `LoginSignedRewardCtr.Instance`, which that
        // component's `Start` sets.
        if (signedRewardTr && isNoTodaySigned)
        {
            if (!String.IsNullOrEmpty(itemId))
            {
                PropsInfo tempInfo = BagModel.Instance.GetPropsById(itemId);
                // The tip reads like "获得 <item name>x<count>", with the count taken from the daily
                // item table for today.
                TinyTip.ShowTips("获得 " + tempInfo.Name + "x" + itemCount);
            }
            LoginSignedRewardCtr.Instance.InitUIData();
        }
    }

    /// <summary>
    /// 设置签到面板的标题
    /// </summary>
    public static void SetSignedPanelTitle()
    {
        if (signedRewardTr)
        {
            signedRewardTr.FindChild("Title").GetComponent<UILabel>().text = "签到奖励";
        }
    }

    public static void SetSignedCount(int count)
    {
        if (signedRewardTr)
        {
            // The text uses NGUI colour markup, where `[ff0000]…[-]` colours a span. For a count
            // of 5, the plain text reads "本月已累计签到5天" with the number in green.
            signedRewardTr.FindChild("CountLabel").GetComponent<UILabel>().text = "[ff0000]本月已累计签到[-][00ff00]" + count + "[-][ff0000]天[-]";
        }
    }

    /// <summary>
    /// A missing bean means the sign-in activity is not available, so the panel stays closed.
    /// </summary>
    public static bool IsCanOpen()
    {
        if (GetSignedRewardBean() == null)
        {
            return false;
        }
        return GetSignedRewardBean().isCanOpen();
    }

    static LoginActivityBean GetSignedRewardBean()
    {
        // The bean dictionary uses string keys, so the numeric key 2 from `getSignedRewardKey` is
        // turned into "2" before the lookup.
        if (LoginActivity.activityBeans.ContainsKey("" + getSignedRewardKey()))
        {
            return LoginActivity.activityBeans["" + getSignedRewardKey()];
        }
        return null;
    }

    public static int getSignedRewardKey() {
        return 2;
    }

    /// <summary>
    /// Full hierarchy path of the last card clicked in the consecutive-sign popup.
    /// `OnGetLianXuSignReward` compares it with each card's path to choose which card shows the
    /// server's result.
    /// </summary>
    static string clickname=string.Empty;

    /// <summary>
    /// 关闭按钮的监听
    /// </summary>
    public static void OnCloseClick(UIEventSender sender)
    {
        ViewMgr.Instance.Close(ViewMgr.Old.LoginSignedReward);
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public static void Close()
    {
        // Destroys the panel first so that the next `Active` builds it fresh, then returns to the
        // LoginActivity view.
        Clear();
        ViewMgr.Instance.Open(ViewMgr.Old.LoginActivity);
    }




    public static void OnDetailCloseClick(UIEventSender sender)
    {
        ShowInfo(false);
    }

    public static void OnShowInfoClick(UIEventSender sender)
    {
        ShowInfo(true);
    }

    /// <summary>
    /// Toggles the Detail child only when the panel root is loaded.
    /// </summary>
    public static void ShowInfo(bool isShow)
    {
        if (signedRewardTr)
        {
            UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/Detail").gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// 清除资源
    /// </summary>
    public static void Clear()
    {
        // The static reference is nulled after the destroy so that `Active` and the handlers treat
        // the panel as unloaded.
        if (signedRewardTr)
        {
            GameObjectUtil.DestroySelf(signedRewardTr.gameObject);
            signedRewardTr = null;
        }
    }

    public static UIDraggableCamera GetListCamera()
    {
        // Returns the draggable camera on the panel's ListCamera child.
        return UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ListCamera").GetComponent<UIDraggableCamera>();
    }



    /// <summary>
    /// 打开连续签到奖励弹窗
    /// </summary>
    public static void OnLianXuQianDaoClick(UIEventSender sender)
    {
        // Resets the popup to its pre-draw state: the popup, close button and tip are shown, and
        // each of the three cards is visible with its front shown and back hidden.
        if (signedRewardTr == null)
        {
            return;
        }
        UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang").gameObject.SetActive(true);
        UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/CloseBt").gameObject.SetActive(true);
        UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/tip").gameObject.SetActive(true);
        UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/tip").gameObject.GetComponent<UILabel>().text = "点击卡片获取奖励!";

        UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/reward1").gameObject.SetActive(true);
        UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/reward1").Find("back").gameObject.SetActive(false);
        UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/reward1").Find("front").gameObject.SetActive(true);

        UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/reward2").gameObject.SetActive(true);
        UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/reward2").Find("back").gameObject.SetActive(false);
        UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/reward2").Find("front").gameObject.SetActive(true);

        UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/reward3").gameObject.SetActive(true);
        UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/reward3").Find("back").gameObject.SetActive(false);
        UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/reward3").Find("front").gameObject.SetActive(true);

        // The confirm button stays hidden until the server reply arrives.
        UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/certain").gameObject.SetActive(false);
    }

    /// <summary>
    /// 关闭弹窗
    /// </summary>
    public static void OnLianXuQianDaoCloseClick(UIEventSender sender)
    {
        UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang").gameObject.SetActive(false);
    }


    /// <summary>
    /// 领取礼包
    /// </summary>
    public static void OnGetLianXuQianDaoRewardClick(UIEventSender sender)
    {
        // Ignores the click when the panel is not loaded.
        if (signedRewardTr == null)
        {

            return;
        }
        List<object> tempData = new List<object>();
        // Sends the claim with an empty argument list; the reply arrives in
        // `OnGetLianXuSignReward`.
        TcpRpc.Call(RpcDispatch.RPC_SERVER_LIANXU_SIGNED_REWARD,tempData);
        // Records which card was clicked so the reply can put the result on that card.
        clickname=UtilUnity.GetFullPath(sender.transform);
        // All three card colliders are turned off right after the first click, so no further cards
        // can be chosen in this draw. `OnLianXuQianDaoClick` does not turn them back on.
        UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/reward1").gameObject.GetComponent<BoxCollider>().enabled=false;
        UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/reward2").gameObject.GetComponent<BoxCollider>().enabled=false;
        UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/reward3").gameObject.GetComponent<BoxCollider>().enabled=false;

    }


    /// <summary>
    /// 领取连续签到奖励返回
    /// </summary>
    public static void OnGetLianXuSignReward(object data)
    {
        // Expected reply shape: `list[0]` is a list whose first element is the awarded reward id,
        // and `list[1]` holds two more reward ids used for the other two cards.
        List<object> list = (List<object>)data;
        List<object> resultList = (List<object>)list[0];
        List<object> randomList = (List<object>)list[1];
        int result = Convert.ToInt32(resultList[0]);
        int random1=Convert.ToInt32 (randomList[0]);
        int random2=Convert.ToInt32 (randomList[1]);

        // Each id is turned into a string key into `LoginRewardData`. The five reward arrays must
        // all exist, while the icon atlas is optional.
        Dictionary<object,object> rewardInfo1=(Dictionary<object,object>)LoginRewardData.GetData()[result.ToString()];
        object[] percentResource1 = (object[])rewardInfo1["percentResource"];
        object[]  resource1= (object[])rewardInfo1["resource"];
        object[]  soldierList1= (object[])rewardInfo1["soldierList"];
        object[]  weapon1= (object[])rewardInfo1["weapon"];
        object[] picture1=(object[])rewardInfo1["picture"];

        string atlasName1=string.Empty;
        // An empty or missing `iconAtlas` leaves the name empty, and `UpdateRewardWnd` then uses
        // its default atlas.
        if( rewardInfo1.ContainsKey("iconAtlas"))
        {
            object[] atlas1 = (object[])rewardInfo1["iconAtlas"];
            if(atlas1.Length>0)
            {
                atlasName1=atlas1[0].ToString();
            }

        }
        // Only the awarded reward's tips text is shown to the player.
        string tips1=(string)rewardInfo1["tips"];

        // The two extra rewards go through the same lookup but skip the tips text.
        Dictionary<object,object> rewardInfo2=(Dictionary<object,object>)LoginRewardData.GetData()[random1.ToString()];
        object[] percentResource2 = (object[])rewardInfo2["percentResource"];
        object[]  resource2= (object[])rewardInfo2["resource"];
        object[]  soldierList2= (object[])rewardInfo2["soldierList"];
        object[]  weapon2= (object[])rewardInfo2["weapon"];
        object[] picture2=(object[])rewardInfo2["picture"];
        string atlasName2=string.Empty;
        if( rewardInfo2.ContainsKey("iconAtlas"))
        {
            object[] atlas2 = (object[])rewardInfo2["iconAtlas"];
            if(atlas2.Length>0)
            {
                atlasName2=atlas2[0].ToString();
            }

        }

        Dictionary<object,object> rewardInfo3=(Dictionary<object,object>)LoginRewardData.GetData()[random2.ToString()];
        object[] percentResource3 = (object[])rewardInfo3["percentResource"];
        object[]  resource3= (object[])rewardInfo3["resource"];
        object[]  soldierList3= (object[])rewardInfo3["soldierList"];
        object[]  weapon3= (object[])rewardInfo3["weapon"];
        object[] picture3=(object[])rewardInfo3["picture"];

        string atlasName3=string.Empty;
        if( rewardInfo3.ContainsKey("iconAtlas"))
        {
            object[] atlas3 = (object[])rewardInfo3["iconAtlas"];
            if(atlas3.Length>0)
            {
                atlasName3=atlas3[0].ToString();
            }

        }
        // If the panel is gone or the popup is hidden, the reward is only reported as a tip and no
        // cards are updated.
        if (signedRewardTr == null || !UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang").gameObject.activeInHierarchy)
        {
            TinyTip.Instance().SetTip("您获得:[FF0000]" +tips1);
            return;
        }


        // The tip changes to the reward text, the confirm button appears and the close button
        // hides, so the popup is left through the confirm button.
        UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/tip").gameObject.GetComponent<UILabel>().text = "您获得:[FF0000]" + tips1;
        UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/certain").gameObject.SetActive(true);
        UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/CloseBt").gameObject.SetActive(false);
        UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/tip").gameObject.SetActive(true);



        // The clicked card gets the awarded reward at full colour. The other two cards get the two
        // extra rewards, dimmed, in card-number order. For example, a click on reward2 puts the
        // result on reward2, the first extra reward on reward1 and the second on reward3.
        if(clickname==LoginReward.URLROOT +"LoginSignedReward/ChouJiang/reward1")
        {
            UpdateRewardWnd(UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/reward1") , percentResource1, resource1, soldierList1, weapon1,picture1, atlasName1,true);
            UpdateRewardWnd(UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/reward2") , percentResource2, resource2, soldierList2, weapon2,picture2, atlasName2,false);
            UpdateRewardWnd(UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/reward3") , percentResource3, resource3, soldierList3, weapon3,picture3,atlasName3,false);
        }
        else if(clickname==LoginReward.URLROOT+"LoginSignedReward/ChouJiang/reward2")
        {
            UpdateRewardWnd(UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/reward2") , percentResource1, resource1, soldierList1, weapon1,picture1, atlasName1,true);
            UpdateRewardWnd(UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/reward1") , percentResource2, resource2, soldierList2, weapon2,picture2, atlasName2,false);
            UpdateRewardWnd(UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/reward3") , percentResource3, resource3, soldierList3, weapon3,picture3,atlasName3,false);
        }
        else 
        {
            // Any path other than reward1 or reward2 is handled as a click on reward3.
            UpdateRewardWnd(UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/reward3") , percentResource1, resource1, soldierList1, weapon1,picture1, atlasName1,true);
            UpdateRewardWnd(UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/reward1") , percentResource2, resource2, soldierList2, weapon2,picture2, atlasName2,false);
            UpdateRewardWnd(UIManager.GetUITransform(LoginReward.URLROOT + "LoginSignedReward/ChouJiang/reward2") , percentResource3, resource3, soldierList3, weapon3,picture3,atlasName3,false);
        }

    }
    /// <summary>
    /// Updates the reward window.
    /// </summary>
    /// <param name='tr'>
    /// Tr.
    /// </param>
    /// <param name='percentResource'>
    /// Percent resource.
    /// </param>
    /// <param name='resource'>
    /// Resource.
    /// </param>
    /// <param name='soldierList'>
    /// Soldier list.
    /// </param>
    /// <param name='weaponlist'>
    /// Weaponlist.
    /// </param>
    public static void UpdateRewardWnd(Transform tr,object[] percentResource,object[] resource, object[] soldierList,object[] weaponlist,object[] picturelist, string atlasName, bool enable)
    {

        // Turns one card over to show a reward. `enable` chooses full or dimmed colour. The first
        // non-empty array sets the icon and number, checked in this order: percentResource,
        // resource, soldierList, weaponlist, picturelist.
        if (!tr)
        {
            return;
        }
        tr.gameObject.SetActive(true);
        tr.Find("front").gameObject.SetActive(true);
        tr.Find("back").gameObject.SetActive(false);
        // Plays the card's default animation when it is turned over.
        tr.gameObject.animation.Play();

        // When no atlas is named, the card uses "_IconAtlas01".
        if (string.IsNullOrEmpty(atlasName))
        {
            atlasName = "_IconAtlas01";
        }
        GameObject go = AssetManager.GetAsset("Atlas/" + atlasName) as GameObject;
        
        UIAtlas item = go.GetComponent<UIAtlas>();

        // A dimmed card uses mid grey, 0.5 on each channel. A winning card uses white, which shows
        // the sprite and label in their own colours.
        if (!enable)
        {
            tr.Find("back/num").gameObject.GetComponent<UILabel>().color = new Color(0.5f, 0.5f, 0.5f);
            tr.Find("back/icon").gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
        }
        else
        {
            tr.Find("back/num").gameObject.GetComponent<UILabel>().color = new Color(1f, 1f, 1f);
            tr.Find("back/icon").gameObject.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
        }


        tr.Find("back/icon").gameObject.GetComponent<UISprite>().atlas = item;
        // Only the first non-empty category is checked. If it holds no positive value, no later
        // category is tried, and the back keeps whatever sprite and number it had before.
        if (percentResource.Length>0)
        {
            // This reads four entries, so a non-empty array must hold at least four; the first
            // positive one wins.
            float percentGold = (float)System.Convert.ToDouble(percentResource[0]);
            float percentOil = (float)System.Convert.ToDouble(percentResource[1]);
            float percentAmmo = (float)System.Convert.ToDouble(percentResource[2]);
            float percentRation = (float)System.Convert.ToDouble(percentResource[3]);
            // A fraction is shown as a percentage; for example, 0.5 becomes "50%".
            if (percentGold > 0)
            {
                tr.Find("back/icon").gameObject.GetComponent<UISprite>().spriteName = "jingkuang";
                tr.Find("back/num").gameObject.GetComponent<UILabel>().text = (percentGold * 100).ToString() + "%";
                return;
            }
            else if (percentOil > 0)
            {
                tr.Find("back/icon").gameObject.GetComponent<UISprite>().spriteName = "qikuang";
                tr.Find("back/num").gameObject.GetComponent<UILabel>().text = (percentOil * 100).ToString() + "%";
                return;
            }
            else if (percentAmmo > 0)
            {
                tr.Find("back/icon").gameObject.GetComponent<UISprite>().spriteName = "junfei";
                tr.Find("back/num").gameObject.GetComponent<UILabel>().text = (percentAmmo * 100).ToString() + "%";
                return;
            }
            else if (percentRation > 0)
            {
                tr.Find("back/icon").gameObject.GetComponent<UISprite>().spriteName = "anwuzhi";
                tr.Find("back/num").gameObject.GetComponent<UILabel>().text = (percentRation * 100).ToString() + "%";
                return;
            }
        }
        else if (resource.Length>0)
        {
            // Same order as the percentages (gold, oil, ammo, ration), but the raw amount is
            // shown, such as "300".
            int gold =System.Convert.ToInt32( resource[0]);
            int oil = System.Convert.ToInt32(resource[1]);
            int ammo = System.Convert.ToInt32(resource[2]);
            int ration = System.Convert.ToInt32(resource[3]);
            if (gold > 0)
            {
                tr.Find("back/icon").gameObject.GetComponent<UISprite>().spriteName = "jingkuang";
                tr.Find("back/num").gameObject.GetComponent<UILabel>().text = gold.ToString();
                return;
            }
            else if (oil > 0)
            {
                tr.Find("back/icon").gameObject.GetComponent<UISprite>().spriteName = "qikuang";
                tr.Find("back/num").gameObject.GetComponent<UILabel>().text = oil.ToString();
                return;
            }
            else if (ammo > 0)
            {
                tr.Find("back/icon").gameObject.GetComponent<UISprite>().spriteName = "junfei";
                tr.Find("back/num").gameObject.GetComponent<UILabel>().text = ammo.ToString();
                return;
            }
            else if (ration > 0)
            {
                tr.Find("back/icon").gameObject.GetComponent<UISprite>().spriteName = "anwuzhi";
                tr.Find("back/num").gameObject.GetComponent<UILabel>().text = ration.ToString();
                return;
            }
        }
        else if ( soldierList.Length>0)
        {
            // Only the first soldier entry is used. Its id is also the sprite name, and its count
            // comes from index 2.
            object[] soldierInfo = (object[])soldierList[0];
            string soldierId = (string)soldierInfo[0];
            int count = System.Convert.ToInt32(soldierInfo[2]);
            if (count > 0)
            {
                tr.Find("back/icon").gameObject.GetComponent<UISprite>().spriteName = soldierId;
                tr.Find("back/num").gameObject.GetComponent<UILabel>().text = count.ToString();
                return;
            }
        }
        else if(weaponlist.Length>0)
        {
            object[] weaponInfo = (object[])weaponlist[0];
            // The weapon icon name comes from the weapon table, keyed by the id with "_01" added;
            // the count is at index 1.
            string weaponId = (string)weaponInfo[0]+"_01";
            int count = System.Convert.ToInt32(weaponInfo[1]);
            if (count > 0)
            {
                 string iconName = DataManager.GetTable<TableWeapon>().GetCell<string>(weaponId, "iconName");
                 tr.Find("back/icon").gameObject.GetComponent<UISprite>().spriteName = iconName;
                 tr.Find("back/num").gameObject.GetComponent<UILabel>().text = count.ToString();
                return;
            }
        }
        else if(picturelist.Length>0)
        {
            // The picture icon name comes from the picture table, keyed by the raw id; the count
            // is at index 1.
            object[] pictureInfo = (object[])picturelist[0];
            string pictureId = (string)pictureInfo[0];
            int count = System.Convert.ToInt32(pictureInfo[1]);
            if (count > 0)
            {
                string iconName = DataManager.GetTable<TablePicture>().GetCell<string>(pictureId, "iconName");
                tr.Find("back/icon").gameObject.GetComponent<UISprite>().spriteName = iconName;
                tr.Find("back/num").gameObject.GetComponent<UILabel>().text = count.ToString();
                return;
            }
        }


    }

}
