/*
 * Plays the story dialogs configured before or after a battle. The list of dialog IDs comes from
 * the EvpAttribute table for Evp battles or the FubenMap table for dungeons. All four public
 * methods feed ShowBattleDrama, which queues the dialogs only when isFirstTime is true. It either
 * runs the caller's callback at once or attaches it to the last dialog.
 */
using System;

namespace Sword
{
    public static class DramaManager
    {
        //Evp部分
        public static void ShowEvpPreDrama(int evpid, bool isFirstTime, Action callback)
        {
            // The config value must be an object array; any other type becomes null and
            // ShowBattleDrama treats it as an empty list.
            object[] dramaList = ConfigMgr.GetValue("EvpAttribute", evpid.ToString(), "preDramaList") as object[];
            ShowBattleDrama(dramaList, isFirstTime, callback);
        }

        public static void ShowEvpSurDrama(int evpid, bool isFirstTime, Action callback)
        {
            object[] dramaList = ConfigMgr.GetValue("EvpAttribute", evpid.ToString(), "surDramaList") as object[];
            ShowBattleDrama(dramaList, isFirstTime, callback);
        }



        /// <summary>
        /// 战前剧情
        /// </summary>
        public static void ShowBattlePreDrama(int dungeonID, bool isFirstTime, Action callback)
        {
            object[] dramaList = ConfigMgr.GetValue("FubenMap", dungeonID.ToString(), "preDramaList") as object[];
            ShowBattleDrama(dramaList, isFirstTime, callback);
        }

        /// <summary>
        /// 战后剧情
        /// </summary>
        public static void ShowBattleSurDrama(int dungeonID, bool isFirstTime, Action callback)
        {
            object[] dramaList = ConfigMgr.GetValue("FubenMap", dungeonID.ToString(), "surDramaList") as object[];
            ShowBattleDrama(dramaList, isFirstTime, callback);
        }

        private static void ShowBattleDrama(object[] arrDramaID, bool isFirstTime, Action callback)
        {
            // When this is not the first time, or no dialogs are configured, the callback runs at
            // once and synchronously, and the newbie guide is left as it is.
            if (isFirstTime == false || arrDramaID == null || arrDramaID.Length == 0)
            {
                if (callback != null)
                {
                    callback();
                }
                return ;
            }

            // The guide is switched off for the whole sequence and is switched back on only by the
            // last dialog's callback.
            SingletonMonoBehaviour<NewbieGuideMgr>.Instance.SetActive(false, 0);
            DialogEntity entity = null;
            for (int i = 0, iMax = arrDramaID.Length; i < iMax; i++)
            {
                entity = Singleton<DialogMgr>.Instance.CreateEntity(arrDramaID[i].ToString());

                // Only the last entity carries the callback. For IDs [a, b, c], the entities for a
                // and b get none and c's entity runs it.
                if (i == iMax - 1)
                {
                    entity.Callback = () =>
                    {						
                        // The caller's callback runs before the guide is turned back on.
                        if (callback != null)
                        {
                            callback();
                        }
                        SingletonMonoBehaviour<NewbieGuideMgr>.Instance.SetActive(true, 0);
                    };
                }

                Singleton<DialogMgr>.Instance.AddText(entity);
            }
        }
    }
}
