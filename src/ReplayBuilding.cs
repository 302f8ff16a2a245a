/*
 * Replays a defensive building's recorded behaviour from a list of timed frames. Init reads the
 * building's stats and effect anchors from FightBuildingDataInfo, then builds the hp bar, target
 * point, muzzle transforms and obstacle. It must run before Update, which relies on Frames, the
 * effect caches and the loaded stats. Each Update steps forward at most one frame against
 * ReplayManager.RunTime and applies that frame's state and target soldier. While the state is
 * Attacking, the building fires on attackInterval, and can hold the hit back by WaitAttackAniTime
 * for the attack animation. A hit either damages soldiers directly (one target or an area) or
 * spawns a bullet from the last muzzle used.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ReplayBuilding : MonoBehaviour {

    public int Id;
    public string Type;
    public float Hp;
    public float NextHp;
    public int Level;
    public int MaxHp;
    public bool IsUnderAttack;
    public bool IsAttacking;
    public float[] Rotation;
    /// <summary>
    /// Pos holds the world position as x, y, z. Init reads it before anything that depends on
    /// transform.position.
    /// </summary>
    public float[] Pos;
    public float DeltaToNextFrame;
    public int Size;
    public float damageAffectRange = 0;
    /// <summary>
    /// A damageType of 2 makes instant hits (no bullet) splash over damageAffectRange. Any other
    /// value hits only the soldier behind Target.
    /// </summary>
    public int damageType = 1;
    /// <summary>
    /// A fraction, not a percent, of the attack dealt to splash victims other than the direct
    /// target. Init divides the configured value by 100, so 30 becomes 0.3.
    /// </summary>
    public float AoePercent;

    /// <summary>
    /// TargetPoint is the child transform that soldiers aim at. Target is the current victim's
    /// TargetPoint, so the soldier itself is Target.parent.
    /// </summary>
    public Transform TargetPoint;
    public Transform Target;

    public ReplayState State;
    public UISlider hpBar;
    public List<Vector3> hitEffectPosList;

    /// <summary>
    /// Keyed by hit-position or muzzle index, these caches hold the last effect spawned at each
    /// slot. A slot gets no new effect while its previous one still exists.
    /// </summary>
    public Dictionary<int, GameObject> effectCache;
    private Dictionary<int, GameObject> shotEffectCache;

    public string buildingId;
    public GameObject attackRotatePart;
    public Transform shotPosParentT;
    public string shotAudioId;
    public string bullet;
    public List<Transform> shotEffectTList;
    public string shotEffectId;
    public float attackInterval;
    /// <summary>
    /// Time.time of the last shot; -1 means no shot yet.
    /// </summary>
    public float lastAttackTime = -1;
    public float bulletSpeed;
    public int airAttack;
    public int groundAttack;
    public BulletMoveWay moveWay;
    /// <summary>
    /// World position of the muzzle chosen by the last PlayShotEffect; bullets spawn here.
    /// </summary>
    public Vector3 lastShotPos;

    /// <summary>
    /// Delay between starting the attack animation and dealing the hit; zero fires at once.
    /// AttackAnimStartTime and IsWaitAttackAni track a pending delayed hit.
    /// </summary>
    public float WaitAttackAniTime;    
    public float AttackAnimStartTime = -1;
    public bool IsWaitAttackAni = false;
    
    protected FightUnit WaitingTarget;

    /// <summary>
    /// Expected in ascending Time order, since DetermineNewFrame only compares against the next
    /// frame.
    /// </summary>
    public List<ReplayManager.BuildingFrame> Frames;

    /// <summary>
    /// Index of the last applied frame; -1 means none applied yet.
    /// </summary>
    public int CurrentFrame = -1;

    public void Init() {
        // buildingId comes first because InitTargetPoint and most of the lookups below key on it.
        buildingId = UtilString.GetIdFromTypeLevel(Type, Level);
		// Set before InitHpBar, which places the bar relative to transform.position.
		this.transform.position = new Vector3(Pos[0], Pos[1], Pos[2]);
		InitHpBar();
		InitTargetPoint();
		// Size must be known before InitObstacle and AddBuildBase below use it.
		Size = BuildingInfo.GetSize(buildingId);
        hitEffectPosList = FightBuildingDataInfo.GetHitEffectPosList(buildingId);
        effectCache = new Dictionary<int, GameObject>();
        shotEffectCache = new Dictionary<int, GameObject>();
        // Hp starts full. MaxHp is an int, so UpdateHp divides a float by it.
        Hp = MaxHp = FightBuildingDataInfo.GetHp(Type,Level);
        shotAudioId = FightBuildingDataInfo.GetString(buildingId, "ShotAudio");
        bullet = FightBuildingDataInfo.GetBullet(buildingId);
        shotEffectId = FightBuildingDataInfo.GetShotEffectId(buildingId);
        attackInterval = FightBuildingDataInfo.GetAttackInterval(buildingId);
        bulletSpeed = FightBuildingDataInfo.GetFloat(buildingId, "CannonSpeed");
        airAttack = FightBuildingDataInfo.GetAirAttack(Type, Level);
        groundAttack = FightBuildingDataInfo.GetGroundAttack(Type, Level);
        moveWay = (BulletMoveWay)FightBuildingDataInfo.GetInt(buildingId, "BulletMoveWay");
        
        damageType = FightBuildingDataInfo.GetDamageTargetType(buildingId);
        damageAffectRange = FightBuildingDataInfo.GetAffectedRange(buildingId);
        AoePercent = FightBuildingDataInfo.GetAoePercent(buildingId) / 100.0f;

        WaitAttackAniTime = FightBuildingDataInfo.GetFloat(buildingId, "waitAttackAniTime");

		List<Vector3> shotPosList = FightBuildingDataInfo.GetShotPosList(buildingId);
		InitShotPosList(shotPosList);
		InitObstacle();
        BuildingUtil.AddBuildBase(this.transform, Size, Size, Size);

        // Every other type loses its Animation component here. Destroy takes effect at frame end,
        // after which this.animation is null and PlayShotAnim does nothing.
        if (Type != "b1021")
        {
            Destroy(this.animation);
        }

        // Resetting to -1 makes the first DetermineNewFrame test Frames[0].Time.
        CurrentFrame = -1;
    }

	public void UpdateHp(){
		// Float division because Hp is a float: Hp 300 with MaxHp 1200 gives 0.25.
		hpBar.value = Hp / MaxHp;
	}


    void Update() {

        // Frame state is applied before the attack logic, so a Dead or Idle frame stops attacking
        // in the same Update.
        DetermineNewFrame();

        if (State != ReplayState.Attacking)
            return;

        // A hit delayed for the animation fires once WaitAttackAniTime has passed since the
        // animation started. ActualAttack clears the flag, so the hit fires once.
        if (IsWaitAttackAni && Time.time - AttackAnimStartTime > WaitAttackAniTime)
        {
            ActualAttack();
        }

        HandleAttackState();
    }

    private void DetermineNewFrame()
    {
        // All frames are applied, and the building keeps its last state.
        if (CurrentFrame == Frames.Count - 1)
            return;

        // Only one frame is applied per Update. If RunTime jumps past several frames, they are
        // caught up over successive Updates.
        if(ReplayManager.RunTime >=  Frames[CurrentFrame + 1].Time)
        {
            CurrentFrame++;

            var frame = Frames[CurrentFrame];

            // A missing state becomes ReplayState value 0.
            var newState = (ReplayState)(frame.State ?? 0);
            var targetId = frame.Target;

            // Cleared on every new frame, so a frame without a living target stops attacks until a
            // later frame names a soldier again.
            Target = null; 

            // A destroyed soldier's entry compares equal to null in Unity, so it counts as no
            // target.
            if (targetId != null && ReplayManager.playbackSoldiers.ContainsKey(targetId.Value) && ReplayManager.playbackSoldiers[targetId.Value] != null)
                Target = ReplayManager.playbackSoldiers[targetId.Value].TargetPoint;

            UpdateState(newState);
        }

    }

    void HandleAttackState() {
        #region DoAttack

        if (Target == null)
            return;

        // Time.time is scaled, so scaling the interval by timeScale keeps the gap at
        // attackInterval real seconds. An interval of 1 at timeScale 2 waits 2 scaled seconds,
        // which is 1 real second.
        float attackDuration = Time.time - lastAttackTime;
        if (attackDuration < attackInterval * Time.timeScale)
            return;

        lastAttackTime = Time.time;
        
        // If a delayed hit is still pending when the next interval comes round, it fires now
        // instead of starting another animation.
        if (IsWaitAttackAni)
        {
            ActualAttack();
        }
        else
        {
            // A non-zero wait starts the animation and leaves the hit to Update once the delay has
            // passed.
            if (Math.Abs(WaitAttackAniTime) > float.Epsilon)
            {
                IsWaitAttackAni = true;
                AttackAnimStartTime = Time.time;
                PlayShotAnim();
            }
            else
            {
                ActualAttack();
            }
        }
        #endregion
    }

    void ActualAttack()
    {
        if (Target == null)
            return;

        IsWaitAttackAni = false;
        AttackAnimStartTime = -1;
        // Damage is picked by whether the target moves by air.
        var damage = CalculateAttack();     
        // Aiming and the muzzle effect come first because PlayShotEffect sets lastShotPos, which
        // the bullet spawn below uses.
        AttackPartLookAt();
        PlayAttack();

        // With no bullet configured, the hit lands instantly.
        if (string.IsNullOrEmpty(bullet))
        {
            var sol = Target.parent.gameObject.GetComponent<ReplaySoldier>();
            if (sol != null)
            {
                if (damageType == 2)
                {
                    // Area hit centred on the target soldier. The second argument is 1 for an air
                    // target and 0 otherwise. HandleAoeDamage recomputes damage for each victim
                    // rather than using damage.
                    var trList = AoeHelper.GetAffectedUnit(1, sol.MoveWay==MoveWay.MoveAir?1:0, damageAffectRange, sol.transform.position);
                    HandleAoeDamage(trList);
                }
                else
                {
                    sol.Hp = sol.Hp - damage;
                    sol.UpdateHp();
                }
                
            }
        }
        else
        {
			// The bullet starts at the muzzle position recorded by PlayShotEffect in this same
			// call.
			ReplayBulletUnit.SpawnBullet(bullet, moveWay, damage, Target, String.Empty, lastShotPos, buildingId, 0, bulletSpeed);
        }
    }
  
    public void PlayShotAnim()
    {
        if (this.animation != null)
            this.animation.CrossFade("Attack");
    }
    
    void PlayAttack() {
        PlayShotAudio();
        PlayShotEffect();
    }
    
    int CalculateAttack(){
        var targetCtrl = Target.parent.gameObject.GetComponent<ReplaySoldier>();
        if (targetCtrl != null) {
            return (targetCtrl.MoveWay == MoveWay.MoveAir ? airAttack : groundAttack);
        }
        // Zero when the target's parent has no ReplaySoldier.
        return 0;
    }

    
    void InitHpBar() {
		string path = string.Format("Effect/HPBar.prefab");
        UnityEngine.Object asset = AssetManager.GetAsset(path);
        GameObject hpBarGo = AssetManager.Clone(asset);
		// The bar lives under the shared 3D UI panel rather than under the building, which is why
		// OnDestroy removes it separately.
		hpBarGo.transform.parent = BuildingUtil.UIPanel3d;
		hpBarGo.name = string.Format("Building Hp {0}", transform.name);
        // Offset is looked up by Type with the level fixed at 1, so every level shares one bar
        // placement.
        Vector3 offset = FightBuildingDataInfo.GetHpBarPos(Type, 1);
		hpBarGo.transform.localPosition = transform.position + offset;
		hpBar = hpBarGo.GetComponentInChildren<UISlider>();
	}
	void InitTargetPoint(){
		GameObject target = new GameObject("TargetPoint");
		target.transform.parent = transform;
		TargetPoint = target.transform;
		// Configured offset of the aim point that soldiers target through TargetPoint.
		target.transform.localPosition = FightBuildingDataInfo.GetVector3(buildingId, "hitpos");
	}

    void DestroyBuilding() {
        // Destroy is deferred to the end of the frame, so transform.position is still readable for
        // the effect below.
        Destroy(gameObject);
        GameObject effectGo = EffectManager.Play("e003", null, transform.position, Quaternion.identity, Vector3.one, false);
        AudioManager.PlayOnce("m091");
    }
    
    void OnDestroy() {
        // Removes the slider's parent GameObject, since the bar is not a child of the building and
        // would otherwise outlive it.
        if (hpBar != null && hpBar.transform != null && hpBar.transform.parent != null)
            Destroy(hpBar.transform.parent.gameObject);
    }

    /// <summary>
    /// Shows a hit effect at a random configured offset from the building. It does nothing when no
    /// offsets or no effect id are given.
    /// </summary>
    public void PlayHitEffect(string hitEffectId) {
        if ( hitEffectPosList == null || hitEffectPosList.Count==0)
            return;
        if (string.IsNullOrEmpty(hitEffectId))
        {
            return;
        }
		int len = hitEffectPosList.Count;
        int randIndex = UnityEngine.Random.Range(0, len);
        // A busy slot is skipped, not re-rolled, so a hit can show no effect while that slot's
        // earlier effect still exists.
        if (effectCache.ContainsKey(randIndex) && effectCache[randIndex]!=null)
        {
            return;
        }
		Vector3 pos = transform.position + hitEffectPosList[randIndex];
		GameObject effectGo = EffectManager.Play(hitEffectId, null, pos, Quaternion.identity, Vector3.one, false);
        if (effectCache.ContainsKey(randIndex))
            effectCache[randIndex] = effectGo;
        else
            effectCache.Add(randIndex,effectGo);
	}

    void PlayShotEffect() {
        if (shotEffectTList == null)
            return;

        int randIndex = UnityEngine.Random.Range(0, shotEffectTList.Count);

        // This type uses the muzzle nearest the target instead. 10000 is the starting bound, so if
        // every muzzle is farther away, the random pick stays.
        if (Type == "b1009")
        {
            float distance = 10000;
            for (int i = 0; i < shotEffectTList.Count; i++)
            {
                var dis = Vector3.Distance(shotEffectTList[i].position, Target.position);
                if (dis < distance)
                {
                    distance = dis;
                    randIndex = i;
                }
            } 
        }

		Transform shotEffectT = shotEffectTList[randIndex];
		// Recorded before the effect id check, so bullets still get a spawn point when no shot
		// effect is configured.
		lastShotPos = shotEffectT.position; 
		if (string.IsNullOrEmpty(shotEffectId)) {
			return;
		}
        if (shotEffectCache.ContainsKey(randIndex) && shotEffectCache[randIndex] != null)
        {
            return;
        }
		GameObject effectGo = EffectManager.Play(shotEffectId, shotEffectT, Vector3.zero, Quaternion.identity, Vector3.one, false);
        // The muzzle turns toward the target after the effect is attached to it, and only when a
        // new effect plays.
        shotEffectT.LookAt(Target);
        
        if (shotEffectCache.ContainsKey(randIndex))
            shotEffectCache[randIndex] = effectGo;
        else
            shotEffectCache.Add(randIndex, effectGo);

	}
	void PlayShotAudio() {
		if (!string.IsNullOrEmpty(shotAudioId)) {
            AudioManager.PlayOnceLimited(shotAudioId);
		}
	}
	void AttackPartLookAt(){
		if (attackRotatePart == null) {
			return;
		}
		// Direction from the target to the building, flattened to the horizontal plane so the part
		// only turns about the vertical axis.
		Vector3 direct = transform.position - Target.position;
		direct = new Vector3(direct.x, 0, direct.z);
		Quaternion lookRotation = attackRotatePart.transform.rotation;
		// A zero vector (target straight above or below) keeps the current rotation, since
		// LookRotation needs a non-zero direction.
		if (direct != Vector3.zero) {
			lookRotation = Quaternion.LookRotation(direct);
		}
		attackRotatePart.transform.rotation = lookRotation;
	}
    
	void InitShotPosParentT(){
		string path = FightBuildingDataInfo.GetRotatePartPath(buildingId);
		// Defaults to the building. When a configured rotate part is found, muzzles are parented
		// under it so they turn with it, and AttackPartLookAt gets a part to rotate.
		shotPosParentT = this.transform;
		if (!string.IsNullOrEmpty(path)) {
            Transform t = transform.Find(path);
            if (t == null)
            {
                // Path not found: muzzles stay on the building and attackRotatePart stays null, so
                // AttackPartLookAt does nothing.
                return;
            }
            attackRotatePart = t.gameObject;
            shotPosParentT = t;
		}
	}

	void InitShotPosList(List<Vector3> shotEffectPosList){
		InitShotPosParentT();
		// A null or empty list leaves shotEffectTList null. PlayShotEffect then returns early and
		// never sets lastShotPos.
		if (shotEffectPosList != null && shotEffectPosList.Count > 0) {
            shotEffectTList = new List<Transform>();
			foreach(Vector3 shotEffectPos in shotEffectPosList){
				GameObject shotPosGo = new GameObject("shotPos");
				shotPosGo.transform.parent = shotPosParentT;
				// Set as a world position after parenting, so the configured values act as
				// world-space offsets from the building, not local ones.
				shotPosGo.transform.position = this.transform.position + shotEffectPos;
				shotEffectTList.Add(shotPosGo.transform);
			}
		}
	}
    
    void InitObstacle() {
        Obstacle.AddBuildObstacle(this.transform, Size);
    }
    
    public void UpdateState(ReplayState replayState) {
        // Only Dead needs action here; Update acts on Attacking each frame.
        State = replayState;
        switch (replayState) {
            case ReplayState.Dead:
                DestroyBuilding();
                break;
            case ReplayState.Idle:
                break;
        }
    }

    public void SetEndState()
    {
        // Idle makes Update return before any attack logic.
        State = ReplayState.Idle;
    }

    protected void HandleAoeDamage(List<Transform> trs)
    {
        // The direct target takes full damage and others take AoePercent of it. Each victim's
        // damage uses its own air or ground attack and is truncated to int: groundAttack 100 with
        // AoePercent 0.3 gives 30.
        foreach (var t in trs)
        {
            if (t.parent == null)
            {
                continue;
            }
            var cSoldier = t.parent.GetComponent<ReplaySoldier>();
            float pec = 0;
            // Target is the child TargetPoint, so the soldier is looked up on its parent.
            if( cSoldier == Target.parent.GetComponent<ReplaySoldier>())
            {
                pec = 1;
            }
            else
            {
                pec = AoePercent;
            }
            if (cSoldier != null)
            {
                var tmpDamge = groundAttack;
                if (cSoldier.MoveWay == MoveWay.MoveAir)
                {
                    tmpDamge = airAttack;
                }
                cSoldier.Hp = cSoldier.Hp - (int)(tmpDamge * pec);
                cSoldier.UpdateHp(); 
            }
        }
    }
   
}
