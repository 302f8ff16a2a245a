/*
 * Holds the scene paths of the training panel and its parts, plus a table that maps the close and
 * finish button paths to TrainArmyCtrl's click handlers. Every path is built from the panel path,
 * so renaming the panel means changing NAME_ARMY_TRAIN_PANEL, and TrainArmyCtrl.Init must create
 * the panel with the same name and parent.
 */
using System.Collections;
using Sword;

public class UITrainArmyCtrl
{
    #region Army View
    public const string NAME_ARMY_TRAIN_PANEL = "TrainPanel";
    public const string PATH_ARMY_TRAIN_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/" + NAME_ARMY_TRAIN_PANEL;
    public const string NAME_ARMY_TRAIN_CLOSE_BTN = "CloseBtn";
    public const string PATH_ARMY_TRAIN_CLOSE_BTN = PATH_ARMY_TRAIN_PANEL + "/" + NAME_ARMY_TRAIN_CLOSE_BTN;

    public const string NAME_TRAIN_LIST = "TrainList";
    public const string PATH_TRAIN_LIST = PATH_ARMY_TRAIN_PANEL + "/" + NAME_TRAIN_LIST;

    public const string NAME_SOLDIER_LIST = "SoldierList";
    public const string PATH_SOLDIER_LIST = PATH_ARMY_TRAIN_PANEL + "/" + NAME_SOLDIER_LIST;

    public const string NAME_FINISH_TRAIN_BTN = "FinishBtn";
    public const string PATH_FINISH_TRAIN_BTN = PATH_ARMY_TRAIN_PANEL + "/" + NAME_FINISH_TRAIN_BTN;

    public const string NAME_POPULATION_HINT = "Population";
    public const string PATH_POPULATION_HINT = PATH_ARMY_TRAIN_PANEL + "/" + NAME_POPULATION_HINT;

    public const string NAME_TIME_COUNT = "TimeCount";
    public const string PATH_TIME_COUNT = PATH_ARMY_TRAIN_PANEL + "/" + NAME_TIME_COUNT;

    /// <summary>
    /// Keys must equal the buttons' full scene paths as built above. A button placed anywhere else
    /// has no entry here.
    /// </summary>
    public static Hashtable clickEventTable = new Hashtable()
            {
                 { PATH_ARMY_TRAIN_CLOSE_BTN,new UIStaticEvent.EventHandler(TrainArmyCtrl.OnCloseBtnClicked)},
                { PATH_FINISH_TRAIN_BTN,new UIStaticEvent.EventHandler(TrainArmyCtrl.OnFinishBtnClicked)},
            };
    #endregion

}
