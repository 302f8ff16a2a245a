/*
 * Holds the settings panel's node names and full scene paths, each path built by appending to
 * PATH_SETTINGS_PANEL. It also holds a table that binds button paths to the static click handlers
 * in Settings, and Settings finds its nodes through these paths.
 */
using UnityEngine;

public class UISettings
{
    public const string NAME_SETTINGS_PANEL = "SettingsPanel";
    public const string PATH_SETTINGS_PANEL = UIManager.ROOT_STRETCH_PANEL + "/SettingsPanel";
    public const string NAME_SETTINGS_CHANGE_BTN = "ChangeAccount";
    public const string PATH_SETTINGS_CHANGE_BTN = PATH_SETTINGS_PANEL + "/ChangeAccount";
    public const string NAME_SETTINGS_CLOSE_BTN = "CloseBtn";
    public const string PATH_SETTINGS_CLOSE_BTN = PATH_SETTINGS_PANEL + "/CloseBtn";
    public const string NAME_SETTINGS_USER_CENTER_BTN = "UserCenter";
    public const string PATH_SETTINGS_USER_CENTER_BTN = PATH_SETTINGS_PANEL + "/UserCenter";
    public const string NAME_SETTINGS_EFFECT_AUDIO = "EffectAudio";
    public const string NAME_SETTINGS_EFFECT_VOLUME_SLIDER = "EffectVolume";
    public const string PATH_SETTINGS_EFFECT_VOLUME_SLIDER = PATH_SETTINGS_PANEL + "/EffectAudio/EffectVolume";
    public const string NAME_SETTINGS_BG_AUDIO = "BgAudio";
    /// <summary>
    /// The background slider has the same leaf name, EffectVolume, as the effect slider. Only the
    /// BgAudio parent in its path tells the two apart.
    /// </summary>
    public const string NAME_SETTINGS_BG_VOLUME_SLIDER = "EffectVolume";
    public const string PATH_SETTINGS_BG_VOLUME_SLIDER = PATH_SETTINGS_PANEL + "/BgAudio/EffectVolume";
    public const string NAME_SETTINGS_BG_VOLUME_SLIDER_BTN = "Btn";
    public const string PATH_SETTINGS_BG_VOLUME_SLIDER_BTN = PATH_SETTINGS_PANEL + "/BgAudio/Btn";
    public const string NAME_SETTINGS_EFFECT_VOLUME_SLIDER_BTN = "Btn";
    public const string PATH_SETTINGS_EFFECT_VOLUME_SLIDER_BTN = PATH_SETTINGS_PANEL + "/EffectAudio/Btn";

    /// <summary>
    /// Keys are the full button paths and values are the static Settings handlers. The table has
    /// five entries, one per button, and the sliders have none.
    /// </summary>
    public static System.Collections.Hashtable clickEventTable = new System.Collections.Hashtable()
    {
        { UISettings.PATH_SETTINGS_CHANGE_BTN, new UIStaticEvent.EventHandler(Settings.OnChangeAccountBtnClicked) },
        { UISettings.PATH_SETTINGS_CLOSE_BTN, new UIStaticEvent.EventHandler(Settings.OnCloseBtnClicked) },
        { UISettings.PATH_SETTINGS_USER_CENTER_BTN, new UIStaticEvent.EventHandler(Settings.OnUserCenterBtnClicked) },
        { UISettings.PATH_SETTINGS_EFFECT_VOLUME_SLIDER_BTN, new UIStaticEvent.EventHandler(Settings.OnEffectVolumeClicked) },
        { UISettings.PATH_SETTINGS_BG_VOLUME_SLIDER_BTN, new UIStaticEvent.EventHandler(Settings.OnBgVolumeClicked) },
    };
}
