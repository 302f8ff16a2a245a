/*
 * Runs the static soldier review panel, which lists soldier types and defense buildings in shared
 * two-slot rows and can switch between a fight view and a defense view. Open loads the data into
 * static lists, builds the panel on first use or shows it again, sizes the row pool and fills the
 * rows for the current view. Close hides the panel through a short timer whose callback destroys
 * it and resets all static state with Clear, so the next Open builds everything again. Hide and
 * JustUnActive only deactivate the panel and keep the built panel, its rows and the selected view.
 * The button handlers registered in UITroopReview switch views or close this panel and open
 * another one.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Sword;

/// <summary>
/// 士兵页面
/// </summary>
public class TroopReview
{
    // 按钮位置
    private enum BtnPos
    {
        FIGHT,      // 战斗位
        DEFEND      // 防御位
    }
    
    /// <summary>
    /// Null until Init instantiates the panel. Clear destroys the panel and sets this back to null,
    /// so Open knows to call Init again.
    /// </summary>
    private static Transform rootTr = null;
    private static Transform listCameraTr = null;
    private static Transform listParentTr = null;
    private static UILabel tips = null;
    private static UILabel armyScore = null;
    
    /// <summary>
    /// This view stays selected while the panel is hidden. Clear resets it to FIGHT, so every Open
    /// that follows a Close starts in the fight view.
    /// </summary>
    private static BtnPos curPos = BtnPos.FIGHT;
    static List<SoldierInfo> armyMap = new List<SoldierInfo>();
    static List<BuildingBase> defendBuildings = new List<BuildingBase>();
    /// <summary>
    /// Row objects, each showing two entries. InitTroopItems only appends to this list and Clear
    /// only empties it, so the count never shrinks while the panel exists.
    /// </summary>
    private static List<Transform> troopItems = new List<Transform>();
    private static int curPopulation = 0;
    private static int populationCapacity = 0;
    
    // 公共方法

    public static void Open()
    {
        // Data is loaded before the panel is built or refreshed, because UpdateTroopList sizes the
        // row pool from armyMap and defendBuildings.
        InitTroopData();
        
        Sword.Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
        Sword.Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.BuildingMenu);

        if(rootTr == null)
        {
            Init();
        }
        else
        {
            rootTr.gameObject.SetActive(true);
        }
        UpdateTroopList();

        // Close disables this collider. It is turned back on here so that a panel reused after
        // Hide or JustUnActive can be closed again.
        rootTr.Find("CloseBtn").gameObject.GetComponent<BoxCollider>().enabled = true;
        
        ShowEffect(true);

    }
    
    public static void Close()
    {
        ShowEffect(false);
        // HideRootTr runs a moment later, deactivates the panel and calls Clear, which destroys
        // it. The close collider is disabled right away so the button cannot fire again during
        // that delay.
        TimeManager.RunAfterTime(0.01f, HideRootTr, null);
        rootTr.Find("CloseBtn").gameObject.GetComponent<BoxCollider>().enabled = false;
        Sword.Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
    }

    /// <summary>
    /// Deactivates the panel without Clear, so the next Open reuses the panel, its rows and curPos
    /// and does not call Init.
    /// </summary>
    public static void JustUnActive()
    {
        if(rootTr)
        {
            rootTr.gameObject.SetActive(false);
        }
    }
    
    public static void Clear()
    {
        listCameraTr = null;
        listParentTr = null;

        curPos = BtnPos.FIGHT;

        armyMap.Clear();
        defendBuildings.Clear();
        troopItems.Clear();

        if(rootTr)
        {
            UIManager.DestoryUI(rootTr);
            rootTr = null;
        }
    }
    
    public static void Hide()
    {
        if (rootTr == null)
        {
            return;
        }
        
        rootTr.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs only when rootTr is null. The army score label is set only here, so a panel reused
    /// after Hide keeps showing the score from when it was built.
    /// </summary>
    static void Init()
    {
        string rootName = "TroopReviewPanel";

        const string PathRoot = "UI/TroopReview/TroopReviewPanel";

        rootTr = UIManager.InstantiateToParent(PathRoot, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", rootName);

        listCameraTr = UIManager.GetUITransform(UITroopReview.PATH_REVIEW_SCROLL_CAMERA);
        listParentTr = UIManager.GetUITransform(UITroopReview.PATH_REVIEW_SCROLL_PARENT);

        tips = rootTr.Find("Tips/Tips").GetComponent<UILabel>();
        armyScore = rootTr.Find("ArmyScore").GetComponent<UILabel>();
        armyScore.text = "士兵战斗力" + FamouseMan.GetUserArmyScore();

        UIViewport viewPort = listCameraTr.GetComponent<UIViewport>();
        // Makes the list viewport render through the main UI camera.
        viewPort.sourceCamera = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera").GetComponent<Camera>();
    }

    /// <summary>
    /// Rebuilds armyMap with one entry for each soldier type and its amount, in the order the map
    /// enumerates them. defendBuildings then points to the list returned for the Defense category.
    /// The population values read here are shown by UpdatePopulationUI.
    /// </summary>
    static void InitTroopData()
    {
        if(armyMap.Count > 0)
        {
            armyMap.Clear();
        }

        foreach(KeyValuePair<string, int> keyValue in SoldierUtil.GetSoldierTypeAmountMap())
        {
            armyMap.Add(new SoldierInfo(keyValue.Key, keyValue.Value));
        }

        if(defendBuildings.Count > 0)
        {
            defendBuildings.Clear();
        }
        defendBuildings = CityBuildingCtrl.GetCustCategoryBuiidingIds(BuildingCategory.Defense);

        curPopulation = Singleton<UserData>.Instance.GetCurPopulation();
        populationCapacity = Singleton<UserData>.Instance.GetMaxPopulation();
    }

    static void UpdateTroopList()
    {
        // The pool is sized for soldiers and buildings together, so both views fit without
        // creating more rows later. The tab handlers call the view updaters directly and depend on
        // this. For example, 5 types and 4 buildings give 9 entries, which is 5 rows; if 3 rows
        // already exist, 2 more are created.
        int maxCount = GetTroopItemCount();
        int initCount = maxCount - troopItems.Count;
        if(initCount > 0)
        {
            InitTroopItems(initCount);
        }

        UpdatePopulationUI();
        switch(curPos)
        {
            case BtnPos.FIGHT:
                UpdateFightTroopList();
                break;
            case BtnPos.DEFEND:
                UpdateDefendTroopList();
                break;
            default:
                break;
        }
    }

    static void UpdatePopulationUI()
    {
        if(rootTr)
        {
            rootTr.Find("Population/Num").gameObject.GetComponent<UILabel>().text = string.Format("{0}/{1}", curPopulation, populationCapacity);
        }
    }

    static void FixScrollCameraPos()
    {
        // Disabling a running SpringPosition stops it from pulling the camera away from the reset
        // position set next.
        if(listCameraTr.gameObject.GetComponent<SpringPosition>())
        {
            listCameraTr.gameObject.GetComponent<SpringPosition>().enabled = false;
        }
        listCameraTr.localPosition = new Vector3(3000.0f, -49.39658f, 0.0f);
    }

    static int GetFightTroopNum()
    {
        int num = armyMap.Count;
        // Rounds half of the count up, since each row holds two entries: 5 gives 3, 4 gives 2, and
        // 0 gives 0.
        return (num % 2 != 0) ? ((num + 1 ) / 2) : (num / 2);
    }

    static int GetDefendTroopNum()
    {
        int num = defendBuildings.Count;
        return (num % 2 != 0) ? ((num + 1) / 2) : (num / 2);
    }

    static int GetTroopItemCount()
    {
        int num = defendBuildings.Count + armyMap.Count;
        return (num % 2 != 0) ? ((num + 1) / 2) : (num / 2);
    }

    static void InitTroopItems(int num)
    {
        Transform tempTr = null;
        // Rows are stacked downward 111 units apart.
        float itemHeight = 111.0f;
        UIDraggableCamera scrollCamera = listCameraTr.GetComponent<UIDraggableCamera>();

        int countBeforInited = troopItems.Count;
        for(int i=0; i<num; i++)
        {
            tempTr = UIManager.InstantiateToParent("UI/TroopReview/TroopItem", "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/TroopReviewPanel/SoldierList/ScrollParent", "TroopItem" + (countBeforInited + i));

            tempTr.gameObject.AddComponent<TroopItem>();
            // The offset continues below the existing rows. With 3 rows already present, the first
            // new row is named TroopItem3 and placed at y = -333.
            tempTr.transform.localPosition = new Vector3(0, -itemHeight * (i + countBeforInited), 0);
            // Dragging a row scrolls the list through its camera.
            tempTr.GetComponent<UIDragCamera>().draggableCamera = scrollCamera;

            troopItems.Add(tempTr);
        }
    }

    static void UpdateFightTroopList()
    {
        ActiveFightUI(true);

        tips.gameObject.SetActive(armyMap.Count == 0);
        tips.text = "您还没有一兵一卒";
        Transform tempTr = null;
        TroopItem tempItem = null;
        int fisrtIdx = 0;

        for(int i=0; i<troopItems.Count; i++)
        {
            tempTr = troopItems[i];
            if(i < GetFightTroopNum())
            {
                // Row colliders, and with them dragging, are turned on only when the fight view
                // has more than 3 rows.
                tempTr.gameObject.GetComponent<BoxCollider>().enabled = GetFightTroopNum() > 3;
                // Row i shows types 2i and 2i+1. When the count is odd, the last row's second slot
                // gets an empty type with amount 0 and level 0. For example, with 3 types, row 0
                // shows types 0 and 1, and row 1 shows type 2 plus an empty slot.
                fisrtIdx = 2 * i;
                tempTr.gameObject.SetActive(true);
                tempItem = tempTr.GetComponent<TroopItem>();

                string typeFirst = armyMap[fisrtIdx].sType;
                string typeSecond = (fisrtIdx + 1) < armyMap.Count ? armyMap[fisrtIdx + 1].sType : string.Empty;
                int numFirst = armyMap[fisrtIdx].sMount;
                int numSecond = (typeSecond != string.Empty) ? armyMap[fisrtIdx + 1].sMount : 0;
                int levelFirst = Singleton<UserData>.Instance.GetSoldierLevel(typeFirst);
                int levelSecond = (typeSecond != string.Empty) ? Singleton<UserData>.Instance.GetSoldierLevel(typeSecond) : 0;

                tempItem.InitData(new TroopItemData(typeFirst, numFirst, levelFirst), 
                                  new TroopItemData(typeSecond, numSecond, levelSecond));
            }
            else
            {
                tempTr.gameObject.SetActive(false);
            }
        }

        FixScrollCameraPos();
    }

    static void UpdateDefendTroopList()
    {
        ActiveFightUI(false);

        tips.gameObject.SetActive(defendBuildings.Count == 0 && armyMap.Count == 0);
        tips.text = "没有任何士兵或防御塔";
        // With no buildings this returns before the collider and camera updates, so the rows keep
        // what the fight view set.
        if(defendBuildings.Count == 0)
        {
            return;
        }

        Transform tempTr = null;
        TroopItem tempItem = null;

        // The defense view leaves the soldier rows as UpdateFightTroopList filled them and appends
        // buildings after them. With an odd soldier count, the last soldier row has a free second
        // slot, and that slot takes building 0.
        if(armyMap.Count % 2 != 0)
        {
            tempTr = troopItems[GetFightTroopNum() - 1];
            tempItem = tempTr.gameObject.GetComponent<TroopItem>();
            tempItem.gameObject.SetActive(true);
            tempItem.InitSecondItem(new TroopItemData(defendBuildings[0]));

            if(defendBuildings.Count == 1)
            {
                return;
            }
        }
        int firstIdx = 0;
        int number = 0;
        for(int i=GetFightTroopNum(); i<troopItems.Count; i++)
        {
            number = i - GetFightTroopNum();
            // number counts rows after the soldier rows, and the start index shifts by one when
            // building 0 has already been placed. For example, with 3 soldiers and 4 buildings,
            // row 2 shows buildings 1 and 2, and row 3 shows building 3 plus a slot built from
            // null.
            firstIdx = (armyMap.Count % 2 != 0) ? (2 * number + 1) : (2 * number);
            tempTr = troopItems[i];
            if(firstIdx >= defendBuildings.Count)
            {
                tempTr.gameObject.SetActive(false);
                continue;
            }
            tempTr.gameObject.SetActive(true);
            tempItem = tempTr.gameObject.GetComponent<TroopItem>();
            if(firstIdx + 1 >= defendBuildings.Count)
            {
                tempItem.InitData(new TroopItemData(defendBuildings[firstIdx]), new TroopItemData((BuildingBase)null));
            }
            else
            {
                tempItem.InitData(new TroopItemData(defendBuildings[firstIdx]), new TroopItemData(defendBuildings[firstIdx + 1]));
            }
        }

        for(int i=0; i<troopItems.Count; i++)
        {
            // Unlike the fight view, dragging here depends on the total row count for soldiers and
            // buildings.
            troopItems[i].gameObject.GetComponent<BoxCollider>().enabled = GetTroopItemCount() > 3;
        }

        FixScrollCameraPos();
    }

    /// <summary>
    /// The create button is visible only in the defense view. The selected tab shows Bg_Choosed and
    /// the other shows Bg_Unchoosed.
    /// </summary>
    static void ActiveFightUI(bool active)
    {
        // create
        Transform uiTr = UIManager.GetUITransform(UITroopReview.PATH_REVIEW_CREATE_BTN);
        if(uiTr)
        {
            uiTr.gameObject.SetActive(!active);
        }

        // change bg color
        if(active)
        {
            SetBtnBg(UITroopReview.PATH_REVIEW_FIGHT_TROOP_BTN, true);
            SetBtnBg(UITroopReview.PATH_REVIEW_DEFEND_TROOP_BTN, false);
        }
        else
        {
            SetBtnBg(UITroopReview.PATH_REVIEW_FIGHT_TROOP_BTN, false);
            SetBtnBg(UITroopReview.PATH_REVIEW_DEFEND_TROOP_BTN, true);
        }
    }

    static void SetBtnBg(string btnPath, bool isChoosed)
    {
        Transform uiTr = UIManager.GetUITransform(btnPath);
        GameObject choosedBg = UtilUnity.FindChild(uiTr, "Bg_Choosed").gameObject;
        GameObject unchoosedBg = UtilUnity.FindChild(uiTr, "Bg_Unchoosed").gameObject;
        if(isChoosed)
        {
            choosedBg.gameObject.SetActive(true);
            unchoosedBg.gameObject.SetActive(false);
        }
        else
        {
            choosedBg.gameObject.SetActive(false);
            unchoosedBg.gameObject.SetActive(true);
        }
    }

    static void ShowEffect(bool show)
    {
        // Does nothing when the panel is not built or has no FightChooseEffect.
        if(!rootTr)
        {
            return;
        }

        FightChooseEffect effect = rootTr.gameObject.GetComponent<FightChooseEffect>();
        if(effect != null)
        {
            effect.DelayShow(show);
        }
    }

    /// <summary>
    /// Its signature matches the TimeManager.RunAfterTime callback, and args is not used.
    /// </summary>
    static void HideRootTr(object args)
    {
        if(rootTr)
        {
            rootTr.gameObject.SetActive(false);
        }

        Clear();
    }
    
    // 事件相应函数
    public static void OnCloseBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        Sword.Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.TroopReview);
    }
    
    public static void OnFightTroopBtnClicked(UIEventSender evtSender)
    {
        // Clicking the current tab does nothing and plays no sound.
        if(curPos == BtnPos.FIGHT)
        {
            return;
        }
        curPos = BtnPos.FIGHT;

        UpdateFightTroopList();
        
        AudioManager.PlaySecondLevelBtnAudio();
    }
    
    public static void OnDefendTroopBtnClicked(UIEventSender evtSender)
    {
        if(curPos == BtnPos.DEFEND)
        {
            return;
        }
        curPos = BtnPos.DEFEND;

        UpdateDefendTroopList();
        
        AudioManager.PlaySecondLevelBtnAudio();
    }
    
    public static void OnResearchBtnClicked(UIEventSender evtSender)
    {
        // Research needs an existing building of type "b1014". A red tip blocks it when the first
        // entry of the upgrading list has that type; only entry 0 is checked.
        if(CityBuildingCtrl.Instance.TypedBuildings.ContainsKey("b1014"))
        {
            if(CityBuildingCtrl.Instance.GetUpgradingBuildings().Count > 0
                    && CityBuildingCtrl.Instance.GetUpgradingBuildings()[0].Type == "b1014")
            {
                TinyTip.Instance().SetTip("[FF0000]聚变研究所正在建造中[-]");
                return;
            }
            AudioManager.PlaySecondLevelBtnAudio();
            Sword.Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.TroopReview);
            Sword.Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.ArmyResearchCtrl_Show);
        }
        else
        {
            TinyTip.Instance().SetTip("[FF0000]无法研究，请建造聚变研究所[-]");
        }
    }
    
    public static void OnCreateBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        // The panel is closed before the defense building shop opens.
        Sword.Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.TroopReview);
        Sword.Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.BuildingShop_OpenDefendBuildingShop);
    }
    
    public static void OnFightExerciseBtnClicked(UIEventSender evtSender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        // The panel is closed before the exercise starts.
        Sword.Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.TroopReview);
        FightCtrl.StartExercise();
    }
}
