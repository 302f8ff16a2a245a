/*
 * Creates the guide panel from its prefab under the notice UI root on first use and attaches its
 * component. Later calls call Hide(true) on the existing panel instead.
 */
using UnityEngine;

partial class AllianceVanguardMgr : MonoBehaviour
{
    private void InitGuidePanel()
    {
        if (GuideUi == null)
        {
            string groupName = "AllianceVanguardGuide";
            string prefabPath = "UI/AllianceVanguard/AllianceVanguardGuide";
            string parentPath = "/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel";

            Transform mainUI = UIManager.InstantiateToAnyParent(prefabPath, parentPath, groupName);
            GuideUi = mainUI.gameObject.AddComponent<AllianceVanguardGuide>();
            GuideUi.Init();
        }
        else
        {
            GuideUi.Hide(true);
        }
    }
}
