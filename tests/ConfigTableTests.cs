/*
 * Runs the config-loading task to completion on the engine loop, then checks that every loaded
 * table has rows, and that row and value lookups return data for known keys and null for an
 * unknown row or column.
 */
using Sword;
using UnityEngine;
using Xunit;

// TaskOldConfig fills ConfigMgr from the XxxData tables at start; buildings, fuben and items read rows from it.
[Collection("Engine")]
public class ConfigTableTests
{
    [Fact]
    public void TablesLoadedByTaskOldConfigGiveARowAndNullForAMissingOne()
    {
        EngineLoop.Reset();
        bool done = false;
        TaskOldConfig task = new GameObject("TaskManager").AddComponent<TaskOldConfig>();
        task.Finish = t => done = true;
        task.StartTask();
        // Frames are pumped until Finish sets done, capped at 100 so a task that never finishes
        // fails the assert below instead of hanging the run.
        for (int i = 0; i < 100 && !done; i++)
            EngineLoop.RunFrame();

        Assert.True(done);
        Assert.All(ConfigMgr.GetConfigNames(), name => Assert.NotEmpty(ConfigMgr.GetData(name)));
        Assert.Equal(600, ConfigMgr.GetRow("Build", "b1022_02")["HP"]);
        Assert.Equal("晶矿厂", ConfigMgr.GetValue("Build", "b1022_01", "Name"));
        Assert.NotNull(ConfigMgr.GetData("galaxy_gift_box"));
        Assert.Null(ConfigMgr.GetRow("Build", "b1022_99"));
        Assert.Null(ConfigMgr.GetValue("Build", "b1022_99", "HP"));
        Assert.Null(ConfigMgr.GetValue("Build", "b1022_01", "NoSuchColumn"));
    }
}
