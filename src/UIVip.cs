/*
 * Builds the slash-joined hierarchy paths of the VIP panel from constant child names, rooted at
 * UIPath.PATH_STRETCH_PANEL, so that lookups and event keys share one spelling. It also maps the
 * two close-button paths to VipCtrl's static handlers through clickEventTable.
 */
using System.Collections;

public class UIVip
{
	public const string NAME_VIP_PANEL = "VipPanel";
	public const string PATH_VIP_PANEL = UIPath.PATH_STRETCH_PANEL + "/" + NAME_VIP_PANEL;
	
	public const string NAME_VIP_PANEL_BASE = "Base";
	public const string PATH_VIP_PANEL_BASE = PATH_VIP_PANEL + "/" + NAME_VIP_PANEL_BASE;
	// ------------------------------------------
	public const string NAME_VIP_PANEL_CLOSE_BTN = "CloseBtn";
	public const string PATH_VIP_PANEL_CLOSE_BTN = PATH_VIP_PANEL_BASE + "/" + NAME_VIP_PANEL_CLOSE_BTN;
	// ------------------------------------------
	public const string NAME_VIP_PANEL_LEFT = "Left";
	public const string PATH_VIP_PANEL_LEFT = PATH_VIP_PANEL_BASE + "/" + NAME_VIP_PANEL_LEFT;
	// ------------------------------------------
	public const string NAME_VIP_PANEL_RIGHT = "Right";
	public const string PATH_VIP_PANEL_RIGHT = PATH_VIP_PANEL_BASE + "/" + NAME_VIP_PANEL_RIGHT;
	// ------------------------------------------
	public const string NAME_VIP_PANEL_PAY_PARENT = "PayParent";
	/// <summary>
	/// PayParent and VipDetail both sit under Right; VipCtrl shows one and hides the other,
	/// depending on its mode.
	/// </summary>
	public const string PATH_VIP_PANEL_PAY_PARENT = PATH_VIP_PANEL_RIGHT + "/" + NAME_VIP_PANEL_PAY_PARENT;
	// ------------------------------------------
	public const string NAME_VIP_PANEL_VIP_DETAIL = "VipDetail";
	public const string PATH_VIP_PANEL_VIP_DETAIL = PATH_VIP_PANEL_RIGHT + "/" + NAME_VIP_PANEL_VIP_DETAIL;
	// ------------------------------------------
	public const string NAME_VIP_PANEL_GIFT_DETAIL = "GiftDetail";
	/// <summary>
	/// GiftDetail hangs directly off the panel root, not off Base, so VipCtrl can hide Base and
	/// still leave GiftDetail visible.
	/// </summary>
	public const string PATH_VIP_PANEL_GIFT_DETAIL = PATH_VIP_PANEL + "/" + NAME_VIP_PANEL_GIFT_DETAIL;
	// ------------------------------------------
	public const string NAME_VIP_PANEL_GIFT_DETAIL_CLOSE_BTN = "CloseBtn";
	/// <summary>
	/// This leaf has the same name as the base close button, so only the full path tells the two
	/// clickEventTable keys apart.
	/// </summary>
	public const string PATH_VIP_PANEL_GIFT_DETAIL_CLOSE_BTN = PATH_VIP_PANEL_GIFT_DETAIL + "/" + NAME_VIP_PANEL_GIFT_DETAIL_CLOSE_BTN;
	// ------------------------------------------
	public static Hashtable clickEventTable = new Hashtable
	{
		{PATH_VIP_PANEL_CLOSE_BTN, new UIStaticEvent.EventHandler(VipCtrl.OnCloseBtnClicked)},
		{PATH_VIP_PANEL_GIFT_DETAIL_CLOSE_BTN, new UIStaticEvent.EventHandler(VipCtrl.OnGiftDetailCloseBtnClicked)},
	};
}
