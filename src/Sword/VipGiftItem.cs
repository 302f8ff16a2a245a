/*
 * Shows one VIP gift card in a grid cell and opens its preview when touched.
 */
namespace Sword
{
    using UnityEngine;

    public class VipGiftItem : MonoBehaviour
    {
        public UISprite SprtIcon;
        public UISprite SprtAlreadyBuy;
        public VipGiftInfo Info;
        public GameObject GOBtn;

        public void Touch()
        {
            // Info is wrapped in an object array, and VipPreviewView.Refresh unwraps element 0
            // from it.
            Singleton<ViewMgr>.Instance.Open<VipPreviewPanel>(new object[]{ Info });
        }

        public void Set(VipGiftInfo info)
        {
            Info = info;
            Refresh();
        }

        public void SetIcon(int index)
        {
            // The sprite name is built from the index; for example, 3 gives "VIPka_3".
            SprtIcon.spriteName = "VIPka_" + index;
        }

        void Refresh()
        {
            SetIcon(Info.Index);
            // The bought marker is shown, and the icon color switched, whenever the gift can no
            // longer be bought.
            SprtAlreadyBuy.gameObject.SetActive(!Info.IsCanBuy);
            SprtIcon.color = Util.COLOR.WhiltOrBlack(Info.IsCanBuy);
        }
    }
}
