/*
 * Runs delayed and repeating callbacks on Unity frame time. Add wraps a handler in an
 * InvokerEntity and queues it. ComUpdate advances each live entity by Time.deltaTime on every
 * frame where GameStarterSetting reports started, then drops entities flagged Remove. Removing
 * only sets that flag, so a handler can remove itself; the list shrinks at the end of the frame.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Sword
{
    
    public class InvokerEntity
    {
        private float passTime = 0;
        private int executeCount = 0;
        public float Invetval = 0;
        public int RepeatTime = 0;
        public InvokerHandler Handler;
        public InvokeStatus Status = InvokeStatus.Init;
        public object Param;

        public enum InvokeStatus
        {
            Init,
            Remove,
        }

        public InvokerEntity()
        {
            
        }

        /// <summary>
        /// Time past the interval is discarded. With Invetval 0.5 and dt 0.2, the handler fires on
        /// the third frame at 0.6, and counting restarts from 0.
        /// </summary>
        public void Update(float dt)
        {
            passTime += dt;
            if (passTime >= Invetval)
            {
                Handler(Param);
                passTime = 0;
                executeCount++;
                // -1 repeats forever. Otherwise the >= check makes the default RepeatTime of 0 act
                // like 1: one call, then removal.
                if (RepeatTime != -1 && executeCount >= RepeatTime)
                {
                    Status = InvokeStatus.Remove;
                }
            }
        }
    }


    public class Invoker : SingletonComUpdate<Invoker>
    {
        public List<InvokerEntity> _listEntity = new List<InvokerEntity>();

        public Invoker()
        {
        }

        public InvokerEntity Add(InvokerHandler handler, float interval = 0, object param = null, int repeatTime = 0)
        {
            InvokerEntity entity = new InvokerEntity();
            entity.Handler = handler;
            entity.Invetval = interval;
            entity.RepeatTime = repeatTime;
            entity.Param = param;
            _listEntity.Add(entity);
            return entity;
        }

        public void Remove(InvokerHandler handler)
        {
            for (int i = _listEntity.Count - 1; i >= 0; i--)
            {
                if (_listEntity[i].Handler == handler)
                {
                    _listEntity[i].Status = InvokerEntity.InvokeStatus.Remove;
                }
            }
        }

        public void Remove(InvokerEntity entity)
        {
            entity.Status = InvokerEntity.InvokeStatus.Remove;
        }

        public override void ComUpdate()
        {
            base.ComUpdate();
            if (!GameStarterSetting.Instance.IsStarter)
                return;
            // Capturing the count means entities that a handler adds during this loop are not
            // ticked until the next frame.
            int count = _listEntity.Count;
            for (int i = 0; i < count; i++)
            {
                var entity = _listEntity[i];
                if (entity.Status != InvokerEntity.InvokeStatus.Remove)
                    entity.Update(Time.deltaTime);
            }
            // Checked again because a handler may have changed the flag; if so, flagged entities
            // stay listed until a started frame sweeps them.
            if (!GameStarterSetting.Instance.IsStarter)
                return;
            for (int i = _listEntity.Count - 1; i >= 0; i--)
            {
                if (_listEntity[i].Status == InvokerEntity.InvokeStatus.Remove)
                {
                    _listEntity.RemoveAt(i);
                }
            }
        }
    }

}
