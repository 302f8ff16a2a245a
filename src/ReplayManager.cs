/*
 * Keeps one recording and one playback as static state. StartRecord gives every unit a first key
 * frame, other code adds key frames as units change, and Update adds position-only frames for all
 * soldiers every 0.25 seconds. StopRecord stamps the duration and uploads the clip through a
 * coroutine on the scene instance. StartReplay downloads a clip, switches scenes and builds
 * playback objects that read the shared RunTime and lookup maps; Update ends playback once RunTime
 * passes the recorded duration. Awake must have run, because both coroutines need the instance.
 */
using System.Collections;
using System.Collections.Generic;
using ProtoBuf;
using Sword;
using UnityEngine;

/// <summary>
/// 战斗录像: 录制时每个单位的行为/状态变化记一个关键帧(兵另外定时记位置)，
/// 结束时把片段(protobuf+gzip)上传到录像服务器; 回放时下载片段，在回放场景里按时间重演各单位的帧。
/// </summary>
public class ReplayManager : MonoBehaviour
{
	/// <summary>
	/// The ProtoMember numbers are the wire field tags of every class here; changing one makes
	/// clips already uploaded deserialize wrongly.
	/// </summary>
	[ProtoContract]
	public class BuildingFrame
	{
		[ProtoMember(1)] public float Time;
		[ProtoMember(2)] public int? State;
		[ProtoMember(3)] public int? Target;
	}

	[ProtoContract]
	public class SoldierFrame
	{
		[ProtoMember(1)] public float Time;
		/// <summary>
		/// State and Target stay null on position-only samples, and playback skips state handling
		/// for such frames.
		/// </summary>
		[ProtoMember(2)] public int? State;
		[ProtoMember(3)] public int? Target;
		/// <summary>
		/// Z holds the second coordinate of the soldier's 2D position, which playback places on the
		/// world z axis.
		/// </summary>
		[ProtoMember(4)] public float X;
		[ProtoMember(5)] public float Z;
	}

	[ProtoContract]
	public class BuildingClip
	{
		[ProtoMember(1)] public int Id;
		[ProtoMember(2)] public string Type;
		[ProtoMember(3)] public int Level;
		[ProtoMember(4)] public float[] Pos;
		[ProtoMember(5)] public float[] Rotation;
		[ProtoMember(6)] public List<BuildingFrame> Frames = new List<BuildingFrame>();
	}

	[ProtoContract]
	public class SoldierClip
	{
		[ProtoMember(1)] public int Id;
		[ProtoMember(2)] public string Type;
		[ProtoMember(3)] public int Level;
		[ProtoMember(4)] public int Side;
		[ProtoMember(5)] public int Hp;
		[ProtoMember(6)] public List<SoldierFrame> Frames = new List<SoldierFrame>();
	}

	[ProtoContract]
	public class ReplayClip1
	{
		[ProtoMember(1)] public string BattleId;
		[ProtoMember(2)] public float Duration;
		[ProtoMember(3)] public List<BuildingClip> Buildings = new List<BuildingClip>();
		[ProtoMember(4)] public List<SoldierClip> Soldiers = new List<SoldierClip>();
	}

	/// <summary>
	/// Seconds between position-only samples of all soldiers.
	/// </summary>
	private const float POS_INTERVAL = 0.25f;

	public static bool IsStarted { get; private set; }
	public static float RunTime { get; private set; }
	public static Dictionary<int, ReplaySoldier> playbackSoldiers = new Dictionary<int, ReplaySoldier>();
	public static Dictionary<int, ReplayBuilding> playbackBuildings = new Dictionary<int, ReplayBuilding>();

	private static ReplayManager instance = null;
	private static ReplayClip1 record = null;
	private static FightLogic recordLogic = null;
	private static Dictionary<int, BuildingClip> recordBuildings = new Dictionary<int, BuildingClip>();
	private static Dictionary<int, SoldierClip> recordSoldiers = new Dictionary<int, SoldierClip>();
	private static float recordStartTime;
	private static float lastPosTime;
	private static ReplayClip1 playing = null;

	void Awake()
	{
		instance = this;
	}

	private static string ClipUrl(string battleId)
	{
		return string.Format("{0}/replay/{1}", LoginedServerInfo.replayURL, System.Uri.EscapeDataString(battleId));
	}

	#region 录制

	public static void StartRecord()
	{
		// A record left by a fight that ended with no result (an exercise) gives way to the new fight's.
		if (FightCtrl.instance == null || FightCtrl.instance.fightLogic == null || (IsStarted && recordLogic == FightCtrl.instance.fightLogic))
		{
			return;
		}
		FightLogic logic = recordLogic = FightCtrl.instance.fightLogic;
		record = new ReplayClip1();
		record.BattleId = logic.battleId;
		recordBuildings.Clear();
		recordSoldiers.Clear();
		recordStartTime = Time.time;
		lastPosTime = 0f;
		IsStarted = true;
		// These first frames create a clip for every unit present at the start, holding its type
		// and level, plus its position and rotation for buildings or its side and starting Hp for
		// soldiers.
		foreach (FightBuilding fb in logic.AllBuildings.Values)
		{
			AddKeyFrame(fb, null);
		}
		foreach (Soldier soldier in logic.AllSoldiers.Values)
		{
			AddKeyFrame(null, soldier);
		}
	}

	/// <summary>
	/// 记录建筑或兵当前的状态与目标; 两者都为空时记录所有兵的位置
	/// </summary>
	public static void AddKeyFrame(FightBuilding fb, Soldier soldier)
	{
		if (!IsStarted)
		{
			return;
		}
		// Frame times are seconds since StartRecord, taken from Time.time, so they follow scaled
		// game time.
		float time = Time.time - recordStartTime;
		if (fb != null)
		{
			BuildingClip clip;
			// A building's clip, with its fixed position and rotation, is created on its first
			// frame; later frames only append to it.
			if (!recordBuildings.TryGetValue(fb.ReplayId, out clip))
			{
				Vector3 p = fb.transform.position;
				Quaternion r = fb.transform.rotation;
				clip = new BuildingClip { Id = fb.ReplayId, Type = fb.BldType, Level = fb.Level, Pos = new float[] { p.x, p.y, p.z }, Rotation = new float[] { r.x, r.y, r.z, r.w } };
				recordBuildings[fb.ReplayId] = clip;
				record.Buildings.Add(clip);
			}
			int? target = fb.Target != null ? (int?)fb.Target.ReplayId : null;
			clip.Frames.Add(new BuildingFrame { Time = time, State = (int)fb.ReplayState, Target = target });
		}
		if (soldier != null)
		{
			AddSoldierFrame(soldier, time, true);
		}
		// Only a call with both arguments null records positions; a call with one unit records
		// that unit alone.
		if (fb == null && soldier == null && FightCtrl.instance != null && FightCtrl.instance.fightLogic != null)
		{
			foreach (Soldier s in FightCtrl.instance.fightLogic.AllSoldiers.Values)
			{
				AddSoldierFrame(s, time, false);
			}
		}
	}

	private static void AddSoldierFrame(Soldier soldier, float time, bool withState)
	{
		if (soldier == null)
		{
			return;
		}
		SoldierClip clip;
		if (!recordSoldiers.TryGetValue(soldier.ReplayId, out clip))
		{
			clip = new SoldierClip { Id = soldier.ReplayId, Type = soldier.Type, Level = soldier.Level, Side = (int)soldier.side, Hp = soldier.Hp };
			recordSoldiers[soldier.ReplayId] = clip;
			record.Soldiers.Add(clip);
			// A soldier's first frame always carries its state, even when it comes from a position
			// sample, so playback starts every soldier with a known state.
			withState = true;
		}
		Vector2 pos = soldier.GetV2Pos();
		SoldierFrame frame = new SoldierFrame { Time = time, X = pos.x, Z = pos.y };
		if (withState)
		{
			frame.State = (int)soldier.ReplayState;
			// The target is stored as its ReplayId and resolved against the playback maps during
			// playback.
			frame.Target = soldier.target != null ? (int?)soldier.target.ReplayId : null;
		}
		clip.Frames.Add(frame);
	}

	/// <summary>
	/// 停止录制并上传片段(没有战斗id的战斗不上传)
	/// </summary>
	public static void StopRecord()
	{
		if (!IsStarted)
		{
			return;
		}
		IsStarted = false;
		record.Duration = Time.time - recordStartTime;
		// A clip with no battle id, or recorded while no instance exists, is dropped instead of
		// uploaded; record is cleared in every case.
		if (instance != null && !string.IsNullOrEmpty(record.BattleId))
		{
			instance.StartCoroutine(Upload(record));
		}
		record = null;
	}

	private static IEnumerator Upload(ReplayClip1 clip)
	{
		// Passing post data makes WWW send a POST with the serialized clip as its body.
		WWW www = new WWW(ClipUrl(clip.BattleId), UtilProtobuf.Serialize(clip), null);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			UtilLog.LogWarning("replay upload failed: " + www.error);
		}
		else
		{
			PvpBattleResult.OnReplayUploadDone();
		}
	}

	#endregion

	#region 回放

	public static void StartReplay(string replayId)
	{
		if (instance == null || string.IsNullOrEmpty(replayId))
		{
			return;
		}
		instance.StartCoroutine(Download(replayId));
	}

	private static IEnumerator Download(string replayId)
	{
		WWW www = new WWW(ClipUrl(replayId));
		yield return www;
		// A failed, empty or missing download shows a tip and leaves the current scene unchanged.
		if (!string.IsNullOrEmpty(www.error) || www.bytes == null || www.bytes.Length == 0)
		{
			TinyTip.Instance().SetTip("录像不存在或已过期");
			yield break;
		}
		ReplayClip1 clip = UtilProtobuf.Deserialize<ReplayClip1>(www.bytes);
		Singleton<SceneManager>.Instance.GoToScene(SceneType.Replay);
		// Playback objects are created one frame after the scene switch is requested, giving the
		// switch a frame to run.
		yield return null;
		Play(clip);
	}

	private static void Play(ReplayClip1 clip)
	{
		// Objects from any earlier playback are destroyed first, so only one replay runs at a
		// time.
		ClearPlayback();
		playing = clip;
		RunTime = 0f;
		foreach (BuildingClip bc in clip.Buildings)
		{
			string strId = UtilString.GetIdFromTypeLevel(bc.Type, bc.Level);
			Object prefab = AssetManager.GetAsset(BuildingUtil.GetBuildingPrefabPath(BuildingInfo.GetResourceId(strId)));
			GameObject go = FightManager.ClonePrefab(prefab);
			ReplayBuilding rb = go.AddComponent<ReplayBuilding>();
			rb.Id = bc.Id;
			rb.Type = bc.Type;
			rb.Level = bc.Level;
			rb.Pos = bc.Pos;
			rb.Rotation = bc.Rotation;
			rb.Frames = bc.Frames;
			rb.Init();
			playbackBuildings[bc.Id] = rb;
		}
		foreach (SoldierClip sc in clip.Soldiers)
		{
			GameObject go = SoldierUtil.NewSoldierGObj(sc.Type);
			ReplaySoldier rs = go.AddComponent<ReplaySoldier>();
			rs.Init(sc);
			// Units are registered by recorded id so frame targets can be resolved. Init applies
			// the first frame right away, so a soldier whose first frame names a target finds it
			// only if that target was created earlier: every building, or a soldier earlier in
			// this loop.
			playbackSoldiers[sc.Id] = rs;
		}
	}

	void Update()
	{
		// Recording time is sampled here even during playback. Each sample comes at least 0.25 s
		// after the last, so with uneven frames the samples drift, for example to 0.25, 0.51 and
		// 0.77.
		if (IsStarted && Time.time - recordStartTime - lastPosTime >= POS_INTERVAL)
		{
			lastPosTime = Time.time - recordStartTime;
			AddKeyFrame(null, null);
		}
		if (playing == null)
		{
			return;
		}
		// RunTime advances only here, by the frame delta; every playback unit reads it to pick its
		// frames.
		RunTime += Time.deltaTime;
		if (RunTime > playing.Duration)
		{
			foreach (ReplayBuilding rb in playbackBuildings.Values)
			{
				if (rb != null)
				{
					rb.SetEndState();
				}
			}
			foreach (ReplaySoldier rs in playbackSoldiers.Values)
			{
				if (rs != null)
				{
					rs.State = ReplayState.Idle;
				}
			}
			// 放完回到进入录像前的场景
			ClearPlayback();
			Singleton<SceneManager>.Instance.PopScene();
		}
	}

	private static void ClearPlayback()
	{
		foreach (ReplayBuilding rb in playbackBuildings.Values)
		{
			if (rb != null)
			{
				Destroy(rb.gameObject);
			}
		}
		foreach (ReplaySoldier rs in playbackSoldiers.Values)
		{
			if (rs != null)
			{
				Destroy(rs.gameObject);
			}
		}
		playbackBuildings.Clear();
		playbackSoldiers.Clear();
		playing = null;
		RunTime = 0f;
	}

	#endregion

	/// <summary>
	/// 丢弃正在录制的片段并清除回放
	/// </summary>
	public static void Clear()
	{
		// Unlike StopRecord, Clear uploads nothing. recordLogic is kept, but because IsStarted is
		// now false, a later StartRecord for the same fight records afresh.
		IsStarted = false;
		record = null;
		recordBuildings.Clear();
		recordSoldiers.Clear();
		ClearPlayback();
	}
}
