/*
 * Turns a screen tap into a move order for the currently selected soldiers. While the component is
 * enabled it listens for taps and ignores those on UI, those made with no attack-side soldier
 * selected, and those on a city or outer-city building. Any other tap sends the selection to the
 * tapped ground point and plays a touch effect there. The selection itself lives in SelectArmy;
 * this component reads it and, on a building tap, clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using Sword;

public class MoveArmy : MonoBehaviour
{
    void OnEnable()
    {
        FingerManager.RegisterEvent(FingerManager.GestureType.Tap, 2000, OnTapMoveArmy);
    }

    void OnDisable()
    {
        // Unregisters with the same gesture and number used in OnEnable.
        FingerManager.UnregisterEvent(FingerManager.GestureType.Tap, 2000);
    }

    private bool OnTapMoveArmy(object param)
    {
        if (UIManager.IsUITouched())
        {
            return false;
        }

        if (!SelectArmy.HaveSelectedSoldier())
        {
            return false;
        }

        List<object> args = (List<object>)param;
        // Only the position at index 1 is read from the gesture arguments.
        Vector2 fingerPos = (Vector2)args[1];// args[1]代表触摸位置

        if (!IsCanMoveArmy(fingerPos))
        {
            return false;
        }

        SelectArmy.MoveSoldiersToScreenPos(fingerPos);
        Vector3 pos = fingerPos;
        TouchEffectComp.Instance.Touch(pos);

        // True only when a move order was actually issued.
        return true;
    }

    private bool IsCanMoveArmy(Vector2 fingerPos)
    {
        Vector3 hitPositon;
        BuildingBase building;
        bool hit = CityBuildingCtrl.Instance.GetHitInfo(fingerPos, out hitPositon, out building);

        OuterBuilding outerBuilding = OuterCityCtrl.Instance.GetHitBuilding(fingerPos);

        // A building tap also drops the whole selection, so a following tap on open ground moves
        // nothing.
        if ((hit && building != null) || outerBuilding)
        {
            SelectArmy.UnselectAllSoldiers();
            return false;
        }

        return true;
    }

    #region MonoBehaviour callbacks

    private void Awake()
    {
        mInstance = this;
    }

    #endregion

    #region public methods

    public static void Init()
    {
        if (mInstance == null)
        {
            ModuleManager.AddModule(typeof(MoveArmy), "MoveArmy");
        }
    }

    public static void Clear()
    {
        if (mInstance != null)
        {
            ModuleManager.DelModule(mInstance);
        }
    }

    private static MoveArmy mInstance = null;

    #endregion


}
