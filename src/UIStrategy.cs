/*
 * Holds the strategy panel's names and full paths, plus a table that maps the close button's path
 * to Strategy.OnCloseBtnClicked; Strategy.Init uses the same panel name, so the path matches.
 */
using System.Collections;

/// <summary>
/// UIStrategy.cs
/// 攻略面板
/// </summary>
public class UIStrategy {
    public const string NAME_STRATEGY_PANEL = "StrategyPanel";      // 攻略面板
    public const string PATH_STRATEGY_PANEL = UIManager.PATH_UI_STRETCH_PANEL + "/" + NAME_STRATEGY_PANEL;

    public const string NAME_STRATEGY_CLOSE_BTN = "CloseBtn";       // 关闭按钮
    public const string PATH_STRATEGY_CLOSE_BTN = PATH_STRATEGY_PANEL + "/" + NAME_STRATEGY_CLOSE_BTN;

    public static readonly Hashtable clickEventTable = new Hashtable()
    {
        { PATH_STRATEGY_CLOSE_BTN, new UIStaticEvent.EventHandler(Strategy.OnCloseBtnClicked)},
    };
}
