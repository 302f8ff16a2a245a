/*
 * Sends log messages to the Unity console by severity, each prefixed with the current time, only
 * while GameStarterSetting.IsShowLog is on. Each public method picks a log type. Warning and
 * Special run string.Format on the message when arguments are given. Special and Net messages go
 * to Debug.Log inside green and cyan rich-text colour tags.
 */
using System;
using System.Text;

public class UtilLog
{
	public enum SCLogType : byte
	{
		Normal,
		Debug,
		Warning,
		Exception,
		Error,
		Special,
		Net
	}

	public UtilLog () {}

	private static void Log(object oLog, SCLogType logType)
	{
		// The flag is checked before ToString, so with logging off no message string is built.
		if (!Sword.Singleton<Sword.GameStarterSetting>.Instance.IsShowLog)
			return;
		
		string strLog = oLog.ToString();

		switch (logType)
		{
			// Normal messages are dropped even when logging is on.
			case SCLogType.Normal:
				break;
			case SCLogType.Debug:
				UnityEngine.Debug.Log("【Time: " + DateTime.Now + "】 " + strLog);
				break;
			case SCLogType.Warning:
				UnityEngine.Debug.LogWarning("【Time: " + DateTime.Now + "】 " + strLog);
				break;
			case SCLogType.Exception:
				UnityEngine.Debug.LogError("【Time: " + DateTime.Now + "】 " + strLog);
				break;
			case SCLogType.Error:
				UnityEngine.Debug.LogError("【Time: " + DateTime.Now + "】 " + strLog);
				break;
			case SCLogType.Special:
				DebugLog("【Time: " + DateTime.Now + "】 " + strLog);
				break;
			case SCLogType.Net:
				NetLog("【Time: " + DateTime.Now + "】 " + strLog);
				break;
			default:
				break;
		}
	}

	public static void LogNormal (object oLog)
	{
		Log(oLog, SCLogType.Normal);
	}

	public static void LogDebug (object oLog)
	{
		Log(oLog, SCLogType.Debug);
	}

	public static void LogWarning (object oLog, params object[] args)
	{
		// With no arguments the message is passed as it is, so braces in it are not read as
		// placeholders.
		Log(args.Length == 0 ? oLog : string.Format(oLog.ToString(), args), SCLogType.Warning);
	}

	public static void LogException (object oLog)
	{
		Log(oLog, SCLogType.Exception);
	}

	public static void LogError (object oLog)
	{
		Log(oLog, SCLogType.Error);
	}

	public static void LogSpecial (object log, params object[] args)
	{
		Log(args.Length == 0 ? log : string.Format(log.ToString(), args), SCLogType.Special);
	}

	public static void LogNet (object oLog)
	{
		Log(oLog, SCLogType.Net);
	}

	private static void DebugLog(object text)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("<color=#00ff00>");
		sb.Append(text);
		sb.Append("</color>");
		UnityEngine.Debug.Log(sb.ToString());
	}

	private static void NetLog(object text)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("<color=#00ffff>");
		sb.Append(text);
		sb.Append("</color>");
		UnityEngine.Debug.Log(sb.ToString());
	}
}
