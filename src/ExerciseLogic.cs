/*
 * Sets up a practice fight in which the player's own army attacks the player's own city.
 * InitAttack makes every soldier in SoldierUtil.soldierMap a deployable attacker. InitDefense
 * places the city's key buildings and those same soldiers as defenders, and preloads their
 * effects, bullets and audio. InitUI hides the panels a practice fight does not use. Ending the
 * fight or pressing return home both go straight to FightCtrl.StaticExitFight with no server
 * request, and the fight runs under DumbSync.
 */
using System.Collections.Generic;
using System;
using System.Text;

public class ExerciseLogic : FightLogic
{

    public ExerciseLogic()
    {
    }

    //test
    private void AddTestDeploySoldier(string type, int level, int amount)
    {
        string tmpServerId = string.Format(@"{0}", UnityEngine.Random.Range(100000, 1000000));
        string key = UtilString.GetIdFromTypeLevel(type, level);
        int hp = ArmyNatureInfo.GetHp(key);
        for (int i = 0; i < amount; i++)
        {
            AddDeploySoldier(tmpServerId, type, level, hp);
        }
    }
    /// <summary>
    /// Fills the deploy list with 30 level-1 soldiers of each of fifteen types, 450 in all.
    /// </summary>
    private void TestAddDeploySoldier()
    {
        AddTestDeploySoldier("s001", 1, 30);
        AddTestDeploySoldier("s002", 1, 30);
        AddTestDeploySoldier("s003", 1, 30);
        AddTestDeploySoldier("s004", 1, 30);
        AddTestDeploySoldier("s005", 1, 30);
        AddTestDeploySoldier("s006", 1, 30);
        AddTestDeploySoldier("s007", 1, 30);
        AddTestDeploySoldier("s010", 1, 30);
        AddTestDeploySoldier("s011", 1, 30);
        AddTestDeploySoldier("s012", 1, 30);
        AddTestDeploySoldier("s015", 1, 30);
        AddTestDeploySoldier("s016", 1, 30);
        AddTestDeploySoldier("s017", 1, 30);
        AddTestDeploySoldier("s018", 1, 30);
        AddTestDeploySoldier("s019", 1, 30);
    }
    /// <summary>
    /// Adds ten level-1 s001 defenders at the origin with 300 hp and command state 1, each drawing
    /// its own random id.
    /// </summary>
    private void TestAddDefenseSoldier()
    {
        for (int i = 0; i < 10; i++)
        {
            string tmpServerId = string.Format(@"{0}", UnityEngine.Random.Range(100000, 1000000));
            AddDefenseSoldier(tmpServerId, "s001", 1, 300, new UnityEngine.Vector2(0,0), 1);
        }
    }

    #region
	
    /// <summary>
    /// Each city soldier is offered once as a deployable unit, keeping its real server id and
    /// current hp. The population cap is the player's maximum population, copied into
    /// deployManager.
    /// </summary>
    public override void InitAttack(object attackData)
	{
        foreach (KeyValuePair<int, Soldier> kv in SoldierUtil.soldierMap)
        {
            int soldierId = kv.Key;
            Soldier soldier = kv.Value;
            UnityEngine.Vector2 pos = soldier.GetV2Pos();
            AddDeploySoldier(soldier.ServerId, soldier.Type, soldier.Level, soldier.Hp);
        }

        population = Sword.Singleton<UserData>.Instance.GetMaxPopulation();
        deployManager.MaxPopulation = population;
	}

	/// <summary>
	/// Bullet keys are built from type plus level, while effects and audio are loaded by type only.
	/// Soldiers keep their current map position and pass their commandState as an int.
	/// </summary>
	public override void InitDefense(object dataObj)
	{
        CityBuildingCtrl bsc = CityBuildingCtrl.Instance;
        //building
        foreach (KeyValuePair<string, BuildingBase> kv in bsc.KeyBuildings)
        {
            BuildingBase building = kv.Value;
            Int2 coordinate = building.Coordinate;
            AddDefenseBuilding(building.ID, building.Type, building.Level, coordinate);
            EffectManager.InitFightEffectsForBuilding(building.Type);
            BulletManager.InitFightBullets(FightBuildingDataInfo.GetBullet(UtilString.GetIdFromTypeLevel(building.Type, building.Level)));
            AudioManager.InitFightAudioForBuilding(building.Type);
        }

        //soldier
        foreach (KeyValuePair<int,Soldier> kv in SoldierUtil.soldierMap)
        {
            Soldier soldier = kv.Value;
            UnityEngine.Vector2 pos = soldier.GetV2Pos();
            AddDefenseSoldier(soldier.ServerId, soldier.Type, soldier.Level, soldier.Hp, pos, (int)soldier.commandState);
            EffectManager.InitFightEffectsForSoldier(soldier.Type);
            BulletManager.InitFightBullets(ArmyNatureInfo.GetString(UtilString.GetIdFromTypeLevel(soldier.Type, soldier.Level), "Bullet"));
            AudioManager.InitFightAudioForSoldier(soldier.Type);
        }
	}
	
	/// <summary>
	/// Runs the base UI setup first, so these hide calls override whatever it made visible.
	/// </summary>
	public override void InitUI()
	{
		base.InitUI();

        FightCommonUI fbc = FightCommonUI.Instance();
        fbc.SetResourceVisible(false);
        fbc.SetHasResourceVisible(false);
        fbc.SetHeaderVisible(false);
        fbc.SetTimeVisible(false);
        fbc.HideYuanBingBtn();
    }
    // Practice has no preparation: the fight starts as it opens, so the heartbeat checks its result.
    public override void StartFight()
    {
        stage = FightStage.started;
    }
    public override void InitFightSync()
    {
        fightSync = new DumbSync();
    }

    /// <summary>
    /// Leaves at once. StaticExitFight sets backToHome to false when it is unset, so the fight
    /// returns to the scene its logic reports.
    /// </summary>
    public override void ReqEndFight(bool isCheck = true)
    {
        FightCtrl.StaticExitFight();
    }

    /// <summary>
    /// Flags other than these four are ignored. The soldier button click clears the selection
    /// rather than choosing a soldier.
    /// </summary>
    protected override void UIBtnClickCb(FightCommonUI.ButtonFlag flag)
    {
        if (flag == FightCommonUI.ButtonFlag.reutrnhome)
        {
            FightCtrl.StaticExitFight();
        }
        else if (flag == FightCommonUI.ButtonFlag.autoai)
        {
            FightCtrl.instance.ReverseAutoAI();
        }
        else if (flag == FightCommonUI.ButtonFlag.soldierbtnclick)
        {
            SelectArmy.UnselectAllSoldiers();
        }
        else if (flag == FightCommonUI.ButtonFlag.selectall)
        {
            SelectArmy.SelectAllAttackSoldier();
        }
    }

	#endregion
}
