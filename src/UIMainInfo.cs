/*
 * Holds the scene paths of the main screen's controls and a static table mapping some of those
 * paths to click handlers in MainInfo. Each PATH constant is the InfoPanel path plus a child path,
 * and the matching NAME is usually that last segment, so the two must change together. Table keys
 * are exact path strings, so editing a path without updating the table leaves that control without
 * a handler. Adding a path to the table twice makes its static initializer throw when the class is
 * first used.
 */
using System.Collections;
/// <summary>
/// 注释：主界面路径
/// </summary>

public class UIMainInfo
{

    /// <summary>
    /// Root of every other path here; renaming InfoPanel in the scene means editing all of them.
    /// </summary>
    public const string NAME_MAIN_INFO_PANEL = "InfoPanel";
    public const string PATH_MAIN_INFO_PANEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel";//info信息界面

    //主界面中的聊天按钮
    public const string NAME_MAIN_CHAT_BTN = "ChatBtn";
    /// <summary>
    /// Both the chat button and the chat icon button are keys in the click table, and both lead to
    /// the same OnChatBtnClicked handler.
    /// </summary>
    public const string PATH_MAIN_CHAT_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/ChatBtn";//主界面中的聊天按钮

    //主界面中的聊天图标按钮
    public const string NAME_MAIN_CHAT_ICON_BTN = "ChatIconBtn";
    public const string PATH_MAIN_CHAT_ICON_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/ChatIconBtn";//主界面中的聊天图标按钮

    public const string NAME_MAIN_CREATE_BTN = "CreateBtn";
    /// <summary>
    /// Keys OnCreateBtnClicked in the click table.
    /// </summary>
    public const string PATH_MAIN_CREATE_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/CreateBtn";//主界面中的建造按钮

    public const string NAME_MAIN_CREATE_BTN_COUNT = "NewCount";
    /// <summary>
    /// NewCount is a child of the create button, so its path extends PATH_MAIN_CREATE_BTN rather
    /// than InfoPanel directly.
    /// </summary>
    public const string PATH_MAIN_CREATE_BTN_COUNT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/CreateBtn/NewCount";//主界面中的建造按钮

    public const string NAME_MAIN_STARSYS_BTN = "StarSysBtn";
    /// <summary>
    /// Keys OnStarSystemClicked in the click table.
    /// </summary>
    public const string PATH_MAIN_STARSYS_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/StarSysBtn";//主界面中的星系地图

    public const string NAME_MAIN_HIDE_PART = "HidePart";
    /// <summary>
    /// Neither this hidden part nor the horizontal and vertical groups are keys in the click table.
    /// </summary>
    public const string PATH_MAIN_HIDE_PART = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/HidePart";

    /// <summary>
    /// Holds the same string as PATH_MAIN_RENWU_BTN. Only this constant keys the click table, to
    /// OnRenwuBtnClicked, so either name reaches the same entry.
    /// </summary>
    public const string PATH_MISSION_HINT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Btn7";

    public const string NAME_MAIN_HORIZONTAL = "Horizontal";
    public const string PATH_MAIN_HORIZONTAL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Horizontal";//横向的按钮

    public const string NAME_MAIN_SETTING_BTN = "Btn1";
    /// <summary>
    /// The Horizontal children are named Btn1 to Btn8, so several NAME values repeat names used
    /// directly under InfoPanel. Only the full PATH tells them apart.
    /// </summary>
    public const string PATH_MAIN_SETTING_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Horizontal/Btn1";//主界面中的设置按钮

    public const string NAME_MAIN_NEWS_BTN = "Btn2";
    /// <summary>
    /// Keys OnNewsBtnClicked in the click table.
    /// </summary>
    public const string PATH_MAIN_NEWS_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Horizontal/Btn2";//主界面中的消息按钮

    public const string NAME_MAIN_ORDNANCE_BTN = "Btn3";
    /// <summary>
    /// Keys OnOrdnanceBtnClicked. Its NAME equals NAME_MAIN_MAIL_BTN, so look-ups by name alone
    /// cannot tell the two apart.
    /// </summary>
    public const string PATH_MAIN_ORDNANCE_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Horizontal/Btn3";

    public const string NAME_MAIN_STRENGTH_GUIDE_BTN = "Btn4";
    /// <summary>
    /// Keys OnStrengthGuideClicked. Its name Btn4 is also used by NAME_MAIN_HUODONG_BTN under
    /// InfoPanel.
    /// </summary>
    public const string PATH_MAIN_STRENGTH_GUIDE_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Horizontal/Btn4";//主界面中的强者之路

    public const string NAME_MAIN_RANK_BTN = "Btn5";
    /// <summary>
    /// Keys OnRankBtnClicked in the click table.
    /// </summary>
    public const string PATH_MAIN_RANK_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Horizontal/Btn5";//主界面中的排行按钮

    public const string NAME_MAIN_FIGHT_SQUARE_BTN = "Btn6";
    /// <summary>
    /// Keys OnFightSquareBtnClicked, separate from the InfoPanel FightBtn.
    /// </summary>
    public const string PATH_MAIN_FIGHT_SQUARE_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Horizontal/Btn6";//主界面中的对战广场

    public const string NAME_MAIN_SHOP_BTN = "Btn7";
    /// <summary>
    /// Keys OnShopBtnClicked, the same handler as PATH_MAIN_CSHOP_BTN.
    /// </summary>
    public const string PATH_MAIN_SHOP_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Horizontal/Btn7";//主界面中的商城

    public const string NAME_MAIN_REVIEW_BTN = "Btn8";
    /// <summary>
    /// Keys OnReviewClicked in the click table.
    /// </summary>
    public const string PATH_MAIN_REVIEW_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Horizontal/Btn8";//主界面中的评价

    public const string NAME_MAIN_MAIL_BTN = "Btn3";
    /// <summary>
    /// Sits directly under InfoPanel, unlike the Horizontal Btn3 used for ordnance.
    /// </summary>
    public const string PATH_MAIN_MAIL_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Btn3";//主界面中的邮件按钮

    public const string NAME_MAIN_HUODONG_BTN = "Btn4";
    /// <summary>
    /// Keys OnHuodongBtnClicked in the click table.
    /// </summary>
    public const string PATH_MAIN_HUODONG_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Btn4";//主界面中的活动按钮

    public const string PATH_MAIN_RENWU_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Btn7";//主界面中的任务按钮

    public const string NAME_MAIN_CTRL_BTN = "MainCtrlBtn";
    /// <summary>
    /// Keys OnMainCtrlBtnClicked in the click table.
    /// </summary>
    public const string PATH_MAIN_CTRL_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/MainCtrlBtn";//主界面中的主控台按钮

    public const string NAME_NEW_MISSION_AMOUNT = "NewMissionAmount";
    /// <summary>
    /// Child of the InfoPanel Btn7 task button, not of the Horizontal Btn7 shop button.
    /// </summary>
    public const string PATH_NEW_MISSION_AMOUNT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Btn7/NewMissionAmount";//主界面中任务提醒的数值
    public const string NAME_MAIN_USER_INFO = "UserInfo";
    public const string PATH_MAIN_USER_INFO = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/UserInfo";//主界面中的用户主面板

    public const string NAME_MAIN_EXP_INFO = "ExpInfo";
    /// <summary>
    /// Nested under UserInfo, as are the Bg1, Rank and pruductlist entries.
    /// </summary>
    public const string PATH_MAIN_EXP_INFO = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/UserInfo/ExpInfo";//主界面中的经验条

    public const string NAME_MAIN_FARMER_INFO = "pruductlist";
    /// <summary>
    /// Keyed in the click table to OnFarmerBtnClicked, so the product list under UserInfo acts as a
    /// button.
    /// </summary>
    public const string PATH_MAIN_FARMER_INFO = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/UserInfo/pruductlist";

    public const string NAME_MAIN_USER_RES = "UserRes";
    public const string PATH_MAIN_USER_RES = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/UserRes";//主界面中的系统资源

    public const string NAME_MAIN_USER_RES_DARKMATTER = "DarkMatter";
    public const string PATH_MAIN_USER_RES_DARKMATTER = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/UserRes/DarkMatter";//主界面中的暗物质

    public const string NAME_MAIN_USER_RES_DARKMATTER_TIPBG = "TipBg";
    /// <summary>
    /// The three resource tips share the NAME TipBg and differ only by the parent in their PATH.
    /// </summary>
    public const string PATH_MAIN_USER_RES_DARKMATTER_TIPBG = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/UserRes/DarkMatter/TipBg";//暗物质：介绍

    public const string NAME_MAIN_USER_RES_GAS = "Gas";
    public const string PATH_MAIN_USER_RES_GAS = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/UserRes/Gas";//主界面中的气体

    public const string NAME_MAIN_USER_RES_GAS_TIPBG = "TipBg";
    public const string PATH_MAIN_USER_RES_GAS_TIPBG = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/UserRes/Gas/TipBg";//气体：介绍

    public const string NAME_MAIN_USER_RES_MINERAL = "Mineral";
    public const string PATH_MAIN_USER_RES_MINERAL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/UserRes/Mineral";//主界面中矿石

    public const string NAME_MAIN_USER_RES_MINERAL_TIPBG = "TipBg";
    public const string PATH_MAIN_USER_RES_MINERAL_TIPBG = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/UserRes/Mineral/TipBg";//矿石：介绍

    

    

    public const string NAME_MAIN_VERTICAL = "Vertical";
    public const string PATH_MAIN_VERTICAL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Vertical";//主界面上竖向的按钮；

    public const string NAME_MAIN_PLAYER_INFO_BTN = "PlayerInfoBtn";
    public const string PATH_MAIN_PLAYER_INFO_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/PlayerInfoBtn";

    public const string NAME_MAIN_VIP_INFO_BTN = "VIPInfoBtn";
    /// <summary>
    /// The click table keys OnVIPInfoBtnClicked with a literal path ending in UserInfo/VipBtn, not
    /// with this constant, so changing this value does not move that handler.
    /// </summary>
    public const string PATH_MAIN_VIP_INFO_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/VIPInfoBtn";

    public const string NAME_MAIN_USER_INFO_BG1 = "Bg1";
    public const string PATH_MAIN_USER_INFO_BG1 = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/UserInfo/Bg1";//底边

    /// <summary>
    /// Unlike most NAME constants, the Laba names hold the whole path below InfoPanel rather than a
    /// single segment.
    /// </summary>
    public const string NAME_MAIN_LABA_CAMERA = "Laba/LabaScrollParent/ScrollCamera";
    public const string PATH_MAIN_LABA_CAMERA = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Laba/LabaScrollParent/ScrollCamera";//喇叭滚屏的相机

    public const string NAME_MAIN_LABA_CONTENT = "Laba/LabaScrollParent/Content";
    public const string PATH_MAIN_LABA_CONTENT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Laba/LabaScrollParent/Content";

    public const string NAME_MAIN_LABA_LABEL = "Laba/LabaScrollParent/Content/Label";
    public const string PATH_MAIN_LABA_LABEL = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Laba/LabaScrollParent/Content/Label";//喇叭滚动中的文字

    public const string NAME_MAIN_RANK = "Rank";
    public const string PATH_MAIN_RANK = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/UserInfo/Rank";//排名
    public const string NAME_MAIN_CHARGE_BTN = "ChargeBtn";
    /// <summary>
    /// Keys OnChargeClicked in the click table.
    /// </summary>
    public const string PATH_MAIN_CHARGE_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/ChargeBtn";

    public const string NAME_MAIN_CSHOP_BTN = "ShopBtn";
    /// <summary>
    /// Second key for OnShopBtnClicked, beside the Horizontal Btn7 shop button.
    /// </summary>
    public const string PATH_MAIN_CSHOP_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/ShopBtn";
    
	public const string NAME_MAIN_EVP_BTN = "EvpBtn";
	/// <summary>
	/// Keys OnEvpClicked in the click table.
	/// </summary>
	public const string PATH_MAIN_EVP_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/EvpBtn";

    public const string NAME_MAIN_FIGHT_BTN = "FightBtn";
    /// <summary>
    /// Keys OnFightBtnClicked. The separate Horizontal Btn6 keys OnFightSquareBtnClicked.
    /// </summary>
    public const string PATH_MAIN_FIGHT_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/FightBtn";

    public const string NAME_MAIN_STRATEGY_BTN = "StrategyBtn";
    /// <summary>
    /// Last path keyed in the click table, to OnStrategyBtnClicked. Constants such as the user
    /// resource paths have no table entry.
    /// </summary>
    public const string PATH_MAIN_STRATEGY_BTN = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/StrategyBtn";//主界面中的攻略按钮
    



    //主界面中按钮与之事件的对应
    public static Hashtable clickEventTable = new Hashtable()
    {
        {PATH_MISSION_HINT,new UIStaticEvent.EventHandler(MainInfo.OnRenwuBtnClicked)},
        {PATH_MAIN_CHAT_BTN,new UIStaticEvent.EventHandler(MainInfo.OnChatBtnClicked)},
        {PATH_MAIN_CHAT_ICON_BTN,new UIStaticEvent.EventHandler(MainInfo.OnChatBtnClicked)},
        {PATH_MAIN_FIGHT_BTN,new UIStaticEvent.EventHandler(MainInfo.OnFightBtnClicked)},
        {PATH_MAIN_CREATE_BTN,new UIStaticEvent.EventHandler(MainInfo.OnCreateBtnClicked)},
        {PATH_MAIN_HUODONG_BTN,new UIStaticEvent.EventHandler(MainInfo.OnHuodongBtnClicked)},
        {PATH_MAIN_CTRL_BTN,new UIStaticEvent.EventHandler(MainInfo.OnMainCtrlBtnClicked)},
        {PATH_MAIN_FIGHT_SQUARE_BTN,new UIStaticEvent.EventHandler(MainInfo.OnFightSquareBtnClicked)},
        {PATH_MAIN_MAIL_BTN,new UIStaticEvent.EventHandler(MainInfo.OnMailBtnClicked)},
        {PATH_MAIN_SETTING_BTN,new UIStaticEvent.EventHandler(MainInfo.OnSettingBtnClicked)},
        {PATH_MAIN_RANK_BTN,new UIStaticEvent.EventHandler(MainInfo.OnRankBtnClicked)},
        {PATH_MAIN_SHOP_BTN,new UIStaticEvent.EventHandler(MainInfo.OnShopBtnClicked)},
        {PATH_MAIN_CSHOP_BTN,new UIStaticEvent.EventHandler(MainInfo.OnShopBtnClicked)},
        {PATH_MAIN_PLAYER_INFO_BTN,new UIStaticEvent.EventHandler(MainInfo.OnPlayerInfoBtnClicked)},
        {"/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/UserInfo/VipBtn",new UIStaticEvent.EventHandler(MainInfo.OnVIPInfoBtnClicked)},
        {PATH_MAIN_STARSYS_BTN,new UIStaticEvent.EventHandler(MainInfo.OnStarSystemClicked)},
        {PATH_MAIN_REVIEW_BTN,new UIStaticEvent.EventHandler(MainInfo.OnReviewClicked)},
        {PATH_MAIN_NEWS_BTN,new UIStaticEvent.EventHandler(MainInfo.OnNewsBtnClicked)},
        {PATH_MAIN_CHARGE_BTN,new UIStaticEvent.EventHandler(MainInfo.OnChargeClicked)},
		{PATH_MAIN_EVP_BTN, new UIStaticEvent.EventHandler(MainInfo.OnEvpClicked)}, 
        {PATH_MAIN_STRENGTH_GUIDE_BTN,new UIStaticEvent.EventHandler(MainInfo.OnStrengthGuideClicked)},
        {PATH_MAIN_FARMER_INFO,new UIStaticEvent.EventHandler(MainInfo.OnFarmerBtnClicked)},
        {PATH_MAIN_ORDNANCE_BTN,new UIStaticEvent.EventHandler(MainInfo.OnOrdnanceBtnClicked)},
        {PATH_MAIN_STRATEGY_BTN,new UIStaticEvent.EventHandler(MainInfo.OnStrategyBtnClicked)},
    };
}
