/*
 * Holds the full hierarchy paths of the guide panel, each built by joining parent path constants
 * with a child name, so they mirror the prefab layout. clickEventTable maps the five tab button
 * paths and the close button path to their StrengthGuide click handlers. Renaming a node in the
 * prefab means updating both its NAME constant and every path built from it.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 推动辅助的UI转换类。
/// 对UI设置要操作的响应函数，要操作的路径等... 这样把逻辑和表现分离成2个类。

/// 辅助功能类  StrengthGuide
/// 右上角快速开启按钮  MainButtonsHUD
/// 戦力輔助 
/// </summary>
public class UIStrengthGuide
{
	#region strength guide				戦力輔助
	public const string NAME_STRENGTH_GUIDE_PANEL = "StrengthGuidePanel";
	/// <summary>
	/// All other paths in this class build on this root. StrengthGuide writes the same paths as
	/// literals, so both must agree with the prefab.
	/// </summary>
	public const string PATH_STRENGTH_GUIDE_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/" + NAME_STRENGTH_GUIDE_PANEL;
	
	public const string NAME_STRENGTH_GUIDE_RIGHT_PART = "RightPart";
	public const string PATH_STRENGTH_GUIDE_RIGHT_PART = PATH_STRENGTH_GUIDE_PANEL + "/" + NAME_STRENGTH_GUIDE_RIGHT_PART;
	
	public const string NAME_STRENGTH_GUIDE_CLOSE_BTN = "CloseBtn";
	public const string PATH_STRENGTH_GUIDE_CLOSE_BTN = PATH_STRENGTH_GUIDE_RIGHT_PART + "/" + NAME_STRENGTH_GUIDE_CLOSE_BTN;
	
	public const string NAME_STRENGTH_GUIDE_MID_PART = "MidPart";
	public const string PATH_STRENGTH_GUIDE_MID_PART = PATH_STRENGTH_GUIDE_PANEL + "/" + NAME_STRENGTH_GUIDE_MID_PART;
	
	public const string NAME_GUIDE_CONTENT = "ContentLists";
	public const string PATH_GUIDE_CONTENT = PATH_STRENGTH_GUIDE_MID_PART + "/" + NAME_GUIDE_CONTENT;

	public const string NAME_GUIDE_ITEMS_PARENT = "ScrollParent";
	public const string PATH_GUIDE_ITEMS_PARENT = PATH_GUIDE_CONTENT + "/" + NAME_GUIDE_ITEMS_PARENT;

	public const string NAME_GUIDE_ITEMS_CAMERA = "ScrollCamera";
	public const string PATH_GUIDE_ITEMS_CAMERA = PATH_GUIDE_CONTENT + "/" + NAME_GUIDE_ITEMS_CAMERA;
	
	public const string NAME_STRENGTH_GUIDE_USER_RES = "UserRes";
	public const string PATH_STRENGTH_GUIDE_USER_RES = PATH_STRENGTH_GUIDE_MID_PART + "/" + NAME_STRENGTH_GUIDE_USER_RES;
	
	public const string NAME_STRENGTH_GUIDE_LEFT_PART = "LeftPart";
	public const string PATH_STRENGTH_GUIDE_LEFT_PART = PATH_STRENGTH_GUIDE_PANEL + "/" + NAME_STRENGTH_GUIDE_LEFT_PART;
	
	public const string NAME_STRENGTH_GUIDE_FIGHT_BTN = "Btn01";
	public const string PATH_STRENGTH_GUIDE_FIGHT_BTN = PATH_STRENGTH_GUIDE_LEFT_PART + "/" + NAME_STRENGTH_GUIDE_FIGHT_BTN;
	
	public const string NAME_STRENGTH_GUIDE_CONTEST_BTN = "Btn02";
	public const string PATH_STRENGTH_GUIDE_CONTEST_BTN = PATH_STRENGTH_GUIDE_LEFT_PART + "/" + NAME_STRENGTH_GUIDE_CONTEST_BTN;
	
	public const string NAME_STRENGTH_GUIDE_DEFEND_BTN = "Btn03";
	public const string PATH_STRENGTH_GUIDE_DEFEND_BTN = PATH_STRENGTH_GUIDE_LEFT_PART + "/" + NAME_STRENGTH_GUIDE_DEFEND_BTN;
	
	public const string NAME_STRENGTH_GUIDE_RES_BTN = "Btn04";
	public const string PATH_STRENGTH_GUIDE_RES_BTN = PATH_STRENGTH_GUIDE_LEFT_PART + "/" + NAME_STRENGTH_GUIDE_RES_BTN;
	
	public const string NAME_STRENGTH_GUIDE_PRACTICE_BTN = "Btn05";
	public const string PATH_STRENGTH_GUIDE_PRACTICE_BTN = PATH_STRENGTH_GUIDE_LEFT_PART + "/" + NAME_STRENGTH_GUIDE_PRACTICE_BTN;


	/// <summary>
	/// Keys are full paths and values are handlers of type UIStaticEvent.EventHandler. A button is
	/// handled only if its path here matches its real location exactly. Each tab handler plays the
	/// click sound and switches the tab, and the close handler asks ViewMgr to close the guide
	/// view.
	/// </summary>
	public static Hashtable clickEventTable = new Hashtable()
	{
		 {PATH_STRENGTH_GUIDE_FIGHT_BTN,new UIStaticEvent.EventHandler(StrengthGuide.OnFightBtnClicked)},  // 作戦
			
		 {PATH_STRENGTH_GUIDE_CONTEST_BTN, new UIStaticEvent.EventHandler(StrengthGuide.OnContestBtnClicked)},  // 争夺
			
		 {PATH_STRENGTH_GUIDE_DEFEND_BTN, new UIStaticEvent.EventHandler(StrengthGuide.OnDefendBtnClicked)},  // 守护
			
		 {PATH_STRENGTH_GUIDE_RES_BTN, new UIStaticEvent.EventHandler(StrengthGuide.OnResBtnClicked)},  // 資源
			
		 {PATH_STRENGTH_GUIDE_PRACTICE_BTN, new UIStaticEvent.EventHandler(StrengthGuide.OnPracticeBtnClicked)},  // 練兵
			
		 {PATH_STRENGTH_GUIDE_CLOSE_BTN,new UIStaticEvent.EventHandler(StrengthGuide.OnCloseBtnClicked)},
	};
	#endregion
		 	
}
