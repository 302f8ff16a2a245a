/*
 * Loads the settings when Config is first touched. The static constructor splits the text into
 * lines and passes each name and value to Set, which parses them into the static fields. Settings
 * absent from the file keep their defaults: null for strings, zero for numbers and enums.
 */
using System;
using UnityEngine;

/// <summary>
/// The game's settings, read once from Resources/Config/Config.txt: one "name=value" a line,
/// lines starting with '#' are comments. Enum settings take a name or a number.
/// </summary>
public static class Config
{
    public static ConfigDef.ChanelId chanelId;
    public static ConfigDef.SubChanelId subChanelId;
    public static ConfigDef.GameId gameId;
    public static string version;
    public static int versionCode;

    public static string umsURL;
    public static string thirdPlatformURL;
    public static string serverListURL;
    /// <summary>
    /// {0} is the channel id.
    /// </summary>
    public static string versionURLFormat;
    public static string deviceStatsURL;
    public static string statisticsURL;
    public static string fileServerURL;

    /// <summary>
    /// Runs once, before the first use of any field. If the asset is missing, it logs an error and
    /// leaves every field at its default.
    /// </summary>
    static Config()
    {
        TextAsset asset = Resources.Load("Config/Config", typeof(TextAsset)) as TextAsset;
        if (asset == null)
        {
            Debug.LogError("Config/Config.txt not found");
            return;
        }
        foreach (string raw in asset.text.Split('\n'))
        {
            // Trim also strips the carriage return that a line from a CRLF file keeps after the
            // split on '\n'.
            string line = raw.Trim();
            int eq = line.IndexOf('=');
            // Skips comment lines, lines without '=', and lines with an empty name because '='
            // comes first. For "a=b=c" the name is "a" and the value is "b=c".
            if (line.StartsWith("#") || eq <= 0)
            {
                continue;
            }
            Set(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
        }
    }

    private static void Set(string name, string value)
    {
        switch (name)
        {
            // Enum.Parse accepts a member name or a numeric string and throws on anything else. An
            // exception here escapes the static constructor, which leaves Config unusable for the
            // rest of the run.
            case "chanelId": chanelId = (ConfigDef.ChanelId)Enum.Parse(typeof(ConfigDef.ChanelId), value); break;
            case "subChanelId": subChanelId = (ConfigDef.SubChanelId)Enum.Parse(typeof(ConfigDef.SubChanelId), value); break;
            case "gameId": gameId = (ConfigDef.GameId)Enum.Parse(typeof(ConfigDef.GameId), value); break;
            case "version": version = value; break;
            // int.Parse throws on a non-numeric value. When a name appears twice, the later value
            // wins.
            case "versionCode": versionCode = int.Parse(value); break;
            case "umsURL": umsURL = value; break;
            case "thirdPlatformURL": thirdPlatformURL = value; break;
            case "serverListURL": serverListURL = value; break;
            case "versionURLFormat": versionURLFormat = value; break;
            case "deviceStatsURL": deviceStatsURL = value; break;
            case "statisticsURL": statisticsURL = value; break;
            case "fileServerURL": fileServerURL = value; break;
            default: Debug.LogWarning("unknown config setting " + name); break;
        }
    }
}
