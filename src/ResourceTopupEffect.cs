/*
 * Keeps static queues of pooled effect objects: one for floating amount labels and six for
 * particle effects, which are mineral, gas and dark, each in a plain and a _1 variant. Each Show
 * method dequeues an object, cloning one from its prefab under the 3D UI panel when the queue is
 * empty, then places it at a world position and activates it. Particle effects have emission
 * turned on and are recycled by a timed callback after one second, while labels return only
 * through RecycleTr. Awake must run before any Show call, because it creates the queues.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResourceTopupEffect : MonoBehaviour {

	private static ResourceTopupEffect _instance;
	
	/// <summary>
	/// Queued objects are always inactive: every object is deactivated when it is allocated and
	/// again when it is recycled.
	/// </summary>
	private static Queue<Transform>		pool;
	private static Queue<Transform>		fightMineralPool;
	private static Queue<Transform>		fightGasPool;
	private static Queue<Transform>		fightDarkPool;
	
	private static Queue<Transform>		fightMineralPool_1;
	private static Queue<Transform>		fightGasPool_1;
	private static Queue<Transform>		fightDarkPool_1;
	
	/// <summary>
	/// Color codes placed in the label markup. Mineral amounts use the first, and every other
	/// resource type uses the second.
	/// </summary>
	private static string			mineralColor = "00D6FF";
	private static string			gasColor  = "00FF00";

	// Use this for initialization
	void Awake () {
		_instance = this;
		this.transform.localPosition = Vector3.zero;
		this.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
		// The queues are static, and each Awake replaces them with new empty ones, so objects held
		// by earlier queues are no longer reachable from here.
		InitPool();
	}
	
	public static void Show(int amount, CommonMacro.ResourceType type, Vector3 worldPos)
	{
		// A new object is created only when the queue is empty, so the pool grows one at a time up
		// to the most labels shown at once.
		if (pool.Count == 0)
		{
			AllocateNewTr();
		}
		
		Transform tr = pool.Dequeue();
		tr.position = worldPos;
		tr.gameObject.SetActive(true);

		// Builds markup such as [00D6FF]+25[-] for 25 Mineral. The bracketed code opens the color
		// and [-] closes it.
		tr.GetComponentInChildren<UILabel>().text = string.Format("[{0}]+{1}[-]", type == CommonMacro.ResourceType.Mineral ? mineralColor : gasColor, amount);
		
		// No timer is set for the label. It goes back to the pool only through RecycleTr, as
		// ResourceTopup does with its parent.
		tr.GetComponentInChildren<Animation>().Play("CollectAmountAnim");

		// Only Gas picks the gas particles. Mineral and any other type get the mineral ones.
		if (type == CommonMacro.ResourceType.Gas)
			ShowGas(worldPos);
		else
			ShowMineral(worldPos);
	}
	
	public static void ShowMineral(Vector3 worldPos)
	{
		if (fightMineralPool.Count == 0)
		{
			AllocateNewMineral();
		}
		
		Transform tr = fightMineralPool.Dequeue();
		tr.position = worldPos;
		tr.gameObject.SetActive(true);
		
		// Emission is turned on here and off in the matching Recycle method, so a reused object
		// starts emitting again.
		ParticleSystem[] ps = tr.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < ps.Length; i++)
		{
			ps[i].enableEmission = true;
		}
		// The effect returns to its own pool after one second, with the transform passed as the
		// callback parameter.
		TimeManager.RunAfterTime(1f, new ScheduleCallback(RecycleMineral), tr);
	}
	
	public static void ShowGas(Vector3 worldPos)
	{
		if (fightGasPool.Count == 0)
		{
			AllocateNewGas();
		}
		
		Transform tr = fightGasPool.Dequeue();
		tr.position = worldPos;
		tr.gameObject.SetActive(true);
		
		ParticleSystem[] ps = tr.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < ps.Length; i++)
		{
			ps[i].enableEmission = true;
		}
		TimeManager.RunAfterTime(1f, new ScheduleCallback(RecycleGas), tr);
	}
	
	/// <summary>
	/// Show never picks this effect. It is reached only by calling it directly.
	/// </summary>
	public static void ShowDark(Vector3 worldPos)
	{
		if (fightDarkPool.Count == 0)
		{
			AllocateNewDark();
		}
		
		Transform tr = fightDarkPool.Dequeue();
		tr.position = worldPos;
		tr.gameObject.SetActive(true);
		
		ParticleSystem[] ps = tr.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < ps.Length; i++)
		{
			ps[i].enableEmission = true;
		}
		TimeManager.RunAfterTime(1f, new ScheduleCallback(RecycleDark), tr);
	}
	
	private static void InitPool()
	{
		pool = new Queue<Transform>();
		fightMineralPool = new Queue<Transform>();
		fightGasPool = new Queue<Transform>();
		
		fightDarkPool = new Queue<Transform>();
		
		
		fightMineralPool_1 = new Queue<Transform>();
		fightGasPool_1 = new Queue<Transform>();
		
		fightDarkPool_1 = new Queue<Transform>();
	}
	
	private static void AllocateNewTr()
	{
		GameObject prefab = (GameObject)AssetManager.GetAsset(BuildingUtil.GetBuildingPrefabPath("ResourceTopup"), true);
		if (!prefab)
		{
			return;
		}
		GameObject obj = AssetManager.Clone(prefab);
		obj.transform.parent = BuildingUtil.UIPanel3d;
		pool.Enqueue(obj.transform);
		// The name uses the pool count taken after enqueuing, for example Resource Top up 1 when
		// the queue was empty, so names can repeat as the pool empties and refills.
		obj.name = string.Format("Resource Top up {0}", pool.Count);
		obj.SetActive(false);
	}
	
	private static void AllocateNewMineral()
	{
		GameObject prefab = (GameObject)AssetManager.GetAsset("Effect/hit_jingkuang_(ring_033).prefab", true);
		if (!prefab)
		{
			return;
		}
		GameObject obj = AssetManager.Clone(prefab);
		obj.transform.parent = BuildingUtil.UIPanel3d;
		fightMineralPool.Enqueue(obj.transform);
		obj.name = string.Format("Mineral Top up {0}", fightMineralPool.Count);
		obj.SetActive(false);
	}
	
	private static void AllocateNewGas()
	{
		GameObject prefab = (GameObject)AssetManager.GetAsset("Effect/hit_qiti_(ring_032).prefab", true);
		if (!prefab)
		{
			return;
		}
		GameObject obj = AssetManager.Clone(prefab);
		obj.transform.parent = BuildingUtil.UIPanel3d;
		fightGasPool.Enqueue(obj.transform);
		obj.name = string.Format("Gas Top up {0}", fightGasPool.Count);
		obj.SetActive(false);
	}
	
	private static void AllocateNewDark()
	{
		GameObject prefab = (GameObject)AssetManager.GetAsset("Effect/hit_anwuzhi.prefab", true);
		if (!prefab)
		{
			return;
		}
		GameObject obj = AssetManager.Clone(prefab);
		obj.transform.parent = BuildingUtil.UIPanel3d;
		fightDarkPool.Enqueue(obj.transform);
		obj.name = string.Format("Dark Top up {0}", fightDarkPool.Count);
		obj.SetActive(false);
	}
	
	/// <summary>
	/// Does no duplicate check. Each call enqueues once, so calling it twice for one transform puts
	/// that transform in the queue twice.
	/// </summary>
	public static void RecycleTr(Transform tr)
	{
		tr.gameObject.SetActive(false);
		pool.Enqueue(tr);
	}
	
	private static void RecycleMineral(object param)
	{
		// The parameter is the transform that ShowMineral passed to RunAfterTime.
		Transform tr = (Transform)param;
		ParticleSystem[] ps = tr.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < ps.Length; i++)
		{
			ps[i].enableEmission = false;
		}
		tr.gameObject.SetActive(false);
		fightMineralPool.Enqueue(tr);
	}
	
	private static void RecycleGas(object param)
	{
		Transform tr = (Transform)param;
		ParticleSystem[] ps = tr.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < ps.Length; i++)
		{
			ps[i].enableEmission = false;
		}
		tr.gameObject.SetActive(false);
		fightGasPool.Enqueue(tr);
	}
	
	private static void RecycleDark(object param)
	{
		Transform tr = (Transform)param;
		ParticleSystem[] ps = tr.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < ps.Length; i++)
		{
			ps[i].enableEmission = false;
		}
		tr.gameObject.SetActive(false);
		fightDarkPool.Enqueue(tr);
	}
	
	/// <summary>
	/// The _1 methods mirror the plain ones but use separate queues and the _1 prefabs, so the two
	/// sets never share objects.
	/// </summary>
	public static void ShowMineral_1(Vector3 worldPos)
	{
		if (fightMineralPool_1.Count == 0)
		{
			AllocateNewMineral_1();
		}
		
		Transform tr = fightMineralPool_1.Dequeue();
		tr.position = worldPos;
		tr.gameObject.SetActive(true);
		
		ParticleSystem[] ps = tr.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < ps.Length; i++)
		{
			ps[i].enableEmission = true;
		}
		TimeManager.RunAfterTime(1f, new ScheduleCallback(RecycleMineral_1), tr);
	}
	
	public static void ShowGas_1(Vector3 worldPos)
	{
		if (fightGasPool_1.Count == 0)
		{
			AllocateNewGas_1();
		}
		
		Transform tr = fightGasPool_1.Dequeue();
		tr.position = worldPos;
		tr.gameObject.SetActive(true);
		
		ParticleSystem[] ps = tr.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < ps.Length; i++)
		{
			ps[i].enableEmission = true;
		}
		TimeManager.RunAfterTime(1f, new ScheduleCallback(RecycleGas_1), tr);
	}
	
	public static void ShowDark_1(Vector3 worldPos)
	{
		if (fightDarkPool_1.Count == 0)
		{
			AllocateNewDark_1();
		}
		
		Transform tr = fightDarkPool_1.Dequeue();
		tr.position = worldPos;
		tr.gameObject.SetActive(true);
		
		ParticleSystem[] ps = tr.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < ps.Length; i++)
		{
			ps[i].enableEmission = true;
		}
		TimeManager.RunAfterTime(1f, new ScheduleCallback(RecycleDark_1), tr);
	}
	
	private static void AllocateNewMineral_1()
	{
		GameObject prefab = (GameObject)AssetManager.GetAsset("Effect/hit_jingkuang_1(ring_033).prefab", true);
		if (!prefab)
		{
			return;
		}
		GameObject obj = AssetManager.Clone(prefab);
		obj.transform.parent = BuildingUtil.UIPanel3d;
		fightMineralPool_1.Enqueue(obj.transform);
		obj.name = string.Format("Mineral Top up {0}", fightMineralPool_1.Count);
		obj.SetActive(false);
	}
	
	private static void AllocateNewGas_1()
	{
		GameObject prefab = (GameObject)AssetManager.GetAsset("Effect/hit_qiti_1(ring_032).prefab", true);
		if (!prefab)
		{
			return;
		}
		GameObject obj = AssetManager.Clone(prefab);
		obj.transform.parent = BuildingUtil.UIPanel3d;
		fightGasPool_1.Enqueue(obj.transform);
		obj.name = string.Format("Gas Top up {0}", fightGasPool_1.Count);
		obj.SetActive(false);
	}
	
	private static void AllocateNewDark_1()
	{
		GameObject prefab = (GameObject)AssetManager.GetAsset("Effect/hit_anwuzhi_1.prefab", true);
		if (!prefab)
		{
			return;
		}
		GameObject obj = AssetManager.Clone(prefab);
		obj.transform.parent = BuildingUtil.UIPanel3d;
		fightDarkPool_1.Enqueue(obj.transform);
		obj.name = string.Format("Dark Top up {0}", fightDarkPool_1.Count);
		obj.SetActive(false);
	}
	
	private static void RecycleMineral_1(object param)
	{
		Transform tr = (Transform)param;
		ParticleSystem[] ps = tr.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < ps.Length; i++)
		{
			ps[i].enableEmission = false;
		}
		tr.gameObject.SetActive(false);
		fightMineralPool_1.Enqueue(tr);
	}
	
	private static void RecycleGas_1(object param)
	{
		Transform tr = (Transform)param;
		ParticleSystem[] ps = tr.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < ps.Length; i++)
		{
			ps[i].enableEmission = false;
		}
		tr.gameObject.SetActive(false);
		fightGasPool_1.Enqueue(tr);
	}
	
	private static void RecycleDark_1(object param)
	{
		Transform tr = (Transform)param;
		ParticleSystem[] ps = tr.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < ps.Length; i++)
		{
			ps[i].enableEmission = false;
		}
		tr.gameObject.SetActive(false);
		fightDarkPool_1.Enqueue(tr);
	}
}
