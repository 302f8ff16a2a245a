/*
 * A building weapon that fires pooled projectiles. AttackTarget either fires at once or, when the
 * building has a nonzero wind-up time, records the target and start time and plays the shot
 * animation. In that case BuildWeapon.SCUpdate calls ActualAttack once the wind-up has passed.
 * ActualAttack sets up a BulletUnit with damage, effects and a configured movement mode, and aims
 * it at the target soldier.
 */
using UnityEngine;
using System;

namespace Sword
{
    public class BuildBulletWeapon : BuildWeapon
    {
        public BuildBulletWeapon(FightUnit owner, string bulletPath, string shotEffectId)
        {
            this.owner = owner;
            this.BulletPrefabPath = bulletPath;
            this.shotEffectId = shotEffectId;
            this.GroundAttack = owner.GroundAttack;
            this.AirAttack = owner.AirAttack;
            // The owner must be a FightBuilding, since this cast throws otherwise; bullet speed is
            // read from it.
            FightBuilding building = (FightBuilding)owner;
            this.bulletSpeed = building.bulletSpeed;
            this.AoePercent = owner.AoePercent;
            this.WaitAttackAniTime = owner.WaitAttackAniTime;
        }
        
        public string BulletPrefabPath { get; set; }
        public string BulletId { get; set; }        

        private float bulletSpeed;
        
        public override void AttackTarget(FightUnit fightUnit)
        {
            if (fightUnit.Hp <= 0)
            {
                return;
            }
            //这里特殊处理时间0秒的情况，都让它更像回事
            if (IsWaitAttackAni)
            {
                // A call made while a wind-up is pending fires immediately at the given target.
                ActualAttack(fightUnit);
                return;
            }
            // Wind-up times within float.Epsilon of zero count as none.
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

        public override void ActualAttack(FightUnit fightUnit)
        {
            // Clearing the wait state first stops SCUpdate from firing the same pending shot a
            // second time.
            IsWaitAttackAni = false;
            AttackAnimStartTime = -1;
            WaitingTarget = null;
            FightBuilding building = ((FightBuilding)(this.owner));
            building.AttackPartLookAt(fightUnit.GetV2Pos());
            owner.PlayShotEffect();
            owner.PlayShotAudio();
            GameObject attack = BulletManager.PopBullet(BulletPrefabPath).gameObject;
            attack.SetActive(true);
            attack.transform.position = owner.GetLastShotPos();
            BulletUnit bullet = attack.AddComponent<BulletUnit>();
            // Air targets take AirAttack and all others GroundAttack; the cast means only Soldier
            // targets are supported.
            bullet.attack = ((Soldier)fightUnit).moveWay == MoveWay.MoveAir ? AirAttack : GroundAttack;
            bullet.target = fightUnit;
            bullet.damageType = owner.damageType;
            bullet.damageAffectRange = owner.damageAffectRange;
            bullet.AoePercent = owner.AoePercent;
            bullet.HitAudio = owner.HitAudio;
            bullet.AoeHitEffect = owner.HitEffectId;
            bullet.hitEffectId = owner.HitEffectId;
            bullet.ownerId = owner.StrId;
            bullet.side = Side.defenseSide;

            Soldier targetSoldier = (Soldier)fightUnit;
            if (targetSoldier.moveWay == MoveWay.MoveAir)
            {
                bullet.attack = this.AirAttack;
            }

            // The movement mode is read from the building's config on every shot, as an integer
            // narrowed to a byte before the enum cast.
            BulletMoveWay moveway = (BulletMoveWay)(byte)FightBuildingDataInfo.GetInt(building.StrId, "BulletMoveWay");

            bullet.bMoveway = moveway;
            BulletUnit.AddBulletMoveComponent(attack, targetSoldier.targetPointT, bullet,moveway,building.bulletSpeed);
            // The target records this building as one of its attackers.
            targetSoldier.AddAttackMeBuilding(building);
        }
    }
}
