/*
 * Holds the scene paths of the troop review panel and its buttons, and maps each button path to
 * its TroopReview handler in clickEventTable. The panel path matches the parent and name that
 * TroopReview.Init uses when it instantiates the panel, so lookups by these paths find that
 * instance. Init resolves the scroll camera and scroll parent paths, and ActiveFightUI looks up
 * the create, fight and defend button paths to switch views.
 */
using UnityEngine;
using System.Collections;

public class UITroopReview
{
    // 士兵一览界面
    public const string NAME_TROOP_REVIEW_PANEL = "TroopReviewPanel";
    public const string PATH_TROOP_REVIEW_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel" + "/" + NAME_TROOP_REVIEW_PANEL;
    
    // 界面按钮
    public const string NAME_REVIEW_CLOSE_BTN = "CloseBtn";
    public const string PATH_REVIEW_CLOSE_BTN  = PATH_TROOP_REVIEW_PANEL + "/" + NAME_REVIEW_CLOSE_BTN;
    public const string NAME_REVIEW_FIGHT_TROOP_BTN = "FightTroopBtn";
    public const string PATH_REVIEW_FIGHT_TROOP_BTN = PATH_TROOP_REVIEW_PANEL + "/" + NAME_REVIEW_FIGHT_TROOP_BTN;
    public const string NAME_REVIEW_DEFEND_TROOP_BTN = "DefendTroopBtn";
    public const string PATH_REVIEW_DEFEND_TROOP_BTN = PATH_TROOP_REVIEW_PANEL + "/" + NAME_REVIEW_DEFEND_TROOP_BTN;
    public const string NAME_REVIEW_RESEARCH_BTN = "ResearchBtn";
    public const string PATH_REVIEW_RESEARCH_BTN = PATH_TROOP_REVIEW_PANEL + "/" + NAME_REVIEW_RESEARCH_BTN;
    public const string NAME_REVIEW_CREATE_BTN = "CreateBtn";
    public const string PATH_REVIEW_CREATE_BTN = PATH_TROOP_REVIEW_PANEL + "/" + NAME_REVIEW_CREATE_BTN;
    public const string NAME_REVIEW_EXERCISE_BTN = "FightExerciseBtn";
    public const string PATH_REVIEW_EXERCISE_BTN = PATH_TROOP_REVIEW_PANEL + "/" + NAME_REVIEW_EXERCISE_BTN;
    
    public const string NAME_REVIEW_SOLDIER_LIST = "SoldierList";
    public const string PATH_REVIEW_SOLDIER_LIST = PATH_TROOP_REVIEW_PANEL + "/" + NAME_REVIEW_SOLDIER_LIST;
    public const string PATH_REVIEW_SCROLL_CAMERA = PATH_REVIEW_SOLDIER_LIST + "/" + "ScrollCamera";
    public const string PATH_REVIEW_SCROLL_PARENT = PATH_REVIEW_SOLDIER_LIST + "/" + "ScrollParent";
    
    /// <summary>
    /// Keyed by full button path, with six distinct entries. Hashtable.Add throws if a key is added
    /// twice.
    /// </summary>
    public static Hashtable clickEventTable;
    static UITroopReview()
    {
        Hashtable eventTable = new Hashtable();
        
        // The close button goes through ViewMgr rather than calling TroopReview.Close directly.
        eventTable.Add(PATH_REVIEW_CLOSE_BTN, new UIStaticEvent.EventHandler(TroopReview.OnCloseBtnClicked));
        eventTable.Add(PATH_REVIEW_FIGHT_TROOP_BTN, new UIStaticEvent.EventHandler(TroopReview.OnFightTroopBtnClicked));
        eventTable.Add(PATH_REVIEW_DEFEND_TROOP_BTN, new UIStaticEvent.EventHandler(TroopReview.OnDefendTroopBtnClicked));
        eventTable.Add(PATH_REVIEW_RESEARCH_BTN, new UIStaticEvent.EventHandler(TroopReview.OnResearchBtnClicked));
        eventTable.Add(PATH_REVIEW_CREATE_BTN, new UIStaticEvent.EventHandler(TroopReview.OnCreateBtnClicked));
        eventTable.Add(PATH_REVIEW_EXERCISE_BTN, new UIStaticEvent.EventHandler(TroopReview.OnFightExerciseBtnClicked));
        
        clickEventTable = eventTable;
    }
}
