/*
 * Singleton holding the current fight's state and the map the player is logged into. Setting
 * CurrentType to a new inner or outer value merges the other map into the main scene and starts
 * replay recording after a delay. CLear resets everything without those side effects.
 */
using UnityEngine;

namespace Sword
{
    class  FightModel : Singleton<FightModel>
    {
        public int DestoryRate; //**外城重生率
        public int star;
        public UnitState unitState;
        public int CurLevel;//新手期中卡关卡


        private LoginType currentType = LoginType.LoginNone;//当前登录地图 0 内城 1 外城
        public LoginType CurrentType
        {
            get { return currentType; }

            set
            {
                // Assigning the same value or LoginNone is ignored, so merging and recording start
                // only on a real switch.
                if (currentType != value && value != LoginType.LoginNone)
                {
                    currentType = value;
                    if (value == LoginType.LoginInner)
                    {
                        StaticShowLoading.MainScene.MergeOuter();
                        TimeManager.RunAfterTime(1, (object obj) =>
                        {
                            ReplayManager.StartRecord();
                        }, null);
                    }
                    else if (value == LoginType.LoginOuter)
                    {
                        StaticShowLoading.MainScene.MergeInner();
                        TimeManager.RunAfterTime(1, (object obj) =>
                        {
                           
                            ReplayManager.StartRecord();
                        }, null);
                    }
                }
            }
        }

        public void CLear()
        {
            star = 0;
            DestoryRate = 0;
            // The field is written directly and bypasses the setter; because it goes back to
            // LoginNone, the next inner or outer assignment triggers the merge again.
            currentType = LoginType.LoginNone;
            unitState = UnitState.StateIdle;
        }
    }
}
