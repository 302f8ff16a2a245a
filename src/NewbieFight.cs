/*
 * Drives the scripted newbie fight. Attack units come from a type-to-count table, and the defense
 * layout, including extra scene objects, from TableNewbieFight rows; DumbSync takes the place of
 * the fight sync. After StartFight, defenders move randomly and are highlighted one by one, and
 * tap and drag gestures go to handlers that just return true until ReqEndFight unregisters them.
 * Deaths are counted per type and side for the die-table checks, and NewOrder issues random chase
 * orders only when CanAutoFight is set. ReBuildFightBattle tears everything down and runs Init and
 * Start again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewbieFight : FightLogic
{
    /// <summary>
    /// Values of a row's unit-kind column in InitDefense.
    /// </summary>
    public const int FIGHT_UNIT_BUILDING = 1;
    public const int FIGHT_UNIT_SOLDIER = 2;
    public const int FIGHT_UNIT_RESOURCE = 3;

    /// <summary>
    /// Set in StartFight and read through HaveStarted.
    /// </summary>
    bool haveStarted = false;
    /// <summary>
    /// Static, so the start time is shared by every instance; -1 until a fight starts.
    /// </summary>
    static float startTime = -1f;
    /// <summary>
    /// Maps type-level ids to unit counts, in the form InitAttack reads.
    /// </summary>
    public static Dictionary<string, int> attackSoldierTable;
    public static Dictionary<string, int> zergSoldierTable;

    /// <summary>
    /// Deaths per soldier type on each side, filled by OnSoldierDead and compared with required
    /// counts by CheckDieTable.
    /// </summary>
    private Dictionary<string, int> attackDieTable = new Dictionary<string, int>();
    private Dictionary<string, int> defenseDieTable = new Dictionary<string, int>();

    /// <summary>
    /// Set in Init, so it refers to the most recently initialized fight.
    /// </summary>
    private static NewbieFight mInstance;

    /// <summary>
    /// Scene objects cloned by InitDefense; static so ClearScene can destroy them without an
    /// instance.
    /// </summary>
    private static List<GameObject> resources;

    public NewbieFight()
        : base()
    {
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="NewbieFight"/> can auto fight.
    /// </summary>
    /// <value>
    ///   <c>true</c> if can auto fight; otherwise, <c>false</c>.
    /// </value>
    public bool CanAutoFight { get; set; }

    /// <summary>
    /// Registers the instance before base.Init runs.
    /// </summary>
    public override void Init(object attData, object defData)
    {
        mInstance = this;
        base.Init(attData, defData);
    }

    static NewbieFight()
    {
        startTime = -1f;
        attackSoldierTable = new Dictionary<string, int>();

        attackSoldierTable.Add("s001_01", 20);
        attackSoldierTable.Add("s018_01", 10);
        attackSoldierTable.Add("s101_01", 10);
        attackSoldierTable.Add("s102_01", 10);
        attackSoldierTable.Add("s019_05", 10);
        attackSoldierTable.Add("s003_05", 10);
        attackSoldierTable.Add("s011_05", 10);
        attackSoldierTable.Add("s400_01", 10);
        attackSoldierTable.Add("s012_01", 10);
        attackSoldierTable.Add("s003_01", 10);
        attackSoldierTable.Add("s015_01", 10);
        attackSoldierTable.Add("s007_01", 10);
        attackSoldierTable.Add("s006_01", 10);
        attackSoldierTable.Add("s016_01", 10);

        zergSoldierTable = new Dictionary<string, int>();
        zergSoldierTable.Add("s118_01", 20);
        zergSoldierTable.Add("s102_01", 20);
        zergSoldierTable.Add("s101_01", 20);

        resources = new List<GameObject>();
    }

    public void test(object args)
    {
    }

    /// <summary>
    /// Destroys cloned resources and building and soldier objects, then clears their maps and the
    /// stored defense data lists, so the following Init rebuilds from atkData and defTable without
    /// duplicates. FightCtrl.instance.Start then runs the fight start again.
    /// </summary>
    public void ReBuildFightBattle(object atkData, object defTable)
    {
        foreach (GameObject resource in resources)
        {
            GameObject.Destroy(resource);
        }

        foreach (KeyValuePair<int, FightBuilding> fbPair in FBManager.Instance().fightBuildingMap)
        {
            GameObject.Destroy(fbPair.Value.gameObject);
        }

        FBManager.Instance().fightBuildingMap.Clear();
        FBManager.Instance().towerMap.Clear();

        foreach (KeyValuePair<int, Soldier> soldier in SoldierUtil.soldierMap)
        {
            if (soldier.Value != null)
            GameObject.Destroy(((Soldier)soldier.Value).gameObject);
        }

        SoldierUtil.Clear();

        defSoldierDataList.Clear();
        defBldDataList.Clear();

        UtilLog.LogWarning("NewBieFight Reset Battle = " + defTable.ToString());

        Init(atkData, defTable);
        FightCtrl.instance.Start();

    }


    /// <summary>
    /// 初始化进攻部队
    /// </summary>
    /// <param name="attackData">
    /// 以tableData方式传回，待解析
    /// </param>
    public override void InitAttack(object attackData)
    {
        Dictionary<string, int> sDict = (Dictionary<string, int>)attackData;

        if (sDict == null)
        {
            return;
        }

        string attSLoc;
        int i = 1;

        string type;//s001
        int sLevel;
        int sID;
        int hp;
        foreach (KeyValuePair<string, int> kv in sDict)
        {
            type = kv.Key;
            sID = kv.Value;

            for (int k = 0; k < sID; k++)
            {
                attSLoc = "attSoldier_" + i;
                i++;
                hp = ArmyNatureInfo.GetSoldierHp(type);

                string soldierType = UtilString.GetTypeFromId(type);

                sLevel = UtilString.GetLevelFromId(type);
                AddDeploySoldier(attSLoc, soldierType, sLevel, hp);
            }
        }
        
    }
    /// <summary>
    /// 初始化防守部队
    /// </summary>
    /// <param name="defenseData">以TableData传回待解析</param>
    public override void InitDefense(object defenseData)
    {
        string dLoc = defenseData.ToString();
        List<object> dList = DataManager.GetTable<TableNewbieFight>().GetAllFightUnits(dLoc);

        int bCount = 1;
        int sCount = 1;

        foreach (object objectData in dList)
        {

            List<object> data = (List<object>)objectData;

            string xy = (string)data[0];
            // Example: "12_30" gives posx 12 and posy 30; soldier positions are used unscaled
            // here.
            string[] pos = xy.Split('_');

            int unitType = (int)data[1];

            string uTypeLv = (string)data[2];

            int posx = System.Convert.ToInt32(pos[0]);
            int posy = System.Convert.ToInt32(pos[1]);

            if (unitType == FIGHT_UNIT_BUILDING)
            {
                string type = uTypeLv;

                string bLoc;

                string buildingType = UtilString.GetTypeFromId(type);
                int buildingLevel = UtilString.GetLevelFromId(type);

                bLoc = "defBuilding_" + bCount;

                bCount++;

                AddDefenseBuilding(bLoc, buildingType, buildingLevel, new Int2(posx, posy));
            }
            else if (unitType == FIGHT_UNIT_SOLDIER)
            {
                string type = uTypeLv;
                string unitId = UtilString.GetTypeFromId(type);
                int level = UtilString.GetLevelFromId(type);
                string sLoc = "defSoldier_" + sCount;
                sCount++;


                int hp = ArmyNatureInfo.GetSoldierHp(type);

                // Defense soldiers start with state 1.
                AddDefenseSoldier(sLoc, unitId, level, hp, new Vector2(posx, posy), 1);
            }
            else if (unitType == FIGHT_UNIT_RESOURCE)
            {
                string resourcedPath = uTypeLv;
                object[] posv = data[4] as object[];
                object[] rot = data[5] as object[];
                object[] scale = data[6] as object[];

                float x = float.Parse(posv[0].ToString());
                float y = float.Parse(posv[1].ToString());
                float z = float.Parse(posv[2].ToString());

                float rx = float.Parse(rot[0].ToString());
                float ry = float.Parse(rot[1].ToString());
                float rz = float.Parse(rot[2].ToString());

                float sx = float.Parse(scale[0].ToString());
                float sy = float.Parse(scale[1].ToString());
                float sz = float.Parse(scale[2].ToString());

                GameObject gobj = (GameObject)AssetManager.GetAsset(resourcedPath);
                
                // A missing asset is logged and its row is skipped.
                if (gobj == null)
                {
                    UtilLog.LogError("no newbie guide resouce:" + resourcedPath);
                }
                else
                {
                    GameObject clone = AssetManager.Clone(gobj) as GameObject;
                    clone.transform.localPosition = new Vector3(x, y, z);
                    clone.transform.eulerAngles = new Vector3(rx, ry, rz);
                    clone.transform.localScale = new Vector3(sx, sy, sz);

                    string animationName = (string)data[3];

                    // The animation plays only when a name is given and the clone has a legacy
                    // Animation component.
                    if (!string.IsNullOrEmpty(animationName))
                    {
                        if (clone.animation != null)
                        {
                            clone.animation.Play(animationName);
                        }
                    }

                    resources.Add(clone);
                }


            }
        }
    }

    /// <summary>
    /// Destroys every cloned resource object and can be called without an instance.
    /// </summary>
    public static void ClearScene()
    {
        foreach (GameObject resource in resources)
        {
            GameObject.Destroy(resource);
        }
    }

    /// <summary>
    /// Ignores isCheck and sends no end request. It destroys the resources, exits the fight,
    /// notifies the newbie guide and unregisters the four gesture handlers that StartFight
    /// registered with id 900.
    /// </summary>
    public override void ReqEndFight(bool isCheck = true)
    {
        foreach (GameObject resource in resources)
        {
            GameObject.Destroy(resource);
        }
        FightCtrl.StaticExitFight();
        NewbieGuide.NewbieGuideCtrl.OnEndNewbieFight();
        FingerManager.UnregisterEvent(FingerManager.GestureType.Tap, 900);
        FingerManager.UnregisterEvent(FingerManager.GestureType.DragBegin, 900);
        FingerManager.UnregisterEvent(FingerManager.GestureType.DragMove, 900);
        FingerManager.UnregisterEvent(FingerManager.GestureType.DragEnd, 900);
    }

    public override void InitUI()
    {

    }

    /// <summary>
    /// Handlers are registered under id 900, the id ReqEndFight uses to remove them.
    /// </summary>
    public override void StartFight()
    {
        base.StartFight();
        haveStarted = true;
        startTime = Time.realtimeSinceStartup;
        StartDefenseAction();
        FingerManager.RegisterEvent(FingerManager.GestureType.Tap, 900, OnTap);
        FingerManager.RegisterEvent(FingerManager.GestureType.DragBegin, 900, OnDrag);
        FingerManager.RegisterEvent(FingerManager.GestureType.DragMove, 900, OnDrag);
        FingerManager.RegisterEvent(FingerManager.GestureType.DragEnd, 900, OnDrag);
    }

    public bool OnTap(object args)
    {
        return true;
    }

    public bool OnDrag(object args)
    {
        return true;
    }

    /// <summary>
    /// Every defense-side soldier gets a random-move component and the Attack command. The
    /// highlight chain then starts at index 0 after 0.1 seconds.
    /// </summary>
    private void StartDefenseAction()
    {
        Dictionary<int, Soldier> map = SoldierUtil.GetSoldierMap();
        List<Soldier> defenses = new List<Soldier>();
        foreach (Soldier s in map.Values)
        {
            if (s.side != Side.defenseSide)
            {
                continue;
            }
            defenses.Add(s);
            s.gameObject.AddComponent<NewbieGuide.NGRandomMove>();
            s.SetCommandState(SoldierCommandState.Attack);
        }
        List<object> param = new List<object> { defenses, 0 };
        TimeManager.RunAfterTime(0.1f, ShowOneSelection, param);
    }

    /// <summary>
    /// Highlights one defender, starts its random move, then schedules itself 2 seconds later for
    /// the next index. Example: three defenders are handled at about 0.1, 2.1 and 4.1 seconds, and
    /// the call at 6.1 stops. A null or destroyed soldier ends the chain early.
    /// </summary>
    private static void ShowOneSelection(object param)
    {
        List<object> param0 = (List<object>)param;
        List<Soldier> defenses = (List<Soldier>)param0[0];
        int idx = (int)param0[1];
        if (idx >= defenses.Count)
        {
            return;
        }
        Soldier s0 = defenses[idx];
        if (s0 == null)
        {
            return;
        }
        s0.ShowSelection(true, SoldierSelectColor.Defense);
        NewbieGuide.NGRandomMove randMove = s0.gameObject.GetComponent<NewbieGuide.NGRandomMove>();
        if (randMove != null)
        {
            randMove.NewMove(s0);
        }
        idx++;
        List<object> param1 = new List<object> { defenses, idx };
        TimeManager.RunAfterTime(2f, ShowOneSelection, param1);
    }

    /// <summary>
    /// Static entry for outside callers; only logs when no fight has been initialized.
    /// </summary>
    public static void ForceEndFight(object args)
    {
        if (mInstance == null)
        {
            UtilLog.LogWarning("null instance");
            return;
        }
        mInstance.ReqEndFight(true);
    }

    public bool HaveStarted()
    {
        return haveStarted;
    }
    /// <summary>
    /// Returning null turns off the normal deploy path, so tutorial deployments go through
    /// DeployNewbieSoldier.
    /// </summary>
    public  override Soldier DeploySoldier(string type, UnityEngine.Vector2 pos)
    {
        return null;
    }

    /// <summary>
    /// Pops one stored unit of the type without checking stock, spawns it as an attack soldier at
    /// soldierPos and applies the given command state after the deploy hooks.
    /// </summary>
    public void DeployNewbieSoldier(string type, Vector2 soldierPos, SoldierCommandState state = SoldierCommandState.Attack)
    {
        DeploySoldierData data = deployManager.PopSoldier(type);

        Soldier soldier = SoldierUtil.NewAttackSoldier(data.id, data.type, data.level, data.hp, soldierPos);

        OnDeploySoldier(soldier);

        soldier.SetCommandState(state);
    }

    /// <summary>
    /// Adds the type to the newbie guide's deploy count, after the base handling.
    /// </summary>
    protected override void OnDeploySoldier(Soldier soldier, bool isHelp = false)
    {
        base.OnDeploySoldier(soldier);
        NewbieGuide.NGDeployActive.AddDeploy(soldier.Type, 1);

    }

    /// <summary>
    /// Only counts deaths; the base death handling is not called. Example: two deaths of the same
    /// defense type leave that entry at 2.
    /// </summary>
    protected override void OnSoldierDead(Soldier soldier)
    {
        if (soldier.side == Side.defenseSide)
        {
            int count = 0;
            defenseDieTable.TryGetValue(soldier.Type, out count);
            ++count;
            defenseDieTable[soldier.Type] = count;
        }
        else
        {
            int count = 0;
            attackDieTable.TryGetValue(soldier.Type, out count);
            ++count;
            attackDieTable[soldier.Type] = count;
        }
    }

    /// <summary>
    /// Uses DumbSync in place of the normal fight sync.
    /// </summary>
    public override void InitFightSync()
    {
        fightSync = new DumbSync();
    }

    public static NewbieFight Instance
    {
        get
        {
            return mInstance;
        }
        set
        {
            mInstance = value;
        }
    }

    /// <summary>
    /// True when every required type has at least its count of deaths; a null or empty requirement
    /// is met at once. Example: requiring 3 deaths of a type with 2 recorded gives false, and 3 or
    /// more gives true. A type never killed counts as 0.
    /// </summary>
    private bool CheckDieTable(Dictionary<string, int> checkTab, Dictionary<string, int> dieTab)
    {
        if (checkTab == null)
        {
            return true;
        }
        foreach (KeyValuePair<string, int> node in checkTab)
        {
            string sType = node.Key;
            int amount = node.Value;
            int dieAmount = 0;
            dieTab.TryGetValue(sType, out dieAmount);
            if (dieAmount < amount)
            {
                return false;
            }
        }
        return true;
    }

    public bool HaveReachedDefDieTable(Dictionary<string, int> checkTab)
    {
        return CheckDieTable(checkTab, defenseDieTable);
    }

    public bool HaveReachedAttDieTable(Dictionary<string, int> checkTab)
    {
        return CheckDieTable(checkTab, attackDieTable);
    }

    /// <summary>
    /// True once any type on that side has a recorded death; ClearDefDieTable resets it.
    /// </summary>
    public bool HaveDefDead()
    {
        if (defenseDieTable == null)
        {
            return false;
        }
        if (defenseDieTable.Count <= 0)
        {
            return false;
        }
        return true;
    }
    public bool HaveAttDead()
    {
        if (attackDieTable == null)
        {
            return false;
        }
        if (attackDieTable.Count <= 0)
        {
            return false;
        }
        return true;
    }

    public void ClearDefDieTable()
    {
        defenseDieTable.Clear();
    }
    public void ClearAttDieTable()
    {
        attackDieTable.Clear();
    }

    /// <summary>
    /// Picks a random soldier of the opposite side and chases it with a target range of 50. Returns
    /// null when auto fight is off or the other side has no soldiers.
    /// </summary>
    public override Order NewOrder(Soldier soldier)
    {
        if (!CanAutoFight)
        {
            return null;
        }
        List<Soldier> choices = null;
        // 回忆战斗里使用的比较简单的方案
        if (soldier.side == Side.defenseSide)
        {
            choices = SoldierUtil.GetSoldiersBySide(Side.attackSide);
        }
        else
        {
            choices = SoldierUtil.GetSoldiersBySide(Side.defenseSide);
        }
        if (choices == null || choices.Count <= 0)
        {
            return null;
        }
        Soldier target = UtilCollections.RandomChoice(choices);
        ChaseAttackSoldierOrderInAuto order = new ChaseAttackSoldierOrderInAuto(soldier, target, true);
        order.SetTargetRange(50f);
        return order;
    }
    /// <summary>
    /// Only turns off city building animation.
    /// </summary>
    public override void SetEnd()
    {
        CityBuildingCtrl.IsPlayAnimation = false;
    }

}
