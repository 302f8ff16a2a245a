/// <summary>
/// Collects the constants of the space map screen: prefab resource paths, the scene paths and
/// object names its panels are placed under, and the limits for transmit points, collection timing
/// and viewport scrolling. Each PATH_ value is its parent path joined with the matching NAME_, so a
/// renamed object needs both constants changed.
/// </summary>
public class SpaceConsts
{
	public const string SPACE_PANEL_PREFAB = "UI/Space/SpacePanel";
	public const string SEARCH_PANEL_PREFAB = "UI/Space/SearchStar";
	public const string OCCUPYED_PANEL_PREFAB = "UI/Space/Occupyed";
	public const string COLLECT_BUTTON_PREFAB = "UI/Space/CollectButton";

	public const string PATH_SPACE_ENTRY_PARENT = "/StaticShow";
	public const string NAME_SPACE_ENTRY = "SpaceEntry";
	public const string PATH_SPACE_ENTRY = "/StaticShow/SpaceEntry";

	/// <summary>
	/// SpacePanel.Open creates the panel under PATH_SPACE_PANEL_PARENT with the name
	/// NAME_SPACE_PANEL. That gives the object at PATH_SPACE_PANEL, which SpaceOccupy uses as the
	/// popup parent.
	/// </summary>
	public const string PATH_SPACE_PANEL_PARENT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel";
	public const string NAME_SPACE_PANEL = "SpacePanel";
	public const string PATH_SPACE_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SpacePanel";

	public const string NAME_SPACE_RETURN = "Return";
	public const string PATH_SPACE_RETURN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SpacePanel/Return";

	public const string NAME_SPACE_CLOSE = "Close";
	public const string PATH_SPACE_CLOSE = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SpacePanel/Close";

	public const string NAME_SPACE_SEARCH = "Search";
	public const string PATH_SPACE_SEARCH = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SpacePanel/Search";

	public const string NAME_SPACE_OCCUPY = "Occupy";
	public const string PATH_SPACE_OCCUPY = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SpacePanel/Occupy";

	public const string NAME_SPACE_BUY_POINT = "BuyPoint";
	public const string PATH_SPACE_BUY_POINT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SpacePanel/BuyPoint";

	public const string NAME_SPACE_HELP = "Help";
	public const string PATH_SPACE_HELP = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SpacePanel/Help";

	public const string NAME_STAR_PARENT = "Stars";
    /// <summary>
    /// GenerateStars places star objects under this path, so it must be the same object that
    /// SpacePanel finds as its child "Stars".
    /// </summary>
    public const string PATH_STAR_PARENT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SpacePanel/Stars";

    public const string NAME_SEARCH_PANEL = "SearchPanel";
    public const string PATH_SEARCH_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SpacePanel/SearchPanel";

    public const string NAME_OCCUPYED_PANEL = "OccuedPanel";
    public const string PATH_OCCUPYED_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/SpacePanel/OccuedPanel";

    /// <summary>
    /// Cap on transmit points in the buy dialog, and also the gold price of one point in
    /// OnConfirmBuyPoint: buying 3 costs 30.
    /// </summary>
    public const int MAX_TRANSMIT_POINT = 10;

    public const int SPACE_CENTER_X = 25;
    public const int SPACE_CENTER_Y = 25;

    public const int MAX_OCCUPY = 1;
    /// <summary>
    /// Minimum gap between a star's last collection time and the server time before its collect
    /// button shows.
    /// </summary>
    public const int COLLECT_INTERVAL = 3600;


    public const int VIEWPORT_WIDTH = 960;
    public const int VIEWPORT_HEIGHT = 360;
	public const int SPACE_SIZE = 900;
	public const int HALF_VIEWPORT_WIDTH = 480;
    public const int HALF_VIEWPORT_HEIGHT = 180;
	/// <summary>
	/// The view center is clamped to SPACE_SIZE minus half the viewport on each side, so x stays
	/// within -420..420 and y within -720..720.
	/// </summary>
	public const int MIN_VIEWPORT_X = -(900 - 480);
	public const int MAX_VIEWPORT_X = (900 - 480);
	public const int MIN_VIEWPORT_Y = -(900 - 180);
	public const int MAX_VIEWPORT_Y = (900 - 180);
}
