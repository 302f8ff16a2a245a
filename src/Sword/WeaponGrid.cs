/*
 * Shows a weapon's icon by setting the head sprite to the icon name WeaponConfig gives for the id.
 */
using UnityEngine;

namespace Sword
{
    public class WeaponGrid : MonoBehaviour
    {
        public UISprite SprtFrame;
        public UISprite SprtHead;

        public void Set(string id)
        {
            SprtHead.spriteName = WeaponConfig.GetWeaponIconName(id);
        }
    }
}
