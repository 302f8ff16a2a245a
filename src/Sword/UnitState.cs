/*
 * Unit states: idle, start, stop, attack and repel; the default is StateIdle.
 */
namespace Sword
{
    public enum UnitState
    {
        StateIdle,
        StateStart,
        Stop,
        Attack,
        Repel
    }
}
