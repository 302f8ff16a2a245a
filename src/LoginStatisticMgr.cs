/*
 * Reports login progress steps to a statistics URL as form posts. Each post carries a per-install
 * player GUID, the channel id, the step type, and the seconds since the previous reported step.
 * RecordStep(start) switches recording on and resets the clock. Later steps post while recording
 * is on, and interGame posts one last time and then switches it off. Nothing is posted when
 * GameStarterSetting.IsRecordPoint is false.
 */
using System;
using UnityEngine;


/// <summary>
/// 统计mgr
/// </summary>
class LoginStatisticMgr
{

    public static bool RecordOnOff = false;
    public static float RecordTime = 0;

    public static string RecordURL = Config.statisticsURL;
    public static string PlayerString = GetPlayerString();
    public static void RecordStep(RecordType type)
    {
        if (!Sword.Singleton<Sword.GameStarterSetting>.Instance.IsRecordPoint)
        {
            return;
        }

        if (type == RecordType.start)
        {
            RecordOnOff = true;
            RecordTime = 0;
        }

        if (RecordOnOff == false)
        {
            return;
        }

        WWWForm form = new WWWForm();
        form.AddField("PlayerString", PlayerString);
        form.AddField("PlatformId", Config.chanelId.ToString());
        form.AddField("Type", Convert.ToInt32(type));
        // Example: a start step at realtimeSinceStartup 2.5 sends Time 2.5, because RecordTime was
        // just reset to 0. A next step at 10.0 then sends 7.5.
        float time = Time.realtimeSinceStartup - RecordTime;
        RecordTime = Time.realtimeSinceStartup;
        form.AddField("Time", time.ToString());
        HttpRpc.HttpRequest(RecordURL, null, form, RecordCallBack);

        if (type == RecordType.interGame)
        {
            RecordOnOff = false;
        }
    }
    public static void RecordCallBack(WWW www)
    {

    }

    /// <summary>
    /// A GUID is created and saved on first run, so the same PlayerString is reported in later
    /// sessions.
    /// </summary>
    private static string GetPlayerString()
    {
        if (!PlayerPrefs.HasKey("PlayerGUID"))
        {
            String guid = System.Guid.NewGuid().ToString();
            PlayerPrefs.SetString("PlayerGUID", guid);
            PlayerPrefs.Save();
        }

        string PlayerStr = PlayerPrefs.GetString("PlayerGUID");
        return PlayerStr;
    }

}
