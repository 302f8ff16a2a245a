/*
 * Drives the arena PvP fight. OnFirstDeploy flushes queued sync events and, if the fight is still
 * preparing, starts the timed phase by stamping endPrepareTime. HeartBeat turns that stamp into
 * the countdown shown in FightCommonUI and forces the result when the time is up. EndFight reads
 * the server's result list and opens ArenaResult. It also points the result panel's button at
 * FightCtrl's exit-and-run helper and stops the replay recording.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sword;

using Transform = UnityEngine.Transform;

public class ArenaFightLogic : FightLogic
{
    float endPrepareTime;

    /// <summary>
    /// Switches to the timed phase; HeartBeat counts down from endPrepareTime from then on.
    /// </summary>
    protected void OnPrepareEnd()
    {
        stage = FightStage.started;
        endPrepareTime = Time.realtimeSinceStartup;
    }

    protected void ModifyCountDownSeconds(int leftTime, bool preparing)
    {
        SetHeaderTime(true);

        FightCommonUI fcUI = FightCommonUI.Instance();
        fcUI.RefreshLeftTime(leftTime, preparing);
    }

    protected override void OnFirstDeploy()
    {
        UtilLog.LogNormal("OnFirstDeploy~~~~~~~");
        // Queued fight events are sent before the stage changes and before the base deployment
        // handling runs.
        fightSync.SyncAllEvent();
        // The guard keeps later calls from restarting the countdown once the stage has left
        // preparing.
        if (stage == FightStage.preparing)
        {
            OnPrepareEnd();
        }
        base.OnFirstDeploy();
    }

    public override void EndFight(object rpcData)
    {
        base.EndFight(rpcData);

        // rpcData layout: 0 win flag, 1 destroy percent, 2 own current rank, 3 enemy name, 4 enemy
        // old rank, 5 enemy type, 6 rank change, 7 stars, 8 star gold. Elements 0 to 6 must be
        // boxed Int64 or string values, because they are cast directly.
        List<object> itemList = (List<object>)rpcData;
        stage = FightStage.end;

      int isWin = (int)(Int64)itemList[0];
      int destroyPercent = (int)(Int64)itemList[1];
      int myCurRank = (int)(Int64)itemList[2];

      string enemyName = (string)itemList[3];
      int enemyOldRank = (int)(Int64)itemList[4];
      string enemyType = (string)itemList[5];
      int rankIncr = (int) (Int64) itemList[6];

      int star =  UtilList.ToInt(itemList,7);
      int starGolds =  UtilList.ToInt(itemList,8);

      // Only a value of exactly 1 counts as a win; 0 or any other value is shown as a defeat.
      bool won = isWin == 1 ? true : false;

       // The enemy name and enemy type fill Open's fourth and fifth parameters, and the current
       // and old ranks fill its second and third.
       ArenaResult.Open(won,myCurRank,enemyOldRank,enemyName,enemyType,rankIncr, destroyPercent,star,starGolds);

       // This must be set before the player can press return; Open delays showing that button by
       // 1.5 seconds.
       ArenaResult.onBtnClick = (ArenaResult.BtnClickDelegate)FightCtrl.StaticExitFightAndRun;

       FightCommonUI.Instance().SetVisible(false);

       ReplayManager.StopRecord();
    }

    public override void InitUI()
    {
        base.InitUI();
        FightCommonUI fcUI = FightCommonUI.Instance();
        fcUI.SetResourceVisible(false);
        fcUI.SetHasResourceVisible(false);
        fcUI.HideYuanBingBtn();

        // Writes the attacker's and defender's fight power into two labels under FightPowerLabel.
        Transform fightPowerTransform = UtilUnity.FindChild(FightCommonUI.myui.transform, "FightPowerLabel");

        UtilUnity.FindChild(fightPowerTransform, "atkFightPower").GetComponent<UILabel>().text =
            string.Format("战斗力:{0}", attackFightPower);

        UtilUnity.FindChild(fightPowerTransform, "defFightPower").GetComponent<UILabel>().text =
            string.Format("战斗力:{0}", defFightPower);
    }

    public override void Init(object attackData, object defenseData)
    {
        // Marks the fight as PvP before base.Init runs.
        FightCtrl.fightType = FightCtrl.FightType.PvpFight;
        base.Init(attackData, defenseData);
    }
	
	public override void StartFight()
	{
		fightStartTime = Time.realtimeSinceStartup;
		stage = FightStage.preparing;
    }

    public override void HeartBeat()
    {
        if (stage == FightStage.prepareEnd)
        {
            return;
        }

        float now = Time.realtimeSinceStartup;
        // When the IsNewRally config flag is set, the header timer is hidden during preparation.
        if (stage == FightStage.preparing && (bool)FunctionConfig.IsNewRally == true)
        {
            SetHeaderTime(false);
        }

        if (stage == FightStage.started )
        {
            // Same countdown as the timed phase elsewhere. For example, with a 180 s limit and
            // 60.4 s since the first deployment, played rounds to 60 and 120 seconds are shown.
            int pvpPlayedTime = Mathf.RoundToInt(now - endPrepareTime);
            int pvpLeftTime = maxPvpFightTime - pvpPlayedTime;

            if (pvpLeftTime <= 0)
            {
                SetResult();
                pvpLeftTime = 0;
            }
            ModifyCountDownSeconds(pvpLeftTime, false);
        }
    }



    /// <summary>
    /// Handles the arena's own buttons here: ending the fight, toggling auto AI and clearing the
    /// soldier selection. Any other flag falls through to FightLogic.
    /// </summary>
    protected override void UIBtnClickCb(FightCommonUI.ButtonFlag flag)
    {
        if (flag == FightCommonUI.ButtonFlag.over)
        {
            ReqEndFight();
        }
        else if (flag == FightCommonUI.ButtonFlag.autoai)
        {
            FightCtrl.instance.ReverseAutoAI();
        }
        else if (flag == FightCommonUI.ButtonFlag.soldierbtnclick)
        {
            SelectArmy.UnselectAllSoldiers();
        }
        else
        {
            base.UIBtnClickCb(flag);
        }
    }
    //摄像机初始化
    public override void PlayCameraInitEffect()
    {
        MainCamera.Instance.SetPvpDefaultCamera();
    }
}
