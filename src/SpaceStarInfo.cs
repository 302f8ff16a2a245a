/*
 * Builds the popup for one selected star and wires its buttons to requests. ShowStarInfo destroys
 * any earlier popup, then picks a layout by owner (free, current user, other player) and fills the
 * name, resource icon and rate from the space tables. The star and parent path stay in static
 * fields, so OnUpdateStar can rebuild the same popup after star data changes. Each button handler
 * receives the star id that was registered with that button.
 */
using UnityEngine;

public class SpaceStarInfo
{
    public const string STAR_INFO_NAME = "StarInfo";
    private static Transform infoPanel = null;
    /// <summary>
    /// Last star and path given to ShowStarInfo, recorded even when it returns early.
    /// </summary>
    private static SpaceDataManager.Star showingStar = SpaceDataManager.Star.Null;
    private static string showingPath = string.Empty;

    public static void ShowStarInfo(SpaceDataManager.Star star, string parentPath)
    {
        showingStar = star;
        showingPath = parentPath;
        // Destroying before the checks means a null star or an empty path just closes the current
        // popup.
        UIManager.DestoryUI(infoPanel);

        if (SpaceDataManager.Star.IsNull(star))
            return;

        if (string.IsNullOrEmpty(parentPath))
            return;

        string viewPath;
        int nStarNameID = DataManager.GetTable<TableSpace>().GetCell<int>(star.id, "name");
        string type = DataManager.GetTable<TableSpace>().GetCell<string>(star.id, "type");
        string nameColumn = "MineName";
        string icon = string.Empty;
        // The table type picks both the name column and the icon; any type other than cash or mine
        // uses the DarkName column.
        if (type == "cash")
        {
            nameColumn = "CashName";
            icon = "qikuang";
        }
        else if (type == "mine")
        {
            nameColumn = "MineName";
            icon = "shuijing1";
        }
        else
        {
            nameColumn = "DarkName";
            icon = "anwuzhi";
        }

        // The shown rate is productivity times 36, e.g. 5 gives 180; the expected and plunder
        // figures below build on this scaled value, not the raw field.
        int productivity = star.productivity * 36;

        string starName = DataManager.GetTable<TableSpaceStarName>().GetCell<string>(nStarNameID, nameColumn);
        // An ownerID of zero or below counts as unowned.
        if (star.ownerID <= 0)
        {
            viewPath = "UI/Space/StarFree";
            infoPanel = UIManager.GetOrCreateUI(parentPath, STAR_INFO_NAME, viewPath);
            {
                UILabel name = infoPanel.Find("Name").gameObject.GetComponent<UILabel>();
                name.text = starName + "(未被占领)";

                UISprite resIcon = infoPanel.Find("ResIcon").gameObject.GetComponent<UISprite>();
                resIcon.spriteName = icon;

                UILabel sLabel = infoPanel.Find("Productivity").gameObject.GetComponent<UILabel>();
                sLabel.text = string.Format("生产率:{0}/小时", productivity); // 生产率
            }

            Transform attack = infoPanel.Find("Attack");
            // The sender lets the button raise clicks; the handler is keyed by the button's full
            // path and receives star.id as its parameter.
            UIEventSender sender = attack.gameObject.AddComponent<UIEventSender>();
            UIEventManager.RegisterClickEvent(attack.GetFullPath(), OnClickAttack, star.id, -1);
        }
        else if (SpaceSystem.IsMyID(star.ownerID))
        {
            viewPath = "UI/Space/StarMine";
            infoPanel = UIManager.GetOrCreateUI(parentPath, STAR_INFO_NAME, viewPath);
            {
                UILabel name = infoPanel.Find("Name").gameObject.GetComponent<UILabel>();
                name.text = star.ownerName;

                UISprite resIcon = infoPanel.Find("ResIcon").gameObject.GetComponent<UISprite>();
                resIcon.spriteName = icon;

                UILabel sLabel = infoPanel.Find("Productivity").gameObject.GetComponent<UILabel>();
                sLabel.text = string.Format("生产率:{0}/小时", productivity); // 生产率

                UILabel eLabel = infoPanel.Find("Expect").gameObject.GetComponent<UILabel>();
                // Six times the shown rate, e.g. 180 gives 1080.
                eLabel.text = string.Format("6小时预计产量:" + productivity * 6);
            }

            Transform giveup = infoPanel.Find("GiveUp");
            UIEventSender sender = giveup.gameObject.AddComponent<UIEventSender>();
            UIEventManager.RegisterClickEvent(giveup.GetFullPath(), OnClickGiveUp, star.id, -1);

            giveup = infoPanel.Find("Collect");
            UILabel label = infoPanel.Find("Collecting").gameObject.GetComponent<UILabel>();
            // Collect shows only after at least 3600 seconds of server time since lastCollectTime;
            // at 3000 seconds it stays hidden and no collect handler is registered.
            if (TimeManager.GetServerTime() - star.lastCollectTime < 60 * 60)
            {
                giveup.gameObject.SetActive(false);
                label.text = "正在生产资源";
            }
            else
            {
                giveup.gameObject.SetActive(true);
                label.text = "资源可以收集";
                sender = giveup.gameObject.AddComponent<UIEventSender>();
                UIEventManager.RegisterClickEvent(giveup.GetFullPath(), OnClickCollect, star.id, -1);
            }
        }
        else
        {
            viewPath = "UI/Space/StarOther";
            infoPanel = UIManager.GetOrCreateUI(parentPath, STAR_INFO_NAME, viewPath);
            {
                UILabel name = infoPanel.Find("Name").gameObject.GetComponent<UILabel>();
                name.text = star.ownerName;

                UISprite resIcon = infoPanel.Find("ResIcon").gameObject.GetComponent<UISprite>();
                resIcon.spriteName = icon;

                UILabel sLabel = infoPanel.Find("Productivity").gameObject.GetComponent<UILabel>();
                sLabel.text = string.Format("生产率:{0}/小时", productivity); // 生产率

                UILabel cLabel = infoPanel.Find("CanRob").gameObject.GetComponent<UILabel>();
                // A rate of 180 over 1800 seconds gives 180*1800/3600 = 90, truncated by integer
                // division; a negative result, from a lastCollectTime ahead of server time, is
                // clamped to 0.
                int sec = TimeManager.GetServerTime() - star.lastCollectTime;
                int robCount = productivity * sec  / 3600;
                if (robCount < 0)
                    robCount = 0;
                cLabel.text = string.Format("可掠夺资源:{0}", robCount);
            }

            Transform attack = infoPanel.Find("Attack");
            UIEventSender sender = attack.gameObject.AddComponent<UIEventSender>();
            UIEventManager.RegisterClickEvent(attack.GetFullPath(), OnClickAttack, star.id, -1);
        }

        Transform close = infoPanel.Find("Close");
        UIEventSender sender2 = close.gameObject.AddComponent<UIEventSender>();
        UIEventManager.RegisterClickEvent(close.GetFullPath(), OnClickClose, null, -1);
    }

    private static void OnClickClose(object param)
    {
        UIManager.DestoryUI(infoPanel);
    }

    private static void OnClickAttack(object param)
    {
        int id = (int)param;
        UtilLog.LogDebug("space click attack:" + id);
        // CanAttack(true) shows its own tip on failure; after that, TryReqKuanzhanFight still
        // drops the request while canReqFight is false.
        if (!SpaceSystem.CanAttack(true))
        {
			return;
        }
        UtilLog.LogDebug("space can attack");
        SpaceSystem.TryReqKuanzhanFight(id);
    }

    private static void OnClickGiveUp(object param)
    {
        int id = (int)param;
        UtilLog.LogDebug("space click giveup:" + id);
        SpaceRpc.C2SGiveUpStar(id);
    }

    private static void OnClickCollect(object param)
    {
        // The handler may fire after the popup is gone, so it stops when no panel is recorded.
        if (infoPanel == null)
        {
			return;
        }
        int id = (int)param;
        UtilLog.LogDebug("space collect:" + id);

        // Looks the star up again by id, so the type check uses current data.
        SpaceDataManager.Star star = SpaceDataManager.GetInstance().GetStar(id);
		if(SpaceDataManager.Star.IsNull(star))
		{
			return;
		}
        // The resource that matches the star type is compared with its total capacity; at or above
        // capacity only a tip is shown and nothing is sent.
        string type = DataManager.GetTable<TableSpace>().GetCell<string>(star.id, "type");
        bool bLimit = false;
        if (type == "cash")
        {
            bLimit = (Sword.Singleton<UserData>.Instance.GetGas() >= CityBuildingCtrl.GetGasTotalCapacity());
        }
        else if (type == "mine")
        {
            bLimit = (Sword.Singleton<UserData>.Instance.GetMineral() >= CityBuildingCtrl.GetMineralTotalCapacity());
        }
        else
        {
            bLimit = (Sword.Singleton<UserData>.Instance.GetDarkMatter() >= CityBuildingCtrl.GetDarkMatterTotalCapacity());
        }

        if (bLimit)
        {
            TinyTip.ShowTips("资源仓库已满");
            return;
        }

        SpaceRpc.C2SCollect(id);
        // Hiding Collect stops repeat presses; it comes back only when the popup is rebuilt and
        // the hour check passes.
        Transform btn = infoPanel.Find("Collect");
        btn.gameObject.SetActive(false);
    }

    public static void Clear()
    {
        Close();
    }

    public static void Close()
    {
        UIManager.DestoryUI(infoPanel);
    }

    public static void OnUpdateStar()
    {
        // Rebuilds only while a popup exists and a star was recorded, using the refreshed star
        // under the same parent path.
        if(infoPanel != null && !SpaceDataManager.Star.IsNull(showingStar))
        {
            SpaceDataManager.Star star = SpaceDataManager.GetInstance().GetStar(showingStar.id);
            ShowStarInfo(star, showingPath);
        }
    }
}
