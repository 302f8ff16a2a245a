/*
 * Builds one row of a cumulative-charge reward list and handles its button. InitUI unpacks a
 * record, fills the title, places and shows prize slots, styles the button by status and registers
 * a click that passes the id and status to DispatchEvent, which shows a tip or requests the
 * reward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sword;

public class ChargeRewardItem : MonoBehaviour
{

    /// <summary>
    /// A card type missing from this map makes the lookup in InitUI throw KeyNotFoundException.
    /// </summary>
    static Dictionary<string, string> CardAndSpriteName = new Dictionary<string, string>()
    {
        {"whitecard","p0011"},
        {"greencard","p0012"},
        {"bluecard","p0013"},
        {"purplecard","p0014"},
        {"orangecard","p0015"},
    };

    Transform prizeTr;

    void Start()
    {
	
    }

    void Update()
    {
    }

    public void InitUI(object data, int status)
    {
        prizeTr = transform.Find("Prize");
        foreach (Transform item in prizeTr)
        {
            item.gameObject.SetActive(false);
        }

        // Record layout: [0] charge id, [1] required sum, [2] object[] of prizes, each an object[]
        // of {name, reward text}; entry 0 names a card type for the Card slot, later ones name
        // their own slot.
        List<object> chargeData = (List<object>)data;
        int chargeId = UtilMath.GetJsonInt(chargeData[0]);
        int chargeSum = UtilMath.GetJsonInt(chargeData[1]);

        gameObject.name = chargeId.ToString();
        transform.Find("Title").GetComponent<UILabel>().text = string.Format("累计充值\n{0}军费", chargeSum);
        List<object> list = new List<object>((object[])chargeData[2]);
        List<object> prizeList;
        Transform objTr = null;
        for (int i = 0; i < list.Count; i++)
        {
            prizeList = new List<object>((object[])list[i]);
            string nameStr = i == 0 ? "Card" : (string)prizeList[0];
            string prize = (string)prizeList[1];
            objTr = prizeTr.Find(nameStr);
            // Slot x positions: i=0 → -310, i=1 → -110, i=2 → 40, i=3 → 215, because the step
            // shrinks from 200 to 175 from the third slot on.
            int offsetX = i > 1 ? 175 : 200;
            objTr.localPosition = new Vector3(-310 + i * offsetX, 0, 0);
            objTr.gameObject.SetActive(true);
            objTr.Find("Reward").GetComponent<UILabel>().text = prize;
            if (i == 0)
            {
                objTr.Find("Icon").GetComponent<UISprite>().spriteName = CardAndSpriteName[(string)prizeList[0]];
            }
        }

        Transform btnTr = transform.Find("PickBtn");
        // Status 0 means the sum is not reached, 1 means claimable and 2 means already claimed,
        // matching the cases in DispatchEvent.
        btnTr.gameObject.GetComponent<UISprite>().spriteName = status == 1 ? "button_02" : "button_04";
        btnTr.Find("Label").GetComponent<UILabel>().text = status == 2 ? "已领取" : "领取";
        string path = UtilUnity.GetFullPath(btnTr);
        UIEventManager.UIEventCallback callback = DispatchEvent;
        ArrayList paramList = new ArrayList();
        paramList.Add(chargeId);
        paramList.Add(status);
        UIEventManager.RegisterClickEvent(path, callback, paramList, -1);
    }

    public void DispatchEvent(System.Object args)
    {
        int chargeId = (int)((ArrayList)args)[0];
        int status = (int)((ArrayList)args)[1];
        switch (status)
        {
            case 0:
                TinyTip.Instance().SetTip("充值数额不够，请充值!");
                break;
            case 1:
                ChargeRewards.PickOneRewards(chargeId);
                break;
            case 2:
                TinyTip.Instance().SetTip("您已领取该项奖励!");
                break;
            default:
                break;
        }
    }
}
