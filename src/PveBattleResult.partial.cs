/*
 * Drives the PVE battle result panel through static state: the cached panel transform, the current
 * result bean and three callbacks supplied by callers. ShowResult activates or creates the panel
 * through Active. SetBalueBean then picks the win or loss groups, builds the soldier usage list,
 * hides the sections and schedules the reveal steps half a second apart. Button handlers read the
 * bean, invoke a callback and then call Clear. Clear destroys the panel and resets the bean and
 * every callback, so callers must set the callbacks again before each showing.
 */
using UnityEngine;
using System.Collections;
using Sword;

/// <summary>
/// 封装PVE的4个战斗结果面板, 切换的方式只有如果配置了 title标签 也有总体的成功失败
/// 有4个按钮分别对应4个PVE关卡类型不同的动作
/// </summary>
public partial class PveBattleResult : MonoBehaviour {
    /// <summary>
    /// Used for the panel lookup and, split into parent path and child name, for creating the panel
    /// and the soldier items.
    /// </summary>
    private const string TopPath = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PveBattleResult";

    /// <summary>
    /// Cached panel transform; non-null means the panel exists, which Active, SetBalueBean and
    /// every reveal step check.
    /// </summary>
    public static Transform battleResultTr = null;

    /// <summary>
    /// Shared with the reveal steps and button handlers; it is null after Clear, which makes the
    /// level-based handlers return early.
    /// </summary>
    private static BattleResultBean _bean;
    private static OnClickReturnCallBack _homecallBack;      //返回来源界面
    public static OnClickReturnCallBack ClickReturnCallBack
    {
        get { return PveBattleResult._homecallBack; }
        set { PveBattleResult._homecallBack = value; }
    }
    private static OnClickHomeAndRunCallBack _homeandruncallBack;
    public static OnClickHomeAndRunCallBack ClickHomeAndRunCallBack
    {
        get { return PveBattleResult._homeandruncallBack; }
        set { PveBattleResult._homeandruncallBack = value; }
    }
    private static OnClickFightCallBack _fightcallBack;      //重新战斗来源界面
    public static OnClickFightCallBack ClickFightCallBack
    {
        get { return PveBattleResult._fightcallBack; }
        set { PveBattleResult._fightcallBack = value; }
    }
    public delegate void OnClickReturnCallBack();                           //其实就一个，只设计成这样看起来解藕，实际应该直接关界面的
    public delegate void OnClickHomeAndRunCallBack(Main.RunAfterInitDelegate cb);
    public delegate void OnClickFightCallBack(int level);
    /// <summary>
    /// Gives a fresh default bean for callers to fill through setters before ShowResult.
    /// </summary>
    public static BattleResultBean getInstanceBean()
    {
        return new BattleResultBean();
    }

	//按钮处理
	private static void SetBalueBean(BattleResultBean bean) {
        // Needs Active to have found or created the panel first; otherwise nothing is set, not
        // even _bean.
        if (battleResultTr == null)
            return;

        // Assigned before the null check, so a null bean still replaces the previous one.
        _bean = bean;
        if (_bean == null)
            return;

        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PveBattleResult/Button/Lost").gameObject.SetActive(!_bean.IsWin);
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PveBattleResult/Button/Win").gameObject.SetActive(_bean.IsWin);
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PveBattleResult/Detail/Lost").gameObject.SetActive(!_bean.IsWin);
        UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/PveBattleResult/Detail/Win").gameObject.SetActive(_bean.IsWin);

    //兵消耗
    int soldiersCount = _bean.UsedSoldiers.Count;
        // With no soldiers used, only the Perfect mark is shown, and only on a win; no items are
        // added to the list.
        if (soldiersCount==0){
            battleResultTr.FindChild("xiaohao/Perfect").gameObject.SetActive(_bean.IsWin);
            
        }else{
            battleResultTr.FindChild("xiaohao/Perfect").gameObject.SetActive(false);
            Transform trXiaoHaoList = battleResultTr.FindChild("xiaohao/SoldierList");
            GridHelper helperBuild = trXiaoHaoList.GetComponent<GridHelper>();
            // Walks 9 slots and creates one item per used soldier, so entries past the ninth are
            // not shown.
            for (int i = 0; i < 9; i++) {
                Hashtable data = null;
                string soliderIcon = null;
                int soldierCount = 0;
                int soldierLevel = 0;

                if (i < soldiersCount) {
                    data = _bean.UsedSoldiers[i] as Hashtable;
                    soliderIcon = data["icon"] as string;
                    soldierCount = (int)data["count"];
                    soldierLevel = (int)data["level"];
                }else {
                    continue;
                }

                string prefabName = "BattleUsedSoldierItem";
                // Items are instantiated under the SoldierList parent path, then registered with
                // its GridHelper for layout.
                Transform childTr = UIManager.InstantiateToParent(PveBattleResult.GetBattlePrefabPath(prefabName),
                                                                    UtilString.GetParentPath(PveBattleResult.TopPath + "/xiaohao/SoldierList"),
                                                                    prefabName);
                if (childTr != null) {
                    UILabel lbCount = childTr.FindChild("Count").GetComponent<UILabel>();
                    UISprite spIcon = childTr.FindChild("Icon").GetComponent<UISprite>();
                    if (i < soldiersCount) {
                        lbCount.gameObject.SetActive(true);
                        spIcon.gameObject.SetActive(true);
                        lbCount.text = "x" + soldierCount;
                        spIcon.spriteName = soliderIcon;
                    }else {
                        lbCount.gameObject.SetActive(false);
                        spIcon.gameObject.SetActive(false);
                    }

                    helperBuild.AddItem(childTr.gameObject);
                }
            }
            // Centres the row: with 3 soldiers and cellWidth 80, x = 80 * 2 * -0.5 = -80, at the
            // fixed y of -174.
            trXiaoHaoList.localPosition = new Vector3(helperBuild.cellWidth * (soldiersCount - 1) * -0.5f, -174, 0);
        }

        //播放战斗结果动画
        float delayTime = 0f;
        // These sections start hidden so the scheduled steps can reveal them in turn.
        battleResultTr.FindChild("Detail").gameObject.SetActive(true);
        battleResultTr.FindChild("Detail/Destroy").gameObject.SetActive(false);
        battleResultTr.FindChild("Detail/Star").gameObject.SetActive(false);
        battleResultTr.FindChild("Detail/Res").gameObject.SetActive(false);
        battleResultTr.FindChild("xiaohao").gameObject.SetActive(false);
        battleResultTr.FindChild("Button").gameObject.SetActive(false);

        //星星
        if (bean.IsWin) {
            // Only a win adds the star step, which pushes every later step back by 0.5s. A win
            // reveals stars, resources, soldiers and buttons at 0.5, 1.0, 1.5 and 2.0 seconds. A
            // loss reveals resources, soldiers and buttons at 0.5, 1.0 and 1.5.
            delayTime += 0.5f;
            TimeManager.RunAfterTime(delayTime, new ScheduleCallback(BattleResultEffect1), null);
        }
        delayTime += 0.5f;

        //资源奖励
        TimeManager.RunAfterTime(delayTime, new ScheduleCallback(BattleResultEffect2), null);
        delayTime += 0.5f;

        //兵力消耗
        TimeManager.RunAfterTime(delayTime, new ScheduleCallback(BattleResultEffect3), null);
        delayTime += 0.5f;

        //按钮
        TimeManager.RunAfterTime(delayTime, new ScheduleCallback(BattleResultEffect4), null);
    }
	
	
	//显示结果 被外界调用 不同的Bean 决定了模式
	public static void ShowResult(BattleResultBean bean) {
        // Pending hint messages are cleared first, even when the bean is null.
        HintMsg.Clear();
        if (bean == null) {
            UtilLog.LogError("没有赋值");
            return;
        }
        // Active must run before SetBalueBean, which does nothing without the cached transform.
        Active(true);
        SetBalueBean(bean);
	}	

    //激活 外部调用 搜索场景中的控件
	public static void Active(bool active) {
        // Once the transform is cached, only the active state changes; no lookup or rescale
        // happens.
        if (battleResultTr != null) {
            battleResultTr.gameObject.SetActive(active);
            return;
        }

        // Looks for an existing panel in the scene first, and builds one from the
        // BattleResultPanel prefab path only if none is found.
        battleResultTr = UIManager.GetUITransform(TopPath);
        if (battleResultTr == null) {
            string panelName = UtilString.GetChildName(TopPath);
            battleResultTr = UIManager.GetOrCreateUI(UtilString.GetParentPath(TopPath), panelName,
                            GetBattlePrefabPath(panelName));
        }
        if (battleResultTr != null) {
            // Scale is reset to 1 whenever the panel is found or created.
            battleResultTr.localScale = new Vector3(1, 1, 1);
            battleResultTr.gameObject.SetActive(active);
        }
        else {
            UtilLog.LogError("can't find BattleResultPanel");
        }
	}
    
    private static string GetBattlePrefabPath(string panelName) {
        return string.Format("UI/Panels/BattleResultPanel/{0}", panelName);
    }

    //清理
    public static void Clear()
    {
        if (battleResultTr != null)
        {
            // Destroying the panel and nulling the cache makes the next Active look it up or
            // recreate it.
            GameObjectUtil.DestroySelf(battleResultTr.gameObject);
        }
        _bean = null;
        battleResultTr = null;
        battleResultTr = null;
        // The callbacks are dropped too, so each button press uses callbacks set since the last
        // Clear.
        PveBattleResult.ClickReturnCallBack = null;
        PveBattleResult.ClickHomeAndRunCallBack = null;
        PveBattleResult.ClickFightCallBack = null;
    }
	

	////////////////////回调信息
    public static void OnLostFightAgain(UIEventSender sender)
    {
        if (_bean == null) return;
        if (ClickFightCallBack != null)
        {
            // Invoked before Clear, because Clear nulls both the bean and the callback.
            ClickFightCallBack.Invoke(_bean.Curlevel);
        }
        Clear();
    }

    public static void OnLostWeaponSet(UIEventSender sender)
    {
        // When the weapon system cannot open, a tip is shown and the panel stays open with its
        // callbacks intact.
        if (WeaponSystem.IsCanOpen)
        {
            if (ClickHomeAndRunCallBack != null)
            {
                // WeaponSystem.Open is passed as the RunAfterInitDelegate argument rather than
                // called here.
                ClickHomeAndRunCallBack.Invoke(WeaponSystem.Open);
            }
            Clear();
        }else{
            TinyTip.ShowTips("请先建造军械库！");
        }
    }

    public static void OnLostFightChoose(UIEventSender sender)
    {
        if (ClickHomeAndRunCallBack != null)
        {
            // The lambda is handed to the callback rather than run here; Clear runs even when no
            // callback is set.
            ClickHomeAndRunCallBack.Invoke(() =>
            {
                Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.FightChooseCtrl);
            });
        }
        Clear(); 
    }

    public static void OnLostStronger(UIEventSender sender)
    {
        if (ClickHomeAndRunCallBack != null)
        {
            ClickHomeAndRunCallBack.Invoke(() =>
            {
                Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.StrengthGuide);
            });
        }
        Clear();
    }

    public static void OnLostHome(UIEventSender sender){
        // Clear runs whether or not a return callback is set.
        if (ClickReturnCallBack != null){
            ClickReturnCallBack.Invoke();
        }
        Clear();
    }

    public static void OnWinFightAgain(UIEventSender sender)
    {
        // Win retry replays Curlevel exactly like the loss retry; the null sender is not read.
        OnLostFightAgain(null);
    }

    public static void OnWinNext(UIEventSender sender)
    {
        if (_bean == null) return;
        // Equal current and next levels mark the last level: a tip shows and the panel stays open.
        if (_bean.Curlevel == _bean.Nextlevel)
        {
            TinyTip.Instance().SetTip("已经是最后一关!");
            return;
        }
        if (ClickFightCallBack != null)
        {
            // Requests Curlevel + 1, not Nextlevel: with Curlevel 5 the callback gets 6.
            ClickFightCallBack.Invoke(_bean.Curlevel + 1);
        }
        Clear();
    }

    public static void OnWinFightChoose(UIEventSender sender){
        // The win buttons for level choice and home reuse the loss handlers.
        OnLostFightChoose(null);
    }

    public static void OnWinHome(UIEventSender sender){
        OnLostHome(null);
    }


}
