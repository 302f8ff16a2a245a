/*
 * Shows the selected science's name, description, level and progress, plus one tile per
 * prerequisite science. GetRefreshKey supplies the REFRESH_SCIENCE_PREVIEW_VIEW key for refreshes.
 * The top tile and the prerequisite tiles are all built from the ScienceGrid prefab.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Sword
{
    public class SciencePreviewView : ViewWithUniqueRefresh
    {
        enum Node { btn_close, lbl_desc, lbl_title, spr_icon, slider_level, lbl_cur_level };
        ScienceInfo Info;

        UIGrid GridSkillNeed;
        GameObject PrefabSkillNeed;
        ScienceGrid CompGrid;

        protected override void Init()
        {
            RegisterButtonEvent(Node.btn_close, () => ViewMgr.Instance.Close<SciencePreviewPanel>());
            GridSkillNeed = GameObjectUtil.GetChild<UIGrid>(gameObject, "mid");
            PrefabSkillNeed = AssetManager.GetPrefab(ScienceGrid.PREFAB_PATH, true);
            CompGrid = NGUITools.AddMissingComponent<ScienceGrid>(GameObjectUtil.AddPrefabChildTo(GetChild("top/grid"), PrefabSkillNeed));
        }

        protected override void Enable() { }
        protected override void Disable() { }

        #region Init
        protected override void LoadNames()
        {
            AddNames<Node>();
        }
        #endregion

        protected override void Refresh(object param)
        {
            Info = GalaxyModel.Instance.SelectingInfo;

            CompGrid.Info = Info;
            CompGrid.HideBottom();

            loader.SetLabelText(Node.lbl_title, Info.Name);
            loader.SetLabelText(Node.lbl_desc, Info.Desc);
            loader.SetLabelText(Node.lbl_cur_level, "LV." + Info.Level);
            loader.SetSilder(Node.slider_level, Info.LevelPercent);

            // Creates one child per ListPreInfo entry. InitPreSkill and FillPreSkill both add the
            // ScienceGrid only if it is missing, so either may run first.
            ViewTool.ReloadChild(GridSkillNeed, PrefabSkillNeed, Info.ListPreInfo.Count, FillPreSkill, InitPreSkill);
        }

        #region GridPreSkill
        void InitPreSkill(GameObject go, int index)
        {
            NGUITools.AddMissingComponent<ScienceGrid>(go);
        }

        void FillPreSkill(GameObject go, int index)
        {
            var comp = NGUITools.AddMissingComponent<ScienceGrid>(go);

            comp.Info = Info.ListPreInfo[index];
            comp.Name = string.Empty;
            // The level comes from the prerequisite's DicNextInfo, keyed by the science being
            // previewed; for example, an entry of 3 shows LV.3. The name is blanked after Info has
            // refilled it.
            comp.Level = "LV." + comp.Info.DicNextInfo[Info];
        }
        #endregion

        #region Refresh
        protected override int GetRefreshKey()
        {
            return GalaxyModel.Const.Notify.REFRESH_SCIENCE_PREVIEW_VIEW;
        }
        #endregion
    }
}
