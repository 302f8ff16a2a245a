/*
 * Holds shared path strings for the three UI roots under "/ALL_UI": the main UIRoot, TopUIRoot and
 * NoticeUIRoot, each with a camera and a stretch panel.
 */
using UnityEngine;

public class UIHierarchy : MonoBehaviour
{
    public const string ALL_UI_ROOT = "/ALL_UI";

    public const string SEP = "/";
    /// <summary>
    /// Must stay equal to the length of SEP.
    /// </summary>
    public const int SEP_LEN = 1;
    public const string PATH_ROOT = "/ALL_UI/UIRoot";
    /// <summary>
    /// This is the same string the panel path classes use as their root.
    /// </summary>
    public const string PATH_STRETCH_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel";
    public const string PATH_ROOT_PANEL = "/ALL_UI/UIRoot/Camera/Stretch";
    public const string PATH_UICAMERA = "/ALL_UI/UIRoot/Camera";


    public const string PATH_TOP_ROOT = "/ALL_UI/TopUIRoot";
    public const string PATH_TOP_CAMERA = "/ALL_UI/TopUIRoot/Camera";
    public const string PATH_TOP_STRETCH_PANEL = "/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel";

    public const string PATH_NOTICE_UICAMERA = "/ALL_UI/NoticeUIRoot/Camera";
    public const string PATH_NOTICE_STRETCH_PANEL = "/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel";
    
    public const string DESTROYED_NAME = "__DESTROYED__";   // name of UIPanel objects that were destroyed
}
