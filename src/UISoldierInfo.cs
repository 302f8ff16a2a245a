/*
 * Names and absolute scene paths of the soldier info panel and its nodes, which SoldierInfoCtrl
 * uses to name the panel and find its title, content and mark nodes.
 */
using System;
using System.Collections;
using UnityEngine;

public class UISoldierInfo
{
	//公共常量
	public const string NAME_SOLDIER_INFO_PANEL = "SoldierInfoPanel";
	public const string PATH_SOLDIER_INFO_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SoldierInfoPanel";
    //节点:关闭
    public const string NAME_SOLDIER_INFO_CLOSE_BTN = "CloseBtn";
    public const string PATH_SOLDIER_INFO_CLOSE_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SoldierInfoPanel/CloseBtn";
    //节点:标题栏
    public const string NAME_SOLDIER_INFO_TITLE = "Title";
    public const string PATH_SOLDIER_INFO_TITLE = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SoldierInfoPanel/Title";
    //节点:内容栏
    public const string NAME_SOLDIER_INFO_CONTENT = "Contents";
    public const string PATH_SOLDIER_INFO_CONTENT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SoldierInfoPanel/Contents";
    //节点:备注栏
    public const string NAME_SOLDIER_INFO_MARK = "Mark";
    public const string PATH_SOLDIER_INFO_MARK = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SoldierInfoPanel/Mark";

    /// <summary>
    /// Pairs the close button's full path with SoldierInfoCtrl.OnCloseBtnClicked as its click
    /// handler.
    /// </summary>
    public static Hashtable clickEventTable = new Hashtable()
    {
		{PATH_SOLDIER_INFO_CLOSE_BTN,new UIStaticEvent.EventHandler(SoldierInfoCtrl.OnCloseBtnClicked)}
	};
}
