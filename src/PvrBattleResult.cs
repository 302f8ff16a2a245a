/*
 * Drives a battle result panel through static state. ShowResult activates the panel, finding it by
 * path or creating it from a prefab. SetBalueBean then toggles the win and lost parts and, when
 * soldiers were used, fills a grid with one item per soldier and reveals the lists and buttons on
 * timers. The button handlers run the caller's callbacks, and then Clear destroys the panel and
 * resets all static state, so the callbacks must be set again before the panel is used next.
 * BattleResultBean carries the battle numbers.
 */
using UnityEngine;
using System.Collections;
using Sword;
#region 战斗结果界面
public class PvrBattleResult : MonoBehaviour
{
	/// <summary>
	/// The cached panel root; null means the panel has not been found or created since the last
	/// Clear.
	/// </summary>
	public static Transform battleResultTr = null;
	static BattleResultBean _bean = null;
	public delegate void OnClickReturnCallBack();
	public delegate void OnClickHomeAndRunCallBack(Main.RunAfterInitDelegate cb);
	private static OnClickReturnCallBack _homecallBack = null;
	private static OnClickHomeAndRunCallBack _homeandruncallBack = null;
	
	public static OnClickReturnCallBack ClickReturnCallBack {
		get {
			return _homecallBack;
		}
		set {
			_homecallBack = value;
		}
	}
	
	public static OnClickHomeAndRunCallBack ClickHomeAndRunCallBack {
		get {
			return _homeandruncallBack;
		}
		set {
			_homeandruncallBack = value;
		}
	}
	
	public static BattleResultBean getInstanceBean ()
	{
		return new BattleResultBean ();
	}
	
	static void SetBalueBean (BattleResultBean bean)
	{
		// Nothing happens until Active has set battleResultTr, which is why ShowResult calls
		// Active first.
		if (battleResultTr == null) {
			return;	
		}
		
		_bean = bean;
		
		if (_bean == null) {
			return;
		}
		
	
					
		UIManager.GetUITransform ("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvrBattleResult/Button/Lost").gameObject.SetActive (!_bean.IsWin);
		UIManager.GetUITransform ("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvrBattleResult/Button/Win").gameObject.SetActive (_bean.IsWin);
		UIManager.GetUITransform ("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvrBattleResult/Detail/Lost").gameObject.SetActive (!_bean.IsWin);
		UIManager.GetUITransform ("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvrBattleResult/Detail/Win").gameObject.SetActive (_bean.IsWin);
		
		int nouse_Soldier_Num = _bean.UsedSoldiers.Count;
		
		// With an empty UsedSoldiers list every section is shown at once; a win also shows Perfect
		// and hides xiaohao, and a loss does the reverse.
		if (nouse_Soldier_Num == 0) {
			if (_bean.IsWin) {
				
				battleResultTr.FindChild ("Detail").gameObject.SetActive (true);
				battleResultTr.FindChild ("Button").gameObject.SetActive (true);
				battleResultTr.FindChild ("Perfect").gameObject.SetActive (true);
				battleResultTr.FindChild ("xiaohao").gameObject.SetActive (false);
				
				
				return;
			} else {
				
				battleResultTr.FindChild ("Detail").gameObject.SetActive (true);
				battleResultTr.FindChild ("Button").gameObject.SetActive (true);
				battleResultTr.FindChild ("Perfect").gameObject.SetActive (false);
				battleResultTr.FindChild ("xiaohao").gameObject.SetActive (true);
				
			}
			
		} else {
			
			GridHelper gh = battleResultTr.FindChild ("xiaohao/SoldierList").GetComponent<GridHelper> ();
						
			// At most nine soldier items are added, and the loop stops at the end of the list.
			for (int i = 0; i < 9; i++) {
				Hashtable soldier = null;
				string icon = null;
				int count = 0;
				int level = 0;
				if (i < nouse_Soldier_Num) {
					
					// Each entry must be a Hashtable holding an icon string and boxed ints for
					// count and level; any other boxed type makes the int cast throw.
					soldier = _bean.UsedSoldiers [i] as Hashtable;
					icon = soldier ["icon"] as string;
					count = (int)soldier ["count"];
					level = (int)soldier ["level"];					
				} else {
					break;
				}
				
				
				string prefSoldierItem = "BattleUsedSoldierItem";
				// Each item is created from the BattleUsedSoldierItem prefab under the SoldierList
				// parent and is then handed to the grid helper.
				Transform trsolider = UIManager.InstantiateToParent (GetBattlePrefabPath (prefSoldierItem), UtilString.GetParentPath ("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvrBattleResult/xiaohao/SoldierList"), prefSoldierItem);
				
				if (trsolider != null) {
					
					UILabel lblCount = trsolider.FindChild ("Count").GetComponent<UILabel> ();
					UISprite spCountPic = trsolider.FindChild ("Icon").GetComponent<UISprite> ();
					if (i < nouse_Soldier_Num) {
						lblCount.gameObject.SetActive (true);
						spCountPic.gameObject.SetActive (true);
						lblCount.text = "x" + count;
						spCountPic.spriteName = icon;
					} else {
						lblCount.gameObject.SetActive (false);
						spCountPic.gameObject.SetActive (false);
					}
					
					
					gh.AddItem (trsolider.gameObject);
				}
				
			}
			
				// The grid moves 52 to the left per soldier, offset by 42: three soldiers put it
				// at -52 * 3 + 42 = -114.
				gh.transform.localPosition = new Vector3(- 52 * nouse_Soldier_Num +42,-165,0);
				
			//victory  delay time
			float _delay = 0f;
			
			// When soldiers were used, only Detail shows at first; xiaohao appears after 1.5
			// seconds and Button after 2 seconds through the effect callbacks.
			battleResultTr.FindChild ("Detail").gameObject.SetActive (true);
			battleResultTr.FindChild ("Button").gameObject.SetActive (false);
			battleResultTr.FindChild ("Perfect").gameObject.SetActive (false);
			battleResultTr.FindChild ("xiaohao").gameObject.SetActive (false);
			
			
			
			_delay += 0.5f;		
			TimeManager.RunAfterTime (1.5f, BattleResultEffect3);
			
			_delay += 0.5f;
			TimeManager.RunAfterTime (2f, BattleResultEffect4);
			
		}
	}
	
	static public void BattleResultEffect3 (object args)
	{
		// The timer can fire after Clear, and this null check skips the work in that case.
		if (battleResultTr) {
			UIPanel uip = battleResultTr.Find("xiaohao").gameObject.GetComponent<UIPanel>();
				// The section is activated with its panel alpha at 0.
				uip.alpha = 0f; 
			battleResultTr.Find("xiaohao").gameObject.SetActive(true);
		}
	}
	
	static public void BattleResultEffect4 (object args)
	{
		if (battleResultTr) {
			
			UIPanel uip = battleResultTr.Find("Button").gameObject.GetComponent<UIPanel>();
				uip.alpha = 0f; 
			battleResultTr.Find("Button").gameObject.SetActive(true);
			
		}
	}
	
	/// <summary>
	/// Clears the hints first; a null bean is logged and leaves the panel untouched.
	/// </summary>
	public static void ShowResult (BattleResultBean bean)
	{
		HintMsg.Clear ();
		if (null == bean) {
			UtilLog.LogError ("没有赋值");
			return;
		}
		Active (true);
		SetBalueBean (bean);
	}

	/// <summary>
	/// When the panel is cached, this only toggles it. Otherwise it looks the panel up by path,
	/// falls back to creating it from the prefab named after the last path part, resets its scale
	/// and then toggles it.
	/// </summary>
	public static void Active (bool active)
	{
		if (battleResultTr != null) {
			battleResultTr.gameObject.SetActive (active);
			return;
		} else {
			battleResultTr = UIManager.GetUITransform ("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvrBattleResult");
		}
	
	
		if (battleResultTr == null) {
			string name = UtilString.GetChildName ("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvrBattleResult");
			battleResultTr = UIManager.GetOrCreateUI (UtilString.GetParentPath ("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvrBattleResult"), name, GetBattlePrefabPath (name));
		}

		if (battleResultTr != null) {
			
			battleResultTr.localScale = new Vector3 (1, 1, 1);
			battleResultTr.gameObject.SetActive (active);
			
		} else {
			UtilLog.LogError ("can't find BattleResultPanel");
		}
	}

    /// <summary>
    /// For example, PvrBattleResult resolves to UI/Panels/BattleResultPanel/PvrBattleResult.
    /// </summary>
    static string GetBattlePrefabPath(string panelName)
    {
        return string.Format("UI/Panels/BattleResultPanel/{0}", panelName);
    }

	/// <summary>
	/// Also drops both callbacks, so any handler that runs after Clear finds them null.
	/// </summary>
	public static void Clear()
	{
		if (battleResultTr != null)
		{
			Sword. GameObjectUtil.DestroySelf(battleResultTr.gameObject);
		}
		battleResultTr = null;
		_bean = null;
		ClickReturnCallBack = null;
		ClickHomeAndRunCallBack = null;
	}
	
	public static bool CanReplayShare = false;
	
	/// <summary>
	/// The lost-side handlers pass the view to open to the home-and-run callback, if one is set,
	/// and then call Clear.
	/// </summary>
	public static void OnLostBianQiang (UIEventSender sender)
	{
		if (ClickHomeAndRunCallBack != null) {
			ClickHomeAndRunCallBack (
				()=>{
					ViewMgr.Instance.Open (ViewMgr.Old.StrengthGuide);
				}
			);
		}
		Clear ();
	}
	
	public static void OnLostWeaponSet (UIEventSender sender)
	{
		if (ClickHomeAndRunCallBack != null) {
			ClickHomeAndRunCallBack (WeaponSystem.Open);
		}
		Clear ();
		
	}
	
	/// <summary>
	/// Runs the return callback if one is set; the win-side home button reuses this handler.
	/// </summary>
	public static void OnLostHome (UIEventSender sender)
	{
		if (ClickReturnCallBack != null) {
            ClickReturnCallBack();
		}
		Clear ();
	}
	
	public static void OnLostShare (UIEventSender sender)
	{
		// Sharing is allowed once per upload: OnReplayUploadDone sets the flag and it is cleared
		// after the tip is shown.
		if (!CanReplayShare) {
			return;	
		}
		TinyTip.ShowTips ("战况已分享到世界聊天频道");
		CanReplayShare = false;
	}
	
	public static void OnWinHome (UIEventSender sender)
	{
		OnLostHome (null);
	}
	
	public static void OnWinShare (UIEventSender sender)
	{
		OnLostShare (null);
	}
	
	/// <summary>
	/// Enables sharing and restyles both share buttons; it is ignored while no panel exists.
	/// </summary>
	public static void OnReplayUploadDone ()
	{			
		if (battleResultTr == null) {
			return;	
		}
		CanReplayShare = true;
		UILabel lab = battleResultTr.FindChild ("Button/Win/Share/label").GetComponent<UILabel> ();
		UILabel lab2 = battleResultTr.FindChild ("Button/Lost/Share/label").GetComponent<UILabel> ();
		lab.text = "分享战况";
		lab2.text = "分享战况";
		battleResultTr.FindChild ("Button/Win/Share/bg").GetComponent<UISprite> ().spriteName="button_01";
		battleResultTr.FindChild ("Button/Lost/Share/bg").GetComponent<UISprite> ().spriteName="button_01";
	}
	
	public class BattleResultBean
	{
		bool isWin = false;
		int star = 0;
		int destryPercent = 0;
		int crystal = 0, darkMatter = 0, gas = 0, junGong = 0;
		float rankadd=0.0f;
		ArrayList usedSoldiers = new ArrayList ();
		int firstVictory=0;
		int duringEvent = 0;
		/// <summary>
		/// Leaves all fields at zero or false and the soldier list empty.
		/// </summary>
		public BattleResultBean () //默认假的数据占位置
		{} 
		
		/// <summary>
		/// duringEvent defaults to 0 when omitted, and Rankadd is stored through the Randadd
		/// property.
		/// </summary>
		public BattleResultBean (bool isWin, int destryPercent, int crystal, int darkMatter, int gas, int junGong ,float Rankadd, ArrayList usedSoldiers,int firstVictory,int duringEvent=0)
		{
			this.isWin = isWin;
			this.destryPercent = destryPercent;
			this.crystal = crystal;
			this.darkMatter = darkMatter;
			this.gas = gas;
			this.junGong = junGong;
			this.Randadd = Rankadd;
			this.usedSoldiers = usedSoldiers;
			this.firstVictory=firstVictory;
			this.duringEvent = duringEvent;
		}
		
		public bool IsWin {
			get {
				return isWin;
			}
			set {
				isWin = value;
			}
		}
		
		public int Star {
			get {
				
				// Stars come from the destroy percent: below 50 gives 0, 50 to 79 gives 1, 80 to
				// 99 gives 2, exactly 100 gives 3 and above 100 gives 0. The getter recomputes the
				// value and overwrites whatever was set.
				star = destryPercent < 50 ? 0 : destryPercent<80 ?1:destryPercent< 100 ? 2 : destryPercent==100?3:0;
				return star;
			}
			set {
				star = value;
			}
		}
		
		public int DestryPercent {
			get {
				return destryPercent;
			}
			set {
				destryPercent = value;
			}
		}
		
		public int Crystal {
			get {
				return crystal;
			}
			set {
				crystal = value;
			}
		}
		
		
		public int DarkMatter {
			get {
				return darkMatter;
			}
			set {
				darkMatter = value;
			}
		}
		
		public int Gas {
			get {
				return gas;
			}
			set {
				gas = value;
			}
		}
		
		public int JunGong {
			get {
				return junGong;
			}
			set {
				junGong = value;
			}
		}
		
		public float Randadd {
			get {
				return rankadd;
			}
			set {
				rankadd = value;
			}
		}
		
		public ArrayList UsedSoldiers {
			get {
				return usedSoldiers;
			}
			set {
				usedSoldiers = value;
			}
		}		
		
		public int FirstVictory{
			get{
			return firstVictory;
			}
			set{
			firstVictory = value;
			}
		}

		public int DuringEvent {
			get {
				return duringEvent;
			}
			set {
				duringEvent = value;
			}
		}
	}
}
#endregion
