/*
 * Controls one slot of the training queue and lets the player cancel queued soldiers from it.
 * UpdateUI and HideIcon fill or blank the slot and turn its collider on or off. A short tap
 * cancels one soldier, and holding past TrainArmyCtrl's start delay cancels more on repeated
 * checks from Update. Each cancel changes the queue locally at once through TrainArmyCtrl, while
 * the server gets a single request with the total when the press ends or the cap is reached.
 * Server syncing is paused in between.
 */
using System.Collections.Generic;
using Sword;
using UnityEngine;

public class UnDoTrainItem : MonoBehaviour
{
    private const int RPC_ARMY_CANCEL = 1013;

    /// <summary>
    /// 在训练队列创建的信息
    /// </summary>
    public string buildKey = string.Empty;
    public string sType = string.Empty;

    /// <summary>
    /// The count shown in the slot. One press may cancel at most this many.
    /// </summary>
    public int sMount = 0;
    private UILabel numLabel;
    private UILabel nameLabel;
    private UISprite iconSprite;
    private BoxCollider boxC;


    private float pressDownTime = 0f;
    private float pressUpTime = 0f;


    /// <summary>
    /// The earliest time for the next repeated cancel during a hold.
    /// </summary>
    private float nextClickTime = 0;
    /// <summary>
    /// 当前是否按下了按钮
    /// </summary>
    private bool curIsDown = false;

    /// <summary>
    /// 长按已经撤销的兵数
    /// </summary>
    private int minusedNum = 0;

    /// <summary>
    /// 当前最大能点击的次数
    /// </summary>
    private int curMaxMount = 0;

    void Awake()
    {
        // The Name label is optional, and its absence is checked wherever it is used. The number
        // label, icon and collider are required.
        if (transform.Find("Name") && transform.Find("Name").GetComponent<UILabel>())
        {
            nameLabel = transform.Find("Name").GetComponent<UILabel>();
        }
        numLabel = transform.Find("Num").GetComponent<UILabel>();
        iconSprite = transform.Find("SoldierIcon").GetComponent<UISprite>();
        boxC = GetComponent<BoxCollider>();
    }

    /// <summary>
    /// 刷新ui信息
    /// </summary>
    public void UpdateUI(string st, int mount, string bldKey)
    {
        sType = st;
        sMount = mount;
        this.buildKey = bldKey;

        numLabel.text = "[b]X [FF0000]" + mount.ToString();
        iconSprite.spriteName = sType;

        if (nameLabel)
        {
            nameLabel.text = "正在制造:" + ArmyNatureInfo.GetName(UtilString.GetIdFromTypeLevel(sType, 1));
        }

        boxC.enabled = true;
    }

    public void HideIcon()
    {
        if (nameLabel)
        {
            nameLabel.text = string.Empty;
        }
        numLabel.text = string.Empty;
        iconSprite.spriteName = "None";
        boxC.enabled = false;
    }

    private void OnPress(bool isDown)
    {
        curIsDown = isDown;

        if (isDown)
        {
            pressDownTime = Time.realtimeSinceStartup;
            TrainArmyCtrl.SetCanSyncTrainInfo(false);
            // The cap is fixed when the press starts, so UI updates during the hold do not raise
            // it.
            curMaxMount = sMount;
        }
        else
        {
            pressUpTime = Time.realtimeSinceStartup;
            // A release before the delay counts as one tap. A longer hold has already cancelled
            // through Update.
            if (pressUpTime - pressDownTime < TrainArmyCtrl.START_CONTINUOUS_CLICK_DELAY)
            {
                DoMinusSoldier();
            }

            // Cancels counted during the press go to the server as one request. For example, three
            // cancels send a count of 3.
            if (minusedNum > 0)
            {
                //发送信息给server
                UnTrainSoldier(minusedNum);
                minusedNum = 0;
            }
            TrainArmyCtrl.SetCanSyncTrainInfo(true);
            curMaxMount = 0;
        }
    }

    private void OnDrag(Vector2 delta)
    {
        // Dragging ends the hold, so the repeated cancels stop.
        if (curIsDown)
        {
            curIsDown = false;
        }
    }

    private void Update()
    {
        // Checks only every tenth frame. At 60 frames per second, repeats come about every 0.17
        // seconds even though CLICK_INTERVAL is 0.1.
        if (Time.frameCount % 10 != 0)
        {
            return;
        }

        DoClickContinuously();
    }

    /// <summary>
    /// 长按时连续撤销
    /// </summary>
    private void DoClickContinuously()
    {
        if (curIsDown)
        {
            float curTime = Time.realtimeSinceStartup;

            if (curTime - pressDownTime >= TrainArmyCtrl.START_CONTINUOUS_CLICK_DELAY && curTime >= nextClickTime)
            {
                nextClickTime = curTime + TrainArmyCtrl.CLICK_INTERVAL;
                DoMinusSoldier();
            }
        }
    }

    private void UnTrainSoldier(int num)
    {
        List<object> sendJson;
        // Payload order: building uid, soldier type, count.
        sendJson = new List<object>() 
        { 
            buildKey,
            sType,    
            num
        };

        TcpRpc.Call(RPC_ARMY_CANCEL, sendJson);
    }

    /// <summary>
    /// Example: with three queued and a long hold, the first three calls cancel one soldier each.
    /// The fourth sends 3 to the server, resumes syncing and sets the cap to 0, so later calls do
    /// nothing until the next press.
    /// </summary>
    private void DoMinusSoldier()
    {
        // Nothing is cancelled while the mission guide says this slot should not respond.
        if (!BaseMissionGuide.ShouldClickResponse(transform))
            return;
        //如果没有达到最大数
        if (minusedNum < curMaxMount)
        {
            TrainArmyCtrl.MinusSoldierInfo(new SoldierInfo(sType, 1));
            minusedNum++;
        }
        else
        {
            //发送信息给server
            if (minusedNum > 0)
            {
                UnTrainSoldier(minusedNum);
                minusedNum = 0;
            }
            TrainArmyCtrl.SetCanSyncTrainInfo(true);
            curMaxMount = 0;
        }
    }

}
