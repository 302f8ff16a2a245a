/*
 * Names the loading panel and its children on the top UI root: progress, circle and line sections,
 * each with an Info label, plus the progress bar, version, tip and title. Unlike the other path
 * classes, each path is written as a full literal, so renaming the panel or a section means
 * editing every string beneath it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILoading : MonoBehaviour
{
    public const string NAME_LOADING_PANEL = "LoadingPanel";
    public const string PATH_LOADING_PANEL = "/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel";

    public const string NAME_LOADING_PROGRESS = "Progress";
    public const string PATH_LOADING_PROGRESS = "/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel/Progress";

    public const string NAME_LOADING_CIRCLE = "Circle";
    public const string PATH_LOADING_CIRCLE = "/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel/Circle";

    public const string NAME_LOADING_LINE = "Line";
    public const string PATH_LOADING_LINE = "/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel/Line";

    /// <summary>
    /// The bar and version sit one level deeper, inside Progress rather than directly under
    /// LoadingPanel.
    /// </summary>
    public const string NAME_LOADING_PROGRESS_BAR = "ProgressBar";
    public const string PATH_LOADING_PROGRESS_BAR = "/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel/Progress/ProgressBar";

    public const string NAME_LOADING_PROGRESS_VERSION = "Version";
    public const string PATH_LOADING_PROGRESS_VERSION = "/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel/Progress/Version";

    /// <summary>
    /// Three children share the name Info; only the Circle, Line or Progress parent in the full
    /// path tells them apart.
    /// </summary>
    public const string NAME_LOADING_CIRCLE_INFO = "Info";
    public const string PATH_LOADING_CIRCLE_INFO = "/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel/Circle/Info";

    public const string NAME_LOADING_LINE_INFO = "Info";
    public const string PATH_LOADING_LINE_INFO = "/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel/Line/Info";

    public const string NAME_LOADING_PROGRESS_INFO = "Info";
    public const string PATH_LOADING_PROGRESS_INFO = "/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel/Progress/Info";

    public const string NAME_LOADING_TIP = "Tip";
    public const string PATH_LOADING_TIP = "/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel/Tip";

    public const string NAME_LOADING_TITLE = "Title";
    public const string PATH_LOADING_TITLE = "/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel/Title";
}
