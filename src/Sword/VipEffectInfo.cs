/*
 * Holds one effect line's description text and icon sprite name for display.
 */
using UnityEngine;

namespace Sword
{
    public class VipEffectInfo
    {
        public string Desc;
        public string Icon;
    }
}
