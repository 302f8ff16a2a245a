/*
 * Drives a chapter-based stage picker: it creates one panel on demand, fills it from data passed
 * to InitUI, and lays out ten stage nodes per chapter page. InitUI stores progress, star and
 * chapter data on the static instance and works out the starting page. DoInit then builds the
 * stage panel over several frames, fills the chapter header and nodes, and plays a staggered
 * reveal, ending with the chapter star-gift bar. Quick horizontal swipes are handed to
 * FightChooseCtrl's left and right button handlers, and IntoYe redraws whatever page curye names.
 * Static members go through myui and instance, so Instance must run before InitUI has any effect,
 * and Clear tears both down together.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FightChoose : MonoBehaviour
{
    /// <summary>
    /// Root of the instantiated panel, shared by the static methods; most of them return early or
    /// work on nothing while it is null.
    /// </summary>
    private static GameObject myui;
    /// <summary>
    /// Chapter page now shown, starting at 1; each page covers ten stages, so page p holds stages
    /// (p-1)*10+1 to p*10.
    /// </summary>
    public int curye = 1;
    public int maxye = 1;
    /// <summary>
    /// Highest stage reached, as passed to InitUI; it decides which nodes draw unlocked and which
    /// page opens first.
    /// </summary>
    private int curfuben = 1;
    private int maxfuben = 60;

    /// <summary>
    /// Stage number of the highlighted node, or -1 when the whole page is beyond the player's
    /// progress.
    /// </summary>
    public int curselectedindex = 0;

    /// <summary>
    /// Resource paths of the main panel, the stage-map panel built inside it, and the reward popup
    /// built lazily by ShowGift.
    /// </summary>
    private static string MAIN_UI_PATH = "UI/Panels/FightChoose";
    private static string MAIN_UI_FB_PATH = "UI/Panels/FightChoose_fb";
    private static string MAIN_UI_REWARD_PATH = "UI/Panels/FightChoose_reward";

    /// <summary>
    /// Screen position where the last drag began, compared with the drag end to detect a swipe.
    /// </summary>
    Vector2 coorbegin = new Vector2(0,0);
    float starttime = 0.2f;

    /// <summary>
    /// Which of the chapter's three star gifts ShowGift displays, 0 to 2; it picks both the reward
    /// id and the 10/20/30 star label.
    /// </summary>
    public int curgift = 0;

    /// <summary>
    /// Destroys the panel and clears both statics so the next Instance call builds a fresh one;
    /// does nothing if no panel exists.
    /// </summary>
    public static void Clear()
    {
        if (myui)
        {
            GameObject.Destroy(myui);
            myui = null;
            instance = null;
        }
    }

    /// <summary>
    /// Star count per stage, keyed by the stage number as a string.
    /// </summary>
    private Dictionary<string, object> StarMap;
    /// <summary>
    /// Per-chapter entry keyed by the chapter number as a string, holding "cur", "max" and a
    /// three-item "reward" state list.
    /// </summary>
    private Dictionary<string, object> ChapterMap;

	/// <summary>
	/// Drag listeners are registered only while the component is enabled, with the same gesture
	/// types and priority used to remove them.
	/// </summary>
	void  OnEnable (){
		FingerManager.RegisterEvent(FingerManager.GestureType.DragBegin,9000,new FingerManager.GestureFunc(OnDragBegin));
		FingerManager.RegisterEvent(FingerManager.GestureType.DragEnd,9000,new FingerManager.GestureFunc(OnDragEnd));
	}
	
	/// <summary>
	/// Unregisters the drag handlers with the same type and priority they were registered with.
	/// </summary>
	void  OnDisable (){
        FingerManager.UnregisterEvent(FingerManager.GestureType.DragBegin, 9000, new FingerManager.GestureFunc(OnDragBegin));
        FingerManager.UnregisterEvent(FingerManager.GestureType.DragEnd, 9000, new FingerManager.GestureFunc(OnDragEnd));
	}
	
	/// <summary>
	/// Time the current drag began, used to bound how long a swipe may take.
	/// </summary>
	float dragbegintime = 0;
	
	/// <summary>
	/// Gesture data is a list whose second item is the pointer position; it stores start time and
	/// position for OnDragEnd.
	/// </summary>
	bool OnDragBegin(object param){
		dragbegintime = Time.timeSinceLevelLoad;
		List<object> pos = (List<object>)param;
		coorbegin = (Vector2)pos[1];
		return true;
	}
	
	/// <summary>
	/// Turns a short, fast horizontal drag into a page step, and returns true in every case.
	/// </summary>
	bool OnDragEnd(object param){
		// While the reward popup is open, swipes are ignored so the page cannot change under it.
		if (myui.transform.Find("reward") != null && myui.transform.Find("reward").gameObject.activeSelf){
			return true;
		}
		
		// Drags starting left of x = 300 are ignored.
		if(coorbegin.x < 300)
		{
			return true;
		}
		
		// A swipe counts only if it covers more than 150 units horizontally within 0.5 seconds;
		// for example, start x 400 and end x 600 after 0.3 s gives delta 200, so the left handler
		// runs.
		float deltatime = Time.timeSinceLevelLoad - dragbegintime;
		List<object> pos = (List<object>)param;
		Vector2 coorend = (Vector2)pos[1];
		float delta = coorend.x-coorbegin.x;
		// A rightward swipe goes to the left button handler and a leftward one to the right
		// handler.
		if ( delta > 150 && deltatime <= 0.5){
			FightChooseCtrl.OnLeftBtnClicked(null);
		}
		else if ( delta < -150 && deltatime <= 0.5){
			FightChooseCtrl.OnRightBtnClicked(null);
		}
        return true;
	}
	
	/// <summary>
	/// Single live component, set by Instance and cleared by Clear.
	/// </summary>
	static FightChoose instance;
	/// <summary>
	/// Lazily instantiates the panel under the stretch panel and caches its FightChoose component;
	/// later calls return the cached one.
	/// </summary>
	public static FightChoose Instance()
    {
        if (instance == null)
        {
            myui = UIManager.InstantiateToParent(MAIN_UI_PATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "FightChoose").gameObject;
			instance = myui.GetComponent<FightChoose>();					
        }
        return instance;
    }
	
	/// <summary>
	/// Returns the cached instance without creating it, so it is null before Instance or after
	/// Clear.
	/// </summary>
	public static FightChoose GetInstance()
	{
		return instance;
	}

    /// <summary>
    /// Shows the random-search button with its cost; does nothing if the panel is not built.
    /// </summary>
    public static void RefleshRandomPlayer(List<object> pvprandomplayerdata) {
        if (!myui)
        {
            return;
        }

        // The first data item is a list of a cost dictionary and a free flag.
        List<object> data = pvprandomplayerdata;
        List<object> costdata = (List<object>)data[0];
        int isFree = Convert.ToInt32(costdata[1]);
        Dictionary<string, object> cost = (Dictionary<string, object>)costdata[0];
        int cash = Convert.ToInt32(cost["cash"]);
        int mine = Convert.ToInt32(cost["mine"]);
        int gold = Convert.ToInt32(cost["gold"]);
        int dark = Convert.ToInt32(cost["dark"]); 
        // The first positive currency wins, checked in the order cash, mine, gold, dark; if all
        // are zero the icon and number keep their old values.
        if (cash > 0)
        {
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/randomsearch/icon").gameObject.GetComponent<UISprite>().spriteName = "icon_shuijing";
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/randomsearch/randomsearchcost").gameObject.GetComponent<UILabel>().text = cash.ToString();
        }
        else if (mine > 0)
        {
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/randomsearch/icon").gameObject.GetComponent<UISprite>().spriteName = "icon_tianranqi";
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/randomsearch/randomsearchcost").gameObject.GetComponent<UILabel>().text = mine.ToString();
        }
        else if (gold > 0)
        {
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/randomsearch/icon").gameObject.GetComponent<UISprite>().spriteName = "icon_junfei";
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/randomsearch/randomsearchcost").gameObject.GetComponent<UILabel>().text = gold.ToString();
        }
        else if (dark > 0)
        {
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/randomsearch/icon").gameObject.GetComponent<UISprite>().spriteName = "icon_anwuzhi";
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/randomsearch/randomsearchcost").gameObject.GetComponent<UILabel>().text = dark.ToString();
        }
		
		// A free flag of 1 draws the cost in white and any other value in red.
		if (isFree == 1)
        {
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/randomsearch/randomsearchcost").gameObject.GetComponent<UILabel>().color = Color.white;
        }
        else
        {
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/randomsearch/randomsearchcost").gameObject.GetComponent<UILabel>().color = Color.red;
        }
		
		UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/randomsearch").gameObject.SetActive(true);
    }

	/// <summary>
	/// Moves the highlight from the current node to the given stage; node names use the stage's
	/// place within its page, so stage 23 maps to (23-1)%10 = 2, "fuben2".
	/// </summary>
	public void SelectIcon(int index){
        GameObject content = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View").gameObject;
		GameObject obj=null;
		// Clears the old highlight only when a stage was selected, since -1 means none.
		if (this.curselectedindex > 0){
			obj = content.transform.Find(string.Format("fuben{0}", (this.curselectedindex-1) % 10)).gameObject;
			obj.transform.Find("scale").gameObject.SetActive(false);
			
		}
		// A negative index clears the highlight without selecting anything.
		if (index >= 0){
			obj = content.transform.Find(string.Format("fuben{0}", (index-1) % 10)).gameObject;
			obj.transform.Find("scale").gameObject.SetActive(true);
			this.curselectedindex = index;
		}
	}
   
	/// <summary>
	/// Entry point after Instance: stores progress and map data on the instance, fills the top
	/// labels and starts the staged build.
	/// </summary>
	public static void InitUI(int jungong, string rankname, int hasfighted, int maxfighted, Dictionary<string, object> _StarMap, Dictionary<string, object> _ChapterMap, int leftfight)
	{
		if(!myui)
		{
			return;
		}
		// Works through the static instance, which is set whenever myui is.
		instance.curfuben = hasfighted;
		instance.maxfuben = maxfighted;

		instance.ChapterMap = _ChapterMap;
		instance.StarMap = _StarMap;
		UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/jungong").gameObject.GetComponent<UILabel>().text = jungong.ToString();
		UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/rankname").gameObject.GetComponent<UILabel>().text = rankname;
		UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/leftfight").gameObject.GetComponent<UILabel>().text = leftfight.ToString();
		// Opens on the page holding the last reached stage: 23 gives (23-1)/10+1 = 3, and 10 gives
		// 9/10+1 = 1.
		instance.maxye = instance.curye = (hasfighted - 1) / 10 + 1;
        instance.StartCoroutine("DoInit");
    }

    /// <summary>
    /// Builds the stage panel and fills it one step per frame; the panel stays hidden until nodes
    /// are placed so half-filled nodes never show.
    /// </summary>
    IEnumerator DoInit()
    {
        UIManager.InstantiateToParent(MAIN_UI_FB_PATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main", "fb");
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb").gameObject.SetActive(false);
        // Each yield lets one frame pass before the next step, after instantiation and between the
        // refreshes.
        yield return 1;
        instance.RefleshChapter();
        yield return 1;
		instance.InitFubenIcon(instance.curfuben,instance.maxfuben);
        yield return 1;
		UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb").gameObject.SetActive(true);
        instance.DoAnimation();
    }

    /// <summary>
    /// Hides the reward popup; it expects the popup to exist, which ShowGift ensures.
    /// </summary>
    public static void HideReward() {
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/reward").gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills the chapter header for curye and shows the arrows that lead to another page.
    /// </summary>
    private void RefleshChapter()
    {
        if (!myui)
        {
            return;
        }
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/desc").gameObject.GetComponent<UILabel>().text = FubenChapterInfo.GetChapterDesc(curye);
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/title").gameObject.GetComponent<UILabel>().text = FubenChapterInfo.GetChapterName(curye);
        // Chapters 1 to 6 get their numeral in the label and any other value shows "?".
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/chapter").gameObject.GetComponent<UILabel>().text = 
			string.Format("第{0}章",(curye==1?"一":curye==2?"二":curye==3?"三":curye==4?"四":curye==5?"五":curye==6?"六":"?"));
		// The left arrow is hidden on chapter 1 and the right on chapter 6, so the pages run from
		// 1 to 6.
		UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/left").gameObject.SetActive(curye != 1);
		UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/right").gameObject.SetActive(curye != 6);
    }

    /// <summary>
    /// Lays out the ten nodes of page curye: stages up to hasfighted show stars and icon, later
    /// ones draw locked, and every node after the first points back to the one before it.
    /// </summary>
    private void InitFubenIcon(int hasfighted, int maxfighted)
    {
        if (!myui)
        {
            return;
        }

		// Page 3 covers stages 21 to 30.
		int curMinIndex = (instance.curye - 1) * 10 + 1;
		int curMaxIndex = instance.curye * 10;

        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/star").gameObject.SetActive(false);
        GameObject content = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View").gameObject;
		
		for (int i = curMinIndex; i <= curMaxIndex; i++){
			// Nodes are named by their place on the page, 0 to 9, so the same ten children are
			// reused for every chapter.
			string name = string.Format("fuben{0}", i - curMinIndex);
			string fubenName = FubenMapInfo.GetFubenName(i);
            string icon = FubenMapInfo.GetCitySprite(i);
           
			float posx = FubenMapInfo.GetFubenBtnPosX(i);
			float posy = FubenMapInfo.GetFubenBtnPosY(i);
			
			Transform fuben = content.transform.Find(name);
			// Stages already reached read their stars from StarMap; later stages get zero stars
			// and the locked look.
			if ( i <= hasfighted){
                int star = UtilDictionary.ToInt(StarMap, i.ToString());
				SetFuben(fuben,star, icon, false, fubenName,posx,posy);
			}
			else
            {
                SetFuben(fuben, 0, icon, true, fubenName, posx, posy);
			}
			// The page's first node has no previous node, so its arrow is hidden; locked follows
			// the same rule as above.
			SetFubenFocus(fuben, i == curMinIndex ? null : content.transform.Find(string.Format("fuben{0}", i - curMinIndex - 1)), i <= hasfighted ? false : true);
			// The node of the last reached stage is highlighted, or the page's last node if
			// progress is past this page.
			if (hasfighted == i || (i == curMaxIndex && hasfighted > curMaxIndex)){
                fuben.transform.Find("scale").gameObject.SetActive(true);
			}

		}
		
		// Keeps curselectedindex in step with the highlight: with page 21 to 30, reaching 23 gives
		// 23, reaching 15 gives -1, and reaching 35 gives 30.
		if (curMinIndex <= hasfighted && hasfighted <= curMaxIndex){
			curselectedindex = hasfighted;
		}
		else if ( hasfighted < curMinIndex){
			curselectedindex = -1;
		}
		else if ( hasfighted > curMaxIndex){
			curselectedindex = curMaxIndex;
		}
	}

    /// <summary>
    /// Styles one node; star counts above 3 draw the same as 3, and the highlight is always cleared
    /// here for the caller to set.
    /// </summary>
    void SetFuben(Transform fuben, int star, string icon, bool locked, string name, float posx, float posy)
    {
        // Each star lights when the count passes its place: star = 2 lights star1 and star2 and
        // leaves star3 dim.
        fuben.Find("star/star3").gameObject.GetComponent<UISprite>().spriteName = star > 2 ? "star_01" : "star_02";
        fuben.Find("star/star2").gameObject.GetComponent<UISprite>().spriteName = star > 1 ? "star_01" : "star_02";
        fuben.Find("star/star1").gameObject.GetComponent<UISprite>().spriteName = star > 0 ? "star_01" : "star_02";
        fuben.Find("icon").GetComponent<UISprite>().spriteName = icon;
        fuben.Find("fubenname").GetComponent<UILabel>().text = name;
        // Positions come per stage from FubenMapInfo, so each chapter can have its own layout.
        fuben.localPosition = new Vector3(posx, posy, 0);
        fuben.Find("scale").gameObject.SetActive(false);
    }

    /// <summary>
    /// Draws the connector from a node to the previous one and fades or hides parts of locked
    /// nodes.
    /// </summary>
    void SetFubenFocus(Transform fuben, Transform focus, bool locked)
    {
        if (focus != null)
        {
            fuben.transform.Find("direction").gameObject.SetActive(true);
            // Rotates the direction child to face the previous node, using this panel's up vector
            // so the sprite stays in the UI plane.
            fuben.transform.Find("direction").transform.LookAt(focus.transform, this.transform.up);
			// Stretches the connector sprite to the local distance between the two nodes so the
			// line reaches the previous node.
			fuben.transform.Find("direction/sprite").gameObject.GetComponent<UISprite>().height = (int)Vector3.Distance(focus.transform.localPosition, fuben.transform.localPosition);
        }
        else
        {
            fuben.transform.Find("direction").gameObject.SetActive(false);
        }
        // Locked nodes draw the line and centre at one-third alpha and the name in a blue tint,
        // with icon and stars hidden.
        fuben.transform.Find("direction/sprite").gameObject.GetComponent<UISprite>().color = locked ? new Color(1, 1, 1, 0.3333f) :Color.white ;
        fuben.transform.Find("center").gameObject.GetComponent<UISprite>().color = locked ?  new Color(1, 1, 1, 0.3333f) : Color.white;
        fuben.transform.Find("fubenname").gameObject.GetComponent<UILabel>().color = locked ? new Color(0.3176f, 0.6392f, 1f, 1f): Color.white ;
		// The name moves down on locked nodes, where the icon above it is hidden.
		fuben.transform.Find("fubenname").localPosition = locked ? new Vector3(0,42,0) : new Vector3(0,75.5f,0) ;
        fuben.transform.Find("icon").gameObject.SetActive(!locked);
        fuben.transform.Find("star").gameObject.SetActive(!locked);
    }
	
	/// <summary>
	/// Counter that hands each DoEffect coroutine its own node number.
	/// </summary>
	int iconindex = 0;
	
	/// <summary>
	/// Hides all ten nodes, then starts one reveal coroutine per node and one for the star bar.
	/// </summary>
	void DoAnimation (){
		iconindex = 0;
		// Stops earlier reveal coroutines so a repeated call cannot leave old timers firing, then
		// restarts the counter at 0.
		this.StopAllCoroutines();
		GameObject content = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View").gameObject;
		// StartCoroutine runs each DoEffect up to its first wait at once, so the coroutines take
		// node numbers 0 to 9 in call order.
		for (int i = 0; i < 10; i++){
			GameObject child = content.transform.Find(string.Format("fuben{0}", i)).gameObject;
			child.SetActive(false);
			this.StartCoroutine("DoEffect");
		}
        this.StartCoroutine("DoEffect2");
	}
	
	/// <summary>
	/// Reveals one node after a delay that grows with its number and replays its animation.
	/// </summary>
	IEnumerator DoEffect (){
		// Keeps its own node number before bumping the shared counter.
		int _iconindex = iconindex;
		iconindex = iconindex + 1;
		// Wait uses the counter after the increment: node 0 waits 0.2 + 0.08 = 0.28 s and node 9
		// waits 0.2 + 0.8 = 1.0 s.
		yield return new WaitForSeconds(starttime + iconindex * 0.08f);
        GameObject main_content_View = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/content/View").gameObject;
		GameObject obj = main_content_View.transform.Find(string.Format("fuben{0}", _iconindex)).gameObject;
		obj.SetActive(true);
		obj.animation.Stop();
		obj.animation.Play();
	}

    /// <summary>
    /// Shows the chapter's star total and gift states a second after the reveal starts.
    /// </summary>
    IEnumerator DoEffect2()
    {
        yield return new WaitForSeconds(1f);
        // With no data for this chapter the star bar stays hidden, as InitFubenIcon left it.
        if (ChapterMap == null || !ChapterMap.ContainsKey(curye.ToString()))
        {
            yield break;
        }
        Dictionary<string, object> chapter = (Dictionary<string, object>)ChapterMap[curye.ToString()];
        int curstar = Convert.ToInt32(chapter["cur"]);
        int maxstar = Convert.ToInt32(chapter["max"]);
        List<object> reward = (List<object>)chapter["reward"];
        // Each reward state below 2 picks the closed box sprite, and exactly 1 turns on the glow;
        // so 0 is closed, 1 is closed and glowing, 2 or more is open without glow.
        bool locked1 = Convert.ToInt32(reward[0]) < 2 ? true : false;
        bool locked2 = Convert.ToInt32(reward[1]) < 2 ? true : false;
        bool locked3 = Convert.ToInt32(reward[2]) < 2 ? true : false;
        // Order of arguments matches the 10, 20 and 30 star gifts.
        SetGiftLocked(locked1, locked2, locked3, curstar, maxstar,Convert.ToInt32(reward[0]) == 1, Convert.ToInt32(reward[1]) == 1, Convert.ToInt32(reward[2]) == 1);
        if (myui)
        {
            myui.transform.Find("main/fb/star").gameObject.SetActive(true);
        }
    }

	/// <summary>
	/// Sets the three gift box sprites and glows and the "cur/max" star label, for example 14/30.
	/// </summary>
	public void SetGiftLocked(bool firstgiftlock, bool secondgiftlock, bool thirdgiftlock,int curstar,int maxstar, bool guang1, bool guang2, bool guang3)
    {
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/star/gift10star").Find("icon").gameObject.GetComponent<UISprite>().spriteName = firstgiftlock ? "box03" : "box04";
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/star/gift10star").Find("guang").gameObject.SetActive(guang1);
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/star/gift20star").Find("icon").gameObject.GetComponent<UISprite>().spriteName = secondgiftlock ? "box01" : "box02";
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/star/gift20star").Find("guang").gameObject.SetActive(guang2);
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/star/gift30star").Find("icon").gameObject.GetComponent<UISprite>().spriteName = thirdgiftlock ? "box05" : "box06";
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/star/gift30star").Find("guang").gameObject.SetActive(guang3);
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose/main/fb/star/curstar").gameObject.GetComponent<UILabel>().text = string.Format("{0}/{1}", curstar, maxstar);
	}

    /// <summary>
    /// Redraws header, nodes and reveal for the current curye, keeping the progress InitUI stored.
    /// </summary>
    public void IntoYe() {
        this.RefleshChapter();
        this.InitFubenIcon(curfuben, maxfuben);
        this.DoAnimation();
    }

    /// <summary>
    /// Fills and opens the popup for gift curgift of chapter curye, showing up to five reward
    /// items.
    /// </summary>
    IEnumerator ShowGift()
    {
        // Popup is built once and reused, with a frame yielded so it exists before it is filled.
        if (myui.transform.Find("reward") == null)
        {
            UIManager.InstantiateToParent(MAIN_UI_REWARD_PATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoose", "reward");
        }
        yield return 1;
        object[] rewards = FubenChapterInfo.GetChapterReward(curye);
        // Gift 0 shows 10, gift 1 shows 20 and gift 2 shows 30.
        myui.transform.Find("reward/star").gameObject.GetComponent<UILabel>().text = string.Empty + (curgift + 1) * 10;
        int rewardId = Convert.ToInt32(rewards[curgift]);
        // Reward id from the chapter's reward list is looked up as a string key in
        // LoginRewardData.
        Dictionary<object, object> rwlist = (Dictionary<object, object>)LoginRewardData.GetData()[rewardId.ToString()];

        // All five slots are hidden first so slots from an earlier gift do not linger.
        myui.transform.Find("reward/content/item0").gameObject.SetActive(false);
        myui.transform.Find("reward/content/item1").gameObject.SetActive(false);
        myui.transform.Find("reward/content/item2").gameObject.SetActive(false);
        myui.transform.Find("reward/content/item3").gameObject.SetActive(false);
        myui.transform.Find("reward/content/item4").gameObject.SetActive(false);
        yield return 1;
        int index = 0;
        // Resources fill slots in the order jing, gas, an, gold, which is not their order in the
        // array.
        if (rwlist["resource"] != null)
        {
            object[] resource = (object[])rwlist["resource"];
            if (resource.Length > 0)
            {
                // A non-empty resource array is read as four amounts at indexes 0 to 3.
                int jing = Convert.ToInt32(resource[0]);
                int gas = Convert.ToInt32(resource[1]);
                int gold = Convert.ToInt32(resource[2]);
                int an = Convert.ToInt32(resource[3]);
                if (jing > 0)
                {
                    // Items past the fifth still raise index but are not shown.
                    if (index < 5)
                    {
                        myui.transform.Find(string.Format("reward/content/item{0}", index)).gameObject.SetActive(true);
                        myui.transform.Find(string.Format("reward/content/item{0}/res", index)).gameObject.SetActive(true);
                        myui.transform.Find(string.Format("reward/content/item{0}/pic", index)).gameObject.SetActive(false);
                        myui.transform.Find(string.Format("reward/content/item{0}/res", index)).gameObject.GetComponent<UISprite>().spriteName = "shuijing1";
                        myui.transform.Find(string.Format("reward/content/item{0}/num", index)).gameObject.GetComponent<UILabel>().text = "x[00FF00]" + jing;
                    }
                    index++;
                }
                // Each yield spreads the slot updates over frames.
                yield return 1;
                if (gas > 0)
                {
                    if (index < 5)
                    {
                        myui.transform.Find(string.Format("reward/content/item{0}", index)).gameObject.SetActive(true);
                        myui.transform.Find(string.Format("reward/content/item{0}/res", index)).gameObject.SetActive(true);
                        myui.transform.Find(string.Format("reward/content/item{0}/pic", index)).gameObject.SetActive(false);
                        myui.transform.Find(string.Format("reward/content/item{0}/res", index)).gameObject.GetComponent<UISprite>().spriteName = "tianranqi1";
                        myui.transform.Find(string.Format("reward/content/item{0}/num", index)).gameObject.GetComponent<UILabel>().text = "x[00FF00]" + gas;
                    }
                    index++;
                }
                yield return 1;
                if (an > 0)
                {
                    if (index < 5)
                    {
                        myui.transform.Find(string.Format("reward/content/item{0}", index)).gameObject.SetActive(true);
                        myui.transform.Find(string.Format("reward/content/item{0}/res", index)).gameObject.SetActive(true);
                        myui.transform.Find(string.Format("reward/content/item{0}/pic", index)).gameObject.SetActive(false);
                        myui.transform.Find(string.Format("reward/content/item{0}/res", index)).gameObject.GetComponent<UISprite>().spriteName = "qnwuzhi1";
                        myui.transform.Find(string.Format("reward/content/item{0}/num", index)).gameObject.GetComponent<UILabel>().text = "x[00FF00]" + an;
                    }
                    index++;
                }
                yield return 1;
                if (gold > 0)
                {
                    if (index < 5)
                    {
                        myui.transform.Find(string.Format("reward/content/item{0}", index)).gameObject.SetActive(true);
                        myui.transform.Find(string.Format("reward/content/item{0}/res", index)).gameObject.SetActive(true);
                        myui.transform.Find(string.Format("reward/content/item{0}/pic", index)).gameObject.SetActive(false);
                        myui.transform.Find(string.Format("reward/content/item{0}/res", index)).gameObject.GetComponent<UISprite>().spriteName = "junfei";
                        myui.transform.Find(string.Format("reward/content/item{0}/num", index)).gameObject.GetComponent<UILabel>().text = "x[00FF00]" + gold;
                    }
                    index++;
                }
                yield return 1;
            }
        }

        // Picture items fill the slots left after resources, one per frame.
        if (rwlist["picture"] != null)
        {
            object[] picture = (object[])rwlist["picture"];
            if (picture.Length > 0)
            {
                for (int i = 0; i < picture.Length; ++i)
                {
                    object[] pitem = (object[])picture[i];
                    string picturename = (string)pitem[0];
                    int picturenum = Convert.ToInt32(pitem[1]);
                    // Same five-slot cap as for resources: three resources and four pictures show
                    // only the first two pictures.
                    if (index < 5)
                    {
                        myui.transform.Find(string.Format("reward/content/item{0}", index)).gameObject.SetActive(true);
                        myui.transform.Find(string.Format("reward/content/item{0}/res", index)).gameObject.SetActive(false);
                        myui.transform.Find(string.Format("reward/content/item{0}/pic", index)).gameObject.SetActive(true);
                        myui.transform.Find(string.Format("reward/content/item{0}/pic", index)).gameObject.GetComponent<UISprite>().spriteName = "p001" + picturename;
                        myui.transform.Find(string.Format("reward/content/item{0}/num", index)).gameObject.GetComponent<UILabel>().text = "x[00FF00]" + picturenum;
                    }
                    index++;
                    yield return 1;
                }
            }
        }
        // The claim state comes from the same ChapterMap entry DoEffect2 uses.
        Dictionary<string, object> chapter = (Dictionary<string, object>)ChapterMap[curye.ToString()];
        List<object> reward = (List<object>)chapter["reward"];

        int cangetreward = Convert.ToInt32(reward[curgift]);
        // State 0 or below disables the button, 1 enables it, and above 1 disables it with the
        // claimed label.
        if (cangetreward <= 0)
        {
            myui.transform.Find("reward/GetBtn/Label").gameObject.GetComponent<UILabel>().text = "不可领取";
            myui.transform.Find("reward/GetBtn/Bg_Choosed").gameObject.GetComponent<UISprite>().spriteName = "button_04";
            myui.transform.Find("reward/GetBtn").gameObject.GetComponent<BoxCollider>().enabled = false;

        }
        else if (cangetreward == 1)
        {
            myui.transform.Find("reward/GetBtn/Label").gameObject.GetComponent<UILabel>().text = "领取";
            myui.transform.Find("reward/GetBtn/Bg_Choosed").gameObject.GetComponent<UISprite>().spriteName = "button_01";
            myui.transform.Find("reward/GetBtn").gameObject.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            myui.transform.Find("reward/GetBtn/Label").gameObject.GetComponent<UILabel>().text = "已领取";
            myui.transform.Find("reward/GetBtn/Bg_Choosed").gameObject.GetComponent<UISprite>().spriteName = "button_04";
            myui.transform.Find("reward/GetBtn").gameObject.GetComponent<BoxCollider>().enabled = false;
        }
        // Opening the popup also makes OnDragEnd ignore swipes until HideReward closes it.
        myui.transform.Find("reward").gameObject.SetActive(true);
    }
}
