/*
 * Function kinds such as AttackRance, Attack, Defense, speeds and AOEAttack; None is 0.
 */
namespace WeaponDataStructure
{
    public enum FuncType
    {
        None,
        AttackRance,
        Attack,
        Defense,
        Life,
        AttackSpeed,
        MoveSpeed,
        AOEAttack
    }
}
