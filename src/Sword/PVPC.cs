/*
 * Drives one PVP star through states chosen in UpdateView. No info hides everything. No defender
 * shows a question-mark marker in the star's place. A defender found while the marker still exists
 * plays a one-second reveal. A known defender shows the name panel, plus a shield while it is
 * protected. Visual children are cloned on demand and destroyed when their state ends. Selecting
 * the star ends in mClick, which starts a fight unless the defender is protected, or requests a
 * new opponent list when there is no defender.
 */
using Sword;
using UnityEngine;

namespace Sword
{
    public class PVPC : GalaxyBoxC
    {
        PvpInfo _info;
        GameObject defenserPanel = null;
        GameObject statusGo = null;
        GameObject protectGo = null;
        GameObject effect = null;
        public PvpInfo PvpInfo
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
        void loadPanel()
        {
            defenserPanel = this.LoadPanel("xinxi_name", false);              
        }
        void loadStatusGo()
        {
            var asset = AssetManager.GetAsset("Effect/A_New/xinqiu_wenhao", true) as GameObject;
            statusGo = AssetManager.Clone(asset) as GameObject;
            // The marker is a sibling at the same position and scale, so it stays visible while
            // this object is inactive; its collider and name make it clickable.
            statusGo.transform.parent = gameObject.transform.parent;
            statusGo.transform.localPosition = gameObject.transform.localPosition;
            statusGo.transform.localScale = gameObject.transform.localScale;
            NGUITools.AddMissingComponent<BoxCollider>(statusGo).size = new Vector3(5, 5, 5);
            statusGo.name = "openPvpList";
        }
        void loadProtectGo()
        {
            var asset = AssetManager.GetAsset("Effect/A_New/xinxi_baohuzhao", true) as GameObject;
            protectGo = AssetManager.Clone(asset) as GameObject;
            protectGo.transform.parent = transform;
            protectGo.transform.localScale = Vector3.one;
            protectGo.transform.localPosition = Vector3.zero;
        }
        public void UpdateView()
        {
            if (_info == null)
            {
                hide();
            }
            else if (_info.DefenseName == null)
            {
                // With no defender, only the marker shows.
                hidePanel();
                removeEffect();
                showSatuGo();
                gameObject.SetActive(false);
            }
            else if (statusGo != null)
            {
                // A marker still present means the defender has just been found; effectFinish
                // swaps in the panel after 1 second.
                playEffect();
            }
            else
            {
                gameObject.SetActive(true);
                showPanel();
                // The shield shows while server time is before ProtectEndTime.
                if (TimeManager.GetServerTime() < _info.ProtectEndTime)
                {
                    showProtectGo();
                }
                else
                {
                    removeProtectGo();
                }
            }

        }
        void hide()
        {
            removeStatuGo();
            removeEffect();
            hidePanel();
            gameObject.SetActive(false);
        }
        void showPanel()
        {
            if (defenserPanel == null)
            {
                loadPanel();
            }
            var comp = NGUITools.AddMissingComponent<PVPPanelC>(defenserPanel);
            comp.PvpInfo = _info;
        }
        void hidePanel()
        {
            if (defenserPanel != null)
            {
                Destroy(defenserPanel);
                defenserPanel = null;
            }
        }
        void playEffect()
        {
            if (effect == null)
            {
                var asset = AssetManager.GetAsset("Effect/A_New/xingxi002", true) as GameObject;
                effect = AssetManager.Clone(asset) as GameObject;
            }
            effect.SetActive(true);
            // Placed as a sibling at this star's world position, so it plays while the star object
            // is still inactive.
            effect.transform.parent = transform.parent;
            effect.transform.position = transform.position;
            Invoke("effectFinish", 1.0f);
        }
        void removeEffect()
        {
            Destroy(effect);
            effect = null;
        }
        void showSatuGo()
        {
            if (statusGo == null)
            {
                loadStatusGo();
            }
            statusGo.SetActive(true);
        }
        void removeStatuGo()
        {
            Destroy(statusGo);
            statusGo = null;
        }
        void showProtectGo()
        {
            if (protectGo == null)
            {
                loadProtectGo();
            }
            protectGo.SetActive(true);
        }
        void removeProtectGo()
        {
            Destroy(protectGo);
            protectGo = null;
        }
        void effectFinish()
        {
            // Ends the reveal: the marker and the effect go away, and the star and its name panel
            // appear.
            removeStatuGo();
            gameObject.SetActive(true);
            removeEffect();
            showPanel();
        }
        void onConfimFight(bool isSure, object data)
        {
            if (isSure)
            {
                // Stores the star id in the galaxy scene before requesting the PVP fight.
                Singleton<SceneGalaxy>.Instance.CurStarId = _info.Id;
                GalaxyController.ReqPvpFight(_info.Id);
            }
        }
        public override void OnSelectEffectFinish()
        {
            base.OnSelectEffectFinish();
            mClick();
        }
        void mClick()
        {
            if (_info.DefenseName != null)
            {
                // A protected defender only produces a tip asking the player to wait.
                if (TimeManager.GetServerTime() < _info.ProtectEndTime)
                {
                    TinyTip.ShowTips(_info.DefenseName + "属于被保护状态，不可挑战，请等待");
                    return;
                }
                if (!Singleton<RoleModel>.Instance.RoleInfo.IsResCapactiyEnough)
                {
                    AlertDialog.ShowResCapactiyEnough(onConfimFight);                  
                }
                else
                {
                    onConfimFight(true, null);
                }

            }
            else
            {
                GalaxyController.ReqOpenNewPVPList();
            }
        }

        int VipFreeTime()
        {
            return 0;
        }
        int coolTime()
        {
            // Example: with PvpFightTime 20000 seconds ahead of server time and VipFreeTime 0, the
            // result is 20000 - 12600 = 7400.
            var res = Singleton<GalaxyModel>.Instance.PvpFightTime - TimeManager.GetServerTime() - VipFreeTime() - 12600;
            return res;
        }
    }
}
