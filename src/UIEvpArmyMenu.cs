/*
 * Holds the names and absolute hierarchy paths of an army menu panel and its four buttons, plus a
 * table that maps each button path to its EvpArmyMenu handler.
 */
using System.Collections;
using UnityEngine;
using Sword;

public class UIEvpArmyMenu
{
	public const string NAME_ARMY_MENU = "EvpArmyMenu";
	public const string PATH_ARMY_MENU = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/EvpArmyMenu";
	public const string ARMY_MENU_PREFAB = "UI/Panels/ArmyMenu";

	public const string NAME_WAIT_COMMAND = "Btn1/Btn_1_WaitCmd";
	public const string PATH_WAIT_COMMAND = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/EvpArmyMenu/Btn1/Btn_1_WaitCmd";

	public const string NAME_DEFENSE = "Btn2/Btn_2_Defense";
	public const string PATH_DEFENSE = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/EvpArmyMenu/Btn2/Btn_2_Defense";

	public const string NAME_ATTACK = "Btn3/Btn_3_Attack";
	public const string PATH_ATTACK = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/EvpArmyMenu/Btn3/Btn_3_Attack";

	public const string NAME_CANCEL = "Btn4/Btn_4_Cancel";
	public const string PATH_CANCEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/EvpArmyMenu/Btn4/Btn_4_Cancel";

	/// <summary>
	/// The keys are the full PATH_ strings, each being the panel path plus that button's NAME_
	/// value. A lookup therefore matches only a widget at exactly that path under a panel named
	/// EvpArmyMenu.
	/// </summary>
	public static System.Collections.Hashtable clickEventTable = new System.Collections.Hashtable
	{
		{PATH_WAIT_COMMAND, new UIStaticEvent.EventHandler(EvpArmyMenu.OnBtnWaitCommand)},
		{PATH_DEFENSE,		new UIStaticEvent.EventHandler(EvpArmyMenu.OnBtnDefense)},
		{PATH_ATTACK,		new UIStaticEvent.EventHandler(EvpArmyMenu.OnBtnAttack)},
		{PATH_CANCEL,		new UIStaticEvent.EventHandler(EvpArmyMenu.OnBtnCancel)}
	};
}
