/*
 * Plain data for one PvE star; a PirateId above 0 makes GalaxyModel zero that plan's bonuses.
 */
namespace Sword
{
    public class PveInfo
    {
        public string Id;

        public bool IsInScience;    //科技星球是否开启

        public int lastBeAttackedTime; //上次被攻击时间

        public int PirateId;   //海贼Id

        public string PirateName;

        public int PirateLevel;
    }
}
