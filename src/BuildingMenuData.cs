/*
 * Builds the BuildingMenu table on the first call and caches it. The table maps each row id
 * string, such as "b1001_05", to a row dictionary holding "id" and "Buttons". Buttons is an
 * object[] of button id strings in display order. GetValueByKey reads one cell through
 * ConfigMgr.GetCell, and every lookup passes through GetData, so the first lookup also builds the
 * table. Callers get the cached objects themselves, so changing a returned row or array changes it
 * for every later caller.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// BuildingMenu 表: 行 id 为 建筑类型_状态(BuildingState), Buttons 为显示的按钮
/// </summary>
public class BuildingMenuData
{
    /// <summary>
    /// Null until GetData first runs; after that it holds the one shared table for the rest of the
    /// run.
    /// </summary>
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        // The null check means the table is built only once, and every later call returns the same
        // dictionary instance.
        if (data == null)
        {
            // Each R(id, R(buttons...)) becomes one row keyed by its id string, with the inner R
            // kept as the Buttons object[]. Every building type listed has rows for states 01, 05
            // and 06. All 05 rows share the same button list, and so do all 06 rows. b1020 adds
            // states 03 and 07, and b1009 adds 04 and 08. btn02 comes first in every list. A
            // repeated id would replace the earlier row, because Table assigns by key.
            data = Table(new[] { "id", "Buttons" },
                R("b1001_01", R("btn02", "btn01", "btn23", "btn24", "btn27")),
                R("b1001_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b1001_06", R("btn02", "btn17", "btn04")),
                R("b1022_01", R("btn02", "btn01", "btn06", "btn27")),
                R("b1022_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b1022_06", R("btn02", "btn17", "btn04")),
                R("b1002_01", R("btn02", "btn01", "btn06", "btn27")),
                R("b1002_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b1002_06", R("btn02", "btn17", "btn04")),
                R("b1023_01", R("btn02", "btn01", "btn06", "btn27")),
                R("b1023_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b1023_06", R("btn02", "btn17", "btn04")),
                R("b1003_01", R("btn02", "btn01", "btn27")),
                R("b1003_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b1003_06", R("btn02", "btn17", "btn04")),
                R("b1004_01", R("btn02", "btn01", "btn27")),
                R("b1004_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b1004_06", R("btn02", "btn17", "btn04")),
                R("b1005_01", R("btn02", "btn01", "btn27")),
                R("b1005_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b1005_06", R("btn02", "btn17", "btn04")),
                R("b1006_01", R("btn02", "btn01", "btn27")),
                R("b1006_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b1006_06", R("btn02", "btn17", "btn04")),
                R("b1007_01", R("btn02", "btn01", "btn05", "btn08", "btn33", "btn27")),
                R("b1007_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b1007_06", R("btn02", "btn17", "btn04")),
                R("b1013_01", R("btn02", "btn01", "btn21", "btn08", "btn33", "btn27")),
                R("b1013_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b1013_06", R("btn02", "btn17", "btn04")),
                R("b1012_01", R("btn02", "btn01", "btn22", "btn08", "btn33", "btn27")),
                R("b1012_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b1012_06", R("btn02", "btn17", "btn04")),
                R("b1010_01", R("btn02", "btn01", "btn26", "btn32", "btn27")),
                R("b1010_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b1010_06", R("btn02", "btn17", "btn04")),
                R("b1011_01", R("btn02", "btn01", "btn31", "btn27")),
                R("b1011_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b1011_06", R("btn02", "btn17", "btn04")),
                R("b1014_01", R("btn02", "btn01", "btn07", "btn08", "btn27")),
                R("b1014_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b1014_06", R("btn02", "btn17", "btn04")),
                R("b1020_01", R("btn02", "btn01", "btn11", "btn27")),
                R("b1020_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b1020_06", R("btn02", "btn17", "btn04")),
                R("b1020_03", R("btn02", "btn01", "btn11", "btn27")),
                R("b1020_07", R("btn02", "btn01", "btn09", "btn10", "btn27")),
                R("b1008_01", R("btn02", "btn01", "btn27")),
                R("b1008_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b1008_06", R("btn02", "btn17", "btn04")),
                R("b1009_01", R("btn02", "btn01", "btn15", "btn27")),
                R("b1009_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b1009_06", R("btn02", "btn17", "btn04")),
                R("b1009_04", R("btn02", "btn01", "btn15", "btn27")),
                R("b1009_08", R("btn02", "btn01", "btn15", "btn27", "btn16")),
                R("b1016_01", R("btn02", "btn01", "btn27")),
                R("b1016_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b1016_06", R("btn02", "btn17", "btn04")),
                R("b1017_01", R("btn02", "btn01", "btn27")),
                R("b1017_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b1017_06", R("btn02", "btn17", "btn04")),
                R("b1018_01", R("btn02", "btn01", "btn27")),
                R("b1018_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b1018_06", R("btn02", "btn17", "btn04")),
                R("b1019_01", R("btn02", "btn01", "btn27")),
                R("b1019_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b1019_06", R("btn02", "btn17", "btn04")),
                R("b1021_01", R("btn02", "btn01", "btn27")),
                R("b1021_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b1021_06", R("btn02", "btn17", "btn04")),
                R("b3004_01", R("btn02", "btn18", "btn27")),
                R("b3004_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b3004_06", R("btn02", "btn17", "btn04")),
                R("b3005_01", R("btn02", "btn01", "btn18", "btn27")),
                R("b3005_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b3005_06", R("btn02", "btn17", "btn04")),
                R("b3006_01", R("btn02", "btn18", "btn27")),
                R("b3006_05", R("btn02", "btn03", "btn04", "btn29")),
                R("b3006_06", R("btn02", "btn17", "btn04")));
        }
        return data;
    }

    /// <summary>
    /// Returns the cell as object, or null when the row or the column is absent. For example,
    /// GetValueByKey("b1001_06", "Buttons") yields {"btn02", "btn17", "btn04"}, while "b1001_02"
    /// has no row and yields null. The id is turned into its string, so it must not be null.
    /// </summary>
    public static object GetValueByKey(object id, string key)
    {
        return GetCell(GetData(), id, key);
    }
}
