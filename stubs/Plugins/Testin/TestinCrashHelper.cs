// Stands in for the Testin crash-report SDK: there is no crash service, so it only logs the calls.
using UnityEngine;

public static class TestinCrashHelper
{
	public static void Init(string appKey, string channel)
	{
		Debug.Log("TestinCrashHelper.Init " + channel);
	}

	public static void SetUserInfo(string userInfo)
	{
		Debug.Log("TestinCrashHelper.SetUserInfo " + userInfo);
	}
}
