/// <summary>
/// Names the hierarchy paths of the building HUD, building menu, info panel and upgrade panel. Its
/// static constructor binds the button paths to CityBuildingCtrl, BuildingInfoCtrl and
/// BuildingUpgradeCtrl handlers in clickEventTable. Each button path is a panel path plus "/" plus
/// a child name, so renaming a scene object means changing only its NAME_ constant.
/// </summary>
public class UIBuilding {

	// BuildingHud
	public const string NAME_BUILDING_HUD = "BuildingHud";
	/// <summary>
	/// The stretch-panel prefix is written out in each panel path here. For example,
	/// PATH_CREATE_BTN resolves to "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/BuildingHud/Create".
	/// </summary>
	public const string PATH_BUILDING_HUD = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/" + NAME_BUILDING_HUD;

	// 建造确认按钮
	public const string NAME_CREATE_BTN = "Create";
	public const string PATH_CREATE_BTN = PATH_BUILDING_HUD + "/" + NAME_CREATE_BTN;

	// 建造取消按钮
	public const string NAME_CANCEL_BTN = "Cancel";
	public const string PATH_CANCEL_BTN = PATH_BUILDING_HUD + "/" + NAME_CANCEL_BTN;

	// BuildingMenu
	public const string NAME_BUILDING_MENU = "BuildingMenu";
	public const string PATH_BUILDING_MENU = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/" + NAME_BUILDING_MENU;
	public const string NAME_BUILDING_MENU_CONTAINER = "Container";
	public const string NAME_BUILDING_BUTTONS = "BuildingButton";
	
	// BuildingInfoPanel
	public const string NAME_BUILDING_INFO_PANEL = "BuildingInfoPanel";
	public const string PATH_BUILDING_INFO_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/" + NAME_BUILDING_INFO_PANEL;
	/// <summary>
	/// Unlike the PATH_ constants, this relative string does not begin at the "/ALL_UI" root.
	/// </summary>
	public const string BUILDING_INFO_PANEL_PREFABE_PATH = "UI/Panels/BuildingInfoPanel";
	public const string NAME_INFO_CLOSE_BUTTON1 = "CloseBtn1";
	public const string PATH_INFO_CLOSE_BUTTON1 = PATH_BUILDING_INFO_PANEL + "/" + NAME_INFO_CLOSE_BUTTON1;
	public const string NAME_INFO_CLOSE_BUTTON2 = "CloseBtn2";
	public const string PATH_INFO_CLOSE_BUTTON2 = PATH_BUILDING_INFO_PANEL + "/" + NAME_INFO_CLOSE_BUTTON2;

	// BuildingUpgradePanel
	public const string NAME_BUILDING_UPGRADE_PANEL = "BuildingUpgradePanel";
	public const string PATH_BUILDING_UPGRADE_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/" + NAME_BUILDING_UPGRADE_PANEL;
	public const string BUILDING_UPGRADE_PANEL_PREFABE_PATH = "UI/Panels/BuildingUpgradePanel";
	public const string NAME_UPGRADE_CLOSE_BUTTON1 = "CloseBtn1";
	public const string PATH_UPGRADE_CLOSE_BUTTON1 = PATH_BUILDING_UPGRADE_PANEL + "/" + NAME_UPGRADE_CLOSE_BUTTON1;
	public const string NAME_UPGRADE_CLOSE_BUTTON2 = "CloseBtn2";
	public const string PATH_UPGRADE_CLOSE_BUTTON2 = PATH_BUILDING_UPGRADE_PANEL + "/" + NAME_UPGRADE_CLOSE_BUTTON2;
    /// <summary>
    /// The name spans three levels, so the path ends in
    /// ".../BuildingUpgradePanel/InfoValues/Upgrade/UpgradeBtn". The finish button below also ends
    /// in UpgradeBtn and differs only by its FinishNow parent.
    /// </summary>
    public const string NAME_UPGRADE_UPGRADE_BUTTON = "InfoValues/Upgrade/UpgradeBtn";
	public const string PATH_UPGRADE_UPGRADE_BUTTON = PATH_BUILDING_UPGRADE_PANEL + "/" + NAME_UPGRADE_UPGRADE_BUTTON;
	public const string NAME_UPGRADE_FINISH_BUTTON = "InfoValues/FinishNow/UpgradeBtn";
	public const string PATH_UPGRADE_FINISH_BUTTON = PATH_BUILDING_UPGRADE_PANEL + "/" + NAME_UPGRADE_FINISH_BUTTON;


	/// <summary>
	/// Keyed by full path string and valued by UIStaticEvent.EventHandler; it is filled once, when
	/// the class is first used.
	/// </summary>
	public static System.Collections.Hashtable clickEventTable;
	static UIBuilding()
	{
		// Hashtable.Add throws on a duplicate key, so every path must be distinct. The info and
		// upgrade close buttons share the names CloseBtn1 and CloseBtn2 but differ by their panel
		// prefix.
		clickEventTable = new System.Collections.Hashtable();
		clickEventTable.Add (PATH_CREATE_BTN, new UIStaticEvent.EventHandler(CityBuildingCtrl.ConfirmCreateBuilding));
		clickEventTable.Add (PATH_CANCEL_BTN, new UIStaticEvent.EventHandler(CityBuildingCtrl.CancelCreateBuilding));

		clickEventTable.Add(PATH_INFO_CLOSE_BUTTON1, new UIStaticEvent.EventHandler(BuildingInfoCtrl.TouchClose1));
		clickEventTable.Add(PATH_INFO_CLOSE_BUTTON2, new UIStaticEvent.EventHandler(BuildingInfoCtrl.TouchClose2));
		
        clickEventTable.Add(PATH_UPGRADE_CLOSE_BUTTON1, new UIStaticEvent.EventHandler(BuildingUpgradeCtrl.TouchClose1));
        clickEventTable.Add(PATH_UPGRADE_CLOSE_BUTTON2, new UIStaticEvent.EventHandler(BuildingUpgradeCtrl.TouchClose2));
		clickEventTable.Add(PATH_UPGRADE_UPGRADE_BUTTON, new UIStaticEvent.EventHandler(BuildingUpgradeCtrl.TryUpgrade));
		clickEventTable.Add(PATH_UPGRADE_FINISH_BUTTON, new UIStaticEvent.EventHandler(BuildingUpgradeCtrl.TryUpgradeFinish));
	}

}
