// Stand-in for the state machine library's StateMachineBehaviour: a MonoBehaviour that owns a
// StateMachineEngine and passes its frame calls to the current state.
using System;
using System.Collections;
using UnityEngine;

public class StateMachineBehaviour : MonoBehaviour
{
	protected StateMachineEngine stateMachine;

	protected void Initialize<T>()
	{
		stateMachine = new StateMachineEngine();
		stateMachine.Initialize<T>(this);
	}

	protected void ChangeState(Enum newState)
	{
		stateMachine.ChangeState(newState);
	}

	/// <summary>
	/// Waits the given seconds of play time: frames while the game is paused do not count.
	/// </summary>
	protected IEnumerator WaitForSecondGamePause(float seconds)
	{
		float elapsedTime = 0.0f;
		while (elapsedTime < seconds)
		{
			yield return null;

			if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
			{
				continue;
			}
			elapsedTime += Time.deltaTime;
		}
	}

	void Update()
	{
		if (stateMachine != null)
		{
			stateMachine.Update();
		}
	}

	void LateUpdate()
	{
		if (stateMachine != null)
		{
			stateMachine.LateUpdate();
		}
	}

	void FixedUpdate()
	{
		if (stateMachine != null)
		{
			stateMachine.FixedUpdate();
		}
	}
}
