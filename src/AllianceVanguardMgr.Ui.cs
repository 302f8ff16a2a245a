/*
 * Creates the activity UI from its prefab under the notice UI root on the first call and
 * initialises it. After that, the existing UI is reopened with Open instead.
 */
using UnityEngine;

partial class AllianceVanguardMgr : MonoBehaviour
{
    private void InitUi()
    {
        if (Ui == null)
        {
            string groupName = "AllianceVanguard";
            string prefabPath = "UI/AllianceVanguard/AllianceVanguard";
            string parentPath = "/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel";

            Transform mainUI = UIManager.InstantiateToAnyParent(prefabPath, parentPath, groupName);
            Ui = mainUI.gameObject.AddComponent<AllianceVanguard>();
            Ui.Init();
        }
        else
        {
            Ui.Open();
        }
    }
}
