/*
 * Four panel root tags and their _DIRECT forms; each _DIRECT value equals its base plus 4.
 */
namespace Sword
{
    public enum PANEL_ROOT_TAG
    {
        ROOT_HUD,
        ROOT_POPUP,
        ROOT_NOTIFY,
        ROOT_TOP,
        ROOT_HUD_DIRECT,
        ROOT_POPUP_DIRECT,
        ROOT_NOTIFY_DIRECT,
        ROOT_TOP_DIRECT
    }
}
