/*
 * Renders one fight log row: its title, the time elapsed since the log's server timestamp, a
 * background for the log type, and an attack or defense icon. Clicking a row that is not a PvP
 * attack moves the galaxy view to the log's star over 1 second. After 1.1 seconds it opens
 * GalaxyLogPanel with the entry, just after the move ends.
 */
using UnityEngine;

namespace Sword
{
    public class FightLogItemC : MonoBehaviour
    {
        private FightLogInfo _info;

        private UILabel titleLabel;
        private UILabel timeLable;
        private UISprite bg;
        private GameObject homeAttackedBg;    //星球基地被攻打
        private GameObject sicenceAttackBg;    //星球科技被攻打
        private GameObject attackOtherBg;  //对方被攻打
        private GameObject attackBg;
        private GameObject defenseBg;

        public FightLogInfo FightLogInfo
        {
            get
            {
                return _info;
            }
            set
            {
                // A null log is ignored, keeping the row's current content.
                if (value != null)
                {
                    _info = value;
                    UpdateView();
                }
            }
        }

        void Awake()
        {
            titleLabel = GameObjectUtil.GetChild<UILabel>(gameObject, "Label_title");
            timeLable = GameObjectUtil.GetChild<UILabel>(gameObject, "Label_time");
            homeAttackedBg = GameObjectUtil.GetChild(gameObject, "Container_bg/bg_1");
            sicenceAttackBg = GameObjectUtil.GetChild(gameObject, "Container_bg/bg_2");
            attackOtherBg = GameObjectUtil.GetChild(gameObject, "Container_bg/bg_3");
            // The attack and defense icons are the first and second children of "Icon", chosen by
            // index rather than by name.
            attackBg = GameObjectUtil.GetChild(GameObjectUtil.GetChild(gameObject, "Icon"), 0);
            defenseBg = GameObjectUtil.GetChild(GameObjectUtil.GetChild(gameObject, "Icon"), 1);
            // The row needs a UIButton on the same object for its click to be wired.
            EventDelegate.Add(gameObject.GetComponent<UIButton>().onClick, click);
        }

        public void UpdateView()
        {
            if (_info == null)
                return;
            showTitle();
            showTime();
            showBg();
        }

        private void showTitle()
        {
            titleLabel.text = _info.Title;
        }

        private void showTime()
        {
            // Elapsed time is the current server time minus the log time, formatted once; the
            // label changes only when UpdateView runs again.
            timeLable.text = UtilMath.FormatCdTime(TimeManager.GetServerTime() - _info.Time);
        }

        private void showBg()
        {
            // Each background covers both the success and failure of one log kind; a type outside
            // these three pairs leaves all backgrounds hidden.
            homeAttackedBg.SetActive(_info.Type == FightLogInfo.LogType.Home_defense_fail || _info.Type == FightLogInfo.LogType.Home_defense_succed);
            sicenceAttackBg.SetActive(_info.Type == FightLogInfo.LogType.Sience_defense_fail || _info.Type == FightLogInfo.LogType.Sience_defense_succed);
            attackOtherBg.SetActive(_info.Type == FightLogInfo.LogType.Pvp_attak_fail || _info.Type == FightLogInfo.LogType.Pvp_attak_succed);

            // Only PvP attack types show the attack icon; every other type shows the defense icon.
            if (_info.Type == FightLogInfo.LogType.Pvp_attak_fail || _info.Type == FightLogInfo.LogType.Pvp_attak_succed)
            {
                attackBg.SetActive(true);
                defenseBg.SetActive(false);
            }
            else
            {
                attackBg.SetActive(false);
                defenseBg.SetActive(true);
            }
        }

        private void click()
        {
            // PvP attack logs do nothing on click.
            if (_info.Type == FightLogInfo.LogType.Pvp_attak_fail || _info.Type == FightLogInfo.LogType.Pvp_attak_succed)
                return;
            Singleton<SceneGalaxy>.Instance.MoveToStar(_info.StarId, 1f);
            // Invoke looks the method up by its string name, so renaming openLogPanel stops the
            // panel from opening; the 1.1 s delay follows the 1 s move.
            Invoke("openLogPanel" , 1.1f);
        }

        private Vector2 getEaseFocusAtPos()
        {
            switch(_info.Type)
            {
                case FightLogInfo.LogType.Sience_defense_fail:
                    return new Vector2(0.5f, 0.4f);
                case FightLogInfo.LogType.Sience_defense_succed:
                    return new Vector2(0.3f, 0.3f);
                default:
                    return new Vector2(0.22f, 0.5f);
            }
        }

        private void openLogPanel()
        {
            Singleton<ViewMgr>.Instance.Open("GalaxyLogPanel", new object[] { _info });
        }
    }
}
