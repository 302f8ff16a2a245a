/*
 * Clears the city's building selection through CityBuildingCtrl. An unconfirmed building is
 * deselected and destroyed, a selected one is only deselected, and both references are set to
 * null.
 */
using UnityEngine;

namespace Sword {
    public class BuildingManager : Singleton<BuildingManager> {

        public void DoSelect(BuildingBase building)
        {
            // Deselects the given building and then calls HideBase again.
            building.Deselect();
            CityBuildingCtrl.Instance.HideBase();
        }

        public void DoSelectCurrentBuilding()
        {
            if (CityBuildingCtrl.Instance == null)
                return;
            CityBuildingCtrl.Instance.HideBase();
            if (CityBuildingCtrl.Instance.unconfirmedBuilding != null)
            {
                // Deselect runs before Destroy is requested, so the building is still live while
                // it is deselected.
                DoSelect(CityBuildingCtrl.Instance.unconfirmedBuilding);
                Object.Destroy(CityBuildingCtrl.Instance.unconfirmedBuilding.gameObject);
                CityBuildingCtrl.Instance.unconfirmedBuilding = null;
            }
            if (CityBuildingCtrl.Instance.SelectedBuilding != null)
            {
                DoSelect(CityBuildingCtrl.Instance.SelectedBuilding);
                CityBuildingCtrl.Instance.SelectedBuilding = null;
            }
        }
    }
}
