/*
 * Spawns idle worker NPCs and runs their loop between random crystal points and a home base, in
 * city mode (Peace) or battle modes. Mode, home references, worker count and the list of every
 * worker are static and shared by all instances. A Start method sets the mode and home, derives
 * the count from the home's level, and clones one prefab per worker. Each worker's Update moves it
 * toward targetPos, and on arrival the moveNextPos coroutine works there for about three seconds,
 * then picks the next target. RunningBack switches all workers to Fighting: each heads home at
 * higher speed and destroys itself on arrival.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class FarmerCrystal : MonoBehaviour
{
	private const string perfabName = "n002";
	/// <summary>
	/// Shared mode; it decides whether MyHome or mainFightHome is used by CheckNull, InitMaxCount,
	/// ResetBackToMainHomePos and DoMove.
	/// </summary>
	static FarmerType farmerType = FarmerType.Peace;
	public static int maxFarmerCount = 1;
	/// <summary>
	/// Keeps its last value when the current home is null.
	/// </summary>
	static int mainHomeLevel = 1;
    static FightBuilding mainFightHome;
    static BuildingBase _myHome;

	Animation animationfarmer;
	// original position
	public Vector3 targetPos;	
	/// <summary>
	/// A copy of the last home-derived target, compared in DoMove to decide whether to recompute
	/// it.
	/// </summary>
	public Vector3 targetPosOld;

	public float mbX;
	public float mbZ;

	public enum FarmerType
	{
		Peace,
		ReadyFight,
		Fighting,
	}


	public static BuildingBase MyHome
	{
		get
		{
			return _myHome;
		}
		set
		{
			_myHome = value;
		}
	}
	// what does current NPC  do now
	public enum IdleFarmerState
	{
		Move,
		Back,
		Stay,
		Get,
		Put,
	}

	/// <summary>
	/// Holds every worker NewFarmer creates; the loops below test each entry with Unity's null
	/// check, so entries whose object was destroyed are skipped.
	/// </summary>
	static ArrayList mFarmerList = new ArrayList();
	/// <summary>
	/// DoMove does nothing while in Stay, until GoToRandomCrystal sets Move.
	/// </summary>
	IdleFarmerState state = IdleFarmerState.Stay;
	public float speed = 2.0f;

	public float MoveSpeed = 5.0f;
	public float TakeSpeed = 2.0f;
	string runAnimation = "run";
	string attackAnimation = "attack1";
	/// <summary>
	/// Cleared on arrival and set again by ResetToMove.
	/// </summary>
	bool AllowMove = true;

    /// <summary>
    /// 开始战斗常规化矿工（进入战斗界面时，矿工会随机分布在战场各个地方）。
    /// </summary>
    public static void StartFightFarmer(FightBuilding mainFightHome)
	{
		// No workers are spawned for EvpFight or TeachFight.
		if (IsHideFightFarmer())
		{
			return;
		}
		
		farmerType = FarmerType.ReadyFight;
		FarmerCrystal.mainFightHome = mainFightHome;
		// mainFightHome must be set first, since InitMaxCount reads its Level; existing workers
		// are kept, so each call adds maxFarmerCount more.
		InitMaxCount();
		for (int i = 0; i < maxFarmerCount; i++)
		{
			NewFarmer();
		}
	}
	
	public static bool IsHideFightFarmer()
	{
		return FightCtrl.fightType == FightCtrl.FightType.EvpFight || FightCtrl.fightType == FightCtrl.FightType.TeachFight;
	}


    /// <summary>
    /// 这个就是战斗中采集的矿，通知矿工返回主基地。 
    /// </summary>
    public static void RunningBack()
	{
		// Each worker's DoMove picks this up on its next frame.
		farmerType = FarmerType.Fighting;
	}

    /// <summary>
    /// 这里我暂时没有用到， 当需要的话 也可以进入其他主城后让NPC更换位置。
    /// </summary>
    public static void StartFarmer(BuildingBase mainHome)
	{
		if (IsHideFightFarmer())
		{
			return;
		}
		
		farmerType = FarmerType.Peace;
		MyHome = mainHome;
		InitMaxCount();
		for (int i = 0; i < maxFarmerCount; i++)
		{
			NewFarmer();
		}
	}
    /// <summary>
    /// 开始家园常规化矿工（进入主城时会被调用，矿工会随机分布在各个地方）．
    /// </summary>
    public static void StartFarmer()
	{
		farmerType = FarmerType.Peace;
		MyHome = CityBuildingCtrl.Instance.Home;
		InitMaxCount();
		for (int i = 0; i < maxFarmerCount; i++)
		{
			NewFarmer();
		}
	}

    /// <summary>
    /// 获取随机的一个坐标点，也就用蓝色气泡表示的点
    /// </summary>
    public static int GetRandomIndex()
    {
        var targetlist = CrystalFarmerTargets.GetData();

        // The integer Range excludes its upper bound, so keys run from 1 to Count, e.g. 1 to 4 for
        // four rows.
        int randomindex = UnityEngine.Random.Range(1, targetlist.Count + 1);

        return randomindex;
    }

	public static Vector2 getRandomCrystalTargetPos(int index)
	{
		object[] pos = (object[])CrystalFarmerTargets.GetValueByKey (index, "Farmer_Target");
		// The first two elements become the x and z of a crystal point.
		Vector2 posv2 = new Vector2 ((float)Convert.ToDouble(pos[0]), (float)Convert.ToDouble(pos[1]));
		
		return posv2;
	}

	public static float getRandomCrystalTargetRotate(int index)
	{
		object[] pos = (object[])CrystalFarmerTargets.GetValueByKey (index, "Farmer_Direction");
		// pos[0] is cast straight to float, so the stored value must be a boxed float.
		float posv = (float)Convert.ToDouble((float)pos[0]);

		return posv;
	}
    /// <summary>
    /// 根据主基地等级设置允许创建最大矿工数。
    /// </summary>
    public static void InitMaxCount()
    {
		if (farmerType == FarmerType.Peace)
		{
			if (MyHome)
			{
				mainHomeLevel = MyHome.Level;
			}
		}
		else
		{
			if (mainFightHome)
			{
				mainHomeLevel = mainFightHome.Level;
			}
		}

		// Levels 1–4 give 1 worker, 5–6 give 2, levels 7–15 give level minus 4 (level 10 gives 6),
		// and 16 or more give 12; a level below 1 leaves the count unchanged.
		if (mainHomeLevel >= 1 && mainHomeLevel <= 4)
		{
			maxFarmerCount = 1;
		}
		else if (mainHomeLevel >= 5 && mainHomeLevel <= 6)
		{
			maxFarmerCount = 2;
		}
		else if (mainHomeLevel == 7)
		{
			maxFarmerCount = 3;
		}
		else if (mainHomeLevel == 8)
		{
			maxFarmerCount = 4;
		}
		else if (mainHomeLevel == 9)
		{
			maxFarmerCount = 5;
		}
		else if (mainHomeLevel == 10)
		{
			maxFarmerCount = 6;
		}
		else if (mainHomeLevel == 11)
		{
			maxFarmerCount = 7;
		}
		else if (mainHomeLevel == 12)
		{
			maxFarmerCount = 8;
		}
		else if (mainHomeLevel == 13)
		{
			maxFarmerCount = 9;
		}
		else if (mainHomeLevel == 14)
		{
			maxFarmerCount = 10;
		}
		else if (mainHomeLevel == 15)
		{
			maxFarmerCount = 11;
		}
		else if (mainHomeLevel >= 16)
		{
			maxFarmerCount = 12;
		}
    }

    /// <summary>
    /// 获得随机的一个坐标点，也就是绿色箭头表示的点
    /// </summary>
    public static Vector3 GetRandomRedDirPos()
    {
        // The integer Range excludes 65, so x and z fall in 5–64.
        int randX = UnityEngine.Random.Range(5, 65);
        int randZ = UnityEngine.Random.Range(5, 65);

        return new Vector3(randX, 0.2f, randZ);
    }

    /// <summary>
    /// 基地位置（只有1×1的一个点，黄色箭头的位置）
    /// </summary>
    public static Vector3 getBuidingPos(BuildingBase building)
    {
        return new Vector3(building.Coordinate.x, 0.2f, building.Coordinate.y);
    }

    public static Vector3 getBuidingPos(FightBuilding building)
    {
        return new Vector3(building.Coor.x, 0.2f, building.Coor.y);
    }
	public static bool CheckNull()
	{
		// Returns true when the home for the current mode is missing; every caller then does
		// nothing.
		if (farmerType == FarmerType.Peace)
		{
			if (!MyHome)
			{
				return true;
			}
		}
		else
		{
			if (!mainFightHome)
			{
				return true;
			}
		}

		return false;
    }

    /// <summary>
    /// 初始化矿工 结合FarmerCrystal脚本文件
    /// </summary>
    static void NewFarmer()
    {
        if (CheckNull())
        {
            return;
        }

        GameObject prefab = (GameObject)AssetManager.GetAsset("Role/" + perfabName + ".prefab");
		GameObject farmerobject = AssetManager.Clone(prefab);

		// Only Peace mode parents the clone; in battle modes it stays at the scene root.
		if (farmerType == FarmerType.Peace)
		{
			if (CityBuildingCtrl.Instance)
			{
				farmerobject.transform.parent = CityBuildingCtrl.Instance.transform;
			}
			else if (FightCtrl.instance)
			{
				farmerobject.transform.parent = FightCtrl.instance.transform;
			}
		}

        farmerobject.transform.localPosition = GetRandomRedDirPos();

        FarmerCrystal farmerCry = farmerobject.AddComponent<FarmerCrystal>();
        // The worker is listed before it is given its first target.
        mFarmerList.Add(farmerCry);

        farmerCry.GoToRandomCrystal();

        // When leaving a fight it starts hidden; ShowAllFarmers can reactivate it.
        if (FightCtrl.IsExitingFight)
        {
            farmerCry.gameObject.SetActive(false);
        }
    }
	
	// 矿工返回基地
	public void GoMainHomeBuilding()
	{	
		state = IdleFarmerState.Back;
		AllowMove = true;
        ResetBackToMainHomePos();

        transform.LookAt(targetPos);

	}

    /// <summary>
    /// 当矿工获取矿物（就是在蓝色气泡），或者存储矿物（就是在基地）时，矿工要重新获得一个坐标点。
    /// 这个方法主要就是重新对矿工 计算得到目标点坐标。
    /// </summary>
    private void ResetBackToMainHomePos()
    {
        if (CheckNull())
        {
            return;
        }
		if (farmerType == FarmerType.Peace)
		{
            // 矿工会往矿藏最多的基地和资源中心移动，如果有多个，哪个近就去哪个
            BuildingBase building = CityBuildingCtrl.GetMineralCollet();
            // Falls back to MyHome when no collecting building is returned.
            if (building == null)
            {
                building = MyHome;
            }
            Vector3 buildingPos = getBuidingPos(building);
            // The offset uses MyHome's size even for another building: coordinate (20,30) with
            // SizeX 3 and SizeZ 4 gives (21, 0.2, 32).
            buildingPos.z = buildingPos.z + MyHome.SizeZ / 2f;
            buildingPos.x = buildingPos.x + MyHome.SizeX / 3f;
			targetPos = buildingPos;
			targetPosOld = buildingPos;
		}
		else
		{
			Vector3 buildingPos = getBuidingPos(mainFightHome);
            // Size offsets both axes, e.g. Size 3 adds 1 to x and 1.5 to z.
            buildingPos.z = buildingPos.z + mainFightHome.Size / 2f;
            buildingPos.x = buildingPos.x + mainFightHome.Size / 3f;
			targetPos = buildingPos;
			targetPosOld = buildingPos;
		}
    }

    /// <summary>
    /// 到达指定矿藏前，我们需要移动和计算移动点
    /// </summary>
    public void GoToRandomCrystal()
    {
        state = IdleFarmerState.Move;
        AllowMove = true;
        ResetTargetPos();

        transform.LookAt(targetPos);
    }
    void Update()
    {
        DoMove();
    }
    /// <summary>
    /// 具体的矿工移动 根据矿工的状态来判断
    /// </summary>
	public void DoMove()
	{
		if (CheckNull())
		{
			return;
		}

	    //在战斗中，矿工会加速返回基地。
	    if (farmerType == FarmerType.Fighting)
	    {
	        // The home target is recomputed only on the first frame of the switch, even mid-way to
	        // a crystal.
	        if (state != IdleFarmerState.Back)
	        {
				//这里要赶回更新坐标点，矿工状态变了，目标点也变了.
	            ResetBackToMainHomePos();
	        }
	        state = IdleFarmerState.Back;
	        // The faster speed stays with this instance.
	        MoveSpeed = 20f;
	    }

	    if (state == IdleFarmerState.Stay)
		{
			return;
		}

		// Get and Put mean the coroutine is still working at the target.
		if (state == IdleFarmerState.Put || state == IdleFarmerState.Get)
		{
			return;
		}

		if (state == IdleFarmerState.Back)
		{
			if (farmerType == FarmerType.Peace)
			{
				// While returning, the target is recomputed whenever targetPosOld differs from the
				// home's local position, so it follows a moved home.
				if (targetPosOld != MyHome.transform.localPosition)
				{
					ResetBackToMainHomePos();
				}
			}
			else
			{
				if (targetPosOld != mainFightHome.transform.localPosition)
				{
					ResetBackToMainHomePos();
				}
			}
		}

        // 然后再执行移动操作。
		if (AllowMove)
		{
			// The step is deltaTime × MoveSpeed and never overshoots, e.g. about 0.083 units per
			// frame at 5 units/s and 60 fps.
			transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime * MoveSpeed);
			transform.LookAt(targetPos);
		}
	    //上面执行移完之后，下面就要判断移动到位的情况了。
	    //如果目标点就到达 就说明该是开始进入新状态的时候了，不能一直傻傻的站着
	    if (transform.position == targetPos)
	    {
			// A fighting worker is destroyed, but its entry stays in mFarmerList until
			// DelAllFarmer.
			if (farmerType == FarmerType.Fighting)
			{
				Destroy(gameObject);
			}
			else
			{
				OnRich();
				// The coroutine sets Get or Put before its first yield, so next frame DoMove
				// returns early and the coroutine is not started again.
				StartCoroutine("moveNextPos");
			}
	    }
	}

    /// <summary>
    /// 矿物源不足 颜色的转变
    /// </summary>
	void ShowJinTi()
	{
		bool showjt = false;
		if (state == IdleFarmerState.Get)
		{
			// The crystal and its effect are shown while carrying after Get and hidden after Put.
			showjt = true;
		}
		else if (state == IdleFarmerState.Put)
		{
			showjt = false;
		}

		transform.FindChild ("n002_jingti").gameObject.SetActive (showjt);
		transform.FindChild ("UI_wurenkou_01").gameObject.SetActive (showjt);
	}

    /// <summary>
    /// 矿工到达目标点
    /// </summary>
    public void OnRich()
    {
        AllowMove = false;
	}

    /// <summary>
    ///  死神计时线程如果给劷WAIT_length 时间目标点还未到达 就自动到达 
    /// </summary>
    private void cutMoveToNext()
    {
        // Stops the pending work cycle by name, picks a new crystal, then applies ResetToMove's
        // transition for the current state.
        StopCoroutine("moveNextPos");
        ResetTargetPos();
        ResetToMove();
    }

    /// <summary>
    /// 重新设置新的目标点　和矿工的状态
    /// </summary>
    private void ResetTargetPos()
    {
        int index = GetRandomIndex();
        // One index is used for both coordinates, so x and z come from the same row.
        Vector3 pos = new Vector3(getRandomCrystalTargetPos(index)[0], 0.2f, getRandomCrystalTargetPos(index)[1]);

        targetPos = pos;
    }

    /// <summary>
    /// 死神计时线程
    /// </summary>
    IEnumerator moveNextPos()
    {
        if (state == IdleFarmerState.Back)
        {
            state = IdleFarmerState.Put;
        }
        else if (state == IdleFarmerState.Move)
        {
            state = IdleFarmerState.Get;
        }


        PlayAnimation(attackAnimation);

        // Three one-second waits keep the worker about three seconds at the target; the crystal
        // display changes after two.
        yield return new WaitForSeconds(1f);
        PlayAnimation(attackAnimation);

        yield return new WaitForSeconds(1f);
        PlayAnimation(attackAnimation);
        ShowJinTi();

        yield return new WaitForSeconds(1f);
        PlayAnimation(attackAnimation);

        PlayAnimation(runAnimation);
        ResetToMove();
    }

    /// <summary>
    /// 矿工如果在蓝色气泡处表示我还没动,开始计时线程 之后进入移动状态，到绿色地方表示采到了矿物
    /// 带黄点表示我已经采集完毕，要回到黄点把矿物送回去,计时线程结束。 
    /// 到黄点后等待2秒表示交矿物 之后重新开始
    /// </summary>
    private void ResetToMove()
    {
        // Get sends the worker home as Back, and Put sends it to a new crystal as Move; other
        // states only re-enable movement.
        if (state == IdleFarmerState.Get)
        {
            ResetBackToMainHomePos();
            state = IdleFarmerState.Back;
        }
        else if (state == IdleFarmerState.Put)
        {
            ResetTargetPos();
            state = IdleFarmerState.Move;
        }
        AllowMove = true;
    }
    /// <summary>
    /// 执行矿工动画
    /// </summary>
    void PlayAnimation(string aniName)
    {
        animationfarmer.Play(aniName);
    }
    void Awake()
	{
        Animation[] objectAnimations = this.gameObject.GetComponentsInChildren<Animation>();
        // The prefab must contain at least one Animation in its children.
        animationfarmer = objectAnimations[0];
	}

    /// <summary>
    /// 删除NPC
    /// </summary>
    public static void DelFarmer(string id)
    {
        if (null == mFarmerList || string.IsNullOrEmpty(id))
        {
            return;
        }
        for (int i = 0; i < mFarmerList.Count; i++)
        {
            FarmerCrystal gainAndGo = mFarmerList[i] as FarmerCrystal;


        }
    }
    /// <summary>
    /// 删除所有的NPC
    /// </summary>
    public static void DelAllFarmer()
    {
        UtilLog.LogNormal("DelAllFarmer");
        if (null == mFarmerList)
        {
            return;
        }
        foreach (FarmerCrystal gainAndGoInstance in mFarmerList) 
        {
            if (gainAndGoInstance)
            {
                Destroy(gainAndGoInstance.gameObject);
            }
        }
        // Destroyed objects disappear at the end of the frame, but the list is emptied at once.
        mFarmerList.Clear();
    }

    /// <summary>
    /// 获取特定的矿工
    /// </summary>
    public static FarmerCrystal GetSpecifiedFarmer(string key)
    {
        if (null == mFarmerList)
        {
            return null;
        }
        foreach (FarmerCrystal farmerCrystal in mFarmerList) 
        {
        }
        return null;
    }
    /// <summary>
    /// 显示所有的NPC
    /// </summary>
    public static void ShowAllFarmers()
    {
        foreach (var item in mFarmerList)
        {
            // Also reactivates workers that NewFarmer hid while leaving a fight.
            FarmerCrystal farmerCrystalInstance = (FarmerCrystal)item;
            if (farmerCrystalInstance)
            {
                farmerCrystalInstance.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// 隐藏所有的NPC
    /// </summary>
    public static void HideAllFarmers()
    {
        foreach (var item in mFarmerList)
        {
            FarmerCrystal farmerCrystalInstance = (FarmerCrystal)item;
            if (farmerCrystalInstance)
            {
                farmerCrystalInstance.gameObject.SetActive(false);
            }
        }
    }
}
