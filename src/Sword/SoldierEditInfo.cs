/*
 * Value-type record that holds only a soldier's string ID.
 */
namespace Sword
{
    public struct SoldierEditInfo
    {
        public string ID;
    }
}
