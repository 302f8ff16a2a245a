/*
 * Names the login panel's paths and binds both login buttons to Sword.Login.LoginBtOnClick in
 * clickEventTable. The panel name spans two levels, "Login/LoginPanel", so every path below
 * includes both.
 */
using UnityEngine;
using System.Collections;
using System;


public class UILogin
{
	public const string ROOT_LOGIN_PATH = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel";
	
	public const string NAME_LOGIN_PANEL = "Login/LoginPanel";
	public const string PATH_LOGIN_PANEL = ROOT_LOGIN_PATH + "/" + NAME_LOGIN_PANEL;

	public const string NAME_LOGIN_COTROL_NODE = "LoginControl";
	public const string PATH_LOGIN_COTROL_NODE = PATH_LOGIN_PANEL + "/" + NAME_LOGIN_COTROL_NODE;
	public const string NAME_LOGIN_SDKCOTROL_NODE = "SDKLoginCtrl";
	public const string PATH_LOGIN_SDKCOTROL_NODE = PATH_LOGIN_PANEL + "/" + NAME_LOGIN_SDKCOTROL_NODE;

	public const string NAME_LOGIN_PANEL_LOGINBT = "LoginBt";
	public const string PATH_LOGIN_PANEL_LOGINBT = PATH_LOGIN_COTROL_NODE + "/" + NAME_LOGIN_PANEL_LOGINBT;

    /// <summary>
    /// This has the same name as the plain login button. The SDKLoginCtrl parent gives the distinct
    /// key ".../Login/LoginPanel/SDKLoginCtrl/LoginBt", which Hashtable.Add needs because duplicate
    /// keys throw.
    /// </summary>
    public const string NAME_LOGIN_PANEL_SDKLOGINBT = "LoginBt";
    public const string PATH_LOGIN_PANEL_SDKLOGINBT = PATH_LOGIN_SDKCOTROL_NODE + "/" + NAME_LOGIN_PANEL_SDKLOGINBT;

    /// <summary>
    /// The name and password inputs sit only under LoginControl, not under the SDK node, and have
    /// no click handler.
    /// </summary>
    public const string NAME_LOGIN_NAME_INPUT = "Name";
	public const string PATH_LOGIN_NAME_INPUT = PATH_LOGIN_COTROL_NODE + "/" + NAME_LOGIN_NAME_INPUT;
	public const string NAME_LOGIN_PASSWOR_INPUT = "Password";
	public const string PATH_LOGIN_PASSWOR_INPUT = PATH_LOGIN_COTROL_NODE + "/" + NAME_LOGIN_PASSWOR_INPUT;

	public static Hashtable clickEventTable;
	static UILogin()
	{
		clickEventTable = new Hashtable();
		clickEventTable.Add (PATH_LOGIN_PANEL_LOGINBT, 		new UIStaticEvent.EventHandler (Sword.Login.LoginBtOnClick));
        clickEventTable.Add(PATH_LOGIN_PANEL_SDKLOGINBT, new UIStaticEvent.EventHandler(Sword.Login.LoginBtOnClick));
	}
}
