/*
 * Registers two handlers on a private negative notification id at different priorities, then
 * dispatches three times while removing them one by one, recording every call in a shared list.
 */
using System.Collections.Generic;
using Sword;
using UnityEngine;
using Xunit;

// Views, models and controllers talk through GlobalDispatcher (ComNotify registers and unregisters them).
[Collection("Engine")]
public class DispatcherTests
{
    [Fact]
    public void NormalListenersRunBeforeLowOnesEachOnceAndARemovedOneIsNotCalled()
    {
        EngineLoop.Reset();
        const int name = -9101;
        List<string> calls = new List<string>();
        NotifyHandler low = (n, args) => calls.Add("low " + args);
        NotifyHandler normal = (n, args) => calls.Add("normal " + args);
        GlobalDispatcher.Instance.AddListener(name, low, NotifyEntry.EntryPriority.LOW);
        GlobalDispatcher.Instance.AddListener(name, normal, NotifyEntry.EntryPriority.NORMAL);
        GlobalDispatcher.Instance.AddListener(name, low, NotifyEntry.EntryPriority.NORMAL); // kept once

        GlobalDispatcher.Instance.Dispatch(name, 1);
        GlobalDispatcher.Instance.RemoveListener(name, normal);
        GlobalDispatcher.Instance.Dispatch(name, 2);
        GlobalDispatcher.Instance.RemoveListener(name, low);
        GlobalDispatcher.Instance.Dispatch(name, 3);

        // Dispatch 1 runs NORMAL before LOW and calls low once despite its second registration;
        // dispatch 2 finds only low left; dispatch 3 reaches nobody.
        Assert.Equal(new[] { "normal 1", "low 1", "low 2" }, calls);
    }
}
