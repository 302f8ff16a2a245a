/*
 * Handles the three trial buttons. Each acts only in the state where that trial comes next, and
 * jumps Step straight to the step that opens its fight list.
 */
using UnityEngine;

partial class AllianceVanguardMgr : MonoBehaviour
{
	public void OnTest1Clicked()
    {
        if (State != ActivityState.Active)
        {
            return;
        }

        Step = 2;
        Execute();
    }

    public void OnTest2Clicked()
    {
        if (State != ActivityState.TestOneFinish)
        {
            return;
        }

        Step = 1;
        Execute();
    }

    public void OnTest3Clicked()
    {
        if (State != ActivityState.TestTwoFinish)
        {
            return;
        }

        Step = 1;
        Execute();
    }
}
