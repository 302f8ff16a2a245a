/*
 * Shows a single quantity picker for a purchase and reports the confirmed amount through a
 * callback. Open stores the callback, limit, unit price and currency name in static fields, builds
 * the panel and wires its buttons. Sub and Add step the typed amount within the limit and refresh
 * the cost label. Confirm validates the amount, calls the callback and closes the panel.
 */
using System;
using UnityEngine;

public class BuyPanel : MonoBehaviour
{
	/// <summary>
	/// The one open panel, shared by every static method; the handlers assume Open has set it.
	/// </summary>
	static Transform sPanelTr = null;
	
	/// <summary>
	/// These hold the values from the latest Open call, and a later Open overwrites them.
	/// </summary>
	static Action<int> sBuyCallback;
	static int sMaxAmount;
	static int sPrice;
	static string sCostName;
	
	public static void Open(string title,
							Action<int> buyCallback,
							int initAmount, int maxAmount, int price, string costName)
	{
		// Any earlier panel is destroyed first, so only one exists at a time.
		if(sPanelTr != null)
		{
			Destroy(sPanelTr.gameObject);
		}
		
		// These are stored before the panel is built because SetInputAmount at the end of Open
		// reads sPrice and sCostName.
		sBuyCallback = buyCallback;
		sCostName = costName;
		sMaxAmount = maxAmount;
		sPrice = price;

		sPanelTr = UIManager.InstantiateToParent("UI/Common/BuyPanel",
						 						 "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel",
						 						 "BuyPanel");
		
		sPanelTr.Find("Title").gameObject.GetComponent<UILabel>().text = title;
		
		var closeObj = sPanelTr.Find("Close");
		// Click handlers are keyed by the button's full hierarchy path.
		UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(closeObj), OnClickClose);
		
		var subObj = sPanelTr.Find("Sub");
		// Sub and Add share OnClickAdd, and the last argument comes back as its param: the step of
		// -1 or +1.
		UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(subObj), OnClickAdd, -1);
		
		var addObj = sPanelTr.Find("Add");
		UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(addObj), OnClickAdd, 1);
		
		var confirmObj = sPanelTr.Find("Confirm");
		UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(confirmObj), OnClickConfirm);

		SetInputAmount(initAmount);
	}
	
	static void OnClickClose(object param)
	{
		Close();
	}
	
	static int GetInputAmount()
	{
		// Text that Convert.ToInt32 rejects, including empty text, is logged and read as 1, while
		// numbers above the limit or below 1 are returned as typed.
		string numStr = sPanelTr.Find("Input").gameObject.GetComponent<UIInput>().label.text;
		int num;
		if(string.IsNullOrEmpty(numStr))
		{
			num = 1;
		}

		try
		{
			num = Convert.ToInt32(numStr);
		}
		catch(Exception ex)
		{
			Debug.LogError(ex);
			num = 1;
		}
		
		return num;
	}
	
	static void SetInputAmount(int iAmount)
	{
		// An amount of 0 or less is shown as 1.
		if(iAmount <= 0)
		{
			iAmount = 1;
		}

		string strAmount = string.Empty + iAmount;
		
		sPanelTr.Find("Input").gameObject.GetComponent<UIInput>().label.text = strAmount;
		// The cost is price times amount, e.g. price 30 and amount 3 shows 90.
		sPanelTr.Find("Cost").gameObject.GetComponent<UILabel>().text = "需要 [00FF00]" + sPrice * iAmount + "[-] " + sCostName;
	}
	
	static void OnClickAdd(object param)
	{
		int iAmount = GetInputAmount();
		
		int iAmountDelta = (int)param;
		iAmount += iAmountDelta;
		// With a limit of 5, pressing Add at 5 gives 6, which is clamped to 5. Pressing Sub at 1
		// gives 0, which SetInputAmount shows as 1.
		iAmount = Mathf.Clamp(iAmount, 0, sMaxAmount);
		
		SetInputAmount(iAmount);
	}
	
	static void OnClickConfirm(object param)
	{
		int iAmount = GetInputAmount();
		
		// An amount typed above the limit shows a tip and leaves the panel open.
		if(iAmount > sMaxAmount)
		{
			TinyTip.ShowTips("您的" + sCostName + "不足");
			return;
		}
		
		if(iAmount <= 0)
		{
			TinyTip.ShowTips("至少要买1个");
			SetInputAmount(1);
			return;
		}
		
		if(sBuyCallback != null)
		{
			// The callback runs before the panel is destroyed.
			sBuyCallback(iAmount);
		}
		
		Close();
	}
	
	static void Close()
	{
		UIManager.DestoryUI(sPanelTr);
	}
}
