/*
 * Creates and removes the wave-defence windows under a single UI root. Each window is kept in a
 * static field, so at most one of each kind exists. The Init methods create a window, fill its
 * labels and register button callbacks by full path. The update methods only touch a window that
 * still exists. The win and fail windows first destroy the fighting window. UpdateCountdown writes
 * the time left in the event into the wait window and into the countdown label of EvpCtrl's panel.
 * Clear destroys all four windows.
 */
using UnityEngine;

/// <summary>
/// Windows of the wave-defence fight: the wait window before the waves start, the fighting bar
/// (destroy percentage and buttons) and the win and fail windows. Buttons call the fight logic's
/// callbacks; at most one window of each kind exists.
/// </summary>
public class EvpFightUI
{
    const string ROOT_PATH = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel";
    const string WAIT_NAME = "EvpWait";
    const string FIGHTING_NAME = "EvpFighting";
    const string WIN_NAME = "EvpEndWin";
    const string FAIL_NAME = "EvpEndFail";
    /// <summary>
    /// Full path of the countdown label inside EvpCtrl's panel, which UpdateCountdown looks up on
    /// every call.
    /// </summary>
    const string EVP_WND_COUNTDOWN = ROOT_PATH + "/" + EvpCtrl.PANEL_NAME + "/Countdown";

    static Transform waitWnd;
    static Transform fightingWnd;
    static Transform winWnd;
    static Transform failWnd;

    static Transform Create(string name)
    {
        // The prefab path is UI/Panels/Evp/ plus the window name. GetOrCreateUI is used, so
        // calling an Init twice should not stack a second copy.
        return UIManager.GetOrCreateUI(ROOT_PATH, name, "UI/Panels/Evp/" + name);
    }

    static void RegisterButton(Transform wnd, string button, UIEventManager.UIEventCallback callback)
    {
        // The path is built from the window's name, so the window must be a direct child of
        // ROOT_PATH, as Create makes it.
        UIEventManager.RegisterClickEvent(ROOT_PATH + "/" + wnd.name + "/" + button, callback);
    }

    static void SetLabel(Transform wnd, string child, string text)
    {
        // Neither Find nor GetComponent is null-checked, so a missing child or label throws
        // NullReferenceException.
        wnd.Find(child).GetComponent<UILabel>().text = text;
    }

    static void Destroy(ref Transform wnd)
    {
        // The field is taken by ref so the caller's field becomes null, and the later "if (wnd)"
        // checks skip it.
        UIManager.DestoryUI(wnd);
        wnd = null;
    }

    public static void InitEvpWaitWndById(UIEventManager.UIEventCallback goHome, UIEventManager.UIEventCallback play, int evpId)
    {
        waitWnd = Create(WAIT_NAME);
        SetLabel(waitWnd, "Title", string.Format("第{0}关", evpId));
        RegisterButton(waitWnd, "HomeBtn", goHome);
        RegisterButton(waitWnd, "PlayBtn", play);
        // Fills the countdown at once instead of waiting for EvpLimit's next tick.
        UpdateCountdown();
    }

    public static void ModifyEvpWaitWndLeftTime(int leftTime)
    {
        // A Transform converts to false when it is null or already destroyed.
        if (waitWnd)
        {
            SetLabel(waitWnd, "LeftTime", UtilMath.FormatCdTime(leftTime));
        }
    }

    public static void DestroyEvpWaitWnd()
    {
        Destroy(ref waitWnd);
    }

    /// <summary>
    /// Writes the time left in the event into the wait window and the EVP window, whichever is
    /// open. EvpLimit calls it every second.
    /// </summary>
    public static void UpdateCountdown()
    {
        if (EvpLimit.Instance == null)
        {
            return;
        }
        // With endTime 5000 and server time 4400, left is 600 and is shown formatted; 0 or less
        // shows the ended text.
        int left = EvpLimit.Instance.endTime - TimeManager.GetServerTime();
        string text = left > 0 ? "活动剩余时间：" + UtilMath.FormatCdTime(left) : "活动已结束";
        if (waitWnd)
        {
            SetLabel(waitWnd, "Countdown", text);
        }
        Transform evpWndLabel = UIManager.GetUITransform(EVP_WND_COUNTDOWN);
        // The EVP panel may be closed, so the label is written only when the lookup finds it.
        if (evpWndLabel)
        {
            evpWndLabel.GetComponent<UILabel>().text = text;
        }
    }

    /// <summary>
    /// showRepair shows the button that buys a full repair of the base.
    /// </summary>
    public static void InitEvpingWnd(UIEventManager.UIEventCallback backHome, UIEventManager.UIEventCallback repairHome,
        UIEventManager.UIEventCallback selectAll, UIEventManager.UIEventCallback unselect, bool showRepair)
    {
        fightingWnd = Create(FIGHTING_NAME);
        RegisterButton(fightingWnd, "HomeBtn", backHome);
        RegisterButton(fightingWnd, "RepairBtn", repairHome);
        RegisterButton(fightingWnd, "SelectAllBtn", selectAll);
        RegisterButton(fightingWnd, "UnSelectBtn", unselect);
        // The repair button is shown only when showRepair is true. Find is not null-checked, so
        // the prefab must contain RepairBtn.
        fightingWnd.Find("RepairBtn").gameObject.SetActive(showRepair);
        // A new fighting window starts at 0%.
        ChangeEvpingDestroy(0);
    }

    public static void ChangeEvpingDestroy(int percent)
    {
        if (fightingWnd)
        {
            // The label sits at the nested path "completed/precent" inside the fighting window.
            SetLabel(fightingWnd, "completed/precent", percent + "%");
        }
    }

    public static void InitEvpEndWinWndById(UIEventManager.UIEventCallback certain, UIEventManager.UIEventCallback goHome,
        UIEventManager.UIEventCallback next, int evpId)
    {
        // The fighting bar is removed before the result window is created, so both are never shown
        // together.
        Destroy(ref fightingWnd);
        winWnd = Create(WIN_NAME);
        SetLabel(winWnd, "Title", string.Format("第{0}关 防守成功", evpId));
        RegisterButton(winWnd, "CertainBtn", certain);
        RegisterButton(winWnd, "HomeBtn", goHome);
        RegisterButton(winWnd, "NextBtn", next);
    }

    public static void InitEvpEndFailWnd(UIEventManager.UIEventCallback goHome, UIEventManager.UIEventCallback restart, int evpId)
    {
        Destroy(ref fightingWnd);
        failWnd = Create(FAIL_NAME);
        SetLabel(failWnd, "Title", string.Format("第{0}关 防守失败", evpId));
        RegisterButton(failWnd, "HomeBtn", goHome);
        RegisterButton(failWnd, "RestartBtn", restart);
    }

    public static void DestroyEvpEndFailWnd()
    {
        Destroy(ref failWnd);
    }

    public static void Clear()
    {
        Destroy(ref waitWnd);
        Destroy(ref fightingWnd);
        Destroy(ref winWnd);
        Destroy(ref failWnd);
    }
}
