/*
 * Builds the month grid of the sign-in panel from the activity bean (which days are signed) and
 * the daily sign table (each day's item and VIP bonus). `Start` registers the static `Instance`
 * and builds once, and `InitUIData` rebuilds on request. A rebuild counts the signed days,
 * destroys the old cells, waits a frame, adds one cell per day of the month, sets the
 * consecutive-sign button, and then repositions the grid. The static helpers give
 * `LoginSignedReward` today's status and item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sword;
/// <summary>
/// LoginSignedReward控制类
/// </summary>
public class LoginSignedRewardCtr : MonoBehaviour {

    /// <summary>
    /// Set in `Start`. `LoginSignedReward` calls `InitUIData` through it after server data arrives.
    /// </summary>
    public static LoginSignedRewardCtr Instance;
    /// <summary>
    /// Number of signed days this month, recounted at the start of each build.
    /// </summary>
    public int signedCount = 0;
    /// <summary>
    /// The cells created by the last build, kept so the next build can destroy them.
    /// </summary>
    public List<GameObject> childList = new List<GameObject>();
     void Start() {
        Instance = this;
        InitUIData();

     }



     public void InitUIData()
     {
         // Runs as a coroutine because the build waits a frame after destroying the old cells.
         StartCoroutine(Init());
     }

     public IEnumerator Init()
     {
         GetSignedCount();
         DelAllChild();
         // `Destroy` is deferred, so waiting lets the old cells go away before new ones are added
         // and the grid repositions.
         yield return new WaitForEndOfFrame();
         Dictionary<object, object> signedData = LoginDailySignEvent.GetData();
         int nowMonthDays = UtilMath.GetDaysInMonth();
         GridHelper helper = getGridHelperTr();
         LoginActivityBean bean = LoginActivity.GetBeanByKey(LoginSignedReward.getSignedRewardKey() + "");
         Dictionary<string, object> beanData = bean.data;
         Dictionary<string, object> beanDataSignDay = (Dictionary<string, object>)beanData["sign_day"];
         int nowDay = UtilMath.GetNowDateTime().Day;
         bool lockDoor = false;

         // Creates one cell for each day from 1 to the number of days in the current month, and
         // each day must exist in the sign table.
         for (int i = 0; i < nowMonthDays; i++)
         {
             int day = i + 1;
             Dictionary<object, object> tempDayData = (Dictionary<object, object>)signedData[day];
             int signCnt = Convert.ToInt32(tempDayData["signCnt"]);
             object[] itemIdList = (object[])tempDayData["itemID"];
             Dictionary<object,object> vipRewardIdList = (Dictionary<object,object>)tempDayData["vipRewardIdList"];
             Transform childTr = AddInboxItem();
             childList.Add(childTr.gameObject);
             LoginSignedRewardItem itemValue = childTr.GetComponent<LoginSignedRewardItem>();
             string itemId = Convert.ToString(itemIdList[0]);
             int itemCount = Convert.ToInt32(itemIdList[1]);
             // Days 1 to `signedCount` are marked signed, based on the count rather than on which
             // dates were signed. For example, 3 signed days mark cells 1 to 3.
             bool isSigned = signedCount >= day ? true : false;
             itemValue.SetValue(signCnt,itemId,itemCount,day, isSigned);

             bool isNowDaySigned = Convert.ToInt32(beanDataSignDay[nowDay + ""]) > 0 ? true : false;
             // The flag goes on the next unsigned cell, but only while today is unsigned. With 3
             // signed days and today unsigned, cell 4 is flagged.
             if (day == signedCount + 1 && !isNowDaySigned && !lockDoor)
             {
                 itemValue.ShowFlag();
                 lockDoor = true;
             }
             // An empty VIP table hides the double mark. Otherwise, the lowest VIP key is passed
             // to `ShowDouble`.
             if(vipRewardIdList.Count ==0)
             {
                itemValue.HideDouble();
             }
             else
             {
                int minVip=GetDicKeyMin(vipRewardIdList);
                itemValue.ShowDouble(minVip);
             }
             // Naming each cell by its day number, "1" to "31", lets it be found by day.
             childTr.name=""+(i+1);

         }
         
         int continue_sign_cnt=Convert.ToInt32(beanData["continue_sign_cnt"]);
         int continue_sign_reward_status=Convert.ToInt32(beanData["continue_sign_reward_status"]);
         // Status 1 makes the button clickable with the claim label. Otherwise it is disabled and
         // shows claimed (3 or more days), a sign-in prompt (0 or less), or the current streak (1
         // or 2 days).
         if(continue_sign_reward_status==1)
         {
            transform.parent.Find("lianxuqiandao").gameObject.GetComponent<BoxCollider>().enabled=true;
            transform.parent.Find("lianxuqiandao/label").GetComponent<UILabel>().text="领取礼包"; 
         }
         else
         {
            transform.parent.Find("lianxuqiandao").gameObject.GetComponent<BoxCollider>().enabled=false;
            if(continue_sign_cnt>=3)
            {
                transform.parent.Find("lianxuqiandao/label").GetComponent<UILabel>().text="已领取"; 
            }
            else if(continue_sign_cnt<=0)
            {
               transform.parent.Find("lianxuqiandao/label").GetComponent<UILabel>().text="请签到"; 
            }
            else
            {
               transform.parent.Find("lianxuqiandao/label").GetComponent<UILabel>().text="已经连续签到[FF0000]"+continue_sign_cnt.ToString ()+"[-]天" ;
            }
         }
         // Repositions only after all cells exist; then the count label is updated.
         helper.Reposition();
         LoginSignedReward.SetSignedCount(signedCount); 
     }

     /// <summary>
     /// Gets the dic key minimum.
     /// </summary>
     /// <returns>
     /// The dic key minimum.
     /// </returns>
     /// <param name='vipRewardIdList'>
     /// Vip reward identifier list.
     /// </param>
     public int GetDicKeyMin(Dictionary<object,object> vipRewardIdList)
     {
        List<int>  valueList=new List<int>();
        // Each key is cast to int, so the keys must be boxed ints. The caller passes only
        // non-empty tables.
        foreach(int key in vipRewardIdList.Keys)
        {
           valueList.Add(key);

        }
        return  Mathf.Min(valueList.ToArray());
     }

    /// <summary>
    /// 清理孩子
    /// </summary>
     public bool DelAllChild()
     {
         // Destroys every tracked cell and empties the list, so the next build starts from zero.
         foreach (var child in childList)
         {
             UnityEngine.Object.Destroy(child);
         }

    
         childList.Clear();
         return true;
     }

     /// <summary>
     /// 获取签到数目
     /// </summary>
    public void GetSignedCount()
     {
         int nowDaysOfMonth = UtilMath.GetDaysInMonth();
         LoginActivityBean bean = LoginActivity.GetBeanByKey(LoginSignedReward.getSignedRewardKey() + "");
         Dictionary<string, object> data = bean.data;
         Dictionary<string, object> dataSignDay = (Dictionary<string, object>)data["sign_day"];
         // Counts the days in this month whose `sign_day` value is positive, so every day key of
         // the month must be present.
         signedCount = 0;
         for (int i = 0; i < nowDaysOfMonth;i++ )
         {
             int day = i + 1;

             bool isSigned = Convert.ToInt32(dataSignDay[day + ""]) > 0 ? true : false;
             if (isSigned)
             {
                 signedCount++;
             }
         }
     }
  
     /// <summary>
     /// True when the bean's `sign_day` entry for `day` is positive.
     /// </summary>
     public static bool GetOneDayStatus(int day)
     {
         LoginActivityBean bean = LoginActivity.GetBeanByKey(LoginSignedReward.getSignedRewardKey() + "");
         Dictionary<string, object> data = bean.data;
         Dictionary<string, object> dataSignDay = (Dictionary<string, object>)data["sign_day"];
         bool isSigned = Convert.ToInt32(dataSignDay[day + ""]) > 0 ? true : false;
         return isSigned;
     }

     /// <summary>
     /// 获取某天的签到物品
     /// </summary>
     public static void GetOneDayItem( int day,out string itemId,out int itemCount)
     {
         // The sign table is keyed by an int day. The item id and count are read from the first
         // two entries of `itemID`.
         Dictionary<object, object> signedData = LoginDailySignEvent.GetData();
         Dictionary<object, object> tempDayData = (Dictionary<object, object>)signedData[day];
         int signCnt = Convert.ToInt32(tempDayData["signCnt"]);
         object[] itemIdList = (object[])tempDayData["itemID"];
         itemId = Convert.ToString(itemIdList[0]);
         itemCount = Convert.ToInt32(itemIdList[1]);
     }

    
     public Transform AddInboxItem()
     {
         GridHelper gridHelper = getGridHelperTr();
         string name = UtilString.GetChildName(LoginReward.URLROOT + "LoginSignedReward/Grid" + "/" + "LoginSignedRwardItem");
         // Creates a grid cell from the login-reward item prefab and places it under this object's
         // grid. The caller tracks it in `childList`.
         Transform childTr = UIManager.InstantiateGirdItem(LoginReward.URLROOT + "LoginSignedReward/Grid" + "/" + "LoginSignedRwardItem", LoginReward.GetLoginRewardPrefabPath(name));
         childTr.parent = gridHelper.transform;
         return childTr;
     }

    
     public GridHelper getGridHelperTr()
     {
         return transform.GetComponent<GridHelper>();
     }
     
}
