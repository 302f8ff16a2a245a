/*
 * Reads and writes the player's account fields, two reward markers and two audio volumes under
 * fixed PlayerPrefs keys. Each setter overwrites the stored value.
 */
using UnityEngine;

/// <summary>
/// Player settings kept on the device in PlayerPrefs; strings default to "" and volumes to 1.
/// </summary>
public static class ClientStore
{
    /// <summary>
    /// Renaming a key leaves the value stored under the old key unreachable, and the getter falls
    /// back to its default.
    /// </summary>
    private const string KEY_USER_ID = "UserId";
    private const string KEY_USER_NAME = "UserName";
    private const string KEY_PASSWORD = "Password";
    private const string KEY_ARENA = "Arena";
    private const string KEY_VIP = "VIP";
    private const string KEY_BG_AUDIO_VOLUME = "BgAudioVolume";
    private const string KEY_EFFECT_AUDIO_VOLUME = "EffectAudioVolume";

    /// <summary>
    /// Every string getter returns the empty string when its key was never set.
    /// </summary>
    public static string GetUserId() { return PlayerPrefs.GetString(KEY_USER_ID, string.Empty); }
    public static void SetUserId(string userId) { PlayerPrefs.SetString(KEY_USER_ID, userId); }

    public static string GetUserName() { return PlayerPrefs.GetString(KEY_USER_NAME, string.Empty); }
    public static void SetUserName(string userName) { PlayerPrefs.SetString(KEY_USER_NAME, userName); }

    public static string GetPassword() { return PlayerPrefs.GetString(KEY_PASSWORD, string.Empty); }
    public static void SetPassword(string password) { PlayerPrefs.SetString(KEY_PASSWORD, password); }

    /// <summary>
    /// "userId#year#month#day" of the last arena reward taken.
    /// </summary>
    public static string GetArena() { return PlayerPrefs.GetString(KEY_ARENA, string.Empty); }
    /// <summary>
    /// The string is stored exactly as given, so the caller builds the '#'-joined form.
    /// </summary>
    public static void SetArena(string value) { PlayerPrefs.SetString(KEY_ARENA, value); }

    /// <summary>
    /// "userId#vipLevel" of the last VIP level shown.
    /// </summary>
    public static string GetVIP() { return PlayerPrefs.GetString(KEY_VIP, string.Empty); }
    public static void SetVIP(string value) { PlayerPrefs.SetString(KEY_VIP, value); }

    /// <summary>
    /// Returns 1 until a volume is first set.
    /// </summary>
    public static float GetBgAudioVolume() { return PlayerPrefs.GetFloat(KEY_BG_AUDIO_VOLUME, 1f); }
    public static void SetBgAudioVolume(float volume) { PlayerPrefs.SetFloat(KEY_BG_AUDIO_VOLUME, volume); }

    public static float GetEffectAudioVolume() { return PlayerPrefs.GetFloat(KEY_EFFECT_AUDIO_VOLUME, 1f); }
    public static void SetEffectAudioVolume(float volume) { PlayerPrefs.SetFloat(KEY_EFFECT_AUDIO_VOLUME, volume); }

    /// <summary>
    /// The setters change PlayerPrefs in memory; Save writes them to storage now instead of waiting
    /// for the application to quit.
    /// </summary>
    public static void SavePlayerPrefs()
    {
        PlayerPrefs.Save();
    }
}
