/*
 * Static wrappers that send login, registration, payment, economy, quest and custom events to an
 * Android analytics SDK class through JNI. Each one returns at once when the game starter setting
 * turns the SDK off. Otherwise it creates an AndroidJavaClass for the SDK's Java class and calls a
 * single static method with the arguments.
 */
using UnityEngine;

namespace Sword
{
    public class SDKReYun
    {
        public enum Gender
        {
            //男  
            reyun_m,
            //女
            reyun_f,
            //其它
            reyun_o
        }
        public enum QuestStatus
        {
            //进度开始
            reyun_start,

            //进度完成
            reyun_done,

            //进度失败
            reyun_fail
        }
        public struct strutDict
        {
            public string key;
            public string value;
        }
        //登录
        public static void Game_Login(string account, string serverId, int level = 0, Gender genders = Gender.reyun_o, string age = "10")
        {
            if (!Singleton<GameStarterSetting>.Instance.IsReYun)
            {
                return;
            }
            // AndroidJavaClass reaches Java through JNI, which exists only in Android builds.
            AndroidJavaClass jcs = new AndroidJavaClass("com.reyun.sdk.ReYun");
            // Arguments go in the Java method's order: account, level, serverId.
            jcs.CallStatic("setLoginWithAccountID", account, level, serverId);//透传level serverId
        }

        //玩家注册
        public static void Game_Register(string account, string serverId = "default", string accountType = "default", string gender = "", string age = "10")
        {
            if (!Singleton<GameStarterSetting>.Instance.IsReYun)
            {
                return;
            }
            AndroidJavaClass jcs = new AndroidJavaClass("com.reyun.sdk.ReYun");
            // The Java order here is account, accountType, gender, age, serverId, so serverId
            // moves from second place to last.
            jcs.CallStatic("setNRegisterWithAccountID", account, accountType, gender, age, serverId);
        }

        //设置充值
        public static void Game_SetPayment(string transactionId, string paymentType, string currencyType, float currencyAmount, float virtualCoinAmount, string iapName, long iapAmount, int level)
        {
            if (!Singleton<GameStarterSetting>.Instance.IsReYun)
            {
                return;
            }

            AndroidJavaClass jcs = new AndroidJavaClass("com.reyun.sdk.ReYun");
            // Eight arguments are passed in declared order; C# float and long map to Java float
            // and long through JNI.
            jcs.CallStatic("setPayment", transactionId, paymentType, currencyType, currencyAmount, virtualCoinAmount, iapName, iapAmount, level);
        }

        //虚拟币消费统计
        public static void Game_SetEconomy(string itemName, long itemAmount, float itemTotalPrice, int level)
        {
            if (!Singleton<GameStarterSetting>.Instance.IsReYun)
            {
                return;
            }

            AndroidJavaClass jcs = new AndroidJavaClass("com.reyun.sdk.ReYun");
            // Item name, amount, total price and level are passed in declared order.
            jcs.CallStatic("setEconomy", itemName, itemAmount, itemTotalPrice, level);
        }

        //任务统计
        public static void Game_Quest(string questId, string status, string questType, int level)
        {
            if (!Singleton<GameStarterSetting>.Instance.IsReYun)
            {
                return;
            }

            AndroidJavaClass jcs = new AndroidJavaClass("com.reyun.sdk.ReYun");
            // Quest id, status string, quest type and level are passed as given, without any
            // checks.
            jcs.CallStatic("setNQuest", questId, status, questType, level);
        }

        //简化的自定义事件统计
        public static void Game_SetEvent(string eventName, string key, string value)
        {
            if (!Singleton<GameStarterSetting>.Instance.IsReYun)
            {
                return;
            }
            AndroidJavaClass jcs = new AndroidJavaClass("com.reyun.sdk.ReYun");
            // A single key/value pair is sent along with the event name.
            jcs.CallStatic("setNEvent", eventName, key, value);
        }
   }
}
