// Stand-in for the state machine library's StateMachineEngine (the library whose StateMapping.cs
// is among the scripts): maps an enum's states to the owner's <State>_Enter/_Exit/_Update/
// _LateUpdate/_FixedUpdate methods and switches between them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class StateMachineEngine
{
	private MonoBehaviour component;
	private Dictionary<Enum, StateMapping> stateLookup;
	private StateMapping currentState;

	public static void DoNothing()
	{
	}

	public static IEnumerator DoNothingCoroutine()
	{
		yield break;
	}

	public void Initialize<T>(MonoBehaviour component)
	{
		this.component = component;
		stateLookup = new Dictionary<Enum, StateMapping>();

		foreach (Enum state in Enum.GetValues(typeof(T)))
		{
			stateLookup[state] = new StateMapping(state);
		}

		MethodInfo[] methods = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		foreach (MethodInfo method in methods)
		{
			int separator = method.Name.LastIndexOf('_');
			if (separator < 0 || method.GetParameters().Length != 0)
			{
				continue;
			}

			string stateName = method.Name.Substring(0, separator);
			if (!Enum.IsDefined(typeof(T), stateName))
			{
				continue;
			}
			StateMapping mapping = stateLookup[(Enum)Enum.Parse(typeof(T), stateName)];

			switch (method.Name.Substring(separator + 1))
			{
			case "Enter":
				if (method.ReturnType == typeof(IEnumerator))
				{
					mapping.EnterMethodName = method.Name;
					mapping.Enter = (Func<IEnumerator>)Delegate.CreateDelegate(typeof(Func<IEnumerator>), component, method);
				}
				else
				{
					Action enter = (Action)Delegate.CreateDelegate(typeof(Action), component, method);
					mapping.Enter = () => { enter(); return DoNothingCoroutine(); };
				}
				break;
			case "Exit":
				mapping.Exit = (Action)Delegate.CreateDelegate(typeof(Action), component, method);
				break;
			case "Update":
				mapping.Update = (Action)Delegate.CreateDelegate(typeof(Action), component, method);
				break;
			case "LateUpdate":
				mapping.LateUpdate = (Action)Delegate.CreateDelegate(typeof(Action), component, method);
				break;
			case "FixedUpdate":
				mapping.FixedUpdate = (Action)Delegate.CreateDelegate(typeof(Action), component, method);
				break;
			}
		}
	}

	public void ChangeState(Enum newState)
	{
		if (currentState != null)
		{
			// Leaving a state stops its enter coroutine (not the coroutines that one started).
			if (currentState.EnterMethodName != null)
			{
				component.StopCoroutine(currentState.EnterMethodName);
			}
			currentState.Exit();
		}
		SetState(newState);
	}

	/// <summary>
	/// Enters the state without leaving the current one (for an object that starts over).
	/// </summary>
	public void SetState(Enum newState)
	{
		currentState = stateLookup[newState];
		// An enter coroutine runs under its method's name, so that leaving the state can stop it.
		if (currentState.EnterMethodName != null)
		{
			component.StartCoroutine(currentState.EnterMethodName);
		}
		else
		{
			component.StartCoroutine(currentState.Enter());
		}
	}

	public Enum GetState()
	{
		return currentState == null ? null : currentState.state;
	}

	public void Update()
	{
		if (currentState != null)
		{
			currentState.Update();
		}
	}

	public void LateUpdate()
	{
		if (currentState != null)
		{
			currentState.LateUpdate();
		}
	}

	public void FixedUpdate()
	{
		if (currentState != null)
		{
			currentState.FixedUpdate();
		}
	}
}
