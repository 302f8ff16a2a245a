/*
 * Picks one city building of the configured type at random when enabled, eases the main camera
 * onto it, and shows the click target one second later. Clicking the target selects a building of
 * that type, removes the click listener and swaps the two object groups. OnEnable, the
 * FocusBuilding coroutine and SelectedTarget run in that order and share the chosen building.
 */
using UnityEngine;
using System.Collections;

public class NGSelectBuilding : MonoBehaviour
{
    public GameObject TargetToClick;
    public GameObject[] ToActive;
    public GameObject[] ToUnActive;
    
    public string Type = "b1010";

    private GameObject targetBuilding;

    void OnEnable()
    {
        // The target stays hidden until the camera has had its second to move, so it cannot be
        // clicked early.
        TargetToClick.SetActive(false);
        var buildingList = CityBuildingCtrl.GetBuildingsByType(Type);
        if (buildingList.Count == 0)
        {
            UtilLog.LogWarning("there is no buiding which type is :\t" + Type);
            return;
        }
        // Random.value times Count is truncated to an index; for example, 0.7 with 3 buildings
        // gives 2.1, which becomes index 2.
        int index = (int) (UnityEngine.Random.value * buildingList.Count);
        targetBuilding = buildingList[index].gameObject;
        StartCoroutine(FocusBuilding());
    }

    void SelectedTarget(GameObject go)
    {
        CityBuildingCtrl.RandomSelectOneBuilding(Type);
        // Removing the listener stops further clicks from running this handler again.
        Destroy(TargetToClick.GetComponent<UIEventListener>());
        TargetToClick.SetActive(false);
        for (int i = 0; i < ToActive.Length; ++i)
        {
            ToActive[i].SetActive(true);
        }
        for (int i = 0; i < ToUnActive.Length; ++i)
        {
            ToUnActive[i].SetActive(false);
        }
    } 

    IEnumerator FocusBuilding()
    {
        MainCamera.Instance.EaseFocusAt(targetBuilding.transform.localPosition, 0, new Vector2(0.5f, 0.5f), 1);
        yield return new WaitForSeconds(1);
        TargetToClick.SetActive(true);
        UIEventListener.Get(TargetToClick).onClick += this.SelectedTarget;
    }
}
