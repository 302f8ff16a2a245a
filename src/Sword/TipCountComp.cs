using UnityEngine;

namespace Sword
{
    /// <summary>
    /// Red badge with a number; a count of zero or less hides it.
    /// </summary>
    public class TipCountComp : MonoBehaviour
    {
        private UILabel label;
        private int count;

        void Awake()
        {
            label = GetComponentInChildren<UILabel>(true);
        }

        public int Count
        {
            get { return count; }
            set
            {
                count = value;
                if (label != null)
                    label.text = count.ToString();
                gameObject.SetActive(count > 0);
            }
        }
    }
}
