/*
 * Icon tile for one science. Setting Info fills the level, name and two icon sprites through a
 * ComViewLoader created in Awake, so Awake must run before Info is set. Name and Level can
 * overwrite those two labels afterwards.
 */
using UnityEngine;

namespace Sword
{
    public class ScienceGrid : MonoBehaviour
    {
        public const string PREFAB_PATH = "UI/Panels/Galaxy/Science/science_preview_grid.prefab";

        enum Node { lbl_lvl, lbl_name, spr_icon_main, spr_icon_sub };

        ComViewLoader _loader;

        public string Name { set { _loader.SetLabelText(Node.lbl_name, value); } }
        public string Level { set { _loader.SetLabelText(Node.lbl_lvl, value); } }

        ScienceInfo info;
        public ScienceInfo Info
        {
            get { return info; }
            set
            {
                info = value;
                Refresh();
            }
        }

        /// <summary>
        /// Call this after setting Info, because setting Info refills the name and level labels
        /// that this clears.
        /// </summary>
        public void HideBottom()
        {
            Name = string.Empty;
            Level = string.Empty;
        }

        public void Awake()
        {
            _loader = gameObject.AddComponent<ComViewLoader>();
            _loader.AddNames<Node>();
            _loader.LoadWidget();
        }

        void Refresh()
        {
            // A null info logs an error and leaves the previous labels and icons in place.
            if (Info == null)
            {
                Debug.LogError("info is null");
                return;
            }
            _loader.SetLabelText(Node.lbl_lvl, Info.LevelDiviMax);
            _loader.SetLabelText(Node.lbl_name, Info.Name);
            _loader.SetSpriteIcon(Node.spr_icon_main, Info.IconMain);
            _loader.SetSpriteIcon(Node.spr_icon_sub, Info.IconSub);
        }
    }
}
