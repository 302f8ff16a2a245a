/*
 * When the starter setting enables it, initializes crash reporting with the configured channel and
 * then removes itself.
 */
using UnityEngine;

public class TestinInit : MonoBehaviour
{
    const string TestinAppKey = "YOUR_TESTIN_APP_KEY";
    string TestinChannel = "SC3";

    void Awake()
    {
        if (!Sword.Singleton<Sword.GameStarterSetting>.Instance.IsTestIn)
        {
            return;
        }

        TestinChannel = Config.chanelId.ToString();
        TestinCrashHelper.Init(TestinAppKey, TestinChannel);
        TestinCrashHelper.SetUserInfo("player");

        // Only this component is destroyed; when the flag is off, the component stays.
        Destroy(this);
    }
}
