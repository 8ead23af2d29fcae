// Stand-in for the in-game DebugConsole script: a logged line goes to the engine's log.
using UnityEngine;

public class DebugConsole : MonoBehaviour
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}
}
