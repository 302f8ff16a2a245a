using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shown when the build queue is full: offers to finish the building that is upgrading now for
/// gold. Once that building is done, the action that found the queue full (upgrade or create,
/// the follow-up) is carried out.
/// </summary>
public class CompletedImmediately : MonoBehaviour
{
    public enum FollowUp
    {
        None = 0,
        Upgrade = 1,
        Create = 2,
    }

    const string ROOT_PATH = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel";
    const string PANEL_NAME = "CompletedImmediately";
    const string PANEL_PATH = ROOT_PATH + "/" + PANEL_NAME;

    /// <summary>
    /// Gold the waiting upgrade was to be paid with, sent again when it follows up.
    /// </summary>
    public static int UpgradeRequireGold;

    static CompletedImmediately instance;
    static FollowUp followUp = FollowUp.None;

    BuildingBase target;
    float nextRefresh;

    public static CompletedImmediately Instance()
    {
        if (instance == null)
        {
            Transform tr = UIManager.GetOrCreateUI(ROOT_PATH, PANEL_NAME, "UI/Panels/" + PANEL_NAME);
            instance = NGUITools.AddMissingComponent<CompletedImmediately>(tr.gameObject);
            UIEventManager.RegisterClickEvent(PANEL_PATH + "/SureBtn", OnSureBtnClicked);
            UIEventManager.RegisterClickEvent(PANEL_PATH + "/CancelBtn", OnCancelBtnClicked);
        }
        return instance;
    }

    public static CompletedImmediately GetInstance()
    {
        return instance;
    }

    public void SetVisible(bool visible)
    {
        gameObject.SetActive(visible);
    }

    /// <summary>
    /// Shows the upgrading building (go, of type and level) with its time left and gold price.
    /// </summary>
    public void RefreshValue(GameObject go, string type, int level)
    {
        target = go.GetComponent<BuildingBase>();
        int remain = target.RemainTime;
        int gold = UtilMath.ConvertBuildTimeToGold(target.UpgradeStartTime, remain, target.UpgradeDuration);
        transform.Find("Name").GetComponent<UILabel>().text = string.Format("{0}({1}级)正在建造，建造队列已满", BuildingInfo.GetName(target.ID), level);
        transform.Find("Time").GetComponent<UILabel>().text = UtilMath.FormatCdTime(remain);
        transform.Find("Gold").GetComponent<UILabel>().text = UtilString.FormatGreen(gold.ToString());
    }

    void Update()
    {
        if (target == null || Time.time < nextRefresh)
        {
            return;
        }
        nextRefresh = Time.time + 1f;
        if (target.RemainTime <= 0)
        {
            Hide();
            return;
        }
        RefreshValue(target.gameObject, target.Type, target.Level);
    }

    static void OnSureBtnClicked(object args)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        BuildingBase building = instance.target;
        int gold = UtilMath.ConvertBuildTimeToGold(building.UpgradeStartTime, building.RemainTime, building.UpgradeDuration);
        Hide();
        // Sends the finish (1007) after its own gold check.
        building.OnFinishImmediately(true, new ArrayList { gold, false });
    }

    static void OnCancelBtnClicked(object args)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        followUp = FollowUp.None;
        Hide();
    }

    public static void SetFollowUp(int value)
    {
        followUp = (FollowUp)value;
    }

    public static FollowUp GetFollowup()
    {
        return followUp;
    }

    /// <summary>
    /// Called when a building has finished: runs the waiting upgrade or creation.
    /// </summary>
    public static void HandleFollowUp()
    {
        FollowUp action = followUp;
        followUp = FollowUp.None;
        if (action == FollowUp.Upgrade && CityBuildingCtrl.Instance.unungradeBuilding != null)
        {
            CityBuildingCtrl.Instance.unungradeBuilding.SendUpgradeRequest(UpgradeRequireGold);
        }
        else if (action == FollowUp.Create)
        {
            CityBuildingCtrl.ConfirmCreateBuilding(null);
        }
    }

    public static void Hide()
    {
        if (instance != null)
        {
            instance.target = null;
            instance.SetVisible(false);
        }
    }

    public static void Clear()
    {
        if (instance != null)
        {
            UIManager.DestoryUI(instance.transform);
        }
        instance = null;
        followUp = FollowUp.None;
        UpgradeRequireGold = 0;
    }
}
