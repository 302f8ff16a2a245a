/*
 * Each frame, once the side has LeftNum soldiers or fewer, activates Active and deactivates
 * UnActive, and keeps doing so on every later frame.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NewbieGuide
{
    public class NGLeftSoldierCallBack : MonoBehaviour
    {
        public Side side;
        public int LeftNum = 0;
        public GameObject Active;
        public GameObject UnActive;

        void Update()
        {
            List<Soldier> sums = SoldierUtil.GetSoldiersBySide(side);
            if (sums.Count <= LeftNum)
            {
                Active.SetActive(true);
                UnActive.SetActive(false);
            }
        }
    }
}
