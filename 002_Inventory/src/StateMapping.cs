/*
 * Holds one enum state and the delegates run on entering, leaving and updating it; each hook
 * starts as a StateMachineEngine no-op, so an unassigned hook still has a callable default.
 */
using System;
using System.Collections;

public class StateMapping
{
    public Enum state;
    public string EnterMethodName;
    public Func<IEnumerator> Enter = StateMachineEngine.DoNothingCoroutine;
    public Action Exit = StateMachineEngine.DoNothing;
    public Action Update = StateMachineEngine.DoNothing;
    public Action LateUpdate = StateMachineEngine.DoNothing;
    public Action FixedUpdate = StateMachineEngine.DoNothing;

    public StateMapping(Enum state)
    {
        this.state = state;
    }
}
