/*
 * Front door for views. Open filters out blocked names and broadcasts the open, then passes the
 * name to a registered controller or, if there is none, to the view container. Close and the other
 * methods forward to the same ViewContainer, and the typed overloads turn enum values or panel
 * types into names. Init must run first so that the UI roots exist and the view controllers are
 * registered.
 */
using UnityEngine;

namespace Sword
{
    public class ViewMgr : Singleton<ViewMgr>
    {
        /// <summary>
        /// Names of old-style views. A member with an underscore encodes Type_Method, so renaming a
        /// member changes which static method is called.
        /// </summary>
        public enum Old
        {
            ArenaCtrl,
            ArmyResearchCtrl_Show,
            CashShop,
            CashShop_OpenResShop,
            CashShop_OpenProtectShop,
            CashShop_OpenTimeShop,
            StarcraftFundCtrl,
            BuildingMenu_ShowMenu,
            BuildingMenu,
            BuildingInfoCtrl,
            BuildingInfoCtrl_OpenWith,
            BuildingInfoCtrl_OpenVisit,
            BuildingUpgradeCtrl,
            BuildingUpgradeCtrl_OpenWith,
            BuildingUpgradeCtrl_OpenVisit,
            BuildingShop,
            BuildingShop_OpenDefendBuildingShop,
            BuildingShop_OpenArmyBuildingShop,
            LoginActivity,
            LoginReward,
            LoginReward_JustOpen,
            LoginSignedReward,
            LoginContinuousSignedReward,
            GoldenCompass,
            DiscountSale,
            UniversSuperSoldier,
            Ranking_OpenExploitRank,
            Ranking_OpenAssemblyRank,
            FirstCharge,
            SevenDaysEvent,
            ChargeRewards,
            WeaponSystem,
            LoginCDKReward,
            SingledayConsume,
            Ranking_OpenFightGodRank,
            PlaneOfMoney,
            FightChooseCtrl,
            TrainArmyCtrl,
            SoldierInfoCtrl,
            MainInfo,
            MainInfo_JustOpen,
            MainInfo_JustClose,
            MonthCard,
            FightCommonUI,
            AccountInformation,
            Ranking,
            StrengthGuide,
            VipCtrl,
            TroopReview,
            Notice,
            Email,
            Settings,
            SciencePanel,
            ScienceDetailPanel,
            SciencePreviewPanel,
        }

        /// <summary>
        /// Members become view names through ToString, so each one must match a config entry and,
        /// for a new-style view, a Sword class with the same name.
        /// </summary>
        public enum New
        {
            Login,
            Arena,
            Bag,
            LogoPanel,
        }

        private GameObject allUIRoot;
        private GameObject uiroot;
        /// <summary>
        /// Both containers are created with the manager, and every Controller shares them through
        /// its static constructor.
        /// </summary>
        public ViewContainer view = new ViewContainer();
        public ControllerContainer ctrl = new ControllerContainer();

        public GameObject AllUIRoot
        {
            get
            {
                // Unity's null check also treats a destroyed object as missing, so a destroyed
                // root is found again.
                if (!allUIRoot)
                {
                    allUIRoot = GameObject.Find("ALL_UI");
                }
                return allUIRoot;
            }
        }

        public void Init()
        {
            view.Init();
            Singleton<FightController>.Instance.Init();
            //view controller
            new ArenaController().Register();
            new LoginController().Register();
            new RankController().Register();
            new BagController().Register();
        }
        public void AddTo(PANEL_ROOT_TAG tag, GameObject child)
        {
            view.AddTo(tag, child);
        }

        public void InitPanelWithRoot(PANEL_ROOT_TAG tag, GameObject child)
        {
            view.InitPanelWithRoot(tag, child);
        }
        public bool IsOpen(string viewName)
        {
            return view.IsOpen(viewName);
        }

        // 打开一个面板
        public void Open(string eView, params object[] openParam)
        {
            UtilLog.LogNormal("Open " + eView);

            // These names show an error dialog saying the feature is not open yet, and are not
            // opened.
            if (eView == Old.CashShop_OpenTimeShop.ToString() ||
                eView == Old.StrengthGuide.ToString() ||
                eView == Old.Notice.ToString())
            {
                AlertDialog.ShowDialog(null, null, "提示", "该系统功能暂未开放，敬请期待！", new string[] { "确定" }, AlertDialog.Style.Error);
                return;
            }


            // VipCtrl is only logged as blocked. The method returns without dispatching or opening
            // anything.
            if (eView == Old.VipCtrl.ToString())
            {
                UtilLog.LogSpecial("屏蔽 " + eView + " 界面");
                return;
            }

            // The open notice goes out before the view opens, with the name as its payload.
            GlobalDispatcher.Instance.Dispatch(GlobalNotifyName.VIEW_OPEN,eView);
            // A registered controller takes precedence. It opens its view through the view
            // container under its own key, not back through this method.
            var con = ctrl.GetController(eView);
            if (con != null)
            {
                UtilLog.LogNormal("has controller");
                con.Open(openParam);

            }
            else
            {
                UtilLog.LogNormal("open");
                view.Open(eView, openParam);
            }
            UtilLog.LogNormal("end Open " + eView);
        }

        public void Open<T>(params object[] param) where T : GamePanel
        {
            // Uses the bare class name without its namespace, so the panel type's name must match
            // the view name.
            Open(typeof(T).Name, param);
        }
        public void Open(Old view, params object[] param)
        {
            Open(view.ToString(), param);
        }
        public void Open(New view, params object[] param)
        {
            Open(view.ToString(), param);
        }
        // 关闭一个面板
        public void Close(string eView)
        {
            // Closing skips the blocked-name checks, the controllers and the open notice, and goes
            // straight to the container.
            view.Close(eView);
        }
        public void Close<T>() where T : GamePanel
        {
            Close(typeof(T).Name);
        }
        public void Close(Old view)
        {
            Close(view.ToString());
        }

        public void Close(New view)
        {
            Close(view.ToString());
        }

        public void ClearView(ViewBase obj)
        {
            view.ClearView(obj);
        }
        public void Update()
        {
            view.Update();
        }

        /// <summary>
        /// Closes every cached new-style view that is active. Old-style views are not closed here.
        /// </summary>
        public void CLoseAll()
        {
            view.CloseAllPanels();
        }
        ViewBase GetView(string eView)
        {
            // This private string lookup never creates a view, and the public overload accepts
            // only New names.
            return view.GetViewByPool(eView);
        }
        public ViewBase GetView(New n)
        {
            return GetView(n.ToString());
        }

        public static void Refresh()
        {
            // Broadcasts a refresh notice with no payload.
            GlobalDispatcher.Instance.Dispatch(GlobalNotifyName.VIEW_NOTIFY_REFRESH, null);
        }

        public void SetUIRootCamera(object arg)
        {
            // arg must be a boxed bool, or the cast throws. Every camera under the UI root,
            // including inactive ones, is switched on or off, and the root is looked up once and
            // then cached.
            bool isEnable = (bool)arg;
            if (uiroot == null)
            {
                uiroot = GameObject.Find("/ALL_UI/UIRoot");
            }
            var cas = uiroot.GetComponentsInChildren<Camera>(true);
            for (int i = 0; i < cas.Length; i++)
            {
                cas[i].enabled = isEnable;
            }


        }
    }
}
