/*
 * Base class for weapons: it holds attack values, the current and waiting targets and wind-up
 * timing, and offers virtual hooks that subclasses override for trigger events, target selection
 * and attacking. SpawnWeapon is the entry point: only building owners get a weapon, and the
 * building's configured bullet path picks between the projectile weapon and the direct-damage
 * weapon. It also provides area damage and the building blind-area test used during target
 * selection.
 */
using System;
using System.Collections.Generic;
using Sword;
using UnityEngine;

namespace Sword
{
    public abstract class Weapon
    {
        public int GroundAttack;
        public int AirAttack;
        protected float range;

        protected FightUnit target;
        protected float attackIntervalTime = 2f;
        protected int attackIntervalFrame = 45;

        protected int frame;
        protected String shotEffectId;
        /// <summary>
        /// Fixed time at which the current wind-up began; -1 when none is pending.
        /// </summary>
        public float AttackAnimStartTime = -1;
        public float AoePercent;
        /// <summary>
        /// Seconds between starting the shot animation and the actual attack; 0 means the attack
        /// happens at once.
        /// </summary>
        public float WaitAttackAniTime = 0f;
        public bool IsWaitAttackAni = false;
        protected FightUnit WaitingTarget = null;
        public FightUnit owner;

        public static Weapon SpawnWeapon(FightUnit owner)
        {
            if (owner.UnitType == FightUnitType.Build)
            {
                return SpawnBuildingWeapon(owner);
            }
            // Owners that are not buildings get no weapon, so callers receive null.
            return null;
        }

        public static Weapon SpawnBuildingWeapon(FightUnit owner)
        {
            FightBuilding building = (FightBuilding)owner;
            string shotEffectId = FightBuildingDataInfo.GetShotEffectId(building.StrId);
            string BulletPath = FightBuildingDataInfo.GetBullet(building.StrId);
            // A null or empty bullet path gives the direct-damage weapon.
            if (BulletPath == null || BulletPath.Length == 0)
            {
                NoBulletBuildWeapon noBulletBuildWeapon = new NoBulletBuildWeapon(owner, shotEffectId);
                UtilLog.LogNormal("SpawnNoBulletWeapon");
                return noBulletBuildWeapon;
            }
            else
            {
                UtilLog.LogNormal("SpawnBulletWeapon" + ((FightBuilding)owner).BldType);
                BuildBulletWeapon BuildBulletWeapon = new BuildBulletWeapon(owner, BulletPath, shotEffectId);
                return BuildBulletWeapon;
            }

        }

        protected int GetFrameCnt()
        {
            return frame;
        }

        protected virtual void PlayShotEffect()
        {
        }

        protected virtual void PlayTrajectoryEffect(FightUnit target)
        {
        }

        public virtual void OnColliderEnter(Collider col)
        {
        }

        public virtual void OnColliderExit(Collider col)
        {
        }
        
        /// <summary>
        /// Returns GroundAttack whatever defense value is passed in.
        /// </summary>
        public int GetActualAttack(int defense)
        {
            return GroundAttack;
        }



        //简化计算
        public int GetActualAttack(FightUnit fightUnit)
        {
            return GroundAttack;
        }

        protected virtual bool InAttackRange(FightUnit target)
        {
            return false;
        }

        protected virtual void SelectTarget()
        {

        }

        public virtual void AttackTarget(FightUnit target)
        {
        }

        public virtual void ActualAttack(FightUnit target)
        {
        }

        public virtual void SCUpdate()
        {
        }

         protected void HandleAoeDamage(List<Transform> trs)
        {
            // Each transform's parent is expected to carry the Soldier; transforms without a
            // parent are ignored.
            foreach (Transform t in trs)
            {
                if (t.parent == null)
                {
                    continue;
                }
                Soldier soldier = t.parent.GetComponent<Soldier>();
                float percent;
                // The weapon's current target takes full damage and every other soldier takes
                // AoePercent of it.
                if(soldier == target.GetComponent<Soldier>()){
                    percent = 1f;
                }else{
                    percent = AoePercent;
                }
                if (soldier != null)
                {
                    int attack = GroundAttack;
                    if (soldier.moveWay == MoveWay.MoveAir)
                    {
                        attack = AirAttack;
                    }
                    // Damage is truncated toward zero: attack 100 with AoePercent 0.355 removes
                    // 35.
                    soldier.Hp -= (int)(attack * percent);
                }
            }
        }
        
        protected bool IsEnterBlindArea(FightUnit fightUnit)
        {
            if(fightUnit != null && owner is FightBuilding)
            {
                // Minimum distance read from config; units closer than this cannot be targeted.
                float byndArea = FightBuildingDataInfo.GetBindAreaValue(owner.StrId);
                // Local positions are compared in 3D, which matches world distance only when both
                // transforms share the same parent space.
                Vector3 localPos = owner.transform.localPosition;
                Vector3 enemyPos = fightUnit.transform.localPosition;
                float dis = Vector3.Distance(localPos, enemyPos);
                if(dis < byndArea)
                {
                    return true;
                }
            }
            return false;
            
        }
    }
}
