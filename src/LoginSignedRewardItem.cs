/*
 * Shows one reward cell of the daily sign-in list and sends the sign-in request when it is
 * clicked. SetValue stores the cell's data, looks up the item's props and then sets IsSigned. That
 * setter toggles the check mark and redraws the icon, background and labels through SetItemInfo.
 * OnClick lets only the cell for the next unsigned day send the sign request, and only if today
 * has not been signed yet.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 此脚本挂在物品列表Item上
/// 0-Item背景
/// 1-Item图标
/// 2-Item Count
/// 3-Item Flag
/// 4-Checked
/// 5-bg_1
/// 6-bg
/// 7-Day
/// </summary>

public class LoginSignedRewardItem : MonoBehaviour
{
    public int signCnt;
    public string itemId;
    public int itemCount;
    public int day;
    PropsInfo itemInfo;
    bool _isSigned;

    /// <summary>
    /// The setter is private, so only SetValue changes it, and each change redraws the whole cell
    /// from itemInfo.
    /// </summary>
    public bool IsSigned
    {
        get
        {
            return _isSigned;
        }
        private set
        {
            _isSigned = value;
            transform.FindChild("Checked").gameObject.SetActive(_isSigned);
            SetItemInfo(itemInfo);
        }
    }

    public void SetValue(int signCnt, string itemId, int itemCount, int day, bool isSigned)
    {
        this.signCnt = signCnt;
        this.itemId = itemId;
        this.itemCount = itemCount;
        this.day = day;
        // The looked-up props supply the icon and the quality that SetItemInfo draws.
        itemInfo = Sword.Singleton<Sword.BagModel>.Instance.GetPropsById(this.itemId);
        // Dragging the cell moves the list camera, so a drag that starts on a cell still scrolls
        // the list.
        transform.GetComponent<UIDragCamera>().draggableCamera = LoginSignedReward.GetListCamera();
        // Must come last because the setter's redraw reads itemInfo, itemCount and day, which the
        // lines above assign.
        IsSigned = isSigned;
    }

    public void SetItemInfo(PropsInfo itemInfo)
    {
        UISprite icon = transform.GetComponent<UISprite>();
        UISprite bg_1 = transform.FindChild("bg_1").GetComponent<UISprite>();
        UISprite bg = transform.FindChild("bg").GetComponent<UISprite>();

        Sword.ViewTool.SetSprite(icon, itemInfo.Icon);
        // Quality picks the frame sprite; for example, quality 2 gives "p0007", and bg gets
        // "p0007_1".
        bg_1.spriteName = "p" + (5 + itemInfo.Quality).ToString("D4");
        bg.spriteName = "p" + (5 + itemInfo.Quality).ToString("D4") + "_1";
        
        UILabel count = transform.FindChild("Count").GetComponent<UILabel>();
        UILabel countDay = transform.FindChild("Day").GetComponent<UILabel>();
        count.text = "x" + itemCount;
        countDay.text = day + string.Empty;
    }

    public void ShowFlag()
    {
        transform.FindChild("Flag").gameObject.SetActive(true);
    }

    public void HideDouble()
    {
    }

    public void ShowDouble(int minVip)
    {
    }

    void OnClick()
    {
        if (IsSigned == false)
        {
            int curDay = UtilMath.GetNowDateTime().Day;
            // Only the day right after the signed count can be signed; for example, with
            // signedCount 4 only the day-5 cell sends a request.
            if (day == LoginSignedRewardCtr.Instance.signedCount + 1)
            {
				// Status is looked up by today's day of the month.
				if(!LoginSignedRewardCtr.GetOneDayStatus(curDay))
				{
		            SignC2S();
				}
            	else
				{
					TinyTip.Instance().SetTip("每天只能签一次！");
	                return;
	            }
            }
            else if (day < LoginSignedRewardCtr.Instance.signedCount + 1)
            {
                // Cells for earlier days ignore the click without showing a tip.
                return;
            }
            else if(day > LoginSignedRewardCtr.Instance.signedCount + 1)
            {
                TinyTip.Instance().SetTip("每天只能签一次！");
                return;
            }
        }
    }

    public void GetResignC2S()
    {
        List<object> args = new List<object>();
        // The resign request carries signCnt as its only argument.
        args.Add(signCnt);
        TcpRpc.Call(RpcDispatch.RPC_SERVER_SIGNED_REWARD_RESIGN, args);
    }

    public void SignC2S()
    {
        List<object> args = new List<object>();
        // The request carries no arguments.
        TcpRpc.Call(RpcDispatch.RPC_SERVER_SIGNED_REWARD_SIGN, args);
    }
}
