/*
 * Teaches the player to drag the selected city building. Start shows the building's base status
 * and a guide pointer on it. Stop either keeps or hides the base status, then ends the city guide.
 * A tap on UI or on any other building stops the guide with the base status hidden, while
 * beginning a move stops it with the base status kept.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveBuildingGuide : MonoBehaviour 
{
    #region 拖动建筑物教学

    public static void Start()
    {
        if (CityBuildingCtrl.Instance.SelectedBuilding != null)
        {
            CityBuildingCtrl.Instance.ShowBaseStatus(true);
            GuideUtil.PutGuideOnBuilding(CityBuildingCtrl.Instance.SelectedBuilding.Hud3D.position, true);
        }
    }

    static void Stop(bool maintainBaseStatus)
    {
        CityBuildingCtrl.Instance.ShowBaseStatus(maintainBaseStatus);

        CityGuide.Instance.StopGuide();
    }

    public static bool OnTap(System.Object param)
    {
        if (UIManager.IsUITouched())
        {
            Stop(false);
            return false;
        }

        List<System.Object> paraList = (List<System.Object>)param; ;

        Vector2 pos = (Vector2)paraList[1];

        Vector3 hitPos;
        BuildingBase hitBuilding = null;
        bool hit = CityBuildingCtrl.Instance.GetHitInfo(pos, out hitPos, out hitBuilding);

        // Only the hit building is compared, and the hit flag and position do not affect the
        // outcome.
        if (hitBuilding != CityBuildingCtrl.Instance.SelectedBuilding)
        {
            Stop(false);
            return false;
        }

        // A tap on the selected building keeps the guide running; every path returns false, so no
        // tap goes further.
        return false;   //返回true，点击事件传递下去；返回false，点击事件在此终止
    }

    public static void OnBuildingMoveBegin()
    {
        Stop(true);
    }
    #endregion
}
