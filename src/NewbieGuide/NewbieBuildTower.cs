/*
 * Runs named building-tutorial commands. SendCommand uses Unity's SendMessage to invoke the Cmd
 * method with the given name on the last awakened instance, but only while the guide is running.
 * The commands open the building shop or its defense tab, place one fixed shop item, confirm it,
 * select a building of one fixed type and finish its build at once, or deselect.
 */
using System.Collections;
using NewbieGuide;
using Sword;
using UnityEngine;

namespace NewbieGuide
{
    public class NewbieBuildTower : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; SendCommand requires that Awake has already run.
        /// </summary>
        private static NewbieBuildTower mInstance = null;
        void Awake()
        {
            mInstance = this;
        }

        public static void SendCommand(string CmdName)
        {
            if (!NewbieGuideCtrl.IsRunningGuide())
            {
                return;
            }
            // SendMessage calls every method with this name on this GameObject's components, and
            // by default Unity logs an error when none receives it.
            mInstance.SendMessage(CmdName);
        }

        public void CmdOpenBuildShop()
        {
            ViewMgr.Instance.Open(ViewMgr.Old.BuildingShop);
            BuildingShop.DisDraggableshop();
        }

        public void CmdOpenDefBuildShop()
        {
            ViewMgr.Instance.Open(ViewMgr.Old.BuildingShop_OpenDefendBuildingShop);
        }

        public void CmdCreateNewBuilding()
        {
            // CreatNewBuilding receives the good id and its shop item transform, in that order.
            ArrayList obj = new ArrayList();
            string goodId = "s3001";
            var tr = BuildingShop.GetItemTransformByGoodId(goodId);
            obj.Add(goodId);
            obj.Add(tr);
            BuildingShop.CreatNewBuilding(obj);
        }

        public void CmdConfirmBuilding()
        {
            // Confirming first means the newly placed building can be among the candidates for the
            // following selection.
            CityBuildingCtrl.ConfirmCreateBuilding(null);
            CityBuildingCtrl.RandomSelectOneBuilding("b1016");
        }

        /// <summary>
        /// 加速回调
        /// </summary>
        public void CmdRightOffBuild()
        {
            // Selects a building when none is selected, so that SelectedBuilding is set before the
            // immediate finish.
            if (CityBuildingCtrl.GetSelectedBuilding() == null)
            {
                CityBuildingCtrl.RandomSelectOneBuilding("b1016");
            }
            AudioManager.PlayFirstLevelBtnAudio();
            CityBuildingCtrl.Instance.SelectedBuilding.TryFinishImmediately();
        }

        public void CmdDeselectBuild()
        {
            BuildingManager.Instance.DoSelectCurrentBuilding();
        }
    }
}
