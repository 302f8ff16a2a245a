/*
 * Manages the strategy panel through static fields. Open instantiates the panel on first use or
 * reactivates it, and Hide only deactivates it. Close and Clear destroy it, so the next Open
 * builds it again.
 */
using Sword;
using UnityEngine;

/// <summary>
/// StrategyPanel.cs
/// 攻略面板
/// </summary>
public class Strategy {

    private static Transform rootTr = null;

    private static Transform scrollCamerTr;

    public static void Open() {
        if (rootTr == null) {
            Init();
        } else {
            rootTr.gameObject.SetActive(true);
        }
    }

    public static void Close() {
        rootTr.gameObject.SetActive(false);
        Clear();
    }

    public static void Clear() {
        scrollCamerTr = null;

        // The check lets Clear run even when the panel was never opened.
        if (rootTr != null) {
            UIManager.DestoryUI(rootTr);
            rootTr = null;
        }
    }

    public static void Hide() {
        if (rootTr == null) {
            return;
        }
        rootTr.gameObject.SetActive(false);
    }

    private static void Init() {
        string panelName = UIStrategy.NAME_STRATEGY_PANEL;
        string panelAssetPath = "UI/Panels/StrategyPanel";

        rootTr = UIManager.InstantiateToParent(panelAssetPath, UIManager.PATH_UI_STRETCH_PANEL, panelName);

        //  初始化滑动component
        scrollCamerTr = rootTr.Find("ScrollCamera");

        // The scroll viewport takes the shared UI camera as its source camera.
        UIViewport sv = scrollCamerTr.GetComponent<UIViewport>();
        sv.sourceCamera = UIManager.GetUITransform(UIManager.PATH_UI_CAMERA).GetComponent<Camera>();
    }

    /// <summary>
    /// Wired to the close button through UIStrategy.clickEventTable; plays the button sound before
    /// closing.
    /// </summary>
    public static void OnCloseBtnClicked(UIEventSender evt) {
        AudioManager.PlaySecondLevelBtnAudio();
        Close();
    }
}
