/*
 * Fight scene hooks. Init sets the fight camera, registers a FightCtrl module, publishes it
 * through FightCtrl.instance and starts the fight entry flow. CLear empties the fight model,
 * audio, that controller, and the shared soldier and building maps.
 */
using UnityEngine;
using Sword;
public class SceneFight : Sword.Singleton<SceneFight>,IScene
{
    public SceneFight() { }

    #region IScene

    public void Init()
    {
        MainCamera.Instance.SetFightCamera();
        FightCtrl mFightCtr = (FightCtrl)ModuleManager.AddModule(typeof(FightCtrl), "FightCtrl");
        FightCtrl.instance = mFightCtr;
        StaterEnterFight.Start();
    }
    public void CLear()
    {
        Main.SceneClear();
        FightModel.Instance.CLear();
		FightLoginManager.CLear();
		AudioManager.Clear();
        if (FightCtrl.instance != null)
        {
			FightCtrl.instance.Clear();
        }
        SoldierUtil.attackSoldierMap.Clear();
        SoldierUtil.defenseSoldierMap.Clear();
        FBManager.Instance().fightBuildingMap.Clear();
    }
    #endregion
}
