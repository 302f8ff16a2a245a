/*
 * Backs a four-tab leaderboard panel (fight power, exploit, arena, assembly) whose state is all
 * static, so data parsed while the panel is hidden stays cached. Server responses enter through
 * the Get*Data methods, which fill one list per board from the "desc", "my_rank" and "rank_info"
 * fields of the response and redraw only when the panel is visible on that tab. Open builds one
 * shared pool of row items the first time, then redraws whichever tab is current. Tab clicks go
 * through ChangeRankList, which swaps the button backgrounds, records the new tab and redraws. The
 * instance set in Awake supplies the scene references every static method draws into.
 */
using System;
using System.Collections.Generic;
using Sword;
using UnityEngine;

public class FamouseMan : MonoBehaviour
{
    /// <summary>
    /// One exploit leaderboard row, built from a list laid out as [uid, value, nickname]; the
    /// static fields hold the local player's rank and value, are shared by every row and are
    /// written by GetExploitData.
    /// </summary>
    private class ExploitRank
    {
        /// <summary>
        /// A value of zero or below makes UpdateExploit show the unranked text instead of a number.
        /// </summary>
        public static int myRank = 0;
        public static int myExploit = 0;

        public string nickName;
        public int exploit;
        public int uid;

        /// <summary>
        /// data must be a List&lt;object&gt; with at least three entries in the order uid, value,
        /// nickname; any other shape makes the cast or the indexing throw.
        /// </summary>
        public ExploitRank(object data)
        {
            var temp = (List<object>)data;
            uid = UtilMath.GetJsonInt(temp[0]);
            exploit = UtilMath.GetJsonInt(temp[1]);
            nickName = UtilMath.GetJsonString(temp[2]);
        }
    }

    /// <summary>
    /// Same row layout as ExploitRank, but the static myFgihtNum is computed on the client by
    /// GetUserFightScore rather than read from the response.
    /// </summary>
    private class FightGod
    {
        public static int myRank = 0;
        public static int myFgihtNum = 0;
        public string nickName;
        public int fightNum;
        public int uid;

        public FightGod(object data)
        {
            var temp = (List<object>)data;
            uid = UtilMath.GetJsonInt(temp[0]);
            fightNum = UtilMath.GetJsonInt(temp[1]);
            nickName = UtilMath.GetJsonString(temp[2]);
        }
    }

    /// <summary>
    /// Arena rows carry only [uid, nickname], so UpdateArena passes an empty value column for them.
    /// </summary>
    private class ArenaRank
    {
        public static int myRank = 0;

        public string nickName;

        public int uid;

        public ArenaRank(object data)
        {
            var temp = (List<object>)data;
            uid = UtilMath.GetJsonInt(temp[0]);
            nickName = UtilMath.GetJsonString(temp[1]);
        }
    }


    /// <summary>
    /// Row layout [uid, value, nickname]; myNum holds each row's own value, not the local player's.
    /// </summary>
    private class AssemblyRank
    {
        public static int myRank = 0;

        public string nickName;

        public int uid;

        public int myNum;

        public AssemblyRank(object data)
        {
            var temp = (List<object>)data;
            uid = UtilMath.GetJsonInt(temp[0]);
            myNum = UtilMath.GetJsonInt(temp[1]);
            nickName = UtilMath.GetJsonString(temp[2]);
        }
    }

    public Transform fightGodBtn;

    public Transform exploitBtn;

    public Transform arenaBtn;

    public Transform assemblyBtn;

    public Transform scrollParentTr;

    public UIDraggableCamera leftScrollCamera;

    public UIDraggableCamera rightScrollCamera;

    public UILabel myRank;

    public UILabel myData;

    public UILabel markContext;

    /// <summary>
    /// Assigned in Awake; the Update methods, Open and the tab handlers read the panel's scene
    /// references through it.
    /// </summary>
    static FamouseMan instance;
    /// <summary>
    /// Pool of row transforms that every tab reuses. InitRankItems fills it once, and OnDestroy
    /// empties it so that a new instance builds its own rows.
    /// </summary>
    static List<Transform> listItems = new List<Transform>();
    /// <summary>
    /// Parsed rows for each board, replaced as a whole on every response; list order decides the
    /// rank number shown.
    /// </summary>
    static List<ExploitRank> exploitData = new List<ExploitRank>();
    static List<FightGod> fightGodData = new List<FightGod>();
    static List<ArenaRank> arenaData = new List<ArenaRank>();
    static List<AssemblyRank> assemblyData = new List<AssemblyRank>();
    public static string exploitDataIndex = "8";

    public static string fightGodDataIndex = "20";

    public static string arenaDataIndex = "22";

    public static string assemblyDataIndex = "23";

    static string exploitDescText = string.Empty;

    static string fightGodDescText = string.Empty;

    static string arenaDescText = string.Empty;

    static string assemblyDescText = string.Empty;

    /// <summary>
    /// InitRankItems loops with &lt;=, so a value of 10 creates 11 rows (indices 0 to 10), and each
    /// board shows at most 11 entries.
    /// </summary>
    static int MaxRankNum = 10;

    public enum TabPos
    {
        FightGadBtn,

        ExploitBtn,

        ArenaBtn,

        AssemblyBtn,

        None,
    }

    /// <summary>
    /// Starts at None, which no case in OpenRankList handles, so nothing is drawn until a tab is
    /// chosen. ChangeRankList compares against it to ignore clicks on the tab already shown.
    /// </summary>
    static TabPos curPos = TabPos.None;

    /// <summary>
    /// Tab whose Bg_Choosed child is visible; null before the first tab choice.
    /// </summary>
    static Transform curActivedTabTr = null;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Both scroll viewports take the UI root camera, found by its hierarchy path, as their
        // source camera.
        var camera = ((Transform)UIManager.GetUITransform("/ALL_UI/UIRoot/Camera")).GetComponent<Camera>();
        rightScrollCamera.GetComponent<UIViewport>().sourceCamera = camera;
        leftScrollCamera.GetComponent<UIViewport>().sourceCamera = camera;

        // Handlers are keyed by each button's full hierarchy path, and each one routes to
        // ChangeRankList with its own TabPos.
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(fightGodBtn), OpenFightGod, null);
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(exploitBtn), OpenExploitRank, null);
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(arenaBtn), OpenArenaRank, null);
        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(assemblyBtn), OpenAssemblyRank, null);
    }

    void OnDestroy()
    {
        listItems.Clear();
    }

    /// <summary>
    /// 打开当前界面
    /// </summary>
    public static void Open()
    {
        if (instance)
        {
            instance.gameObject.SetActive(true);
        }

        // Rows must exist before OpenRankList runs, because the Update methods only fill and
        // toggle rows already in listItems.
        InitRankItems();

        OpenRankList();
    }

    /// <summary>
    /// 激活隐藏当前界面
    /// </summary>
    /// <param name="active"></param>
    public static void ActiveSelf(bool active)
    {
        // On true, Open already activates the panel and redraws it; on false, the panel is only
        // hidden and the cached boards are kept.
        if (active)
        {
            Open();
        }
        if (instance)
        {
            instance.gameObject.SetActive(active);
        }
    }

    static void InitRankItems()
    {
        // Rows are created only once; later opens reuse the existing pool.
        if (listItems.Count > 0)
        {
            return;
        }

        Transform item = null;
        for (int i = 0; i <= MaxRankNum; i++)
        {
            // Rows go under Right/ScrollParent, named Famouse0, Famouse1 and so on, and step 45
            // units downward, so row 3 sits at y = -135.
            item = UIManager.InstantiateToParent("UI/Rank/FamouseItem", UtilUnity.GetFullPath(instance.transform.Find("Right/ScrollParent")), string.Format("Famouse{0}", i));
            item.localPosition = new Vector3(0, -45 * i);
            listItems.Add(item);
        }
    }

    static void OpenRankList()
    {
        switch (curPos)
        {
            case TabPos.FightGadBtn:
                UpdateFightGod();
                break;

            case TabPos.ExploitBtn:
                UpdateExploit();
                break;

            case TabPos.ArenaBtn:
                UpdateArena();
                break;

            case TabPos.AssemblyBtn:
                UpdateAssembly();
                break;
        }
    }

    static void UpdateFightGod()
    {
        Transform item = null;
        FightGod data = null;
        // Every pooled row is visited: rows with data are filled and shown, the rest hidden. With
        // 4 entries and 11 rows, ranks "1" to "4" show and 7 rows hide.
        for (int i = 0; i < listItems.Count; i++)
        {
            item = listItems[i];
            if (i < fightGodData.Count)
            {
                data = fightGodData[i];
                item.GetComponent<FamouseItem>().UpdateUI(instance.rightScrollCamera, (i + 1).ToString(), data.nickName, data.fightNum.ToString());
                item.gameObject.SetActive(true);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }

        RefreshTitle("       名次            昵称              当前战力");

        instance.markContext.text = fightGodDescText;

        // Each Update method resets the left scroll camera to the same fixed position when its tab
        // is drawn.
        instance.leftScrollCamera.transform.localPosition = new Vector3(3000, 0, 0);

        // A rank of zero or below shows the unranked text; otherwise the rank number from the
        // response is shown.
        instance.myRank.text = FightGod.myRank > 0 ? string.Format("我的排名：{0}", FightGod.myRank) : "我的排名：未上榜";
        instance.myData.text = string.Format("我的战斗力：{0}", FightGod.myFgihtNum);
    }

    
    static void UpdateExploit()
    {
        Transform item = null;
        ExploitRank data = null;
        for (int i = 0; i < listItems.Count; i++)
        {
            item = listItems[i];
            if (i < exploitData.Count)
            {
                data = exploitData[i];
                item.GetComponent<FamouseItem>().UpdateUI(instance.rightScrollCamera, (i + 1).ToString(), data.nickName, data.exploit.ToString());
                item.gameObject.SetActive(true);
            }
            else
            {
                item.gameObject.SetActive(false);
            }

        }

        RefreshTitle("       名次            昵称                军功值");

        instance.markContext.text = exploitDescText;

        instance.leftScrollCamera.transform.localPosition = new Vector3(3000, 0, 0);

        instance.myRank.text = ExploitRank.myRank > 0 ? string.Format("我的排名：{0}", ExploitRank.myRank) : "我的排名：未上榜";
        instance.myData.text = string.Format("我的军功：{0}", ExploitRank.myExploit);

    }

    static void UpdateArena()
    {
        Transform item = null;
        ArenaRank data = null;
        for (int i = 0; i < listItems.Count; i++)
        {
            item = listItems[i];
            if (i < arenaData.Count)
            {
                data = arenaData[i];
                // The arena board has no value column, so an empty string is passed in its place.
                item.GetComponent<FamouseItem>().UpdateUI(instance.rightScrollCamera, (i + 1).ToString(), data.nickName, string.Empty);
                item.gameObject.SetActive(true);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }

        RefreshTitle("       名次             昵称");

        instance.markContext.text = arenaDescText;

        instance.leftScrollCamera.transform.localPosition = new Vector3(3000, 0, 0);

        instance.myRank.text = ArenaRank.myRank > 0 ? string.Format("我的排名：{0}", ArenaRank.myRank) : "我的排名：未上榜";
        // The arena board has no personal value, so the label is cleared instead of keeping
        // another tab's text.
        instance.myData.text = string.Empty;
    }

    static void UpdateAssembly()
    {
        Transform item = null;
        AssemblyRank data = null;
        for (int i = 0; i < listItems.Count; i++)
        {
            item = listItems[i];
            if (i < assemblyData.Count)
            {
                data = assemblyData[i];
                item.GetComponent<FamouseItem>().UpdateUI(instance.rightScrollCamera, (i + 1).ToString(), data.nickName, data.myNum.ToString());
                item.gameObject.SetActive(true);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }

        RefreshTitle("       名次             昵称               人民币");

        instance.markContext.text = assemblyDescText;

        instance.leftScrollCamera.transform.localPosition = new Vector3(3000, 0, 0);

        instance.myRank.text = AssemblyRank.myRank > 0 ? string.Format("我的排名：{0}", AssemblyRank.myRank) : "我的排名：未上榜";
        // Cleared for the same reason as in UpdateArena: this board shows no personal value.
        instance.myData.text = string.Empty;
    }

    static void RefreshTitle(string text)
    {
        // The title is looked up by path on every call; with no instance the call does nothing.
        if (null != instance)
        {
            instance.transform.Find("Right/Title").GetComponent<UILabel>().text = text;
        }
    }

    /// <summary>
    /// 打开战斗力排名
    /// </summary>
    public static void OpenFightGod(object args)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        if (instance != null)
        {
            ChangeRankList(TabPos.FightGadBtn, instance.fightGodBtn);
        }
    }

    /// <summary>
    /// 打开军功排名
    /// </summary>
    /// <param name="args"></param>
    public static void OpenExploitRank(object args)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        ChangeRankList(TabPos.ExploitBtn, instance.exploitBtn);
    }

    /// <summary>
    /// 打开竞技场
    /// </summary>
    /// <param name="args"></param>
    public static void OpenArenaRank(object args)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        ChangeRankList(TabPos.ArenaBtn, instance.arenaBtn);
    }

    /// <summary>
    /// 人民币排行
    /// </summary>
    /// <param name="args"></param>
    public static void OpenAssemblyRank(object args)
    {
        AudioManager.PlaySecondLevelBtnAudio();
        ChangeRankList(TabPos.AssemblyBtn, instance.assemblyBtn);
    }

    /// <summary>
    /// 切换排行榜
    /// </summary>
    /// <param name="pos">切换排行位置标识</param>
    /// <param name="posTr">切换排行坐标</param>
    static void ChangeRankList(TabPos pos, Transform posTr)
    {
        // Choosing the tab already shown does nothing. Otherwise the old tab is unhighlighted, the
        // new one highlighted, and curPos updated before OpenRankList, because OpenRankList
        // switches on curPos.
        if (curPos == pos) return;

        ActiveTabBtn(curActivedTabTr, false);

        curActivedTabTr = posTr;

        ActiveTabBtn(curActivedTabTr, true);

        curPos = pos;

        OpenRankList();
    }

    static void ActiveTabBtn(Transform tr, bool active)
    {
        // Skips the unhighlight step on the first tab change, when no tab has been chosen yet.
        if (!tr) return;
        tr.Find("Bg_Unchoosed").gameObject.SetActive(!active);
        tr.Find("Bg_Choosed").gameObject.SetActive(active);
    }

    /// <summary>
    /// 解析军工排名数据
    /// </summary>
    /// <param name="reData"></param>
    public static void GetExploitData(LoginActivityBean reData)
    {
        var data = reData.data;
        // The response must hold "desc" as a string, "my_rank" as a number and "rank_info" as a
        // List<object>. A failure before Clear leaves the previous rows cached.
        exploitDescText = (string)data["desc"];
        ExploitRank.myRank = Convert.ToInt32(data["my_rank"]);
        // The exploit value comes from local UserData (Jungong), not from the response, and is 0
        // while no UserData instance exists.
        ExploitRank.myExploit = Sword.Singleton<UserData>.Instance != null ? Sword.Singleton<UserData>.Instance.Jungong : 0;
        var rankList = (List<object>)data["rank_info"];
        exploitData.Clear();
        foreach (var item in rankList)
        {
            exploitData.Add(new ExploitRank(item));
        }

        // Data is always cached, but rows are redrawn only while the panel is visible with this
        // tab selected; otherwise the next Open or tab switch draws it.
        if (instance != null && instance.transform.gameObject.activeInHierarchy && curPos == TabPos.ExploitBtn)
        {
            UpdateExploit();
        }
    }

    /// <summary>
    /// 解析战神排行数据
    /// </summary>
    /// <param name="reData"></param>
    public static void GetFightGodData(LoginActivityBean reData)
    {
        var data = reData.data;
        fightGodDescText = (string)data["desc"];
        FightGod.myRank = Convert.ToInt32(data["my_rank"]);
        // The player's fight number is recalculated on each response from soldier and weapon score
        // tables.
        var myFightNum = GetUserFightScore();
        FightGod.myFgihtNum = myFightNum;
        var rankList = (List<object>)data["rank_info"];
        fightGodData.Clear();
        foreach (var item in rankList)
        {
            fightGodData.Add(new FightGod(item));
        }

        if (instance != null && instance.transform.gameObject.activeInHierarchy && curPos == TabPos.FightGadBtn)
        {
            UpdateFightGod();
        }
    }

    /// <summary>
    /// 获取玩家拥有战力分数
    /// </summary>
    /// <returns></returns>
    static int GetUserFightScore()
    {
        // Total power is the army score plus the score of the armed weapons in all four use types.
        return GetUserArmyScore() + GetUserWeaponScore();
    }

    /// <summary>
    /// 统计武器分数
    /// </summary>
    /// <param name="dic"></param>
    /// <returns></returns>
    static int CountWeaponScore(Dictionary<string, WeaponDataStructure.Weapon> dic)
    {
        int totalScore = 0;
        foreach (var weapon in dic)
        {
            // Each armed weapon's score is read from WeaponScoreData by the key GetWeaponScoreID
            // builds and summed as an int.
            totalScore += Convert.ToInt32(WeaponScoreData.GetValueByKey(GetWeaponScoreID(weapon.Value.id), "score"));
        }

        return totalScore;
    }

    /// <summary>
    /// 获取武器查询战斗分数表主键
    /// </summary>
    /// <param name="id"></param>
    public static string GetWeaponScoreID(string id)
    {
        // An empty or null id gives an empty key instead of a table lookup.
        if (string.IsNullOrEmpty(id))
        {
            return string.Empty;
        }

        int quanlity = DataManager.GetTable<TableWeapon>().GetCell<int>(id, "quanlity");

        // The key keeps the id's suffix from its last underscore on, so id "w_12" with quality 3
        // becomes "3_12". An id with no underscore gives -1 here, and Substring then throws.
        int idx = id.LastIndexOf('_');

        string key = quanlity + id.Substring(idx);

        return key;
    }

    /// <summary>
    /// 计算玩家装备武器战斗分数
    /// </summary>
    /// <returns></returns>
    static int GetUserWeaponScore()
    {
        int fightlvScore = 0;

        // Armed weapons of the AirPlane, Building, Mecha and Soldier use types are each scored and
        // added together.
        fightlvScore += CountWeaponScore(WeaponSystem.GetWeaponUserData().GetArmedWeapons(WeaponDataStructure.UseType.AirPlane));

        fightlvScore += CountWeaponScore(WeaponSystem.GetWeaponUserData().GetArmedWeapons(WeaponDataStructure.UseType.Building));

        fightlvScore += CountWeaponScore(WeaponSystem.GetWeaponUserData().GetArmedWeapons(WeaponDataStructure.UseType.Mecha));

        fightlvScore += CountWeaponScore(WeaponSystem.GetWeaponUserData().GetArmedWeapons(WeaponDataStructure.UseType.Soldier));

        return fightlvScore;
    }

    /// <summary>
    /// 计算玩家士兵战力分数
    /// </summary>
    /// <returns></returns>
    public static int GetUserArmyScore()
    {
        int fightScore = 0;
        var soldierDic = SoldierUtil.GetSoldierTypeAmountMap();
        foreach (var item in soldierDic)
        {
            // A level of zero or below is scored as level 1.
            int level = Singleton<UserData>.Instance.GetSoldierLevel(item.Key) <= 0 ? 1 : Singleton<UserData>.Instance.GetSoldierLevel(item.Key) ;

            // The level is padded to two digits, so level 7 gives "<type>_07" and level 12 gives
            // "<type>_12".
            string lvStr = level > 9 ? level.ToString() : "0" + level.ToString();

            string key = item.Key + "_" + lvStr;

            int score = Convert.ToInt32(ArmyScoreData.GetValueByKey(key, "score"));

            // Each type's per-unit score is multiplied by the number of units of that type and
            // added to the total.
            fightScore += score * item.Value;
        }

        return fightScore;
    }

    /// <summary>
    /// 解析竞技场排名数据
    /// </summary>
    /// <param name="reData"></param>
    public static void GetArenaData(LoginActivityBean reData)
    {
        var data = reData.data;
        arenaDescText = (string)data["desc"];
        // Only the rank is stored for the arena board; no personal value is parsed.
        ArenaRank.myRank = Convert.ToInt32(data["my_rank"]);
        var rankList = (List<object>)data["rank_info"];
        arenaData.Clear();
        foreach (var item in rankList)
        {
            arenaData.Add(new ArenaRank(item));
        }

        if (instance != null && instance.transform.gameObject.activeInHierarchy && curPos == TabPos.ArenaBtn)
        {
            UpdateArena();
        }
    }

    /// <summary>
    /// 解析人民币排名数据
    /// </summary>
    /// <param name="reData"></param>
    public static void GetAssemblyData(LoginActivityBean reData)
    {
        var data = reData.data;
        assemblyDescText = (string)data["desc"];
        AssemblyRank.myRank = Convert.ToInt32(data["my_rank"]);
        var rankList = (List<object>)data["rank_info"];
        assemblyData.Clear();
        foreach (var item in rankList)
        {
            assemblyData.Add(new AssemblyRank(item));
        }

        // Redraws only when the panel is visible on the assembly tab; otherwise the next Open or
        // tab switch draws it.
        if (instance != null && instance.transform.gameObject.activeInHierarchy && curPos == TabPos.AssemblyBtn)
        {
            UpdateAssembly();
        }
    }
}
