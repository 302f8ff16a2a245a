/*
 * Keeps the player's soldier selection in one static list and changes it from touch gestures and
 * UI calls. A tap (editor mode only) selects the single tapped soldier, and a double-tap selects
 * every soldier on the tapped soldier's side. The two-finger handler selects the soldiers whose
 * screen points fall inside the rectangle spanned by the fingers. Each of these paths passes
 * CanSelectArmy, clears the old selection and opens the army menu. Other code reads the list
 * through GetSelectedSoldiers and HaveSelectedSoldier, and moves it with MoveSoldiersTo, which
 * also reports the target to the server.
 */
using UnityEngine;
using System.Collections.Generic;
using Sword;

public class SelectArmy : MonoBehaviour
{
    /// <summary>
    /// Longest two-finger gesture duration, as read from args[4], that still counts as a rectangle
    /// selection; longer gestures leave the selection untouched.
    /// </summary>
    public const float MAX_ALLOW_SELECT_INTERVAL = 0.2f;
    /// <summary>
    /// 点击一次就可以选中士兵的半径范围
    /// </summary>
    public const float SELECT_ONE_SOLDIER_RANGE = 1.2345f;
    /// <summary>
    /// OnDoubleTap and SelectTypeSolders may replace this with a new list object, so a caller that
    /// kept an earlier reference from GetSelectedSoldiers will not see later selections.
    /// </summary>
    private static List<Soldier> selectedSoldiers = new List<Soldier>();

    private static SelectArmy mInstance = null;

    private static Object _attackRangeCircle = null;
    /// <summary>
    /// Incremented after each tap, double-tap or two-finger selection; SelectTypeSolders,
    /// SelectAllAttackSoldier and unselecting leave it unchanged.
    /// </summary>
    public static int SelectVersion = 0;

    #region working scene editor方式
    /// <summary>
    /// Holds the last ray built by GetTappedSoldier.
    /// </summary>
    static Ray ray;
    #endregion

    #region MonoBehaviour callbacks

    private void OnEnable()
    {
        // Single-tap selection is registered only in editor mode, while the double-tap handler is
        // registered in every mode but returns early in editor mode.
        if (TaskManager.IsEditorMode)
        {
            FingerManager.RegisterEvent(FingerManager.GestureType.Tap, 1000, OnTap);
        }

        FingerManager.RegisterEvent(FingerManager.GestureType.DoubleTap, 1000, OnDoubleTap);
    }

    private void OnDisable()
    {
        // Mirrors OnEnable, so IsEditorMode must not change while enabled or the tap registration
        // is left in place.
        if (TaskManager.IsEditorMode)
        {
            FingerManager.UnregisterEvent(FingerManager.GestureType.Tap, 1000);
        }

        FingerManager.UnregisterEvent(FingerManager.GestureType.DoubleTap, 1000);
    }

    /// <summary>
    /// Shared gate for every selection gesture. It fails during a guide step that is not waiting
    /// for this click, when the touch hit UI, outside editor mode whenever a CityBuildingCtrl
    /// exists, or when the running fight's logic forbids selection.
    /// </summary>
    public static bool CanSelectArmy()
    {
        if (!BaseMissionGuide.ShouldClickResponse(null)) //引导过程中非引导响应的行为
        {
            return false;
        }
        if (UIManager.IsUITouched())
        {
            return false;
        }

        if (!TaskManager.IsEditorMode && CityBuildingCtrl.Instance != null)
        {
            return false;
        }

        if (FightCtrl.instance != null && !FightCtrl.instance.fightLogic.CanSelectArmy())
        {
            return false;
        }

        return true;
    }

    private bool OnTap(object param)
    {
        if (FightGuide.DisableSigngleSelectSoldier)
            return false;

        if (!CanSelectArmy())
            return false;

        List<object> args = (List<object>) param;
        Vector2 fingerPos = (Vector2) args[1]; // args[1]代表触摸位置

        // Null both when nothing is hit and when the hit soldier is on the defense side.
        Soldier soldier = GetClickedSoldier(fingerPos);
        if (soldier == null)
        {
            // no soldier clicked yet
            return false;
        }

        // Single-tap selection replaces the previous selection rather than extending it.
        UnselectAllSoldiers();

        soldier.ShowSelection(true);
        selectedSoldiers.Add(soldier);
        ArmyMenu.Open();
        SelectVersion++;

        // 新手引导 choose troop
        NewbieGuide.NewbieGuideCtrl.OnSelectSoldier();
        FightGuide.OnSelectSoldier();
        Sword.Singleton<BuildingManager>.Instance.DoSelectCurrentBuilding();

        MainInfo.SetChatBtnActive(false);

        return true;
    }

    private bool OnTwoFingersUp(object param)
    {
        if (FightGuide.DisableSigngleSelectSoldier)
            return false;

        if (!CanSelectArmy())
            return false;


        // Layout of the argument list: 0 and 2 are finger ids, 1 and 3 their screen positions, and
        // 4 the gesture duration. For example, a duration of 0.3 exceeds 0.2, so the gesture is
        // ignored.
        List<object> args = (List<object>) param;
        float duration = (float)args[4];
        if (duration > MAX_ALLOW_SELECT_INTERVAL)
        {
            return false;
        }

        int finger1ID = (int) args[0];
        Vector2 fingerPos1 = (Vector2) args[1];
        int finger2ID = (int) args[2];
        Vector2 fingerPos2 = (Vector2) args[3];

        // The frame is drawn even when the rectangle holds no selectable soldier.
        ShowSelectFrame(fingerPos1, fingerPos2);

        UnselectAllSoldiers();
        SelectSoldierInRect(fingerPos1, fingerPos2);

        // An empty rectangle still clears the old selection and closes the menu.
        if (selectedSoldiers.Count > 0)
        {
            ArmyMenu.Open();
            NewbieGuide.NewbieGuideCtrl.OnSelectSoldier();
        }
        else
        {
            ArmyMenu.Close();
        }
        SelectVersion++;
        Sword.Singleton<BuildingManager>.Instance.DoSelectCurrentBuilding();
        return true;
    }

    /// <summary>
    /// 双击点击的位置上的一个士兵，即选中所有属于该士兵阵营的相同士兵
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    private bool OnDoubleTap(object param)
    {
        // In editor mode the later check returns, so double-tap selection works outside editor
        // mode only.
        if (FightGuide.DisableDoubleSelectSoldier)
            return false;

        if (!CanSelectArmy())
            return false;

        if (TaskManager.IsEditorMode)
            return false;

        List<object> args = (List<object>) param;
        Vector2 fingerPos = (Vector2) args[1]; // args[1]代表触摸位置

        Soldier soldier = GetClickedSoldier(fingerPos);
        if (soldier == null)
        {
            // no soldier clicked yet
            return false;
        }

        UnselectAllSoldiers();

        List<Soldier> soldiers = null;
        // A null type matches every type, so all soldiers on the tapped soldier's side are taken,
        // help soldiers included.
        soldiers = GetSoldiersByTypeAndSide(null, soldier.side);


        // Replaces the list object itself; the previous list was already emptied above.
        selectedSoldiers = soldiers;
        ShowAllSoldiersSelection(true);

        ArmyMenu.Open();
        SelectVersion++;

        // 新手引导 choose troop
        NewbieGuide.NewbieGuideCtrl.OnSelectSoldier();
        FightGuide.OnSelectAllSoldier();
        // 教学战斗兵种选择引导
        TeachFightGuide.OnSelectOneTypeSoldier(soldier.Type);
        Sword.Singleton<BuildingManager>.Instance.DoSelectCurrentBuilding();

        return true;
    }

    /// <summary>
    /// 选中界面上的兵种，取消选择，或取消选择所有兵种
    /// </summary>
    /// <param name="type">指定的兵种，取消选择所有兵种时为null</param>
    /// <param name="isSelect">选中该兵种？</param>
    public static void SelectTypeSolders(string type, bool isSelect, bool isHelpSoldier)
    {
        // Always clears first, so isSelect false simply deselects. With isSelect true, only
        // attack-side soldiers of the given type are taken.
        UnselectAllSoldiers();
        if (!isSelect)
        {
            return;
        }

        List<Soldier> typeList = GetSoldiersByTypeAndSide(type, Side.attackSide);
        // FilterNormalSoldiers removes the non-help soldiers, so true keeps only help soldiers. Of
        // three soldiers of one type where one is a help soldier, true selects that one and false
        // selects the other two.
        if (isHelpSoldier)
        {
            selectedSoldiers = FilterNormalSoldiers(typeList);
        }
        else
        {
            selectedSoldiers = FilterHelpSoldiers(typeList);
        }
        ShowAllSoldiersSelection(true);
    }

    /// <summary>
    /// Removes every soldier whose isHelpSoldier is false from the passed list itself and returns
    /// that same list. Removal runs in a second pass so the list is not changed while the first
    /// loop indexes it.
    /// </summary>
    private static List<Soldier> FilterNormalSoldiers(List<Soldier> typeSoldiers)
    {
        List<Soldier> removeList = new List<Soldier>();
        for (int i = 0; i < typeSoldiers.Count; i++)
        {
            if (!typeSoldiers[i].isHelpSoldier)
            {
                removeList.Add(typeSoldiers[i]);
            }
        }

        for (int i = 0; i < removeList.Count; i++)
        {
            typeSoldiers.Remove(removeList[i]);
        }

        return typeSoldiers;
    }

    /// <summary>
    /// Counterpart of FilterNormalSoldiers: removes the help soldiers in place and returns the same
    /// list.
    /// </summary>
    private static List<Soldier> FilterHelpSoldiers(List<Soldier> typeSoldiers)
    {
        List<Soldier> removeList = new List<Soldier>();
        for (int i = 0; i < typeSoldiers.Count; i++)
        {
            if (typeSoldiers[i].isHelpSoldier)
            {
                removeList.Add(typeSoldiers[i]);
            }
        }
        for (int i = 0; i < removeList.Count; i++)
        {
            typeSoldiers.Remove(removeList[i]);
        }

        return typeSoldiers;
    }

    private static Dictionary<int, Soldier> GetSoldierMap()
    {
        return SoldierUtil.GetSoldierMap();
    }

    /// <summary>
    /// 从士兵的表获取相应的数据
    /// </summary>
    /// <returns>对应的士兵</returns>
    private static List<Soldier> GetSoldiersByTypeAndSide(string type, Side side)
    {
        Dictionary<int, Soldier> soldierMap = GetSoldierMap();
        List<Soldier> lstRet = new List<Soldier>();

        // A missing map yields an empty list rather than null, so callers can iterate the result
        // directly.
        if (soldierMap == null)
        {
            return lstRet;
        }

        foreach (Soldier soldier in soldierMap.Values)
        {
            if (soldier.side != side)
            {
                continue;
            }

            // A null type acts as a wildcard; otherwise the type string must match exactly.
            if (type == null || soldier.Type == type)
            {
                lstRet.Add(soldier);
            }
        }

        return lstRet;
    }

    #endregion

    #region public methods

    /// <summary>
    /// 获取当前选中的士兵
    /// </summary>
    /// <returns></returns>
    public static List<Soldier> GetSelectedSoldiers()
    {
        // Returns the live list, so changes made through it change the selection.
        return selectedSoldiers;
    }

    /// <summary>
    /// True when at least one selected soldier is on the attack side. As a side effect it prunes
    /// null entries, which for Unity components includes destroyed ones.
    /// </summary>
    public static bool HaveSelectedSoldier()
    {
        int nMate = 0;
        int count = selectedSoldiers.Count;
        // Walks backward so RemoveAt does not shift the entries still to be visited.
        for( int i = count - 1; i >= 0; i-- )
        {
            Soldier soldier = selectedSoldiers[i];
            if (soldier == null)
            {
                selectedSoldiers.RemoveAt(i);
            }
            else if(soldier.side == Side.attackSide)
            {
                ++nMate;
            }
        }
        return nMate > 0;
    }

    public static void UnselectAllSoldiers()
    {
        foreach (Soldier soldier in selectedSoldiers)
        {
            if (soldier == null)
            {
                continue;
            }
            soldier.ShowSelection(false);
        }
        // Empties whichever list object selectedSoldiers currently points to.
        selectedSoldiers.Clear();
    }

    public static void ShowSelectFrame(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        // Sorting the corners lets the fingers be in any order: (300,50) and (100,200) give a
        // rectangle from x 100 to 300 and y 50 to 200.
        float minX = Mathf.Min(fingerPos1.x, fingerPos2.x);
        float minY = Mathf.Min(fingerPos1.y, fingerPos2.y);
        float maxX = Mathf.Max(fingerPos1.x, fingerPos2.x);
        float maxY = Mathf.Max(fingerPos1.y, fingerPos2.y);

        Rect rc = Rect.MinMaxRect(minX, minY, maxX, maxY);
        ArmySelectionDraw.Show(rc);
    }

    /// <summary>
    /// Only null and defense-side soldiers are rejected; any other side passes.
    /// </summary>
    public static bool CanSelect(Soldier soldier)
    {
        if (soldier == null)
        {
            return false;
        }

        if (soldier.side == Side.defenseSide)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 选择All时候的判断
    /// </summary>
    /// <param name="soldier"></param>
    /// <returns></returns>
    public static bool CanSelectAll(Soldier soldier)
    {
        // Same test as CanSelect, used by SelectAllAttackSoldier.
        if (soldier == null)
        {
            return false;
        }
        if (soldier.side == Side.defenseSide)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Adds to the existing selection without clearing it, so callers clear first when they want a
    /// replacement.
    /// </summary>
    public static void SelectSoldierInRect(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        float minX = Mathf.Min(fingerPos1.x, fingerPos2.x);
        float minY = Mathf.Min(fingerPos1.y, fingerPos2.y);
        float maxX = Mathf.Max(fingerPos1.x, fingerPos2.x);
        float maxY = Mathf.Max(fingerPos1.y, fingerPos2.y);

        Rect rc = Rect.MinMaxRect(minX, minY, maxX, maxY);

        List<Soldier> soldiersInRect = GetSoldiersInScreenRect(rc);
        foreach (Soldier soldier in soldiersInRect)
        {
            if (!CanSelect(soldier))
            {
                continue;
            }

            soldier.ShowSelection(true);
            selectedSoldiers.Add(soldier);
        }
    }

    /// <summary>
    /// Replaces the selection with every entry of the attack map that passes CanSelectAll, without
    /// opening the menu or changing SelectVersion.
    /// </summary>
    public static void SelectAllAttackSoldier()
    {
        UnselectAllSoldiers();

        foreach (var soldierKey in SoldierUtil.attackSoldierMap.Keys)
        {
            var soldier = SoldierUtil.attackSoldierMap[soldierKey];
            if (!CanSelectAll(soldier))
            {
                continue;
            }
            soldier.ShowSelection(true);
            selectedSoldiers.Add(soldier);
        }
        TeachFightGuide.OnSelectAllSoldier();
    }


    //cache
    public static Object AttackRangeCircle
    {
        get
        {
            // Loaded on first use and then kept; Unity's null check also reloads it if the cached
            // asset was destroyed.
            if (_attackRangeCircle == null)
            {
                _attackRangeCircle = AssetManager.GetAsset(RANGE_CIRCLE_PATH, true, null);
            }
            return _attackRangeCircle;
        }
    }

    private const string RANGE_CIRCLE_PATH = "Colliders/FightRadar.prefab";

    /// <summary>
    /// Returns null, not an empty list, when nothing is selected. Otherwise it returns one new
    /// circle per non-null soldier, which the caller owns and must destroy.
    /// </summary>
    public static List<GameObject> ShowSelectedAttackRange(float MultRange)
    {
        if (selectedSoldiers.Count <= 0)
        {
            return null;
        }

        List<GameObject> lstRet = new List<GameObject>();

        for (int i = 0; i < selectedSoldiers.Count; i++)
        {
            if (selectedSoldiers[i] == null)
            {
                continue;
            }
            GameObject circle = AssetManager.Clone(AttackRangeCircle);
            // Parenting makes the circle follow the soldier, 0.09 above its origin.
            circle.transform.parent = selectedSoldiers[i].transform;
            circle.transform.localPosition = new Vector3(0f, 0.09f, 0f);

            // The prefab scale is multiplied by the soldier's range times MultRange: a range of 3
            // with MultRange 2 makes the circle six times its prefab size.
            float range_scale = (float)ArmyNatureData.GetValueByKey(selectedSoldiers[i].StrId, "range") * MultRange;
            circle.transform.localScale *= range_scale;

            lstRet.Add(circle);
        }

        return lstRet;
    }


    /// <summary>
    /// 获取点击到的士兵(无论士兵在哪个HexTile上)
    /// </summary>
    /// <param name="fingerPos"></param>
    /// <returns></returns>
    public static Soldier GetClickedSoldier(Vector2 fingerPos)
    {
        Vector3 cameraEyesightPos = MainCamera.Instance.GetEyesightPos(fingerPos); // 坐标单位：m

        Soldier clickedSoldier = null;

        // The pick comes from a raycast against the UnitSelect layer, so only soldiers with a
        // collider on that layer can be clicked.
        clickedSoldier = GetTappedSoldier(fingerPos);

        if (!CanSelect(clickedSoldier))
        {
            return null;
        }

        return clickedSoldier;
    }

    /// <summary>
    /// 取得指定屏幕矩形内的士兵
    /// </summary>
    /// <param name="rc"></param>
    /// <returns></returns>
    public static List<Soldier> GetSoldiersInScreenRect(Rect rc)
    {
        Dictionary<int, Soldier> soldierMap = GetSoldierMap();
        List<Soldier> lstRet = new List<Soldier>();
        if (soldierMap == null)
        {
            return lstRet;
        }

        foreach (Soldier soldier in soldierMap.Values)
        {
            if (soldier == null)
                continue;

            // Each soldier is tested by one projected point from its transform's local position,
            // so a soldier counts only when that point lies inside the rectangle.
            Vector2 pos = MainCamera.Instance.GetScreenPos(soldier.transform.localPosition);
            if (rc.Contains(pos))
            {
                lstRet.Add(soldier);
            }
        }

        return lstRet;
    }

    /// <summary>
    /// 取得指定屏幕坐标上的士兵
    /// </summary>
    /// <param name="screenPos"></param>
    /// <returns></returns>
    public static List<Soldier> GetSoldiersAtScreenPos(Vector2 screenPos)
    {
        Vector3 eyesightPos = MainCamera.Instance.GetEyesightPos(screenPos);
        // The screen point is projected to the ground, its x and z become the 2D world point, and
        // any soldier collider within 1 unit of it counts.
        List<Soldier> soldiers = GetSoldiersInArea(new Vector2(eyesightPos.x, eyesightPos.z), 1.0f);

        return soldiers;
    }

    public static void MoveSoldiersTo(Vector2 targetPos)
    {
        //限制不能走出区域外
        targetPos = Map.ClampPos(targetPos);

        //需要给服务器发送位置信息
        var soldierPosMap = new Dictionary<string, object>();
        
        var pos3 = new Vector3(targetPos.x, 0.2f, targetPos.y);
        // One scaled integer position is computed once and reported for every soldier, since all
        // of them get the same target.
        Int2 scaledPos = Map.Pos2ScaledInt2(pos3);
        Soldier lastSoldier = null;
        foreach (Soldier soldier in selectedSoldiers)
        {
            if (soldier == null)
            {
                continue;
            }
            soldier.GiveMoveOrder(targetPos, false);

            //记录服务器年兵位置
            List<object> posUnityList = new List<object>();
            posUnityList.Add(scaledPos.x);
            posUnityList.Add(scaledPos.y);
            // The map is keyed by ServerId, each value a two-element list [x, y]; soldiers sharing
            // a ServerId keep only the last entry.
            soldierPosMap[soldier.ServerId] = posUnityList;
            lastSoldier = soldier;
        }

        // lastSoldier stays null when the selection is empty or holds only null entries.
        AudioManager.PlayArmyOrderAudio(lastSoldier); //军队移动音效播放

        //发送移动到某位置的消息
        if (soldierPosMap.Count > 0)
        {
            // No RPC is sent when no soldier received an order.
            C2SSetSoldierPos(soldierPosMap);
        }
    }

    public static void C2SSetSoldierPos(Dictionary<string, object> soldierPosMap)
    { 
        // The whole map is passed as the single RPC argument.
        var param = new List<object>{soldierPosMap};
        TcpRpc.Call(RpcDispatch.RPC_SERVER_SET_SOLDIER_POS, param);
    }

    public static void MoveSoldiersToScreenPos(Vector2 screenPos)
    {
        Vector3 eyesightPos = MainCamera.Instance.GetEyesightPos(screenPos);
        // Ground x and z become the 2D target that MoveSoldiersTo then clamps to the map.
        Vector2 targetPos = new Vector2(eyesightPos.x, eyesightPos.z);

        MoveSoldiersTo(targetPos);
    }

    public static void ShowAllSoldiersSelection(bool show)
    {
        if (selectedSoldiers == null)
        {
            return;
        }

        foreach (Soldier soldier in selectedSoldiers)
        {
            // Null and defense-side entries are skipped.
            if (!CanSelect(soldier))
            {
                continue;
            }

            soldier.ShowSelection(show);
        }

    }

    #endregion





    #region working scene editor方式

    private void Awake()
    {
        mInstance = this;
    }

    #endregion

    

    #region public methods

    public static void Init()
    {
        // The selection is cleared even when the module already exists.
        UnselectAllSoldiers();

        if (mInstance == null)
        {
            ModuleManager.AddModule(typeof (SelectArmy), "SelectArmy");
        }
    }

    public static void Clear()
    {
        UnselectAllSoldiers();
        if (mInstance != null)
        {
            ModuleManager.DelModule(mInstance);
        }
    }

    #endregion

    #region static methods

    public static void OnUIButtonClicked(UIEventSender evtSender)
    {
        // Any UI event whose full name lies under the info panel path drops the selection.
        if (evtSender.GetEventFullName().StartsWith("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel"))
        {
            UnselectAllSoldiers();
        }
    }

    #endregion

    #region 判断鼠标是否点击士兵

    /// <summary>
    /// 取得指定位置上的士兵
    /// </summary>
    /// <param name="worldPos"></param>
    /// <returns></returns>
    public static List<Soldier> GetSoldiersInArea(Vector2 worldPos, float radius)
    {
        // The 2D point's y becomes world z, and the sphere is centered at ground height 0.
        Vector3 cameraEyesightPos = new Vector3(worldPos.x, 0f, worldPos.y);

        Collider[] cols = Physics.OverlapSphere(cameraEyesightPos, radius);
        List<Soldier> lstRet = new List<Soldier>();
        foreach (Collider col in cols)
        {
            // Colliders that do not belong to a soldier are dropped.
            Soldier sdr = SoldierUtil.GetSoldierFromCol(col);
            if (sdr != null)
            {
                lstRet.Add(sdr);
            }
        }
        return lstRet;
    }

    /// <summary>
    /// 取得screenPos对应的士兵
    /// </summary>
    /// <param name="screenPos"></param>
    /// <returns></returns>
    public static Soldier GetTappedSoldier(Vector2 screenPos)
    {
        Soldier sdr = null;

        ray = UnityEngine.Camera.main.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0));
        RaycastHit hitInfo;
        int layerUnitSelect = LayerMask.NameToLayer("UnitSelect");
        // The mask holds only the UnitSelect layer bit, and the first hit along the ray wins; the
        // Soldier component must sit on the hit transform itself.
        if (Physics.Raycast(ray, out hitInfo, float.MaxValue, 1 << layerUnitSelect))
        {
            sdr = hitInfo.transform.GetComponent<Soldier>();
        }

        return sdr;
    }

    #endregion
}
