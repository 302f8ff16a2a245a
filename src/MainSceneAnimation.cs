/*
 * Runs a timed main-city intro that is driven by shared static state. StartAnimation turns off
 * touch on both city controllers, hides the farmers and the 3D UI, and sets isRunning. While
 * isRunning is set, each Update moves the city building root's y to the dibiao object's y times
 * 1.36 and keeps the farmers hidden. Once the timer exceeds 9 seconds, OnAnimationDone restores
 * touch, the farmers, the UI and the building parents.
 */
#region

using Sword;
using UnityEngine;

#endregion

public class MainSceneAnimation : MonoBehaviour
{
    public GameObject dibiao;
    public static bool start;
    /// <summary>
    /// Static, so every instance shares the timer and the flags. Each instance's Update adds its
    /// frame time to the same curTime.
    /// </summary>
    private static float curTime;
    public static bool isRunning;
    private static int MAX_TIME = 9;


    public void Update()
    {
        if (isRunning)
        {
            // 主城下移效果
            if (CityBuildingCtrl.Instance != null)
            {
                Vector3 tmp;
                tmp = CityBuildingCtrl.Instance.gameObject.transform.localPosition;
                var p = tmp.x;
                var q = tmp.y;
                var r = tmp.z;
                var s = dibiao.transform.localPosition.y*1.36f;
                CityBuildingCtrl.Instance.gameObject.transform.localPosition = new Vector3(p, s, r);
            }
            // Called every frame while running, so any farmer shown during the intro is hidden
            // again within a frame.
            BuildingFarmer.HideFarmer();
            FarmerCrystal.HideAllFarmers();
            curTime += Time.deltaTime;
            if (curTime > MAX_TIME) // 依据动画结束后的停频
            {
                OnAnimationDone();
            }
        }
    }

    public void OnAnimationDone()
    {
        UtilLog.LogSpecial("OnAnimationDone");
        isRunning = false;
        BuildingFarmer.ShowFarmer();
        UI3D.Instance.ShowUI();
        CityBuildingCtrl.ResetBuildingsParent();
        FarmerCrystal.ShowAllFarmers();
        FightCtrl.IsExitingFight = false;
        CityBuildingCtrl.Instance.IsCanTouched = true;
        OuterCityCtrl.Instance.IsCanTouched = true;
    }

    public static void StartAnimation()
    {
        MainCamera.Instance.PlayCameraInitEffect();
        
        curTime = 0f;
        CityBuildingCtrl.Instance.IsCanTouched = false;
        OuterCityCtrl.Instance.IsCanTouched = false;
        BuildingFarmer.HideFarmer();
        UI3D.Instance.HideUI();
        FarmerCrystal.HideAllFarmers();
        isRunning = true;
    }
}
