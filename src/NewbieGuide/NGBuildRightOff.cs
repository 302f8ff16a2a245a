/*
 * Swaps two object groups while a building of one fixed type is upgrading. Start selects such a
 * building; if it is upgrading, Start hides DisAvaToActive and shows AvaToActive. Update then
 * watches the selected building, and once it stops upgrading, Update restores the groups and
 * disables this object.
 */
using NewbieGuide;
using UnityEngine;

namespace NewbieGuide
{
    public class NGBuildRightOff : MonoBehaviour
    {
        public GameObject[] AvaToActive;
        public GameObject[] DisAvaToActive;

        void Start()
        {
            var building = CityBuildingCtrl.RandomSelectOneBuilding("b1016");
            if (building != null && building.isClientUpgrading)
            {
                for (int i = 0; i < DisAvaToActive.Length; ++i)
                {
                    DisAvaToActive[i].SetActive(false);
                }
                for (int i = 0; i < AvaToActive.Length; ++i)
                {
                    AvaToActive[i].SetActive(true);
                }
            }
        }

        void Update()
        {
            if (CityBuildingCtrl.Instance.SelectedBuilding != null)
            {
                if (!CityBuildingCtrl.Instance.SelectedBuilding.isClientUpgrading)
                {
                    for (int i = 0; i < DisAvaToActive.Length; ++i)
                    {
                        DisAvaToActive[i].SetActive(true);
                    }
                    for (int i = 0; i < AvaToActive.Length; ++i)
                    {
                        AvaToActive[i].SetActive(false);
                    }
                    gameObject.SetActive(false);
                }
            }
            else
            {
                // While nothing is selected, the selection is retried every frame until one
                // exists.
                CityBuildingCtrl.RandomSelectOneBuilding("b1016");
            }
        }
    }
}
