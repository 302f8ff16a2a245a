/*
 * Runs per-frame state handling for a basic building. While upgrading, it hides the HUD tips and,
 * for one type, a ring particle. While researching, it updates the countdown from the research
 * start and duration and asks the server for fresh research info once time has run out. Otherwise,
 * for that same type, it restores the particle and mirrors the GalaxyModel science upgrade
 * countdown. isClientDetermineResearching keeps the server request to one per research:
 * StateResearching clears it after sending, and BeginResearch sets it again.
 */
using System;
using Sword;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 基础建筑.
/// </summary>
public class NormalBuilding : BuildingBase
{
    public NormalBuilding() { }

    /// <summary>
    /// Starts as true, so a building already researching when loaded can still send its first
    /// request.
    /// </summary>
    private bool isClientDetermineResearching = true;

    protected override void CustomUpdate()
    {
        base.CustomUpdate();

        switch (this.State)
        {
            //升级中
            case global::BuildingState.Upgrading:
                if (HudTips != null)
                {
                    HudTips.gameObject.SetActive(false);
                }

                if (this.Type == "b1011")
                {
                    Transform t = transform.FindChild("Particle_02(ring_2)");

                    if (t && t.gameObject.activeSelf)
                        t.gameObject.SetActive(false);
                }
                break;
            //研究中
            case global::BuildingState.Researching: StateResearching();
                break;
            default:
                // After the request is sent and until BeginResearch runs, this branch only reshows
                // the tips for type "b1014". It skips the particle and the science countdown.
                if (!isClientDetermineResearching)
                {
                    if (this.Type == "b1014")
                    {
                        if (HudTips != null)
                        {
                            HudTips.gameObject.SetActive(true);
                        }
                    }
                    return;
                }

                if (this.Type == "b1011")
                {
                    Transform t = transform.FindChild("Particle_02(ring_2)");

                    if (t && !t.gameObject.activeSelf)
                        t.gameObject.SetActive(true);
                }

                if (this.Type == "b1011")
                {
                    ScienceInfo info = Singleton<GalaxyModel>.Instance.UpgradingInfo;

                    // The countdown shows only while GalaxyModel reports an upgrade in progress.
                    bool isActive = (null != info && info.IsUpgrading);

                    if(this.CountDown != null && this.CountDown.gameObject != null)
                        this.CountDown.gameObject.SetActive(isActive);

                    if(isActive)
                    {
                        countDownLabel.text = info.CDStr;
                        countDownSlider.value = info.PercentUpgrade;
                    }
                }
                break;
        }
    }

    private void StateResearching()
    {
        if (HudTips != null)
        {
            HudTips.gameObject.SetActive(false);
        }

        // For example, a start of 500, a duration of 100 and a time of 550 give 50 s left and a
        // slider value of (100 - 50) / 100 = 0.5.
        int timeRemains = this.ResearchStartTime + this.ResearchDuration - TimeManager.GetServerTime();
        string sRemainTime = timeRemains.FormatCdTime();

        if (ArmyResearchCtrl.Instance && ArmyResearchCtrl.Instance.CurrentProcessingItem)
        {
            ArmyResearchCtrl.Instance.RefleshProgressBar(sRemainTime);
        }

        countDownLabel.text = sRemainTime;
        countDownSlider.value = (this.ResearchDuration - timeRemains) / (this.ResearchDuration * 1.0f);

        // Testing against -1 instead of 0 waits one extra second past the end before asking the
        // server.
        if (timeRemains <= -1 && isClientDetermineResearching)
        {
            List<object> args = new List<object>();
            args.Add(this.UID);

            TcpRpc.Call(RpcDispatch.RPC_SERVER_UPDATE_RESEARCH_INFO, args);

            isClientDetermineResearching = false;
        }
    }

    /// <summary>
    /// Sets the request flag again and passes ResearchTarget to the research controller. The
    /// building menu is refreshed only if this building is selected and the research window is
    /// closed; then the countdown is shown.
    /// </summary>
    public void BeginResearch()
    {
        isClientDetermineResearching = true;

        if (ArmyResearchCtrl.Instance)
        {
            ArmyResearchCtrl.Instance.BeginResearch(ResearchTarget);
        }

        if (CityBuildingCtrl.Instance && CityBuildingCtrl.Instance.SelectedBuilding == this && ArmyResearchCtrl.Instance && !ArmyResearchCtrl.Instance.IsWindowOpening)
        {
            BuildingMenu.Refresh();
        }

        this.CountDown.gameObject.SetActive(true);
    }

    /// <summary>
    /// Tells the research controller only when it has an item in progress, then hides the countdown
    /// and refreshes the menu.
    /// </summary>
    public void DoneResearch()
    {
        if (ArmyResearchCtrl.Instance && ArmyResearchCtrl.Instance.CurrentProcessingItem)
        {
            ArmyResearchCtrl.Instance.DoneResearch();
        }

        this.CountDown.gameObject.SetActive(false);
        BuildingMenu.Refresh();
    }
}
