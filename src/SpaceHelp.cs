/*
 * Shows the space help popup held in static sPanelTr. Open destroys any earlier popup before
 * creating a new one and wiring its Close child. HaveOpen tests sPanelTr against null.
 */
using UnityEngine;

public class SpaceHelp
{
	static Transform sPanelTr = null;
	
	public static void Open()
	{
		UIManager.DestoryUI(sPanelTr);
		sPanelTr = UIManager.InstantiateToParent(
			"UI/Space/SpaceHelp",
            "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel",
            "SpaceHelp");
		Transform closeTr = sPanelTr.Find("Close");
		UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(closeTr), OnClickClose);
	}
	
	public static void Close()
	{
		UIManager.DestoryUI(sPanelTr);
	}
	
	public static void OnClickClose(object param)
	{
		Close();
	}
	
	public static bool HaveOpen()
	{
		return (null != sPanelTr);
	}
}
