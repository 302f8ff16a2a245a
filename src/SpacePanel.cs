/*
 * Drives the space map screen as a single component on the panel object. Open instantiates the
 * prefab and attaches this component. Awake sets mInstance, and Start requests server data and
 * begins SlowUpdate, a half-second loop that shows the transmit-point countdown. SpaceDataManager
 * calls UpdateStars and UpdatePoint when data arrives. UpdateStars clears the drawn stars and
 * restarts GenerateStars for the stars inside the viewport around the static viewCoor, which drags
 * move through OnMoveView. Click handlers open the search, occupy and help popups, or send collect
 * and buy-point requests through SpaceRpc.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sword;

public class SpacePanel : MonoBehaviour {
		
	/// <summary>
	/// Set in Awake; Open creates no second panel while it is set.
	/// </summary>
	private static SpacePanel mInstance = null;
	
	public static void Open()
	{
		if (null != mInstance)
		{
			return;
		}
		Transform tr = UIManager.InstantiateToParent(
			SpaceConsts.SPACE_PANEL_PREFAB,
            SpaceConsts.PATH_SPACE_PANEL_PARENT,
            SpaceConsts.NAME_SPACE_PANEL);
		// Unity runs Awake inside AddComponent on an active object, so mInstance is set before
		// Open returns; Start follows before the component's first update.
		tr.gameObject.AddComponent<SpacePanel>();
	}
	
	public static void Close()
	{
		if (null == mInstance)
		{
			return;
		}
		UIManager.DestoryUI(mInstance.transform);
	}	
	
	/// <summary>
	/// Static, so the view position survives closing and reopening the panel; it is the map point
	/// shown at the origin of the Stars parent.
	/// </summary>
	private static Int2 viewCoor = new Int2(0, 0);
	
	public static SpacePanel GetInstance()
	{
		return mInstance;
	}
	
	void Awake()
	{
		mInstance = this;
	}
	
	void Start()
	{
		SpaceDataManager mgr = SpaceDataManager.GetInstance();
		// Data is requested again each time a panel starts, even if the manager already holds it.
		mgr.InitData();
		base.StartCoroutine(SlowUpdate());
        this.UpdateCoorText();
	}

    void UpdateCoorText()
    {
        UILabel label = base.transform.Find("Coor").gameObject.GetComponent<UILabel>();
		label.text = string.Format("坐标:{0}, {1}", viewCoor.x, viewCoor.y);
    }
	
	IEnumerator SlowUpdate()
	{
		while (true)
		{
			Transform countDownTr = mInstance.transform.Find("CountDown");
			Transform buyPointTr = mInstance.transform.Find("BuyPoint");
			SpaceDataManager sdm = SpaceDataManager.GetInstance();
			// The loop waits only for star data. Transmit points read 0 until their own reply
			// arrives, so meanwhile the countdown shows and point requests are sent.
			if (!sdm.IsDataAvailable())
			{
				yield return new WaitForSeconds(0.5f);
				continue;
			}
			//显示传送点
			int point = sdm.GetTransmitPoint();
			if (point > 0)
			{
				countDownTr.gameObject.SetActive(false);
				buyPointTr.gameObject.SetActive(false);
				yield return new WaitForSeconds(0.5f);
				continue;
			}
			buyPointTr.gameObject.SetActive(true);
			countDownTr.gameObject.SetActive(true);
			int leftTime = SpaceDataManager.GetInstance().GetUpdatePointLeftTime();
			// A -1 from GetUpdatePointLeftTime means the recovery time has passed. The label then
			// shows zero, and points are requested again on every half-second tick until a reply
			// updates them.
			if (leftTime < 0)
			{
				leftTime = 0;
				SpaceRpc.C2SGetTransmitPoint();
			}
			UILabel label = countDownTr.gameObject.GetComponent<UILabel>();
			label.text = "恢复时间:" + UtilMath.FormatCdTime(leftTime);
			yield return new WaitForSeconds(0.5f);
			continue;
		}		
	}
	
	public void UpdateShow()
	{
		this.UpdatePoint();
		this.UpdateStars();
	}
	
	public void UpdatePoint()
	{
		UILabel label = mInstance.transform.Find("TransPoint").gameObject.GetComponent<UILabel>();
		// The "/10" is written into the format string, and [00FF00]...[-] is an NGUI color tag
		// around the count.
		label.text =  string.Format("传送点数:[00FF00]{0}/10[-]", SpaceDataManager.GetInstance().GetTransmitPoint());
	}
	
	private static string GetStarName(int starID)
	{
		return string.Format("star_{0}", starID);
	}
	
	public void UpdateStars()
	{
		// Stopping by name affects only coroutines started by name, as at the end of this method.
		// It keeps an unfinished batch from adding stars after the old ones are cleared.
		base.StopCoroutine("GenerateStars");
        Transform parentTr = mInstance.transform.Find("Stars");
        foreach (Transform child in parentTr)
        {
            UIManager.DestoryUI(child);
        }
        SpaceDataManager mgr = SpaceDataManager.GetInstance();
        if (!mgr.IsDataAvailable())
        {
            return;
        }

        int viewWidth = SpaceConsts.HALF_VIEWPORT_WIDTH;
        int viewHeight = SpaceConsts.HALF_VIEWPORT_HEIGHT;

        // The range is the viewport around viewCoor: at (100,-50) it spans x -380..580 and y
        // -230..130.
        int xMin = viewCoor.x - viewWidth;
        int xMax = viewCoor.x + viewWidth;
        int yMin = viewCoor.y - viewHeight;
        int yMax = viewCoor.y + viewHeight;

        Dictionary<int, SpaceDataManager.Star> saveStars =
            mgr.GetStarsInRange(xMin, xMax, yMin, yMax);

        List<SpaceDataManager.Star> saveStarList = new List<SpaceDataManager.Star>(saveStars.Values);
        base.StartCoroutine("GenerateStars", saveStarList);
	}
	
	/// <summary>
	/// Builds each star's object, model, name, icon and buttons. It yields after every fifth star
	/// so that creation is spread over frames. In a Unity coroutine, yielding a plain value such as
	/// 2 waits one frame.
	/// </summary>
	IEnumerator GenerateStars(List<SpaceDataManager.Star> starList)
	{
        int userID = UserData.GetUserID();

        int count = 0;
        foreach (SpaceDataManager.Star star in starList)
        {
            TableSpace tblSpace = DataManager.GetTable<TableSpace>();
            List<object> pos = tblSpace.GetCell<List<object>>(star.id, "pos");

            int x = Convert.ToInt32(pos[0]);
            int y = Convert.ToInt32(pos[1]);

            // Stars sit relative to the view center: a star at (300,100) with viewCoor (100,-50)
            // goes to local (200,150).
            float posX = x - viewCoor.x;
            float posY = y - viewCoor.y;

            Transform starTr = UIManager.InstantiateToParent(
                "UI/Space/Star",
                SpaceConsts.PATH_STAR_PARENT,
                GetStarName(star.id));
            starTr.localPosition = new Vector3(posX, posY, 0.0f);
            //创建星球模型
            GameObject starModel = SpaceSystem.GetStarGameObject(star.id);
            Transform starModelTr = starModel.transform;
            starModelTr.parent = starTr;
            starModel.layer = starTr.gameObject.layer;
            // 50/5 gives the model a uniform scale of 10.
            starModelTr.localScale = new Vector3(50.0f / 5, 50.0f / 5, 50.0f / 5);
            starModelTr.localPosition = Vector3.zero;

            //生成Label
            int nameID = DataManager.GetTable<TableSpace>().GetCell<int>(star.id, "name");
            string resType = DataManager.GetTable<TableSpace>().GetCell<string>(star.id, "type");

            string nameColName = "MineName";
            string resSpriteName = string.Empty;
            // The table type picks the name column and the icon. "cash" and "mine" each have their
            // own, and any other value, null included, falls to DarkName.
            if (resType == "cash")
            {
                nameColName = "CashName";
                resSpriteName = "qikuang";
            }
            else if (resType == "mine")
            {
                nameColName = "MineName";
                resSpriteName = "shuijing1";
            }
            else
            {
                nameColName = "DarkName";
                resSpriteName = "anwuzhi";
            }

            string name;
            // An owner's name, when present, replaces the name from the table.
            if (string.IsNullOrEmpty(star.ownerName))
            {
                name = DataManager.GetTable<TableSpaceStarName>().GetCell<string>(nameID, nameColName);
            }
            else
            {
                name = star.ownerName;
            }
            starTr.Find("Name").gameObject.GetComponent<UILabel>().text = name;
            //生成资源Icon
            starTr.Find("ResIcon").gameObject.GetComponent<UISprite>().spriteName = resSpriteName;
            bool canCollect = true;
            Transform collectTr = starTr.Find("Collect");
            // The collect button shows only on the user's own stars whose startT is at least
            // COLLECT_INTERVAL old. With startT 1000, server time 4599 gives 3599 and hides it,
            // while 4600 shows it. Own stars get the background effect either way.
            if (star.ownerID <= 0)
            {
                canCollect = false;
            }
            else if (star.ownerID != userID)
            {
                canCollect = false;
            }
            else
            {
                //检查是否已经可以收集
                if ((TimeManager.GetServerTime() - star.lastCollectTime) < SpaceConsts.COLLECT_INTERVAL)
                {
                    canCollect = false;
                }

                //生成背景特效
                GameObject effPrefab = AssetManager.GetAsset("UI/Space/StarLittleBG.prefab") as GameObject;
                GameObject effect = AssetManager.Clone(effPrefab);
                effect.transform.parent = starTr;
                effect.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                effect.transform.localPosition = new Vector3(0.0f, 36.0f, 0.0f);
            }
            //生成可采集按钮
            
            if (canCollect)
            {
                collectTr.gameObject.SetActive(true);
                collectTr.gameObject.AddComponent<UIEventSender>();
                // Handlers are registered by full path, which stays distinct because each star
                // object is named star_<id> under the same parent; the star id comes back as the
                // click parameter.
                UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(collectTr), OnClickCollect, star.id);
            }
            else
            {
                collectTr.gameObject.SetActive(false);
            }
            
            //生成点击响应事件
            Transform starBtnTr = starTr.Find("StarBtn");
            starBtnTr.gameObject.AddComponent<UIEventSender>();
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(starBtnTr), OnClickStar, star.id);
            count += 1;
            if (count % 5 == 0)
            {
                yield return 2;
            }
        }
        yield break;
	}

	/// <summary>
	/// The parameter is the boxed star id given at registration. The info popup is parented to the
	/// panel through mInstance, so the panel must be open.
	/// </summary>
	public static void OnClickStar(object param)
	{
		int starID = (int)param;
		UtilLog.LogDebug("On Click Star:" + starID);
        SpaceDataManager.Star star = SpaceDataManager.GetInstance().GetStar(starID);
        string starName = SpacePanel.GetStarName(starID);

        //显示详细状态
        Transform tr = mInstance.transform;
        SpaceStarInfo.ShowStarInfo(star, UtilUnity.GetFullPath(tr));
		SpaceOccupy.Close();
	}

	public static void OnClickOpen(UIEventSender evtSender)
	{
		Open();
	}
	
	public static void OnClickClose(UIEventSender evtSender)
	{
		Close();
	}
	
	public static void OnClickReturn(UIEventSender evtSender)
	{
		Close();
	}
	
	public static void OnClickSearch(UIEventSender evtSender)
	{
		UtilLog.LogDebug("on click search");
		SpaceSearch.Open();
	}
	
	public static void OnClickShowOccupy(UIEventSender evtSender)
	{
		UtilLog.LogDebug("on click show occupy");
		SpaceOccupy.Open();
	}
	
	public static void OnClickCollect(object param)
	{
        int starID = (int)param;
		UtilLog.LogNormal("OnClickCollect:" + starID);
		SpaceRpc.C2SCollect(starID);
	}

    public static void OnClickBuyPoint(UIEventSender evtSender)
    {
        // Only the gap to the cap can be bought: holding 7 points allows up to 3.
        int n = SpaceConsts.MAX_TRANSMIT_POINT - SpaceDataManager.GetInstance().GetTransmitPoint();
        if (n <= 0)
        {
            TinyTip.ShowTips("不需要购买传送点");
            return;
        }

        BuyPanel.Open("购买传送点", OnConfirmBuyPoint, 1, n, 10, "军费");     
    }

    /// <summary>
    /// Each point costs MAX_TRANSMIT_POINT gold, so 4 points cost 40. The check uses the client's
    /// copy of the role's gold before any request is sent.
    /// </summary>
    public static void OnConfirmBuyPoint(int cnt)
    {
        //只有金钱购买
        int costPoint = cnt * SpaceConsts.MAX_TRANSMIT_POINT;
        //判断总价
        if (RoleModel.Instance.RoleInfo.Gold < costPoint)
        {
            TinyTip.ShowTips("您的军费不足");
            return;
        }
        // The point refresh is sent right after the buy request, so the new count comes back
        // through OnRefreshPoint.
        SpaceRpc.C2SBuyTransmitPoint(cnt);
        SpaceRpc.C2SGetTransmitPoint();
    }

    IEnumerator TweenMove(Vector2 move)
    {
		float time = 0.5f;
        int startX = viewCoor.x;
        int startY = viewCoor.y;
        float passTime = 0.0f;

        Transform starParentTr = base.transform.Find("Stars");
        while (passTime < time)
        {
            float factor = passTime / time;
            factor = Mathf.Clamp01(factor);
            factor = Mathf.Sin((float)(Mathf.PI / 2 * factor));
            passTime += Time.deltaTime;
            float movedX = factor * move.x;
            float movedY = factor * move.y;

            int x = startX + (int)movedX;
            int y = startY + (int)movedY;
            viewCoor.x = Mathf.Clamp(x, SpaceConsts.MIN_VIEWPORT_X, SpaceConsts.MAX_VIEWPORT_X);
            viewCoor.y = Mathf.Clamp(y, SpaceConsts.MIN_VIEWPORT_Y, SpaceConsts.MAX_VIEWPORT_Y);
            foreach (Transform starTr in starParentTr)
            {
                starTr.localPosition = new Vector3(starTr.localPosition.x - movedX, starTr.localPosition.y - movedY, 0.0f);
                if (Mathf.Abs(starTr.localPosition.x - viewCoor.x) > SpaceConsts.HALF_VIEWPORT_WIDTH
                    || Mathf.Abs(starTr.localPosition.y - viewCoor.y) > SpaceConsts.HALF_VIEWPORT_HEIGHT)
                {
                    UIManager.DestoryUI(starTr);
                }
            }
            mInstance.UpdateCoorText();
            yield return 1;
        }
        mInstance.UpdateStars();
        mInstance.UpdateCoorText();
    }

	public static void OnMoveView(Vector2 delta, bool tween)
	{
		if (null == mInstance)
		{
			return;
		}
		// The view moves against the drag: dragging 30 to the right from x 0 gives -30. Both axes
		// are then clamped, and the visible stars are redrawn on each drag event.
		int x = viewCoor.x - (int)delta.x;
		int y = viewCoor.y - (int)delta.y;
		viewCoor.x = Mathf.Clamp(x, SpaceConsts.MIN_VIEWPORT_X, SpaceConsts.MAX_VIEWPORT_X);
		viewCoor.y = Mathf.Clamp(y, SpaceConsts.MIN_VIEWPORT_Y, SpaceConsts.MAX_VIEWPORT_Y);
		mInstance.UpdateStars();
        mInstance.UpdateCoorText();
	}
    
    public static void OnClickHelp(UIEventSender evtSender)
    {
        SpaceHelp.Open();
    }
}
