/*
 * Shows one army unit's detail panel. OnStart builds the UI once from a prefab and subscribes to
 * the upgrade notification. Enable receives the ArmyInfo and the name of the view to return to,
 * then show fills the title, description, attribute rows and soldier model. Each attribute row
 * pairs a config value, looked up by column key, with a green bonus taken from TotalBuffModel, and
 * a derived damage-per-second row is appended. close hands control back to the view that was named
 * when the panel opened.
 */
namespace Sword
{
    using UnityEngine;
    using System.Collections.Generic;

    public class ArmyInfoPanel : GamePanel
    {
        //滑动列表父节点
        private GameObject grid;

        //标题
        private UILabel titleLabel;

        //兵种名字
        private UILabel nameLabel;

        //兵种描述
        private UILabel descLabel;

        //人物模型
        private SoldierModelC modelC;

        /// <summary>
        /// Set on each Enable from the first open parameter and read by every show step, so show
        /// must not run before Enable has stored it.
        /// </summary>
        private ArmyInfo armyInfo;

        //从那个界面打开的
        private string fromView;

        /// <summary>
        /// Runs once per panel. It clones the prefab under this panel, caches child widgets by
        /// hierarchy path, and subscribes UpdateView to ARMY_UP_GRADE so the open panel redraws
        /// when a level changes.
        /// </summary>
        protected override void OnStart()
        {
            Object obj = AssetManager.GetAsset("UI/Panels/Army/ArmyInfoPanel");
            GameObject go = AssetManager.Clone(obj);
            GameObjectUtil.AddChildToParent(gameObject, go, eView);

            grid = GameObjectUtil.GetChild(go, "Scroll View/Grid");
            GameObjectUtil.AddClickListener(GameObjectUtil.GetChild<UIButton>(go, "CloseBtn"), close);
            titleLabel = GameObjectUtil.GetChild<UILabel>(go, "Title/SoldierName");
            descLabel = GameObjectUtil.GetChild<UILabel>(go, "Background/Bg6/Label");
            // AddMissingComponent reuses a SoldierModelC already on the child object instead of
            // adding a second one.
            modelC = NGUITools.AddMissingComponent<SoldierModelC>(GameObjectUtil.GetChild(go, "Soldier"));

            AddNotify(new NotifyEntry() { Name = ArmyConst.ARMY_UP_GRADE, Handler = UpdateView });
        }

        /// <summary>
        /// openParam[0] must be an ArmyInfo and openParam[1] must be an object whose ToString gives
        /// a view name. With fewer than two parameters the indexing throws.
        /// </summary>
        protected override void Enable(params object[] openParam)
        {
            Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
            BuildingMenu.Close();
            object[] cast = (object[])openParam;
            armyInfo = cast[0] as ArmyInfo;
            fromView = cast[1].ToString();
            show();
        }

        protected override void Disable()
        {
        }
        #region 窗口关闭
        /// <summary>
        /// Closes this panel and the main-info companion opened in Enable, then reopens the view
        /// stored in fromView, so the user returns to where the panel was launched.
        /// </summary>
        private void close(object obj = null)
        {
            Singleton<ViewMgr>.Instance.Close(eView);
            Singleton<ViewMgr>.Instance.Close(ViewMgr.Old.MainInfo_JustClose);
            Singleton<ViewMgr>.Instance.Open(fromView);
        }
        #endregion


        private void show()
        {
            showTitle();
            showSolderName();
            showSolderDesc();
            showAttrList();
            modelC.SoldierType = armyInfo.Type;
        }

        private void showTitle()
        {
            // Joins name, level number and the level suffix, e.g. level 3 gives the name followed
            // by "3级".
            titleLabel.text = armyInfo.Name + armyInfo.Level + "级";
        }

        private void showSolderName()
        {
        }

        private void showSolderDesc()
        {
            descLabel.text = armyInfo.Des;
        }

        /// <summary>
        /// Each row is a one-entry dictionary mapping a display label to its formatted value. The
        /// finished list is bound to the grid children through BindDataHandler.
        /// </summary>
        private void showAttrList()
        {
            List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();

            Dictionary<string, string> attr = new Dictionary<string, string>();
            attr["人口"] = "population";
            attr["生命值"] = "hp";
            // Takes whichever damage column is larger, with ties going to ground. The same key is
            // reused for the damage-per-second row below.
            string left = armyInfo.AirAttack > armyInfo.GroundAttack ? "air_damage" : "ground_damage";
            attr["攻击力"] = left;
            attr["射程"] = "range";
            attr["攻击范围"] = "damage_target_range";
            attr["移动速度"] = "speed";
            attr["攻击间隔"] = "attackInterval";
            list.AddRange(GetAttrItem(attr));

            // Damage per second is the chosen damage divided by the attack interval, truncated for
            // display. The row is skipped when the interval or the result is not positive.
            // Example: damage 60 and interval 1.5 give 40, and an attack rate of 0.1 adds a green
            // "+4".
            float interval = float.Parse(armyInfo.Attr(armyInfo.Id, "attackInterval").ToString());
            if (interval > 0)
            {
                float dps = float.Parse(armyInfo.Attr(armyInfo.Id, left).ToString()) / interval;
                if (dps > 0)
                {
                    float nextDps = float.Parse(armyInfo.Attr(armyInfo.NextLevelId, left).ToString()) / interval;
                    float buff = dps * Singleton<GalaxyModel>.Instance.GetAttackRate(armyInfo.BuildingType);
                    Dictionary<string, string> item = new Dictionary<string, string>();
                    item["每秒伤害"] = ((int)dps) + (buff > 0 ? "[00ff00]+" + (int)buff + "[-]" : string.Empty);
                    list.Add(item);
                }
            }
            ViewTool.BindData2Childs(grid, null, list.ToArray(), BindDataHandler);
        }

        /// <summary>
        /// Every data item holds a single pair, so the two labels end up showing that pair's key
        /// and value.
        /// </summary>
        private void BindDataHandler(GameObject prefab, object data)
        {
            Dictionary<string, string> item = data as Dictionary<string, string>;
            foreach (var v in item)
            {
                GameObjectUtil.GetChild<UILabel>(prefab, "Label_1").text = v.Key;
                GameObjectUtil.GetChild<UILabel>(prefab, "Label_2").text = v.Value;
            }
        }

        /// <summary>
        /// Keeps only attributes whose current-level value is above zero, so a unit with zero range
        /// or zero population gets no row for it.
        /// </summary>
        private List<Dictionary<string, string>> GetAttrItem(Dictionary<string, string> dic)
        {
            List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();

            foreach (var v in dic)
            {
                if (float.Parse(armyInfo.Attr(armyInfo.Id, v.Value).ToString()) > 0)
                {
                    Dictionary<string, string> item = new Dictionary<string, string>();
                    item[v.Key] = getArrt(v.Value);
                    list.Add(item);
                }
            }
            return list;
        }

        private string getArrt(string attr)
        {
            float buff = 0;
            float v = Util.ToFloat(armyInfo.Attr(armyInfo.Id, attr));
            buff = GetBuff(attr, v);
            // [00ff00]...[-] is NGUI color markup. The bonus is converted with Util.ToInt and
            // shown only when it is positive.
            return v + (buff > 0 ? "[00ff00] + " + Util.ToInt(buff) + "[-]" : string.Empty);
        }

        /// <summary>
        /// Maps an attribute column to its bonus for this unit's type and level. Keys without a
        /// case, such as population, get no bonus.
        /// </summary>
        private float GetBuff(string attrKey, float sourceValue)
        {
            switch (attrKey)
            {
                case "range":
                    return Singleton<TotalBuffModel>.Instance.GetAttackRange_Soldier(armyInfo.Type, armyInfo.Level, sourceValue);
                case "ground_damage":
                case "air_damage":
                    return Singleton<TotalBuffModel>.Instance.GetAttack_Soldier(armyInfo.Type, armyInfo.Level, sourceValue);
                case "defense":
                    return Singleton<TotalBuffModel>.Instance.GetDefend_Soldier(armyInfo.Type, armyInfo.Level, sourceValue);
                case "hp":
                    return Singleton<TotalBuffModel>.Instance.GetHp_Soldier(armyInfo.Type, armyInfo.Level, sourceValue);
                case "attackInterval":
                    return Singleton<TotalBuffModel>.Instance.GetAttackSpeed_Soldier(armyInfo.Type, armyInfo.Level, sourceValue);
                case "speed":
                    return Singleton<TotalBuffModel>.Instance.GetMoveSpeed_Soldier(armyInfo.Type, armyInfo.Level, sourceValue);
                case "damage_target_range":
                    return Singleton<TotalBuffModel>.Instance.GetAOE_Soldier(armyInfo.Type, armyInfo.Level, sourceValue);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Notification handler that ignores its arguments. It redraws only after Enable has set an
        /// ArmyInfo.
        /// </summary>
        public void UpdateView(int notifyName, object args)
        {
            if (armyInfo != null)
            {
                show();
            }
        }
    }
}
