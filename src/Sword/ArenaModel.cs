/*
 * Stores arena ranking and report entries keyed by 1-based position, and runs the fight cooldown
 * countdown.
 */
using System.Collections.Generic;
namespace Sword
{
    /// <summary>
    /// 擂台数据
    /// </summary>
    internal class ArenaModel : Singleton<ArenaModel>
    {
        private int fightCDTime;

        public Dictionary<int, object> DataArena = new Dictionary<int, object>();

        public Dictionary<int, object> ArenaReport = new Dictionary<int, object>(); 
        public int FightCDCost = 30;

        /// <summary>
        /// -1 means no countdown schedule is running.
        /// </summary>
        private int scheduleId = -1;
        public void SetArenaData(int index, object obj)
        {
            DataArena[index] = obj;
        }

        public int FightCDTime
        {
            get
            {
                return fightCDTime;
            }

            set
            {
                // Starts the repeating schedule only when none is running, so repeated sets don't
                // stack timers. Setting 0 while one runs leaves it to stop itself on its next
                // tick.
                if (value > 0 && scheduleId == -1)
                {
                    scheduleId = TimeManager.RunTimeEvery(1, DownTime, null);
                }
                fightCDTime = value;
            }
        }

        /// <summary>
        /// 是否正在擂台中
        /// </summary>
        /// <returns></returns>
        public bool IsFightInArena()
        {
            return true;
        }

        private void DownTime(object param)
        {
            // From 3 the ticks give 2, 1 and 0, and at 0 the value is clamped and the schedule
            // removed.
            fightCDTime = fightCDTime - 1;

            if (fightCDTime <= 0)
            {
                fightCDTime = 0;
                TimeManager.RemoveSchedule(scheduleId);
                scheduleId = -1;
            }
        }
    }
}
