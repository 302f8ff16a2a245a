/*
 * Places Create and Cancel buttons over the building being dragged. Init must run first: it finds
 * the hud panel or builds it from a prefab. It then caches the buttons, the UI camera and the
 * dragged building's "Hud" anchor, and hides the buttons; later calls reuse that cached state.
 */
using UnityEngine;

public class BuildingHud
{
    static private Camera uiCamera;
    static private Transform buildingHud;

    static private Transform buildingCreateBtn;
    static private Transform buildingCancelCreateBtn;

    static public Transform BuildingCreateBtn
    {
        get
        {
            return buildingCreateBtn;
        }
    }

    static private Transform hud;
    static private float btnWidth;

    static public void Init()
    {
        uiCamera = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera").GetComponent<Camera>();
        buildingHud = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/BuildingHud");
        if (buildingHud == null)
        {
            string childName = UtilString.GetChildName("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/BuildingHud");
            buildingHud = UIManager.GetOrCreateUI(UtilString.GetParentPath("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/BuildingHud"), childName, BuildingUtil.GetBuildingUIPrefabPath(childName));
        }
        if (buildingHud != null)
        {
            buildingHud.localScale = new Vector3(1,1,1);
            buildingCreateBtn = buildingHud.Find("Create");
            buildingCancelCreateBtn = buildingHud.Find("Cancel");
            // Half the gap between the two buttons is 0.7 of the Create sprite's width; for
            // example, a width of 100 gives 70.
            btnWidth = buildingCreateBtn.GetComponent<UISprite>().width * 0.7f;
            HideCreateCancelBtn();
            hud = CityBuildingCtrl.Instance.DraggingBuildingBase.transform.Find("Hud");
        }
        else
        {
            UtilLog.LogError("can't find building hud");
        }
    }

    /// <summary>
    /// Uses the cached buttons without null checks, unlike HideCreateCancelBtn, so it needs a
    /// successful Init.
    /// </summary>
    static public void ShowCreateCanelBtn()
    {
        buildingCreateBtn.gameObject.SetActive(true);
        buildingCancelCreateBtn.gameObject.SetActive(true);
    }

    static public void HideCreateCancelBtn()
    {
        if (buildingCreateBtn != null)
        {
            buildingCreateBtn.gameObject.SetActive(false);
            buildingCancelCreateBtn.gameObject.SetActive(false);
        }
    }

    static public void UpdateCreateCancelBtnPos()
    {
        // Maps the anchor from world to viewport through the main camera, then back to world
        // through the UI camera, so the buttons sit over the building on screen.
        Vector3 position = MainCamera.Instance.camera.WorldToViewportPoint(hud.position);
        Vector3 p1_2 = uiCamera.ViewportToWorldPoint(position);
        buildingCancelCreateBtn.position = p1_2;

        // Reads the result in local space, floors x and y and zeroes z. With an anchor at local
        // (12.6, -40.2) and btnWidth 70, Cancel lands at (-58, -41) and Create at (82, -41).
        position = buildingCancelCreateBtn.localPosition;
        position.x = Mathf.FloorToInt(position.x);
        position.y = Mathf.FloorToInt(position.y);
        position.z = 0;
        buildingCancelCreateBtn.localPosition = new Vector3(position.x - btnWidth, position.y, position.z);
        buildingCreateBtn.localPosition = new Vector3(position.x + btnWidth, position.y, position.z);
    }
}
