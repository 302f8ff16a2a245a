/*
 * Turns battle touches into orders. A tap outside the landing area commands the selected live
 * soldiers to attack a building, chase a defending soldier or move. A tap inside the landing area
 * deploys the soldier type chosen in the fight UI, and a long press keeps deploying that type
 * under the finger. All six gesture handlers are registered with the same value 3000 in OnEnable
 * and removed with it in OnDisable. Long-press state lives in longPressFingers: OnLongPress adds a
 * finger and starts a coroutine, OnDragMove updates its position, and OnFingerUp removes it, which
 * ends the coroutine at its next check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sword;

public class FightGesture : MonoBehaviour // 支持一指，二指短按(长按)
{
    /// <summary>
    /// Static, so other code can read it. OnTap resets it to false on every tap that gets past the
    /// UI check, and sets it true only when the tap lands in the landing area.
    /// </summary>
    public static bool IsTouchingLandingArea = false;

    /// <summary>
    /// 长按事件的手指索引
    /// </summary>
    private Dictionary<int, Vector2> longPressFingers = new Dictionary<int, Vector2>();

    public void OnEnable()
    {
        // In the newbie fight nothing is registered, so none of these handlers run; OnDisable
        // still unregisters.
        if (Singleton<GuideModel>.Instance.IsInNewbieFight) return;
        FingerManager.RegisterEvent(FingerManager.GestureType.Tap,       3000, OnTap);
        FingerManager.RegisterEvent(FingerManager.GestureType.LongPress, 3000, OnLongPress);
        FingerManager.RegisterEvent(FingerManager.GestureType.FingerUp,  3000, OnFingerUp);
        FingerManager.RegisterEvent(FingerManager.GestureType.DragBegin, 3000, OnDragBegin);
        FingerManager.RegisterEvent(FingerManager.GestureType.DragMove,  3000, OnDragMove);
        FingerManager.RegisterEvent(FingerManager.GestureType.DragEnd,   3000, OnDragEnd);
    }

    public void OnDisable()
    {
        FingerManager.UnregisterEvent(FingerManager.GestureType.Tap,       3000);
        FingerManager.UnregisterEvent(FingerManager.GestureType.LongPress, 3000);
        FingerManager.UnregisterEvent(FingerManager.GestureType.FingerUp,  3000);
        FingerManager.UnregisterEvent(FingerManager.GestureType.DragBegin, 3000);
        FingerManager.UnregisterEvent(FingerManager.GestureType.DragMove,  3000);
        FingerManager.UnregisterEvent(FingerManager.GestureType.DragEnd,   3000);
    }

    /// <summary>
    /// True if the list holds at least one non-null soldier with Hp above 0; a list of only dead or
    /// destroyed entries counts as no selection.
    /// </summary>
    private bool HasSelectedSoldier(List<Soldier> soldierList)
    {
        if (soldierList == null || soldierList.Count <= 0) return false;
        foreach (var soldier in soldierList)
        {
            if (soldier != null && soldier.Hp > 0) return true;
        }

        return false;
    }
	
	public bool OnTap(object param)
	{
        FightCtrl instance = FightCtrl.instance;
        if (instance == null) return false;

        // The building info panel is hidden on every tap, even one that then lands on UI and
        // returns false.
        FightBuilding.HideInfoPanel();
        if (UIManager.IsUITouched()) return false;
        IsTouchingLandingArea = false;

        var param1 = param as List<object>;
        var pos = (Vector2)param1[1];
        int fingerIndex = (int)param1[0];

        // The screen position is projected to the ground, and its x and z become the 2D map
        // position. Flooring them gives the grid cell, e.g. (3.7, 5.2) looks up the building at
        // (3, 5).
        Vector3 v3 = MainCamera.Instance.GetEyesightPos(pos);
        Vector2 targetV2 = new Vector2(v3.x, v3.z);
        int coordX = UtilMath.FloorToInt(targetV2.x);
        int coordY = UtilMath.FloorToInt(targetV2.y);
        FBManager.Instance().CurSelectedBuilding = FBManager.Instance().GetBuildingByCoor(coordX, coordY);
        FightBuilding target = FBManager.Instance().CurSelectedBuilding;

        Soldier targetSoldier = null;

        if (FunctionConfig.IsNewRally)
        {
            //只有可点击的地方，才进行后续操作
            if (!Singleton<FightTouch>.Instance.IsCanTouch(v3, Singleton<FightModel>.Instance.CurrentType))
            {
                UnityEngine.Debug.LogError("提示============= " + Singleton<FightModel>.Instance.CurrentType + " " + v3);
                return false;
            }
        }

        targetSoldier = SelectArmy.GetTappedSoldier(pos);
        List<Soldier> soldierList = SelectArmy.GetSelectedSoldiers();

        bool hasSelectedSoldier = HasSelectedSoldier(soldierList);
        string selectedSoldier = FightCommonUI.Instance().GetSelectedSoldier();
        // Orders to already selected troops take priority. With a live soldier selected and the
        // tap outside the landing area, one of the three branches below runs and returns, so
        // deploying is not reached.
        if (!FightLoginManager.IsInLandingArea(v3) && hasSelectedSoldier)
        {
            int noAttackCount = 0;
            if (target != null && hasSelectedSoldier) // 点建筑，给单位移动进攻命令
            {
                BuildingUtil.ShowSelectEffect(target.transform, target.Size * 0.7f);

                noAttackCount = 0;
                // TargetLimitCheckOut only counts soldiers that cannot attack the target; the
                // attack order is still given to them. Soldiers already on this target are skipped
                // so their order is not reissued.
                foreach (var s in soldierList)
                {
                    if (!s || s.Hp <= 0) continue;
                    if (!s.TargetLimitCheckOut(target))
                    {
                        noAttackCount++;
                    }
                    if (s.target == target)
                    {
                        continue;
                    }
                    s.GiveAttackBuildOrder(target, true);
                    s.target = target;
                }

                // With 3 selected and all 3 failing the check, the full warning shows; with 1 of 3
                // failing, only the partial warning shows.
                if (noAttackCount >= soldierList.Count && noAttackCount > 0)
                {
                    ShowFightTips("所选单位不可以攻击目标");
                }

                if (noAttackCount > 0 && noAttackCount < soldierList.Count)
                {
                    ShowFightTips("部分所选单位不可以攻击目标");
                }

                FightGuide.OnTargeted();
                TouchEffectComp.Instance.Touch(pos);

                return true;
            }
            else if (targetSoldier != null && targetSoldier.side == Side.defenseSide && hasSelectedSoldier) //点动物，给单位移动进攻命令
            {
                BuildingUtil.ShowSelectEffect(targetSoldier.transform, targetSoldier.BodyRadius * 2.5f);

                noAttackCount = 0;
                foreach (var s in soldierList)
                {
                    if (!s || s.Hp <= 0) continue;
                    if (!s.TargetLimitCheckOut(targetSoldier))
                    {
                        noAttackCount++;
                    }
                    if (s.target == targetSoldier)
                    {
                        continue;
                    }
                    // Unlike the building branch, s.target is not assigned here; the chase order
                    // is given, and the skip above compares against whatever target the soldier
                    // holds.
                    s.GiveChaseAttackSoldierOrder(targetSoldier, true);
                }

                if (noAttackCount >= soldierList.Count && noAttackCount > 0)
                {
                    ShowFightTips("所选单位不可以攻击目标");
                }

                if (noAttackCount > 0 && noAttackCount < soldierList.Count)
                {
                    ShowFightTips("部分所选单位不可以攻击目标");
                }

                FightGuide.OnTargeted();
                TouchEffectComp.Instance.Touch(pos);

                return true;
            }
            else //没有点选任何其他对象，移动选中的部队
            {
                TouchEffectComp.Instance.Touch(pos);
                // Checked with the ground position v3, as in the branch above.
                if (!FightLoginManager.IsInLandingArea(v3))
                {
                    Soldier s = null;
                    // Each live soldier's target is cleared before the move order, so it walks to
                    // the tapped point instead of continuing an attack. s ends as the last live
                    // soldier, which HasSelectedSoldier guarantees exists, and its order audio is
                    // the one that plays.
                    foreach (var soldier in soldierList)
                    {
                        if (!soldier || soldier.Hp <= 0) continue;
                        soldier.OnTargetChanged(null);
                        soldier.GiveMoveOrder(targetV2, true);
                        s = soldier;
                    }
                    AudioManager.PlayArmyOrderAudio(s);

                    GlobalDispatcher.Instance.Dispatch(GuideModel.Const.Notify.FIGHT_MOVE_TO_NEXT_STEP, null);

                    return true;
                }
                else
                {
                    HintMsg.ShowMsg("[FF0000]士兵不能移动到该位置![-]");
                    return true;
                }
            }
        }

        // Reached when there is no live selection or when the tap is inside the landing area.
        if (FightLoginManager.IsInLandingArea(v3)) //该位置在登陆区
        {
            IsTouchingLandingArea = true;
            if (string.IsNullOrEmpty(selectedSoldier))
            {
                HintMsg.ShowMsg("[FF0000]请选择兵种！[-]");
                return true;
            }
            // Deploys one soldier of the UI-selected type at the tapped point. When that succeeds
            // and the tap also hit a building, the new soldier is sent to attack it at once.
            Soldier deploy = instance.DeploySoldier(selectedSoldier, targetV2);
            if (deploy != null)
            {
                GlobalDispatcher.Instance.Dispatch(GuideModel.Const.Notify.TO_NEXT_STEP, null);
                if (target != null) // 登陆且有建筑目标，进攻
                {
                    deploy.GiveAttackBuildOrder(target, true);
                }
            }
        }
        else if (target != null) // 建筑封装代码为点击建筑时侦察
        {
            // Building info is shown only while nothing has been deployed yet; after the first
            // deploy, a tap on a building outside the landing area does nothing.
            if (!instance.fightLogic.hasDeployAny) // 未登陆时显示建筑信息
            {
                BuildingUtil.PlaySelectEffect(target.transform);
                target.ShowInfoPanel();
            }
        }
        else // 点击非登陆区且非建筑，提示在登陆区登陆
        {
            HintMsg.ShowMsg("[FF0000]请在登陆区登陆[-]");
        }

        return true;
	}

    private void ShowFightTips(string s)
    {
        ShowFightTips(s, Color.red, 3f);
    }

    private void ShowFightTips(string s, Color c, float duration)
    {
        FightTips.Instance().ShowTipsOnce(s, c, duration);
    }

    #region 长按部分
    /// <summary>
    /// 遍历在指定位置部署士兵 
    /// </summary>
    /// <returns></returns>
    protected IEnumerator AfterFingerLongPress(int fingerIndex)
    {
        // Deploys the UI-selected type at this finger's latest position at most once every 0.2 s
        // of real time, for as long as the finger stays in longPressFingers. Starting
        // lastDeployTime at 0 lets the first pass deploy without waiting.
        float lastDeployTime = 0;
        float now = 0;
        while (true)
        {
            if (FightCtrl.instance == null)
                yield break;
            if (!longPressFingers.ContainsKey(fingerIndex))
                yield break;
            now = Time.realtimeSinceStartup;
            if ((now - lastDeployTime) >= 0.2f)
            {
                var fingerPos = longPressFingers[fingerIndex];

                // 从UI上在该手指位置部署士兵
                var soldierType = FightCommonUI.Instance().GetSelectedSoldier();
                // With no type selected, the loop waits a frame and tries again without updating
                // lastDeployTime, so deploying starts as soon as a type is chosen.
                if (string.IsNullOrEmpty(soldierType))
                {
                    yield return null;
                    continue;
                }

                Vector3 posV3 = MainCamera.Instance.GetEyesightPos(fingerPos);
                Vector2 posV2 = new Vector2(posV3.x, posV3.z);
                FightCtrl.instance.DeploySoldier(soldierType, posV2);

                lastDeployTime = now;
            }

            yield return null;
        }
    }
    #endregion

    #region 所有手势事件触发部分

    public bool OnFingerUp(object param)
    {
        FightCtrl instance = FightCtrl.instance;
        if (instance == null)
            return false;

        var param1 = param as List<object>;
        var pos = (Vector2)param1[1];
        int fingerIndex = (int)param1[0];
        // Removing the finger stops its long-press coroutine at its next check.
        longPressFingers.Remove(fingerIndex);

        return false;
    }

    public bool OnDragBegin(object param)
    {
        FightCtrl instance = FightCtrl.instance;
        if (instance == null)
            return false;

        return false;
    }

    /// <summary>
    /// Only drags by a finger that started a long press are handled. The new position is stored so
    /// the coroutine deploys under the moving finger.
    /// </summary>
    public bool OnDragMove(object param)
    {
        var param1 = param as List<object>;
        FightCtrl instance = FightCtrl.instance;
        if (instance == null)
            return false;

        int fingerIndex = (int)param1[0];
        var pos = (Vector2)param1[1];
        if (longPressFingers.ContainsKey(fingerIndex)) // 拖动长按录入的手指，更新位置
        {
            longPressFingers[fingerIndex] = pos;
            return true;
        }

        return false;
    }

    public bool OnDragEnd(object param)
    {
        FightCtrl instance = FightCtrl.instance;
        if (instance == null)
            return false;

        return false;
    }

    public bool OnLongPress(object param)
    {
        // Long-press deploying needs a login type other than LoginNone and a touch that is not on
        // UI.
        if (Singleton<FightModel>.Instance.CurrentType == LoginType.LoginNone)
           return false;
        FightCtrl instance = FightCtrl.instance;
        if (instance == null)
            return false;

        if (UIManager.IsUITouched())
            return false;

        var param1 = param as List<object>;
        var pos = (Vector2)param1[1];
        int fingerIndex = (int)param1[0];
        longPressFingers[fingerIndex] = pos;
        StartCoroutine(AfterFingerLongPress(fingerIndex));

        return true;
    }
    #endregion

}
