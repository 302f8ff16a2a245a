/*
 * Replays a projectile attack: SpawnBullet clones a bullet prefab, attaches this component with
 * damage stats looked up from the owner's id, and then attaches one movement component chosen by
 * BulletMoveWay, whose HitTargetCallBack points back to OnHitTarget. On arrival, OnHitTarget
 * either deals or heals single-target damage on the building or soldier found under the target's
 * parent, or, when damageType is 2, gathers units around the impact point through AoeHelper and
 * lets HandleAoeDamage scale the damage per unit. Directional bullets also destroy the ground
 * marker they flew to once they land.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReplayBulletUnit : MonoBehaviour
{
    /// <summary>
    /// 单体攻击
    /// </summary>
    public int damageType = 1;
    /// <summary>
    /// 攻击力
    /// </summary>
    public int attack;
    /// <summary>
    /// 子弹目标
    /// </summary>
    public Transform target;
    /// <summary>
    /// 攻击命中的特效ID
    /// </summary>
    public string hitEffectId;
    /// <summary>
    /// 攻击着Id
    /// </summary>
    public string ownerId;
    /// <summary>
    /// 伤害有效范围
    /// </summary>
    public float damageAffectRange;

    /// <summary>
    /// GroundAttack and AirAttack are used only by HandleAoeDamage, picked per soldier by its
    /// MoveWay; the single-target path uses attack instead.
    /// </summary>
    public int GroundAttack;
    public int AirAttack;
    /// <summary>
    /// Passed to AoeHelper.GetAffectedUnit as the layer to search.
    /// </summary>
    public int side;
    /// <summary>
    /// Share of the attack given to units other than the main target; SpawnBullet stores the table
    /// value divided by 100, so 40 becomes 0.4.
    /// </summary>
    public float AoePercent;
    /// <summary>
    /// Set only when the owner type starts with "b"; while it stays empty, no area hit effect is
    /// played.
    /// </summary>
    public string AoeHitEffect = string.Empty;

    public BulletMoveWay bMoveway;
    /// <summary>
    /// 生成子弹
    /// </summary>
    /// <param name="bulletPrefabPath"></param>
    /// <param name="startPos"></param>
    /// <param name="target"></param>
    public static void SpawnBullet(string bulletPrefabPath, BulletMoveWay bulletMoveWay, int attack, Transform target, string hitEffectId, Vector3 startPos, string ownerId, int side, float speed = 15f)
    {
        // The prefab path is prefixed with the Bullets folder and the asset is cloned, so each
        // call yields a new scene object.
        GameObject bulletPrefab = AssetManager.Clone(AssetManager.GetAsset(string.Format("Bullets/{0}", bulletPrefabPath), true, null));
        bulletPrefab.transform.position = startPos;
        ReplayBulletUnit bullet = bulletPrefab.AddComponent<ReplayBulletUnit>();
        bullet.attack = attack;
        bullet.target = target;
        bullet.hitEffectId = hitEffectId;
        bullet.ownerId = ownerId;
        bullet.side = side;
        // The type part of ownerId decides which stat table fills the damage fields below.
        string sticker = UtilString.GetTypeFromId(ownerId);
        if (sticker.StartsWith("b"))
        {
            bullet.damageType = FightBuildingDataInfo.GetDamageTargetType(ownerId);
            bullet.damageAffectRange = FightBuildingDataInfo.GetAffectedRange(ownerId);
            bullet.GroundAttack = FightBuildingDataInfo.GetGroundAttack(ownerId);
            bullet.AirAttack = FightBuildingDataInfo.GetAirAttack(ownerId);
            bullet.AoePercent = FightBuildingDataInfo.GetAoePercent(ownerId) / 100f;
            bullet.AoeHitEffect = HitDataInfo.GetHitEffectId(sticker);
            bullet.bMoveway=bulletMoveWay;
        }
        else
        {
            bullet.damageType = ArmyNatureInfo.GetDamageTargetType(ownerId);
            bullet.damageAffectRange = ArmyNatureInfo.GetAffectedRange(ownerId);
            bullet.GroundAttack = ArmyNatureInfo.GetGroundAttack(ownerId);
            bullet.AirAttack = ArmyNatureInfo.GetAirAttack(ownerId);
            bullet.AoePercent = ArmyNatureInfo.GetAoePercent(ownerId) / 100f;
            bullet.bMoveway = bulletMoveWay;
        }
        // Attaches the component that moves the object and later calls OnHitTarget.
        AddBulletMoveComponent(bulletPrefab, target, bullet, bulletMoveWay, speed);
    }


    /// <summary>
    /// 添加子弹的运动轨迹
    /// </summary>
    /// <param name="bulletGObj"></param>
    /// <param name="target"></param>
    private static void AddBulletMoveComponent(GameObject bulletGObj, Transform target, ReplayBulletUnit bulletUnit, BulletMoveWay bulletMoveWay, float speed)
    {

        // A BulletMoveWay other than the four handled here gets no movement component, so nothing
        // calls OnHitTarget.
        if (bulletMoveWay == BulletMoveWay.Laser)
        {
            ReplayLaser laser = bulletGObj.AddComponent<ReplayLaser>();
            laser.Init(target, speed);
            laser.HitTargetCallBack = bulletUnit.OnHitTarget;
        }
        else if (bulletMoveWay == BulletMoveWay.StraightLine)
        {
            ReplayBulletFlyStraight flyStraight = bulletGObj.AddComponent<ReplayBulletFlyStraight>();
            flyStraight.Init(target, speed);
            flyStraight.HitTargetCallBack = bulletUnit.OnHitTarget;
        }
        else if (bulletMoveWay == BulletMoveWay.CurveLine)
        {
            ReplayBulletFlyCurve flyCurve = bulletGObj.AddComponent<ReplayBulletFlyCurve>();
            // The curve component also receives the move way, so it can tell CurveLine from
            // Directional.
            flyCurve.Init(target, speed, bulletMoveWay);
            flyCurve.HitTargetCallBack = bulletUnit.OnHitTarget;
        }
        else if (bulletMoveWay == BulletMoveWay.Directional)
        {
            // Directional bullets aim at a new empty object placed at the target's x and z just
            // above the ground, so they land where the target stood at launch; OnHitTarget
            // destroys that object.
            GameObject go = new GameObject();
            go.transform.position = new Vector3(target.position.x, 0.1f, target.position.z);
            ReplayBulletFlyCurve flyCurve = bulletGObj.AddComponent<ReplayBulletFlyCurve>();
            flyCurve.Init(go.transform, speed,bulletMoveWay);
            flyCurve.HitTargetCallBack = bulletUnit.OnHitTarget;
        } 
        


    }

    /// <summary>
    /// Called by the movement component with the transform it reached; for Directional bullets this
    /// is the ground marker, not target.
    /// </summary>
    public void OnHitTarget(Transform targetT)
    {
        // If either the tracked target or the reported transform is gone, no damage is dealt and
        // only cleanup runs.
        if (target == null || targetT == null)
        {
            Destroy(gameObject);
            if (bMoveway == BulletMoveWay.Directional)
            {
                Destroy(targetT.gameObject);
                if (!string.IsNullOrEmpty(AoeHitEffect))
                {
                    EffectManager.Play(AoeHitEffect, null, targetT.transform.position, Quaternion.identity, Vector3.one, false);
                }
            }
            
            return;
        }
        string sticker = UtilString.GetTypeFromId(ownerId);
        // Units are looked up on the parent of target, so target is expected to be a child
        // transform of the unit object.
        ReplayBuilding building = target.parent.GetComponent<ReplayBuilding>();
        ReplaySoldier soldier = target.parent.GetComponent<ReplaySoldier>();

        if (damageType == 2)
        {
            // The impact point is the parent of the reported transform when it has one, otherwise
            // the transform itself, as with a Directional marker.
            Vector3 pos = targetT.parent == null ? targetT.transform.position : targetT.parent.transform.position;
            int layer = side;
            // moveWay is 1 when the main target is a flying soldier and 0 otherwise, buildings
            // included.
            int moveWay = soldier!= null&&soldier.MoveWay == MoveWay.MoveAir ? 1 : 0;
            List<Transform> trs = AoeHelper.GetAffectedUnit(layer, moveWay, damageAffectRange, pos);
            HandleAoeDamage(trs);
            Destroy(gameObject);
            if (bMoveway == BulletMoveWay.Directional)
            {
                Destroy(targetT.gameObject);
            }
            if (!string.IsNullOrEmpty(AoeHitEffect))
            {
                EffectManager.Play(AoeHitEffect, null, targetT.transform.position, Quaternion.identity, Vector3.one, false);
            }
            return;
        }


        //伤害
        if (building != null)
        {
            building.PlayHitEffect(hitEffectId);
            // Building damage is the flat attack value, with no scaling.
            building.Hp -= attack;
            building.UpdateHp();
            Destroy(gameObject);
            return;
        }

        if (soldier != null)
        {

            // For owner types s002 and s006 the attack heals: Hp 80, MaxHp 100 and attack 30 give
            // 110, which is capped to 100.
            if (sticker.Equals("s002") || sticker.Equals("s006"))
            {
                soldier.Hp += attack;
                if (soldier.Hp > soldier.MaxHp)
                {
                    soldier.Hp = soldier.MaxHp;
                }
            }
            else
            {
                soldier.Hp -= attack;
            }

            soldier.PlayHitEffect(hitEffectId);
            soldier.UpdateHp();
            Destroy(gameObject);
        }
        // Runs after a soldier hit, and also when target has neither a building nor a soldier
        // component.
        if (bMoveway == BulletMoveWay.Directional)
        {
            Destroy(targetT.gameObject);
        }
    }

    /// <summary>
    /// Applies area damage to each collected transform by looking up the unit on its parent; the
    /// main target takes the full attack and the others take AoePercent of it.
    /// </summary>
    private void HandleAoeDamage(List<Transform> trs)
    {
        string sticker = UtilString.GetTypeFromId(ownerId);
        // When the owner type starts with "b", only soldiers are damaged; other owners also hit
        // buildings in range.
        if (sticker.StartsWith("b"))
        {
            foreach (Transform tr in trs)
            {
                if (tr.parent == null)
                {
                    continue;
                }
                ReplaySoldier soilder = tr.parent.GetComponent<ReplaySoldier>();
                float percent;
                if (soilder == target.parent.GetComponent<ReplaySoldier>())
                {
                    percent = 1;
                }
                else
                {
                    percent = AoePercent;
                }
                if (soilder != null)
                {
                    int atk = GroundAttack;
                    // Flying soldiers take AirAttack; all others take GroundAttack.
                    if (soilder.MoveWay == MoveWay.MoveAir)
                    {
                        atk = AirAttack;
                    }

                    if (soilder == target.parent.GetComponent<ReplaySoldier>())
                    {
                        soilder.PlayHitEffect(hitEffectId);
                    }
                    // The product is truncated to int: GroundAttack 150 with AoePercent 0.3
                    // removes 45, and with 0.35 removes 52.
                    soilder.Hp -= (int)(atk * percent);
                    soilder.UpdateHp();
                    if (soilder == target.parent.GetComponent<ReplaySoldier>())
                    {
                        soilder.PlayHitEffect(hitEffectId); 
                    }
                }
            }
        }
        else
        {
            foreach (Transform tr in trs)
            {
                if (tr.parent == null)
                {
                    continue;
                }
                ReplaySoldier soilder = tr.parent.GetComponent<ReplaySoldier>();
                float percent;
                if (soilder == target.parent.GetComponent<ReplaySoldier>())
                {
                    percent = 1;
                }
                else
                {
                    percent = AoePercent;
                }
                if (soilder != null)
                {
                    int atk = GroundAttack;
                    if (soilder.MoveWay == MoveWay.MoveAir)
                    {
                        atk = AirAttack;
                    }

                    //加特技
                    atk = ReplaySoldier.GetSoldier2SoldierAttack(sticker, atk, soilder);
                    if (soilder == target.parent.GetComponent<ReplaySoldier>())
                    {
                        soilder.PlayHitEffect(hitEffectId);
                    }
                    soilder.Hp -= (int)(atk * percent);
                    soilder.UpdateHp();

                }
                else
                {
                    ReplayBuilding building = tr.parent.GetComponent<ReplayBuilding>();
                    if (building == target.parent.GetComponent<ReplayBuilding>())
                    {
                        percent = 1;
                    }
                    else
                    {
                        percent = AoePercent;
                    }
                    if (building != null)
                    {
                        if (building == target.parent.GetComponent<ReplayBuilding>())
                        {
                            building.PlayHitEffect(hitEffectId);
                        }
                        // Buildings take GroundAttack, never the air value.
                        building.Hp -= (int)(GroundAttack * percent);
                        building.UpdateHp();
                    }
                }
            }
        }
    }
}
