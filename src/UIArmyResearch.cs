/*
 * Holds the scene paths inside the army research panel, composed from UIPath.PATH_STRETCHPANEL,
 * together with two prefab paths. A table maps the close, finish and cancel buttons to static
 * ArmyResearchCtrl handlers.
 */
using System.Collections;

public class UIArmyResearch
{
    public const string NAME_ARMY_RESEARCH_PANEL = "ArmyResearchPanel";
    public const string PATH_ARMY_RESEARCH_PANEL = UIPath.PATH_STRETCHPANEL + "/" + NAME_ARMY_RESEARCH_PANEL;

    //CurResearchItem
    public const string NAME_CURREARCHITEM = "CurResearchItem"; 
    public const string PATH_CURREARCHITEM = PATH_ARMY_RESEARCH_PANEL + "/" + NAME_CURREARCHITEM;

    /// <summary>
    /// A NAME constant here can span two segments, so the finish path becomes
    /// PATH_ARMY_RESEARCH_PANEL + "/CurResearchItem/ActionButton/FinishBtn", and cancel follows the
    /// same pattern.
    /// </summary>
    public const string NAME_FINISH_BUTTON = "ActionButton/FinishBtn";
    public const string PATH_FINISH_BUTTON = PATH_CURREARCHITEM + "/" + NAME_FINISH_BUTTON;

    public const string NAME_CANCEL_BUTTON = "ActionButton/CancelBtn";
    public const string PATH_CANCEL_BUTTON = PATH_CURREARCHITEM + "/" + NAME_CANCEL_BUTTON;

    public const string NAME_NOCURRESEARCH = "NoCurResearch";
    public const string PATH_NOCURRESEARCH = PATH_ARMY_RESEARCH_PANEL + "/" + NAME_NOCURRESEARCH;

    public const string NAME_LEFT_CONTENT = "LeftContent";
    public const string PATH_LEFT_CONTENT = PATH_ARMY_RESEARCH_PANEL + "/" + NAME_LEFT_CONTENT;

    public const string NAME_CONTENT = "Content";
    public const string PATH_CONTENT = PATH_LEFT_CONTENT + "/" + NAME_CONTENT;

    /// <summary>
    /// Lists and ScrollCamera are siblings under LeftContent/Content.
    /// </summary>
    public const string NAME_LISTS = "Lists";
    public const string PATH_LISTS = PATH_CONTENT + "/" + NAME_LISTS;

    public const string NAME_SCROLLCAMERA = "ScrollCamera";
    public const string PATH_SCROLLCAMERA = PATH_CONTENT + "/" + NAME_SCROLLCAMERA;

    public const string NAME_CLOSE_BUTTON = "CloseBtn";
    public const string PATH_CLOSE_BUTTON = PATH_ARMY_RESEARCH_PANEL + "/" + NAME_CLOSE_BUTTON;

    //prefabe path
    public const string ARMY_RESEARCH_PANEL_PREFABE_PATH = "UI/Panels/ArmyResearchPanel";
    /// <summary>
    /// The panel prefab lives under UI/Panels while the item prefab lives under UI/ArmyResearch.
    /// </summary>
    public const string ARMY_RESEARCH_ITEM_PREFABE_PATH = "UI/ArmyResearch/ArmyResearchItem";

    /// <summary>
    /// Keys are full paths, and a duplicate key would make Hashtable.Add throw during type
    /// initialization.
    /// </summary>
    public static Hashtable clickEventTable = new Hashtable()
	{
        { PATH_CLOSE_BUTTON, new UIStaticEvent.EventHandler(ArmyResearchCtrl.OnCloseBtnClicked) },
        { PATH_FINISH_BUTTON, new UIStaticEvent.EventHandler(ArmyResearchCtrl.OnFinishBtnClicked)},
        { PATH_CANCEL_BUTTON, new UIStaticEvent.EventHandler(ArmyResearchCtrl.OnCancelBtnClicked)}
    };
}
