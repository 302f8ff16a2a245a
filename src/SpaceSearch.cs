/*
 * Manages the search popup inside the space panel through static panelTr. On every call, Open gets
 * or creates the popup, adds UIEventSender components, and registers click handlers on its Button
 * and Close children. Searching with empty label text shows a tip; otherwise the popup is closed,
 * and closing destroys panelTr.
 */
using UnityEngine;

public class SpaceSearch
{
	static Transform panelTr = null;
	public static void Open()
	{
		panelTr = UIManager.GetOrCreateUI("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SpacePanel", "SearchPanel", "UI/Space/SearchStar");
		
		Transform buttonTr = panelTr.Find("Button");
		UIEventSender evtSenderOpen = buttonTr.gameObject.AddComponent<UIEventSender>();
		UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(buttonTr), OnClickSearch);
		
		Transform closeTr = panelTr.Find("Close");
		UIEventSender evtSenderClose = closeTr.gameObject.AddComponent<UIEventSender>();
		UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(closeTr), OnClickClose);
	}
	
	public static void Close()
	{
		UIManager.DestoryUI(panelTr);
	}
	
	static void OnClickSearch(object param)
	{
		Transform input = panelTr.Find("Input");
		UIInput inp = input.gameObject.GetComponent<UIInput>();
		string text = inp.label.text;
		if (string.IsNullOrEmpty(text))
		{
			TinyTip.ShowTips("搜索关键字不能为空");
			return;
		}
	    Close();
	}
	
	static void OnClickClose(object param)
	{
		Close();
	}
}
