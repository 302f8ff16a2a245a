/*
 * Plain data for one PvP target; GalaxyModel.UpdatePvp copies every field except ProtectEndTime.
 */
namespace Sword
{
    public class PvpInfo
    {
        public string Id;

        public string DefenseId;

        public string DefenseName;

        public int DefenseLevel;

        public int lastRefreshTime;

        public int ProtectEndTime;  //保护时间
    }
}
