/*
 * Drives one PVE star in the galaxy view in one of two modes. A PveInfo shows a named star that is
 * either a research target, with an effect and a science panel, or a pirate-held star with a
 * 24-hour countdown. A DungeonChapterInfo shows an open chapter with only its name. Each setter
 * hides the star on null; otherwise it loads the child panels it needs on demand and destroys the
 * others. Selecting the star ends in mClick, which starts a pirate fight, opens the star's button
 * panel or opens the chapter's PVE panel.
 */
using Sword;
using UnityEngine;

namespace Sword
{
    public class PVEC : GalaxyBoxC
    {
        GameObject piratePanelGo = null;
        GameObject pirateTimeGo = null;
        GameObject sciencePanel = null;
        GameObject effect = null;
        public PveInfo _info = null;
        DungeonChapterInfo _chapterInfo = null;
        public PveInfo PveInfo
        {
            get
            {
                return _info;
            }
            set
            {
                _info = value;
                if (_info == null)
                {
                    hide();
                }
                else
                {
                    gameObject.SetActive(true);
                    showPiratePanel();
                    // A PirateId of 0 or below marks a research star; above 0 marks a pirate-held
                    // star with a countdown.
                    if (_info.PirateId <= 0)
                    {
                        playEffect();
                        showSiencePanel();
                        closeTimePanel();
                    }
                    else if (_info.PirateId > 0)
                    {
                        removeEffect();
                        closeSiencePanel();
                        showTimePanel();
                    }
                }

            }

        }

        public DungeonChapterInfo DungeonChapterInfo
        {
            get { return _chapterInfo; }
            set
            {
                _chapterInfo = value;
                // A closed chapter is handled the same way as no chapter.
                if (_chapterInfo == null || !_chapterInfo.IsOpen)
                {
                    hide();
                }
                else
                {
                    gameObject.SetActive(true);
                    closeSiencePanel();
                    closeTimePanel();
                    showPiratePanel();
                }
            }
        }

        void Awake()
        {

        }


        public void UpdateView()
        {

        }
        void hide()
        {
            removeEffect();
            closePiratePanel();
            closeSiencePanel();
            gameObject.SetActive(false);
        }
        private void playEffect()
        {

            if (effect == null)
            {
                var asset = AssetManager.GetAsset("Effect/A_New/xingqiu_keyan", true) as GameObject;
                effect = AssetManager.Clone(asset) as GameObject;
            }
            effect.transform.parent = gameObject.transform;
            effect.transform.localPosition = Vector3.zero;
        }

        void removeEffect()
        {
            Destroy(effect);
            effect = null;
        }
        void showSiencePanel()
        {
            if (sciencePanel == null)
            {
                loadSiencePanel();

            }
            var comp = sciencePanel.GetComponent<ScienceC>();
            comp.PlanIndex = Util.ToInt(_info.Id);
        }

        void closeSiencePanel()
        {
            Destroy(sciencePanel);
            sciencePanel = null;
        }
        void showPiratePanel()
        {
            if (piratePanelGo == null)
            {
                loadPiratePanel();
            }
            piratePanelGo.SetActive(true);
            var lb = piratePanelGo.GetComponentInChildren<UILabel>();
            // When both infos are set, PveInfo wins, and the name comes from the chapter looked up
            // by its id.
            if (_info != null)
                lb.text = Singleton<DungeonModel>.Instance.GetChapterById(Util.ToInt(_info.Id)).Name;
            else
                lb.text = _chapterInfo.Name;
        }
        void showTimePanel()
        {
            if (pirateTimeGo == null)
            {
                loadPirateTimeGo();
            }

            // The countdown runs on the label under the time panel; when it ends, a fresh PVE list
            // is requested.
            var cmp = NGUITools.AddMissingComponent<LabelCountDown>(GameObjectUtil.GetChild(pirateTimeGo, "haidao_time/label"));
            EventDelegate.Add(cmp.onFinish, countDonwFinish);
            // Remaining seconds of a one-day window from the last attack: an attack 3600 seconds
            // ago leaves 86400 - 3600 = 82800.
            cmp.TotalSecond = _info.lastBeAttackedTime + 86400 - TimeManager.GetServerTime();
            cmp.Run();
        }

        void closeTimePanel()
        {
            Destroy(pirateTimeGo);
            pirateTimeGo = null;
        }
        void closePiratePanel()
        {
            Destroy(piratePanelGo);
            piratePanelGo = null;
        }

        void loadPiratePanel()
        {
            piratePanelGo = this.LoadPanel("xinxi_name", false);
            // Hides the first button found in the name panel.
            piratePanelGo.GetComponentInChildren<UIButton>().gameObject.SetActive(false);
        }
        void loadPirateTimeGo()
        {
            pirateTimeGo = this.LoadPanel("xinxi_haidao", true);
        }
        void loadSiencePanel()
        {
            sciencePanel = this.LoadPanel("xingxi_keji", true);
        }

        void openPanel()
        {
            Singleton<ViewMgr>.Instance.Open<GalaxyButtonPanel>(new object[] { _info });

        }
        void openPvePanel()
        {
            Singleton<ViewMgr>.Instance.Close<GalaxyPanel>();
            // Closes the galaxy panel, then opens the PVE panel with the chapter and the galaxy
            // panel's name.
            Singleton<ViewMgr>.Instance.Open<PvePanel>(new object[] { _chapterInfo, "GalaxyPanel" });

        }
        void onConfimFight(bool isSure, object data)
        {
            if (isSure)
            {
                // Stores the star id in the galaxy scene before requesting the pirate fight.
                Singleton<SceneGalaxy>.Instance.CurStarId = _info.Id;
                GalaxyController.ReqFightPirate(_info.Id);
            }
        }

        public void mClick()
        {
            // PveInfo is checked first, so a star carrying both infos behaves as a PVE star.
            if (_info != null)
            {
                if (_info.PirateId > 0)
                {
                    // When resource capacity is short, a confirmation dialog comes first;
                    // otherwise the fight starts directly.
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
                    openPanel();
                }
            }
            else if (_chapterInfo != null)
            {

                openPvePanel();
            }

        }

        public override void OnSelectEffectFinish()
        {
            // The base class's selection effect finishes before the click action runs.
            base.OnSelectEffectFinish();
            mClick();
        }

        void countDonwFinish()
        {
            GalaxyController.ReqPVEList();
        }
    }
}
