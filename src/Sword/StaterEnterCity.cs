/*
 * Queues the steps for entering the main city on the TaskManager and starts them. The steps show
 * the loading screen, switch the starter timer off and swap the static loading visuals. They add
 * city modules only when their instance is absent, add a TaskBuilding that creates city buildings,
 * and reset army and fight state. They then run a one-shot Main.onRunAfterInit callback. The last
 * step opens the main info view, closes loading, broadcasts a view refresh, switches the timer
 * back on and records the interGame statistic step.
 */
using Sword;
using UnityEngine;

namespace Sword
{
    class StaterEnterCity
    {
        public static void Start()
        {
            UtilLog.LogNormal("enter City");

            // 添加回到主城5s无操作回到城外功能
            SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(() =>
            {
                // Set back to true in the last queued step, once loading has ended.
                Singleton<GameStarterSetting>.Instance.IsTimer = false;


                Loading.BeginShow(Loading.LoadingType.AutoProgress);
                Loading.SetSlider(0, 100);
            });

            SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(() =>
            {
                StaticShowLoading.ShowStatic(staticType.mainScene, true);
                StaticShowLoading.ShowStatic(staticType.pveScene, false);
            });
            SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(() =>
            {
                // Unity's bool conversion treats a missing or destroyed instance as false, so
                // re-entering the city does not add a second module.
                if (!EvpLimit.Instance)
                {
                    ModuleManager.AddModule(typeof(EvpLimit), "Evp Limit");
                }
            });

            // 添加回到主城5s无操作回到城外功能
            SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(() =>
            {
                if (!SingletonMonoBehaviour<OuterCityCtrl>.Instance)
                {
                    ModuleManager.AddModule<OuterCityCtrl>();
                }
            });

            //create building
            SingletonMonoBehaviour<TaskManager>.Instance.AddTask(
                TaskManager.Instance.gameObject.AddComponent<TaskBuilding>());

            SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(() =>
            {
                // SevenDaysEvent is added only outside the newbie guide; CityGuide is ensured
                // either way.
                if (!SevenDaysEvent.Instance && !NewbieGuide.NewbieGuideCtrl.IsRunningGuide())
                {
                    ModuleManager.AddModule(typeof(SevenDaysEvent), "Seven Days Event");
                }

                if (!CityGuide.Instance)
                {
                    ModuleManager.AddModule(typeof(CityGuide), "City Guide");
                }
            });
            //公会先锋官
            SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(() =>
            {
                if (!AllianceVanguardMgr.Instance)
                {
                    ModuleManager.AddModule(typeof(AllianceVanguardMgr), "Alliance Vanguard Mgr");
                }
            });

            SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(() =>
            {
                AudioManager.PlayMainSceneBg();
                // PVE fuben data is requested only when none has been initialised yet, so repeated
                // city entries skip the request.
                if (!FightChooseCtrl.HasInitFubenData())
                {
                    FightChooseCtrl.GetPVEFubenData();
                }
            });

            SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(() =>
            {
                // These resets and inits run on every city entry, clearing army selection,
                // movement, menu and fight state.
                FightRpc.ReqLeftHelpSoldierTimes();
                ProduceSoldierCtrl.Clear();
                SelectArmy.Init();
                MoveArmy.Init();
                ArmyMenu.Clear();
                FightCtrl.StaticExitFight();
                EvpCtrl.Init();
                PvpFightChoose.Init();
                SundriesManager.Init();
                SpaceSystem.Init();
            });

            //执行游戏进入City时执行的方法
            SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(() =>
            {
                if (Main.onRunAfterInit != null)
                {
                    Main.onRunAfterInit();
                }
                // Cleared after running, so the callback fires at most once; a callback assigned
                // later runs on the next city entry.
                Main.onRunAfterInit = null;
            });

            SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(() =>
            {

                Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo);
                    
                // 恢复摄影机偏移，用于处理玩家刚刚降临主城
                MainCamera.Instance.RecoveryTransform();
                Loading.EndShow();
                GlobalDispatcher.Instance.Dispatch(GlobalNotifyName.VIEW_NOTIFY_REFRESH, null);
                Singleton<GameStarterSetting>.Instance.IsTimer = true;
                // interGame posts the final timing and switches statistic recording off until the
                // next start step.
                LoginStatisticMgr.RecordStep(RecordType.interGame);
            });


            SingletonMonoBehaviour<TaskManager>.Instance.StartTask();
        }
    }
}
