/*
 * Notice paths start from NoticeUIRoot, a separate root from the UIRoot that the chat and month
 * card paths use. Title and Content have paths but no click handler. The close and sure buttons
 * are both keyed to the same method, Notice.OnCloseBtnClicked.
 */
using System.Collections;

/// <summary>
/// Scene paths of the notice panel (under NoticeUIRoot) and the click handlers of its buttons.
/// </summary>
public class UINotice
{
    public const string ROOT_NOTICE_PATH = "/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel";
    public const string NAME_NOTICE_PANEL = "NoticePanel";
    public const string PATH_NOTICE_PANEL = ROOT_NOTICE_PATH + "/" + NAME_NOTICE_PANEL;

    public const string PATH_NOTICE_TITLE = PATH_NOTICE_PANEL + "/Title";
    public const string PATH_NOTICE_CONTENT = PATH_NOTICE_PANEL + "/Content";
    public const string PATH_NOTICE_CLOSE_BTN = PATH_NOTICE_PANEL + "/CloseBtn";
    public const string PATH_NOTICE_SURE_BTN = PATH_NOTICE_PANEL + "/SureBtn";

    public static Hashtable clickEventTable = new Hashtable {
        { PATH_NOTICE_CLOSE_BTN, new UIStaticEvent.EventHandler(Notice.OnCloseBtnClicked) },
        { PATH_NOTICE_SURE_BTN, new UIStaticEvent.EventHandler(Notice.OnCloseBtnClicked) },
    };
}
