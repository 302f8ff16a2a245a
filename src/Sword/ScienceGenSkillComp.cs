/*
 * Shows the upgrading science's timer and description, ticking each second while GalaxyModel
 * reports an upgrade in progress. Refresh restarts the tick and hides the object when nothing is
 * upgrading. Once the upgrade ends, the tick hides the object and cancels itself.
 */
using UnityEngine;

namespace Sword
{
    public class ScienceGenSkillComp : MonoBehaviour
    {
        public enum Node { lbl_cdtime, lbl_desc, };

        public ScienceInfo Info;

        ComViewLoader Loader;

        public void Awake()
        {
            Loader = gameObject.AddComponent<ComViewLoader>();
            Loader.AddNames<Node>();
            Loader.LoadWidget();
        }

        public void Refresh ()
        {
            CancelInvoke("InvokeCD");
            Info = GalaxyModel.Instance.UpgradingInfo;
            gameObject.SetActive(Info != null && Info.IsUpgrading);
            if (Info != null)
            {
                InvokeRepeating("InvokeCD", 0f, 1f);
            }
        }

        void InvokeCD()
        {
            gameObject.SetActive(Info != null && Info.IsUpgrading);
            if (Info.IsUpgrading)
            {
                Loader.SetLabelText(Node.lbl_cdtime, Info.CDStr);
                Loader.SetLabelText(Node.lbl_desc, Info.Desc);
            }
            else
            {
                CancelInvoke("InvokeCD");
            }
        }
    }
}
