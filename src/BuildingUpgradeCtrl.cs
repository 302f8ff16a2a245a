/*
 * Shows a singleton upgrade panel for one building: a 3D preview, stats for the current and next
 * level, the upgrade conditions, and the cost of upgrading either with resources or at once with
 * gold. Open, OpenVisit and OpenWith build the panel on first use through Init, then run
 * RefreshModel, RefreshUpgradeButton and RefreshValue for one building type and level before
 * showing it. Close hides the panel, fires any one-shot hide callback and, unless the panel was
 * opened by OpenWith, either unselects the city building or shows the building menu again. The
 * button handlers send the upgrade request, and a network listener keyed on 2320 reports the
 * instant-finish result through a static field.
 */
using UnityEngine;
using Sword;
using System.Collections.Generic;

public class BuildingUpgradeCtrl : MonoBehaviour 
{
    /// <summary>
    /// Set only by OpenWith and cleared by Close right after it runs, so a callback fires at most
    /// once per opening.
    /// </summary>
    private BuildingUpgradeCallback onHideCallback;
    public delegate void BuildingUpgradeCallback();
    
    /// <summary>
    /// Null until Init runs and again after Clear(true), so every Open variant checks it and calls
    /// Init when it is missing.
    /// </summary>
    private static BuildingUpgradeCtrl instance = null;
    public static BuildingUpgradeCtrl Instance
    {
        get { return BuildingUpgradeCtrl.instance; }
    }
    public Transform UpgradeButton
    {
        get
        {
            // Returns null until GetChildObject has found UpgradeTf, and also when the panel has
            // no such child, because Unity's object truth test treats a missing Transform as
            // false.
            return UpgradeTf ? UpgradeTf.FindChild("UpgradeBtn") : null;
        }
    }
    
    public BuildingBase SelectedBuilding
    {
		get { return selectedBuilding; }
    }

    /// <summary>
    /// Static so that the building survives Close(true), which unselects the building before the
    /// server replies; TryUpgradeFinishCallBack reads it to show the success tip and effect.
    /// </summary>
    private static BuildingBase finishNowBuilding;
    /// <summary>
    /// These public Transforms are overwritten by GetChildObject when Init builds the panel, so
    /// values assigned in the Inspector do not survive.
    /// </summary>
    public Transform ModelContainer;
    public Transform UpgradeConditionTf;
    public Transform UpgradeTimeTf;
    public Transform ModeContainer1;
    public Transform ModeContainer2;
    public Transform ModeContainer3;
    public Transform ModeContainer4;
    public Transform ModeContainer5;
    public Transform ModeContainer6;
    public Transform NameTf;
    public Transform UpgradeTf;
    public Transform FinishNowTf;
    /// <summary>
    /// True only after OpenWith; it makes RefreshUpgradeButton disable both upgrade buttons and
    /// makes Close skip the city selection and menu handling.
    /// </summary>
    private bool ignoreSelectedBuildng = false;
    /// <summary>
    /// The preview clone made by RefreshModel; it is destroyed before the next clone is made, so at
    /// most one preview exists at a time.
    /// </summary>
    private GameObject currentModel;
    private BuildingBase selectedBuilding;
    /// <summary>
    /// The six lists below map building types to ModeContainer1 through ModeContainer6 and to
    /// showModeInfo_1 through showModeInfo_6 in RefreshValue. A type must appear in exactly one
    /// list for the panel to show one stats block.
    /// </summary>
    private List<string> ModeBuildings1 = new List<string>() { "b1001" };/*
                                                                         总部
                                                                         */
    private List<string> ModeBuildings2 = new List<string>() { "b1022", "b1002", "b1023" }; /*
                                                                                     采矿机
                                                                                     瓦斯精炼机
                                                                                      暗物质塔
                                                                                     */
    private List<string> ModeBuildings3 = new List<string>() { "b1009", "b1016", "b1017", "b1018", "b1019", "b1021" };/*
                                                                                                        电塔
                                                                                                        火箭塔
                                                                                                        火焰塔
                                                                                                        冰冻塔
                                                                                                        机枪塔
                                                                                                        毒素塔
                                                                                                        */
    private List<string> ModeBuildings4 = new List<string>() { "b1004", "b1005", "b1006" };/*
                                                                                         矿仓
                                                                                         瓦斯存储库
                                                                                         暗物质谐振器
                                                                                        */
    private List<string> ModeBuildings5 = new List<string>() { "b1003" };/*
                                                                        住房
                                                                        */
    private List<string> ModeBuildings6 = new List<string>() { "b1007", "b1008", "b1010", "b1011", "b1012", "b1013", "b1014", "b1020", "b3005" };
    /*
     兵营                        b1007
     战车工厂                    b1008
     空军基地                    b1010
     军械库                      b1011
     实验室                      b1012
     医院                        b1013
     传送门                      b1014
     将军府                      b1020
     大本营                      b3005
     */
    private static void Init()
    {
        // Creates the panel from the prefab under the UI stretch panel, adds this component and
        // caches the child Transforms. GetChildObject must run before any Refresh call, because
        // those calls read the cached fields.
        Transform panel = UIManager.InstantiateToParent("UI/Panels/BuildingUpgradePanel", "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "BuildingUpgradePanel");
        BuildingUpgradeCtrl.instance = panel.gameObject.AddComponent<BuildingUpgradeCtrl>();
        BuildingUpgradeCtrl.instance.GetChildObject();
    }

    public static void Open()
    {
        // Needs a building selected in the city; without one the panel stays as it was.
        if (!CityBuildingCtrl.Instance.SelectedBuilding)
        {
            return;
        }
        // The building menu is closed before the panel is shown, and Close(false) brings it back.
        ViewMgr.Instance.Close(ViewMgr.Old.BuildingMenu);
        if (!instance)
        {
            BuildingUpgradeCtrl.Init();
        }
        // Clears a flag that an earlier OpenWith may have left set, so that the upgrade buttons
        // can be enabled and Close handles the city selection again.
        instance.ignoreSelectedBuildng = false;
        instance.selectedBuilding = CityBuildingCtrl.Instance.SelectedBuilding;
        // The model, buttons and values are refreshed before SetActive, so the panel never shows
        // data from the previous building.
        instance.RefreshModel(instance.selectedBuilding.gameObject, instance.selectedBuilding.Type, instance.selectedBuilding.Level);
        instance.RefreshUpgradeButton(instance.selectedBuilding.Type, instance.selectedBuilding.Level);
        instance.RefreshValue(instance.selectedBuilding.Type, instance.selectedBuilding.Level);
        instance.gameObject.SetActive(true);
        // City mode shows CloseBtn1, which goes to TouchClose1, and hides CloseBtn2, which is used
        // in visit mode.
        instance.transform.Find("CloseBtn1").gameObject.SetActive(true);
        instance.transform.Find("CloseBtn2").gameObject.SetActive(false);
        WeaponInfo.Open(instance.SelectedBuilding.Type);
    }
    /// <summary>
    /// Shows a building that is not the city selection, using the type and level the caller passes
    /// in. selectedBuilding is left unchanged, but the ignore flag disables both upgrade buttons,
    /// so TryUpgrade and TryUpgradeFinish cannot be reached from this mode. The close buttons keep
    /// whatever state they had before.
    /// </summary>
    public static void OpenWith(GameObject newModel,string type,int level,BuildingUpgradeCallback callback)
    {
        ViewMgr.Instance.Close(ViewMgr.Old.BuildingMenu);
        if (!instance)
        {
            BuildingUpgradeCtrl.Init();
        }
        // The callback is stored before the refresh and show steps; Close invokes it once and then
        // drops it.
        instance.onHideCallback = callback;
        instance.ignoreSelectedBuildng = true;//单机关卡中的建筑不在CityBuildingCtrl.Instance.SelectedBuilding
        instance.RefreshModel(newModel, type, level);
        instance.RefreshUpgradeButton(type,level);
        instance.RefreshValue(type,level);
        instance.gameObject.SetActive(true);
        WeaponInfo.Open(type);
    }
    /// <summary>
    /// Visit mode: takes its building from VisitCtrl instead of CityBuildingCtrl and needs one to
    /// be selected there.
    /// </summary>
    public static void OpenVisit()
    {
        if (!VisitCtrl.Instance.SelectedBuilding)
        {
            return;
        }        
        BuildingMenu.IHideVisit();
        if (!instance)
        {
            BuildingUpgradeCtrl.Init();
        }
        instance.ignoreSelectedBuildng = false;
        instance.selectedBuilding = VisitCtrl.Instance.SelectedBuilding;
        instance.RefreshModel(instance.selectedBuilding.gameObject, instance.selectedBuilding.Type, instance.selectedBuilding.Level);
        instance.RefreshUpgradeButton(instance.selectedBuilding.Type, instance.selectedBuilding.Level);
        instance.RefreshValue(instance.selectedBuilding.Type, instance.selectedBuilding.Level);
        instance.gameObject.SetActive(true);
        // Visit mode swaps the close buttons: CloseBtn2 is shown and CloseBtn1 is hidden.
        instance.transform.Find("CloseBtn1").gameObject.SetActive(false);
        instance.transform.Find("CloseBtn2").gameObject.SetActive(true);
        // Visit control is hidden while the panel is open; TouchClose2 turns it back on.
        if (VisitCtrl.Instance)
        {
            VisitCtrl.Instance.SetActive(false);
        }
    }

    public static void Close(bool isUnselectBuilding)
    {
        // Returns at once when the panel was never built or is already hidden, so repeated calls
        // do nothing and the callback cannot fire twice.
        if (!instance || !instance.gameObject.activeInHierarchy)
        {
            return;
        }
        instance.gameObject.SetActive(false);
        WeaponInfo.Clear();
        // The callback runs after the panel is hidden and before the city selection is handled,
        // and it is cleared so that a later Open does not fire it again.
        if (instance.onHideCallback != null)
        {
            instance.onHideCallback();
            instance.onHideCallback = null;
        }
        // Panels opened by OpenWith stop here, because their building is not part of the
        // CityBuildingCtrl selection.
        if (instance.ignoreSelectedBuildng)
        {
            return;
        }
        // True, as used after an upgrade is started, unselects the building and closes its menu.
        // False, as used by the close button, shows the building menu again for the building that
        // is still selected.
        if (isUnselectBuilding)
        {
            CityBuildingCtrl.UnselectCurBuilding();
            ViewMgr.Instance.Close(ViewMgr.Old.BuildingMenu);
        }
        else
        {
            BuildingMenu.Show();
        }
    }
    /// <summary>
    /// Destroys the panel only when isDelete is true. It nulls the singleton so that the next Open
    /// rebuilds the panel through Init.
    /// </summary>
    public void Clear(bool isDelete)
    {
        if (!isDelete)
        {
            return;
        }
        Destroy(this.gameObject);
        BuildingUpgradeCtrl.instance = null;
    }
    public static void TouchClose1(UIEventSender evtsender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        BuildingUpgradeCtrl.Close(false);
    }
    /// <summary>
    /// The visit close path hides the panel directly instead of calling Close, so it does not clear
    /// WeaponInfo, fire onHideCallback or touch the city selection. It shows the visit menu and
    /// VisitCtrl again.
    /// </summary>
    public static void TouchClose2(UIEventSender evtsender)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        instance.gameObject.SetActive(false);
        BuildingMenu.ShowVisit();
        if (VisitCtrl.Instance)
        {
            VisitCtrl.Instance.SetActive(true);
        }
    }
    public static void TryUpgrade(UIEventSender evtsender)
    {
        // Leaves the upgrade request to the building itself, then closes with unselect. The button
        // can only be pressed when RefreshUpgradeButton has enabled it.
        if (instance.SelectedBuilding)
        {
            BuildingUpgradeCtrl.instance.SelectedBuilding.TryUpgrade();
            BuildingUpgradeCtrl.Close(true);
        }
    }
    public static void TryUpgradeFinish(UIEventSender evtsender)
    {
        if (!instance.SelectedBuilding)
        {
            return;
        }
        // The next level is capped at the max grade. For example, level 4 with max 10 gives 5, and
        // level 10 with max 10 stays 10.
        int maxGrade=BuildingInfo.GetMaxGrade(instance.SelectedBuilding.ID);
        int upType = instance.SelectedBuilding.Level == maxGrade ? maxGrade : instance.SelectedBuilding.Level+1;
        string upKey = UtilString.GetIdFromTypeLevel(instance.SelectedBuilding.Type, upType);
        List<int> upCost = BuildingInfo.GetCost(upKey);
        // Only the first entry of the cost list is used, reduced by the building buffs for the
        // current type and level.
        int minResourceDown = Util.ToInt(TotalBuffModel.Instance.GetUpResDown_Building(upCost[0], instance.SelectedBuilding.Type,
                                                        instance.SelectedBuilding.Level));


        //矿物花费
        int mineralLess = (minResourceDown - RoleModel.Instance.RoleInfo.Mineral) < 0 ? 0 : minResourceDown - RoleModel.Instance.RoleInfo.Mineral;
        // The mineral shortfall is clamped at zero. For example, a need of 5000 with 3200 held
        // gives 1800 to pay in gold, and 6000 held gives 0.
        int needMineralGold = UtilMath.ConvertMineralToGold(mineralLess,minResourceDown);
        int maxTime = BuildingInfo.GetCostTime(upKey);
        int cdByTechValue = Util.ToInt(TotalBuffModel.Instance.GetUpCD_Building(instance.SelectedBuilding.Type, instance.SelectedBuilding.Level));
        int freeGoldTime = Util.ToInt(TotalBuffModel.Instance.GetFinalFreeBuildMins_Building(instance.SelectedBuilding.Type, instance.SelectedBuilding.Level ) )* 60;
        
        // The build time is shortened by the tech reduction and clamped at zero. For example, 3600
        // seconds minus 600 gives 3000.
        int buildLess = (maxTime - cdByTechValue) < 0 ? 0 : maxTime - cdByTechValue;
        //金币花费
        int needGoldNum = UtilMath.ConvertBuildTimeToGold(0, buildLess, buildLess);
        // The same gold total, time gold plus mineral shortfall gold, is shown on the finish-now
        // label by RefreshUpgradeButton. Both calculations must change together or the label will
        // not match the charge.
        int totalGoldCost = needMineralGold + needGoldNum;
        // Without enough gold a shortage dialog is shown and no request is sent.
        if (totalGoldCost > RoleModel.Instance.RoleInfo.Gold)//金币不足
        {
            AlertDialog.ShowLessGold(totalGoldCost);
            return;
        }
        // The request is sent only after the player confirms. Its parameters are the building UID
        // and the gold spent on the mineral shortfall.
        AlertDialog.ShowPayGold(delegate(bool isSure, object args) {
            if (isSure)
            {
                List<object> param = new List<object>();
                param.Add(BuildingUpgradeCtrl.instance.SelectedBuilding.UID);
                param.Add(needMineralGold);
                TcpRpc.Call(RpcDispatch.RPC_SERVER_UPGRADE_BUILDING_NOW, param);
                // The listener is removed in the callback on the first reply, so each confirm
                // registers it once.
                NetDispatcher.Instance.AddListener(2320, TryUpgradeFinishCallBack, NotifyEntry.EntryPriority.NORMAL);
                // The building is kept in the static field because Close(true) on the next line
                // unselects it before the server replies.
                finishNowBuilding = BuildingUpgradeCtrl.instance.SelectedBuilding;
                BuildingUpgradeCtrl.Close(true);
            }
        }, totalGoldCost);
    }

    static void TryUpgradeFinishCallBack(int rpcId, object args)
    {
        NetDispatcher.Instance.RemoveListener(2320, TryUpgradeFinishCallBack);
        List<object> list = args as List<object>;
        // The first reply element is unboxed as long, and success means it equals 1. Any other
        // value does nothing.
        bool result = ((long)list[0] == 1 ? true : false);
        if (result)
        {
            AudioManager.PlaySingleBuilding("m164");
            if (finishNowBuilding != null)
            {
                TinyTip.Instance().SetTip(BuildingInfo.GetName(finishNowBuilding.ID) + "已成功升至" + finishNowBuilding.Level + "级！");
                finishNowBuilding.PlayDoneUpgradeEffect();
            }
            // The panel may have been destroyed by Clear(true) before the reply came, so it is
            // refreshed only if it still exists. The refresh reads selectedBuilding, which Close
            // leaves in place.
            if (instance)
            {
                instance.RefreshUpgradeButton(instance.selectedBuilding.Type, instance.selectedBuilding.Level);
                instance.RefreshValue(instance.selectedBuilding.Type, instance.selectedBuilding.Level);
            }
        }
    }
    private void GetChildObject()
    {
        // The paths are relative to the panel root, and RefreshValue relies on the ModeN
        // containers being direct children of Infos.
        this.ModelContainer = this.transform.FindChild("Model");
        this.ModeContainer1 = this.transform.FindChild("Infos/Mode1");
        this.ModeContainer2 = this.transform.FindChild("Infos/Mode2");
        this.ModeContainer3 = this.transform.FindChild("Infos/Mode3");
        this.ModeContainer4 = this.transform.FindChild("Infos/Mode4");
        this.ModeContainer5 = this.transform.FindChild("Infos/Mode5");
        this.ModeContainer6 = this.transform.FindChild("Infos/Mode6");

        this.NameTf = this.transform.FindChild("InfoValues/Name");
        this.UpgradeTf = this.transform.FindChild("InfoValues/Upgrade");
        this.FinishNowTf = this.transform.FindChild("InfoValues/FinishNow");
    }

    /// <summary>
    /// The shown model is a new clone of the table prefab for this type and level. newModel is only
    /// used to strip its TweenScale, so a scale tween on the scene building stops.
    /// </summary>
    private void RefreshModel(GameObject newModel, string type, int level)
    {
        string id = UtilString.GetIdFromTypeLevel(type, level);
        string resourceId = BuildingInfo.GetResourceId(id);
        // Removes the preview from the previous opening before cloning a new one.
        if (this.currentModel)
        {
            GameObject.Destroy(this.currentModel);
        }

        TweenScale scale = newModel.GetComponent<TweenScale>();

        if (scale != null)
        {
            Destroy(scale);
        }
        //读表取modelpos,rot,scale
        Vector3 pos = BuildingInfo.GetModelPos(id);
        Quaternion rot = BuildingInfo.GetModelRot(id);
        Vector3 scale1 = BuildingInfo.GetModelScale(id);
        string path=string.Format( "Building/{0}.prefab" , BuildingInfo.GetResourceId(id) ) ;
        GameObject newBuilding = AssetManager.Clone(path);
        Transform[] childTf = newBuilding.transform.GetComponentsInChildren<Transform>();
        foreach (Transform t in childTf)
        {            
            // Removes scene-only children, such as the HUD, attack range, upgrade effects and
            // base, from the preview by name prefix.
            if (t.name.StartsWith("3DBuildingHud")
               || t.name.StartsWith("OuterAttackRange")  
               || t.name.StartsWith("UpgradingBuilding")  
               || t.name.StartsWith("DoneUpgradeEffect")  
               ||t.name.StartsWith("BuildBottom"))
            {
                Destroy(t.gameObject);
            }
        }
        // Destroy is deferred until the end of the frame, so this second list still holds the
        // removed children. They vanish afterwards, and the renderers that remain are all switched
        // on for the preview.
        Transform[] transform1 = newBuilding.GetComponentsInChildren<Transform>();
        foreach (var item in transform1)
        {
            if (item.renderer)
            {
                item.renderer.enabled = true;
            }
        }
        // The whole preview is moved to the UI_0 layer before being parented into ModelContainer,
        // so it is drawn with the panel.
        UtilUnity.SetLayerRecursive(newBuilding.transform, LayerConfig.UI_0);
        newBuilding.transform.parent = this.ModelContainer;
        newBuilding.transform.localPosition = pos;
        newBuilding.transform.localRotation = rot;
        newBuilding.transform.localScale = scale1;
        // Only a clone with this exact name gets its b1005_B child moved to the UI_1 layer. Any
        // other name keeps the whole model on UI_0.
        switch (newBuilding.name)
        {                   
            case "bldId$17898_b1005_24(Clone)":
                GameObject child = GameObjectUtil.GetChild(newBuilding, "b1005_B");
                child.layer = LayerMask.NameToLayer("UI_1");
                break;
        }
        this.currentModel = newBuilding;
    }

    /// <summary>
    /// Enables or disables both buttons and fills the two cost labels. A button is enabled only
    /// when the panel is not in OpenWith mode, the building is below max grade, and it is neither
    /// researching nor upgrading.
    /// </summary>
    private void RefreshUpgradeButton(string type, int level)
    {
        string id = UtilString.GetIdFromTypeLevel(type, level);
        IBuildingData data = BuildingModel.Instance.GetBuildingById(id);
        bool enable = !ignoreSelectedBuildng && data.Level != BuildingInfo.GetMaxGrade(id) && data.State != BuildingState.Researching && data.State != BuildingState.Upgrading;

        // Both cost rows are hidden whenever the buttons are disabled, so a fully upgraded or busy
        // building shows no cost.
        this.UpgradeTf.FindChild("UpgradeBtn").GetComponent<UIButton>().isEnabled = enable;
        this.UpgradeTf.FindChild("UpgradeNeed").gameObject.SetActive(enable);
        this.FinishNowTf.FindChild("UpgradeBtn").GetComponent<UIButton>().isEnabled = enable;
        this.FinishNowTf.FindChild("UpgradeNeed").gameObject.SetActive(enable);
        // Without a city controller, for example in visit mode, the buttons keep the state set
        // above and the cost labels are not filled in.
        if (!enable || !CityBuildingCtrl.Instance)
        {
            return;
        }
        int maxLevel = BuildingInfo.GetMaxGrade(id);
        int upLevel = level == maxLevel  ?   maxLevel : level + 1;
        string upId = UtilString.GetIdFromTypeLevel(type, upLevel);
        List<int> upNeedResources = BuildingInfo.GetCost(upId);
        // This matches TryUpgradeFinish: the first cost entry is reduced by the building buff.
        int minResourceDown = Util.ToInt(TotalBuffModel.Instance.GetUpResDown_Building(upNeedResources[0], type, level));
        bool mineralEnough = RoleModel.Instance.RoleInfo.Mineral >= minResourceDown ? true : false;


        int maxTime = BuildingInfo.GetCostTime(upId);
        int cdByTechValue = Util.ToInt(TotalBuffModel.Instance.GetUpCD_Building(type,level ) );
        int cdByVipValue= VipModel.Instance.FinalFreeBuildMins * 60;
        int buildLess = (maxTime - cdByTechValue) < 0 ? 0 : maxTime - cdByTechValue;
        int lessMineral= (minResourceDown - RoleModel.Instance.RoleInfo.Mineral) < 0 ? 0 : minResourceDown - RoleModel.Instance.RoleInfo.Mineral;
        // The gold label shows the total an instant finish would cost: the gold for the reduced
        // build time plus the gold for the mineral shortfall.
        int needMineralGold = UtilMath.ConvertBuildTimeToGold(0, buildLess, buildLess)+
                                UtilMath.ConvertMineralToGold(lessMineral , minResourceDown);        
        bool goldEnough = RoleModel.Instance.RoleInfo.Gold >= needMineralGold ? true : false;
        int buildLimitLevel = BuildingInfo.GetInfoLimit(upId);
        // Other buildings are gated on the home level against the limit of the next-level row.
        bool buildLevelEnough = CityBuildingCtrl.Instance.Home.Level >= buildLimitLevel ? true : false;

        int maxBuildLevel = BuildingInfo.GetMaxGrade(id);
        int commanderLevel= ExpInfo.GetLevelByExp(RoleModel.Instance.RoleInfo.Exp);        
        // The commander requirement is looked up for the home's next level, capped at the current
        // building's max grade. For example, home level 5 with max 10 looks up 6, and home level
        // 10 looks up 10.
        int MainCityNeedLevel = MainCityLevelLimitInfo.GetMainCityNeedLevel(CityBuildingCtrl.GetHomeLevel() >= maxBuildLevel ? maxBuildLevel :
                                                                        CityBuildingCtrl.GetHomeLevel() + 1);
        bool commanderLevelEnough = commanderLevel >= MainCityNeedLevel ? true : false;

        UIButton upgradeButton = this.UpgradeTf.FindChild("UpgradeBtn").GetComponent<UIButton>();
        UILabel mineralRequireValue = this.UpgradeTf.FindChild("UpgradeNeed/Value").GetComponent<UILabel>();

        UIButton goldButton = this.FinishNowTf.FindChild("UpgradeBtn").GetComponent<UIButton>();
        UILabel goldRequireValue = this.FinishNowTf.FindChild("UpgradeNeed/Value").GetComponent<UILabel>();
        // b1001 is gated on commander level and every other type on home level. Affordability only
        // colours the cost labels: red FF0000 when short and white otherwise. The button state
        // does not depend on it.
        if (type == "b1001")
        {
            upgradeButton.isEnabled = commanderLevelEnough;
            // An enabled button gets a fixed name colour and a disabled one gets white; the gold
            // button below uses a different fixed colour.
            upgradeButton.transform.FindChild("Name").GetComponent<UILabel>().color = commanderLevelEnough ? new Color32(14, 68, 158, 255) : Color.white;
            mineralRequireValue.text = string.Format("[{0}]{1}[-]", mineralEnough ? "FFFFFF" : "FF0000", UtilMath.FormatDouHao(minResourceDown));

            goldButton.isEnabled = commanderLevelEnough;
            goldButton.transform.FindChild("Name").GetComponent<UILabel>().color = commanderLevelEnough ? new Color32(158, 64, 14, 255) : Color.white;
            goldRequireValue.text = string.Format("[{0}]{1}[-]", goldEnough ? "FFFFFF" : "FF0000", UtilMath.FormatDouHao(needMineralGold));
        }
        else
        {
            upgradeButton.isEnabled = buildLevelEnough;
            upgradeButton.transform.FindChild("Name").GetComponent<UILabel>().color = buildLevelEnough ? new Color32(14, 68, 158, 255) : Color.white;
            mineralRequireValue.text = string.Format("[{0}]{1}[-]", mineralEnough ? "FFFFFF" : "FF0000", UtilMath.FormatDouHao(minResourceDown));

            goldButton.isEnabled = buildLevelEnough;
            goldButton.transform.FindChild("Name").GetComponent<UILabel>().color = buildLevelEnough ? new Color32(158, 64, 14, 255) : Color.white;
            goldRequireValue.text = string.Format("[{0}]{1}[-]", goldEnough ? "FFFFFF" : "FF0000", UtilMath.FormatDouHao(needMineralGold));
        }
    }

    /// <summary>
    /// Shows the single stats block for this type, then fills the title, the condition and the time
    /// rows inside that block. The type must be in one of the six lists; otherwise modeContainer
    /// stays null and the FindChild call after the checks throws.
    /// </summary>
    private void RefreshValue(string type, int level)
    {
        Transform modeContainer = null;
        // All six blocks are hidden first, so a block from a previous building does not stay
        // visible.
        ModeContainer1.gameObject.SetActive(false);
        ModeContainer2.gameObject.SetActive(false);
        ModeContainer3.gameObject.SetActive(false);
        ModeContainer4.gameObject.SetActive(false);
        ModeContainer5.gameObject.SetActive(false);
        ModeContainer6.gameObject.SetActive(false);
        if (containsBuildingType(ModeBuildings1,type) )
        {
            modeContainer = ModeContainer1;
            ModeContainer1.gameObject.SetActive(true);
            showModeInfo_1(ModeContainer1, type, level);
        }
        if (containsBuildingType(ModeBuildings2, type) )
        {
            modeContainer = ModeContainer2;
            ModeContainer2.gameObject.SetActive(true);
            showModeInfo_2(ModeContainer2, type, level);
        }
        if (containsBuildingType(ModeBuildings3, type) )
        {
            modeContainer = ModeContainer3;
            ModeContainer3.gameObject.SetActive(true);
            showModeInfo_3(ModeContainer3, type, level);
        }
        if (containsBuildingType(ModeBuildings4, type) )
        {
            modeContainer = ModeContainer4;
            ModeContainer4.gameObject.SetActive(true);
            showModeInfo_4(ModeContainer4, type, level);
        }
        if (containsBuildingType(ModeBuildings5, type) )
        {
            modeContainer = ModeContainer5;
            ModeContainer5.gameObject.SetActive(true);
            showModeInfo_5(ModeContainer5, type, level);
        }
        if (containsBuildingType(ModeBuildings6, type) )
        {
            modeContainer = ModeContainer6;
            ModeContainer6.gameObject.SetActive(true);
            showModeInfo_6(ModeContainer6, type, level);
        }
 

        // The condition and time rows are looked up inside the chosen block each time, because
        // each block has its own copies.
        this.UpgradeConditionTf = this.transform.FindChild("Infos/" + modeContainer.name + "/UpgradeCondition");
        this.UpgradeTimeTf = this.transform.FindChild("Infos/" + modeContainer.name + "/UpgradeTime");


        string id = UtilString.GetIdFromTypeLevel(type, level);
        int maxLevel = BuildingInfo.GetMaxGrade(id);
        int upLevel= level == maxLevel ? maxLevel : level + 1;
        string upId = UtilString.GetIdFromTypeLevel(type, upLevel);

        // isFullUpgrade compares the current level with the max grade.
        bool isFullUpgrade = level == maxLevel ? true : false;

        // At max grade the title shows the full-level text; otherwise it shows the building name
        // and the next level.
        if (isFullUpgrade )
        {
            this.NameTf.GetComponent<UILabel>().text = "已满级";
        }
        else
        {
            this.NameTf.GetComponent<UILabel>().text = "将"+BuildingInfo.GetName(id) + "升至" + upLevel + "级";
        }
        int upLimit = BuildingInfo.GetInfoLimit(upId);
        bool isLevelEnough = CityBuildingCtrl.Instance.Home.Level >= upLimit ? true : false;

        int maxBuildLevel = BuildingInfo.GetMaxGrade(id);
        int commanderLevel = ExpInfo.GetLevelByExp(RoleModel.Instance.RoleInfo.Exp);
        int MainCityNeedLevel = MainCityLevelLimitInfo.GetMainCityNeedLevel( CityBuildingCtrl.GetHomeLevel() >= maxBuildLevel ? maxBuildLevel :
                                                                        CityBuildingCtrl.GetHomeLevel() + 1);
        bool commanderLevelEnough = commanderLevel >= MainCityNeedLevel ? true : false;

        // b1001 shows the commander level it needs, and every other type shows the home level it
        // needs. Each is white when met and red when not, matching RefreshUpgradeButton.
        if (type == "b1001")
        {
            this.UpgradeConditionTf.FindChild("Value").GetComponent<UILabel>().text =
                string.Format("[{0}]指挥官{1}级[-]", commanderLevelEnough ? "FFFFFF" : "FF0000", MainCityNeedLevel.ToString());

        }
        else
        {
            this.UpgradeConditionTf.FindChild("Value").GetComponent<UILabel>().text =
                string.Format("[{0}]主基地{1}级[-]", CityBuildingCtrl.Instance.Home.Level >= upLimit ? "FFFFFF" : "FF0000", upLimit.ToString());

        }

        
        int upTimeCost = BuildingInfo.GetCostTime(upId);
        int cdByTechValue = Util.ToInt(TotalBuffModel.Instance.GetUpCD_Building(type, level ) );
        int cdByVipValue= VipModel.Instance.FinalFreeBuildMins * 60;
        // The time row shows the unreduced time of the next level.
        this.UpgradeTimeTf.FindChild("Value").GetComponent<UILabel>().text = UtilMath.FormatCdTime(upTimeCost);
		// The reduction label is filled only when the tech reduction and the VIP free minutes are
		// both nonzero, and then shows their sum. Otherwise it is emptied.
		this.UpgradeTimeTf.FindChild("PlusValue").GetComponent<UILabel>().text =  cdByTechValue != 0 && cdByVipValue != 0 ?
                "[00FF00]-" + UtilMath.FormatCdTime(cdByTechValue + cdByVipValue) + "[-]" : string.Empty;
    }

    /// <summary>
    /// A linear scan with ordinal, case-sensitive string equality. A null or unknown type returns
    /// false.
    /// </summary>
    private bool containsBuildingType(List<string> modeBuildings, string currBuilding)
    {
        for (int i = 0; i < modeBuildings.Count; i++)
        {
            if (modeBuildings[i].Equals(currBuilding))
            {
                return true;
            }
            else
            {
                continue;
            }
        }
        return false;
    }

    /// <summary>
    /// The stats block for b1001: HP plus mineral, gas and dark capacities. Each PlusValue shows a
    /// green gain only when the next level differs.
    /// </summary>
    private void showModeInfo_1(Transform modeContainer, string buildingType, int buildingLevel)
    {
        string id = UtilString.GetIdFromTypeLevel(buildingType, buildingLevel);
        int maxLevel = BuildingInfo.GetMaxGrade(id);
        // At max grade upLevel equals the current level, so every difference is zero and all
        // PlusValue labels are empty.
        int upLevel =  buildingLevel == maxLevel ? maxLevel : buildingLevel + 1;
        string upId = UtilString.GetIdFromTypeLevel(buildingType, upLevel);


        int hp = FightBuildingDataInfo.GetHp(buildingType, buildingLevel);
        int upHp = FightBuildingDataInfo.GetHp(buildingType, upLevel);        
        int yellowNum = BuildingInfo.GetCapacity(id, CapacityType.MINERAL);
        int upYellowNum = BuildingInfo.GetCapacity(upId, CapacityType.MINERAL);        
        int buleNum = BuildingInfo.GetCapacity(id, CapacityType.GAS);
        int upBuleNum = BuildingInfo.GetCapacity(upId, CapacityType.GAS);
        int redNum = BuildingInfo.GetCapacity(id, CapacityType.DARK);
        int upRedNum = BuildingInfo.GetCapacity(upId, CapacityType.DARK);

        modeContainer.FindChild("Hp/Value").GetComponent<UILabel>().text = hp.ToString();
        // For example, an HP of 1200 with 1500 at the next level shows 1200 and a green +300.
        modeContainer.FindChild("Hp/PlusValue").GetComponent<UILabel>().text = upHp - hp != 0 ?
                "[00FF00]+" + (upHp - hp) + "[-]" : string.Empty;
        modeContainer.FindChild("MineralCapacity/Value").GetComponent<UILabel>().text = yellowNum.ToString();
        modeContainer.FindChild("MineralCapacity/PlusValue").GetComponent<UILabel>().text = upYellowNum - yellowNum != 0 ?
                "[00FF00]+" + (upYellowNum - yellowNum) + "[-]" : string.Empty;
        modeContainer.FindChild("GasCapacity/Value").GetComponent<UILabel>().text = buleNum.ToString();
        modeContainer.FindChild("GasCapacity/PlusValue").GetComponent<UILabel>().text = upBuleNum - buleNum != 0 ?
                "[00FF00]+" + (upBuleNum - buleNum) + "[-]" : string.Empty;
        modeContainer.FindChild("DarkMatterCapacity/Value").GetComponent<UILabel>().text = redNum.ToString();
        modeContainer.FindChild("DarkMatterCapacity/PlusValue").GetComponent<UILabel>().text = upRedNum - redNum != 0 ?
                "[00FF00]+" + (upRedNum - redNum) + "[-]" : string.Empty;
    }

    /// <summary>
    /// The stats block for producers: HP, hourly production and storage, each with its next-level
    /// gain.
    /// </summary>
    private void showModeInfo_2(Transform modeContainer, string buildingType, int buildingLevel)
    {

        string id = UtilString.GetIdFromTypeLevel(buildingType, buildingLevel);


        int buildingMaxLevel = BuildingInfo.GetMaxGrade(id);
        int upLevel = buildingLevel == buildingMaxLevel ? buildingMaxLevel : buildingLevel + 1;
        string upId = UtilString.GetIdFromTypeLevel(buildingType, upLevel);

        CapacityType type= BuildingInfo.GetCapacityType(id);
        int hp = FightBuildingDataInfo.GetHp(buildingType, buildingLevel);
        int upHp = FightBuildingDataInfo.GetHp(buildingType, upLevel);
        //一个小时的生产
        int reduce = BuildingInfo.GetProducity(id );
        // Production per tick is scaled to an hour. For example, 10 per 5-second interval becomes
        // 10 × (3600 / 5) = 7200; the float result is truncated to int.
        int interval= BuildingInfo.GetInterval(id );
        reduce = (int)(Util.ToFloat(reduce)*(3600/Util.ToFloat(interval)));
        int upReduce = BuildingInfo.GetProducity(upId );
        int uptoInterval =BuildingInfo.GetInterval(upId );
        upReduce = (int)(Util.ToFloat(upReduce ) * (3600 / Util.ToFloat(uptoInterval)));

        // This capacity is read without a capacity type, unlike showModeInfo_1.
        int yellowNum= BuildingInfo.GetCapacity(id );//库容量
        int upYellowNum= BuildingInfo.GetCapacity(upId);

        modeContainer.FindChild("Hp/Value").GetComponent<UILabel>().text = hp.ToString();
        modeContainer.FindChild("Hp/PlusValue").GetComponent<UILabel>().text = upHp - hp != 0 ?
                "[00FF00]+" + (upHp - hp) + "[-]" : string.Empty;
        modeContainer.FindChild("Producity/Value").GetComponent<UILabel>().text = reduce.ToString();
        modeContainer.FindChild("Producity/PlusValue").GetComponent<UILabel>().text = upReduce - reduce != 0 ?
                "[00FF00]+" + (upReduce - reduce) + "[-]" : string.Empty;
        modeContainer.FindChild("TempCapacity/Value").GetComponent<UILabel>().text = yellowNum.ToString();
        modeContainer.FindChild("TempCapacity/PlusValue").GetComponent<UILabel>().text = upYellowNum - yellowNum != 0 ?
                "[00FF00]+" + (upYellowNum - yellowNum) + "[-]" : string.Empty;

    }

    /// <summary>
    /// The stats block for the six tower types: HP and attack with their next-level gains.
    /// </summary>
    private void showModeInfo_3(Transform modeContainer, string buildingType, int buildingLevel)
    {
        string id = UtilString.GetIdFromTypeLevel(buildingType, buildingLevel);
        int buildingMaxLevel = BuildingInfo.GetMaxGrade(id);
        int upLevel = buildingLevel == buildingMaxLevel ? buildingMaxLevel : buildingLevel + 1;
        string upId = UtilString.GetIdFromTypeLevel(buildingType, upLevel);

        int hp = FightBuildingDataInfo.GetHp(buildingType, buildingLevel);
        int upHp = FightBuildingDataInfo.GetHp(buildingType, upLevel);


        int airAttack = FightBuildingDataInfo.GetAirAttack(buildingType, buildingLevel);
        int groundAttack = FightBuildingDataInfo.GetGroundAttack(buildingType, buildingLevel);
        // The air attack is used when it is nonzero, and the ground attack otherwise. For example,
        // air 0 and ground 120 show 120. The next level is chosen the same way on its own, so the
        // gain compares whichever attack each level uses.
        int attack = airAttack != 0 ? airAttack : groundAttack;
        int upAirAttack = FightBuildingDataInfo.GetAirAttack(buildingType, upLevel);
        int upGroundAttack = FightBuildingDataInfo.GetGroundAttack(buildingType, upLevel);
        int upAttack = upAirAttack != 0 ? upAirAttack : upGroundAttack;

        modeContainer.FindChild("Hp/Value").GetComponent<UILabel>().text = hp.ToString();
        modeContainer.FindChild("Hp/PlusValue").GetComponent<UILabel>().text = upHp - hp != 0 ?
                "[00FF00]+" + (upHp - hp) + "[-]" : string.Empty;
        modeContainer.FindChild("Attack/Value").GetComponent<UILabel>().text = attack.ToString();
        modeContainer.FindChild("Attack/PlusValue").GetComponent<UILabel>().text = upAttack - attack != 0 ?
                "[00FF00]+" + (upAttack - attack) + "[-]" : string.Empty;
    }

    /// <summary>
    /// Shows HP and total storage capacity, with their next-level gains.
    /// </summary>
    private void showModeInfo_4(Transform modeContainer, string buildingType, int buildingLevel)
    {

        string id = UtilString.GetIdFromTypeLevel(buildingType, buildingLevel);

        int buildingMaxLevel = BuildingInfo.GetMaxGrade(id);
        int upLevel = buildingLevel == buildingMaxLevel ? buildingMaxLevel : buildingLevel + 1;
        string upId = UtilString.GetIdFromTypeLevel(buildingType, upLevel);

        int hp = FightBuildingDataInfo.GetHp(buildingType, buildingLevel);
        int upHp = FightBuildingDataInfo.GetHp(buildingType, upLevel);
        int capacity = BuildingInfo.GetCapacity(id);
        int upCapacity = BuildingInfo.GetCapacity(upId);
        

        modeContainer.FindChild("Hp/Value").GetComponent<UILabel>().text = hp.ToString();
        modeContainer.FindChild("Hp/PlusValue").GetComponent<UILabel>().text = upHp - hp != 0 ?
                "[00FF00]+" + (upHp - hp) + "[-]" : string.Empty;
        modeContainer.FindChild("TotalCapacity/Value").GetComponent<UILabel>().text = capacity.ToString();
        modeContainer.FindChild("TotalCapacity/PlusValue").GetComponent<UILabel>().text = upCapacity - capacity != 0 ?
                "[00FF00]+" + (upCapacity - capacity) + "[-]" : string.Empty;

    }
    /// <summary>
    /// Shows HP and the capacity value under the Population row, with their next-level gains.
    /// </summary>
    private void showModeInfo_5(Transform modeContainer, string buildingType, int buildingLevel)
    {
        string id = UtilString.GetIdFromTypeLevel(buildingType, buildingLevel);

        int buildingMaxLevel = BuildingInfo.GetMaxGrade(id);
        int upLevel = buildingLevel == buildingMaxLevel ? buildingMaxLevel : buildingLevel + 1;
        string upId = UtilString.GetIdFromTypeLevel(buildingType, upLevel);

        int hp = FightBuildingDataInfo.GetHp(buildingType, buildingLevel);
        int upHp = FightBuildingDataInfo.GetHp(buildingType, upLevel);
        int capacity = BuildingInfo.GetCapacity(id);
        int upCapacity = BuildingInfo.GetCapacity(upId);

        modeContainer.FindChild("Hp/Value").GetComponent<UILabel>().text = hp.ToString();
        modeContainer.FindChild("Hp/PlusValue").GetComponent<UILabel>().text = upHp - hp != 0 ?
                "[00FF00]+" + (upHp - hp) + "[-]" : string.Empty;
        modeContainer.FindChild("Population/Value").GetComponent<UILabel>().text = capacity.ToString();
        modeContainer.FindChild("Population/PlusValue").GetComponent<UILabel>().text = upCapacity - capacity != 0 ?
                "[00FF00]+" + (upCapacity - capacity) + "[-]" : string.Empty;

    }

    /// <summary>
    /// Production buildings in the sixth list show only HP and its next-level gain.
    /// </summary>
    private void showModeInfo_6(Transform modeContainer, string buildingType, int buildingLevel)
    {
        string id = UtilString.GetIdFromTypeLevel(buildingType, buildingLevel);

        int buildingMaxLevel = BuildingInfo.GetMaxGrade(id);
        int upLevel = buildingLevel == buildingMaxLevel ? buildingMaxLevel : buildingLevel + 1;
        string upId = UtilString.GetIdFromTypeLevel(buildingType, upLevel);

        int hp = FightBuildingDataInfo.GetHp(buildingType, buildingLevel);
        int upHp = FightBuildingDataInfo.GetHp(buildingType, upLevel);
        modeContainer.FindChild("Hp/Value").GetComponent<UILabel>().text = hp.ToString();
        modeContainer.FindChild("Hp/PlusValue").GetComponent<UILabel>().text = upHp - hp != 0 ?
                 "[00FF00]+" + ( upHp - hp) + "[-]" : string.Empty;
 
    }
}
