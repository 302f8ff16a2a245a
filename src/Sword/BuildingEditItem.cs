/*
 * Builds the building entries of a stage editor list. The comparer treats two BuildingEditInfo
 * values as equal when their IDs match after the last three characters are dropped. Each item
 * shows that trimmed ID and, when touched, dispatches NOTIFY_TOUCH_BUILDING with its info through
 * GlobalDispatcher.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Sword
{
    public class BuildingEditInfoComparer : System.Collections.Generic.IEqualityComparer<BuildingEditInfo>
    {
        bool System.Collections.Generic.IEqualityComparer<BuildingEditInfo>.Equals(BuildingEditInfo x, BuildingEditInfo y)
        {
            // An ID shorter than three characters makes Substring throw.
            return x.ID.Substring(0, x.ID.Length - 3) == y.ID.Substring(0, y.ID.Length  - 3);
        }

        int System.Collections.Generic.IEqualityComparer<BuildingEditInfo>.GetHashCode(BuildingEditInfo obj)
        {
            return obj.ID.Substring(0, obj.ID.Length - 3).GetHashCode();
        }
    }

    public class BuildingEditItem : MonoBehaviour
    {
        public BuildingEditInfo Info;
        public Text TextBuilding;

        public void Init(BuildingEditInfo info)

        {
            Info = info;
            TextBuilding.text = info.ID.Substring(0, info.ID.Length - 3);
        }

        public void Touch()
        {
            GlobalDispatcher.Instance.Dispatch(StageEditorConst.NOTIFY_TOUCH_BUILDING, Info);
        }
    }
}
