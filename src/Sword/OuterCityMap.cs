/*
 * Sets the outer-city grid at 150 by 150 cells, with an inner-city square from 40 to 110 on each
 * axis. It moves building footprints so that they stay on the map and outside that square.
 */
using UnityEngine;

namespace Sword
{
    /// <summary>
    /// 外城
    /// </summary>

    public static class OuterCityMap
    {
        public const int MAP_SIZE = 150;
        public const int MAP_HALF_SIZE = 75;

        public static Int2 MAP_CENTER = new Int2(75, 75);
        public static Int2 MAP_OFFSET = new Int2(40, 40);

        /// <summary>
        /// 外城是一个150*150的二维网格，城内城内建筑必须在内城内，不允许跨界
        /// </summary>
        /// <param name="coor">建筑立足点坐标（最左下角的点）</param>
        /// <param name="size">建筑尺寸</param>
        /// <returns>合法坐标值</returns>
        public static Int2 AdjustCoor(Int2 coor, Int2 size)
        {
            Int2 res = coor;
            int right = coor.x + size.x;
            int top = coor.y + size.y;
            // First clamps the footprint onto the map, e.g. x 148 with width 4 becomes 146.
            if (coor.x < 0) coor.x = 0;
            if (coor.y < 0) coor.y = 0;
            if (right > MAP_SIZE) coor.x = MAP_SIZE  - size.x;
            if (top > MAP_SIZE)  coor.y = MAP_SIZE  - size.y;

            right = coor.x + size.x;
            top = coor.y + size.y;
            // A clamped footprint that overlaps the inner square is pushed out across the side
            // nearest its lower-left corner. Example: (45,100) with size 4x4 gives distances 5,
            // 65, 10 and 60, so x becomes 40-4 = 36. Ties go to left, then vright, bottom and
            // hright.
            if (IsHorizontalInCity(coor.x, right) && IsVerticalInCity(coor.y, top))  
            {
                int left = coor.x - OuterCityMap.MAP_OFFSET.x - 1 + 1;
                int vright = OuterCityMap.MAP_SIZE - OuterCityMap.MAP_OFFSET.x - coor.x - 1 + 1 ;
                int bottom = OuterCityMap.MAP_SIZE - OuterCityMap.MAP_OFFSET.y - coor.y - 1 + 1;
                int hright = coor.y - OuterCityMap.MAP_OFFSET.y - 1 + 1;
                int min = Mathf.Min(left, vright, bottom, hright);

                if (min == left)
                {
                    coor.x = OuterCityMap.MAP_OFFSET.x - size.x;
                }
                else if (min == vright)
                {
                    coor.x = OuterCityMap.MAP_SIZE - OuterCityMap.MAP_OFFSET.x;
                }
                else if (min == bottom)
                {
                    coor.y = OuterCityMap.MAP_SIZE - OuterCityMap.MAP_OFFSET.y;
                }
                else if (min == hright)
                {
                    coor.y = OuterCityMap.MAP_OFFSET.y - size.y;
                }
            }

            return coor;
        }

        private static bool IsHorizontalInCity(int left, int right)
        {
            // Open-interval overlap with the span 40 to 110, so a footprint that only touches an
            // edge counts as outside.
            return left < MAP_SIZE - MAP_OFFSET.x && right  > MAP_OFFSET.x;
        }

        private static bool IsVerticalInCity(int bottom,int top)
        {
            return top  > MAP_OFFSET.y && bottom < MAP_SIZE - MAP_OFFSET.y;
        }
    }
}
