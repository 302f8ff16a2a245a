/*
 * Routes events from UIEventSender components. Each event passes the mission and newbie guide
 * gates, goes by full path to UIStaticEvent, and is then matched against run-time callbacks. These
 * callbacks live in a table from full name to event type to a [callback, args, remaining count]
 * list, which RegisterEvent creates lazily and ClearAll drops.
 */
using UnityEngine;
using System.Collections;

public class UIEventManager
{
	//分发事件
	public static void OnEvent(UIEventSender evtSender,int evtType)
	{
		UtilLog.LogNormal("on event:"+ evtSender);

        // Both guide checks come before the name lookup, so a blocked control fires neither its
        // static handler nor its callback.
        if (!BaseMissionGuide.ShouldClickResponse(evtSender.transform))
        {
            return;
        }

        //是否屏蔽了ui点击事件
        if (NewbieGuide.NewbieGuideCtrl.HaveShieldedUIEvent(evtSender))
        {
            return;
        }
		string fullName = evtSender.GetEventFullName ();
		if (string.IsNullOrEmpty (fullName)) 
		{
			return;
		}

		//静态的UI事件分发
		UIStaticEvent.OnStaticEvent(fullName,evtType,evtSender);

		//看看有没有对应的回调
		if (callbackTable == null) 
		{
			return;
		}
		// The static handler has already run, so these returns only skip run-time callbacks; a
		// missing key reads as null from the Hashtable indexer.
		Hashtable eventTable = callbackTable [fullName] as Hashtable;
		if (eventTable == null) 
		{
			return;
		}
		ArrayList callbackInfo = eventTable [evtType] as ArrayList;
		if (callbackInfo == null) 
		{
			return;
		}

		UIEventCallback callback = (UIEventCallback)(callbackInfo[0]);
		object args = callbackInfo [1];
		int callCnt = (int)(callbackInfo [2]);

		// A count of -1 is never decremented, so that entry lasts until it is unregistered. A
		// count of 2 drops to 1 on the first event and to 0 on the second, which removes the
		// entry, so a third event finds nothing.
		if (callCnt > 0) 
		{
			callCnt -= 1;
			callbackInfo [2] = callCnt;
		}
		if (callCnt == 0 || callback == null) 
		{
			// Removal comes before the call, so a callback that registers the same name and type
			// again installs a fresh entry that survives.
			eventTable.Remove (evtType);
		}

		UtilLog.LogNormal ("callback " + callback.Method.Name);
		callback (args);

        // This is reached only when a run-time callback existed; events handled only by the static
        // tables do not reach this hook.
        EventHook.OnUIButtonClicked(evtSender);
	}

	//事件分发类型
	public static readonly int EVENT_CLICK = 1;
	public static readonly int EVENT_INPUT_CHANGE = 2;
    public static readonly int EVENT_SUBMIT = 3;
	public static readonly int EVENT_CHECK = 4;
	
	/*************事件接口********************/
	// callCnt == -1 无限次
	//事件回调
	public delegate void UIEventCallback(object args);

	//某个GameObject的事件注册
	private static Hashtable callbackTable;
	private static void RegisterEvent(string fullName,	int evtType,UIEventCallback callback,object args,int callCnt)
	{
		if (callbackTable == null) 
		{
			callbackTable = new Hashtable();
		}
		Hashtable eventTables = callbackTable[fullName] as Hashtable;
        if (eventTables == null)
		{
			eventTables = new Hashtable();
            callbackTable[fullName] = eventTables;
		}
        Hashtable eventTable = eventTables;
		ArrayList callbackInfo = new ArrayList ();
		
		callbackInfo.Add (callback);
		callbackInfo.Add (args);
		callbackInfo.Add (callCnt);
        
        // A repeat registration for the same name and type replaces the earlier callback, args and
        // count.
        eventTable [evtType] = callbackInfo;
	}
	
	public static void UnregisterEvent(string fullName,int evtType)
	{
		if (callbackTable == null)
		{
			return;
		}
		Hashtable eventTable = (Hashtable)callbackTable [fullName];
		if (eventTable == null) 
		{
			return;
		}
		eventTable.Remove (evtType);
	}

  
	// 清除所有的事件
	public static void ClearAll()
	{
		callbackTable = null;
	}
	
	public static void UnregisterAllEvent(string fullName)
	{
		// EVENT_CHECK is not listed, so check callbacks under this name stay registered.
		ArrayList evtTypes = new ArrayList ();
		evtTypes.Add (UIEventManager.EVENT_CLICK);
		evtTypes.Add (UIEventManager.EVENT_INPUT_CHANGE);
		evtTypes.Add (UIEventManager.EVENT_SUBMIT);
		foreach (int evtType in evtTypes) 
		{
			UnregisterEvent(fullName,evtType);
		}
	}
	/************* end ********************/
	
	
	public static void RegisterClickEvent(string fullName,UIEventCallback callback,object args = null,int callCnt = -1)
	{
		RegisterEvent (fullName,EVENT_CLICK, callback, args, callCnt);
	}

    public static void UnRegistClickEvent(string fullName)
    {
        UnregisterEvent(fullName, EVENT_CLICK);
    }
	
	
	public static void RegisterInputChangeEvent(string fullName,UIEventCallback callback,object args,int callCnt)
	{
		RegisterEvent (fullName,EVENT_INPUT_CHANGE,callback, args, callCnt);
	}
	public static void UnregisterInputChangeEvent(string fullName)
	{
		UnregisterEvent (fullName,EVENT_INPUT_CHANGE);
	}
	
	public static void RegisterSubmitEvent(string fullName,UIEventCallback callback,object args,int callCnt)
	{
		RegisterEvent (fullName,EVENT_SUBMIT,callback, args, callCnt);
	}
	public static void UnregisterSubmitEvent(string fullName)
	{
		UnregisterEvent (fullName,EVENT_SUBMIT);
	}
}
