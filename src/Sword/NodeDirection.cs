/*
 * Four directions in clockwise order from Up, valued 0 to 3.
 */
namespace Sword
{
    public enum NodeDirection
    {
        Up,
        Right,
        Down,
        Left
    }
}
