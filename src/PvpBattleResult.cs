/*
 * Shows the PvP battle result panel. ShowResult first finds or creates the panel through Active,
 * then SetBalueBean stores the result in the static _bean, picks the win or lost layout, fills the
 * used-soldier grid and hides the detail sections. It then schedules timed effects that reveal
 * stars, rewards, soldiers and buttons in half-second steps. Those effects read the shared static
 * _bean and battleResultTr later on, so any that fire after Clear find a null transform and do
 * nothing. The button handlers call the callbacks the caller supplied and then Clear, which
 * destroys the panel and drops the bean and both callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sword;
// 战斗结果界面
public class PvpBattleResult : MonoBehaviour
{
    /// <summary>
    /// Root of the result panel. Null means it has not been located yet; Active fills it and Clear
    /// resets it, and every effect and handler checks it before touching the UI.
    /// </summary>
    public static Transform battleResultTr = null;
    /// <summary>
    /// Result currently on screen. Only SetBalueBean sets it, and the delayed effects read it
    /// later; BattleResultEffect2 also divides its JunGong in place.
    /// </summary>
    static BattleResultBean _bean;
    /// <summary>
    /// Stays false until OnReplayUploadDone sets it, and OnLostShare resets it after one call, so
    /// each upload allows one share. Clear does not touch it.
    /// </summary>
    public static bool CanReplayShare = false;

    /// <summary>
    /// Caller-supplied action for going back home. Clear nulls it, so it must be assigned again for
    /// each result that is shown.
    /// </summary>
    static OnClickReturnCallBack _homecallBack;
    public static OnClickReturnCallBack ClickReturnCallBack
    {
        get { return _homecallBack; }
        set { _homecallBack = value; }
    }

    public delegate void OnClickReturnCallBack();

    /// <summary>
    /// Caller-supplied action that goes home and then runs the delegate it is given. The
    /// lost-screen shortcuts use it to open a follow-up view.
    /// </summary>
    static OnClickHomeAndRunCallBack _homeandruncallBack;
    public static OnClickHomeAndRunCallBack ClickHomeAndRunCallBack
    {
        get { return _homeandruncallBack; }
        set { _homeandruncallBack = value; }
    }
    public delegate void OnClickHomeAndRunCallBack(Main.RunAfterInitDelegate cb);

    public class BattleResultBean
    {
        bool isWin;
        int star;
        int destryPercent;
        int crystal;
        int darkMatter;
        int gas;
        int junGong;
        float rankadd;
        /// <summary>
        /// SetBalueBean reads each entry as a Hashtable with an "icon" string and boxed int "count"
        /// and "level" values. It must not be null, because SetBalueBean reads its Count.
        /// </summary>
        ArrayList usedSoldiers = new ArrayList();
        List<object> rewardItems = new List<object>();
        int firstVictory;
        int duringEvent;

        /// <summary>
        /// Leaves all numbers at zero and isWin false, with empty soldier and reward collections
        /// from the field initialisers.
        /// </summary>
        public BattleResultBean(){}
        public BattleResultBean(bool isWin, int destryPercent, int crystal, int darkMatter, int gas, int junGong, 
            float Rankadd, ArrayList usedSoldiers,int firstVictory = 0,
            int duringEvent = 0, List<object> items = null)
        {
            this.isWin = isWin;
            this.destryPercent = destryPercent;
            this.crystal = crystal;
            this.darkMatter = darkMatter;
            this.gas = gas;
            this.junGong = junGong;
            // The Rankadd argument is stored through the Randadd property.
            this.Randadd = Rankadd;
            this.usedSoldiers = usedSoldiers;
            this.firstVictory = firstVictory;
            this.duringEvent = duringEvent;
            // A null items argument becomes an empty list, so the reward loop in
            // BattleResultEffect2 can read Count without a null check.
            this.rewardItems = items ?? new List<object>();
        }
        public bool IsWin 
        {  
            get { return isWin; } 
            set { isWin = value; } 
        }
        public int Star 
        {
            get 
            { 
                // Recomputed from destryPercent on every read, so a value set through the setter
                // is replaced at the next read. Examples: 49 gives 0, 50 to 79 give 1, 80 to 99
                // give 2, 100 gives 3, and anything above 100 gives 0.
                star = (destryPercent < 50) ? 0 : (destryPercent < 80) ? 1 : (destryPercent < 100) ? 2 : (destryPercent == 100) ? 3 : 0; 
                return star; 
            }
            set { star = value; }
        }
        public int DestryPercent 
        {
            get{ return destryPercent; }
            set{ destryPercent = value; }
        }
        public int Crystal 
        {
            get { return crystal; }
            set { crystal = value; }
        }
        public int DarkMatter 
        {
            get{ return darkMatter; }
            set{ darkMatter = value; }
        }
        public int Gas 
        {
            get{ return gas; }
            set{ gas = value; }
        }
        public int JunGong 
        {
            get{ return junGong; }
            set{ junGong = value; }
        }
        /// <summary>
        /// Rank bonus percentage, shown with one decimal place by BattleResultEffect2.
        /// </summary>
        public float Randadd
        {
            get { return rankadd; }
            set { rankadd = value; }
        }
        public ArrayList UsedSoldiers
        {
            get { return usedSoldiers; }
            set { usedSoldiers = value; }
        }
        public List<object> RewardItems
        {
            get { return rewardItems; }
            set { rewardItems = value; }
        }
        // 首胜标志
        public int FirstVictory{
            get{return firstVictory;}
            set{firstVictory = value;}
        }
        // 活动期间标志
        public int DuringEvent{
            get{ return duringEvent; }
            set{ duringEvent = value; }
        }
    }

    /// <summary>
    /// Returns a new empty bean on every call; nothing is cached.
    /// </summary>
    public static BattleResultBean getInstanceBean()
    {
        return new BattleResultBean();
    }

    /// <summary>
    /// Needs battleResultTr to be set already, which is why ShowResult calls Active before this.
    /// </summary>
    static void SetBalueBean(BattleResultBean bean)
    {
        if (battleResultTr == null)
        {
            return;
        }

        _bean = bean;
        
        if (_bean == null)
        {
            return;
        }

         // The Win and Lost children under both Button and Detail are toggled in pairs, so only
         // the variant for the outcome is visible.
         UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpBattleResult/Button/Lost").gameObject.SetActive(!_bean.IsWin);
         UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpBattleResult/Button/Win").gameObject.SetActive(_bean.IsWin);

         UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpBattleResult/Detail/Lost").gameObject.SetActive(!_bean.IsWin);
         UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpBattleResult/Detail/Win").gameObject.SetActive(_bean.IsWin);

        // When no soldiers were used, the "Perfect" mark shows only on a win.
        if (_bean.UsedSoldiers.Count == 0)
        {
            battleResultTr.FindChild("xiaohao/Perfect").gameObject.SetActive(_bean.IsWin);
        }
        else
        {
            battleResultTr.FindChild("xiaohao/Perfect").gameObject.SetActive(false);

            int totalCount = _bean.UsedSoldiers.Count;
            GridHelper soldierList = battleResultTr.FindChild("xiaohao/SoldierList").GetComponent<GridHelper>();
            // At most nine slots are filled. Indices at or beyond totalCount hit the continue
            // below, so only real soldiers get an icon.
            for (int i = 0; i < 9; ++i)
            {
                                
                Hashtable soldierHt = null;
                string soldierIcon = null;
                int count = 0;
                int lv = 0;
                if(i < totalCount)
                {
                    soldierHt = _bean.UsedSoldiers[i] as Hashtable;
                    soldierIcon = soldierHt["icon"] as string;                
                    // Direct casts, so "count" and "level" must be stored as boxed ints or the
                    // cast throws.
                    count = (int)soldierHt["count"];
                    lv = (int)soldierHt["level"];
                }
                else
                {
                continue;
                }              
                string name = "BattleUsedSoldierItem";
                // Each icon is cloned from the BattleResultPanel prefab folder under the
                // SoldierList parent path, then added to the grid.
                Transform smallIcon = UIManager.InstantiateToParent(GetBattlePrefabPath(name), UtilString.GetParentPath("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpBattleResult/xiaohao/SoldierList"), name);
                if (smallIcon != null)
                {
                    UILabel countLabel = smallIcon.FindChild("Count").GetComponent<UILabel> ();
                    UISprite IconSp = smallIcon.FindChild("Icon").GetComponent<UISprite>();
                    if(i < totalCount){
                        countLabel.gameObject.SetActive(true);
                        IconSp.gameObject.SetActive(true);
                        countLabel.text = "x" + count;
                        IconSp.spriteName = soldierIcon;                        
                    }else{
                        countLabel.gameObject.SetActive(false);
                        IconSp.gameObject.SetActive(false);
                    }
                    

                    soldierList.AddItem(smallIcon.gameObject);
                }   
     
            }
                       
           // Centres the grid by shifting it left by half of (totalCount - 1) cells. With a
           // cellWidth of 100 and 3 soldiers, x = 100 * 2 * -0.5 = -100; y is fixed at -174.
           battleResultTr.FindChild("xiaohao/SoldierList").localPosition = new Vector3(soldierList.cellWidth * (totalCount - 1) * -0.5f, -174, 0);      
        }

        float delay = 0;

        // Detail is switched on but its three parts are hidden, and the soldier and button areas
        // are hidden too, so the scheduled effects reveal them one by one.
        battleResultTr.FindChild("Detail").gameObject.SetActive(true);
        battleResultTr.FindChild("Detail/Destroy").gameObject.SetActive(false);
        battleResultTr.FindChild("Detail/Star").gameObject.SetActive(false);
        battleResultTr.FindChild("Detail/Res").gameObject.SetActive(false);

        battleResultTr.FindChild("xiaohao").gameObject.SetActive(false);
        battleResultTr.FindChild("Button").gameObject.SetActive(false);

                // On a win: stars at 0.5s, rewards at 1.0s, soldiers at 1.5s, buttons at 2.0s. On
                // a loss the star step is skipped, so rewards, soldiers and buttons come at 0.5s,
                // 1.0s and 1.5s.
                if(bean.IsWin)
                {
                    delay+=0.5f;
                   TimeManager.RunAfterTime(delay,BattleResultEffect1,null);
                }


                delay+=0.5f;
                TimeManager.RunAfterTime(delay,BattleResultEffect2,null);

                    delay+=0.5f;
                    TimeManager.RunAfterTime(delay,BattleResultEffect3,null);

                    delay+=0.5f;
                   TimeManager.RunAfterTime(delay,BattleResultEffect4,null);
        
    }

    // 摧毁百分比
    public static void BattleResultEffect0(object args)
    {
        // Shows the destroy percentage as a plain number. The panel's alpha is set to 0 before it
        // is activated.
        if(battleResultTr)
        {
            Transform destory = battleResultTr.Find("Detail/Destroy");
            destory.gameObject.GetComponent<UIPanel>().alpha = 0;
            destory.gameObject.SetActive(true);
            UILabel destoryLab = destory.FindChild("Destroy").GetComponent<UILabel>();
            destoryLab.text = _bean.DestryPercent.ToString();
        }
    }
    // 星级
    public static void BattleResultEffect1(object args)
    {
        if(battleResultTr)
        {
            Transform star = battleResultTr.Find("Detail/Star");
            star.gameObject.SetActive(true);
            // Each line reads Star, which recomputes it from DestryPercent. A result of 2 turns on
            // Star1 and Star2 only.
            star.FindChild("Star3").gameObject.SetActive(_bean.Star > 2 ? true : false);
            star.FindChild("Star2").gameObject.SetActive(_bean.Star > 1 ? true : false);
            star.FindChild("Star1").gameObject.SetActive(_bean.Star > 0 ? true : false);      
        }
    }

    // 奖品
    public static void BattleResultEffect2(object args)
    {
        if(battleResultTr)
        {
            Transform trans = battleResultTr.Find("Detail/Res");
            trans.gameObject.GetComponent<UIPanel>().alpha = 0;
            trans.gameObject.SetActive(true);
            // The bonus is formatted with one decimal place, for example 12.34 becomes "12.3".
            trans.FindChild("rankadd").GetComponent<UILabel>().text  = string.Format("(掠夺加成{0}%)",_bean.Randadd.ToString("0.0"));

            Transform propList = trans.FindChild("PropsList");
            //判断是否有首胜标志设置图标
            if(_bean.FirstVictory > 1)
            {
                UILabel crystalFV = propList.FindChild("_0Crystal/FirstVictory").GetComponent<UILabel>();
                UILabel gasFV = propList.FindChild("_1Gas/FirstVictory").GetComponent<UILabel>();
                UILabel darkmatterFV = propList.FindChild("_2DarkMatter/FirstVictory").GetComponent<UILabel>();
                UILabel jungongFV = propList.FindChild("_3Jungong/FirstVictory").GetComponent<UILabel>();
                crystalFV.text = darkmatterFV.text = gasFV.text = "X2";
                // jungong
                if(_bean.DuringEvent == 1){
                    jungongFV.text = "X4";
                    // JunGong is divided inside the shared _bean, using integer division. With a
                    // total of 402 during an event, the panel shows 100 next to "X4".
                    _bean.JunGong /= 4;
                }else{
                    jungongFV.text = "X2";
                    _bean.JunGong /= 2;
                }
                
                crystalFV.gameObject.SetActive(true);
                darkmatterFV.gameObject.SetActive(true);
                gasFV.gameObject.SetActive(true);
                jungongFV.gameObject.SetActive(true);
            }else{
                // Without first victory, an active event alone marks JunGong "X2" and halves it,
                // for example 150 becomes 75.
                if(_bean.DuringEvent == 1){
                    UILabel jungongFV = propList.FindChild("_3Jungong/FirstVictory").GetComponent<UILabel>();
                    jungongFV.text = "X2";
                    jungongFV.gameObject.SetActive(true);
                    _bean.JunGong /= 2;
                }
            }

            SCNumScrollIconShaker crystal = propList.FindChild("_0Crystal/Crystal").GetComponent<SCNumScrollIconShaker>();
            SCNumScrollIconShaker gas = propList.FindChild("_1Gas/Gas").GetComponent<SCNumScrollIconShaker>();
            SCNumScrollIconShaker darkmatter = propList.FindChild("_2DarkMatter/DarkMatter").GetComponent<SCNumScrollIconShaker>();
            SCNumScrollIconShaker jg = propList.FindChild("_3Jungong/Jungong").GetComponent<SCNumScrollIconShaker>();
            // Each SCNumScrollIconShaker receives its final amount here; JunGong has already been
            // divided above.
            crystal.Amount = _bean.Crystal;
            gas.Amount = _bean.Gas;
            darkmatter.Amount = _bean.DarkMatter;
            jg.Amount = _bean.JunGong;

            List<object> list = _bean.RewardItems;
            GridHelper gridPropList = propList.GetComponent<GridHelper>();
            // Each entry must be an object[] holding a boxed int reward type, a string item id and
            // a boxed int count, since all three are read with direct casts.
            for(int i = 0; i < list.Count; ++i)
            {
                Transform prop = AssetManager.Clone ("UI/Panels/BattleResultPanel/BattlePropsItem").transform;
                if (prop != null)
                {
                    object[] itemInfo = (object[]) list[i];
                    UISprite Bg0 = prop.FindChild("BG0").GetComponent<UISprite>() ;
                    UISprite Bg1 = prop.FindChild("BG1").GetComponent<UISprite>() ;
                    UISprite WeaponIcon = prop.FindChild("WeaponIcon").GetComponent<UISprite>() ;
                    UISprite PropIcon = prop.FindChild("PropIcon").GetComponent<UISprite>() ;
                    GalaxyConst.RewardType rewardType = (GalaxyConst.RewardType)(int)itemInfo[0];
                    string itemId = (string)itemInfo[1];
                    WeaponIcon.gameObject.SetActive(rewardType == GalaxyConst.RewardType.Weapon);
                    PropIcon.gameObject.SetActive(rewardType == GalaxyConst.RewardType.Prop);
                    if(rewardType == GalaxyConst.RewardType.Weapon)
                    {
                        WeaponIcon.spriteName = WeaponConfig.GetWeaponIconName(itemId);
                        WeaponDataStructure.Quality quality = WeaponConfig.GetWeaponQuality(itemId);
                        // The background name comes from quality: "p" plus (5 + quality) padded to
                        // four digits. Quality 2 gives "p0007", and Bg0 then becomes "p0007_1".
                        Bg1.spriteName = "p" + (5 + (int)quality).ToString("D4");
                        Bg0.spriteName = Bg1.spriteName + "_1";
                    }
                    if(rewardType == GalaxyConst.RewardType.Prop)
                    {
                        PropIcon.spriteName = ConfigMgr.GetValue("Item", itemId, "iconName").ToString();
                        // Prop icon and quality come from the "Item" config table; the quality
                        // value must be a boxed int for the cast.
                        Bg1.spriteName = "p" + (5 + (int)ConfigMgr.GetValue("Item", itemId, "quality")).ToString("D4");
                        Bg0.spriteName = Bg1.spriteName + "_1";
                    }

                    UILabel CountLabel = prop.FindChild("Count").GetComponent<UILabel>();
                    CountLabel.text = "x" + (int)itemInfo[2];
                    gridPropList.AddItem(prop.gameObject);
                }     
     
            }

            // Adds 4 to the count for the four fixed resource slots before centring. With 2 reward
            // items and a cellWidth of 80, x = 80 * 5 * -0.5 = -200.
            propList.localPosition = new Vector3(gridPropList.cellWidth * (list.Count + 4 - 1) * -0.5f, 0, 0);
        }
    }

    // 士兵
    public static void BattleResultEffect3(object args)
    {
        if(battleResultTr)
        {
            // Reveals the soldier area that SetBalueBean already filled, with the panel's alpha
            // set to 0 first.
            Transform trans = battleResultTr.Find("xiaohao");
            trans.gameObject.GetComponent<UIPanel>().alpha = 0;
            trans.gameObject.SetActive(true);
        }
    }

    // 是否分享,返回
    public static void BattleResultEffect4(object args)
    {
        if(battleResultTr)
        {
            // Reveals the Win or Lost button row chosen in SetBalueBean, with alpha set to 0
            // first.
            Transform trans = battleResultTr.Find("Button");
            trans.gameObject.GetComponent<UIPanel>().alpha = 0;
            trans.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Entry point for showing a result. Pending hint messages are cleared first, and a null bean
    /// is logged and rejected before the panel is touched.
    /// </summary>
    public static void ShowResult(BattleResultBean bean)
    {
        HintMsg.Clear();
        if (bean == null)
        {
           UtilLog.LogError("没有赋值");
            return;
        }
        Active(true);
        SetBalueBean(bean);
    }

    /// <summary>
    /// Reuses the cached transform when there is one. Otherwise it looks the panel up by path, and
    /// if that fails it creates it from the prefab named after the last path segment, under the
    /// parent path.
    /// </summary>
    public static void Active(bool active)
    {        
        if (battleResultTr != null)
        {
            battleResultTr.gameObject.SetActive(active);
        }
        else
        {
            battleResultTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpBattleResult");
            if(battleResultTr == null)
            {
                string name = UtilString.GetChildName("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpBattleResult");
                battleResultTr = UIManager.GetOrCreateUI(UtilString.GetParentPath("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PvpBattleResult"), name, GetBattlePrefabPath(name));
            }
            

            if (battleResultTr != null)
            {    
                // Scale is reset to 1 only when the panel is first located or created, not when
                // the cached transform is reused.
                battleResultTr.localScale = new Vector3(1,1,1);
                battleResultTr.gameObject.SetActive(active);
            }
            else
            {
                UtilLog.LogError("can't find BattleResultPanel");
            }
        }
    }

    static string GetBattlePrefabPath(string panelName)
    {
        return string.Format("UI/Panels/BattleResultPanel/{0}", panelName);
    }

    /// <summary>
    /// Destroys the panel and nulls the bean, the transform and both callbacks. Any scheduled
    /// effects that fire afterwards see a null battleResultTr and return.
    /// </summary>
    public static void Clear()
    {
        if (battleResultTr != null)
        {
            GameObjectUtil.DestroySelf(battleResultTr.gameObject);
        }
        _bean = null;
        battleResultTr = null;

        ClickReturnCallBack = null;
        ClickHomeAndRunCallBack = null;
    }

    /// <summary>
    /// Asks the home-and-run callback to open the strength guide after returning. The panel is
    /// cleared even if no callback was set.
    /// </summary>
    public static void OnLostBianQiang(UIEventSender sender)
    {
        if (ClickHomeAndRunCallBack != null)
        {
            ClickHomeAndRunCallBack(delegate(){
                Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.StrengthGuide);
            });
        }
        Clear();
    }

    /// <summary>
    /// Only when the weapon system can be opened does it hand WeaponSystem.Open to the callback and
    /// clear the panel. Otherwise it shows a tip and the panel stays open.
    /// </summary>
    public static void OnLostWeaponSet(UIEventSender sender)
    {
        if(WeaponSystem.IsCanOpen)
        {
            if (ClickHomeAndRunCallBack != null)
            {
                ClickHomeAndRunCallBack(WeaponSystem.Open);
            }
            Clear();
        }else {
            TinyTip.ShowTips("请先建造军械库！");
        }
    }

	/// <summary>
	/// Runs the return callback if one was set, then always clears the panel.
	/// </summary>
	public static void OnLostHome(UIEventSender sender)
	{
        if (ClickReturnCallBack != null)
        {
            ClickReturnCallBack();
        }
        Clear();    
	}
    
    // 分享回放
    public static void OnLostShare(UIEventSender sender)
    {
        // Ignored until OnReplayUploadDone has enabled sharing.
        if(CanReplayShare == false)
            return;

        int code = 1080;

        List<object> paramList = new List<object>();
        // The request carries only the current fight's battle id. The tip is shown right after
        // TcpRpc.Call returns, without waiting for any reply.
        paramList.Add(FightCtrl.instance.fightLogic.battleId);

        TcpRpc.Call(code, paramList);
        TinyTip.ShowTips("战况已分享到世界聊天频道");

        CanReplayShare = false;
    }

    /// <summary>
    /// The win buttons reuse the lost handlers, so both outcomes behave the same way.
    /// </summary>
    public static void OnWinHome(UIEventSender sender)
	{
        OnLostHome(null);
    }

    public static void OnWinShare(UIEventSender sender)
	{
        OnLostShare(null);
    }

    // 回放文件已经上传了
    public static void OnReplayUploadDone()
    {
        // If the panel is already cleared the upload notice is dropped, and CanReplayShare stays
        // unchanged.
        if (battleResultTr == null)
        {
            return;
        }

        CanReplayShare = true;

        // Both the Win and the Lost share buttons are relabelled and restyled, so whichever row is
        // visible shows the change.
        UILabel loseLab2 = battleResultTr.FindChild("Button/Win/Share/label").GetComponent<UILabel> ();
        UILabel winLab2 = battleResultTr.FindChild("Button/Lost/Share/label").GetComponent<UILabel> ();

        loseLab2.text = "分享战况";
        winLab2.text = "分享战况";

        battleResultTr.FindChild("Button/Win/Share/bg").GetComponent<UISprite>().spriteName = "button_01";
        battleResultTr.FindChild("Button/Lost/Share/bg").GetComponent<UISprite>().spriteName = "button_01";
    }
}
