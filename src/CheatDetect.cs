/*
 * Forwards a soldier's or building's current HP, ground and air attack and attack interval to the
 * active fight's FightSync queue. It silently does nothing when there is no fight controller,
 * fight logic or sync object.
 */
using UnityEngine;

public class CheatDetect
{
    public static void SyncSoldierInfo(Soldier soldier)
    {
        if (FightCtrl.instance == null || FightCtrl.instance.fightLogic == null)
            return;
        FightSync fightSync = FightCtrl.instance.fightLogic.fightSync;
        if (fightSync != null)
        {
            fightSync.AddSoldierInfoEvent(soldier.ServerId, soldier.Hp, soldier.GroundAttack, soldier.AirAttack, soldier.attackInterval);
        }
    }

    public static void SyncBuildInfo(FightBuilding building)
    {
        if (FightCtrl.instance == null || FightCtrl.instance.fightLogic == null)
            return;
        FightSync fightSync = FightCtrl.instance.fightLogic.fightSync;
        if (fightSync != null)
        {
            fightSync.AddBuildingInfoEvent(building.ServerId, building.Hp, building.GroundAttack, building.AirAttack, building.attackInterval);
        }
    }
}
