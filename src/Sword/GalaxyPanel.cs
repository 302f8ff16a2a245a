/*
 * Builds and runs the galaxy scene overlay. OnStart clones the galaxy prefab with a role-info
 * panel nested inside it, wires the log, close and back buttons, and subscribes to scene-click and
 * PVP-list notifications. Enable moves every slide tween and the fight log back to their resting
 * positions and starts the PVP countdown. Opening the log slides the UserInfo, liaotian and LogBtn
 * widgets forward; closing it or clicking the scene reverses them. The tween list and searchTween
 * are used by all of these handlers, so OnStart must run before any of them.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Sword
{
    public class GalaxyPanel : GamePanel
    {
        const int totalCd = 14400;
        private FightLogC fightLogC;
        private CountDown countDown;
        private TweenPosition searchTween;
        /// <summary>
        /// Widgets that slide away together while the fight log is open. OnStart records each
        /// tween's from value, and that value serves as the resting position.
        /// </summary>
        private List<TweenPosition> logcTween = new List<TweenPosition>();

        public GalaxyPanel() { }

        protected override void OnStart()
        {
            var asset = AssetManager.GetAsset("UI/Panels/Galaxy/GalaxyPanel");
            var go = AssetManager.Clone(asset);

            var roleInfoAsset = AssetManager.GetAsset("UI/Panels/Role/RoleInfoPanel");
            var roleInfoClone = AssetManager.Clone(roleInfoAsset);
            GameObjectUtil.AddChildToParent(go, roleInfoClone, "RoleInfoPanel");

            GameObjectUtil.AddChildToParent(this.gameObject, go, eView);
            
            // The countdown sits on LogBtn/TimeLabel. showTime restarts it each time Enable runs
            // and each time PVP list data arrives.
            this.countDown = NGUITools.AddMissingComponent<LabelCountDown>( GameObjectUtil.GetChild(go, "LogBtn/TimeLabel"));

            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(go, "LogBtn").onClick, this.openLog);
            this.fightLogC = NGUITools.AddMissingComponent<FightLogC>(GameObjectUtil.GetChild(go, "FightLogPanel/Container"));
            EventDelegate.Add( GameObjectUtil.GetChild<UIButton>(go, "FightLogPanel/Container/CloseBtn").onClick, this.closeLogAndPve);
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(go, "BackBtn").onClick, this.back);

            this.AddNotify(new NotifyEntry { Name = GalaxyConst.GALAXY_SCENE_CLICK, Handler = clickSence });
            this.AddNotify(new NotifyEntry { Name = GalaxyConst.PVP_LIST, Handler = dataIn });

            logcTween.Add(GameObjectUtil.GetChild(roleInfoClone, "UserInfo").GetComponent<TweenPosition>());
            logcTween.Add(GameObjectUtil.GetChild(go, "liaotian").GetComponent<TweenPosition>());
            logcTween.Add(GameObjectUtil.GetChild(go, "LogBtn").GetComponent<TweenPosition>());
            searchTween = GameObjectUtil.GetChild(go, "StarPosition").GetComponent<TweenPosition>();
            // Store each widget's current layout position as its tween start. Enable snaps the
            // widget back to that point, and PlayReverse returns it there.
            foreach(var t in logcTween)
            {
                t.from = t.transform.localPosition;
            }
        }

        protected override void Enable(params object[] openParam)
        {
            // The panel only belongs to the galaxy scene. If it is opened anywhere else, it closes
            // itself before touching any widget.
            if (SceneManager.Instance.CurrentType != SceneType.Galaxy)
            {
                ViewMgr.Instance.Close(eView);
                return;
            }
            // Each time the panel is shown, the fight log is put back at x = -560 before the other
            // widgets are reset.
            this.fightLogC.transform.localPosition = new Vector3(-560, 0, 0);

            foreach (var t in logcTween)
            {
                t.transform.localPosition = t.from;
            }
            showUserInfo();
            searchTween.transform.localPosition = searchTween.from;
            show();
        }

        protected override void Disable()
        {
            close();
        }

        void close()
        {
            if(this.fightLogC != null)
            {
                this.fightLogC.Close();
            }
        }

        private void show()
        {
            showTime();

        }

        private void showTime()
        {
            // Remaining time is the stored PVP fight time minus the server clock. If that time has
            // already passed, the value is negative.
            var cd = GalaxyModel.Instance.PvpFightTime - TimeManager.GetServerTime();
            this.countDown.TotalSecond = cd;
            this.countDown.Run();
        }

        private void openLog()
        {
            hideUserInfo();
            fightLogC.Open();
        }

        private void back()
        {
            ViewMgr.Instance.Close(eView);
            AudioManager.PlaySecondLevelBtnAudio();
            GlobalDispatcher.Instance.Dispatch(GalaxyConst.GO_MAIN_SCENE);
        }

        private void clickSence(int n, object o)
        {
            closeLogAndPve();
        }

        void closeLogAndPve()
        {
            fightLogC.Close();
            searchTween.PlayReverse();
            // Invoke finds the method by its name, so showUserInfo must keep that name. The info
            // widgets start sliding back 0.5 s after the log closes and the search tween reverses.
            this.Invoke("showUserInfo", 0.5f);
        }

        void playTween(bool forward)
        {
            foreach (var t in logcTween)
            {
                t.Play(forward);
            }
        }

        void hideUserInfo()
        {
            this.searchTween.PlayReverse();
            foreach(var t in logcTween)
            {
                t.PlayForward();
            }
        }

        void showUserInfo()
        {
            foreach (var t in logcTween)
            {
                t.PlayReverse();
            }
        }

        void dataIn(int n, object d)
        {
            this.show();
        }
    }
}
