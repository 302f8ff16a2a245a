/*
 * Defines the scene path of each part of the alert dialog under the top UI root, building every
 * path by appending a child name to its parent's path. The static constructor maps the cancel and
 * confirm button paths to the AlertDialog click handlers in clickEventTable. Both button labels
 * are named "Label" but get different paths through their parent buttons.
 */
using System.Collections;
using DG.Tweening;
//弹出框
public class UIAlertDialog
{
    //弹出框路径
    public const string PATH_ALERT_STRETCH_PANEL = "/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel";
    public const string PATH_ALERT_ROOT = "/ALL_UI/TopUIRoot";
    public const string NAME_ALERTDIALOG_PANEL = "AlertDialog";
    public const string PATH_ALERTDIALOG_PANEL = PATH_ALERT_STRETCH_PANEL + "/" + NAME_ALERTDIALOG_PANEL;
    public const string NAME_ALERTDIALOG_MAIN = "Main";
    public const string PATH_ALERTDIALOG_MAIN = PATH_ALERTDIALOG_PANEL + "/" + NAME_ALERTDIALOG_MAIN;
    public const string NAME_ALERTDIALOG_CONTENT = "Content";
    public const string PATH_ALERTDIALOG_CONTENT = PATH_ALERTDIALOG_MAIN + "/" + NAME_ALERTDIALOG_CONTENT;
    public const string NAME_ALERT_SPRITE = "Sprite";
    public const string PATH_ALERT_SPRITE = PATH_ALERTDIALOG_MAIN + "/" + NAME_ALERT_SPRITE;

    //警示框提示按钮
    public const string NAME_ALERT_CANCEL_BUTTON = "BtCancel";
    public const string PATH_ALERT_CANCEL_BUTTON = PATH_ALERTDIALOG_CONTENT + "/" + NAME_ALERT_CANCEL_BUTTON;
    public const string NAME_ALERT_SURE_BUTTON = "BtSure";
    public const string PATH_ALERT_SURE_BUTTON = PATH_ALERTDIALOG_CONTENT + "/" + NAME_ALERT_SURE_BUTTON;
    
    public const string NAME_CANCEL_LABEL = "Label";
    public const string PATH_CANCEL_LABEL = PATH_ALERT_CANCEL_BUTTON + "/" + NAME_CANCEL_LABEL;
    public const string NAME_SURE_LABEL = "Label";
    public const string PATH_SURE_LABEL = PATH_ALERT_SURE_BUTTON + "/" + NAME_SURE_LABEL;
    
    //文字提示框
    public const string NAME_ALERTDIALOG_MSG = "Msg";
    public const string PATH_ALERTDIALOG_MSG = PATH_ALERTDIALOG_CONTENT + "/" + NAME_ALERTDIALOG_MSG;
    public const string NAME_ALERTDIALOG_TITLE = "Title";
    public const string PATH_ALERTDIALOG_TITLE = PATH_ALERTDIALOG_CONTENT + "/" + NAME_ALERTDIALOG_TITLE;
    
    /// <summary>
    /// Keyed by full object path. Hashtable.Add throws on a duplicate key, so each registered path
    /// must be distinct.
    /// </summary>
    public static Hashtable clickEventTable;
    static UIAlertDialog()
    {
        Hashtable eventTable = new Hashtable();
        
        //按钮事件
        eventTable.Add(PATH_ALERT_CANCEL_BUTTON, new UIStaticEvent.EventHandler(AlertDialog.OnCancelBtClick));
        eventTable.Add(PATH_ALERT_SURE_BUTTON, new UIStaticEvent.EventHandler(AlertDialog.OnSureBtClick));
        
        clickEventTable = eventTable;
    }
}
