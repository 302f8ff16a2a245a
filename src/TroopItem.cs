/*
 * Fills one row of a troop overview list that holds two slots, Item0 and Item1, each showing
 * either a soldier type with its count and a train button or a building with its level. Slots are
 * hidden when their data is empty, and each shown slot registers click handlers by the full scene
 * path of its buttons. The handlers deactivate TroopReview and open a training, soldier info or
 * building info view, and the info views get callbacks that reopen TroopReview when they close.
 */
using UnityEngine;
using System.Collections;
using Sword;

public class TroopItem : MonoBehaviour
{
    public Transform itemTr0;
    public Transform itemTr1;
    public string soldierId;

    public TroopItemData itemData0;
    public TroopItemData itemData1;

    public void InitData(TroopItemData data0, TroopItemData data1)
    {
        itemData0 = data0;
        itemData1 = data1;
        // Slot transforms are found by child name on each call, so the prefab must have children
        // named Item0 and Item1.
        itemTr0 = transform.Find("Item0");
        itemTr1 = transform.Find("Item1");
        UpdateOneItem(itemTr0, data0);
        UpdateOneItem(itemTr1, data1);
    }

    public void InitSecondItem(TroopItemData data)
    {
        // Redraws only the second slot from the given data.
        itemTr1 = transform.Find("Item1");      
        UpdateOneItem(itemTr1, data);
    }

    private void UpdateOneItem(Transform itemTr, TroopItemData data)
    {
        // Every child path below must exist, because a null result from Find makes GetComponent
        // throw NullReferenceException.
        UILabel name = itemTr.Find("Title/Name").GetComponent<UILabel>();
        UILabel level = itemTr.Find("Title/Level").GetComponent<UILabel>();
        UILabel lv = itemTr.Find("Title/Lv").GetComponent<UILabel>();
        UILabel num = itemTr.Find("Got/Num").GetComponent<UILabel>();
        UILabel have = itemTr.Find("Got/Have").GetComponent<UILabel>();
        UILabel tranLabel = itemTr.Find("TrainBtn/Label").GetComponent<UILabel>();
        UISprite icon = itemTr.Find("Soldier/Icon").GetComponent<UISprite>();

        // Click events are registered against full hierarchy paths, so each handler is tied to
        // these exact objects.
        string trailBtnPath = UtilUnity.GetFullPath(itemTr.Find("TrainBtn"));
        string soldierInfoBtnPath = UtilUnity.GetFullPath(itemTr.Find("Soldier"));

        if (data.troopType == TroopItemData.TroopType.SOLDIER)
        {
            // An empty soldier type marks an unused slot, which is hidden, and the rest of the
            // update is skipped.
            if (data.sType == string.Empty)
            {
                itemTr.gameObject.SetActive(false);
                return;
            }
            itemTr.gameObject.SetActive(true);

            // The name comes from the level-1 id of the soldier type, so it does not change with
            // the player's soldier level.
            name.text = ArmyNatureInfo.GetName(UtilString.GetIdFromTypeLevel(data.sType, 1));
            level.text = string.Empty;
            lv.text = string.Empty;
            num.text = "" + data.sMount;
            have.text = "当前拥有：";
            tranLabel.text = "训练";
            icon.spriteName = data.icon;
            
            itemTr.Find("TrainBtn").gameObject.SetActive(true);

            // Both handlers receive an ArrayList whose first element is the soldier type.
            UIEventManager.RegisterClickEvent(trailBtnPath, OnTrainBtnClicked, new System.Collections.ArrayList() { data.sType });
            UIEventManager.RegisterClickEvent(soldierInfoBtnPath, OnSoldierInfoBtnClicked, new System.Collections.ArrayList() { data.sType });
        }
        else
        {
            if (data.bBase == null)
            {
                itemTr.gameObject.SetActive(false);
                return;
            }
            itemTr.gameObject.SetActive(true);

            name.text = BuildingInfo.GetName(data.bBase.ID);
            level.text = "" + data.bBase.Level;
            lv.text = "Lv";
            num.text = string.Empty;
            have.text = string.Empty;
            icon.spriteName = UtilString.GetTypeFromId(data.bBase.ID);            

            itemTr.Find("TrainBtn").gameObject.SetActive(false);

            // The building handler receives the building UID as a plain string rather than an
            // ArrayList.
            UIEventManager.RegisterClickEvent(soldierInfoBtnPath, OnBuildingInfoBtnClicked, data.bBase.UID);
        }
    }


    /// <summary>
    /// Two guards stop with a red tip: no building of the required type exists, or the first entry
    /// of the upgrading list is that type. Otherwise a random building of that type is handed to
    /// the training view.
    /// </summary>
    public void OnTrainBtnClicked(object args)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        string soldierType = (string)((System.Collections.ArrayList)args)[0];
        string buildName = SoldierBuildInfo.GetBuildType(soldierType);
        string name = BuildingInfo.GetName(UtilString.GetIdFromTypeLevel(buildName, 1));
        if (!CityBuildingCtrl.Instance.TypedBuildings.ContainsKey(buildName))
        {
            TinyTip.Instance().SetTip(string.Format("[FF0000]无法研究，请建造{0}[-]", name));
            return;
        }
        if (CityBuildingCtrl.Instance.GetUpgradingBuildings().Count > 0
            && CityBuildingCtrl.Instance.GetUpgradingBuildings()[0].Type == buildName)
        {
            TinyTip.Instance().SetTip(string.Format("[FF0000]{0}所正在建造中[-]", name));
            return;
        }
        TroopReview.JustUnActive();
        TrainArmyCtrl.ToOpenBuildingUid = CityBuildingCtrl.RandomSelectOneBuilding(buildName).UID;
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.TrainArmyCtrl);
    }

    public void OnSoldierInfoBtnClicked(object args)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        System.Collections.ArrayList argsList = (System.Collections.ArrayList)args;
        string soldierType = (string)argsList[0];
        // Uses the player's current level for this soldier type, or 1 when that level is 0 or
        // below; for example, level 3 gives the id for the type at 3, and level 0 gives the type
        // at 1.
        string lastSelectSolId = UtilString.GetIdFromTypeLevel(soldierType, Singleton<UserData>.Instance.GetSoldierLevel(soldierType) > 0 ? Singleton<UserData>.Instance.GetSoldierLevel(soldierType) : 1);
        TroopReview.JustUnActive();
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.SoldierInfoCtrl, lastSelectSolId, new SoldierInfoCtrl.CloseCallBack(OnSoldierInfoCallback), null);
    }
    public static void OnSoldierInfoCallback(object args)
    {
        // Reopens TroopReview after the soldier info view closes.
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.TroopReview);
    }

    public void OnBuildingInfoBtnClicked(object args)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        TroopReview.JustUnActive();
        string uid = (string)args;
        BuildingBase bB = CityBuildingCtrl.GetBuildingLogicByUid(uid);
        // Passes the building's game object, type and level to the info view.
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.BuildingInfoCtrl_OpenWith, bB.gameObject, bB.Type, bB.Level, new BuildingInfoCtrl.BuildingInfoCallback(BuildngInfoCallback));
    }

    void BuildngInfoCallback()
    {
        Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.TroopReview);
    }

}
