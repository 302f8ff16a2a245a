using UnityEngine;

namespace Sword
{
    /// <summary>
    /// Base of the galaxy star markers (PVEC, PVPC). Click waits for the select effect (0.2 s) and
    /// then calls OnSelectEffectFinish, which the markers override to act; repeat clicks in between
    /// are dropped.
    /// </summary>
    public class GalaxyBoxC : MonoBehaviour
    {
        public const float SELECT_EFFECT_TIME = 0.2f;

        public DungeonChapterInfo ChapterInfo;

        private bool isSelecting;

        public void Click()
        {
            if (isSelecting)
            {
                return;
            }
            isSelecting = true;
            Invoke("OnSelectEffectFinish", SELECT_EFFECT_TIME);
        }

        public virtual void OnSelectEffectFinish()
        {
            isSelecting = false;
        }

        /// <summary>
        /// Clones the info panel Effect/A_New/name at the marker. With followMarker it becomes a
        /// child of the marker; otherwise it sits beside it under the marker's parent, so it stays
        /// shown when the marker is hidden or scaled.
        /// </summary>
        public GameObject LoadPanel(string name, bool followMarker)
        {
            var asset = AssetManager.GetAsset("Effect/A_New/" + name, true) as GameObject;
            GameObject panel = AssetManager.Clone(asset);
            panel.transform.parent = followMarker ? transform : transform.parent;
            panel.transform.position = transform.position;
            panel.transform.localScale = followMarker ? Vector3.one : transform.localScale;
            return panel;
        }
    }
}
