/*
 * Keeps RoleInfoPanel open while any instance is enabled. A static counter rises on each enable,
 * and the panel closes only when the counter reaches zero; with two enabled and one disabled, the
 * panel stays open.
 */
using UnityEngine;

namespace Sword
{
    public class RoleInfoPanelC : MonoBehaviour
    {
		public bool IsCanClick = false;
        private static int openCout = 0;
        void OnEnable()
        {
            openCout++;
			Singleton<ViewMgr>.Instance.Open<RoleInfoPanel>(IsCanClick);
        }

        void OnDisable()
        {          
            openCout--; 
            if (openCout <= 0)
            {
				Singleton<ViewMgr>.Instance.Close<RoleInfoPanel>();
            }
        }       
    }
}
