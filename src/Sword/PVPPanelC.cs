/*
 * Name plate for a PVP defender, showing name and level, plus a refresh button once more than an
 * hour has passed since the last refresh. Confirming the dialog asks the server for another
 * opponent. Reassigning the same PvpInfo object after its defender changed plays a refresh effect,
 * and the name updates a second later.
 */
using Sword;
using UnityEngine;

namespace Sword
{
    public class PVPPanelC : MonoBehaviour
    {
        const int canRefreshTime = 3600;
        PvpInfo _info = null;
        UILabel nameLabel;
        GameObject btn;
        GameObject effect = null;
        public PvpInfo PvpInfo
        {
            get
            {
                return _info;
            }
            set
            {
               // The same object with a name the label no longer contains means the defender
               // changed in place. On a first assignment with a non-null value, _info is null, so
               // the comparison fails and the unset label is never read.
               bool isMove= _info == value && nameLabel.text.IndexOf(value.DefenseName) == -1;
                _info = value;
                if (isMove)
                {
                    showEffect();
                    Invoke("removeEffect", 1.0f);

                }
                else
                {
                    showName();
                }
                showBtn();
            }

        }
        public void UpdateView() {
            showBtn();
            showName();
        }
        void showName()
        {
            if (nameLabel == null)
                nameLabel = gameObject.GetComponentInChildren<UILabel>();
            nameLabel.text = string.Format("{0}({1})", _info.DefenseName, _info.DefenseLevel);
        }
        void showBtn()
        {
            if (btn == null)
                btn = GameObjectUtil.GetChild(gameObject, "xinxi_name_a/btn");
            var diff = TimeManager.GetServerTime() - _info.lastRefreshTime;
            // Example: a last refresh 3601 seconds ago shows the button; exactly 3600 seconds
            // keeps it hidden.
            btn.SetActive(diff > canRefreshTime);

        }
        public void Click()
        {
            // Rechecks the hour before asking, because the button state only updates when the info
            // is set or the view is refreshed.
            var diff = TimeManager.GetServerTime() - _info.lastRefreshTime;
            if (diff > canRefreshTime)
                AlertDialog.ShowDialog(onReflese, null, "提示", "你确定换一个对手吗？", new string[] { "确定", "返回" }, AlertDialog.Style.Welcome);

        }
        void onReflese(bool isSure, object data)
        {
            if (isSure)
            {
                GalaxyController.ReqReflesePVP(_info.Id);
            }
        }

        void showEffect()
        {
            var asset = AssetManager.GetAsset("Effect/A_New/xinxi_shuaxing.prefab", true) as GameObject;
            effect = AssetManager.Clone(asset) as GameObject;
            effect.transform.parent = gameObject.transform;
            effect.transform.localPosition = Vector3.zero;
            effect.transform.localScale = new Vector3(6, 6, 6);
        }

        void removeEffect()
        {
            // Runs 1 second after showEffect, so the new name appears as the effect is removed.
            showName();
            Destroy(effect);
        }


    }
}
