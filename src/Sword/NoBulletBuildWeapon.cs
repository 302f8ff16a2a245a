/*
 * A building weapon that deals damage directly, with no projectile. It shares the bullet weapon's
 * wind-up flow. On the actual attack it subtracts the building's ground or air attack from the
 * target, or spreads it over an area when the building's damage type is Atanother. It then plays
 * the hit effect and audio and turns the building toward the target.
 */
using System;
using System.Collections.Generic;
using Sword;
using UnityEngine;

namespace Sword
{
    public class NoBulletBuildWeapon : BuildWeapon
    {
        public NoBulletBuildWeapon(FightUnit owner, string shotEffectId)
        {
            this.owner = owner;
            this.shotEffectId = shotEffectId;
            this.GroundAttack = owner.GroundAttack;
            this.AirAttack = owner.AirAttack;
            this.AoePercent = owner.AoePercent;
            this.WaitAttackAniTime = owner.WaitAttackAniTime;
        }

        /// <summary>
        /// Left empty, so the PlayShotEffect call in ActualAttack does nothing for this weapon.
        /// </summary>
        protected override void PlayShotEffect()
        {
        }

        protected override void PlayTrajectoryEffect(FightUnit target)
        {
        }

        /// <summary>
        /// There is no hp check here; SCUpdate calls this only for a target with hp above 0.
        /// </summary>
        public override void AttackTarget(FightUnit fightUnit)
        {
            if (IsWaitAttackAni)
            {
                ActualAttack(fightUnit);
                return;
            }
            if (Math.Abs(WaitAttackAniTime) > float.Epsilon)
            {
                IsWaitAttackAni = true;
                AttackAnimStartTime = Time.fixedTime;
                WaitingTarget = fightUnit;
                ((FightBuilding)(this.owner)).PlayShotAnim();
                return;
            }
            ActualAttack(fightUnit);
        }

        public override void ActualAttack(FightUnit target)
        {
            IsWaitAttackAni = false;
            AttackAnimStartTime = -1;
            WaitingTarget = null;
            // Starts as AirAttack and switches to GroundAttack only for MoveGround units.
            int damage = this.AirAttack;
            Soldier soldier = (Soldier)target;
            if (soldier.moveWay == MoveWay.MoveGround)
            {
                damage = this.GroundAttack;
            }
            if (owner.damageType == (int)TAttackType.Atanother)
            {
                // Units around the target's position within damageAffectRange take area damage
                // through HandleAoeDamage instead of the direct subtraction below.
                List<Transform> ts = AoeHelper.GetAffectedUnit(1, soldier.moveWay == MoveWay.MoveAir ? 1 : 0, owner.damageAffectRange, soldier.transform.position);
                HandleAoeDamage(ts);
            }
            else
            {
                target.Hp -= damage;
            }
            PlayShotEffect();

            soldier.PlayHitEffect(owner.HitEffectId);
            owner.PlayShotAudio();
            PlayTrajectoryEffect(target);
            FightBuilding building = (FightBuilding)this.owner;
            building.AttackPartLookAt(target.GetV2Pos());
            soldier.AddAttackMeBuilding(building);
        }
    }
}
