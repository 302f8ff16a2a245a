/*
 * Shows population against capacity, plus the unit list, for three building types, each in its own
 * label and grid. Enable records which view opened the panel so that close can reopen it. With no
 * open parameter, close returns to the main info view.
 */
using UnityEngine;

namespace Sword
{
    public class ArmyWarehousePanel : GamePanel
    {
        GameObject soldierGrid;

        GameObject chariotGrid;

        GameObject warcraftGrid;

        UILabel soldierLabel;

        UILabel chariotLabel;

        UILabel warcraftLabel;

        string fromView;

        protected override void OnStart()
        {
            var res = AssetManager.GetAsset("UI/Panels/Army/ArmyWarehousePanel");
            var thisPanel = AssetManager.Clone(res);
            GameObjectUtil.AddChildToParent(this.gameObject, thisPanel, eView);

            soldierGrid = GameObjectUtil.GetChild(thisPanel, "binglichangku/shibing/danwei");
            chariotGrid = GameObjectUtil.GetChild(thisPanel, "binglichangku/zhanche/danwei");
            warcraftGrid = GameObjectUtil.GetChild(thisPanel, "binglichangku/zhanjian/danwei");

            soldierLabel = GameObjectUtil.GetChild<UILabel>(thisPanel, "binglichangku/shibing/Sprite/renkou/Label_renkou");
            chariotLabel = GameObjectUtil.GetChild<UILabel>(thisPanel, "binglichangku/zhanche/Sprite/renkou/Label_renkou");
            warcraftLabel = GameObjectUtil.GetChild<UILabel>(thisPanel, "binglichangku/zhanjian/Sprite/renkou/Label_renkou");

            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(thisPanel, "CloseBtn").onClick, close);
        }

        protected override void Enable(params object[] openParam)
        {
            if (openParam.Length > 0)
            {
                // The first parameter is stored as its ToString text and passed to ViewMgr.Open
                // when the panel closes.
                fromView = openParam[0].ToString();
            }
            else
            {
                fromView = ViewMgr.Old.MainInfo_JustOpen.ToString();
            }
            show();
        }

        void close()
        {
            Singleton<ViewMgr>.Instance.Close<ArmyWarehousePanel>();
            Singleton<ViewMgr>.Instance.Open(fromView);
        }

        protected override void Disable()
        {

        }

        void show()
        {
            var building = Singleton<BuildingModel>.Instance.GetSingleBuildingByType("b1007");
            // The label shows current population over the CONCENTRATED_TROOP capacity, with the
            // current value in NGUI colour markup. For example, 12 and 40 give "[64da1c]12[-]/40".
            // A missing building shows capacity 0, but population is still read from ArmyModel.
            soldierLabel.text = string.Format("[64da1c]{0}[-]/{1}", Singleton<ArmyModel>.Instance.GetCurPopulationByBuildType("b1007"), building != null ? building.GetCapacity(CapacityType.CONCENTRATED_TROOP) : 0);

            building = Singleton<BuildingModel>.Instance.GetSingleBuildingByType("b1013");
            chariotLabel.text = string.Format("[64da1c]{0}[-]/{1}", Singleton<ArmyModel>.Instance.GetCurPopulationByBuildType("b1013"), building != null ? building.GetCapacity(CapacityType.CONCENTRATED_TROOP) : 0);

            building = Singleton<BuildingModel>.Instance.GetSingleBuildingByType("b1012");
            warcraftLabel.text = string.Format("[64da1c]{0}[-]/{1}", Singleton<ArmyModel>.Instance.GetCurPopulationByBuildType("b1012"), building != null ? building.GetCapacity(CapacityType.CONCENTRATED_TROOP) : 0);

            showArmyList();
        }

        void showArmyList()
        {
            // Each grid's children are bound to the ArmyInfo list for its building type through
            // BindDataHandler.
            ViewTool.BindData2Childs(soldierGrid, null, Singleton<ArmyModel>.Instance.GetArmyInfoByBuildingType("b1007").ToArray(), BindDataHandler);
            ViewTool.BindData2Childs(chariotGrid, null, Singleton<ArmyModel>.Instance.GetArmyInfoByBuildingType("b1013").ToArray(), BindDataHandler);
            ViewTool.BindData2Childs(warcraftGrid, null, Singleton<ArmyModel>.Instance.GetArmyInfoByBuildingType("b1012").ToArray(), BindDataHandler);
        }

        void BindDataHandler(GameObject prefab, object data)
        {
            // AddMissingComponent adds the item component only when it is absent, so repeated
            // shows reuse it and just replace its ArmyInfo.
            ArmyWarehouseItmC itmC =  NGUITools.AddMissingComponent<ArmyWarehouseItmC>(prefab);
            itmC.ArmyInfo = data as ArmyInfo;
        }
    }
}
