/*
 * Static front door for the alliance screens. The main panel is kept in a static field; the first
 * OpenMainPanel creates it and Clear drops it. The creation-and-list panel and the event panel are
 * looked up by UI path each time, so either may be absent. Data updates from AllianceDataStore are
 * passed only to panels that exist. The event panel closes the main info and building menu views
 * while it shows, and brings main info back when it is closed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens, hides and closes the alliance screens (main panel, creation-and-list, event panel) and
/// passes alliance data on to the open ones.
/// </summary>
public class AllianceCtrl
{
    private static AllianceMainPanel mainPanel;

    public static AllianceMainPanel MainPanel
    {
        get { return mainPanel; }
    }

    /// <summary>
    /// The panel is looked up on every access rather than cached, so this returns null once that UI
    /// has been destroyed.
    /// </summary>
    private static AllianceCreationAndList CreationAndList
    {
        get
        {
            Transform tr = UIManager.GetUITransform(UIAlliance.PATH_ALLIANCE_CREATION_LIST);
            return tr == null ? null : tr.GetComponent<AllianceCreationAndList>();
        }
    }

    public static void OpenMainPanel()
    {
        if (mainPanel == null)
        {
            // Init requests the alliance and the list, and Awake opens the panel.
            mainPanel = AllianceMainPanel.Init();
            return;
        }
        // On later opens the panel already exists, so the data requests are sent here before the
        // panel shows again; the replies refresh it when they arrive.
        AllianceDataStore.GetAllianceInfo();
        AllianceDataStore.GetRandomNAlliance();
        mainPanel.Open();
        mainPanel.ApplyPermission();
    }

    public static void CloseMainPanel(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        if (mainPanel != null)
            mainPanel.Close();
    }

    public static void HideMainPanel()
    {
        if (mainPanel != null)
            mainPanel.Hide();
    }

    public static void CloseCreationAndList(UIEventSender evtSender)
    {
        AllianceCreationAndList creationAndList = CreationAndList;
        if (creationAndList != null)
            creationAndList.Close();
    }

    public static void HideCreationAndList()
    {
        AllianceCreationAndList creationAndList = CreationAndList;
        if (creationAndList != null)
            creationAndList.Hide();
    }

    /// <summary>
    /// The BackToInfo button, which returns to the main panel, shows only when opened from it.
    /// </summary>
    public static void OpenEventPanel(bool fromMainPanel)
    {
        Transform panel = UIManager.GetOrCreateUI(UIPath.PATH_STRETCHPANEL, UIAlliance.NAME_ALLIANCE_EVENT_PANEL,
            UIAlliance.ALLIANCE_EVENT_PANEL_PREFABE_PATH);
        if (panel == null)
            return;
        if (fromMainPanel)
            HideMainPanel();
        // These two views are closed while the event panel shows; CLoseEventPanel reopens main
        // info afterwards.
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.MainInfo_JustClose);
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.BuildingMenu);
        panel.gameObject.SetActive(true);

        Transform backBtn = UIManager.GetUITransform(UIAlliance.PATH_ALLIANCE_CHECK_IN_BACKTOMAINPANEL);
        if (backBtn != null)
        {
            // The back button is hidden when the panel was opened from anywhere else, so
            // OnBackToMainPanel runs only after an opening from the main panel.
            backBtn.gameObject.SetActive(fromMainPanel);
            UIEventManager.RegisterClickEvent(UIAlliance.PATH_ALLIANCE_CHECK_IN_BACKTOMAINPANEL, OnBackToMainPanel);
        }
    }

    private static void OnBackToMainPanel(object args)
    {
        HideEventPanel();
        // OpenMainPanel builds a new panel if Clear dropped the old one in between, and otherwise
        // requests fresh data for it.
        OpenMainPanel();
    }

    /// <summary>
    /// Returns whether the panel was actually showing, so closing a missing or already hidden panel
    /// does not reopen main info.
    /// </summary>
    private static bool HideEventPanel()
    {
        Transform panel = UIManager.GetUITransform(UIAlliance.PATH_ALLIANCE_EVENT_PANEL);
        if (panel == null || !panel.gameObject.activeSelf)
            return false;
        panel.gameObject.SetActive(false);
        return true;
    }

    public static void CLoseEventPanel(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        if (HideEventPanel())
            Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.MainInfo_JustOpen, new object[0]);
    }

    public static void UpdateAllianceInfo(AllianceDetail detail)
    {
        if (mainPanel != null)
            mainPanel.UpdateAllianceInfo(detail);
    }

    public static void ApplyPermission()
    {
        if (mainPanel != null)
            mainPanel.ApplyPermission();
    }

    /// <summary>
    /// Both lists get the same result, whichever of them is open.
    /// </summary>
    public static void OnGetRandomAllianceReturn(List<AllianceBrief> alliances)
    {
        if (mainPanel != null)
            mainPanel.OnGetRandomAllianceReturn(alliances);
        AllianceCreationAndList creationAndList = CreationAndList;
        if (creationAndList != null)
            creationAndList.OnGetRandomAllianceReturn(alliances);
    }

    /// <summary>
    /// The static reference is dropped after the panel is cleared, so the next OpenMainPanel builds
    /// a new one through Init. The event panel is destroyed outright rather than hidden.
    /// </summary>
    public static void Clear()
    {
        if (mainPanel != null)
            mainPanel.Clear();
        mainPanel = null;
        AllianceCreationAndList creationAndList = CreationAndList;
        if (creationAndList != null)
            creationAndList.Clear();
        UIManager.DestroyUITransform(UIAlliance.PATH_ALLIANCE_EVENT_PANEL);
    }
}
