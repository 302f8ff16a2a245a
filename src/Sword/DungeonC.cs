/*
 * Displays one dungeon node on a chapter map and handles choosing it for a fight. The node places
 * itself from its DungeonItemInfo and shows the name, reward icon, stars and a connector line to
 * the previous dungeon. Awake caches child widgets by path, so assigning DungeonItemInfo, which
 * calls UpdateView, only works once Awake has run. A dungeon counts as open when IsOpen finds the
 * dungeon flag set, the role level high enough and any required task finished. Clicking a selected
 * node again starts the fight: the star and resource checks run, then the PVE request is sent and
 * the dungeon is stored in DungeonModel.
 */
using UnityEngine;

namespace Sword
{
	public class DungeonC:MonoBehaviour
	{
	    //UI
	    private DungeonItemInfo info;

	    private UILabel nameLabel;

	    private UISprite directer;
	   
	    private UISprite WeaponIcon;
        private UISprite PropIcon;
        private UISprite SicenceIcon;
        private UISprite lockIcon;
        private UISprite centerBossIcon;
        private UISprite centerNormalIcon;

        private GameObject bossEffectGo;
        private GameObject normalEffectGo;

        private TweenPosition tween;

	    private UISprite[] stars;

	    private GameObject effect;

	    public UIButton btn;

        private bool _selected = false;

        /// <summary>
        /// When true, showDirection hides the connector by zeroing its height instead of pointing
        /// it at a predecessor.
        /// </summary>
        private bool isFirst;

        public bool IsFirstIndex
        {
            set 
            {
                isFirst = value;
                // The setter can run before any info is assigned; the null check skips drawing
                // then, and UpdateView applies the flag once info arrives.
                if (info != null) showDirection();
            }
        }
   
        public  DungeonItemInfo DungeonItemInfo
	    {
	        get
	        {
	            return info;
	        }
            set
            {
                // A null assignment is ignored, so the node keeps its previous info and view.
                if(value != null)
                {
                    info = value;
                    UpdateView();
                }
            }
	    }

        void Awake()
        {
            nameLabel = GameObjectUtil.GetChild<UILabel>(gameObject, "fubenname");
            WeaponIcon = GameObjectUtil.GetChild<UISprite>(gameObject, "IconContainer/icon");
            PropIcon = GameObjectUtil.GetChild<UISprite>(gameObject, "IconContainer/icon1");
            SicenceIcon = GameObjectUtil.GetChild<UISprite>(gameObject, "IconContainer/icon2");
            lockIcon = GameObjectUtil.GetChild<UISprite>(gameObject, "IconContainer/icon3");

            centerNormalIcon = GameObjectUtil.GetChild<UISprite>(gameObject, "di/center");
            centerBossIcon = GameObjectUtil.GetChild<UISprite>(gameObject, "di/center_1");

            directer = GameObjectUtil.GetChild<UISprite>(gameObject, "direction/sprite");

            tween = GameObjectUtil.GetChild<TweenPosition>(gameObject, "IconContainer");

            effect = GameObjectUtil.GetChild(gameObject, "scale");
            bossEffectGo = GameObjectUtil.GetChild(effect, "tubiao guang002a");
            normalEffectGo = GameObjectUtil.GetChild(effect, "tubiao guang002");

            // The selection effect starts hidden and is toggled only by the Selected setter.
            effect.SetActive(false);

            btn = gameObject.GetComponentInChildren<UIButton>();

            // Every UISprite under "star" is a star slot, and showStar uses hierarchy order as the
            // slot index.
            stars = GameObjectUtil.GetChild(gameObject, "star").GetComponentsInChildren<UISprite>();
        }

        public void UpdateView()
        {
            if (info == null) return;
            // PosX and PosY are used directly as the local position inside the parent, with z set
            // to 0.
            transform.localPosition = new Vector3(info.PosX, info.PosY);
            showName();
            showIcon();
            showStar();
            showDirection();
            showBtn(); 
        }

        private void showName()
        {
            // The text carries an inline color tag, while the label tint is white when open and a
            // fixed blue when locked.
            nameLabel.text = "[a6f1ff]" + info.Name;
            nameLabel.color = IsOpen() ? Color.white : new Color(81 / 255f, 163 / 255f, 1f);
        }

        private void showStar()
        {
            // Star visibility follows only info.IsOpen, not IsOpen(), so a dungeon locked only by
            // level or task still shows its stars.
            bool isOpen = info.IsOpen;
            byte star = info.Star;
            for (int i = 0; i<stars.Length; i++)
            {
                stars[i].gameObject.SetActive(isOpen);
                // Slots below Star get "star_01" and the rest "star_02"; with Star 2 and three
                // slots, indexes 0 and 1 are filled and index 2 is empty.
                stars[i].spriteName = i < star ? "star_01" : "star_02";
            }
        }

	    private void showIcon()
	    {
	        bool isOpen = IsOpen();
            // Either the lock icon or one reward icon is shown; when locked, all three reward
            // icons are hidden.
            lockIcon.gameObject.SetActive(!isOpen);
            WeaponIcon.gameObject.SetActive(isOpen && info.RewardType == GalaxyConst.RewardType.Weapon);
            PropIcon.gameObject.SetActive(isOpen && info.RewardType == GalaxyConst.RewardType.Prop);
            SicenceIcon.gameObject.SetActive(isOpen && info.RewardType == GalaxyConst.RewardType.Science);
            
            centerBossIcon.gameObject.SetActive(info.IsBoss);
            centerNormalIcon.gameObject.SetActive(!info.IsBoss);
            bossEffectGo.SetActive(info.IsBoss);
            normalEffectGo.SetActive(!info.IsBoss);

            // Every reward type other than Weapon or Prop falls to the science icon here.
            UISprite icon = null;
            switch(info.RewardType)
            {
                case GalaxyConst.RewardType.Weapon:
                    icon = WeaponIcon;
                    break;
                case GalaxyConst.RewardType.Prop:
                    icon = PropIcon;
                    break;
                default:
                    icon = SicenceIcon;
                    break;
            }

            // Locked elements keep their colour but drop to alpha 85/255, about one third, the
            // same dimming the connector uses.
            centerBossIcon.color = isOpen ? Color.white : new Color(1, 1, 1, 85f / 255f);
            centerNormalIcon.color = isOpen ? Color.white : new Color(1, 1, 1, 85f / 255f);
            icon.color = isOpen ? Color.white : new Color(1, 1, 1, 85f / 255f);
	    }

	    private void showDirection()
	    {
            if (isFirst)
            {
                directer.height = 0;
                return;
            }

            bool isOpen = IsOpen();
	        directer.gameObject.SetActive(true);

            // dir points from this node to its predecessor; Atan2(x, y) measures from the +y axis,
            // and negating it gives Unity's z rotation so the sprite's up axis faces the
            // predecessor. With the predecessor directly to the right, dir is (1,0) and the angle
            // is -90°.
            Vector2 dir = info.PreDungeonPos - info.Pos;
            float radian = -Mathf.Atan2(dir.x, dir.y);
            directer.transform.eulerAngles = new Vector3(0, 0, (radian * 180 / Mathf.PI));

            // The line's height is the distance between the nodes, truncated to int; positions
            // (0,0) and (3,4) give a height of 5.
            directer.height = (int)Vector3.Distance(info.PreDungeonPos, info.Pos);

            directer.color = isOpen ? Color.white : new Color(1, 1, 1, 85f / 255f);
	    }

        private void showBtn()
        {

        }

        public void DungeonClick()
        {
            // DungeonChapterC calls this on every node after a click; only the node whose button
            // raised the click gets true, and all others are deselected.
            Selected = UIButton.current == btn;
        }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                effect.SetActive(value);
                // false always clears the selection and stops the tween; true on an unselected
                // node selects it and starts the tween; true on the selected node clears the flag
                // and starts the fight, leaving the effect and tween running.
                if (!value || !_selected)
                {
                    _selected = value;
                    tween.enabled = value;
                }
                else if (_selected && value)
                {
                    _selected = false;
                    fight();
                }
            }
        }

        private void fight()
        {
            AudioManager.PlayOnce("m152");
            // A node with three or more stars refuses to fight and shows a tip instead of sending
            // a request.
            if (info.Star >= 3)
            {
                TinyTip.ShowTips("已经三星通过不可再挑战");
                return;
            }

            // If resource capacity is short, the dialog calls onConfimFight with the player's
            // choice; otherwise the fight goes ahead as if confirmed.
            if (!Singleton<RoleModel>.Instance.RoleInfo.IsResCapactiyEnough)
            {
                AlertDialog.ShowResCapactiyEnough(onConfimFight);
                return;
            }

            onConfimFight(true, null);
        }

        private void onConfimFight(bool isSure, object args)
        {
            if (!isSure) return;
            send();
        }

        private void send()
        {
            // The request is sent first, then this dungeon becomes CurDungeon; when FightBackScene
            // is 0, the galaxy scene's current star is set to the chapter id as a string.
            DungeonController.ReqStartPVE(info.Id);
            Singleton<DungeonModel>.Instance.CurDungeon = info;
            if (info.FightBackScene == 0)
                Singleton<SceneGalaxy>.Instance.CurStarId = info.ChapterId.ToString();
        }

        private void Enable()
        {
            Selected = false;
        }

        // 是否开启
        public bool IsOpen()
        {
            // All three must hold: the dungeon flag, role level at least NeedRoleLevel, and either
            // no task id or a finished task.
            return info.IsOpen && Singleton<RoleModel>.Instance.RoleInfo.Level >= info.NeedRoleLevel && (string.IsNullOrEmpty(info.NeedTaskId) || Singleton<TaskModel>.Instance.IsFinished(info.NeedTaskId));

        }
	}
}
