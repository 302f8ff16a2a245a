/*
 * Global startup switches held on a singleton, most of them plain public flags with defaults. Only
 * IsTouch has a side effect: setting it shows or hides the FingerManager GameObject, so touch
 * input follows the flag.
 */
using UnityEngine;

namespace Sword
{
    internal class GameStarterSetting : Singleton<GameStarterSetting>
    {
        public bool IsReYun = true;
        public bool IsStarter;
        public bool IsTestIn = true;
        public bool IsResourceUpdate;
        public bool IsShowLog;
        public bool IsNeedFPS;
        public bool IsPushNotication = true;
        public bool IsAutoLogin;
        public bool IsBack = true;
        public bool IsTimer = true;
        public bool IsAllApkUpdate = true;
        public bool IsRecordPoint = true;

        private bool _IsTouch = false;

        public bool IsTouch
        {
            get
            {
                return _IsTouch;
            }
            set
            {
                _IsTouch = value;
                SingletonMonoBehaviour<FingerManager>.Instance.gameObject.SetActive(_IsTouch);
            }
        }
    }
}
