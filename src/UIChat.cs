/*
 * Every chat path is a compile-time constant built on PATH_CHAT_PANEL, so moving the panel means
 * changing only that string. clickEventTable maps the full paths of the chat buttons and input
 * field to the static Chat handlers they trigger.
 */
using System.Collections;

/// <summary>
/// Scene paths of the chat panel (Chat.CHAT_UI_PATH under the stretch panel) and the click table
/// of its buttons.
/// </summary>
public class UIChat
{
    public const string PATH_CHAT_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Chat";
    public const string PATH_CHAT_MIDDLE = PATH_CHAT_PANEL + "/Middle";
    public const string PATH_CHAT_CLOSE_BTN = PATH_CHAT_MIDDLE + "/CloseBtn";
    public const string PATH_CHAT_CLASSES = PATH_CHAT_MIDDLE + "/ClassesBtns";
    public const string PATH_CHAT_WORLD_BTN = PATH_CHAT_CLASSES + "/WorldBtn";
    public const string PATH_CHAT_LIANMENG_BTN = PATH_CHAT_CLASSES + "/LianmengBtn";
    public const string PATH_CHAT_LABA_BTN = PATH_CHAT_CLASSES + "/LabaBtn";
    public const string PATH_CHAT_SYSTEM_BTN = PATH_CHAT_CLASSES + "/SystemBtn";
    /// <summary>
    /// The input box's more and submit buttons hang under inputkuang, so their paths extend
    /// PATH_CHAT_INPUT rather than PATH_CHAT_MIDDLE.
    /// </summary>
    public const string PATH_CHAT_INPUT = PATH_CHAT_MIDDLE + "/inputkuang";
    public const string PATH_CHAT_INPUT_MORE = PATH_CHAT_INPUT + "/more";
    public const string PATH_CHAT_SUBMIT_BTN = PATH_CHAT_INPUT + "/SubmitBtn";

    /// <summary>
    /// The table is filled once, when UIChat is first used, and its keys are the path strings
    /// above.
    /// </summary>
    public static Hashtable clickEventTable = new Hashtable()
    {
        { PATH_CHAT_CLOSE_BTN, new UIStaticEvent.EventHandler(Chat.OnCloseBtnClicked) },
        { PATH_CHAT_WORLD_BTN, new UIStaticEvent.EventHandler(Chat.OnWorldBtnClicked) },
        { PATH_CHAT_LIANMENG_BTN, new UIStaticEvent.EventHandler(Chat.OnLianmengBtnClicked) },
        { PATH_CHAT_LABA_BTN, new UIStaticEvent.EventHandler(Chat.OnLabaBtnClicked) },
        { PATH_CHAT_SYSTEM_BTN, new UIStaticEvent.EventHandler(Chat.OnSystemBtnClicked) },
        { PATH_CHAT_INPUT, new UIStaticEvent.EventHandler(Chat.OnInputClick) },
        { PATH_CHAT_INPUT_MORE, new UIStaticEvent.EventHandler(Chat.OnInputMore) },
        { PATH_CHAT_SUBMIT_BTN, new UIStaticEvent.EventHandler(Chat.OnSubmitBtnClicked) }
    };
}
