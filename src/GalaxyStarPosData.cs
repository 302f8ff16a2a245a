/*
 * Supplies the galaxy screen's layout table, one row per planet (ids "1" to "10") and per box
 * (Box1 to Box12), each with a position, scale and rotation triple. GetData builds the table on
 * its first call and caches it in the static field, so every later caller gets the same dictionary
 * instance.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// GalaxyStarPos 表: 星系界面星球与宝箱(Box+序号 1-12)的位置
/// </summary>
public class GalaxyStarPosData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            // Planets step 80 along x from -320 to 400 while z cycles 50, 100, 0; boxes step 60
            // from -330 to 330 with z alternating -200 and -250, so they form a zigzag row below
            // the planets. Every row uses scale 1 and no rotation.
            data = Table(new[] { "id", "position", "localScale", "eulerAngles" },
                R("1", R(-320, 0, 50), R(1, 1, 1), R(0, 0, 0)),
                R("2", R(-240, 0, 100), R(1, 1, 1), R(0, 0, 0)),
                R("3", R(-160, 0, 0), R(1, 1, 1), R(0, 0, 0)),
                R("4", R(-80, 0, 50), R(1, 1, 1), R(0, 0, 0)),
                R("5", R(0, 0, 100), R(1, 1, 1), R(0, 0, 0)),
                R("6", R(80, 0, 0), R(1, 1, 1), R(0, 0, 0)),
                R("7", R(160, 0, 50), R(1, 1, 1), R(0, 0, 0)),
                R("8", R(240, 0, 100), R(1, 1, 1), R(0, 0, 0)),
                R("9", R(320, 0, 0), R(1, 1, 1), R(0, 0, 0)),
                R("10", R(400, 0, 50), R(1, 1, 1), R(0, 0, 0)),
                R("Box1", R(-330, 0, -200), R(1, 1, 1), R(0, 0, 0)),
                R("Box2", R(-270, 0, -250), R(1, 1, 1), R(0, 0, 0)),
                R("Box3", R(-210, 0, -200), R(1, 1, 1), R(0, 0, 0)),
                R("Box4", R(-150, 0, -250), R(1, 1, 1), R(0, 0, 0)),
                R("Box5", R(-90, 0, -200), R(1, 1, 1), R(0, 0, 0)),
                R("Box6", R(-30, 0, -250), R(1, 1, 1), R(0, 0, 0)),
                R("Box7", R(30, 0, -200), R(1, 1, 1), R(0, 0, 0)),
                R("Box8", R(90, 0, -250), R(1, 1, 1), R(0, 0, 0)),
                R("Box9", R(150, 0, -200), R(1, 1, 1), R(0, 0, 0)),
                R("Box10", R(210, 0, -250), R(1, 1, 1), R(0, 0, 0)),
                R("Box11", R(270, 0, -200), R(1, 1, 1), R(0, 0, 0)),
                R("Box12", R(330, 0, -250), R(1, 1, 1), R(0, 0, 0)));
        }
        return data;
    }
}
