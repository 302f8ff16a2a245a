/*
 * Deactivates its GameObject a set number of seconds after it was last enabled.
 */
using UnityEngine;
namespace Sword
{
    //自动禁用物体 基于ComMonoUpdate 基于时间
    class ComAutoEnable : ComMonoUpdate
    {
        public float StartTime;
        public float FinishIntetval;

        public override void ComUpdate()
        {
            var deltaT = Time.time;
            // deltaT holds the current Time.time, not a delta. With StartTime 10 and
            // FinishIntetval 2, the object turns off on the first update after time 12. Enabling
            // it again restarts the count.
            if (deltaT - StartTime > FinishIntetval)
            {
                this.gameObject.SetActive(false);
            }
        }
        public override void ComStart()
        {
            base.ComStart();
        }
        public override void ComEnable()
        {
            StartTime = Time.time;
        }
        public override void ComDisable()
        {
        }
        public override void ComDestory()
        {
            base.ComDestory();
        }
    }
}
