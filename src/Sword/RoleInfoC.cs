/*
 * Binds the player header widgets (level, nickname, optional gold, VIP level, experience bar and
 * head icon) to a RoleInfo, which defaults to the shared one in RoleModel. Awake caches the
 * widgets and must run before UpdateView, which reads them. While enabled, the component redraws
 * on every USER_DATA broadcast; it stops listening when disabled.
 */
using UnityEngine;

namespace Sword
{
    public class RoleInfoC : MonoBehaviour
    {
        private SpringLabel levelLabel; // 等级
		private UILabel nameLabel; // 昵称
        private SpringLabel goldLabel; // 钻石
        private SpringLabel vipLabel; // vip等级

        private RoleInfo _roleInfo;
        private UISprite LevelTiao;
        private UISprite HeadPic;

        void Awake()
        {
            LevelTiao = GameObjectUtil.GetChild(this.gameObject, "LevelTiao").GetComponent<UISprite>();
            levelLabel = NGUITools.AddMissingComponent<SpringLabel>(GameObjectUtil.GetChild(this.gameObject, "Level"));
			nameLabel = GameObjectUtil.GetChild<UILabel>(this.gameObject, "NickName");
            vipLabel = NGUITools.AddMissingComponent<SpringLabel>(GameObjectUtil.GetChild(this.gameObject, "VipBtn/VIP"));
            HeadPic = GameObjectUtil.GetChild(this.gameObject, "Bg1/Sprite").GetComponent<UISprite>();
            // 不同设备显示不同UI变动
            if (GameObjectUtil.GetChild(this.gameObject, "Gold/Num") != null)
			{
				// Gold is shown only when the layout has a Gold/Num child; UpdateView skips it
				// when goldLabel is null.
				goldLabel = NGUITools.AddMissingComponent<SpringLabel>(GameObjectUtil.GetChild(this.gameObject, "Gold/Num"));
			}
			UpdateView();
        }

        public RoleInfo RoleInfo
        {
            get
            {
                if (_roleInfo == null)
                {
                    _roleInfo = Singleton<RoleModel>.Instance.RoleInfo;
                }
                return _roleInfo;
            }
            set
            {
                // Assigning null makes the getter fall back to RoleModel's info on the next read.
                _roleInfo = value;
                UpdateView();
            }
        }

        public void UpdateView()
        {
            if (RoleInfo !=null)
            {
                levelLabel.Value = RoleInfo.Level;
				nameLabel.text = RoleInfo.NickName;
                if (goldLabel != null)
                {
                    goldLabel.Value = RoleInfo.Gold;
                }
                vipLabel.Value = RoleInfo.Vip;

                // The experience bar and head icon read UserData, not the assigned RoleInfo, so
                // they do not change when a different RoleInfo is set through the property.
                LevelTiao.fillAmount = ExpInfo.GetLevelUpProgress(Singleton<UserData>.Instance.Exp);
                HeadPic.spriteName = RankInfo.GetRankIconByJunGong(Singleton<UserData>.Instance.Jungong);
            }
        }


        

        void change(int n,object arg)
        {
            UpdateView();
        }

        void OnEnable()
        {
            UpdateView();
            GlobalDispatcher.Instance.AddListener(UserDataConsts.USER_DATA, change);
        }

        void OnDisable()
        {
            GlobalDispatcher.Instance.RemoveListener(UserDataConsts.USER_DATA, change);
        }
    }
}
