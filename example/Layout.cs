// What the scenes and prefabs hold where the scripts look (see LAYOUT.md in the shared notes): their objects (name,
// parent, active at start), the scripts on them, tags and the inspector values that the scripts read; no art.
// GameHost registers it with the engine stand-in beside the scene table.
using System;
using UnityEngine;

public static partial class Layout
{
	public static void RegisterPrefabs()
	{
		RegisterStagePrefabs();
	}

	// The lobby scene.
	public static void GameLobby()
	{
	}
}
