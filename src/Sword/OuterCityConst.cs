/*
 * Colors that tint outer-city building bases; SELECTED and NORMAL are the same cyan, and Invalid
 * is red.
 */
using UnityEngine;

namespace Sword
{
    // 外城常量
    public struct OuterCityConst
    {
        public struct BuildingBaseColor
        {
            public static Color SELECTED = new Color(0, 1, 1, 1);      // 蓝色
            public static Color NORMAL = new Color(0, 1, 1, 1);
            public static Color Invalid = Color.red;                  // 红色
        }
    }
}
