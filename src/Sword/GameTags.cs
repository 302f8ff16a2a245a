/*
 * String constants for Unity tags that identify buildings and building areas.
 */
using UnityEngine;

namespace Sword
{
    internal class GameTags
    {
        public const string BUILDING_TAG = "Building";
        public const string BUILDING_AREA = "BuildArea";
        public const string OUTER_BUILDING_AREA = "OuterBuildArea";
    }
}
