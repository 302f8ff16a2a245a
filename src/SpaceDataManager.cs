/*
 * Keeps a lazily created, process-wide cache of the star map and transmit-point state sent by the
 * server. InitData sends both requests. The replies reach OnRefreshStars, which replaces the whole
 * star set, and OnRefreshPoint. OnUpdateStars merges a single star into the set. After each
 * change, an open SpacePanel is told to redraw. The query methods read the cached dictionary.
 * Until star data arrives, IsDataAvailable is false, lookups return Star.Null and the list queries
 * return empty collections.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sword;

public class SpaceDataManager
{
    private SpaceDataManager() { }
    private static SpaceDataManager mInstance = null;
    public static SpaceDataManager GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new SpaceDataManager();
        }

        return mInstance;
    }

    /// <summary>
    /// The next GetInstance returns a fresh manager with no star data and zero transmit points.
    /// References already held elsewhere still point at the old instance.
    /// </summary>
    public static void Clear()
    {
        mInstance = null;
    }
	
	private Dictionary<int, Star> allStarsData;

	/// <summary>
	/// Stars are structs, so GetStar and the list methods hand out copies; changing a returned copy
	/// leaves the cache untouched.
	/// </summary>
	public struct Star
	{
		public int id;
		public int ownerID;
		public string ownerName;
		public int productivity;
        public string type;
        public int lastCollectTime;

        /// <summary>
        /// Any id of zero or below counts as empty, which covers both Star.Null (-1) and a default
        /// Star (0).
        /// </summary>
        public static bool IsNull(Star star)
        {
            return star.id <= 0;
        }

        static public Star Null
        {
            get
            {
                Star ret = new Star();
                ret.id = -1;
                return ret;
            }
        }
	}
	
	public void InitData()
    {
        SpaceRpc.C2SGetSpaceData();
        SpaceRpc.C2SGetTransmitPoint();
    }

    public bool IsDataAvailable()
    {
        if (null == this.allStarsData)
        {
            return false;
        }
        return true;
    }

    public Dictionary<int, Star> GetAllStarsData()
    {
        return this.allStarsData;
    }

	private int transmitPoint = 0;
	public int GetTransmitPoint()
	{
		return transmitPoint;
	}

    int updateIntervalTime = 0;
    int leftUpdateTime = 0;
	public int GetUpdatePointLeftTime()
	{ 
		// The result is the server's remaining time minus the time since it arrived. For example,
		// leftUpdateTime 600 received at 1000 gives 350 at 1250. At 1700 the result is negative,
		// so -1 is returned, and SpacePanel treats that as the moment to request points again.
		int value = leftUpdateTime - (TimeManager.GetServerTime() - updateIntervalTime);
        if (value < 0)
        {
            return -1;
        }
        return value;
	}

	/// <summary>
	/// The info dictionary must hold owner, name, type, productivity and startT, and a missing key
	/// throws KeyNotFoundException; startT becomes lastCollectTime.
	/// </summary>
	private Star ParseOneStar(int id, Dictionary<string, object> info)
	{
		Star star = new Star();
		star.id = id;
		star.ownerID = Convert.ToInt32(info["owner"]);
		star.ownerName = (string)info["name"];
        star.type = (string)info["type"];
		star.productivity = Convert.ToInt32(info["productivity"]);
		star.lastCollectTime = Convert.ToInt32(info["startT"]);
		return star;
	}
	
	public void OnRefreshStars(object data)
	{
		// A full refresh replaces the cache, so stars missing from the reply are dropped; keys
		// arrive as strings and are converted to int ids.
		this.allStarsData = new Dictionary<int, Star>();
		Dictionary<string, object> dict = (Dictionary<string, object>)data;
		foreach (var pair in dict)
		{
			Dictionary<string, object> detail = (Dictionary<string, object>)pair.Value;
			Star star = ParseOneStar(Convert.ToInt32(pair.Key), detail);			
			this.allStarsData[star.id] = star;
		}

		//首次获取所有数据，激活 SpacePanel
		SpacePanel panel = SpacePanel.GetInstance();
        if (null != panel)
        {
            panel.UpdateStars();
        }        
	}
	
	public void OnUpdateStars(object data)
	{
		List<object> list = (List<object>)data;
		int starID = Convert.ToInt32(list[0]);
		Dictionary<string, object> detail = (Dictionary<string, object>)list[1];
		Star star = ParseOneStar(starID, detail);
		// If a single update arrives before any full refresh, it creates the cache holding only
		// this star, which already makes IsDataAvailable return true.
		if (this.allStarsData == null)
		{
			this.allStarsData = new Dictionary<int, Star>();
		}
		this.allStarsData[star.id] = star;
		
		SpacePanel panel = SpacePanel.GetInstance();
		if (null != panel)
		{
			panel.UpdateStars();
		}
	}
	// {1, LastT, t2} 
	//1: 传送点数, LastT: 剩余恢复时间. t2:拿到数据的时间
	public void OnRefreshPoint(object data)
	{
        List<object> list = (List<object>)data;
        this.transmitPoint = Convert.ToInt32(list[0]);
        this.leftUpdateTime = Convert.ToInt32(list[1]);
        this.updateIntervalTime = TimeManager.GetServerTime();        

		SpacePanel panel = SpacePanel.GetInstance();
        if (null != panel)
        {
            panel.UpdatePoint();
        }
        
	}

    //获取指定区域的所有星球数据
    public Dictionary<int, Star> GetStarsInRange(int xMin, int xMax, int yMin, int yMax)
    {
        Dictionary<int, Star> retDict = new Dictionary<int, Star>();
        if (null == this.allStarsData || this.allStarsData.Count <= 0)
        {
            return retDict;
        }

        int[] allStarKeys = new List<int>(this.allStarsData.Keys).ToArray();
        foreach (int key in allStarKeys)
        {
            // Positions come from the "pos" cell of the TableSpace table, not from server data,
            // and are read as an object array of x then y.
            object pos = DataManager.GetTable<TableSpace>().GetCell<object>(key, "pos");
            List<object> l = UtilCollections.ArrayToList(pos as object[]);
            int x = Convert.ToInt32(l[0]);
            int y = Convert.ToInt32(l[1]);
            // Bounds are inclusive. With the view at (0,0) the range is x -480..480 and y
            // -180..180, so a star at (480,10) is kept and one at (481,10) is skipped.
            if (x < xMin)
            {
                continue;
            }
            if (x > xMax)
            {
                continue;
            }
            if (y < yMin)
            {
                continue;
            }
            if (y > yMax)
            {
                continue;
            }
            retDict[key] = this.allStarsData[key];
        }
        return retDict;
    }

    /// <summary>
    /// Returns Star.Null before any data arrives or for an unknown id; check the result with
    /// Star.IsNull.
    /// </summary>
    public Star GetStar(int starID)
    {
        if (null == this.allStarsData)
        {
            return Star.Null;
        }
        if (!this.allStarsData.ContainsKey(starID))
        {
            return Star.Null;
        }
        return this.allStarsData[starID];
    }

    public Star RandomStar()
    {
        if (null == this.allStarsData)
        {
            return Star.Null;
        }
        List<Star> allStarList = new List<Star>(this.allStarsData.Values);
        return UtilCollections.RandomChoice<Star>(allStarList);
    }

	//获取一个用户的拥有的所有星球
    public List<Star> GetStarsOfUser(int userID)
	{
        List<Star> retList = new List<Star>();
        if (null == this.allStarsData)
        {
            return retList;
        }

        foreach (Star star in this.allStarsData.Values)
        {
            if (star.ownerID == userID)
            {
                retList.Add(star);
            }
        }
        return retList;
	}

    //获取自己拥有的所有星球
	public List<Star> GetMyStars()
	{
		int userID = UserData.GetUserID();
		return this.GetStarsOfUser(userID);
	}
}
