/*
 * Runs a two-state rsqUnity through the frame loop and checks which state runs on each frame and
 * when m_bFirstFrame is set.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StateMachineTests
{
    class TwoStates : rsqUnity
    {
        public readonly List<string> m_log = new List<string>();
        protected override void Initialize()
        {
            AddState(1, () => m_log.Add("one" + (m_bFirstFrame ? " first" : "")));
            AddState(2, () => m_log.Add("two" + (m_bFirstFrame ? " first" : "")));
            SetStartState(1);
        }
    }

    [Fact]
    public void RunsStartStateThenSwitchesOnTheNextFrame()
    {
        Loop.Reset();
        TwoStates unity = new GameObject("unity").AddComponent<TwoStates>();
        Loop.Run(2);
        unity.ChangeObjState(2);
        // After ChangeObjState, state 1 still runs once more. State 2 starts on the following
        // frame, flagged as its first frame.
        Loop.Run(3);
        Assert.Equal(new[] { "one first", "one", "one", "two first", "two" }, unity.m_log);
        Assert.Equal(2, unity.GetObjState());
    }
}
