/*
 * Shows or hides the finger-shaped hint above a building when the ActiveBuilindgFingerTip
 * notification arrives; the hint starts hidden.
 */
using UnityEngine;

namespace Sword
{
	/// <summary>
    /// 建筑上方手指形状提示组件
	/// </summary>
	public class BuildingFingerTip : MonoBehaviour
    {
		public AddPrefabChildComp CompAdded;
				
		public void Awake()
		{
			CompAdded.GOAdded.SetActive(false);
			GlobalDispatcher.Instance.AddListener(BuildingModel.Const.Notify.ActiveBuilindgFingerTip, NotifyShowFingerTip, NotifyEntry.EntryPriority.NORMAL);
		}

        public void OnDestroy()
        {
            GlobalDispatcher.Instance.RemoveListener(BuildingModel.Const.Notify.ActiveBuilindgFingerTip, NotifyShowFingerTip);
        }

		private void NotifyShowFingerTip(int key, object obj)
        {
			// The payload must be a bool; true shows the hint and false hides it.
			CompAdded.GOAdded.SetActive((bool)obj);
        }
	}
}
