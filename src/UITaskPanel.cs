/*
 * Lists the names and full scene paths of the task panel's parts: the left button column, the
 * middle main-task and achievement areas, and the right close button. Each path is the panel path
 * followed by the child names. The click table maps three button paths to TaskPanel handlers: the
 * main task button to OnDailyBtnClicked, the achievement button to OnAchieveBtnClicked and the
 * close button to OnCloseBtnClicked. The other paths are only constants.
 */
using Sword;
using System.Collections;

public class UITaskPanel
{
    public const string NAME_TASK_PANEL = "TaskPanel";
    public const string PATH_TASK_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TaskPanel";
    public const string NAME_TASK_LEFT_PART = "LeftPart";
    public const string PATH_TASK_LEFT_PART = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TaskPanel/LeftPart";
    public const string NAME_TASK_ACHIEVE_BTN = "AchievementBtn";
    public const string PATH_TASK_ACHIEVE_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TaskPanel/LeftPart/AchievementBtn";
    public const string NAME_TASK_MAIN_BTN = "MainTaskBtn";
    public const string PATH_TASK_MAIN_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TaskPanel/LeftPart/MainTaskBtn";
    public const string NAME_TASK_MID_PART = "MidPart";
    public const string PATH_TASK_MID_PART = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TaskPanel/MidPart";
    public const string NAME_TASK_MAIN_TASK = "MainTask";
    public const string PATH_TASK_MAIN_TASK = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TaskPanel/MidPart/MainTask";
    public const string NAME_TASK_ACHIEVEMENT_TASK = "Achievement";
    public const string PATH_TASK_ACHIEVEMENT_TASK = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TaskPanel/MidPart/Achievement";
    /// <summary>
    /// The scroll parent and scroll camera have full paths but no separate name constants.
    /// </summary>
    public const string PATH_TASK_ACHIEVEMENT_PARENT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TaskPanel/MidPart/Achievement/ScrollParent";
    public const string PATH_TASK_ACHIEVEMENT_CAMERA = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TaskPanel/MidPart/Achievement/ScrollCamera";
    public const string NAME_TASK_RIGHT_PART = "RightPart";
    public const string PATH_TASK_RIGHT_PART = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TaskPanel/RightPart";
    public const string NAME_TASK_CLOSE_BTN = "CloseBtn";
    public const string PATH_TASK_CLOSE_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TaskPanel/RightPart/CloseBtn";


    /// <summary>
    /// Only these three button paths get handlers; the panel, part and area paths have none here.
    /// </summary>
    public static Hashtable clickEventTable = new Hashtable {
        { PATH_TASK_MAIN_BTN, new UIStaticEvent.EventHandler(TaskPanel.OnDailyBtnClicked)},
        { PATH_TASK_ACHIEVE_BTN, new UIStaticEvent.EventHandler(TaskPanel.OnAchieveBtnClicked)},
        { PATH_TASK_CLOSE_BTN, new UIStaticEvent.EventHandler(TaskPanel.OnCloseBtnClicked)},
    };
}
