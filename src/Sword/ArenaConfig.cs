/*
 * Global event keys for arena updates, built from string hash codes.
 */
namespace Sword
{
    internal class ArenaConfig
    {
        public static int HeroRefresh = "HeroRefresh".GetHashCode();

        public static int ArenaReport = "ArenaReport".GetHashCode();
    }
}
