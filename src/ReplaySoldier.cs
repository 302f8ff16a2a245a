/*
 * Plays back one recorded soldier. Init loads its stats from the army tables by type and level,
 * builds a hit point and a health bar, and applies the first frame. Each Update then applies every
 * frame whose time RunTime has reached, moves the soldier part of the way toward the next frame's
 * position, and fires at its target at its own attack interval. Damage is worked out locally from
 * the tables, not read from the recording, and hits change the health of other ReplaySoldier or
 * ReplayBuilding objects directly. Targets are looked up by recorded id in ReplayManager's
 * playback maps.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 回放中的兵: 按录制的帧移动(相邻两帧间插值)、切换状态和目标，攻击状态下按攻击间隔向目标开火，
/// 伤害在本地结算; 死亡帧到来时移除。
/// </summary>
public class ReplaySoldier : MonoBehaviour
{
	public int Id;
	public string Type;
	public string StrId;
	public int Side;
	public int Hp;
	public int MaxHp;
	public int Defense;
	public MoveWay MoveWay;
	public ReplayState State;
	/// <summary>
	/// Child transform that other units aim at. Its parent is this soldier, which is how Attack
	/// finds the unit that was hit.
	/// </summary>
	public Transform TargetPoint;
	public Transform Target;
	public UISlider hpBar;
	public List<ReplayManager.SoldierFrame> Frames;
	/// <summary>
	/// Index of the last frame applied; the frames must be in time order for the advance loop in
	/// Update.
	/// </summary>
	public int CurrentFrame = 0;

	private int groundAttack;
	private int airAttack;
	private float attackInterval;
	private float lastAttackTime = -1;
	private string bullet;
	private BulletMoveWay bulletMoveWay;
	private float bulletSpeed;
	private string hitEffectId;
	private bool isDoctor;

	public void Init(ReplayManager.SoldierClip clip)
	{
		Id = clip.Id;
		Type = clip.Type;
		Side = clip.Side;
		StrId = UtilString.GetIdFromTypeLevel(Type, clip.Level);
		Frames = clip.Frames;
		MaxHp = ArmyNatureInfo.GetSoldierHp(StrId);
		// The recorded Hp is capped at the table's MaxHp for this type and level.
		Hp = Mathf.Min(clip.Hp, MaxHp);
		Defense = ArmyNatureInfo.GetDefense(StrId);
		MoveWay = (MoveWay)ArmyNatureInfo.GetMoveWay(StrId);
		// Units with no move way are treated as ground units, which puts them at height 0.
		if (MoveWay == MoveWay.MoveNull)
		{
			MoveWay = MoveWay.MoveGround;
		}
		groundAttack = ArmyNatureInfo.GetGroundAttack(StrId);
		airAttack = ArmyNatureInfo.GetAirAttack(StrId);
		attackInterval = ArmyNatureInfo.GetAttackInterval(StrId);
		bullet = ArmyNatureInfo.GetString(StrId, "Bullet");
		bulletMoveWay = (BulletMoveWay)(byte)ArmyNatureInfo.GetInt(StrId, "BulletMoveWay");
		bulletSpeed = ArmyNatureInfo.GetFloat(StrId, "CannonSpeed");
		hitEffectId = HitDataInfo.GetHitEffectId(Type);
		isDoctor = ArmyNatureInfo.IsDoctor(StrId);
		float scale = ArmyNatureInfo.GetScale(StrId);
		transform.localScale = new Vector3(scale, scale, scale);

		GameObject targetGo = new GameObject("TargetPoint");
		targetGo.transform.parent = transform;
		targetGo.transform.localPosition = ArmyNatureInfo.GetVector3(StrId, "hitpos");
		TargetPoint = targetGo.transform;

		// Attack-side soldiers get a different health bar prefab.
		GameObject hpBarGo = AssetManager.Clone(AssetManager.GetAsset(Side == (int)global::Side.attackSide ? "Effect/SoldierHpBarAttack.prefab" : "Effect/SoldierHPBar.prefab", true, null));
		hpBarGo.transform.parent = transform;
		hpBarGo.transform.localPosition = ArmyNatureInfo.GetHpBarPos(StrId);
		hpBar = hpBarGo.GetComponentInChildren<UISlider>();
		UpdateHp();

		if (Frames.Count > 0)
		{
			SetPos(Frames[0].X, Frames[0].Z);
			ApplyFrame(Frames[0]);
		}
	}

	private void SetPos(float x, float z)
	{
		// Air units fly at a fixed height of 4.5.
		float y = MoveWay == MoveWay.MoveAir ? 4.5f : 0f;
		Vector3 pos = new Vector3(x, y, z);
		Vector3 dir = pos - transform.position;
		dir.y = 0;
		// Facing follows the horizontal direction of movement. Moves under 0.01 units keep the old
		// facing, so a standing unit does not spin.
		if (dir.sqrMagnitude > 0.0001f)
		{
			transform.rotation = Quaternion.LookRotation(dir);
		}
		transform.position = pos;
	}

	private void ApplyFrame(ReplayManager.SoldierFrame frame)
	{
		// Position-only frames carry no state, so they leave state and target unchanged.
		if (frame.State == null)
		{
			return;
		}
		State = (ReplayState)frame.State.Value;
		// The target is cleared first, so an id with no playback object, such as one already dead
		// and removed, leaves the soldier with no target and it stops firing.
		Target = null;
		if (frame.Target != null)
		{
			int id = frame.Target.Value;
			if (ReplayManager.playbackSoldiers.ContainsKey(id) && ReplayManager.playbackSoldiers[id] != null)
			{
				Target = ReplayManager.playbackSoldiers[id].TargetPoint;
			}
			else if (ReplayManager.playbackBuildings.ContainsKey(id) && ReplayManager.playbackBuildings[id] != null)
			{
				Target = ReplayManager.playbackBuildings[id].TargetPoint;
			}
		}
		if (State == ReplayState.Dead)
		{
			EffectManager.Play(ArmyNatureInfo.GetString(StrId, "DieEffect"), null, transform.position, Quaternion.identity, Vector3.one, false);
			// Removing this id from the shared map makes other soldiers' later frames that target
			// it resolve to no target.
			ReplayManager.playbackSoldiers.Remove(Id);
			Destroy(gameObject);
		}
	}

	void Update()
	{
		if (Frames == null || State == ReplayState.Dead)
		{
			return;
		}
		// After a long frame, several frames can fall due at once; each is applied in order so no
		// state change is skipped.
		while (CurrentFrame + 1 < Frames.Count && ReplayManager.RunTime >= Frames[CurrentFrame + 1].Time)
		{
			CurrentFrame++;
			ApplyFrame(Frames[CurrentFrame]);
			if (State == ReplayState.Dead)
			{
				return;
			}
		}
		ReplayManager.SoldierFrame cur = Frames[CurrentFrame];
		if (CurrentFrame + 1 < Frames.Count)
		{
			ReplayManager.SoldierFrame next = Frames[CurrentFrame + 1];
			// Example: frames at 1.0 s with x 2 and at 1.5 s with x 4, with RunTime 1.2, give t
			// 0.4 and x 2.8. When two frames share a time, the soldier jumps straight to the next
			// position.
			float t = next.Time > cur.Time ? (ReplayManager.RunTime - cur.Time) / (next.Time - cur.Time) : 1f;
			t = Mathf.Clamp01(t);
			SetPos(Mathf.Lerp(cur.X, next.X, t), Mathf.Lerp(cur.Z, next.Z, t));
		}
		else
		{
			SetPos(cur.X, cur.Z);
		}
		// Shot timing uses Time.time, independent of the recorded attacks, so shots only
		// approximate the recorded fight.
		if (State == ReplayState.Attacking && Target != null && Time.time - lastAttackTime >= attackInterval)
		{
			lastAttackTime = Time.time;
			Attack();
		}
	}

	private void Attack()
	{
		ReplaySoldier soldier = Target.parent.GetComponent<ReplaySoldier>();
		ReplayBuilding building = Target.parent.GetComponent<ReplayBuilding>();
		// Air soldiers take airAttack; every other target, buildings included, takes groundAttack.
		int damage = soldier != null && soldier.MoveWay == MoveWay.MoveAir ? airAttack : groundAttack;
		if (isDoctor)
		{
			if (soldier != null)
			{
				soldier.Hp = Mathf.Min(soldier.Hp + damage, soldier.MaxHp);
				soldier.PlayHitEffect(hitEffectId);
				soldier.UpdateHp();
			}
			return;
		}
		if (soldier != null)
		{
			damage = GetSoldier2SoldierAttack(Type, damage, soldier);
		}
		if (!string.IsNullOrEmpty(bullet))
		{
			// With a bullet, the damage goes to the bullet, whose speed is 15 when the table gives
			// none, instead of being applied here.
			ReplayBulletUnit.SpawnBullet(bullet, bulletMoveWay, damage, Target, hitEffectId, TargetPoint.position, StrId, Side, bulletSpeed > 0 ? bulletSpeed : 15f);
			return;
		}
		if (soldier != null)
		{
			soldier.PlayHitEffect(hitEffectId);
			soldier.Hp -= damage;
			soldier.UpdateHp();
		}
		else if (building != null)
		{
			building.PlayHitEffect(hitEffectId);
			building.Hp -= damage;
			building.UpdateHp();
		}
	}

	public void PlayHitEffect(string effectId)
	{
		if (!string.IsNullOrEmpty(effectId))
		{
			EffectManager.Play(effectId, null, TargetPoint.position, Quaternion.identity, Vector3.one, false);
		}
	}

	public void UpdateHp()
	{
		// Clamping keeps Hp between 0 and MaxHp after any hit or heal. Health reaching 0 does not
		// remove the soldier; only a Dead frame does.
		Hp = Mathf.Clamp(Hp, 0, MaxHp);
		if (hpBar != null && MaxHp > 0)
		{
			hpBar.value = (float)Hp / MaxHp;
		}
	}

	/// <summary>
	/// 与FightUtil.GetSoldier2SoldierAttack相同的兵种克制伤害
	/// </summary>
	public static int GetSoldier2SoldierAttack(string attackType, int attack, ReplaySoldier underAttacker)
	{
		// The restraint factor is read from the restraint table by attacker type and target type.
		float restrainFactor = (float)System.Convert.ToDouble(ArmyRestrainData.GetValueByKey(attackType, underAttacker.Type));
		return FightUtil.DamageFormula(attack, underAttacker.Defense, restrainFactor);
	}
}
