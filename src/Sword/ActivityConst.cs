/*
 * Holds the global event key that ActivityController dispatches whenever month card state changes.
 */
namespace Sword
{
    public class ActivityConst
    {
        public static int MONTH_CARD_DATA = "month_card_data".GetHashCode();
    }
}
