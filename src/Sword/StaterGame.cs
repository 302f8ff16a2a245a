/*
 * Bootstraps the game: it opens the logo panel at once, then queues the startup pipeline on the
 * TaskManager and starts it. The first step adds the Loading, MainLoop, AudioManager and Net
 * modules, shows loading and plays the login music. The second step opens statistic recording.
 * Component tasks follow in this order: version, resource update, settings, old config, new
 * config, Sword, main, modules, SDK, login and start. The pipeline ends by closing the logo and
 * marking the game started.
 */
using Sword;

namespace Sword
{
    class StaterGame
    {
        public static void Start()
        {
            // Opened directly rather than queued, so the logo shows before any task runs; a queued
            // step after TaskStart closes it.
            LogoPanel.Open();

            SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(() =>
            {
                //初始化加载 和修改Mainloop中的onload
                ModuleManager.AddModule(typeof(Loading), "Loading");
                //设置后台主循环物体
                TaskManager.Instance.gameObject.AddComponent<MainLoop>();
                ModuleManager.AddModule(typeof(AudioManager), "AudioManager");
                ModuleManager.AddModule(typeof(Net), "Net");
                Loading.BeginShow(Loading.LoadingType.AutoProgress);
                //开始播放登陆界面声音背景
                AudioManager.PlayLoginBg();
            });

            //记录源码开始时间
            SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(() =>
            {
                // Resets the statistic clock, and each later step reports the seconds since the
                // one before. Nothing is sent when IsRecordPoint is false.
                LoginStatisticMgr.RecordStep(RecordType.start);
            });

            // Every task below is added as a component on the TaskManager's own GameObject and
            // handed to the manager in this order.
            SingletonMonoBehaviour<TaskManager>.Instance.AddTask(
                TaskManager.Instance.gameObject.AddComponent<TaskVersion>());

            //macorsUpdate更新资源管理
            SingletonMonoBehaviour<TaskManager>.Instance.AddTask(
                TaskManager.Instance.gameObject.AddComponent<TaskResourceUpdate>());

            //load setting加载设置
            SingletonMonoBehaviour<TaskManager>.Instance.AddTask(
                TaskManager.Instance.gameObject.AddComponent<TaskSetting>());

            ////加载旧配置
            SingletonMonoBehaviour<TaskManager>.Instance.AddTask(
                TaskManager.Instance.gameObject.AddComponent<TaskOldConfig>());

            ////初始化配置文件
            SingletonMonoBehaviour<TaskManager>.Instance.AddTask(
                TaskManager.Instance.gameObject.AddComponent<TaskNewConfig>());
			
			//加载Sword.dll
			SingletonMonoBehaviour<TaskManager>.Instance.AddTask(
				TaskManager.Instance.gameObject.AddComponent<TaskSword>()); 

            // load main done
            SingletonMonoBehaviour<TaskManager>.Instance.AddTask(
                TaskManager.Instance.gameObject.AddComponent<TaskMain>());

            //load module
            SingletonMonoBehaviour<TaskManager>.Instance.AddTask(
                TaskManager.Instance.gameObject.AddComponent<TaskModule>());

            // start SDK
            SingletonMonoBehaviour<TaskManager>.Instance.AddTask(
                TaskManager.Instance.gameObject.AddComponent<TaskSDK>());

            //登陆游戏 账户登陆   socket——connect  ini config
            SingletonMonoBehaviour<TaskManager>.Instance.AddTask(
                TaskManager.Instance.gameObject.AddComponent<TaskLogin>());

            //执行getPlayer。下载角色{主城、关卡}
            SingletonMonoBehaviour<TaskManager>.Instance.AddTask(
                TaskManager.Instance.gameObject.AddComponent<TaskStart>());

            SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(() =>
            {
                LogoPanel.Close();
                // The accountPanel step reports the seconds since the start step, if recording is
                // on.
                LoginStatisticMgr.RecordStep(RecordType.accountPanel);
            });

            SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(() =>
            {
                // Last queued step: IsStarter is set and unused resources are cleared.
                Singleton<GameStarterSetting>.Instance.IsStarter = true;
                AssetManager.ClearUnuseResouce();
            });
            //开始任务
            SingletonMonoBehaviour<TaskManager>.Instance.StartTask();
        }
    }
}
