/*
 * Names the hierarchy paths of the golden compass panel and its buy-ten result view. When the
 * class is first used, it binds the close, buy and buy-ten buttons to GoldenCompass handlers in
 * clickEventTable. The class derives from MonoBehaviour, yet every member shown is constant or
 * static.
 */
using UnityEngine;
using System.Collections;
using System;

public class UIGoldenCompass : MonoBehaviour {

	public const string ROOT_GOLDENCOMPASS_PATH = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel";

	public const string NAME_GOLDENCOMPASS_PANEL = "GoldenCompassPanel";
	public const string PATH_GOLDENCOMPASS_PANEL = ROOT_GOLDENCOMPASS_PATH + "/" + NAME_GOLDENCOMPASS_PANEL;

	public const string NAME_GOLDENCOMPASS_CLOSE_BT = "CloseBt";
	public const string PATH_GOLDENCOMPASS_CLOSE_BT = PATH_GOLDENCOMPASS_PANEL + "/" + NAME_GOLDENCOMPASS_CLOSE_BT;

	public const string NAME_GOLDENCOMPASS_BUY_BT = "BuyBt";
	public const string PATH_GOLDENCOMPASS_BUY_BT = PATH_GOLDENCOMPASS_PANEL + "/" + NAME_GOLDENCOMPASS_BUY_BT;

	public const string NAME_GOLDENCOMPASS_BUYCOST = "BuyCost";
	public const string PATH_GOLDENCOMPASS_BUYCOST = PATH_GOLDENCOMPASS_PANEL + "/" + NAME_GOLDENCOMPASS_BUYCOST;

	public const string NAME_GOLDENCOMPASS_BUYWAY = "BuyWay";
	public const string PATH_GOLDENCOMPASS_BUYWAY = PATH_GOLDENCOMPASS_PANEL + "/" + NAME_GOLDENCOMPASS_BUYWAY;

	public const string NAME_GOLDENCOMPASS_BUYTEN_BTN = "BuyTenBtn";
	public const string PATH_GOLDENCOMPASS_BUYTEN_BTN = PATH_GOLDENCOMPASS_PANEL + "/" + NAME_GOLDENCOMPASS_BUYTEN_BTN;

	/// <summary>
	/// The result view's close button and item list chain from this path, for example
	/// ".../GoldenCompassPanel/BuyTenShow/ItemList".
	/// </summary>
	public const string NAME_GOLDENCOMPASS_BUYTEN_SHOW = "BuyTenShow";
	public const string PATH_GOLDENCOMPASS_BUYTEN_SHOW = PATH_GOLDENCOMPASS_PANEL + "/" + NAME_GOLDENCOMPASS_BUYTEN_SHOW;

	public const string NAME_GOLDENCOMPASS_BUYTEN_CLOSESHOW = "CloseBuyTenBtn";
	public const string PATN_GOLDENCOMPASS_BUYTEN_CLOSESHOW = PATH_GOLDENCOMPASS_BUYTEN_SHOW + "/" + NAME_GOLDENCOMPASS_BUYTEN_CLOSESHOW;

    public const string NAME_GOLDENCOMPASS_BUYTEN_LIST = "ItemList";
	public const string PATH_GOLDENCOMPASS_BUYTEN_LIST = PATH_GOLDENCOMPASS_BUYTEN_SHOW + "/" + NAME_GOLDENCOMPASS_BUYTEN_LIST;

	public const string NAME_GOLDENCOMPASS_SUPERREWARD = "SuperReward";
	public const string PATH_GOLDENCOMPASS_SUPERREWARD = PATH_GOLDENCOMPASS_PANEL + "/" + NAME_GOLDENCOMPASS_SUPERREWARD;

	/// <summary>
	/// Keyed by full path string and valued by UIStaticEvent.EventHandler.
	/// </summary>
	public static Hashtable clickEventTable;
	static UIGoldenCompass()
	{
		// Only three paths are bound. The result view's close button, the item list and the cost,
		// way and super reward nodes have no entry here, and a duplicate key would make
		// Hashtable.Add throw.
		clickEventTable = new Hashtable();
		clickEventTable.Add (PATH_GOLDENCOMPASS_CLOSE_BT, 			new UIStaticEvent.EventHandler (GoldenCompass.OnCloseBtClick));
		clickEventTable.Add (PATH_GOLDENCOMPASS_BUY_BT, 			new UIStaticEvent.EventHandler (GoldenCompass.OnBuyBtClick));
		clickEventTable.Add (PATH_GOLDENCOMPASS_BUYTEN_BTN, 		new UIStaticEvent.EventHandler (GoldenCompass.OnClickBuyTenBtn));
	}
}
