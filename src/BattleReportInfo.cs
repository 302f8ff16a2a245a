/*
 * Fills and shows the report panel from a report dictionary and handles its button clicks. Open
 * creates or fetches the panel, writes the jungong value, rebuilds one grid item per soldier entry
 * and then repositions the grid. The click handlers hide the panel before opening another view.
 * Clear destroys the panel rather than hiding it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sword;

/// <summary>
/// The battle report panel (UIBattleReportInfo paths) that shows one defence report: the merit
/// (jungong) won or lost and the soldiers lost, with buttons to the report list and to the
/// strength guide.
/// </summary>
public class BattleReportInfo
{
    public const string BATTLEREPORT_UI_PATH = "UI/Panels/BattleReportInfoPanel";
    public const string BATTLEREPORT_ITEM_UI_PATH = "UI/Panels/BattleReportInfoItem";

    public static void Open(Dictionary<string, object> report)
    {
        Transform panel = UIManager.GetOrCreateUI(UIBattleReportInfo.ROOT_BATTLEREPORT_PATH,
            UIBattleReportInfo.NAME_BATTLEREPORT_PANEL, BATTLEREPORT_UI_PATH);
        // If the panel could not be obtained, nothing is shown and the report is ignored.
        if (panel == null)
            return;
        panel.gameObject.SetActive(true);
        // The report must contain a "jungong" key, or the dictionary indexer throws
        // KeyNotFoundException.
        Transform jungong = UIManager.GetUITransform(UIBattleReportInfo.PATH_BATTLEREPORT_JUNGONG);
        if (jungong != null)
            jungong.GetComponent<UILabel>().text = report["jungong"].ToString();

        Transform grid = UIManager.GetUITransform(UIBattleReportInfo.PATH_BATTLEREPORT_GRID);
        if (grid == null)
            return;
        // Old items are removed first so that a second Open does not add to the previous report's
        // list; Destroy takes effect at the end of the frame.
        foreach (Transform child in grid)
            GameObject.Destroy(child.gameObject);
        // Each soldier entry is itself a List<object> of [sprite name, count]. For example,
        // ["tank", 3] shows the tank sprite and the label "x3".
        List<object> soldiers = (List<object>)report["soldiers"];
        for (int i = 0; i < soldiers.Count; i++)
        {
            List<object> soldier = (List<object>)soldiers[i];
            Transform item = UIManager.InstantiateToParent(BATTLEREPORT_ITEM_UI_PATH,
                UIBattleReportInfo.PATH_BATTLEREPORT_GRID, UIBattleReportInfo.NAME_BATTLEREPORT_GRID_ITEM);
            // A failed instantiation skips only that soldier; the rest are still shown.
            if (item == null)
                continue;
            Transform icon = item.Find("Icon");
            if (icon != null)
                icon.GetComponent<UISprite>().spriteName = soldier[0].ToString();
            Transform count = item.Find("Count");
            if (count != null)
                count.GetComponent<UILabel>().text = "x" + Convert.ToInt32(soldier[1]);
        }
        UIGrid uiGrid = grid.GetComponent<UIGrid>();
        // Lays out the newly added items in the grid.
        if (uiGrid != null)
            uiGrid.Reposition();
    }

    private static void Hide()
    {
        // Hide only deactivates the panel, so its contents stay until the next Open or Clear.
        Transform panel = UIManager.GetUITransform(UIBattleReportInfo.PATH_BATTLEREPORT_PANEL);
        if (panel != null)
            panel.gameObject.SetActive(false);
    }

    public static void OnDetailBtClick(UIEventSender sender)
    {
        Hide();
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.Email, new object[] { Email.EmailType.Report });
    }

    public static void OnStrongerBtClick(UIEventSender sender)
    {
        Hide();
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.StrengthGuide);
    }

    public static void OnCloseBtClick(UIEventSender sender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        Hide();
    }

    public static void Clear()
    {
        UIManager.DestroyUITransform(UIBattleReportInfo.PATH_BATTLEREPORT_PANEL);
    }
}
