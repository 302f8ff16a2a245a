/*
 * Value-type record of a building's IDs, level, size and x/y position, copied whenever it is
 * assigned.
 */
namespace Sword
{
    public struct BuildingEditInfo
    {
        public string ID;
        public string ResID;
        public int Level;
        public int SizeX;
        public int SizeY;
        public int x;
        public int y;
    }
}
