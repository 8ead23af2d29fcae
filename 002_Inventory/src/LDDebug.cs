/*
 * Writes text to the Unity console only while the static isDebug flag is on, which is its default.
 */
using UnityEngine;


public class LDDebug
{
	public static bool isDebug = true;

	public static void Log(string text)
	{
		if (LDDebug.isDebug)
		{
			UnityEngine.Debug.Log(text);
		}
	}
}
