/*
 * Counts how many more buildings may still be built. It sums, over every building type in
 * BuildGoodData, the limit at the current main castle level minus the number already built.
 */
using UnityEngine;

namespace Sword {
    class UserManager {

        public static int GetCanBuildCount()
        {
            int can_build_num = 0;
            System.Collections.Generic.Dictionary<object, object> data = BuildGoodData.GetData();
            foreach (var k in data)
            {
                string build_type = k.Key.ToString();
                int mainCastleLevel = CityBuildingCtrl.Instance.GetMainCastleLevel();
                int maxNum = BuildNumLimitInfo.GetLimitNum(mainCastleLevel, build_type);
                int curNum = CityBuildingCtrl.Instance.GetCurBuildNumByType(build_type);
                // A limit of 3 with 1 built adds 2. A limit of 2 with 4 built gives -2 and adds
                // nothing, so a type over its limit never lowers the total.
                int n = maxNum - curNum;
                if (n > 0)
                {
                    can_build_num += n;
                }
            }
            return can_build_num;
        }
    }
}
