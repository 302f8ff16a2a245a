/*
 * Instantiates the activity's UI animation prefab under the main UI root, not the notice root, and
 * keeps its transform in UiAnim.
 */
using UnityEngine;

partial class AllianceVanguardMgr : MonoBehaviour
{
    public Transform UiAnim;

    private void InitUIAnim()
    {
        string groupName = "AllianceVanguardUIAnim";
        string prefabPath = "UI/AllianceVanguard/AllianceVanguardUIAnim";
        string parentPath = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel";

        Transform mainUI = UIManager.InstantiateToAnyParent(prefabPath, parentPath, groupName);
        UiAnim = mainUI;
    }
}
