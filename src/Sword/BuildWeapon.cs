/*
 * Shared targeting and firing loop for building weapons. Trigger enter and exit events, forwarded
 * by WeaponSensor, keep a map of the enemy soldiers inside range that this weapon can hit. Each
 * SCUpdate fires any pending wind-up shot and advances a frame counter. Once the owner's attack
 * interval in frames has passed, it picks the nearest eligible soldier and calls the subclass's
 * AttackTarget. A chosen target is kept for up to two seconds before the nearest soldier is picked
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sword
{
    public abstract class BuildWeapon : Weapon
    {
        /// <summary>
        /// Time of the last full target scan, compared against MaxSelectTime in SelectTarget.
        /// </summary>
        private float curSelectTime = 0;
        private float MaxSelectTime = 2f;
        protected Dictionary<int, Soldier> inRangeSoldierMap = new Dictionary<int, Soldier>();

        protected bool CheckCanAttackByMoveWay(Soldier soldier)
        {
            // Air units need AirAttack above 0 and ground units need GroundAttack above 0; any
            // other move way passes.
            if (soldier.moveWay == MoveWay.MoveAir && AirAttack <= 0)
            {
                return false;
            }
            if (soldier.moveWay == MoveWay.MoveGround && GroundAttack <= 0)
            {
                return false;
            }
            return true;
        }
        
        protected bool IsFightUnitAttackable(FightUnit fightUnit)
        {
            // Rejects null, same-side units and anything that is not a soldier, so the casts after
            // this check only ever see soldiers.
            if (fightUnit == null || fightUnit.side == owner.side || fightUnit.UnitType != FightUnitType.Soldier)
            {
                return false;
            }
            Soldier soldier = (Soldier)fightUnit;
            bool result = CheckCanAttackByMoveWay(soldier);
            return result;
        }

        public override void OnColliderEnter(Collider col)
        {
            FightUnit fightUnit = FightUnit.GetGObjFightUnit(col);
            if (!IsFightUnitAttackable(fightUnit))
            {
                return;
            }
            Soldier soldier = (Soldier)fightUnit;
            inRangeSoldierMap[soldier.Id] = soldier;
        }

        public override void OnColliderExit(Collider col)
        {
            FightUnit fightUnit = FightUnit.GetGObjFightUnit(col);
            if (!IsFightUnitAttackable(fightUnit))
            {
                return;
            }
            Soldier soldier = (Soldier)fightUnit;
            inRangeSoldierMap.Remove(soldier.Id);
        }

        protected override bool InAttackRange(FightUnit fightUnit)
        {
            // Being in range means the trigger events last reported the soldier inside; no
            // distance is measured here.
            Soldier soldier = (Soldier)fightUnit;
            return inRangeSoldierMap.ContainsKey(soldier.Id);
        }

        protected float CalcSoldierSelectWeight(Soldier soldier)
        {
            float weight = 1;
            // Squared 2D distance: a soldier offset by 3 and 4 on the two axes scores 25; squaring
            // keeps the ordering without taking a square root.
            return (soldier.GetV2Pos() - owner.GetV2Pos()).sqrMagnitude * weight;
        }

        protected override void SelectTarget()
        {
            if (target != null)
            {
                // A dead target, or one that has left the trigger area, is dropped at once.
                if (target.Hp <= 0 || !InAttackRange(target))
                {
                    target = null;
                }
            }
            if (target != null)
            {
                // This local hides the field, so the comparison below reads the field through
                // this.
                float curSelectTime = UnityEngine.Time.time;
                // A still-valid target is kept until two seconds after the last scan: scanned at
                // 10 s, it stays until Time.time passes 12.
                if (this.curSelectTime + MaxSelectTime < curSelectTime)
                {
                    target = null;
                }
                else return;
            }
            curSelectTime = Time.time;
            // Soldiers whose squared distance is 100000000 or more are never picked, and if no
            // soldier qualifies the target stays null.
            float minWeight = 100000000f;
            float curWeight = 0;
            foreach (KeyValuePair<int, Soldier> item in inRangeSoldierMap)
            {
                Soldier cur = item.Value;
                if (cur == null)
                {
                    continue;
                }
                if (cur.Hp <= 0)
                {
                    continue;
                }
                // Soldiers inside the building's blind area are skipped.
                if(IsEnterBlindArea(cur))
                {
                    continue;
                }
                curWeight = CalcSoldierSelectWeight(cur);
                if(curWeight < minWeight)
                { 
                    target = cur;
                    minWeight = curWeight;
                }
            }
        }

        public override void SCUpdate()
        {
            // A pending wind-up fires once its time has passed, provided the waiting target is
            // still alive.
            if (IsWaitAttackAni && (Time.fixedTime - AttackAnimStartTime > WaitAttackAniTime && WaitingTarget != null && WaitingTarget.Hp > 0))
            {
                ActualAttack(WaitingTarget);
            }  
            this.frame++;
            // The rate limit is counted in frames using the owner's values: with lastAttackFrame
            // 100 and attackIntervalFrame 45, targeting resumes at frame 145.
            if (GetFrameCnt() - owner.lastAttackFrame < owner.attackIntervalFrame)
            {
                return;
            }
            SelectTarget();
            // The building is told the current target each time selection runs, even when that
            // target is null.
            if (owner is FightBuilding)
            {
                ((FightBuilding)owner).OnTargetChanged(target);
            }
            if (target == null)
            {
                return;
            }
            if (target.Hp <= 0)
            {
                return;
            }
            AttackTarget(target);
            // The interval restarts here even when AttackTarget has only started a wind-up.
            owner.lastAttackFrame = frame;
        }
    }
}
