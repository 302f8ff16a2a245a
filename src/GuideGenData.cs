/*
 * Holds one generic UI guide row whose three lists each have a single entry, the soldier list path
 * in the fight UI; GetData builds the table once and caches it.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// GuideGen 表: 通用界面引导, uiList / uiDirection / nodeType 一一对应
/// </summary>
public class GuideGenData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "uiList", "uiDirection", "nodeType" },
                R("1", R("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightCommonUI/SoldierList"), R(0), R(1)));
        }
        return data;
    }
}
