using UnityEngine;

namespace Sword
{
    /// <summary>
    /// Makes an item cell tappable: a tap opens the item info panel for ItemID.
    /// </summary>
    public class ViewItemComp : MonoBehaviour
    {
        public string ItemID;

        void OnClick()
        {
            if (string.IsNullOrEmpty(ItemID))
            {
                return;
            }
            ViewMgr.Instance.Open<ItemInfoPanel>(ItemID);
        }
    }
}
