/*
 * Two-value enum for dialog side: Left is 0, Right is 1.
 */
namespace Sword
{
    public enum DialogSide
    {
        Left,
        Right
    }
}
