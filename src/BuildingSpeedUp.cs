/*
 * Shows the speed-up panel for the building that is selected when the panel opens. It fills one
 * row per item of the chosen kind, using the counts in the bag, and sends a use or buy request
 * when a row's button is clicked. Open stores the kind and the building uid in static fields,
 * which the click handler and the 1066 reply handler read later. It then draws the rows and asks
 * the server for the time left. The bag's update notice redraws the rows, and Clear destroys the
 * panel and resets that state.
 */
using System;
using System.Collections.Generic;
using Sword;
using UnityEngine;

/// <summary>
/// Speed-up window of the selected building: lists the items of one kind (BuildingSpeedUpConfig),
/// uses an owned item on the building (bag use, 2313, with the building uid) or buys one. On open
/// it asks for the building's speed-up state (1089); the reply (1066) gives the time left.
/// </summary>
public class BuildingSpeedUp
{
    /// <summary>
    /// Each value selects one item list from BuildingSpeedUpConfig through itemIds.
    /// </summary>
    public enum SpeedUpType
    {
        BuildingUp,
        ResearchArmy,
        Science,
        TraninArmy,
        GasSpeed,
        MineralSpeed,
        DarkMatterSpeed,
    }

    const string PANEL_NAME = "BuildingSpeedUpPanel";
    const string ROOT_PATH = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel";
    const string PANEL_PATH = ROOT_PATH + "/" + PANEL_NAME;
    const string ITEM_PREFAB = "UI/Panels/BuildingSpeedUpItem";
    /// <summary>
    /// Vertical step between rows: row i sits at y = -i * 110, so the third row (i = 2) is at -220.
    /// </summary>
    const float ITEM_HEIGHT = 110f;

    /// <summary>
    /// Null while the panel is closed; UpdateSpeedUpProp and ClientGetBuildingSpeedMessage return
    /// early when it is null or destroyed.
    /// </summary>
    static Transform rootTr;
    static SpeedUpType curType;
    static string buildingUid;

    /// <summary>
    /// Every SpeedUpType needs an entry here, or the lookup in UpdateSpeedUpProp throws
    /// KeyNotFoundException.
    /// </summary>
    static readonly Dictionary<SpeedUpType, List<string>> itemIds = new Dictionary<SpeedUpType, List<string>>
    {
        { SpeedUpType.BuildingUp, BuildingSpeedUpConfig.BuildingSpeedUpIDs },
        { SpeedUpType.ResearchArmy, BuildingSpeedUpConfig.ResearchArmySpeedUpIDs },
        { SpeedUpType.Science, BuildingSpeedUpConfig.ScienceSpeedUpIDs },
        { SpeedUpType.TraninArmy, BuildingSpeedUpConfig.TraninArmySpeedUpIDs },
        { SpeedUpType.GasSpeed, BuildingSpeedUpConfig.GasSpeedUpIDs },
        { SpeedUpType.MineralSpeed, BuildingSpeedUpConfig.MineralSpeedUpIDs },
        { SpeedUpType.DarkMatterSpeed, BuildingSpeedUpConfig.DarkMatterSpeedUpIDs },
    };

    public static void Open(SpeedUpType type)
    {
        BuildingBase building = CityBuildingCtrl.Instance.SelectedBuilding;
        if (building == null)
        {
            return;
        }
        // curType and buildingUid are set before drawing, because UpdateSpeedUpProp and the click
        // handler read them.
        curType = type;
        buildingUid = building.UID;
        Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.BuildingMenu);
        rootTr = UIManager.GetOrCreateUI(ROOT_PATH, PANEL_NAME, "UI/Panels/" + PANEL_NAME);
        rootTr.gameObject.SetActive(true);
        rootTr.Find("Title").GetComponent<UILabel>().text = BuildingInfo.GetName(building.ID);
        rootTr.Find("Info").GetComponent<UILabel>().text = string.Empty;
        UIEventManager.RegisterClickEvent(PANEL_PATH + "/CloseBtn", OnCloseBtnClicked);
        // a bought item shows at once (the bag tells of it as it tells QueueItemComp)
        GlobalDispatcher.Instance.AddListener(BagModel.NotifyUpdateProps, OnPropsUpdated);
        UpdateSpeedUpProp();
        TcpRpc.Call(RpcDispatch.RPC_SERVER_BUILDING_SPEED_UP_USED, new List<object> { buildingUid });
    }

    /// <summary>
    /// Redraws the item list with the counts in the bag.
    /// </summary>
    public static void UpdateSpeedUpProp()
    {
        if (!rootTr)
        {
            return;
        }
        List<string> ids = itemIds[curType];
        for (int i = 0; i < ids.Count; i++)
        {
            Transform itemTr = UIManager.GetOrCreateUI(PANEL_PATH + "/Grid", ids[i], ITEM_PREFAB);
            itemTr.localPosition = new Vector3(0f, -i * ITEM_HEIGHT, 0f);
            PropsInfo info = Singleton<BagModel>.Instance.GetPropsById(ids[i]);
            itemTr.Find("Icon").GetComponent<UISprite>().spriteName = info.Icon;
            itemTr.Find("Name").GetComponent<UILabel>().text = info.Name;
            itemTr.Find("Desc").GetComponent<UILabel>().text = info.Desc;
            itemTr.Find("Num").GetComponent<UILabel>().text = "x" + info.num;
            // The label follows the count in the bag: use when at least one is owned, buy
            // otherwise.
            itemTr.Find("UseBtn/Label").GetComponent<UILabel>().text = info.num > 0 ? "使用" : "购买";
            // Each button carries its item id as the click argument, which OnUseBtnClicked casts
            // back to string.
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(itemTr.Find("UseBtn")), OnUseBtnClicked, ids[i]);
        }
    }

    static void OnPropsUpdated(int name, object id)
    {
        UpdateSpeedUpProp();
    }

    static void OnUseBtnClicked(object args)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        string id = (string)args;
        // Rechecks the bag count at click time instead of relying on the label drawn earlier.
        if (Singleton<BagModel>.Instance.GetPropsById(id).num > 0)
        {
            BagController.ReqPropUse(id, 1, buildingUid);
        }
        else
        {
            BagController.ReqPropsBuy(id, 1);
        }
    }

    /// <summary>
    /// Expects [building uid, seconds left].
    /// </summary>
    public static void ClientGetBuildingSpeedMessage(object json)
    {
        List<object> data = (List<object>)json;
        // Replies about any other building, or replies arriving after Clear, are ignored.
        if (!rootTr || data[0].ToString() != buildingUid)
        {
            return;
        }
        int left = Convert.ToInt32(data[1]);
        // A value of zero or below shows the finished text instead of a countdown.
        rootTr.Find("Info").GetComponent<UILabel>().text = left > 0 ? "剩余时间：" + UtilMath.FormatCdTime(left) : "已完成";
    }

    static void OnCloseBtnClicked(object args)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        Clear();
    }

    public static void Clear()
    {
        UIManager.DestoryUI(rootTr);
        rootTr = null;
        buildingUid = null;
    }
}
