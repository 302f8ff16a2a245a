/*
 * Shows a pirate's name and level on a name plate whose button is hidden on wake; setting PveInfo
 * refreshes the label.
 */
using Sword;
using UnityEngine;

namespace Sword
{
    public class PVEPanelC : MonoBehaviour
    {
        const int canRefreshTime = 129600;
        PveInfo _info = null;
        UILabel nameLabel;
        UIButton btn;
        public PveInfo PveInfo
        {
            get
            {
                return _info;
            }
            set
            {
                _info = value;
                UpdateView();
            }

        }
        void Awake()
        {
            nameLabel = this.gameObject.GetComponentInChildren<UILabel>();
            btn = gameObject.GetComponentInChildren<UIButton>();
            btn.gameObject.SetActive(false);
        }


        public void UpdateView()
        {
            showName();
        }
        void showName()
        {
            // Example: a level 12 pirate named Raider reads "Raider(Lv12)".
            nameLabel.text = string.Format("{0}(Lv{1})", _info.PirateName, _info.PirateLevel);
        }
        public void Click()
        {
        }
    }
}
