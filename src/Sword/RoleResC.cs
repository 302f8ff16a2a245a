/*
 * Shows the player's gold, mineral, gas and dark amounts. Each resource also gets a fill bar
 * against building capacity and a tip label with capacity and hourly production. Awake caches all
 * widgets and ends with a first UpdateView. After that, while the component is enabled, the view
 * redraws from the RoleInfo property whenever user data or buildings change; the property defaults
 * to RoleModel's shared info. Capacities and production rates are read from BuildingModel on each
 * redraw rather than cached.
 */
using UnityEngine;

namespace Sword
{
    public class RoleResC : MonoBehaviour
    {
        private SpringLabel goldLabel; // 钻石
        private SpringLabel mineralLabel; // 矿
        private SpringLabel gasLabel; // 气
        private SpringLabel darkLabel; // 暗物质(黑气)

        private SpringSlider mineralSlider; // 矿容量进度条
        private SpringSlider gasSlider; // 气容量进度条
        private SpringSlider darkSlider; // 暗物质容量进度条

        private UILabel mineralTipsLabel;
        private UILabel gasTipsLabel;
        private UILabel darkTipsLabel;

        private Animator animator;
 
        void Awake()
        {
            // 不同设备显示不同UI变动
            if (GameObjectUtil.GetChild(this.gameObject, "Gold/Num") !=null)
            {
                // Gold is optional and shown only when the layout has a Gold/Num child; UpdateView
                // skips it when goldLabel is null.
                goldLabel = NGUITools.AddMissingComponent<SpringLabel>(GameObjectUtil.GetChild(this.gameObject, "Gold/Num"));
            }
            mineralLabel = NGUITools.AddMissingComponent<SpringLabel>(GameObjectUtil.GetChild(this.gameObject, "Mineral/Num"));
            gasLabel = NGUITools.AddMissingComponent<SpringLabel>(GameObjectUtil.GetChild(this.gameObject, "Gas/Num"));
            darkLabel = NGUITools.AddMissingComponent<SpringLabel>(GameObjectUtil.GetChild(this.gameObject, "DarkMatter/Num"));
            mineralSlider = NGUITools.AddMissingComponent<SpringSlider>(GameObjectUtil.GetChild(this.gameObject, "Mineral"));
            gasSlider = NGUITools.AddMissingComponent<SpringSlider>(GameObjectUtil.GetChild(this.gameObject, "Gas"));
            darkSlider = NGUITools.AddMissingComponent<SpringSlider>(GameObjectUtil.GetChild(this.gameObject, "DarkMatter"));


            var mineralTips = GameObjectUtil.GetChild(this.gameObject, "Mineral/MineralTip/Tips");
            var gasTips = GameObjectUtil.GetChild(this.gameObject, "Gas/GasTip/Tips");
            var darkTips = GameObjectUtil.GetChild(this.gameObject, "DarkMatter/DarkMatterTip/Tips");

            // The tip objects are switched on while their UILabel is fetched and then switched off
            // again, so each tip starts hidden until its button shows it.
            mineralTips.SetActive(true);
            gasTips.SetActive(true);
            darkTips.SetActive(true);
            mineralTipsLabel = mineralTips.GetComponent<UILabel>();
            gasTipsLabel = gasTips.GetComponent<UILabel>();
            darkTipsLabel = darkTips.GetComponent<UILabel>();
            mineralTips.SetActive(false);
            gasTips.SetActive(false);
            darkTips.SetActive(false);

            animator = this.gameObject.GetComponent<Animator>();

            UpdateView();
        }

        private RoleInfo _roleInfo;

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
                // Assigning a RoleInfo redraws at once; before Awake has run, the widget fields
                // are still null.
                _roleInfo = value;
                UpdateView();
            }
        }

        public void UpdateView()
        {
            if (RoleInfo != null)
            {
                if (goldLabel !=null)
                {
                    goldLabel.Value = RoleInfo.Gold;
                }
                mineralLabel.Value = RoleInfo.Mineral;
                gasLabel.Value = RoleInfo.Gas;
                darkLabel.Value = RoleInfo.Dark;

                // Amounts include extras. Multiplying by 1f makes this a float division: 500 of
                // 2000 capacity gives 0.25, and an amount over capacity gives a value above 1. A
                // capacity of 0 gives infinity, or NaN when the amount is also 0, rather than an
                // exception.
                mineralSlider.Value = (1f * RoleInfo.Mineral) / Singleton<BuildingModel>.Instance.GetTotalGapacity(CapacityType.Mineral);
                gasSlider.Value = (1f * RoleInfo.Gas) / Singleton<BuildingModel>.Instance.GetTotalGapacity(CapacityType.Gas);
                darkSlider.Value = (1f * RoleInfo.Dark) / Singleton<BuildingModel>.Instance.GetTotalGapacity(CapacityType.DarkMatter);

                // A resource above its total capacity turns its number red, otherwise white; an
                // amount exactly at capacity stays white.
                this.mineralLabel.label.color = RoleInfo.Mineral > Singleton<BuildingModel>.Instance.GetTotalGapacity(CapacityType.Mineral) ? Color.red : Color.white;
                this.gasLabel.label.color = RoleInfo.Gas > Singleton<BuildingModel>.Instance.GetTotalGapacity(CapacityType.Gas) ? Color.red : Color.white;
                this.darkLabel.label.color = RoleInfo.Dark > Singleton<BuildingModel>.Instance.GetTotalGapacity(CapacityType.DarkMatter) ? Color.red : Color.white;

                // Each tip has two lines: total capacity, then production per hour, both read from
                // BuildingModel.
                mineralTipsLabel.text = string.Format("容量：{0}\n产量/小时：{1}",Singleton<BuildingModel>.Instance.GetTotalGapacity(CapacityType.Mineral)
                                                                                ,Singleton<BuildingModel>.Instance.GetTotalProduceSpeedPerHour(CapacityType.Mineral));

                gasTipsLabel.text = string.Format("容量：{0}\n产量/小时：{1}", Singleton<BuildingModel>.Instance.GetTotalGapacity(CapacityType.Gas)
                                                                                ,Singleton<BuildingModel>.Instance.GetTotalProduceSpeedPerHour(CapacityType.Gas));

                darkTipsLabel.text = string.Format("容量：{0}\n产量/小时：{1}",Singleton<BuildingModel>.Instance.GetTotalGapacity(CapacityType.DarkMatter)
                                                                                ,Singleton<BuildingModel>.Instance.GetTotalProduceSpeedPerHour(CapacityType.DarkMatter));
                // The animator flag donghua is true only while the dark total, extras included, is
                // zero or below.
                animator.SetBool("donghua", RoleInfo.Dark <= 0);
            }
        }

        void change(int n, object arg)
        {
            UpdateView();
        }

        void OnEnable()
        {
            UpdateView();
            GlobalDispatcher.Instance.AddListener(UserDataConsts.USER_DATA, change);
            // Building refreshes are also observed because capacity and production come from
            // buildings, not from RoleInfo.
            GlobalDispatcher.Instance.AddListener(BuildingConsts.REFLESE_BUIDING, change);
        }

        void OnDisable()
        {
            // Both listeners are removed on disable, so these events no longer redraw a hidden
            // view.
            GlobalDispatcher.Instance.RemoveListener(UserDataConsts.USER_DATA, change);
            GlobalDispatcher.Instance.RemoveListener(BuildingConsts.REFLESE_BUIDING, change);
        }
    }
}
