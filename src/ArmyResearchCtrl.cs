/*
 * Builds and drives the army research panel: it is created once from a prefab, then kept as a
 * static singleton and filled with one ArmyResearchItem for each army category that is still
 * locked. Show opens it, either building it through Init and Awake or, when it already exists,
 * re-syncing item visibility from UserData.unlockSoldierMap. BeginResearch and DoneResearch tell
 * the chosen item to start or finish and make every other item refresh its button, while the
 * "current research" header switches between its filled and empty views. Items are laid out in a
 * two-row grid sorted by ResearcherLevelLimit. Closing destroys the panel, but CloseFromotheModule
 * only hides it.
 */
using System; 
using System.Collections; 
using System.Collections.Generic; 
using UnityEngine; 
using Sword; 

public class ArmyResearchCtrl : MonoBehaviour{

    /// <summary>
    /// Set only in Awake and reset by Clear(true), so it is null whenever the panel has not been
    /// built or has been destroyed.
    /// </summary>
    private static ArmyResearchCtrl instance = null;
    private FightChooseEffect[] effects;
    private Transform midPartTr;
    /// <summary>
    /// Static, so Show can test it for null before the panel exists.
    /// </summary>
    private static UIGrid listGrid;
    private Transform finishTransform;
    public UIDraggableCamera ScrollCamera;
    /// <summary>
    /// Keyed by army id; only locked categories get an entry, so lookups for other ids miss.
    /// </summary>
    public Dictionary<string, ArmyResearchItem> ArmyResearchItems;
    public ArmyResearchItem CurrentProcessingItem;
    public BuildingBase FusionResearcher;

    public static ArmyResearchCtrl Instance {
        get {
            return instance;
        }
    }
    
    /// <summary>
    /// After this returns, the caller reads instance straight away, so the Awake of the added
    /// component must already have run and set it; the panel is then left inactive until Show
    /// activates it.
    /// </summary>
    public static void Init(){
        Transform ResApp = UIManager.InstantiateToParent("UI/Panels/ArmyResearchPanel",
                                                         "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel",
                                                         "ArmyResearchPanel");
        ResApp.gameObject.AddComponent<ArmyResearchCtrl>();
        ResApp.gameObject.SetActive(false);
    }
    
    //打开对话框
    public static void Show() {
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.BuildingMenu);
        // The first Show builds the panel, and Awake creates fresh items. Later Shows reuse the
        // live panel and only re-sync item visibility.
        if (!instance) {
            Init();
        } else {
            RefreshResearchStatus();
        }
        // The scroll camera is reset to the same x that FocusOnItem uses as its lower clamp.
        if (instance.ScrollCamera != null)
        {
            instance.ScrollCamera.transform.localPosition = new Vector3(3323.742f, 66.29f, 0);
        }
        
        instance.gameObject.SetActive(true);
        // Forces the UIGrid to lay out again now that the panel is active.
        if (listGrid != null) {
            listGrid.repositionNow = true;
        }
        UpdateUserRes();
        showCurBuildingItem();
    }

    //隐藏对话框
    public static void Hide() {
        // Unlike OnCloseBtnClicked, this skips StartCloseEffect and runs the full teardown at
        // once.
        instance.OnHideDone(null);
    }

    //界面关闭回调
    public static void OnCloseBtnClicked(UIEventSender evtSender) {
        // Both close paths go through StartCloseEffect. This one destroys the panel, while
        // CloseFromotheModule keeps it.
        instance.StartCloseEffect(instance.OnHideDone);
    }
    public static void OnFinishBtnClicked(UIEventSender evtSender) {
        // Does nothing while no research is running.
        if (Instance.CurrentProcessingItem) {
            Instance.CurrentProcessingItem.OnFinish(null);
        }
    }
    public static void OnCancelBtnClicked(UIEventSender evtSender) {
        if (Instance.CurrentProcessingItem) {
            Instance.CurrentProcessingItem.OnCancel(null);
        }
    }

    /// <summary>
    /// Only deactivates the panel, so instance survives and the next Show takes the refresh path.
    /// </summary>
    public static void CloseFromotheModule() {
        instance.StartCloseEffect(instance.OnHideSecond);
    }

    //刷新科研状态
    public static void RefreshResearchStatus() {
        if (!instance) {
            return;
        }
        // A map value of 0 shows the item and refreshes it at level 0. Any other value hides it.
        // Ids with no item are skipped.
        foreach(var kv in Singleton<UserData>.Instance.unlockSoldierMap){
            if (instance.ArmyResearchItems.ContainsKey(kv.Key)){
                if (kv.Value == 0){
                    instance.ArmyResearchItems[kv.Key].gameObject.SetActive(true);
                    instance.ArmyResearchItems[kv.Key].Refresh(kv.Value);
                }else{
                    instance.ArmyResearchItems[kv.Key].gameObject.SetActive(false);
                }
            }
        }
        instance.UpdateMainSceneAccesories(null);

        // Runs last, because the layout only counts items that are active at this point.
        rePosistionItems();
    }
    public static bool IsOpened() {
        // Unity's bool conversion treats a destroyed instance as false, so this returns false both
        // before Init and after Clear.
        return instance && instance.IsWindowOpening;
    }
    public bool IsWindowOpening {
        get {
            return gameObject.activeInHierarchy;
        }
    }
    public Transform FinishButton {
        get {
            return finishTransform;
        }
    }
    /// <summary>
    /// Runs as Init adds the component. It caches the UI transforms every other method relies on,
    /// then builds the item list.
    /// </summary>
    void Awake() {
        instance = this;
        // BeginResearch below reads FusionResearcher.ResearchTarget, so this must be assigned
        // before InitResearchItems runs.
        FusionResearcher = CityBuildingCtrl.Instance.FusionResearcher;
        ScrollCamera = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyResearchPanel/LeftContent/Content/ScrollCamera").GetComponent<UIDraggableCamera>();
        midPartTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyResearchPanel/LeftContent");
        effects = instance.GetComponentsInChildren<FightChooseEffect>();
        UIViewport uivp = ScrollCamera.GetComponent<UIViewport>();
        uivp.sourceCamera = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera").GetComponent<Camera>();
        listGrid = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyResearchPanel/LeftContent/Content/Lists").GetComponent<UIGrid>();
        finishTransform = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyResearchPanel/CurResearchItem/ActionButton/FinishBtn");
        InitResearchItems();
    }
    private int GetLevelLimit(string armyType) {
        // A negative level is treated as 0 before the id is built.
        int level = Singleton<UserData>.Instance.GetSoldierLevel(armyType);
        if (level < 0) {
            level = 0;
        }
        // The id asks for the level above the current one, for example soldier level 2 yields the
        // id for level 3, and that row's research level limit is returned.
        string itemId = UtilString.GetIdFromTypeLevel(armyType, level == -1 ? level + 2 : level + 1);
        int limit = ArmyResearchInfo.GetResearchLevelLimit(itemId);
        return limit;
    }
    
    void InitResearchItems() {
        ArmyResearchItems = new Dictionary<string, ArmyResearchItem>();
        List<string> categoryList = ArmyCategoryInfo.GetArmyCategory();
        // A category is removed once its unlock value is positive, so only categories at 0 or
        // absent from the map get an item.
        foreach (var kv in Singleton<UserData>.Instance.unlockSoldierMap) {
            if (kv.Value > 0) {
                categoryList.Remove(kv.Key);
            }
        }
        for (int i = 0; i < categoryList.Count; i++) {
            //类型,解锁等级
            ArrayList args = new ArrayList(){categoryList[i], 1};
            CreateItem(args);
            
        }
        // Restores whatever research the building already has running, so the header and buttons
        // match it as soon as the panel opens.
        BeginResearch(FusionResearcher.ResearchTarget);
        UpdateMainSceneAccesories(null);
    }
    void UpdateMainSceneAccesories(object param) {

    }

    void CreateItem(object args) {
        // Expects a string id at index 0 and an int at index 1; any other types throw an
        // InvalidCastException here.
        ArrayList param = (ArrayList)args;
        string armyID = (string)param[0];
        int count = (int)param[1];
        Transform itemTr = UIManager.InstantiateToParent("UI/ArmyResearch/ArmyResearchItem",
                                                         "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyResearchPanel/LeftContent/Content/Lists",
                                                         armyID);
        // Slot n maps to column n / 2 and row n % 2, so slot 1 sits at (0, -160); rePosistionItems
        // later replaces this position.
        int HLimit = count / 2;
        int VLimit = count % 2;
        itemTr.localPosition = new Vector3(312 * HLimit, -160 * VLimit, 0);
        itemTr.GetComponent<UIDragCamera>().draggableCamera = ScrollCamera;
        ArmyResearchItem item = itemTr.gameObject.AddComponent<ArmyResearchItem>();
        item.ArmyId = armyID;
        item.CurrentLevel = Singleton<UserData>.Instance.GetSoldierLevel(armyID);
        item.Init();
        item.Refresh(item.CurrentLevel);
        
        // Add throws if the same army id comes twice.
        ArmyResearchItems.Add(armyID, item);
    }
    
    /// <summary>
    /// Takes object so it can be passed as a callback. A non-string argument throws, and an id with
    /// no item just refreshes every button.
    /// </summary>
    public void BeginResearch(object args) {
        string armyId = (string)args;
        foreach (var kv in ArmyResearchItems) {
            string key = kv.Key;
            ArmyResearchItem item = kv.Value;
            if (armyId == key) {
                // Only the target starts; all the others refresh their research buttons, which
                // keeps them consistent with the new state.
                item.BeginResearch();
            } else {
                item.RefreshResearchButton();
            }
        }
        RefreshCurResearchTarget(armyId);
        UpdateUserRes();

        UpdateMainSceneAccesories(null);
    }
    
    //刷新研究进度条
    public void RefreshCurResearchTarget(string armyId) {
        // An empty id switches the header to its "no research" view. Any other id fills it from
        // the soldier's current level.
        if (armyId == String.Empty) {
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyResearchPanel/CurResearchItem").gameObject.SetActive(false);
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyResearchPanel/NoCurResearch").gameObject.SetActive(true);
        } else {
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyResearchPanel/CurResearchItem").gameObject.SetActive(true);
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyResearchPanel/NoCurResearch").gameObject.SetActive(false);
            int level = Singleton<UserData>.Instance.GetSoldierLevel(armyId);
            // The name always comes from the level-01 row of the research table, whatever the
            // current level is.
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyResearchPanel/CurResearchItem").Find("name").gameObject.GetComponent<UILabel>().text = ((string)ArmyResearchInfo.GetCellValue(armyId + "_01", "Des"));
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyResearchPanel/CurResearchItem").Find("ArmyIcon/Icon").gameObject.GetComponent<UISprite>().spriteName = armyId;
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyResearchPanel/CurResearchItem").Find("curlevel").gameObject.GetComponent<UILabel>().text = level.ToString();
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyResearchPanel/CurResearchItem").Find("nextlevel").gameObject.GetComponent<UILabel>().text = (level + 1).ToString();
            // The remaining time starts at "0"; RefleshProgressBar overwrites it with later
            // values.
            UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyResearchPanel/CurResearchItem").Find("ArmyResearchProgress/Remain").gameObject.GetComponent<UILabel>().text = "0";
        }
    }
    public void RefleshProgressBar(string timeleft) {
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyResearchPanel/CurResearchItem").Find("ArmyResearchProgress/Remain").gameObject.GetComponent<UILabel>().text = timeleft;
    }
    
    //科研结束
    public void DoneResearch() {
        // CurrentProcessingItem must be set, since its ArmyId is read on every pass.
        foreach (var kv in ArmyResearchItems) {
            string key = kv.Key;
            ArmyResearchItem item = kv.Value;
            if (CurrentProcessingItem.ArmyId == key) {
                item.DoneResearch();
            } else {
                item.RefreshResearchButton();
            }
        }
        // Cleared after the loop because the loop compares against it; the finish and cancel
        // buttons then do nothing.
        CurrentProcessingItem = null;
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyResearchPanel/CurResearchItem").gameObject.SetActive(false);
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyResearchPanel/NoCurResearch").gameObject.SetActive(true);
        UpdateUserRes();
    }
    
    //定位到当前位置
    public void FocusOnItem(string soldierType) {
        // Unknown or already unlocked types leave the camera where it is.
        if(!ArmyResearchItems.ContainsKey(soldierType)) return;
        ArmyResearchItem item = ArmyResearchItems[soldierType];
        // Shifts the item's x by 3000 and clamps it into the scroll range, for example an item at
        // x 624 gives 3624 and one at 0 gives the lower bound 3323.742.
        float positionX = Mathf.Clamp(item.transform.localPosition.x + 3000, 3323.742f, 4527.781f);
        ScrollCamera.transform.localPosition = new Vector3(positionX, ScrollCamera.transform.localPosition.y, ScrollCamera.transform.localPosition.z);
    }
    
    /// <summary>
    /// Passing false does nothing. Passing true destroys the panel and drops the singleton, so the
    /// next Show rebuilds it.
    /// </summary>
    public void Clear(bool isDelete){
        if(!isDelete) return;
        Destroy(gameObject);
        instance = null;
    }
    
    /// <summary>
    /// Deactivates, destroys, then reopens the main info view.
    /// </summary>
    private void OnHideDone(object param){
        gameObject.SetActive(false);
        Clear(true);
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
    }
    private void OnHideSecond(object param){
        gameObject.SetActive(false);
    }
    
    private void StartOpenEffect() {
        // Fades the middle section to full opacity over 0.5 s and plays the roll-in sound, with
        // the end sound 0.01 s later.
        TweenAlpha ta = TweenAlpha.Begin(midPartTr.gameObject, 0.5f, 1);
        ta.method = UITweener.Method.EaseInOut;
        AudioManager.PlayRollInAudio();
        TimeManager.RunAfterTime(0.01f,PlayRollInEndAudio);
    }
    private void PlayRollInEndAudio(object param) {
        AudioManager.PlayRollInEndAudio();
    }
    
    /// <summary>
    /// The callback is scheduled through TimeManager with zero delay rather than called directly.
    /// </summary>
    private void StartCloseEffect(ScheduleCallback callback){
        TimeManager.RunAfterTime(0,callback);
    }
    
    private void DelayHideMiddle(object args){
        TweenAlpha ta = TweenAlpha.Begin(midPartTr.gameObject, 0.25f, 0);
        ta.method = UITweener.Method.EaseInOut;
    }
    
    private static void UpdateUserRes(){
        Transform rootTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/ArmyResearchPanel");
        // Returns silently if the panel is not in the hierarchy, so this is harmless before Init.
        if(!rootTr) return;
        
        Transform resTr = rootTr.Find("LeftContent/UserRes");
        UILabel mineralLabel = resTr.Find("Mineral/Num").GetComponent<UILabel>();
        UILabel gasLabel = resTr.Find("Gas/Num").GetComponent<UILabel>();
        UILabel darkMatterLabel = resTr.Find("DarkMatter/Num").GetComponent<UILabel>();
        UILabel goldLabel = resTr.Find("Gold/Num").GetComponent<UILabel>();
        
        mineralLabel.text = UtilMath.FormatDouHao(Singleton<UserData>.Instance.GetMineral()).ToString();
        gasLabel.text = UtilMath.FormatDouHao(Singleton<UserData>.Instance.GetGas()).ToString();
        darkMatterLabel.text = UtilMath.FormatDouHao(Singleton<UserData>.Instance.GetDarkMatter()).ToString();
        goldLabel.text = UtilMath.FormatDouHao(Singleton<RoleModel>.Instance.RoleInfo.Gold).ToString();
        
        // Mineral, gas and dark matter turn red when the stock exceeds total city capacity; gold
        // has no cap check and keeps its color.
        mineralLabel.color = Singleton<UserData>.Instance.GetMineral() > CityBuildingCtrl.GetMineralTotalCapacity() ? UnityEngine.Color.red : UnityEngine.Color.white;
        gasLabel.color = Singleton<UserData>.Instance.GetGas() > CityBuildingCtrl.GetGasTotalCapacity() ? UnityEngine.Color.red : UnityEngine.Color.white;
        darkMatterLabel.color = Singleton<UserData>.Instance.GetDarkMatter() > CityBuildingCtrl.GetDarkMatterTotalCapacity() ? UnityEngine.Color.red : UnityEngine.Color.white;
    }

    static void showCurBuildingItem()
    {
        // Passing true includes inactive items, so hidden ones can be switched back on.
        ArmyResearchItem[] items = instance.gameObject.GetComponentsInChildren<ArmyResearchItem>(true);
        foreach (var v in items)
        {
            // Only items at level 0 or below stay visible.
            v.gameObject.SetActive(v.CurrentLevel <= 0);
        }
        rePosistionItems();
    }

    /// <summary>
    /// Insertion sort of the active items by ascending ResearcherLevelLimit, followed by grid
    /// placement.
    /// </summary>
    static void rePosistionItems()
    {
        ArmyResearchItem[] aryItems = instance.gameObject.GetComponentsInChildren<ArmyResearchItem>();
        List<ArmyResearchItem> items = new List<ArmyResearchItem>();
        for (int i = 0; i < aryItems.Length; ++i)
        {
            if (items.Count == 0)
            {
                items.Add(aryItems[i]);
                continue;
            }
            int inserIndex = items.Count;
            int curLimit = aryItems[i].ResearcherLevelLimit;
            for (int j = 0; j < items.Count; ++j)
            {
                int temLimit = items[j].ResearcherLevelLimit;
                // Scans past every entry whose limit is less than or equal to the current one, so
                // equal limits keep their order: limits 3, 1, 3, 2 end as 1, 2, 3, 3.
                if (curLimit >= temLimit) continue;
                inserIndex = j;
                break;
            }
            if (inserIndex == items.Count)
            {
                items.Add(aryItems[i]);
            }
            else
            {
                items.Insert(inserIndex, aryItems[i]);
            }
        }
        // Sorted index i goes to column i / 2 and row i % 2, for example index 3 lands at (312,
        // -160).
        for (int i = 0; i < items.Count; ++i)
        {
            int HLimit = i / 2;
            int VLimit = i % 2;
            items[i].transform.localPosition = new Vector3(312 * HLimit, -160 * VLimit, 0);
        }
    }

}
