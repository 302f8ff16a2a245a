/*
 * Builds the soldier entries of the same editor list. The comparer groups SoldierEditInfo values
 * by the type SoldierUtil.GetSoldierTypeFromId derives from the ID, and the item shows that type.
 * Touch dispatches NOTIFY_TOUCH_SOLDIER with the stored info. StageEditorConst holds both event
 * keys, so senders and listeners share the same ints.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Sword
{
    public class SoldierEditInfoComparer : System.Collections.Generic.IEqualityComparer<SoldierEditInfo>
    {
        bool System.Collections.Generic.IEqualityComparer<SoldierEditInfo>.Equals(SoldierEditInfo x, SoldierEditInfo y)
        {
            // Equals and GetHashCode both key on the derived type, which keeps them consistent for
            // hashed collections.
            return SoldierUtil.GetSoldierTypeFromId(x.ID) == SoldierUtil.GetSoldierTypeFromId(y.ID);
        }

        int System.Collections.Generic.IEqualityComparer<SoldierEditInfo>.GetHashCode(SoldierEditInfo obj)
        {
            return SoldierUtil.GetSoldierTypeFromId(obj.ID).GetHashCode();
        }
    }

    public class SoldierEditItem : MonoBehaviour
    {
        private SoldierEditInfo Info;
        public Text TextName;

        public void Init(SoldierEditInfo info)
        {
            Info = info;
            TextName.text = SoldierUtil.GetSoldierTypeFromId(info.ID);
        }

        public void Touch()
        {
            GlobalDispatcher.Instance.Dispatch(StageEditorConst.NOTIFY_TOUCH_SOLDIER, Info);
        }
    }

    public static class StageEditorConst
    {
        /// <summary>
        /// The keys are string hash codes, and string.GetHashCode is not guaranteed stable across
        /// processes, so only compare them within one run.
        /// </summary>
        public static readonly int NOTIFY_TOUCH_BUILDING = "notify_touch_building".GetHashCode();
        public static readonly int NOTIFY_TOUCH_SOLDIER = "notify_touch_soldier".GetHashCode();
    }
}
