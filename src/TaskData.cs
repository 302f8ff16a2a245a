/*
 * GetData builds the task table on its first call and returns the same dictionary afterwards. Each
 * row lists its 19 values in column order. Only task 1 fills the guide columns: uiList holds the
 * create button's full scene path and uiName its node name. Tasks 2 and 3 leave those columns
 * empty.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// Task 表: 主线任务
/// </summary>
public class TaskData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            data = Table(new[] { "id", "name", "desc", "finishDesc", "tips", "type", "icon", "cash", "food", "gold", "buildType", "buildLevel", "dialogIds", "isAdditon", "nodeType", "uiList", "uiDirection", "uiName", "uiOffsetPos" },
                R("1", "建造晶矿厂", "建造一座晶矿厂", "晶矿厂建造完成", "完成任务\"建造晶矿厂\"后开启", 1, "task_build", 500, 0, 10, "b1022", 1, R("101"), 0, R(1), R("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/CreateBtn"), R(1), "CreateBtn", new object[] { R(0, 0) }),
                R("2", "升级主基地", "将主基地升到2级", "主基地已升到2级", "完成任务\"升级主基地\"后开启", 2, "task_upgrade", 1000, 500, 20, "b1001", 2, R(), 0, R(), R(), R(), "", R()),
                R("3", "训练士兵", "训练10名陆战队员", "训练完成", "完成任务\"训练士兵\"后开启", 6, "task_train", 500, 500, 10, "b1007", 1, R(), 1, R(), R(), R(), "", R()));
        }
        return data;
    }
}
