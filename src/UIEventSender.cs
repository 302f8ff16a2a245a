/*
 * Forwards click, input-change, submit and check messages from its GameObject to
 * UIEventManager.OnEvent under the matching event type. On destruction it unregisters the
 * callbacks stored under its full path.
 */
using UnityEngine;

public class UIEventSender : MonoBehaviour 
{
	public bool isEnableClickSender = true;

	public string GetEventFullName()
	{
		return UtilUnity.GetFullPath (this.transform);
	}

	public void OnClick()
	{
		if (isEnableClickSender) 
		{
			UIEventManager.OnEvent(this,UIEventManager.EVENT_CLICK);
		}
	}
	public void OnInputChanged(UIInput input)
	{
		if (isEnableClickSender) 
		{
			UIEventManager.OnEvent(this,UIEventManager.EVENT_INPUT_CHANGE);
		}
	}
	
	public	void OnSubmit(string text)
	{
		if (isEnableClickSender) 
		{
			UIEventManager.OnEvent(this,UIEventManager.EVENT_SUBMIT);
		}
	}
	
	private void OnActivate(bool ischecked)
	{
		if (isEnableClickSender) 
		{
			UIEventManager.OnEvent(this,UIEventManager.EVENT_CHECK);
		}
	}
	
	/// <summary>
	/// The flag gates this cleanup too, so a sender disabled at destroy time leaves its callbacks
	/// registered.
	/// </summary>
	private	void OnDestroy()
	{
		if (isEnableClickSender) 
		{
			UIEventManager.UnregisterAllEvent (GetEventFullName());
		}
	}
}
