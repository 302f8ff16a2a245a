/*
 * Holds constants for the newbie guide: a finish-time key, a step limit of 1, and the guide
 * panel's name, hierarchy path and prefab path.
 */
namespace NewbieGuide
{
    public static class NewbieGuideMacro
    {
        public const string KEY_FINISH_TIME = "finishTime";
        public const int MAX_GUIDE_STEP = 1;
        public const string NAME_NEWBIE_GUIDE_PANEL = "NewbieGuide";
        public const string PATH_NEWBIE_GUIDE_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/NewbieGuide";
        public const string NEWBIE_GUIDE_PANEL_PREFAB = "UI/Panels/NewbieGuide/NewbieGuidePanel";
    }
}
