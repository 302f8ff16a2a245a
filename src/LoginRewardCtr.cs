/*
 * Drives the lottery spin over eight slots, the children "0" to "7" of this object, each with a
 * "Flag" child. Update advances the lit flag at a frame interval that grows with elapsed time.
 * Once totalTime is reached it stops on the slot whose rewardId matches the server's reward_id and
 * opens the BaoCang panel. LoginReward reaches it through the static Instance. It also shows one
 * tip per picked reward.
 */
using UnityEngine;
using System.Collections.Generic;
using Sword;

public class LoginRewardCtr : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points to the most recently awakened instance.
    /// </summary>
    public static LoginRewardCtr Instance;
	
    /// <summary>
    /// Frame interval used once speed reaches 4 or more.
    /// </summary>
    public int lastSpeed = 10;

    //滚动速度
    private int speed;

    private List<GameObject> items = new List<GameObject>();
    private GameObject oldObj; //临时对象
    private int index;
    private int totalTime = 4; // 滚多久
    private float nowTime = 1f; //当前时间

    void Awake()
    {
        Instance = this;
        // Throws if any child "0" to "7" or its Flag is missing.
        for (int i = 0; i < 8; i++)
        {
            GameObject obj = transform.FindChild(i.ToString()).FindChild("Flag").gameObject;
            items.Add(obj);
        }
        // The int overload excludes the upper bound, so the start slot is 0 to 6.
        index = Random.Range(0, 7);
        // Update stays off until SetEnable(true).
        enabled = false;
    }

    public void GetRewardIndex()
    {
        StartCoroutine("OnGetRewardIndex");
    }

    public System.Collections.IEnumerator OnGetRewardIndex()
    {
        // Waits until the end of the frame before reading the slots' rewardId values.
        yield return new WaitForEndOfFrame();
        int len = items.Count;

        for (int i = 0; i < len; i++)
        {
            LoginRewardItem tempSp = items[i].transform.parent.GetComponent<LoginRewardItem>();
            // Used when the reward was already drawn: it shows BaoCang for the matching slot
            // without spinning.
            if (tempSp && tempSp.rewardId == LoginReward.getLoginRewardId())
            {
                LoginReward.SetRewardBtEnable(false);
                LoginReward.EnableBaoCangPanel(true, i);
            }
        }
    }

    void Update()
    {
        // nowTime starts at 1, so speed is 1 for the first second (a step every frame), then 2,
        // then 3 (a step every 2nd or 3rd frame). From 4 on it steps every lastSpeed frames.
        nowTime += Time.deltaTime;
        if (speed != (int)nowTime)
        {
            speed = (int)nowTime;
        }
        if (speed == 0)
        {
            if (Time.frameCount % 1 == 0)
            {
                SetPos();
            }
        }
        else if (speed > 0 && speed < 4)
        {
            if (Time.frameCount % speed == 0)
            {
                SetPos();
            }
        }
        else
        { //最好不用速度大于4(目前速度是4)的方式
            if (Time.frameCount % lastSpeed == 0)
            {
                SetPos();
            }
        }
    }

    //依次修改物体的位置
    void SetPos()
    {
        AudioManager.PlayOnce("m189");
        if (oldObj)
        {
            oldObj.SetActive(false);
        }
        // Lights the current slot, then advances. After slot 7 the index wraps back to 0.
        oldObj = items[index++];
        oldObj.SetActive(true);
        LoginRewardItem tempSp = oldObj.transform.parent.GetComponent<LoginRewardItem>();
        if (index > 7)
        {
            index = 0;
        }
        // With nowTime reset to 1 and totalTime 4, the spin runs at least three seconds. After
        // that it stops on the first lit slot whose rewardId equals the server's reward id.
        if ((int)nowTime >= totalTime)
        {
            if (LoginReward.getLoginRewardId() == tempSp.rewardId)
            {
                AudioManager.PlayOnce("m188");

                LoginReward.EnableBaoCangPanel(true, tempSp);
                this.enabled = false;
                // Resets the timer and disables Update, so the spin stops here.
                SetEnable(false);// 复位
            }
        }
    }
    
    /// <summary>
    /// 设置是否使能
    /// </summary>
    /// <param name="isEnable"></param>
	public void SetEnable(bool isEnable)
	{
        //开启事件调用
        ResetReward();
        this.enabled = isEnable;
    }

    //复位
    public void ResetReward()
    {
        speed = 0;
        nowTime = 1f;
    }
	
	public static void Clear()
	{
		GameObjectUtil.DestroySelf(Instance);
	}

    static public void OnCommonPickReward(object rpcdata)
    {
        List<object> data = (List<object>)rpcdata;

        int time_points = 0;
        foreach (object item in data)
        {
            object tempItem = item;
            // Tip n is scheduled at delay n, spacing the tips one time unit apart. tempItem gives
            // each callback its own item.
            TimeManager.RunAfterTime(time_points * 1, (object o) =>
            {
                TinyTip.Instance().SetTip("恭喜你获得[00ff00]" + LoginRewardDataInfo.GetRewardTipsById(System.Convert.ToInt32(tempItem)) + "[-]");
            }, null);

            time_points++;
        }
    }
}
