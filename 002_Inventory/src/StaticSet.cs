/*
 * Game phase enum plus one shared static current phase, starting at Ready.
 */
using UnityEngine;

public static class StaticSet
{
	public enum GameState
	{
		Ready	= 0,
		Go		= 1,

		Nomal		= 2,
		Fever		= 3,
		LastParade	= 4,
		GameOver	= 5,

		Tutorial	= 6
	}
	public static GameState CurrentGameState = GameState.Ready;
}
