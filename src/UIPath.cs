/// <summary>
/// Scene paths of the UI roots shared by the screens.
/// </summary>
public class UIPath
{
    public const string PATH_STRETCHPANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel";
    public const string PATH_STRETCH_PANEL = PATH_STRETCHPANEL;
    public const string BuildingMenu = UIBuilding.PATH_BUILDING_MENU;
}
