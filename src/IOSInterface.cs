using UnityEngine;

/// <summary>
/// Stands in for the native iOS SDK bridge (the iOS side of AndroidPlugin): there is no device
/// here, so each call only logs what it would ask the SDK.
/// </summary>
public class IOSInterface
{
    public static void InitSDK()
    {
        Debug.Log("IOSInterface.InitSDK: no iOS device");
    }

    /// <summary>
    /// "0" shows the SDK's floating button, "1" hides it.
    /// </summary>
    public static void ShowFloatUI(string flag)
    {
        Debug.Log("IOSInterface.ShowFloatUI " + flag + ": no iOS device");
    }
}
