using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// GalaxyStarPos 表: 星系界面星球与宝箱(Box+序号)的位置
/// </summary>
public class GalaxyStarPosData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "position", "localScale", "eulerAngles" },
                R("1", R(-320, 50, 0), R(1, 1, 1), R(0, 0, 0)),
                R("2", R(-240, 100, 0), R(1, 1, 1), R(0, 0, 0)),
                R("3", R(-160, 0, 0), R(1, 1, 1), R(0, 0, 0)),
                R("4", R(-80, 50, 0), R(1, 1, 1), R(0, 0, 0)),
                R("5", R(0, 100, 0), R(1, 1, 1), R(0, 0, 0)),
                R("6", R(80, 0, 0), R(1, 1, 1), R(0, 0, 0)),
                R("7", R(160, 50, 0), R(1, 1, 1), R(0, 0, 0)),
                R("8", R(240, 100, 0), R(1, 1, 1), R(0, 0, 0)),
                R("9", R(320, 0, 0), R(1, 1, 1), R(0, 0, 0)),
                R("10", R(400, 50, 0), R(1, 1, 1), R(0, 0, 0)),
                R("Box0", R(-300, -200, 0), R(1, 1, 1), R(0, 0, 0)),
                R("Box1", R(-150, -200, 0), R(1, 1, 1), R(0, 0, 0)),
                R("Box2", R(0, -200, 0), R(1, 1, 1), R(0, 0, 0)),
                R("Box3", R(150, -200, 0), R(1, 1, 1), R(0, 0, 0)),
                R("Box4", R(300, -200, 0), R(1, 1, 1), R(0, 0, 0)));
        }
        return data;
    }
}
