/*
 * Defines the scene-hierarchy paths for the alliance screens as compile-time string constants.
 * Each path appends a child object's name to its parent's path, starting from
 * UIPath.PATH_STRETCHPANEL, so changing a NAME constant or a parent path moves every path beneath
 * it. Three top-level panels are covered: the creation-and-list panel, the event panel, and the
 * main panel, whose MidPart hosts the list, create, info, member, request and check-in views.
 * Separate relative prefab paths name the assets, and clickEventTable ties the three close
 * buttons' full paths to static AllianceCtrl handlers.
 */
using System.Collections;

/// <summary>
/// Holds only constants and one static table, with no instance state.
/// </summary>
public class UIAlliance
{
    // Alliance Creation And List UI Prefab
    public const string NAME_ALLIANCE_MAIN_PANEL = "AllianceMainPanel";
    /// <summary>
    /// Most sub-views further down hang under this MidPart, so PATH_ALLIANCE_MAIN_PANEL_MID_PART is
    /// the common prefix for most paths in the class.
    /// </summary>
    public const string PATH_ALLIANCE_MAIN_PANEL = UIPath.PATH_STRETCHPANEL + "/" + NAME_ALLIANCE_MAIN_PANEL;
    public const string PATH_ALLIANCE_MAIN_PANEL_MID_PART = PATH_ALLIANCE_MAIN_PANEL + "/MidPart";

    //Creation And List
    public const string NAME_ALLIANCE_CREATION_LIST = "AllianceCreationAndList";
    /// <summary>
    /// This top-level panel sits beside AllianceMainPanel. Only its LeftPart, MidPart, RightPart,
    /// list button and close button build on this prefix, while the list, create and info views use
    /// the main panel's MidPart despite their CREATION_LIST names.
    /// </summary>
    public const string PATH_ALLIANCE_CREATION_LIST = UIPath.PATH_STRETCHPANEL + "/" + NAME_ALLIANCE_CREATION_LIST;

    public const string NAME_ALLIANCE_CREATION_LIST_LEFT_PART = "LeftPart";
    public const string PATH_ALLIANCE_CREATION_LIST_LEFT_PART = PATH_ALLIANCE_CREATION_LIST + "/" + NAME_ALLIANCE_CREATION_LIST_LEFT_PART;

    public const string NAME_LIST_BTN = "ListBtn";
    /// <summary>
    /// The leaf "ListBtn" is shared with NAME_ALLIANCE_CREATION_LIST_INFOS_LIST_BTN and
    /// NAME_ALLIANCE_MAIN_PANEL_LIST_BTN, so only the parent path tells these buttons apart and
    /// lookups need the full PATH constant.
    /// </summary>
    public const string PATH_ALLIANCE_CREATION_LIST_LIST_BTN = PATH_ALLIANCE_CREATION_LIST_LEFT_PART + "/" + NAME_LIST_BTN;

    public const string NAME_ALLIANCE_CREATION_LIST_MID_PART = "MidPart";
    public const string PATH_ALLIANCE_CREATION_LIST_MID_PART = PATH_ALLIANCE_CREATION_LIST + "/" + NAME_ALLIANCE_CREATION_LIST_MID_PART;

    public const string NAME_ALLIANCE_CREATION_LIST_RIGHT_PART = "RightPart";
    public const string PATH_ALLIANCE_CREATION_LIST_RIGHT_PART = PATH_ALLIANCE_CREATION_LIST + "/" + NAME_ALLIANCE_CREATION_LIST_RIGHT_PART;

    public const string NAME_ALLIANCE_CREATION_LIST_CLOSE_BTN = "CloseBtn";
    /// <summary>
    /// Resolves to UIPath.PATH_STRETCHPANEL + "/AllianceCreationAndList/RightPart/CloseBtn", the
    /// first key in clickEventTable.
    /// </summary>
    public const string PATH_ALLIANCE_CREATION_LIST_CLOSE_BTN = PATH_ALLIANCE_CREATION_LIST_RIGHT_PART + "/" + NAME_ALLIANCE_CREATION_LIST_CLOSE_BTN;

    //alliance list
    public const string NAME_ALLIANCE_CREATION_LIST_ALLIANCELIST = "Alliance List";
    /// <summary>
    /// Resolves to PATH_ALLIANCE_MAIN_PANEL_MID_PART + "/Alliance List", not to a child of
    /// PATH_ALLIANCE_CREATION_LIST. The space in the name is part of the segment, which must equal
    /// the object name exactly.
    /// </summary>
    public const string PATH_ALLIANCE_CREATION_LIST_ALLIANCELIST = PATH_ALLIANCE_MAIN_PANEL_MID_PART + "/" + NAME_ALLIANCE_CREATION_LIST_ALLIANCELIST;

    //alliance create
    public const string NAME_ALLIANCE_CREATION_LIST_CREATEALLIANCE = "Create Alliance";
    public const string PATH_ALLIANCE_CREATION_LIST_CREATEALLIANCE = PATH_ALLIANCE_MAIN_PANEL_MID_PART + "/" + NAME_ALLIANCE_CREATION_LIST_CREATEALLIANCE;

    public const string NAME_ALLIANCE_CREATION_LIST_ALLIANCEINFO = "Alliance List Info";
    public const string PATH_ALLIANCE_CREATION_LIST_ALLIANCEINFO = PATH_ALLIANCE_MAIN_PANEL_MID_PART + "/" + NAME_ALLIANCE_CREATION_LIST_ALLIANCEINFO;

    public const string NAME_ALLIANCE_CREATION_LIST_INPUTS = "Inputs";
    /// <summary>
    /// The create view's input fields sit under Inputs, while its reset and create buttons hang
    /// directly under the create view.
    /// </summary>
    public const string PATH_ALLIANCE_CREATION_LIST_INPUTS = PATH_ALLIANCE_CREATION_LIST_CREATEALLIANCE + "/" + NAME_ALLIANCE_CREATION_LIST_INPUTS;

    public const string NAME_ALLIANCE_CREATION_LIST_NAME = "Name";
    public const string PATH_ALLIANCE_CREATION_LIST_NAME = PATH_ALLIANCE_CREATION_LIST_INPUTS + "/" + NAME_ALLIANCE_CREATION_LIST_NAME;

    public const string NAME_ALLIANCE_CREATION_LIST_ANNOUNCEMENT = "Announcement";
    public const string PATH_ALLIANCE_CREATION_LIST_ANNOUNCEMENT = PATH_ALLIANCE_CREATION_LIST_INPUTS + "/" + NAME_ALLIANCE_CREATION_LIST_ANNOUNCEMENT;

    public const string NAME_ALLIANCE_CREATION_LIST_LIMITATION = "Limitation";
    public const string PATH_ALLIANCE_CREATION_LIST_LIMITATION = PATH_ALLIANCE_CREATION_LIST_INPUTS + "/" + NAME_ALLIANCE_CREATION_LIST_LIMITATION;

    public const string NAME_ALLIANCE_CREATION_LIST_JUNGONGLIMIT = "JungongLimit";
    public const string PATH_ALLIANCE_CREATION_LIST_JUNGONGLIMIT = PATH_ALLIANCE_CREATION_LIST_INPUTS + "/" + NAME_ALLIANCE_CREATION_LIST_JUNGONGLIMIT;

    public const string NAME_ALLIANCE_CREATION_LIST_RESET_BTN = "ResetBtn";
    public const string PATH_ALLIANCE_CREATION_LIST_RESET_BTN = PATH_ALLIANCE_CREATION_LIST_CREATEALLIANCE + "/" + NAME_ALLIANCE_CREATION_LIST_RESET_BTN;

    public const string NAME_ALLIANCE_CREATION_LIST_CREATE_BTN = "CreateBtn";
    public const string PATH_ALLIANCE_CREATION_LIST_CREATE_BTN = PATH_ALLIANCE_CREATION_LIST_CREATEALLIANCE + "/" + NAME_ALLIANCE_CREATION_LIST_CREATE_BTN;


    public const string NAME_ALLIANCE_CREATION_LIST_LIST = "List";
    /// <summary>
    /// Both DraggableCam and Loading are children of this List container.
    /// </summary>
    public const string PATH_ALLIANCE_CREATION_LIST_LIST = PATH_ALLIANCE_CREATION_LIST_ALLIANCELIST + "/" + NAME_ALLIANCE_CREATION_LIST_LIST;
    
    public const string NAME_ALLIANCE_CREATION_LIST_DRAGGABLECAM = "DraggableCam";
    public const string PATH_ALLIANCE_CREATION_LIST_DRAGGABLECAM = PATH_ALLIANCE_CREATION_LIST_LIST + "/" + NAME_ALLIANCE_CREATION_LIST_DRAGGABLECAM;

    public const string NAME_ALLIANCE_CREATION_LIST_LOADING = "Loading";
    public const string PATH_ALLIANCE_CREATION_LIST_LOADING = PATH_ALLIANCE_CREATION_LIST_LIST + "/" + NAME_ALLIANCE_CREATION_LIST_LOADING;

    public const string NAME_ALLIANCE_CREATION_LIST_SEARCH_INPUT = "Search";
    public const string PATH_ALLIANCE_CREATION_LIST_SEARCH_INPUT = PATH_ALLIANCE_CREATION_LIST_ALLIANCELIST + "/" + NAME_ALLIANCE_CREATION_LIST_SEARCH_INPUT;

    public const string NAME_ALLIANCE_CREATION_LIST_SEARCH_INPUT_NAME = "Search Name";
    public const string PATH_ALLIANCE_CREATION_LIST_SEARCH_INPUT_NAME = PATH_ALLIANCE_CREATION_LIST_SEARCH_INPUT + "/" + NAME_ALLIANCE_CREATION_LIST_SEARCH_INPUT_NAME;

    public const string NAME_ALLIANCE_CREATION_LIST_SEARCH_INPUT_BTN = "SearchBtn";
    /// <summary>
    /// The search button is a child of the "Search Name" input, not of Search, giving
    /// PATH_ALLIANCE_MAIN_PANEL_MID_PART + "/Alliance List/Search/Search Name/SearchBtn".
    /// </summary>
    public const string PATH_ALLIANCE_CREATION_LIST_SEARCH_INPUT_BTN = PATH_ALLIANCE_CREATION_LIST_SEARCH_INPUT_NAME + "/" + NAME_ALLIANCE_CREATION_LIST_SEARCH_INPUT_BTN;

    public const string NAME_ALLIANCE_CREATION_LIST_REFRESH_BTN = "RefreshBtn";
    public const string PATH_ALLIANCE_CREATION_LIST_REFRESH_BTN = PATH_ALLIANCE_CREATION_LIST_ALLIANCELIST + "/" + NAME_ALLIANCE_CREATION_LIST_REFRESH_BTN;

    public const string NAME_CREATION_BTN = "CreationBtn";
    /// <summary>
    /// The creation button lives inside the list view next to RefreshBtn.
    /// </summary>
    public const string PATH_ALLIANCE_CREATION_LIST_CREATION_BTN = PATH_ALLIANCE_CREATION_LIST_ALLIANCELIST + "/" + NAME_CREATION_BTN;
    

    public const string NAME_ALLIANCE_CREATION_LIST_INFOS = "Infos";
    /// <summary>
    /// Info fields hang under "Alliance List Info/Infos". Announcement, Limitation, JungongLimit
    /// and Name repeat leaf names from the create view's Inputs, so only the parent separates
    /// .../Infos/Name from .../Create Alliance/Inputs/Name.
    /// </summary>
    public const string PATH_ALLIANCE_CREATION_LIST_INFOS = PATH_ALLIANCE_CREATION_LIST_ALLIANCEINFO + "/" + NAME_ALLIANCE_CREATION_LIST_INFOS;

    public const string NAME_ALLIANCE_CREATION_LIST_INFOS_ANNOUNCE = "Announcement";
    public const string PATH_ALLIANCE_CREATION_LIST_INFOS_ANNOUNCE = PATH_ALLIANCE_CREATION_LIST_INFOS + "/" + NAME_ALLIANCE_CREATION_LIST_INFOS_ANNOUNCE;

    public const string NAME_ALLIANCE_CREATION_LIST_INFOS_EXP = "Exp";
    public const string PATH_ALLIANCE_CREATION_LIST_INFOS_EXP = PATH_ALLIANCE_CREATION_LIST_INFOS + "/" + NAME_ALLIANCE_CREATION_LIST_INFOS_EXP;

    public const string NAME_ALLIANCE_CREATION_LIST_INFOS_LIMItATION = "Limitation";
    public const string PATH_ALLIANCE_CREATION_LIST_INFOS_LIMItATION = PATH_ALLIANCE_CREATION_LIST_INFOS + "/" + NAME_ALLIANCE_CREATION_LIST_INFOS_LIMItATION;

    public const string NAME_ALLIANCE_CREATION_LIST_INFOS_JUNGONGLIMIT = "JungongLimit";
    public const string PATH_ALLIANCE_CREATION_LIST_INFOS_JUNGONGLIMIT = PATH_ALLIANCE_CREATION_LIST_INFOS + "/" + NAME_ALLIANCE_CREATION_LIST_INFOS_JUNGONGLIMIT;

    public const string NAME_ALLIANCE_CREATION_LIST_INFOS_MEMBERS = "Members";
    public const string PATH_ALLIANCE_CREATION_LIST_INFOS_MEMBERS = PATH_ALLIANCE_CREATION_LIST_INFOS + "/" + NAME_ALLIANCE_CREATION_LIST_INFOS_MEMBERS;

    public const string NAME_ALLIANCE_CREATION_LIST_INFOS_NAME = "Name";
    public const string PATH_ALLIANCE_CREATION_LIST_INFOS_NAME = PATH_ALLIANCE_CREATION_LIST_INFOS + "/" + NAME_ALLIANCE_CREATION_LIST_INFOS_NAME;

    public const string NAME_ALLIANCE_CREATION_LIST_INFOS_APPLY_BTN = "ApplyBtn";
    public const string PATH_ALLIANCE_CREATION_LIST_INFOS_APPLY_BTN = PATH_ALLIANCE_CREATION_LIST_INFOS + "/" + NAME_ALLIANCE_CREATION_LIST_INFOS_APPLY_BTN;

    public const string NAME_ALLIANCE_CREATION_LIST_INFOS_LIST_BTN = "ListBtn";
    public const string PATH_ALLIANCE_CREATION_LIST_INFOS_LIST_BTN = PATH_ALLIANCE_CREATION_LIST_INFOS + "/" + NAME_ALLIANCE_CREATION_LIST_INFOS_LIST_BTN;


    /// <summary>
    /// These five views are siblings of the list, create and info views, all under the main panel's
    /// MidPart.
    /// </summary>
    public const string NAME_ALLIANCE_MAIN_PANEL_ALLIANCE_INFO = "Alliance Info";
    public const string PATH_ALLIANCE_MAIN_PANEL_ALLIANCE_INFO = PATH_ALLIANCE_MAIN_PANEL_MID_PART + "/" + NAME_ALLIANCE_MAIN_PANEL_ALLIANCE_INFO;

    public const string NAME_ALLIANCE_MAIN_PANEL_MEMBER_LIST = "Member List";
    public const string PATH_ALLIANCE_MAIN_PANEL_MEMBER_LIST = PATH_ALLIANCE_MAIN_PANEL_MID_PART + "/" + NAME_ALLIANCE_MAIN_PANEL_MEMBER_LIST;

    public const string NAME_ALLIANCE_MAIN_PANEL_REQUEST_LIST = "Request List";
    public const string PATH_ALLIANCE_MAIN_PANEL_REQUEST_LIST = PATH_ALLIANCE_MAIN_PANEL_MID_PART + "/" + NAME_ALLIANCE_MAIN_PANEL_REQUEST_LIST;

    public const string NAME_ALLIANCE_MAIN_PANEL_UPDATE_ALLIANCE = "Update Alliance";
    public const string PATH_ALLIANCE_MAIN_PANEL_UPDATE_ALLIANCE = PATH_ALLIANCE_MAIN_PANEL_MID_PART + "/" + NAME_ALLIANCE_MAIN_PANEL_UPDATE_ALLIANCE;

    public const string NAME_ALLIANCE_MAIN_PANEL_APPLY_PRESIDENT = "Apply President";
    public const string PATH_ALLIANCE_MAIN_PANEL_APPLY_PRESIDENT = PATH_ALLIANCE_MAIN_PANEL_MID_PART + "/" + NAME_ALLIANCE_MAIN_PANEL_APPLY_PRESIDENT;

    public const string NAME_ALLIANCE_MAIN_PANEL_APPLY_PRESIDENT_BTN = "ApplyBtn";
    /// <summary>
    /// "ApplyBtn" is also the leaf of PATH_ALLIANCE_CREATION_LIST_INFOS_APPLY_BTN, and the two are
    /// distinguished only by their parents.
    /// </summary>
    public const string PATH_ALLIANCE_MAIN_PANEL_APPLY_PRESIDENT_BTN = PATH_ALLIANCE_MAIN_PANEL_APPLY_PRESIDENT + "/" + NAME_ALLIANCE_MAIN_PANEL_APPLY_PRESIDENT_BTN;

    public const string NAME_ALLIANCE_MAIN_PANEL_APPLY_PRESIDENT_BACK_BTN = "BackBtn";
    public const string PATH_ALLIANCE_MAIN_PANEL_APPLY_PRESIDENT_BACK_BTN = PATH_ALLIANCE_MAIN_PANEL_APPLY_PRESIDENT + "/" + NAME_ALLIANCE_MAIN_PANEL_APPLY_PRESIDENT_BACK_BTN;

    /// <summary>
    /// This path is built with an inline "/LeftPart" segment rather than a NAME constant. The
    /// dismiss, event, info, list and request buttons all extend it.
    /// </summary>
    public const string PATH_ALLIANCE_MAIN_PANEL_LEFT_PART = PATH_ALLIANCE_MAIN_PANEL + "/LeftPart";

    public const string NAME_ALLIANCE_MAIN_PANEL_DISMISS_BTN = "DismissBtn";
    public const string PATH_ALLIANCE_MAIN_PANEL_DISMISS_BTN = PATH_ALLIANCE_MAIN_PANEL_LEFT_PART + "/" + NAME_ALLIANCE_MAIN_PANEL_DISMISS_BTN;

    public const string NAME_ALLIANCE_MAIN_PANEL_EVENT_BTN = "EventBtn";
    public const string PATH_ALLIANCE_MAIN_PANEL_EVENT_BTN = PATH_ALLIANCE_MAIN_PANEL_LEFT_PART + "/" + NAME_ALLIANCE_MAIN_PANEL_EVENT_BTN;

    public const string NAME_ALLIANCE_MAIN_PANEL_INFO_BTN = "InfoBtn";
    public const string PATH_ALLIANCE_MAIN_PANEL_INFO_BTN = PATH_ALLIANCE_MAIN_PANEL_LEFT_PART + "/" + NAME_ALLIANCE_MAIN_PANEL_INFO_BTN;

    public const string NAME_ALLIANCE_MAIN_PANEL_LIST_BTN = "ListBtn";
    public const string PATH_ALLIANCE_MAIN_PANEL_LIST_BTN = PATH_ALLIANCE_MAIN_PANEL_LEFT_PART + "/" + NAME_ALLIANCE_MAIN_PANEL_LIST_BTN;

    public const string NAME_ALLIANCE_MAIN_PANEL_REQUEST_BTN = "RequestBtn";
    public const string PATH_ALLIANCE_MAIN_PANEL_REQUEST_BTN = PATH_ALLIANCE_MAIN_PANEL_LEFT_PART + "/" + NAME_ALLIANCE_MAIN_PANEL_REQUEST_BTN;

    public const string PATH_ALLIANCE_MAIN_PANEL_RIGHT_PART = PATH_ALLIANCE_MAIN_PANEL + "/RightPart";

    public const string NAME_ALLIANCE_MAIN_PANEL_CLOSE_BTN = "CloseBtn";
    public const string PATH_ALLIANCE_MAIN_PANEL_CLOSE_BTN = PATH_ALLIANCE_MAIN_PANEL_RIGHT_PART + "/" + NAME_ALLIANCE_MAIN_PANEL_CLOSE_BTN;

    //alliacne member

    public const string PATH_ALLIANCE_MAIN_PANEL_MEMBER_LIST_LIST = PATH_ALLIANCE_MAIN_PANEL_MID_PART + "/" + NAME_ALLIANCE_MAIN_PANEL_MEMBER_LIST + "/List";

    /// <summary>
    /// The member list's List container is spelled inline as NAME_ALLIANCE_MAIN_PANEL_MEMBER_LIST +
    /// "/List", and this DraggableCam and the Loading path below extend it.
    /// </summary>
    public const string NAME_ALLIANCE_MAIN_PANEL_MEMBER_LIST_DRAGGABLE_CAM = "DraggableCam";
    public const string PATH_ALLIANCE_MAIN_PANEL_MEMBER_LIST_DRAGGABLE_CAM = PATH_ALLIANCE_MAIN_PANEL_MEMBER_LIST_LIST + "/" + NAME_ALLIANCE_MAIN_PANEL_MEMBER_LIST_DRAGGABLE_CAM;

    public const string PATH_ALLIANCE_MAIN_PANEL_MEMBER_LIST_LOADING = PATH_ALLIANCE_MAIN_PANEL_MEMBER_LIST_LIST + "/Loading";

    //alliance request
    public const string PATH_ALLIANCE_MAIN_PANEL_REQUEST_LIST_LIST = PATH_ALLIANCE_MAIN_PANEL_MID_PART + "/" + NAME_ALLIANCE_MAIN_PANEL_REQUEST_LIST + "/List";

    /// <summary>
    /// The request list mirrors the member-list layout, with the same leaf names separated only by
    /// parent.
    /// </summary>
    public const string NAME_ALLIANCE_MAIN_PANEL_REQUEST_LIST_DRAGGABLE_CAM = "DraggableCam";
    public const string PATH_ALLIANCE_MAIN_PANEL_REQUEST_LIST_DRAGGABLE_CAM = PATH_ALLIANCE_MAIN_PANEL_REQUEST_LIST_LIST + "/" + NAME_ALLIANCE_MAIN_PANEL_REQUEST_LIST_DRAGGABLE_CAM;

    public const string PATH_ALLIANCE_MAIN_PANEL_REQUEST_LIST_LOADING = PATH_ALLIANCE_MAIN_PANEL_REQUEST_LIST_LIST + "/Loading";

    //Event
    public const string NAME_ALLIANCE_EVENT_PANEL = "AllianceEventPanel";
    /// <summary>
    /// The event panel is a third top-level panel whose three parts are spelled inline. Only
    /// RightPart's CloseBtn has a handler in clickEventTable.
    /// </summary>
    public const string PATH_ALLIANCE_EVENT_PANEL = UIPath.PATH_STRETCHPANEL + "/" + NAME_ALLIANCE_EVENT_PANEL;
    public const string PATH_ALLIANCE_EVENT_PANEL_LEFT_PART = PATH_ALLIANCE_EVENT_PANEL + "/LeftPart";
    public const string PATH_ALLIANCE_EVENT_PANEL_MID_PART = PATH_ALLIANCE_EVENT_PANEL + "/MidPart";
    public const string PATH_ALLIANCE_EVENT_PANEL_RIGHT_PART = PATH_ALLIANCE_EVENT_PANEL + "/RightPart";
    public const string PATH_ALLIANCE_EVENT_PANEL_CLOSE_BTN = PATH_ALLIANCE_EVENT_PANEL_RIGHT_PART + "/CloseBtn";

    //CheckIn
    public const string NAME_ALLIANCE_CHECK_IN_PANEL = "Checkin Panel";
    /// <summary>
    /// The check-in paths are full literal strings rather than compositions of the constants above,
    /// so they do not follow changes to UIPath.PATH_STRETCHPANEL or the main panel names.
    /// </summary>
    public const string PATH_ALLIANCE_CHECK_IN_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Checkin Panel";

    public const string NAME_ALLIANCE_CHECK_IN_LIST = "Checkedin List";
    public const string PATH_ALLIANCE_CHECK_IN_LIST = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Checkin Panel/Checkedin List";

    public const string Name_ALLIANCE_CHECK_IN_BACKTOMAINPANEL = "BackToInfo";
    /// <summary>
    /// Despite the CHECK_IN prefix, this BackToInfo button sits under AllianceEventPanel/RightPart,
    /// not under the check-in panel.
    /// </summary>
    public const string PATH_ALLIANCE_CHECK_IN_BACKTOMAINPANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceEventPanel/RightPart/BackToInfo";

    public const string PATH_ALLIANCE_CHECK_IN_LIST_LIST = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Checkin Panel/Checkedin List/List";

    //prefabe path
    public const string ALLIANCE_CREATION_LIST_PREFABE_PATH = "UI/Alliance/AllianceList";
    /// <summary>
    /// Prefab paths are relative asset paths, separate from the scene paths. The creation-and-list
    /// prefab is "AllianceList" while its scene object is "AllianceCreationAndList", so neither
    /// name can be derived from the other.
    /// </summary>
    public const string ALLIANCE_MAIN_PANEL_PREFABE_PATH = "UI/Alliance/AllianceMainPanel";
    public const string ALLIANCE_EVENT_PANEL_PREFABE_PATH = "UI/Alliance/AllianceEventPanel";
    public const string ALLIANCE_ITEM_PREFABE_PATH = "UI/Alliance/AllianceItem";
    public const string ALLIANCE_MEMBER_ITEM_PREFABE_PATH = "UI/Alliance/AllianceMemberItem";
    public const string ALLIANCE_REQUEST_ITEM_PREFABE_PATH = "UI/Alliance/AllianceRequestItem";
    public const string ALLIANCE_CHECKITEM_ITEM_PREFABE_PATH = "UI/Alliance/AllianceCheckinItem";

    /// <summary>
    /// Keys are full scene paths, and values are UIStaticEvent.EventHandler delegates over static
    /// AllianceCtrl methods. The initializer calls Hashtable.Add, which throws on a duplicate key,
    /// so an entry repeating an existing path fails when UIAlliance is initialized.
    /// </summary>
    public static Hashtable clickEventTable = new Hashtable()
	{
        { PATH_ALLIANCE_CREATION_LIST_CLOSE_BTN, new UIStaticEvent.EventHandler(AllianceCtrl.CloseCreationAndList) },
        { PATH_ALLIANCE_MAIN_PANEL_CLOSE_BTN, new UIStaticEvent.EventHandler(AllianceCtrl.CloseMainPanel) },
        { PATH_ALLIANCE_EVENT_PANEL_CLOSE_BTN, new UIStaticEvent.EventHandler(AllianceCtrl.CLoseEventPanel) }
    };
}
