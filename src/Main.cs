using UnityEngine;
using System;
using System.Collections.Generic;  //导入Dictionary的包  

using Sword;
using NewbieGuide;
using ProtoBuf;


public class Main : SingletonComUpdate<Main>
{
    public delegate void RunAfterInitDelegate();
    public static RunAfterInitDelegate onRunAfterInit;

    public static bool IsQuitDialogOpening = false;

    bool isQuit = false;

    public override void ComUpdate()
    {
        base.ComUpdate();

        #if !UNITY_IOS
        if (!Singleton<GameStarterSetting>.Instance.IsStarter)
        {
            return;
        }

        if (Singleton<GameStarterSetting>.Instance.IsBack && Input.GetKeyDown(KeyCode.Escape))
        {
            ThirdPlatformLogin.UnityCallSDKExit();
        }
        #endif
        if (Time.frameCount % 30 == 0)
        {
            Singleton<ViewMgr>.Instance.Update();
        }
    }

    public static void OpenQuitDialog()
    {
        if (!Singleton<GameStarterSetting>.Instance.IsStarter)
        {
            return;
        }

        if (Singleton<GuideModel>.Instance.StateGuide == GuideModel.NewbieState.Running)
        {
            return;
        }

        IsQuitDialogOpening = true;
        string message = "退出游戏?";
        string[] btnTxts = { "确定", "取消" };
        AlertDialog.ShowDialog(OnQuitDialog, null, "退出游戏", message, btnTxts, AlertDialog.Style.BeAttack);
    }

    public static void DoQuit()
    {
        Application.Quit();
        SingletonMonoBehaviour<MainLoop>.Instance.Clear();
    }

    static void OnQuitDialog(bool ok, System.Object args)
    {
        if (ok)
        {
            DoQuit();
        }

        TimeManager.RunAfterFrame(1, ResetQuitDialog);
    }

    static void ResetQuitDialog(System.Object param)
    {
        IsQuitDialogOpening = false;
    }

    void OnApplicationQuit()
    {
        if (isQuit)
        {
            return;
        }

        isQuit = true;

        Debug.LogError("application quit");

        SCLocalNotification.RegisterAllLocal();

        Login.SDKLogOut();
        Net.Clear();
        ClientStore.SavePlayerPrefs();

        AssetManager.ClearUnuseResouce();
        GC.Collect();
    }

    void OnApplicationPause(bool pause)
    {
        SCLocalNotification.OnLogout(pause);
    }

    public void OnSdkLogOut()
    {
        Login.BackToLoginPanel();
    }

    public static bool IsInFightScene()
    {
        return Singleton<SceneManager>.Instance.CurrentType == SceneType.Fight;
    }

    public static bool IsInCity()
    {
        return Singleton<SceneManager>.Instance.CurrentType == SceneType.MainCity;
    }

    public static void ClearSceneMain(bool isDelete)
    {
        StaticShowLoading.EndMainSceneAnimation();
        CityBuildingCtrl.ResetBuildingsParent();
        FarmerCrystal.ShowAllFarmers();
        FightCtrl.IsExitingFight = false;

        if (CityBuildingCtrl.Instance != null)
        {
            CityBuildingCtrl.Instance.Clear(isDelete);
        }

        if (SingletonMonoBehaviour<OuterCityCtrl>.Instance)
        {
            SingletonMonoBehaviour<OuterCityCtrl>.Instance.Clear();
        }

        if (ArmyResearchCtrl.Instance != null)
        {
            ArmyResearchCtrl.Instance.Clear(isDelete);
        }

        if (BuildingInfoCtrl.Instance != null)
        {
            BuildingInfoCtrl.Instance.Clear(isDelete);
        }

        if(CityGuide.Instance != null)
        {
            CityGuide.Instance.Clear();
        }

        if (AllianceVanguardMgr.Instance != null)
        {
            AllianceVanguardMgr.Instance.Clear();
        }

        SevenDaysEvent.Clear();

        AllianceCtrl.Clear();

        BuildingShop.Clear();

        TrainArmyCtrl.Clear();
        MainInfo.Clear();
        CashShop.Clear();
        SoldierInfoCtrl.Clear();
        Ranking.Clear();

        TroopReview.Clear();

        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.Settings);
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.Notice);
        Strategy.Clear();
        StrengthGuide.Clear();

        MonthCard.Clear(isDelete);
        FirstCharge.Clear();
        DiscountSale.Clear();
        ChargeRewards.Clear();

        FightChoose.Clear();
		FightCommonUI.Clear();  
        Rank.Clear(false);
        ArenaCtrl.Clear();
        CompletedImmediately.Clear();
        TrainSoldierTip.Clear(false);

        if (Chat.Instance() != null)
        {
            Chat.Instance().Active(false);
        }

        PvpFightChoose._Clear();

        AccountInformation.Clear();

        ProduceSoldierCtrl.Clear();

        Email.Clear();

        NewMessageCount.Clear();
        FightDialog.Clear();
        EvpCtrl.Clear();
        Singleton<ViewMgr>.Instance.Close(typeof(MainInfo).Name);
        SelectArmy.Clear();
        MoveArmy.Clear();

        StarSystem.Clear();
        ArmyMenu.Clear();
        EvpArmyMenu.Clear();
        LoginActivity.Clear();
        AudioManager.Clear();

        ArenaResult.Clear();
        ExtraTip.Clear();

        StarcraftFundCtrl.Clear();

        if (!isDelete)
        {
            return;
        }

        AssetManager.ClearUnuseResouce();
        GC.Collect();

        PveBattleResult.Clear();
        PvpBattleResult.Clear();
        EduBattleResult.Clear();

        ServerList.Clear();
        
        FarmerCrystal.DelAllFarmer();

        BattleReportInfo.Clear();
        WeaponSystem.Clear();
        GoldenCompass.Clear();

        LoginSignedReward.Clear();
        LoginReward.Clear();
        SpaceSystem.Clear();

        SoldierUtil.Clear();

        SundriesManager.Clear();
        SundriesUI.Clear();

        BuildingSpeedUp.Clear();
    }

    public static void InitSceneMain()
    {
        Singleton<SceneManager>.Instance.GoToScene(SceneType.MainCity);
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo);
    }
    public void InitCity()
    {
        StaterEnterCity.Start();
    }

    public void ClearCity()
    {

    }

    public static void ClearUserData()
    {
        Singleton<BuildingModel>.Instance.Clear();
        NewbieGuideCtrl.Clear();
        Chat.Clear();
        FightChooseCtrl.ClearPVEFubenData();
        EvpCtrl.ClearUserData();
        VisitCtrl.ClearUserData();
        PvpFightChoose.Clear();
        SundriesManager.Clear();

        onRunAfterInit = null;

        Singleton<UserData>.Instance.Clear();
        SingletonMonoBehaviour<TaskManager>.Instance.Clear();
    }

    public static void ReturnToLogin()
    {
        ClearSceneMain(true);
    }

    public static void S2CMessage(object json)
    {
        string msg = json.ToString();
        TinyTip.Instance().SetTip(msg);
    }

    public static void S2CAlertMessage(object json)
    {
        List<object> args = (List<object>)json;
        string message = (string)args[0];
        if (string.IsNullOrEmpty(message))
        {
            UtilLog.LogNormal("server show bad tiny tips");
            return;
        }

        UtilLog.LogDebug("S2CAlertMessage=" + message);
        AlertDialog.ShowDialog(null, null, "提示", message, new string[] { "确定" }, AlertDialog.Style.Welcome);
    }

    public static void SceneClear()
    {
        BetterList<Soldier> soldierList = SoldierUtil.soldierList; 
        if(soldierList != null && soldierList.size > 0)
        {
            int cnt = soldierList.size;
            for(int i = 0; i < cnt; ++i)
            {
                Soldier soldier = soldierList[i];
                GameObjectUtil.DestroySelf(soldier.gameObject);
            }
        }
        SoldierUtil.Clear();

        if (CityBuildingCtrl.Instance != null)
        {
            CityBuildingCtrl.Instance.Clear(true);
        }

        FBManager.Clear();

        BuildingFarmer.DelAllFarmer();
        FarmerCrystal.DelAllFarmer();

        BuildingHud.HideCreateCancelBtn();
    }
}
