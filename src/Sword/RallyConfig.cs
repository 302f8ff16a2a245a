/*
 * Holds static rally settings: event ids derived from the hash codes of their names, plus a start
 * coordinate, RPC codes and a 32-cell coordinate window that init picks depending on whether the
 * current rally is in the main city. init must run before any of these bounds or codes are read.
 */
namespace Sword
{
    /// <summary>
    /// 集結時とデポのサイズを定義する
    /// </summary>
    class RallyConfig
    {
        public static int RefreshRally = "RefreshRally".GetHashCode();
        public static int RefreshRallyMark = "RefreshRallyMark".GetHashCode();
        public static int RefreshRallyMarkVisit = "RefreshRallyMarkVisit".GetHashCode();
        public static int RefreshRallyMarkPVP = "RefreshRallyMarkPVP".GetHashCode();
        public static int UpdateRallyMark = "UpdateRallyMark".GetHashCode();

        public static Int2 StartCoor;
        public static int MIN_X;
        public static int MAX_X;
        public static int MIN_Y;
        public static int MAX_Y;
        public static int RPC_CHANGE;
        public static int RPC_EXCHANGE;
        public static int RPC_CLEAR;

        public static void init()
        {

            if( RallyController.IsMainCity )
            {
                StartCoor = new Int2( 4 + Map.OutOffset, -46 );
                RPC_CHANGE = 4001;
                RPC_EXCHANGE = 4002;
                RPC_CLEAR = 4003;
            }
            else
            {
                StartCoor = new Int2( 20, 18 );
                RPC_CHANGE = 4021;
                RPC_EXCHANGE = 4022;
                RPC_CLEAR = 4023;
            }

            // The window spans 32 cells from StartCoor on each axis. Outside the main city that
            // gives x from 20 to 52 and y from 18 to 50; in the main city y runs from -46 to -14.
            MIN_X = StartCoor.x;
            MAX_X = StartCoor.x + 32;
            MIN_Y = StartCoor.y;
            MAX_Y = StartCoor.y + 32;
        }
    }
}
