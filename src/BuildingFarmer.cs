/*
 * Spawns worker characters that circle a building and registers them in one shared static list.
 * Each instance loops every frame between walking to the next of six points around its building's
 * footprint and a timed work routine that plays the attack animation before walking on. If the
 * building's local position changes, the running work routine is cancelled and a new target is
 * picked. Static helpers find, hide, show and destroy the spawned instances by the UID of the
 * building they serve.
 */
using UnityEngine;

public class BuildingFarmer : MonoBehaviour {

    private const string perfabName = "n002";
    public static int maxGirlCount = 5;
    /// <summary>
    /// Relies on StartFarmer having set chosedBuilding first, which is used as the spawn point only
    /// when CityBuildingCtrl has no Home. The clone starts at the home's grid coordinate shifted
    /// along z by half its SizeX, so SizeX 3 gives +1.5.
    /// </summary>
    private static void NewFarmer()
    {
        BuildingBase home = CityBuildingCtrl.Instance.Home;
        if (home == null)
        {
            home = chosedBuilding;
        }
        farmerHouse = home;
        GameObject prefab = AssetManager.GetAsset("Role/" + perfabName + ".prefab", true) as GameObject;
        GameObject go = AssetManager.Clone(prefab);
        int buildingCoords = 0;
        buildingCoords = home.SizeX;
        Vector3 p = getBuidingPos(home);
        p.z += buildingCoords / 2f;
        go.transform.parent = CityBuildingCtrl.Instance.transform;
        go.transform.localPosition = p;

        // The new instance serves the chosen building, not the home. Its size, coordinate and
        // position are cached so DoMove can detect the building being moved.
        BuildingFarmer girl = go.AddComponent<BuildingFarmer>();
        girl.mCreadedBuilding = chosedBuilding;
        girl.buidingSize = girl.mCreadedBuilding.SizeX;
        girl.mOldCoordinate = girl.mCreadedBuilding.Coordinate;
        girl.mOldBuildingPos = girl.mCreadedBuilding.transform.localPosition; 
        girl.GoUpdatingBuilding();
        mFarmerList.Add(girl);
    }
    /// <summary>
    /// Shared by every instance; the lookup, hide/show and delete helpers all walk this list.
    /// </summary>
    private static System.Collections.ArrayList mFarmerList = new System.Collections.ArrayList();
    private static BuildingBase chosedBuilding;
    private static BuildingBase farmerHouse;

    /// <summary>
    /// Picks the first target point and faces the building; from here DoMove walks toward targetPos
    /// each frame.
    /// </summary>
    public void GoUpdatingBuilding()
    {
        state = IdleFarmerState.Move;
        AllowMove = true;
        ResetTargetPos();
        this.transform.LookAt(mCreadedBuilding.transform);
    }
    public static void StartFarmer(BuildingBase newCreadedBuilding)
    {
        chosedBuilding = newCreadedBuilding;
        NewFarmer();
    }
    public static Vector3 getBuidingPos(BuildingBase building)
    {
        return new Vector3(building.Coordinate.x, 0.2f, building.Coordinate.y);
    }

    private void Update()
    {
        DoMove();
    }

    public enum IdleFarmerState
    {
        Move,
        Stay,
        Do,
    }
    private IdleFarmerState state = IdleFarmerState.Stay;
    /// <summary>
    /// A changed building position restarts the cycle even while working. Stay and Do halt
    /// movement. MoveTowards lands exactly on targetPos, and OnRich then switches to Stay, so the
    /// arrival branch fires once per target and moveNextPos starts the work routine.
    /// </summary>
    public void DoMove()
    {
        if(mOldBuildingPos != mCreadedBuilding.transform.localPosition)
        {
            cutMoveToNext();
            mOldBuildingPos = mCreadedBuilding.transform.localPosition;
        }
        if(state == IdleFarmerState.Stay || state == IdleFarmerState.Do)
            return;
        if (AllowMove)
        {
            state = IdleFarmerState.Move;
            transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime * MoveSpeed);
            transform.LookAt(targetPos);
        }

        if (transform.position == targetPos)
        {
            OnRich();
            StartCoroutine("moveNextPos");
        }
    }

    public float speed = 2f;
    public float MoveSpeed = 5f;
    public float TakeSpeed = 2f;

    public Vector3 moveToPos;
    
    public Vector3 targetPos;

    public BuildingBase mCreadedBuilding;

    /// <summary>
    /// Chooses the next target before the work routine runs, so walking resumes toward it as soon
    /// as ResetToMove is called.
    /// </summary>
    public void OnRich()
    {
        state = IdleFarmerState.Stay;
        AllowMove = false;
        ResetTargetPos();
        this.transform.LookAt(mCreadedBuilding.transform);
    }

    private string runAnimation = "run";
    private string attackAnimation = "attack1";
    private bool AllowMove=true;

    /// <summary>
    /// Cancels the work routine by name and heads straight to a freshly picked point around the
    /// building's new position.
    /// </summary>
    private void cutMoveToNext()
    {
        StopCoroutine("moveNextPos");
        mOldCoordinate = mCreadedBuilding.Coordinate;
        ResetTargetPos();
        ResetToMove();
    }

    /// <summary>
    /// Each call advances index, so consecutive targets walk around the footprint.
    /// </summary>
    private void ResetTargetPos()
    {
        Vector2 ra = GetRandomTargetPos();
        targetPos = new Vector3(ra.x, 0.2f, ra.y);
    }

    /// <summary>
    /// Holds the farmer in Do for about 2.5 seconds of attack animation, then switches to run and
    /// re-enables movement.
    /// </summary>
    System.Collections.IEnumerator moveNextPos()
    {
        if (mCreadedBuilding == null)
        {
            Destroy(this.gameObject);
            yield return null;
        }
        state = IdleFarmerState.Do;
        if (index / 2 == 0)
        {
            AudioManager.PlaySingleBuilding("m150");
        }

        PlayAnimation(attackAnimation);
        yield return new WaitForSeconds(1);
        PlayAnimation(attackAnimation);
        yield return new WaitForSeconds(1);
        PlayAnimation(attackAnimation);
        yield return new WaitForSeconds(0.5f);
        PlayAnimation(attackAnimation);
        PlayAnimation(runAnimation);
        ResetToMove();
    }

    private void ResetToMove()
    {
        AllowMove = true;
        state = IdleFarmerState.Move;
    }

    void takeRotate()
    {
        switch (index)
        {
            case 0:
                this.transform.LookAt(new Vector3(0, 45, 0));
                break;
            case 1:
                this.transform.LookAt(new Vector3(0, 125, 0));
                break;
            case 2:
                this.transform.LookAt(new Vector3(0, 225, 0));
                break;
            case 3:
                this.transform.LookAt(new Vector3(0, 315, 0));
                break;
            case 4:
                this.transform.LookAt(new Vector3(0, 0, 0));
                break;
            case 5:
                this.transform.LookAt(new Vector3(0, 90, 0));
                break;
            default:
                break;
        }
    }

    void PlayAnimation(string aniName)
    {
        animationfarmer.Play(aniName);
    }
    /// <summary>
    /// Cycles 0 to 5 through GetRandomTargetPos and selects both the next point and the sound
    /// branch in moveNextPos.
    /// </summary>
    private int index;
    //随机目标对象下的一个位置
    public Vector2 GetRandomTargetPos()
    {
        Vector2 random_item = Vector2.zero;

        switch (index)
        {
            case 0:
                random_item = new Vector2(0, 0);
                break;
            case 1:
                random_item = new Vector2(0 + buidingSize / 2.0f, 0);
                break;
            case 2:
                random_item = new Vector2(0 + buidingSize, 0);
                break;
            case 3:
                random_item = new Vector2(0 + buidingSize, 0 + buidingSize);
                break;
            case 4:
                random_item = new Vector2(0, 0 + buidingSize);
                break;
            case 5:
                random_item = new Vector2(0, 0 + buidingSize / 2.0f);
                break;
            default:
                break;
        }
        random_item += getBuildingPos();

        if (index >= 0)
        {
            index++;
            if (index > 5)
            {
                index = 0;
            }
        }

        return random_item;
    }

    /// <summary>
    /// buidingSize / 2 is integer division, so an odd size of 3 offsets by 1.
    /// </summary>
    public Vector2 getBuildingPos()
    {
        return new Vector2(mCreadedBuilding.transform.localPosition.x - buidingSize / 2, mCreadedBuilding.transform.localPosition.z - buidingSize / 2);
    }

    private int buidingSize;
    private Animation animationfarmer;

    /// <summary>
    /// Takes the first Animation found on this object or its children; at least one must exist or
    /// the indexing throws.
    /// </summary>
    private void Awake()
    {
        Animation[] anims = this.gameObject.GetComponentsInChildren<Animation>();
        animationfarmer = anims[0];
    }

    /// <summary>
    /// Removes and destroys only the first farmer whose building UID matches; an empty id does
    /// nothing.
    /// </summary>
    public static void DelFarmer(string id)
    {
        if (mFarmerList == null || string.IsNullOrEmpty(id))
            return;
        for(int i = 0; i < mFarmerList.Count; i++)
        {
            BuildingFarmer mFarmer = mFarmerList[i] as BuildingFarmer;
            if ( id == mFarmer.mCreadedBuilding.UID)
            {
                mFarmerList.RemoveAt(i);
                Destroy(mFarmer.gameObject);
                return;
            }
            
        }
    }
    /// <summary>
    /// Destroys every farmer's object, then empties the list so later lookups find nothing.
    /// </summary>
    public static void DelAllFarmer()
    {
        UtilLog.LogNormal("DelAllFarmer");
        if (mFarmerList == null)
            return;
        foreach (var v in mFarmerList)
        {
            BuildingFarmer mFarmer = v as BuildingFarmer;
            Sword.GameObjectUtil.DestroySelf(mFarmer.gameObject);
        }
        mFarmerList.Clear();
    }
    
    /// <summary>
    /// Linear search by building UID that logs each UID visited; returns null when none matches.
    /// </summary>
    public static BuildingFarmer GetSpecifiedFarmer(string key)
    {
        if (mFarmerList == null)
            return null;
        foreach (var v in mFarmerList)
        {
            BuildingFarmer mFarmer = v as BuildingFarmer;
            UtilLog.LogNormal("mFarmer.mCreadedBuilding.key=" + mFarmer.mCreadedBuilding.UID);
            if (key == mFarmer.mCreadedBuilding.UID)
            {
                return mFarmer;
            }
        }
        return null;
    }

    /// <summary>
    /// Inactive objects get no Update calls, so hidden farmers stop moving until ShowFarmer.
    /// </summary>
    public static void HideFarmer()
    {
        for(int i = 0, size = mFarmerList.Count; i < size; i++)
        {
            BuildingFarmer mFarmer = (BuildingFarmer)mFarmerList[i];
            mFarmer.gameObject.SetActive(false);
        }
    }

    public static void ShowFarmer()
    {
        for (int i = 0, size = mFarmerList.Count; i < size; i++)
        {
            BuildingFarmer mFarmer = (BuildingFarmer)mFarmerList[i];
            mFarmer.gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// Finds the farmer for the UID and returns the Soldier component on the same transform.
    /// </summary>
    public static Soldier GetSoldier(string uid)
    {
        BuildingFarmer mFarmer = GetSpecifiedFarmer(uid);
        Soldier soldier = mFarmer.transform.GetComponent<Soldier>();
        return soldier;
    }

    public float mbX, mbZ;
    public Int2 mOldCoordinate;
    public Vector3 mOldBuildingPos;
}
