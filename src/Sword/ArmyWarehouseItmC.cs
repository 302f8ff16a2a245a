/*
 * Shows one warehouse entry as an icon plus a count written as "x" followed by the number.
 * Assigning a non-null ArmyInfo redraws it. Child lookups happen lazily on the first UpdateView,
 * so the setter works even before any Unity callback has run.
 */
using UnityEngine;

namespace Sword
{
    /// <summary>
    /// 仓库系统的item
    /// </summary>
    public class ArmyWarehouseItmC : MonoBehaviour
    {
        private UILabel levelLabel;
        private UILabel numberLabel;
        private UISprite sprite;
        /// <summary>
        /// This flag guards init, so the child lookups run once per component.
        /// </summary>
        private bool isInited = false;

        private ArmyInfo armyInfo;

        public ArmyInfo ArmyInfo
        {
            get { return armyInfo; }
            set
            {
                if(value == null)
                {
                    return;
                }
                armyInfo = value;
                UpdateView();
            }
        }

        void init()
        {
            numberLabel = GameObjectUtil.GetChild<UILabel>(gameObject, "Label_shuliang");
            sprite = GameObjectUtil.GetChild<UISprite>(gameObject, "Sprite_Icon");
            isInited = true;
        }

        public void UpdateView()
        {
            if(!isInited)
            {
                init();
            }
            if(armyInfo != null)
            {
                showNumber();
                showIcon();
                
            }

        }

        private void showNumber()
        {
            // For example, a Num of 12 is shown as "x12".
            numberLabel.text = string.Format("x{0}", armyInfo.Num);
        }

        private void showIcon()
        {
            ViewTool.SetSprite(sprite, armyInfo.Icon);
        }
    }
}
