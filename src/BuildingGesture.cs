/*
 * Logs where a drag's screen position, cast as a ray from the main camera, hits an object named
 * "BuildArea"; it always returns true.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingGesture : MonoBehaviour
{
    public BuildingBase Building
    {
        get;
        set;
    }

    public bool OnDragMove(object param)
    {
        UtilLog.LogWarning("OnDragMove" + Building.gameObject.name);
        // param must be a List<object> whose element at index 1 is the Vector2 screen position;
        // any other shape throws on the cast.
        List<object> paramObjList = (List<object>)param;
        Vector2 pos = (Vector2)paramObjList[1];
        Ray ray = Camera.main.ScreenPointToRay(pos);
        RaycastHit[] hits = Physics.RaycastAll(ray);
        foreach (RaycastHit hit in hits)
        {
            if (hit.transform.gameObject.name == "BuildArea")
            {
                UtilLog.LogWarning(hit.point);
            }

        }
        
        return true;
    }
}
