using UnityEngine;

/// <summary>
/// Guide markers of the mission guides: a finger on a UI button (2D), an arrow over a building in
/// the city (3D) and a finger over a point of the fight scene (hand). One of each exists at a
/// time; putting it again moves it.
/// </summary>
public class GuideUtil
{
    const string FINGER_PREFAB = "UI/Common/FingerNew.prefab";
    const string ARROW_PREFAB = "UI/Common/GuideArrow.prefab";
    const string UI_CAMERA_PATH = "/ALL_UI/UIRoot/Camera";
    const string STRETCH_PANEL_PATH = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel";

    static GameObject finger2D;
    static GameObject arrow3D;
    static GameObject hand;

    public static void PutGuideOnUi(Transform target)
    {
        if (!target)
        {
            return;
        }
        if (!finger2D)
        {
            finger2D = AssetManager.Clone(FINGER_PREFAB);
        }
        Place(finger2D, target);
        finger2D.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Puts the arrow at a world position in the city; with focus the camera also centres on it.
    /// </summary>
    public static void PutGuideOnBuilding(Vector3 position, bool focus)
    {
        if (!arrow3D)
        {
            arrow3D = AssetManager.Clone(ARROW_PREFAB);
        }
        arrow3D.SetActive(true);
        arrow3D.transform.position = position;
        if (focus)
        {
            MainCamera.Instance.FocusAtCenter(position);
        }
    }

    /// <summary>
    /// A separate arrow that the caller keeps and destroys itself.
    /// </summary>
    public static GameObject PutGuideOnBuildingSelfManage(Vector3 position)
    {
        GameObject arrow = AssetManager.Clone(ARROW_PREFAB);
        arrow.transform.position = position;
        return arrow;
    }

    /// <summary>
    /// Shows the finger on the UI over a world position of the scene.
    /// </summary>
    public static void PutHandGuideAtPos(Vector3 worldPos)
    {
        if (!hand)
        {
            hand = AssetManager.Clone(FINGER_PREFAB);
        }
        Place(hand, UIManager.GetUITransform(STRETCH_PANEL_PATH));
        Vector2 screenPos = MainCamera.Instance.GetScreenPos(worldPos);
        Camera uiCamera = UIManager.GetUITransform(UI_CAMERA_PATH).GetComponent<Camera>();
        hand.transform.position = uiCamera.ScreenToWorldPoint(screenPos);
    }

    static void Place(GameObject marker, Transform parent)
    {
        marker.SetActive(true);
        marker.transform.parent = parent;
        marker.transform.localScale = Vector3.one;
    }

    public static void Hide2D()
    {
        Destroy(ref finger2D);
    }

    public static void Hide3D()
    {
        Destroy(ref arrow3D);
    }

    public static void HideHand()
    {
        Destroy(ref hand);
    }

    public static void Clear()
    {
        Hide2D();
        Hide3D();
        HideHand();
    }

    static void Destroy(ref GameObject marker)
    {
        if (marker)
        {
            Object.Destroy(marker);
        }
        marker = null;
    }
}
