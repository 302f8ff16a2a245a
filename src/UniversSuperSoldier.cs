/*
 * Runs an activity panel that shows special soldiers, each with its fragment cards and stats, and
 * lets the player research (spend gold) or train one. Open builds or reuses the panel, then
 * AnalyzeUniversData parses the activity bean through AnalyzeData into static tables and fills the
 * soldier list. Clicking a list item calls ShowSoldier, which swaps the 3D model, fills the cards
 * and stat labels, and calls RefreshCost. All state is static, so each method depends on Open
 * having set myui and AnalyzeData having filled spSoldierInfo and cost. Research and train clicks
 * are checked locally, confirmed by dialog, then sent as TCP RPC calls.
 */
using UnityEngine;
using Sword;
using System;
using System.Collections.Generic;

public class UniversSuperSoldier : MonoBehaviour
{
    /// <summary>
    /// Key passed to LoginActivity.GetBeanByKey in Open to fetch this activity's bean.
    /// </summary>
    public const string ID = "7";

    /// <summary>
    /// Set in Awake when Open adds the component and cleared in Close; AnalyzeUniversData only
    /// updates the UI while it is non-null.
    /// </summary>
    public static UniversSuperSoldier Instance = null;
    public static Transform myui = null;
    /// <summary>
    /// Keyed by soldier index from 0; each value is a two-item list: the server's soldier entry
    /// (type id at [0], a number shown as "Num" at [1]) and that soldier's list of nine fragment
    /// entries, each [card id, count].
    /// </summary>
    static Dictionary<int, object> spSoldierInfo = new Dictionary<int, object>();
    /// <summary>
    /// Server cost table; RefreshCost and ResSpSoldier read its "gold" entry as the price of one
    /// research.
    /// </summary>
    static Dictionary<string, object> cost = new Dictionary<string, object>();

    /// <summary>
    /// Index of the soldier currently shown; ShowSoldier sets it and the train button reads it.
    /// </summary>
    static int selectedPage = 0;

    /// <summary>
    /// 3D model in the preview slot, named after the soldier type id so ShowSoldier can tell
    /// whether it must be replaced.
    /// </summary>
    static GameObject model = null;

    void Awake()
    {
        Instance = this;
    }

    #region init function
    public static Transform Open()
    {
        // Resetting the page here makes every fresh open start on the first soldier.
        selectedPage = 0;

        // After Close destroys the panel, Unity's overloaded null check treats the destroyed
        // Transform as null, so the panel is rebuilt here.
        if (myui == null)
        {
            myui = UIManager.GetOrCreateUI("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "UniversSuperSoldier", "UI/Panels/UniversSuperSoldier");
        }

        if (myui.GetComponent<UniversSuperSoldier>() == null)
        {
            // Adding the component runs Awake, which sets Instance; without it AnalyzeUniversData
            // would parse data but leave the UI empty.
            myui.gameObject.AddComponent<UniversSuperSoldier>();
        }

        myui.gameObject.SetActive(true);

        Transform closeBtn = myui.FindChild("CloseBt");
        UIEventManager.RegisterClickEvent(closeBtn.GetFullPath(), OnClickClose);

        // Must run after the component exists, because the UI half of AnalyzeUniversData is
        // skipped while Instance is null.
        AnalyzeUniversData(LoginActivity.GetBeanByKey(ID));

        ViewMgr.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
        return myui;
    }

    public static void AnalyzeUniversData(LoginActivityBean bean)
    {
        // Data is parsed even when the panel is not open, so the static tables are ready for the
        // next Open.
        AnalyzeData(bean.data);

        if (Instance != null)
        {
            Transform timeLbl = myui.FindChild("Duration");
            // Bean times are seconds since 1970; the epoch is taken as UTC, moved to local time,
            // then offset, so the label shows local month and day.
            DateTime start = new DateTime(1970, 1, 1, 0, 0, 0, 0).ToLocalTime().AddSeconds(bean.start_time);
            DateTime end = new DateTime(1970, 1, 1, 0, 0, 0, 0).ToLocalTime().AddSeconds(bean.end_time);
            timeLbl.GetComponent<UILabel>().text = string.Format("活动时间：{0}月{1}日~{2}月{3}日", start.Month, start.Day, end.Month, end.Day);

            Transform ssrParent = myui.FindChild("SuperSoldierList");
            Transform orginalItem = ssrParent.FindChild("SpSoldier");

            // List items are named spSoldierItem_0, spSoldierItem_1, …; an existing one is reused
            // and a missing one is cloned from the SpSoldier template, so repeated calls don't
            // duplicate entries.
            for (int i = 0; i < spSoldierInfo.Count; ++i)
            {
                string name = "spSoldierItem_" + i;
                Transform oldSSR = ssrParent.FindChild(name);
                GameObject obj = null;
                if (oldSSR != null)
                {
                    obj = oldSSR.gameObject;
                }
                else
                {
                    obj = AssetManager.Clone(orginalItem.gameObject);
                    obj.name = name;
                    obj.transform.parent = ssrParent;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = Vector3.zero;
                }

                obj.SetActive(true);
                List<object> spInfo = (List<object>)spSoldierInfo[i];
                List<object> spInfo1 = (List<object>)spInfo[0];
                // Appending "_01" forms the key of the soldier's first-level entry in
                // ArmyNatureData; the same scheme is used in ShowSoldier and the train handler.
                string spId = spInfo1[0].ToString() + "_01";
                obj.transform.FindChild("name").GetComponent<UILabel>().text = ArmyNatureData.GetValueByKey(spId, "name").ToString();

                // The loop index is passed as the click argument, so ShowSoldier receives the
                // soldier's key in spSoldierInfo.
                UIEventManager.RegisterClickEvent(obj.transform.GetFullPath(), ShowSoldier, i);
            }

            UIGrid grid = ssrParent.GetComponent<UIGrid>();
            // Sorting by name and forcing a reposition makes the grid lay out items added in this
            // pass.
            grid.sorted = true;
            grid.repositionNow = true;

            // Redraws the page that was open instead of jumping back to the first soldier; right
            // after Open this is 0.
            ShowSoldier(selectedPage);
        }
    }

    public static void AnalyzeData(Dictionary<string, object> data)
    {
        cost = (Dictionary<string, object>)data["cost"];
        // Fragments arrive as one flat list; soldier i takes entries i*9 through i*9+8, e.g.
        // soldier 1 gets fragments 9 to 17, so the list needs at least nine entries per soldier.
        List<object> fragments = (List<object>)data["fragment"];
        List<object> soldiers = (List<object>)data["soldier"];

        for (int i = 0; i < soldiers.Count; ++i)
        {
            List<object> spInfo = new List<object>();
            List<object> fragmentInfo = new List<object>();
            for (int j = i * 9; j < (i + 1) * 9; ++j)
            {
                fragmentInfo.Add(fragments[j]);
            }

            spInfo.Add(soldiers[i]);
            spInfo.Add(fragmentInfo);
            spSoldierInfo[i] = spInfo;
        }
    }

    public static void ShowSoldier(object args)
    {
        // args is the boxed index registered as the click argument in AnalyzeUniversData, or
        // selectedPage when called directly.
        int index = Convert.ToInt32(args);
        List<object> spInfo = (List<object>)spSoldierInfo[index];
        List<object> spInfo1 = (List<object>)spInfo[0];
        List<object> fragmentInfo = (List<object>)spInfo[1];

        Transform modelParent = myui.FindChild("ModelPovit");
        // The model is rebuilt only when none exists or its name differs from the requested type
        // id; showing the same soldier again keeps the current instance.
        if (model == null)
        {
            // 创建模型
            model = AssetManager.Clone(AssetManager.GetAsset("Role/" + spInfo1[0].ToString(), true));
            model.transform.parent = modelParent;
            model.transform.localPosition = Vector3.zero;
            model.transform.localScale = new Vector3(30.0f, 30.0f, 30.0f);

            model.name = spInfo1[0].ToString();
        }
        else if (model.name != spInfo1[0].ToString())
        {
            // 删掉之前的模型创建当前模型
            Destroy(model);
            model = AssetManager.Clone(AssetManager.GetAsset("Role/" + spInfo1[0].ToString(), true));
            model.transform.parent = modelParent;
            model.transform.localPosition = Vector3.zero;
            model.transform.localScale = new Vector3(30.0f, 30.0f, 30.0f);

            model.name = spInfo1[0].ToString();
        }

        // Either child may be absent; when present, the "small" variant is shown and the "big" one
        // hidden.
        Transform big = model.transform.FindChild("big");
        Transform small = model.transform.FindChild("small");
        if (big != null)
        {
            big.gameObject.SetActive(false);
        }
        if (small != null)
        {
            small.gameObject.SetActive(true);
        }

        model.transform.eulerAngles = new Vector3(-15, 0.0f, 0.0f);

        // Sets the layer on the model and all its children so the whole model renders on that
        // layer.
        UtilUnity.SetLayerRecursive(model.transform, 9);

        Transform fragmentParent = myui.FindChild("Cards");
        // Expects one Card_i child under Cards for each fragment entry, i.e. Card_0 to Card_8 for
        // nine fragments.
        for (int i = 0; i < fragmentInfo.Count; ++i)
        {
            Transform cardTrans = fragmentParent.FindChild("Card_" + i);
            List<object> card = (List<object>)fragmentInfo[i];

            string cardId = card[0].ToString();
            int num = Convert.ToInt32(card[1]);
            string cardName = UniversSuperSoldierData.GetValueByKey(cardId, "name").ToString();

            cardTrans.FindChild("name").GetComponent<UILabel>().text = cardName;
            cardTrans.FindChild("num").GetComponent<UILabel>().text = num.ToString();

            UISprite cardIcon = cardTrans.GetComponent<UISprite>();
            cardIcon.spriteName = UniversSuperSoldierData.GetValueByKey(cardId, "icon").ToString();
        }

        Transform contents = myui.FindChild("Contents");
        string spId1 = spInfo1[0].ToString() + "_01";
        string spId2 = spInfo1[0].ToString() + "_02";
        int attraction = Convert.ToInt32(spInfo1[1]);
        Transform basicTrans = contents.FindChild("Basic");
        basicTrans.FindChild("Num").GetComponent<UILabel>().text = attraction.ToString();
        basicTrans.FindChild("AttackSpeed").GetComponent<UILabel>().text = ArmyNatureData.GetValueByKey(spId1, "attackInterval").ToString();
        basicTrans.FindChild("Defend").GetComponent<UILabel>().text = ArmyNatureData.GetValueByKey(spId1, "defense").ToString();
        basicTrans.FindChild("MvSpeed").GetComponent<UILabel>().text = ArmyNatureData.GetValueByKey(spId1, "speed").ToString();
        basicTrans.FindChild("Population").GetComponent<UILabel>().text = ArmyNatureData.GetValueByKey(spId1, "population").ToString();
        basicTrans.FindChild("Range").GetComponent<UILabel>().text = ArmyNatureData.GetValueByKey(spId1, "range").ToString();

        contents.FindChild("SoldierInfo").GetComponent<UILabel>().text = ArmyNatureData.GetValueByKey(spId1, "Des").ToString();

        UISlider life = contents.FindChild("LifePb").GetComponent<UISlider>();
        // Bars show the first-level value as a fraction of the max-level value, computed by the
        // private helpers below.
        life.value = GetLifeProgressVal(spId1);
        int hp1 = Convert.ToInt32(ArmyNatureData.GetValueByKey(spId1, "hp"));
        int hp2 = Convert.ToInt32(ArmyNatureData.GetValueByKey(spId2, "hp"));
        UILabel hp = contents.FindChild("Hp").GetComponent<UILabel>();
        hp.text = hp1.ToString();
        UILabel hpPlus = contents.FindChild("HpPlus").GetComponent<UILabel>();
        hpPlus.text = string.Empty;

        UISlider attack = contents.FindChild("AttackPb").GetComponent<UISlider>();
        attack.value = GetGroundAttackProgressVal(spId1);
        int atkNum1 = Convert.ToInt32(ArmyNatureData.GetValueByKey(spId1, "ground_damage"));
        int atkNum2 = Convert.ToInt32(ArmyNatureData.GetValueByKey(spId2, "ground_damage"));
        UILabel atk = contents.FindChild("Attack").GetComponent<UILabel>();
        atk.text = atkNum1.ToString();
        UILabel atkPlus = contents.FindChild("AttackPlus").GetComponent<UILabel>();
        atkPlus.text = string.Empty;

        UISlider attack1 = contents.FindChild("AttackPb1").GetComponent<UISlider>();
        attack1.value = GetAirAttackProgressVal(spId1);
        int atkNum3 = Convert.ToInt32(ArmyNatureData.GetValueByKey(spId1, "air_damage"));
        int atkNum4 = Convert.ToInt32(ArmyNatureData.GetValueByKey(spId2, "air_damage"));
        UILabel atk1 = contents.FindChild("Attack1").GetComponent<UILabel>();
        atk1.text = atkNum3.ToString();
        UILabel atkPlus1 = contents.FindChild("Attack1Plus").GetComponent<UILabel>();
        atkPlus1.text = string.Empty;

        // Uses the index argument, so it can run before selectedPage is updated on the next line.
        RefreshCost(index);

        selectedPage = index;
    }

    public static void RefreshCost(int index)
    {
        Transform resOne = myui.FindChild("ResearchOne");
        Transform resTen = myui.FindChild("ResearchTen");
        Transform trainBtn = myui.FindChild("TrainBtn");

        // One research costs cost["gold"] and ten cost ten times that, e.g. 50 gold shows 50 and
        // 500.
        int goldCost = Convert.ToInt32(cost["gold"]);
        resOne.FindChild("cost").GetComponent<UILabel>().text = goldCost.ToString();
        resTen.FindChild("cost").GetComponent<UILabel>().text = (10 * goldCost).ToString();

        UIEventManager.RegisterClickEvent(resOne.GetFullPath(), OnClickResOne);
        UIEventManager.RegisterClickEvent(resTen.GetFullPath(), OnClickResTen);
        UIEventManager.RegisterClickEvent(trainBtn.GetFullPath(), OnClickTrainSpSoldier);
        // The train button sprite reflects CanTrain, but the click is still registered either way;
        // the click handler repeats the checks itself.
        trainBtn.GetComponent<UISprite>().spriteName = CanTrain(index) ? "button_01" : "button_04";
    }

    /// <summary>
    /// Returns true only when every fragment count for the soldier is above zero; an empty fragment
    /// list yields true.
    /// </summary>
    public static bool CanTrain(int index)
    {
        List<object> spInfo = (List<object>)spSoldierInfo[index];
        List<object> cardInfos = (List<object>)spInfo[1];
        bool isEnough = true;
        for (int i = 0; i < cardInfos.Count; ++i)
        {
            List<object> cardInfo = (List<object>)cardInfos[i];
            int num = Convert.ToInt32(cardInfo[1]);
            if (num <= 0)
            {
                isEnough = false;
            }
        }

        return isEnough;
    }

    public static void Close()
    {
        // Clearing Instance first stops later AnalyzeUniversData calls from touching the destroyed
        // panel.
        Instance = null;
        myui.gameObject.DestroySelf();
        ViewMgr.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
    }
    #endregion

    #region private funciton
    private static float GetAirAttackProgressVal(string soldierId)
    {
        // Swaps the last two characters of the id for the soldier's "maxlevel" value to find its
        // max-level entry, e.g. "abc_01" with maxlevel "10" becomes "abc_10".
        string maxSoldierId = soldierId.Substring(0, soldierId.Length - 2) + ArmyNatureData.GetValueByKey(soldierId, "maxlevel").ToString();
        float val = Convert.ToSingle(ArmyNatureData.GetValueByKey(soldierId, "air_damage")) / Convert.ToSingle(ArmyNatureData.GetValueByKey(maxSoldierId, "air_damage"));
        // A negative ratio, or NaN from 0/0, fails this test and gives an empty bar.
        if (val > 0f)
            return val;
        return 0f;
    }

    private static float GetGroundAttackProgressVal(string soldierId)
    {
        // Same max-level lookup and ratio as the air version, using "ground_damage".
        string maxSoldierId = soldierId.Substring(0, soldierId.Length - 2) + ArmyNatureData.GetValueByKey(soldierId, "maxlevel").ToString();
        float val = Convert.ToSingle(ArmyNatureData.GetValueByKey(soldierId, "ground_damage")) / Convert.ToSingle(ArmyNatureData.GetValueByKey(maxSoldierId, "ground_damage"));
        if (val > 0f)
            return val;
        return 0f;
    }

    private static float GetLifeProgressVal(string soldierId)
    {
        // Same max-level lookup and ratio, using "hp".
        string maxSoldierId = soldierId.Substring(0, soldierId.Length - 2) + ArmyNatureData.GetValueByKey(soldierId, "maxlevel").ToString();
        float val = Convert.ToSingle(ArmyNatureData.GetValueByKey(soldierId, "hp")) / Convert.ToSingle(ArmyNatureData.GetValueByKey(maxSoldierId, "hp"));
        if (val > 0f)
            return val;
        return 0f;
    }

    #endregion

    #region button events
    private static void OnClickResOne(object args)
    {
        ResSpSoldier(1);
    }

    private static void OnClickResTen(object args)
    {
        ResSpSoldier(10);
    }

    /// <summary>
    /// Dialog callback: args is the count passed to ShowDialog in ResSpSoldier, boxed as object.
    /// </summary>
    private static void ShowSureRes(bool isSure, object args)
    {
        if (isSure)
        {
            int count = Convert.ToInt32(args);
            SendResearchCmd(count);
        }
    }

    private static void ResSpSoldier(int num)
    {
        // If cost has no "gold" entry the gold check is skipped and the confirm dialog opens
        // directly.
        if (cost.ContainsKey("gold"))
        {
            int singleCost = Convert.ToInt32(cost["gold"]);
            int totalCost = singleCost * num;

            // Compares against the role's gold from RoleModel; when short, the dialog offers the
            // cash shop through GoToCashShop.
            if (RoleModel.Instance.RoleInfo.Gold < totalCost)
            {
                AlertDialog.ShowDialog(GoToCashShop, null, "军费不足!", string.Empty, new string[] { "去充值", "取消" }, AlertDialog.Style.Welcome);
                return;
            }
        }

        AlertDialog.ShowDialog(ShowSureRes, num, string.Format("研发{0}次吗?", num), string.Empty, new string[] { "确定", "取消" }, AlertDialog.Style.Welcome);
    }

    private static void OnClickTrainSpSoldier(object args)
    {
        // Acts on selectedPage, the soldier last shown by ShowSoldier.
        List<object> spInfo = (List<object>)spSoldierInfo[selectedPage];
        List<object> spInfo1 = (List<object>)spInfo[0];
        List<object> cardInfos = (List<object>)spInfo[1];

        string spId = spInfo1[0].ToString() + "_01";

        int needPopulation = Convert.ToInt32(ArmyNatureData.GetValueByKey(spId, "population"));
        // Free room is max minus current population, e.g. max 100 and current 95 leave 5, so a
        // soldier needing 10 is refused.
        int remainPopulation = UserData.Instance.GetMaxPopulation() - UserData.Instance.GetCurPopulation();

        bool isEnough = true;
        for (int i = 0; i < cardInfos.Count; ++i)
        {
            List<object> cardInfo = (List<object>)cardInfos[i];
            int num = Convert.ToInt32(cardInfo[1]);
            if (num <= 0)
            {
                isEnough = false;
            }
        }

        // The population check comes before fragments, so only the population tip shows when both
        // are short.
        if (remainPopulation < needPopulation)
        {
            TinyTip.ShowTips("您的人口不足");
        }
        else if (!isEnough)
        {
            TinyTip.ShowTips("您的碎片不足");
        }
        else
        {
            // 发起训练超兵命令
            SendTrainSpSoldier(spInfo1[0].ToString());
        }
    }

    private static void OnClickClose(object args)
    {
        Close();
    }

    private static void GoToCashShop(bool isSure, object args)
    {
        if (!isSure)
        {
            return;
        }

        // The panel is closed before the VIP view opens, so only the VIP view is shown.
        Close();

        AudioManager.PlaySecondLevelBtnAudio();
        ViewMgr.Instance.Open(ViewMgr.Old.VipCtrl);
    }
    #endregion

    #region net
    private static void SendResearchCmd(int count)
    {
        UtilLog.LogDebug("Univers Super Soldier Research + " + count);
        // The request carries only the count; a one-element list is the argument payload for
        // TcpRpc.Call.
        TcpRpc.Call((int)CmdId.UniverseSuperSolderResearch, new List<object>() { count });
    }

    private static void SendTrainSpSoldier(string spType)
    {
        UtilLog.LogDebug("Univers Super Soldier Train " + spType);
        // The request carries the soldier type id without the level suffix.
        TcpRpc.Call((int)CmdId.UnicerseSuperSolderTrain, new List<object>() { spType });
    }
    #endregion
}
